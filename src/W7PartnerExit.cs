/*
 * Holds an assignable GUISkin; its Unity callbacks have empty bodies.
 */
using UnityEngine;

public class W7PartnerExit : MonoBehaviour {

	public GUISkin guiskin;

	void Start () {
	}
	
	void Update () {
	
	}
	
	void OnGUI()
	{

	}
}
