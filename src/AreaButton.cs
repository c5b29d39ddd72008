using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A drag-and-drop area of the bar. Its slots are the AreaButtonPointer components among its
/// children (in child order); each has its own collider in front of the area's. The pointer under
/// the touch is the one whose collider (its own or a child's) the touch's ray hits.
/// OnButtonRaycastHit fires every frame the touch is over one of the pointers, OnButtonUpListener
/// when the touch ends over the area. A disabled area (isDisabled) ignores touches.
/// </summary>
public class AreaButton : ButtonShared
{
	public bool isDisabled;

	private List<AreaButtonPointer> pointers;

	/// <summary>
	/// Scans the children again, after slots were filled or emptied. The first scan is made on the
	/// first touch, after the level has put its items into the slots.
	/// </summary>
	public void RefreshVirtualButtons()
	{
		pointers = new List<AreaButtonPointer>(GetComponentsInChildren<AreaButtonPointer>(true));
	}

	private AreaButtonPointer GetPointerUnderTouch()
	{
		if (pointers == null)
		{
			RefreshVirtualButtons();
		}
		if (touchCollider == null)
		{
			return null;
		}
		// The nearest pointer at or above the hit collider, below this area.
		for (Transform t = touchCollider.transform; t != null && t != transform; t = t.parent)
		{
			AreaButtonPointer p = t.GetComponent<AreaButtonPointer>();
			if (p != null && pointers.Contains(p))
			{
				return p;
			}
		}
		return null;
	}

	public AreaButtonPointer GetVirtualButton()
	{
		AreaButtonPointer p = GetPointerUnderTouch();
		if (p != null && p.isEnabled)
		{
			return p;
		}
		return null;
	}

	public AreaButtonPointer GetVirtualSecondButton()
	{
		AreaButtonPointer p = GetPointerUnderTouch();
		if (p != null && p.isEnabledSecond)
		{
			return p;
		}
		return null;
	}

	public int GetIndexOfCurrentButton()
	{
		AreaButtonPointer p = GetVirtualButton();
		if (p == null)
		{
			return -1;
		}
		return pointers.IndexOf(p);
	}

	protected override bool IsTouchDisabled()
	{
		return isDisabled || base.IsTouchDisabled();
	}

	public override void OnRaycastHit(Vector3 pos)
	{
		// The game's handlers for decorations, spices, amulets and the trash read the pointer
		// without a null check, so the area only reports a touch that is over one of its slots.
		if (GetPointerUnderTouch() == null)
			return;

		base.OnRaycastHit(pos);
	}
}
