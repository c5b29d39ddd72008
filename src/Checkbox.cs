using UnityEngine;

/// <summary>
/// A button that shows a selection: its child "Selected" is shown while it is selected.
/// </summary>
public class Checkbox : ButtonShared
{
	public void SetCheckboxSelected(bool selected)
	{
		Transform mark = transform.FindChild("Selected");
		if (mark != null)
		{
			mark.gameObject.SetActiveRecursively(selected);
		}
	}
}
