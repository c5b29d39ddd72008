/*
 * Runs the helper pet that finds a ready potion in an oven slot matching a waiting customer's
 * order at a desk, plays a timed casting sequence, and then hands that pair to the
 * onFindPotionPair subscriber. Update drives everything in a fixed order each frame: a running
 * cast is rechecked and stepped; otherwise a cooldown counts down; otherwise FindPair starts a
 * show delay that ends in HelperAction. AnimationUpdate runs last and swaps idle, bored, hidden or
 * casting poses through Show and HidePrev. The oven and desk lists are supplied by the caller and
 * shared with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetHelperController : MonoBehaviour {
	public delegate void AnimationUpdateDelegate();
	public delegate void OnFindPotionPairDelegate(OwenSlotController o, DeskSlotController d);

	/// <summary>
	/// Awake creates empty lists, so the pair search finds nothing until SetOwenList and
	/// SetDeskList supply the real ones.
	/// </summary>
	private List<OwenSlotController> owenList;
	private List<DeskSlotController> deskList;

	private float updateTimer = 0.0f;

	/// <summary>
	/// A pose lasts nextFrameDuration plus up to nextFrameDurationRandom seconds; with the defaults
	/// 2 and 1, a pose holds for 2 to 3 seconds.
	/// </summary>
	public float nextFrameDuration = 2.0f;
	public float nextFrameDurationRandom = 1.0f;
	/// <summary>
	/// Starting below zero makes the first Update show a pose at once.
	/// </summary>
	private float nextFrameTimer = -1.0f;
	private int frame = 0;
	
	public float castingCooldown = 15.0f;
	/// <summary>
	/// Remaining cooldown. The start value of 10 delays the first pair search by about 10 seconds,
	/// and each completed cast sets it to castingCooldown.
	/// </summary>
	private float lastUsedCast = 10;
	public float showAndCastDelay = 2.0f;
	/// <summary>
	/// -1 means no pair is pending. A positive value is the delay between spotting a pair and
	/// starting the cast, and GetNewFrame shows the casting pose during it.
	/// </summary>
	private float timerToCast = -1.0f;
	private float castingAnimation = -1.0f;
	/// <summary>
	/// -1 means idle. Values 0 to 5 are the cast stages, and Update advances at most one stage per
	/// frame.
	/// </summary>
	private int castingState = -1;

	/// <summary>
	/// Set by HelperAction and revalidated on every frame of the cast.
	/// </summary>
	private DeskSlotController findedDesk;
	private OwenSlotController findedOwen;
	
	//Idle01
	//Idle02
	//Hidden
	//Bored
	//Eyes
	//Casting
	public OnFindPotionPairDelegate onFindPotionPair;
	public AnimationUpdateDelegate animUpdate;

	public FadeController pIdle01;
	public FadeController pIdle02;
	public FadeController pHidden;
	public FadeController pBored;
	public FadeController pEyes;
	public FadeController pCasting;
	private FadeController pPrev;
	FadeController fcCurrent;

	ParticleEmitter[] parCasting;

	public AudioClip soundCast;
	
	void Awake () {
		owenList = new List<OwenSlotController>();
		deskList = new List<DeskSlotController>();

		// The casting particles sit one unit along Vector3.back from the helper and are parented
		// to it. Their emitters are collected once, so starting and stopping only toggles emit.
		GameObject go = Instantiate(Resources.Load("Prefabs/Particles/Casting"), transform.position + Vector3.back, Quaternion.identity) as GameObject;
		go.transform.parent = transform;
		parCasting = go.GetComponentsInChildren<ParticleEmitter>();
	}
	/// <summary>
	/// Stores the caller's list reference, so slots the caller adds later are seen by the search.
	/// </summary>
	public void SetOwenList(List<OwenSlotController> list)
	{
		owenList = list;
	}
	public void SetDeskList(List<DeskSlotController> list)
	{
		deskList = list;
	}
	// Use this for initialization
	void Start () {
	}

	void ParticleCastStart()
	{
		foreach(ParticleEmitter e in parCasting)
		{
			e.emit = true;
		}
	}
	void ParticleCastStop()
	{
		foreach(ParticleEmitter e in parCasting)
		{
			e.emit = false;
		}
	}
	
	void AnimationUpdate()
	{
		nextFrameTimer -= Time.deltaTime;

		// Show arms this timer at 0.1. When it reaches zero, the previous pose is hidden, and the
		// negative value left afterwards stops the countdown.
		if (hidePrevTimer >= -0.0f)
		{
			hidePrevTimer -= Time.deltaTime;
			if (hidePrevTimer <= 0.0f)
			{
				HidePrev();
			}
		}

		if (nextFrameTimer < 0.0f)
		{
			frame++;
			nextFrameTimer = nextFrameDuration + Random.value * nextFrameDurationRandom;

			Show(GetNewFrame(frame));
			if (frame > 5) frame =0;
		}
	}
	FadeController GetNewFrame(int i)
	{
		// The casting pose wins while a cast is pending or running, except in the tutorial.
		// Otherwise Random.Range(0, 7) gives 0 to 6: values 0 to 4 (5 in 7) alternate the two idle
		// poses, 5 gives bored and 6 gives hidden.
		if (castingState > 0 || timerToCast > 0.0f)
		{
			if (!LevelController.Instance().bTutorial)
				return pCasting;
		}
		int r = Random.Range(0, 7);
		if (r < 5) 
		{
			if (pPrev == pIdle01) return pIdle02;
			else return pIdle01;
		}
		if (r == 5) return pBored;
		else return pHidden;
	}
	
	float hidePrevTimer = -1.0f;
	void Show(FadeController c)
	{
		if (c != fcCurrent)
		{
			// The outgoing pose stays visible for 0.1 s while the new one shows. It is nudged by
			// Vector3.back*0.01 and the incoming pose is set to local z 0, so the two never share
			// a depth.
			hidePrevTimer = 0.1f;
			if (fcCurrent != null)
			fcCurrent.transform.localPosition = fcCurrent.transform.localPosition + Vector3.back*0.01f;
			Vector3 v = c.transform.localPosition;
			v.z = 0.0f;
			c.transform.localPosition = v;
		}
		c.Show();
		pPrev = fcCurrent;
		fcCurrent = c;
	}
	void HidePrev()
	{
		if (pPrev != null)
		pPrev.Hide();
	}

	// Update is called once per frame
	void Update () {
	
		// During a cast the pair is rechecked every frame. If either slot changed or the customer
		// is furious, the cast is dropped without setting the cooldown, so the search resumes on
		// the next frame.
		if (castingState >= 0)
		{
			if (findedOwen == null || findedDesk == null || !CheckIfPair(findedOwen, findedDesk) 
			    || findedOwen.owenState != EOwenState.POTION || findedDesk.state != EDeskState.CUSTOMER_ORDER 
				|| findedDesk.customer == null || findedDesk.customer.IsFurious())
			{
				ParticleCastStop();
				castingState = -1;
			} else {
				// castingAnimation starts at 2.2 and counts down. The particles start at once, the
				// sound plays after 0.3 s (below 1.9), the oven smoke appears at 0.7 s, the desk
				// smoke at 1.0 s, the callback fires at 1.3 s and the cast ends at 2.2 s.
				castingAnimation -= Time.deltaTime;
				
				if (castingState == 0) //Если начало анимации касинга
				{
					ParticleCastStart();
					castingState++;
				}
				else if (castingState == 1 && castingAnimation < 1.9f)
				{
					SoundManager.Instance().PlaySound(soundCast, 1f);
					castingState++;
				}
				else if (castingState == 2 && castingAnimation < 1.5f)
				{
					
					Object smoke = Instantiate(Resources.Load("Prefabs/Particles/Smoke_Boom"), findedOwen.potion.transform.position, Quaternion.identity);
					GameObject smokeObject = smoke as GameObject;
					// The smoke is pushed 3 units along -z from the potion and removed after one
					// second.
					smokeObject.transform.position += new Vector3(0.0f, 0.0f, -3.0f);
					Destroy(smoke, 1.0f);
					castingState++;
				}
				else if (castingState == 3 && castingAnimation < 1.2f) 
				{
					Object smoke = Instantiate(Resources.Load("Prefabs/Particles/Smoke_Boom"), findedDesk.potion.transform.position, Quaternion.identity);
					GameObject smokeObject = smoke as GameObject;
					smokeObject.transform.position += new Vector3(0.0f, 0.0f, -3.0f);
					Destroy(smoke, 1.0f);
					castingState++;
				}
				else if (castingState == 4 && castingAnimation < 0.9f) 
				{
					ParticleCastStop();
					// The pair reaches the subscriber only here, after the particles stop.
					if (onFindPotionPair != null)
						onFindPotionPair(findedOwen, findedDesk);
					castingState++;
				}
				else if (castingAnimation <= 0.0f && castingState == 5) 
				{//Если конец анимации касинга
					
					// Only a completed cast starts the cooldown.
					lastUsedCast = castingCooldown;
					castingState = -1;
				}
			}
		}
		else if (lastUsedCast >= -0.0f)
		{
			lastUsedCast -= Time.deltaTime;
		}
		else 
		{
			if (timerToCast < 0.0f) //Если не показывается Помошник и анимация не воспроизводится
			{
				// Finding a pair only starts the delay. HelperAction picks the pair again when the
				// delay ends, so it may not be the one found here.
				if (FindPair())
				{
					timerToCast = showAndCastDelay;
				}
				
			}
			else if (!LevelController.Instance().bTutorial)
			{
				timerToCast -= Time.deltaTime;
				if (timerToCast < 0.0f)
				{
					HelperAction();
					// castingState is set to 0 whatever HelperAction finds. If it found nothing,
					// the stored pair is still validated at the top of Update on the next frame.
					castingAnimation = 2.2f;
					castingState = 0;
				}
			}
		}
		AnimationUpdate();
	}
	//***********************************************
	//Поиск дырок и проверка на возможность сопоставить
	bool FindPair()
	{
		// The search is desk-major and returns on the first match. With either list empty, it
		// returns false.
		foreach(DeskSlotController d in deskList)
		{
			foreach(OwenSlotController o in owenList)
			{
				if (CheckIfPair(o, d))
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Uses the same order as FindPair, so it takes the first matching pair in desk-then-oven order
	/// and starts the casting particles.
	/// </summary>
	bool HelperAction()
	{
		foreach(DeskSlotController d in deskList)
		{
			foreach(OwenSlotController o in owenList)
			{
				if (CheckIfPair(o, d))
				{
					findedOwen = o;
					findedDesk = d;
					ParticleCastStart();
					return true;
				}
			}
		}
		return false;
	}
	bool CheckIfPair(OwenSlotController o, DeskSlotController d)
	{
		// The && order means the potion and the customer's order are read only after both slot
		// states match. CanGetPotion rejects corked or burned potions.
		if (o.GetSlotState() == EOwenState.POTION && d.state == EDeskState.CUSTOMER_ORDER && 
		    o.GetCurrentPotionController().CanGetPotion() && 
		    o.GetCurrentPotionController().currentBottle.EqualsPotion(d.customer.GetCustomerOrder()))
		{
			return true;
		}
		return false;
	}

	public void StartHelping()
	{
		pIdle01.Show();
	}
	public void StopHelping()
	{

	}
}
