/*
 * Shows one level's photo on the map. Awake hides the color photo, every star and the optional
 * Spirala child, and callers then turn on the color photo, a number of stars, or the spiral.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapPhotoController : MonoBehaviour
{
	public List<Transform> stars;
	
	public Transform photoColor;
	public Transform photoGray;
	
	private Transform spirala;
	
	void Awake()
	{
		photoColor.gameObject.SetActiveRecursively(false);
		for (int i = 0; i < stars.Count; ++i)
		{
			stars[i].gameObject.SetActiveRecursively(false);	
		}
		
		spirala = transform.FindChild("Spirala");
		if (spirala != null)
		{
			spirala.gameObject.SetActiveRecursively(false);	
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void	SetPhotoView ()
	{
		photoGray.gameObject.SetActiveRecursively(false);
		photoColor.gameObject.SetActiveRecursively(true);
	}
	
	public void	SetStarView (int nStars)
	{
		// Only turns stars on, the first nStars in list order; nStars must not exceed stars.Count.
		for (int i = 0; i < nStars; ++i)
		{
			stars[i].gameObject.SetActiveRecursively(true);
		}
	}
	
	public void	SetSpiralView (float x)
	{
		if (spirala != null)
		{
			// sharedMaterial changes the material asset, so every renderer using it gets this
			// _Origin.
			spirala.renderer.sharedMaterial.SetVector("_Origin", new Vector4(x, 0, 0.17f, 0.494164f));
			spirala.gameObject.SetActiveRecursively(true);	
			photoGray.gameObject.SetActiveRecursively(false);
		}
	}
}
