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
/// A touch that begins on no button or slider while a ShopController is in the scene scrolls the
/// shop: ScrollStarted on Began, MoveScroll with the touch's move in world units (y only) on
/// Moved, ScrollEnded on Ended or Canceled.
/// It only reads the touches and casts rays, so the puzzle's own raycasts are not disturbed.
/// </summary>
public class InputController : MonoBehaviour
{
	// Set to false by PuzzleController, and back by nothing; the shop's scrolling does not read it.
	public bool IsScrollAllowed = true;

	private static InputController instance;

	private Dictionary<int, ButtonShared> pressedButtons = new Dictionary<int, ButtonShared>();
	private Dictionary<int, UISlider> draggedSliders = new Dictionary<int, UISlider>();
	// The last world point of each touch that scrolls the shop.
	private Dictionary<int, Vector3> scrollPoints = new Dictionary<int, Vector3>();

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
		Ray ray = cam.ScreenPointToRay(touch.position);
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
		// The shop is looked up only for a touch that scrolls it or may start to.
		ShopController shop = null;
		if (scrollPoints.ContainsKey(finger) || (touch.phase == TouchPhase.Began && button == null && slider == null))
			shop = FindObjectOfType(typeof(ShopController)) as ShopController;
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
			else if (shop != null)
			{
				scrollPoints[finger] = ray.origin;
				shop.ScrollStarted();
			}
			break;

		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			UISlider dragged;
			if (touch.phase == TouchPhase.Moved && draggedSliders.TryGetValue(finger, out dragged) && dragged != null)
			{
				dragged.OnSliderDrag(ray.origin);
			}
			Vector3 last;
			if (touch.phase == TouchPhase.Moved && scrollPoints.TryGetValue(finger, out last) && shop != null)
			{
				shop.MoveScroll(new Vector3(0f, ray.origin.y - last.y, 0f));
				scrollPoints[finger] = ray.origin;
			}
			if (button != null)
			{
				button.OnRaycastHit(hit.point);
			}
			break;

		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			if (scrollPoints.Remove(finger) && shop != null)
			{
				shop.ScrollEnded();
			}
			ButtonShared pressed;
			pressedButtons.TryGetValue(finger, out pressed);
			pressedButtons.Remove(finger);
			draggedSliders.Remove(finger);
			if (button != null && touch.phase == TouchPhase.Ended)
			{
				button.OnButtonUp();
				if (button == pressed)
				{
					button.OnButton();
				}
			}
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
