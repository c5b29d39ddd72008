/*
 * Drives a brew bar and two lights. After StartMeter, the bar's x scale fills from 0 to 1 over the
 * boil limit. The green light comes on when the boil time passes. The red light pulses five
 * seconds before the limit, then turns solid at it and fires onOverboiled once. All deadlines are
 * absolute values on a local clock that stops while the level is paused. IngredientAdded pushes
 * the ready deadline back, and StopMeter halts and empties the bar.
 */
using UnityEngine;

public class TempMeterController : MonoBehaviour {

	public delegate void OnOverboiledDelegate();
	
	public HighlightController 	greenLight; 
	public HighlightController 	redLight; 
	
	/// <summary>
	/// Lead time before overboil at which the red light starts pulsing and the alert sounds.
	/// </summary>
	private float 				preOverBoilTimeVal = 5.0f; 
	private float 				overBoilTimeVal; 
	
	public  Transform 			meter;
	
	/// <summary>
	/// Local clock that advances only while unpaused; the timers below are deadlines on it.
	/// </summary>
	private float time;
	private float boilTimer;
	private float overTimer;
	private float preOverTimer;
	
	private Vector3 scale = Vector3.one;
	private float weight = 0.0f;
	
	private bool bStart = false;
	private bool bRedON = true;
	private bool bPulse = true;
	
	public OnOverboiledDelegate onOverboiled;

	// Use this for initialization
	void Start () 
	{
		SetMeterSize(weight);
	}
	
	// Update is called once per frame
	void Update () 
	{
		LevelController level = LevelController.Instance();
		if(level != null && level.GetPause()) 
		{
			return;
		}
		
		time += Time.deltaTime;
		if(bStart)
		{
			// Fill rate is 1/limit per second; for example, a 20 s limit fills 5% per second.
			weight += (1.0f/overBoilTimeVal)*Time.deltaTime;
			weight = Mathf.Clamp01(weight); 
			SetMeterSize(weight);
			if(time > boilTimer)
			{
				greenLight.SetHighlightState(EHighlightState.ON);
			}
			// bPulse and bRedON make each red-light step fire once per StartMeter.
			if(time > preOverTimer && bPulse)
			{
				// The alert plays only if the red light was not already animating.
				if(redLight.GetState() != EHighlightState.ANIM)
				{
					SoundListManager.PlaySound(ESoundType.EST_PotionAlert, 1.0f);
				}
				redLight.SetHighlightState(EHighlightState.ANIM);
				bPulse = false;
			}
			if(time > overTimer & bRedON)
			{
				redLight.SetHighlightState(EHighlightState.ON);
				bRedON = false;
				if(onOverboiled != null)
				{
					onOverboiled();
				}
			}
		}
	}
	
	/// <summary>
	/// boilTime is the seconds until the brew is ready, boilLimit the seconds until overboil. With
	/// boilLimit=20 the red light pulses from 15 s and turns solid at 20 s.
	/// </summary>
	public void StartMeter(float boilTime, float boilLimit)
	{
		overBoilTimeVal = boilLimit;
		// Reset clears the weight, flags and lights but not these deadlines.
		boilTimer = time+boilTime;
		overTimer = time+overBoilTimeVal;
		// With boilLimit under 5 s, preOverTimer is already past, so pulsing starts on the next
		// unpaused frame.
		preOverTimer = overTimer - preOverBoilTimeVal;
		Reset();
		bStart = true;
	}
	
	public void Reset()
	{
		weight = 0.0f;
		bRedON = true;
		bPulse = true;
		greenLight.SetHighlightState(EHighlightState.OFF);
		redLight.SetHighlightState(EHighlightState.OFF);
	}
	
	public void IngredientAdded(float boilTime)
	{
		// Restarts the ready countdown from now and leaves the overboil deadline alone; green
		// returns when the new deadline passes.
		boilTimer = time + boilTime;
		greenLight.SetHighlightState(EHighlightState.OFF);
	}
	
	public void SetMeterSize(float w)
	{	
		// Only x is scaled; y and z stay at 1.
		scale.x = w;
		meter.localScale = scale;
	}
	
	public void StopMeter()
	{
		// Halts updates but keeps the deadlines; the next StartMeter recomputes them.
		bStart = false;
		weight = 0.0f;
		SetMeterSize(weight);
		greenLight.SetHighlightState(EHighlightState.OFF);
		redLight.SetHighlightState(EHighlightState.OFF);
	}
}
