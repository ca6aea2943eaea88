/*
 * Base for panels that receive toggle-button presses; by default it ignores them.
 */
using UnityEngine;

public class AuxController: MonoBehaviour  {

	public virtual void ChangeSelection(ToggleButton sender) {}
      
}
