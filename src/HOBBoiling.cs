/*
 * Fades a boiling overlay in and out through its material alpha and steps a vertical sprite-sheet
 * offset every 0.1 s, doing nothing while the game is paused. Show starts a fade-in and Hide
 * starts a fade-out. Once the overlay has been fully shown for over two seconds, it hides itself.
 */
using UnityEngine;

public class HOBBoiling : MonoBehaviour 
{
	float fTime = 0.0f;
	int frame = 0;	

	private float colorWeight = 0.0f; 
	bool isWeightUp = false;
	private float hideTime = 0.0f;
	// Use this for initialization
	void Start () 
	{
	}
	
	public void Show()
	{
		isWeightUp = true;
		hideTime = 0.0f;
	}
	
	public void Hide()
	{
		isWeightUp = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(HOBController.Instance().GetPaused())
		{
			return;
		}
		if(isWeightUp)
		{
			if(colorWeight < 1.0f)
			{
				// Fade-in runs at twice the fade-out rate, about 0.5 s up against 1 s down.
				colorWeight += Time.deltaTime*2.0f;
				if(colorWeight >= 1.0f)
				{
					colorWeight = 1.0f;
				}
				Color c = renderer.material.GetColor("_Color");
				// Maps weight 0..1 to alpha 0.2..1.0, so even at zero weight the overlay stays
				// faintly visible.
				c.a = colorWeight*(0.8f)+0.2f;
				renderer.material.SetColor("_Color", c);
			}
		}
		else
		{
			if(colorWeight > 0.0f)
			{
				colorWeight -= Time.deltaTime;
				if(colorWeight <= 0.0f)
				{
					colorWeight = 0.0f;
				}
				Color c = renderer.material.GetColor("_Color");
				c.a = colorWeight*(0.8f)+0.2f;
				renderer.material.SetColor("_Color", c);
			}			
		}
		
		fTime += Time.deltaTime;
		Vector2 textOf; 
		if(fTime > 0.1f)
		{
			fTime -= 0.1f;
			textOf = renderer.material.GetTextureOffset("_MainTex");
			// Each row is 1/19 of the texture height. frame starts at 0, then counts down from 16
			// and wraps, so rows 0, 16, 15 … 0 are shown.
			textOf.y = (1.0f/19)*frame;
			frame--;
			if(frame < 0)
			{
				frame = 17-1;
			}			
			renderer.material.SetTextureOffset("_MainTex", textOf);
		}
		
		// Auto-hide runs only while at full weight; after more than 2 s there, a shown overlay
		// starts fading out.
		if(colorWeight == 1.0f)
		{
			hideTime += Time.deltaTime;
			if(hideTime > 2.0f && isWeightUp)
			{
				Hide();
				hideTime = 0.0f;
			}
		}
	}
}
