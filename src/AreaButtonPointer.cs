using UnityEngine;

/// <summary>
/// One slot of an AreaButton (a bottle, an oven, a desk, a bar item): a child of the area with its
/// own collider. isEnabled makes it the area's GetVirtualButton when touched, isEnabledSecond its
/// GetVirtualSecondButton. The slot controllers deriving from it set both themselves.
/// </summary>
public class AreaButtonPointer : MonoBehaviour
{
	// On by default: plain pointers (bar items) never set it, the slot controllers set it in their
	// own Awake or state changes.
	public bool isEnabled = true;
	public bool isEnabledSecond;
}
