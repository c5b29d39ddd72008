using UnityEngine;

/// <summary>
/// A button on a collider, driven by InputController: a touch that begins and ends on it clicks
/// it (OnButtonClicked), a touch that ends on it raises OnButtonUpListener, and every frame a touch
/// is over it raises OnButtonRaycastHit. A disabled button ignores touches, and its collider is
/// switched off so touches reach what lies behind it (a hidden window, a dialog's null clicker).
/// </summary>
public class ButtonShared : MonoBehaviour, IButton
{
	public delegate void OnButtonClickedDelegate(ButtonShared button);
	public delegate void OnButtonUpDelegate(ButtonShared button);
	public delegate void OnButtonRaycastHitDelegate(ButtonShared button, Vector3 worldPosition);

	// Fields, not events: callers assign them with = as well as +=.
	public OnButtonClickedDelegate OnButtonClicked;
	public OnButtonUpDelegate OnButtonUpListener;
	public OnButtonRaycastHitDelegate OnButtonRaycastHit;

	public TextMesh buttonTitle;

	private bool isButtonDisabled;

	// The collider the current touch's ray hits (this button's own, or a child's), set by
	// InputController before each call.
	protected Collider touchCollider;

	protected virtual void Awake()
	{
		InputController.Instance();
		FindTitle();
	}

	private void FindTitle()
	{
		// The title is a TextMesh on the button or on one of its children.
		if (buttonTitle == null)
		{
			buttonTitle = GetComponentInChildren<TextMesh>();
		}
	}

	public void SetButtonTitle(string newTitle)
	{
		FindTitle();
		if (buttonTitle != null)
		{
			buttonTitle.text = newTitle;
		}
	}

	public string GetButtonTitle()
	{
		FindTitle();
		return buttonTitle.text;
	}

	public void SetButtonDisabled(bool disabled)
	{
		isButtonDisabled = disabled;
		if (collider != null)
		{
			collider.enabled = !disabled;
		}
	}

	protected virtual bool IsTouchDisabled()
	{
		return isButtonDisabled;
	}

	/// <summary>
	/// Called by InputController before it passes a touch on: the collider the touch's ray hit.
	/// </summary>
	public void SetTouchHit(Collider hitCollider)
	{
		touchCollider = hitCollider;
	}

	#region IButton
	// A touch began and ended on this button.
	public virtual void OnButton()
	{
		if (IsTouchDisabled())
			return;

		if (OnButtonClicked != null)
		{
			OnButtonClicked(this);
		}
	}

	// A touch began on this button. Nothing in the game reacts to the press itself; InputController
	// remembers the pressed button to tell a click from a drag.
	public virtual void OnButtonDown()
	{
	}

	// A touch ended on this button, wherever it began.
	public virtual void OnButtonUp()
	{
		if (IsTouchDisabled())
			return;

		if (OnButtonUpListener != null)
		{
			OnButtonUpListener(this);
		}
	}

	// A touch is over this button (every frame it lasts).
	public virtual void OnRaycastHit(Vector3 pos)
	{
		if (IsTouchDisabled())
			return;

		if (OnButtonRaycastHit != null)
		{
			OnButtonRaycastHit(this, pos);
		}
	}
	#endregion
}
