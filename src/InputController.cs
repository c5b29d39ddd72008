using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns the touches into button and slider calls, every frame. Each touch casts a ray from the
/// main camera; the nearest collider hit decides the target: the ButtonShared or UISlider on the
/// collider's object or on its nearest parent that has one (a pointer's collider reaches its
/// AreaButton). Disabled colliders and inactive objects are not hit, so they never react.
/// Began: the button is pressed (remembered per finger) and told it is under the touch.
/// Moved/Stationary: the button now under the touch is told so (a drag reaches the area it is
/// over); a slider on which the touch began follows the touch while it moves.
/// Ended: the button under the touch gets the up, and a click if the touch began on it too.
/// It only reads the touches and casts rays, so the puzzle's own raycasts are not disturbed.
/// </summary>
public class InputController : MonoBehaviour
{
	// Set to false by PuzzleController. Nothing reads it: ShopController's MoveScroll,
	// ScrollStarted and ScrollEnded (swipe scrolling, which it must have gated) have no callers.
	public bool IsScrollAllowed = true;

	private static InputController instance;

	private Dictionary<int, ButtonShared> pressedButtons = new Dictionary<int, ButtonShared>();
	private Dictionary<int, UISlider> draggedSliders = new Dictionary<int, UISlider>();

	public static InputController Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(InputController)) as InputController;
			if (instance == null)
			{
				GameObject go = new GameObject("InputController");
				instance = go.AddComponent<InputController>();
			}
		}
		return instance;
	}

	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		Camera cam = Camera.main;
		if (cam == null)
			return;

		for (int i = 0; i < Input.touchCount; i++)
		{
			HandleTouch(cam, Input.GetTouch(i));
		}
	}

	private void HandleTouch(Camera cam, Touch touch)
	{
		Ray ray = cam.ScreenPointToRay((Vector3)touch.position);
		RaycastHit hit;
		ButtonShared button = null;
		UISlider slider = null;
		if (Physics.Raycast(ray, out hit, cam.farClipPlane))
		{
			FindTarget(hit.collider.transform, out button, out slider);
		}
		if (button != null)
		{
			button.SetTouchHit(hit.collider);
		}

		int finger = touch.fingerId;
		switch (touch.phase)
		{
		case TouchPhase.Began:
			pressedButtons[finger] = button;
			draggedSliders[finger] = slider;
			if (button != null)
			{
				button.OnButtonDown();
				// A tap may end in the next frame: the area under it must see it at once (the bar
				// picks up the item under the touch here).
				button.OnRaycastHit(hit.point);
			}
			break;

		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			UISlider dragged;
			if (touch.phase == TouchPhase.Moved && draggedSliders.TryGetValue(finger, out dragged) && dragged != null)
			{
				dragged.OnSliderDrag(ray.origin);
			}
			if (button != null)
			{
				button.OnRaycastHit(hit.point);
			}
			break;

		case TouchPhase.Ended:
			ButtonShared pressed;
			pressedButtons.TryGetValue(finger, out pressed);
			pressedButtons.Remove(finger);
			draggedSliders.Remove(finger);
			if (button != null)
			{
				button.OnButtonUp();
				if (button == pressed)
				{
					button.OnButton();
				}
			}
			break;

		case TouchPhase.Canceled:
			pressedButtons.Remove(finger);
			draggedSliders.Remove(finger);
			break;
		}
	}

	private void FindTarget(Transform t, out ButtonShared button, out UISlider slider)
	{
		button = null;
		slider = null;
		for (; t != null; t = t.parent)
		{
			button = t.GetComponent<ButtonShared>();
			if (button != null)
				return;
			slider = t.GetComponent<UISlider>();
			if (slider != null)
				return;
		}
	}
}
