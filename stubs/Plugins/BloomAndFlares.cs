// Stand-in for the bloom image effect: an empty behaviour on the main camera, found by name.
using UnityEngine;

public class BloomAndFlares : MonoBehaviour
{
}
