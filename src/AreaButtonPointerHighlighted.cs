using UnityEngine;

/// <summary>
/// A pointer that is shown selected through its HighlightController (on the pointer or a child).
/// </summary>
public class AreaButtonPointerHighlighted : AreaButtonPointer
{
	public HighlightController GetHighlight()
	{
		return GetComponentInChildren<HighlightController>();
	}
}
