using UnityEngine;

/// <summary>
/// A slider on a BoxCollider with a value from 0 to 1 along the collider's longer side: left to
/// right, or top to bottom for an upright one. Its child "Thumb" (if any) shows the value.
/// Dragging (a touch that begins on it and moves, passed on by InputController) sets the value
/// and raises OnSliderValueChange; SetValue does not raise it. While its renderer is off (its
/// window hidden) its collider is off too, so it takes no touch.
/// </summary>
public class UISlider : MonoBehaviour
{
	public delegate void OnSliderValueChangeDelegate(float value);

	public OnSliderValueChangeDelegate OnSliderValueChange;

	private float value;

	private void Awake()
	{
		InputController.Instance();
	}

	private void Update()
	{
		collider.enabled = renderer.enabled;
	}

	/// <summary>
	/// Moves the thumb only: callers set saved values with it (GUIWindowOptions) or call their own
	/// handler right after (ShopController.OnButtonSliderClicked).
	/// </summary>
	public void SetValue(float newValue)
	{
		value = Mathf.Clamp01(newValue);
		PlaceThumb();
	}

	/// <summary>
	/// Called by InputController while a touch that began on the slider moves.
	/// </summary>
	public void OnSliderDrag(Vector3 worldPosition)
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
			return;

		// The touch in the slider's own space (the slider is not rotated).
		Vector3 scale = transform.lossyScale;
		Vector3 local = worldPosition - transform.position;
		local.x /= scale.x;
		local.y /= scale.y;

		float newValue;
		if (IsUpright(box))
		{
			newValue = (box.center.y + box.size.y * 0.5f - local.y) / box.size.y;
		}
		else
		{
			newValue = (local.x - (box.center.x - box.size.x * 0.5f)) / box.size.x;
		}
		newValue = Mathf.Clamp01(newValue);

		if (newValue != value)
		{
			value = newValue;
			PlaceThumb();
			if (OnSliderValueChange != null)
			{
				OnSliderValueChange(value);
			}
		}
	}

	private bool IsUpright(BoxCollider box)
	{
		return box.size.y > box.size.x;
	}

	private void PlaceThumb()
	{
		Transform thumb = transform.FindChild("Thumb");
		BoxCollider box = GetComponent<BoxCollider>();
		if (thumb == null || box == null)
			return;

		Vector3 p = thumb.localPosition;
		if (IsUpright(box))
		{
			p.y = box.center.y + box.size.y * 0.5f - value * box.size.y;
		}
		else
		{
			p.x = box.center.x - box.size.x * 0.5f + value * box.size.x;
		}
		thumb.localPosition = p;
	}
}
