/*
 * Coordinates the GUIFadeController fades of one window. An animated Show orders the controllers
 * by ascending FadeQueueTag and starts each one fadeDelta seconds after the previous one. An
 * animated Hide uses descending order and, from Update, calls OnGUIAnimatorQueueFinishHide with
 * the parent window once the staggered fades should be done. Without animation each controller is
 * set to full or zero weight and shown or hidden at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIAnimationQueue
{
	public delegate void OnGUIAnimatorQueueFinishDelegate(GUIAnimationQueue queue, GUIWindowBase window);

	public OnGUIAnimatorQueueFinishDelegate OnGUIAnimatorQueueFinishHide;

	private List<GUIFadeController> list = new List<GUIFadeController>();

	private float fadeDelta = 0.15f;

	private float fadeDuration = 0.15f;

	private GUIWindowBase parentGUI;

	private float animationTime;

	private bool isAnimating;
	private float timeToDelegate;
	private bool shouldLaunchDelegate;
	private bool shouldLanuchDelegateToHide;

	public void AddGUIFadeController(GUIFadeController controller)
	{
		list.Add(controller);
	}

	public void SetParentGUI(GUIWindowBase parentGUI)
	{
		this.parentGUI = parentGUI;
	}

	public void Show(bool withAnim)
	{
		if (withAnim)
		{
			list.Sort(SortToShow);
			for (int i = 0; i < list.Count; i++)
			{
				list[i].Show(fadeDelta * i, fadeDuration);
			}
		}
		else
		{
			for (int j = 0; j < list.Count; j++)
			{
				list[j].SetWeight(1f);
				list[j].Show();
			}

		}
	}


	/// <summary>
	/// Sorts by descending FadeQueueTag. Equal tags compare as ties, and List.Sort is unstable, so
	/// their relative order can change.
	/// </summary>
	private int SortToHide(GUIFadeController c1, GUIFadeController c2)
	{
		if (c1.FadeQueueTag == c2.FadeQueueTag)
		{
			return 0;
		}
		if (c1.FadeQueueTag < c2.FadeQueueTag)
		{
			return 1;
		}
		return -1;
	}
	
	private int SortToShow(GUIFadeController c1, GUIFadeController c2)
	{
		if (c1.FadeQueueTag == c2.FadeQueueTag)
		{
			return 0;
		}
		if (c1.FadeQueueTag > c2.FadeQueueTag)
		{
			return 1;
		}
		return -1;
	}

	public void Hide(bool withAnim)
	{
		if (withAnim)
		{
			list.Sort(SortToHide);
			for (int i = 0; i < list.Count; i++)
			{
				list[i].Hide(fadeDelta * i, fadeDuration);
			}
			// The wait covers every staggered fade. For example, 4 controllers give 4 × 0.15 +
			// 0.15 = 0.75 s, while the last fade ends at 0.6 s.
			timeToDelegate = list.Count * fadeDelta + fadeDuration;
			shouldLaunchDelegate = true;
			shouldLanuchDelegateToHide = true;
		}
		else
		{
			for (int j = 0; j < list.Count; j++)
			{
				list[j].SetWeight(0f);
				list[j].Hide();
			}
			timeToDelegate = 0f;
		}
	}

	public void Update(float dt)
	{
		if (shouldLaunchDelegate)
		{
			// Counts down by the frame's Time.deltaTime. The callback fires once, after which
			// shouldLaunchDelegate is cleared.
			timeToDelegate -= Time.deltaTime;
			if (timeToDelegate <= 0f)
			{
				shouldLaunchDelegate = false;
				if (OnGUIAnimatorQueueFinishHide != null)
				{
					OnGUIAnimatorQueueFinishHide(this, parentGUI);
				}
			}
		}
	}
}
