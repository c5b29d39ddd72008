/*
 * Fades every renderer under the object between transparent and opaque by driving material alpha
 * from a weight between 0 and 1. Awake records each renderer's shared material and starts fully
 * hidden. While fading, each renderer is switched to its own cloned material, so the alpha change
 * does not touch the shared one. On reaching full weight the original material is put back. On
 * reaching zero the renderers are disabled, and the object is destroyed if HideAndDestroy was
 * used. A static counter tracks the renderers registered across all live controllers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FadeController : MonoBehaviour
{
	/// <summary>
	/// The total number of renderers held by all live FadeControllers. Awake adds to it and
	/// OnDestroy subtracts.
	/// </summary>
	public static int FadeControlersCount;

	private bool isAnimating;

	private bool isAnimUp;

	/// <summary>
	/// Weight units per second. The default of 4 means a full fade takes 0.25 s.
	/// </summary>
	private float fadeSpeed = 4f;

	private float weight;

	private bool isDestroy;

	private Renderer[] renderers;

	private int nRenderers;

	private Dictionary<Renderer, Material> dictionaryOfMaterials = new Dictionary<Renderer, Material>();

	private Dictionary<Renderer, Material> dictionaryOfCopyMaterials = new Dictionary<Renderer, Material>();

	private bool renderersEnabled = true;

	public bool IsAnimating()
	{
		return this.isAnimating;
	}

	private void Awake()
	{
		// Passing true includes inactive children, so they also fade once they are enabled.
		this.renderers = base.GetComponentsInChildren<Renderer>(true);
		Renderer[] array = this.renderers;
		for (int i = 0; i < array.Length; i++)
		{
			Renderer renderer = array[i];
			this.dictionaryOfMaterials[renderer] = renderer.sharedMaterial;
			this.nRenderers++;
		}
		// Every controller starts invisible: alpha 0 on the clones and renderers off.
		this.InstantHide();
		FadeController.FadeControlersCount += this.dictionaryOfMaterials.Count;
	}

	public void SetFadeSpeed(float f)
	{
		this.fadeSpeed = f;
	}

	public void SetWeight(float w)
	{
		this.weight = Mathf.Clamp01(w);
	}

	public void Show()
	{
		this.isAnimating = true;
		this.isAnimUp = true;
		this.SetRenderersEnabled(true);
	}

	public void Hide()
	{
		this.isAnimUp = false;
		this.isAnimating = true;
		if (this.weight < 0f)
		{
			this.weight = 0f;
		}
	}

	public void HideAndDestroy()
	{
		this.isAnimUp = false;
		this.isAnimating = true;
		this.isDestroy = true;
		if (this.weight > 1f)
		{
			this.weight = 1f;
		}
	}

	private void Update()
	{
		if (this.isAnimating)
		{
			float step = Time.deltaTime * this.fadeSpeed;
			if (this.isAnimUp)
			{
				this.weight += step;
			}
			else
			{
				this.weight -= step;
			}
			// The visible alpha is clamped, but the raw weight may overshoot. That overshoot is
			// how the end of a fade is detected below.
			this.SetColorWeight(Mathf.Clamp01(this.weight));
			if (this.weight > 1f || this.weight < 0f)
			{
				if (this.weight < 0f)
				{
					if (this.isDestroy)
					{
						// Destroy takes effect at the end of the frame, so the renderers are still
						// disabled right after it.
						UnityEngine.Object.Destroy(base.gameObject);
					}
					this.SetRenderersEnabled(false);
				}
				if (this.weight > 1f)
				{
					// At full opacity the clone is dropped and the renderer goes back to the
					// original material with that material's own alpha.
					this.RestoreMaterial();
				}
				this.weight = Mathf.Clamp01(this.weight);
				this.isAnimating = false;
			}
		}
	}

	private void SetRenderersEnabled(bool enabled)
	{
		// Skips the loop when the state is unchanged. The flag starts true to match renderers as
		// they are before Awake.
		if (this.renderersEnabled != enabled)
		{
			this.renderersEnabled = enabled;
			Renderer[] array = this.renderers;
			for (int i = 0; i < array.Length; i++)
			{
				Renderer renderer = array[i];
				renderer.enabled = this.renderersEnabled;
			}
		}
	}

	private void SetColorWeight(float w)
	{
		this.FillCopyMaterials();
		Renderer[] array = this.renderers;
		for (int i = 0; i < array.Length; i++)
		{
			Renderer renderer = array[i];
			// Switching only when the renderer still holds the original keeps the clone in place
			// on later frames.
			if (renderer.sharedMaterial == this.dictionaryOfMaterials[renderer])
			{
				renderer.sharedMaterial = this.dictionaryOfCopyMaterials[renderer];
			}
			Color color = renderer.sharedMaterial.color;
			color.a = w;
			renderer.sharedMaterial.color = color;
		}
	}

	private void FillCopyMaterials()
	{
		// The clones are made once, on first use, and reused for the controller's lifetime.
		if (this.dictionaryOfCopyMaterials.Count == 0)
		{
			Renderer[] array = this.renderers;
			for (int i = 0; i < array.Length; i++)
			{
				Renderer renderer = array[i];
				this.dictionaryOfCopyMaterials[renderer] = (UnityEngine.Object.Instantiate(renderer.sharedMaterial) as Material);
			}
		}
	}

	public void InstantHide()
	{
		this.FillCopyMaterials();
		Renderer[] array = this.renderers;
		for (int i = 0; i < array.Length; i++)
		{
			Renderer renderer = array[i];
			if (renderer.sharedMaterial == this.dictionaryOfMaterials[renderer])
			{
				renderer.sharedMaterial = this.dictionaryOfCopyMaterials[renderer];
			}
			Color color = renderer.sharedMaterial.color;
			color.a = 0f;
			renderer.sharedMaterial.color = color;
		}
		this.SetRenderersEnabled(false);
	}

	public void InstantShow()
	{
		this.SetRenderersEnabled(true);
		Renderer[] array = this.renderers;
		for (int i = 0; i < array.Length; i++)
		{
			Renderer renderer = array[i];
			// Puts the original material straight back and sets its alpha to 1. No animation runs,
			// and the weight is not changed.
			renderer.sharedMaterial = this.dictionaryOfMaterials[renderer];
			Color color = renderer.sharedMaterial.color;
			color.a = 1f;
			renderer.sharedMaterial.color = color;
		}
	}

	private void RestoreMaterial()
	{
		this.FillCopyMaterials();
		Renderer[] array = this.renderers;
		for (int i = 0; i < array.Length; i++)
		{
			Renderer renderer = array[i];
			if (renderer.sharedMaterial != this.dictionaryOfMaterials[renderer])
			{
				renderer.sharedMaterial = this.dictionaryOfMaterials[renderer];
			}
		}
	}

	private void OnDestroy()
	{
		// The clones belong to this controller and are destroyed with it.
		foreach (KeyValuePair<Renderer, Material> current in this.dictionaryOfCopyMaterials)
		{
			UnityEngine.Object.Destroy(current.Value);
		}
		FadeController.FadeControlersCount -= this.dictionaryOfMaterials.Count;
	}

	public float GetWeight()
	{
		return this.weight;
	}
}
