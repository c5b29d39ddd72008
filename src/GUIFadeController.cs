/*
 * Fades every MeshRenderer under this object by writing the alpha of each renderer's material
 * color from a weight between 0 and 1. Show and Hide without arguments start a one-second fade at
 * once. The overloads with delay and duration arm a countdown in Update that starts the fade when
 * it runs out. When a fade passes 1, the shared materials recorded in Start are put back. When it
 * passes 0, the renderers are disabled, and after HideAndDestroy the object is destroyed. Awake
 * starts a hide from zero weight, so the object begins invisible.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIFadeController : MonoBehaviour
{
	private Dictionary<MeshRenderer, Material> dictionaryOfMaterials = new Dictionary<MeshRenderer, Material>();
	
	private float weight = 1f;
	
	private bool isAnimating;
	
	private bool isAnimUp;
	
	private float duration = 1f;
	
	private bool isDestroy;
	
	private float delay;
	
	private bool delayAnimUp;
	
	private bool isDelay;
	
	private bool renderersEnabled = true;
	private MeshRenderer[] renderers;
	public int FadeQueueTag;
	
	private void Awake()
	{
		SetWeight(0f);
		Hide();
	}
	
	private void Start()
	{
		renderers = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer renderer in renderers)
		{
			// Shared materials are recorded before SetColorWeight reads renderer.material, which
			// gives each renderer its own material instance. RestoreMaterial puts these shared
			// materials back once the weight reaches full.
			dictionaryOfMaterials[renderer] = renderer.sharedMaterial;
		}
		SetColorWeight(weight);
	}
	
	public void SetWeight(float w)
	{
		weight = Mathf.Clamp01(w);
	}
	
	public bool GetAnimating()
	{
		return isAnimating;
	}
	
	public bool GetAnimUp()
	{
		return isAnimUp;
	}
	
	public float GetWeight()
	{
		return weight;
	}
	
	public void Show()
	{
		isAnimating = true;
		isAnimUp = true;
		delay = 0f;
		duration = 1f;
		isDelay = false;
		SetRenderersEnabled(true);
	}
	
	public void Hide()
	{
		isAnimUp = false;
		isAnimating = true;
		delay = 0f;
		duration = 1f;
		isDelay = false;
	}

	public void Show(float delay, float duration)
	{
		delayAnimUp = true;
		this.delay = delay;
		this.duration = duration;
		isDelay = true;
	}
	
	public void Hide(float delay, float duration)
	{
		// A controller already at zero weight and not fading up ignores a delayed hide.
		if (weight <= 0.0f && !isAnimUp)
		{
			return;
		}
		this.delay = delay;
		delayAnimUp = false;
		this.duration = duration;
		isDelay = true;
	}
	
	public void HideAndDestroy()
	{
		HideAndDestroy(1f);
	}
	
	public void HideAndDestroy(float time)
	{
		isAnimUp = false;
		isAnimating = true;
		isDestroy = true;
		isDelay = false;
		delay = 0f;
		duration = time;
	}
	
	private void Update()
	{
		
		if (isAnimating)
		{
			// Each frame moves the weight by deltaTime/duration. For example, duration 0.15 at 60
			// fps moves it about 0.11 per frame, so a full fade takes about nine frames.
			float step = Time.deltaTime / duration;
			if (isAnimUp)
			{
				weight += step;
			}
			else
			{
				weight -= step;
			}
			SetColorWeight(Mathf.Clamp01(weight));
			// Passing either end finishes the fade: the weight is clamped back into range and
			// animation stops.
			if (weight > 1f || weight < 0f)
			{
                if (weight < 0f)
				{
					if (isDestroy)
					{
						Object.Destroy(base.gameObject);
					}
					SetRenderersEnabled(false);
				}
				if (weight > 1f)
				{
					RestoreMaterial();
				}
				weight = Mathf.Clamp01(weight);
				isAnimating = false;
			}
		}
		// The countdown runs after the fade step, so a fade armed here first moves the weight on
		// the next frame. The renderers are switched on for delayed hides as well as shows.
		if (isDelay && delay >= 0f)
		{
			delay -= Time.deltaTime;
			if (delay <= 0f)
			{
				isAnimating = true;
				isAnimUp = delayAnimUp;
				SetRenderersEnabled(true);
			}
		}
	}
	
	private void SetRenderersEnabled(bool enabled)
	{
		if (renderersEnabled != enabled)
		{
			renderersEnabled = enabled;
			foreach (MeshRenderer renderer in renderers)
			{
				renderer.enabled = renderersEnabled;
			}
		}
	}
	
	private void SetColorWeight(float w)
	{
		foreach (MeshRenderer renderer in renderers)
		{
			Color color = renderer.material.color;
			color.a = w;
			renderer.material.color = color;
		}
	}
	
	private void RestoreMaterial()
	{
		foreach (MeshRenderer renderer in renderers)
		{
			renderer.material = dictionaryOfMaterials[renderer];
		}
	}
}
