/*
 * Gives an object highlight states by scaling it and fading a pointer child. Start attaches a
 * FadeController to the CHighlight_Pointer child; SetAnimSpeed and the state setters use it, so
 * they only work after Start. OFF shrinks back and fades out. ON grows once and fades in. ANIM
 * grows and shrinks in a loop and can pulse the pointer in step.
 */
using UnityEngine;

public class HighlightController : MonoBehaviour
{
	private FadeController fadeCon;

	private bool bStateANIM;

	private bool isAnimating;

	private bool isAnimUp;

	private float weight;

	private float animSpeed = 1f;

	/// <summary>
	/// The scale grows by 1 / scaleFactor at full weight. With the default of 8, the maximum is
	/// 1.125.
	/// </summary>
	private float scaleFactor = 8f;

	public EHighlightState currentState;

	private Vector3 highlightOffset;

	private Vector3 orgPos;

	public bool bPulse;

	private void Start()
	{
		this.fadeCon = base.transform.GetComponentInChildren<CHighlight_Pointer>().gameObject.AddComponent<FadeController>();
		this.orgPos = base.transform.localPosition;
		// The pointer's z is shifted by -0.001 relative to its parent.
		this.fadeCon.transform.localPosition += new Vector3(0f, 0f, -0.001f);
		// Size speed 3 means one grow or shrink takes about 0.33 s. Fade speed 2 means the pointer
		// fade takes 0.5 s.
		this.SetAnimSpeed(3f, 2f);
		this.SetHighlightState(EHighlightState.OFF);
		this.highlightOffset = new Vector3(0f, 0f, -0.001f);
	}

	public void SetAnimSpeed(float sizeAnim, float fadeAnim)
	{
		this.animSpeed = sizeAnim;
		this.fadeCon.SetFadeSpeed(fadeAnim);
	}

	public void SetScaleFactor(float f)
	{
		this.scaleFactor = f;
	}

	public void SetHighlightState(EHighlightState s)
	{
		this.currentState = s;
		switch (s)
		{
		case EHighlightState.OFF:
			this.SetStateOFF();
			break;
		case EHighlightState.ON:
			this.SetStateON();
			break;
		case EHighlightState.ANIM:
			this.SetStateANIM();
			break;
		}
	}

	public EHighlightState GetState()
	{
		return this.currentState;
	}

	private void Update()
	{
		if (this.isAnimating)
		{
			float step = Time.deltaTime * this.animSpeed;
			if (this.isAnimUp)
			{
				this.weight += step;
			}
			else
			{
				this.weight -= step;
			}
			this.SetScaleWeight(Mathf.Clamp01(this.weight));
			// In ANIM the direction flips at each end. With bPulse, the pointer fades out while
			// shrinking and in while growing.
			if (this.weight > 1f || this.weight < 0f)
			{
				this.weight = Mathf.Clamp01(this.weight);
				if (this.bStateANIM)
				{
					this.isAnimUp = !this.isAnimUp;
					if (this.bPulse)
					{
						if (!this.isAnimUp)
						{
							this.fadeCon.Hide();
						}
						else
						{
							this.fadeCon.Show();
						}
					}
				}
				else
				{
					this.isAnimating = false;
				}
			}
		}
	}

	private void SetStateOFF()
	{
		this.fadeCon.Hide();
		this.isAnimUp = false;
		this.isAnimating = true;
		this.bStateANIM = false;
		// OFF restores the original position, undoing the z offset applied by ON and ANIM.
		base.transform.localPosition = this.orgPos;
	}

	private void SetStateON()
	{
		this.fadeCon.Show();
		this.isAnimating = true;
		this.isAnimUp = true;
		this.bStateANIM = false;
		base.transform.localPosition = this.orgPos + this.highlightOffset;
	}

	private void SetStateANIM()
	{
		this.fadeCon.Show();
		this.isAnimating = true;
		this.isAnimUp = true;
		this.bStateANIM = true;
		base.transform.localPosition = this.orgPos + this.highlightOffset;
	}

	private void SetScaleWeight(float w)
	{
		// For example, with w = 0.5 and scaleFactor 8, the scale is 1 + 0.5 / 8 = 1.0625 on all
		// axes.
		base.transform.localScale = Vector3.one * (1f + w / this.scaleFactor);
	}
}
