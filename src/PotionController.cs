/*
 * Builds the visible potion from a COrder and tracks its boiling, cork and burned states. Awake
 * indexes the child objects of each part group and hides everything. AutoFill resets currentBottle
 * and applies each part through setters that both activate children and record the choice, so
 * every slot fills at most once per order. Corked starts a boil timer that Update counts down,
 * playing the cork-off animation 0.5 s before it ends. While the potion is corked or burned, the
 * Can* checks and most setters refuse changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PotionController : MonoBehaviour {

	public COrder currentBottle;
	/// <summary>
	/// SetBottle indexes this list 0 to 3 in the order CLASSIC, MONEY, AUTO, COLD. It is filled in
	/// the inspector, unlike the other lists.
	/// </summary>
	public List<Transform> partsBottles;

	/// <summary>
	/// Init fills these lists from the children of the matching parent, so a list index equals the
	/// child's sibling index. The hard-coded indices in the setters depend on that hierarchy order.
	/// </summary>
	private List<Transform> partsDecorations = new List<Transform>();
	private List<Transform> partsSpice_Monsters = new List<Transform>();
	private List<Transform> partsSpice_Mushrooms = new List<Transform>();
	private List<Transform> partsSpice_Roots = new List<Transform>();
	private List<Transform> partsSpice_PowderSmall = new List<Transform>();
	private List<Transform> partsSpice_PowderBig = new List<Transform>();
	
	private List<Transform> partsHighlights = new List<Transform>();

	public Transform parentBottles;

	public Transform parentHighlights;
	public Transform potionBase;
	public Transform potionUp;
	public Transform cork;
	/// <summary>
	/// The cork's world position, captured in Awake. ResetCork moves the cork back here.
	/// </summary>
	private Vector3 corkPos;
	public Transform parentDecorations;
	public Transform parentSpice_Monsters;
	public Transform parentSpice_Mushrooms;
	public Transform parentSpice_Roots;
	public Transform parentSpice_PowderSmall;
	public Transform parentSpice_PowderBig;
	
	public HighlightController highlight;
	public ParticleEmitter emitBubble;
	private ParticleRenderer emitRenBubble;

	/// <summary>
	/// Added to potionBase at runtime. BurnPotion tweens it to black.
	/// </summary>
	private ColorBlenderController cBlender;

	private Renderer renBase;
	
	/// <summary>
	/// bCorked is true while the potion boils. bPreCorked stays true until the cork-off animation
	/// starts, so that animation plays only once per boil.
	/// </summary>
	private bool bCorked = false;
	private bool bPreCorked = false;
	
	private float time = 0;

	private float corkedTime = 0;

	/// <summary>
	/// -1 means no sound is pending. A positive value counts down and plays the cork sound once
	/// when it crosses zero, 0.78 s after the cork animation starts.
	/// </summary>
	private float toSoundTime = -1;
	private float toSoundTimeDuration = 0.78f;

	void Awake () {
		renBase = potionBase.GetComponentInChildren<Renderer>();
		emitRenBubble = emitBubble.GetComponent<ParticleRenderer>();
		// Read while the cork is still active, before it is hidden. The renderer and emitter
		// references must be set before HidePotion runs at the end of Awake.
		corkPos = cork.position;
		cork.gameObject.SetActiveRecursively(false);

		cBlender = potionBase.gameObject.AddComponent<ColorBlenderController>();
		Init(parentHighlights, partsHighlights);
		
		Init(parentDecorations, partsDecorations);
		Init(parentSpice_Monsters, partsSpice_Monsters);
		Init(parentSpice_Mushrooms, partsSpice_Mushrooms);
		Init(parentSpice_Roots, partsSpice_Roots);
		Init(parentSpice_PowderSmall, partsSpice_PowderSmall);
		Init(parentSpice_PowderBig, partsSpice_PowderBig);
		
		HidePotion();
	}
	// Use this for initialization
	void Start () {

	}

	public HighlightController GetHighlight()
	{
		return highlight;
	}

	void HideIngredients(Transform t)
	{
		// Deactivates only direct children, each with its whole subtree.
		int n = t.childCount;
		for (int i = 0; i < n; i++)
		{
			Transform c = t.GetChild(i);
			c.gameObject.SetActiveRecursively(false);
		}
	}

	public void Init(Transform parent, List<Transform> list)
	{
		for (int i = 0; i < parent.GetChildCount(); i++)
		{
			list.Add(parent.GetChild(i));
		}
	}

	bool CheckIfUnlocked(CPotionItem item)
	{
		// Returns true only when the data entry exists and the potion is not corked, so a corked
		// potion refuses base and spice changes.
		if (item == null)
			return false;
		if (bCorked) 
			return false;
		return true;
	}

//****************************************************************

	//Бутылки
	public void SetBottle(EBootle type)
	{
		// Only activates parts. Values outside the four cases show nothing, and nothing here hides
		// a bottle shown earlier.
		switch(type)
		{
			case EBootle.CLASSIC:
				partsBottles[0].gameObject.SetActiveRecursively(true);
				partsHighlights[0].gameObject.SetActiveRecursively(true);
				break;
			case EBootle.MONEY:
				partsBottles[1].gameObject.SetActiveRecursively(true);
				partsHighlights[1].gameObject.SetActiveRecursively(true);
				break;
			case EBootle.AUTO:
				partsBottles[2].gameObject.SetActiveRecursively(true);
				partsHighlights[2].gameObject.SetActiveRecursively(true);
				break;
			case EBootle.COLD:
				partsBottles[3].gameObject.SetActiveRecursively(true);
				partsHighlights[3].gameObject.SetActiveRecursively(true);
				break;
		}
	}

	//Зелья
	public void SetBase(EPotionBase potbase)
	{
		// BURNED is skipped entirely; the burned look comes from BurnPotion's color tween. The
		// base object is activated even when the check below fails, but its color, scale and
		// height change only when CheckIfUnlocked passes.
		if (potbase != EPotionBase.BURNED)
		{
			CPotionBaseType cost = CGameData.Instance().GetPotionBase(potbase);
			potionBase.gameObject.SetActiveRecursively(true);
			if (CheckIfUnlocked(cost))
			{
				if (renBase != null)
				{
					Debug.Log("POTION RENBASE: " + potbase);
					renBase.material.color = cost.color;
					// The surface layer gets the same color but stays hidden until
					// ShowSubstanceUp.
					potionUp.renderer.material.color = cost.color;

					renBase.material.mainTextureScale = new Vector2(1, 1);
					renBase.transform.localScale = new Vector3(1, 1, 1);
					renBase.transform.parent.transform.localPosition = new Vector3(renBase.transform.parent.transform.localPosition.x,
					                                                                -0.1615142f,
					                                                                renBase.transform.parent.transform.localPosition.z);
				} else {
					Debug.Log("POTION NO RENBASE: " + potbase);
					// If Awake found no renderer, it is looked up again now that the base object
					// is active.
					renBase = potionBase.GetComponentInChildren<Renderer>();
					renBase.material.color = cost.color;
					potionUp.renderer.material.color = cost.color;

					renBase.material.mainTextureScale = new Vector2(1, 1);
					renBase.transform.localScale = new Vector3(1, 1, 1);
					renBase.transform.parent.transform.localPosition = new Vector3(renBase.transform.parent.transform.localPosition.x,
					                                                      -0.1615142f,
					                                                     renBase.transform.parent.transform.localPosition.z);
				}
			}
		}
	}
	public void SetDecoration(EDecoration decor)
	{
		if (!CheckIfBurned())
		{
			CPotionDecoration cost = CGameData.Instance().GetDecoration(decor);
			// Unlike the spice setters, this runs while corked and replaces an existing
			// decoration. All four decorations are hidden first, so NONE simply clears it.
			if (cost != null || decor == EDecoration.NONE)
			{
				partsDecorations[0].gameObject.SetActiveRecursively(false);
				partsDecorations[1].gameObject.SetActiveRecursively(false);
				partsDecorations[2].gameObject.SetActiveRecursively(false);
				partsDecorations[3].gameObject.SetActiveRecursively(false);
				switch (decor)
				{
				case EDecoration.LILY:
					partsDecorations[0].gameObject.SetActiveRecursively(true);
					break;
				case EDecoration.BUTTERFLY:
					partsDecorations[1].gameObject.SetActiveRecursively(true);
					break;
				case EDecoration.UMBRELLA:
					partsDecorations[2].gameObject.SetActiveRecursively(true);
					break;
				case EDecoration.PHENIX:
					partsDecorations[3].gameObject.SetActiveRecursively(true);
					break;
				case EDecoration.NONE:
					break;
				}
				currentBottle.potionDecoration = decor; 
			}
		}
	}

	public EDecoration GetDecoration()
	{
		return currentBottle.potionDecoration;
	}

	//Монстры
	public void SetSpiceMonsters(ESpice_Monsters monster)
	{
		if (!CheckIfBurned())
		{
			CPotionSpice_Monsters cost = CGameData.Instance().GetMonster(monster);
			// Each slot fills only once per order: if potionSpice3 is already set, the call is
			// ignored. The child comes from cost.spiceType, so MONSTERS_2 activates
			// partsSpice_Monsters[1].
			if (CheckIfUnlocked(cost) && currentBottle.potionSpice3 == ESpice_Monsters.NONE)
			{
				switch (cost.spiceType)
				{
				case ESpice_Monsters.MONSTERS_1:
					partsSpice_Monsters[0].gameObject.SetActiveRecursively(true);
					break;
				case ESpice_Monsters.MONSTERS_2:
					partsSpice_Monsters[1].gameObject.SetActiveRecursively(true);
					break;
				case ESpice_Monsters.MONSTERS_3:
					partsSpice_Monsters[2].gameObject.SetActiveRecursively(true);
					break;
				}
				currentBottle.potionSpice3 = monster;
			}
		}
	}
	//Грибы
	public void SetSpiceMushrooms(ESpice_Mushrooms mushroom)
	{
		if (!CheckIfBurned())
		{
			CPotionSpice_Mushrooms cost = CGameData.Instance().GetMushroom(mushroom);
			// Mushrooms are stored in slot 5; roots use 4, small powder 1 and big powder 2.
			if (CheckIfUnlocked(cost) && currentBottle.potionSpice5 == ESpice_Mushrooms.NONE)
			{
				switch (cost.spiceType)
				{
				case ESpice_Mushrooms.MUSHROOMS_1:
					partsSpice_Mushrooms[0].gameObject.SetActiveRecursively(true);
					break;
				case ESpice_Mushrooms.MUSHROOMS_2:
					partsSpice_Mushrooms[1].gameObject.SetActiveRecursively(true);
					break;
				case ESpice_Mushrooms.MUSHROOMS_3:
					partsSpice_Mushrooms[2].gameObject.SetActiveRecursively(true);
					break;
				}
				currentBottle.potionSpice5 = mushroom;
			}
		}
	}
	//Корни
	public void SetSpiceRoots(ESpice_Roots roots)
	{
		if (!CheckIfBurned())
		{
			CPotionSpice_Roots cost = CGameData.Instance().GetRoots(roots);
			if (CheckIfUnlocked(cost) && currentBottle.potionSpice4 == ESpice_Roots.NONE)
			{
				// ROOTS_1 and ROOTS_2 map to children 1 and 0, the reverse of the other spice
				// setters.
				switch (cost.spiceType)
				{
				case ESpice_Roots.ROOTS_1:
					partsSpice_Roots[1].gameObject.SetActiveRecursively(true);
					break;
				case ESpice_Roots.ROOTS_2:
					partsSpice_Roots[0].gameObject.SetActiveRecursively(true);
					break;
				case ESpice_Roots.ROOTS_3:
					partsSpice_Roots[2].gameObject.SetActiveRecursively(true);
					break;
				}
				currentBottle.potionSpice4 = roots;
			}
		}
	}
	//Малый порошок
	public void SetSpicePowderSmall(ESpice_SmallPowder powder)
	{
		if (!CheckIfBurned())
		{
			CPotionSpice_SPowder cost = CGameData.Instance().GetSmallPowder(powder);
			
			if (CheckIfUnlocked(cost) && currentBottle.potionSpice1 == ESpice_SmallPowder.NONE)
			{
				switch (cost.spiceType)
				{
				case ESpice_SmallPowder.POWDER_SMALL_1:
					partsSpice_PowderSmall[0].gameObject.SetActiveRecursively(true);
					break;
				case ESpice_SmallPowder.POWDER_SMALL_2:
					partsSpice_PowderSmall[1].gameObject.SetActiveRecursively(true);
					break;
				case ESpice_SmallPowder.POWDER_SMALL_3:
					partsSpice_PowderSmall[2].gameObject.SetActiveRecursively(true);
					break;
				}
				currentBottle.potionSpice1 = powder;
			}
		}
	}
	//Большой порошок
	public void SetSpicePowderBig(ESpice_BigPowder powder)
	{
		if (!CheckIfBurned())
		{
			CPotionSpice_BPowder cost = CGameData.Instance().GetBigPowder(powder);
			// Follows the same once-per-order rule as the other spice slots.
			if (CheckIfUnlocked(cost) && currentBottle.potionSpice2 == ESpice_BigPowder.NONE)
			{
				switch (cost.spiceType)
				{
				case ESpice_BigPowder.POWDER_BIG_1:
					partsSpice_PowderBig[0].gameObject.SetActiveRecursively(true);
					break;
				case ESpice_BigPowder.POWDER_BIG_2:
					partsSpice_PowderBig[1].gameObject.SetActiveRecursively(true);
					break;
				case ESpice_BigPowder.POWDER_BIG_3:
					partsSpice_PowderBig[2].gameObject.SetActiveRecursively(true);
					break;
				}
				currentBottle.potionSpice2 = powder;
			}
		}
	}

//********************************************************************

	public void ResetPotion()
	{
		AutoFill(currentBottle.Reset());
	}

//********************************************************************
	public void AutoFill(COrder order)
	{
		// currentBottle is reset first because each spice setter applies only while its slot is
		// NONE. Afterwards the field is replaced by the order passed in.
		currentBottle.Reset();
		emitRenBubble.enabled = true;
		SetBottle(order.potionBottle);
		SetBase(order.potionBase);
		SetDecoration(order.potionDecoration);
		SetSpiceMonsters(order.potionSpice3);
		SetSpiceMushrooms(order.potionSpice5);
		SetSpiceRoots(order.potionSpice4);
		SetSpicePowderSmall(order.potionSpice1);
		SetSpicePowderBig(order.potionSpice2);
		currentBottle = order;

		// Stop, enable at time 0, Sample, then disable: this poses the object at the first frame
		// of Drinking without playing the clip.
		animation.Stop();
		animation["Drinking"].enabled = true;
		animation["Drinking"].time = 0.0f;
		animation.Sample();
		animation["Drinking"].enabled = false;
	}

	public void BurnPotion()
	{
		SetBase(EPotionBase.BURNED);
		// A corked potion is uncorked at once: the cork animation plays, and the cork sound
		// follows after toSoundTimeDuration.
		if (bCorked)
		{
			toSoundTime = toSoundTimeDuration;
			cork.gameObject.SetActiveRecursively(true);
			ResetCork();
			bCorked = false;
			cork.animation.GetAnim(0).speed = 1;
			cork.animation.Play();
			
		}
		// From here on, every setter and every Can* check refuses this potion.
		currentBottle.potionBase = EPotionBase.BURNED;

		SoundListManager.PlaySound(ESoundType.EST_Burn, 1.0f);

		cBlender.TweenTo(Color.black);

	}
	private bool CheckIfBurned()
	{
		if (currentBottle.potionBase == EPotionBase.BURNED)
		{
			return true;
		}
		return false;
	}

	public void HidePotion()
	{
		// Turns off the bubble renderer, every part group, the base and the surface, then resets
		// the Drinking pose as AutoFill does.
		emitRenBubble.enabled = false;
		HideIngredients(parentBottles);
		HideIngredients(parentHighlights);
		HideIngredients(parentDecorations);
		HideIngredients(parentSpice_Monsters);
		HideIngredients(parentSpice_Mushrooms);
		HideIngredients(parentSpice_PowderBig);
		HideIngredients(parentSpice_PowderSmall);
		HideIngredients(parentSpice_Roots);

		potionBase.gameObject.SetActiveRecursively(false);
		potionUp.gameObject.SetActiveRecursively(false);

		animation.Stop();
		animation["Drinking"].time = 0.0f;
		animation["Drinking"].enabled = true;
		animation.Sample();
		animation["Drinking"].enabled = false;
		    
	}

	void Update () {
		LevelController l = LevelController.Instance();
		// While paused, all timers freeze, boiling included.
		if (l != null && l.GetPause()) return;
		
		time += Time.deltaTime;
		if (toSoundTime > 0) 
		{
			toSoundTime -= Time.deltaTime;
			if (toSoundTime <= 0) 
			{
				SoundListManager.PlaySound(ESoundType.EST_Cork, 1.0f);	
			}
		}
		
		if (bCorked)
		{
			corkedTime -= Time.deltaTime;
			// With a boilTime of 5, the cork animation starts at 4.5 s, bCorked clears at 5 s and
			// the cork sound plays at about 5.28 s.
			if (corkedTime < 0.5f) 
			{
				UnPreCorked();
			}
			if (corkedTime < 0.0f)
			{
				UnCorked();
			}
		}
	}

	void UnPreCorked()
	{
		// Runs once per boil, because bPreCorked is cleared here.
		if (bPreCorked)
		{
			cork.animation.GetAnim(0).speed = 1;
			cork.animation.Play();
			bPreCorked = false;
			toSoundTime = toSoundTimeDuration;
		}
	}

	public void Corked()
	{
		// Ignored on a burned potion. The cork is shown at its saved position, bubbles start
		// emitting, and the boil length comes from the bottle's boilTime.
		if (!CheckIfBurned())
		{
			cork.gameObject.SetActiveRecursively(true);
			cork.animation.Stop();
			ResetCork();
			corkedTime = CGameData.Instance().GetBottle(currentBottle.potionBottle).boilTime;
			emitBubble.emit = true;
			bCorked = true;
			bPreCorked = true;
		}
	}
	void UnCorked()
	{
		// Clears only the flag; the bubble emission and the cork's visibility are left unchanged.
		bCorked = false;
	}
	public void CancelCorked()
	{
		// Ends the boil at once, with no cork animation or sound.
		emitBubble.emit = false;
		bCorked = false;
		bPreCorked = false;
		cork.gameObject.SetActiveRecursively(false);
	}
	public void ResetCork()
	{
		cork.position = corkPos;
		// Vector4.one converts to opaque white for the cork material.
		cork.GetComponentInChildren<Renderer>().material.color = Vector4.one;
	}
	public bool CanGetPotion()
	{
		// The same conditions gate the helper's pair check.
		if (!bCorked && currentBottle.potionBase != EPotionBase.BURNED)
		{
			return true;
		}
		return false;
	}
	public bool CanAddMushroom()
	{
		// Each CanAdd check mirrors its setter's guard: the slot is empty, the potion is not
		// corked and it is not burned.
		if (currentBottle.potionSpice5 == ESpice_Mushrooms.NONE && !bCorked && currentBottle.potionBase != EPotionBase.BURNED)
		{
			return true;
		}
		return false;
	}
	public bool CanAddMonster()
	{
		if (currentBottle.potionSpice3 == ESpice_Monsters.NONE && !bCorked && currentBottle.potionBase != EPotionBase.BURNED)
		{
			return true;
		}
		return false;
	}
	public bool CanAddRoots()
	{
		if (currentBottle.potionSpice4 == ESpice_Roots.NONE && !bCorked && currentBottle.potionBase != EPotionBase.BURNED)
		{
			return true;
		}
		return false;
	}
	public bool CanAddBSpice()
	{
		if (currentBottle.potionSpice2 == ESpice_BigPowder.NONE && !bCorked && currentBottle.potionBase != EPotionBase.BURNED)
		{
			return true;
		}
		return false;
	}
	public bool CanAddSSpice()
	{
		if (currentBottle.potionSpice1 == ESpice_SmallPowder.NONE && !bCorked && currentBottle.potionBase != EPotionBase.BURNED)
		{
			return true;
		}
		return false;
	}
	public bool CanAddDecoration()
	{
		// Decorations are refused only when the potion is burned, matching SetDecoration.
		if (!CheckIfBurned())
		{
			return true;
		}
		return false;
	}

	public void ShowSubstanceUp()
	{
		potionUp.gameObject.SetActiveRecursively(true);
	}
	void OnGUI()
	{
	}
}
