/*
 * Runs one slot that holds a potion while it boils, in one of three states: LOCKED, EMPTY or
 * POTION. SetOwenState sets the lock and fire objects, the particle emitter and the two inherited
 * enable flags for each state. SetPotionView fills and corks the potion and starts the meter, and
 * HidePotion empties the slot. The meter's onOverboiled event, hooked in Awake, burns the potion
 * and starts the emitter. In the POTION state, Update animates the fire one child of owenFire at a
 * time.
 */
using UnityEngine;

public class OwenSlotController : AreaButtonPointer
{
	public	EOwenState		owenState;
	public	EBootle			bottleType;
	
	public	PotionController	potion;
	
	public	Transform		owenLock;
	public	Transform		owenFire;
	
	private	HighlightController	potionHighlight;
	
	public	ParticleEmitter emit;
	
	/// <summary>
	/// Seconds until the next fire frame; refilled from fireAnimSpeed after each step.
	/// </summary>
	private float			fireCountDown = 0.2f;
	public	float			fireAnimSpeed = 0.1f;
	private int				fireCurrentChild = 0;
	public	TempMeterController	meter;
	
	private BottleSlotController bottleParent;
	
	void Awake()
	{
		potionHighlight = potion.GetHighlight();
		potionHighlight.SetScaleFactor(24);
		emit.emit = false;
		meter.onOverboiled += OnPotionOverBoiled;
	}
	
	// Use this for initialization
	void Start ()
	{
		SetOwenState(owenState);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (owenState == EOwenState.POTION)
		{
			fireCountDown -= Time.deltaTime;
			if (fireCountDown < 0)
			{
				// Hides the shown fire frame and shows the next one, wrapping by the child count;
				// with three children, index 2 goes to 0.
				fireCountDown = fireAnimSpeed;
				owenFire.GetChild(fireCurrentChild).gameObject.SetActiveRecursively(false);

				++fireCurrentChild;
				fireCurrentChild %= owenFire.GetChildCount();
				owenFire.GetChild(fireCurrentChild).gameObject.SetActiveRecursively(true);
			}
		}
	}
	
	public	void	SetBottleParent(BottleSlotController b)
	{
		// The meter restarts from reset whenever a new bottle is attached.
		meter.Reset();
		bottleParent = b;
	}
	
	public BottleSlotController GetBottleParent()
	{
		return bottleParent;
	}
	
	// Metody publiczne
	
	public	void	SetOwenState(EOwenState state)
	{
		owenState = state;
		switch (state)
		{
		case EOwenState.LOCKED:
			emit.emit = false;
			owenLock.gameObject.SetActiveRecursively(true);
			owenFire.gameObject.SetActiveRecursively(false);
			isEnabled = false;
			isEnabledSecond = false;
			break;
		case EOwenState.EMPTY:
			emit.emit = false;
			meter.StopMeter();
			owenLock.gameObject.SetActiveRecursively(false);
			owenFire.gameObject.SetActiveRecursively(false);
			isEnabled = true;
			isEnabledSecond = false;
			break;
		case EOwenState.POTION:
			owenLock.gameObject.SetActiveRecursively(false);
			owenFire.gameObject.SetActiveRecursively(false);
			isEnabled = true;
			isEnabledSecond = true;
			break;
		}
	}
	
	public	void	SetPotionView(EBootle type, EPotionBase color)
	{
		SetOwenState(EOwenState.POTION);
		// A fresh order with only the bottle and base set is used to draw the potion.
		COrder testOrder = new COrder();
		testOrder.potionBottle = type;
		testOrder.potionBase = color;
		potion.AutoFill(testOrder);
		potion.Corked();
		potionHighlight.SetHighlightState(EHighlightState.OFF);
		CPotionBottle potionData = CGameData.Instance().GetBottle(type);
		if (!LevelController.Instance().bTutorial)
		{
			meter.StartMeter(potionData.boilTime, potionData.boilLimit);
		}
	}
	
	public	void	HidePotion()
	{
		potionHighlight.SetHighlightState(EHighlightState.OFF);
		// Setting EMPTY also stops the meter and the emitter before the potion is uncorked and
		// hidden.
		SetOwenState(EOwenState.EMPTY);
		potion.CancelCorked();
		potion.HidePotion();
	}
	
	public	void	ResetPotion()
	{
		potion.ResetPotion();
	}
	
	public	HighlightController	GetHighlightController()
	{
		return potionHighlight;
	}
	
	public	EOwenState	GetSlotState()
	{
		return owenState;
	}
	
	public	bool		CanRefreshBottle()
	{
		if (owenState == EOwenState.EMPTY)
		{
			return true;
		}
		return false;
	}
	
	public PotionController	GetCurrentPotionController()
	{
		return potion;
	}
	
	public void				RefreshMeter()
	{
		CPotionBottle potionData = CGameData.Instance().GetBottle(potion.currentBottle.potionBottle);
		// Each added ingredient passes the bottle's boilTime to the meter, looked up from the
		// potion's current bottle type.
		meter.IngredientAdded(potionData.boilTime);
	}
	
	public void				StopMeter()
	{
		meter.StopMeter();
	}
	
	public void				OnPotionOverBoiled()
	{
		potion.BurnPotion();
		emit.emit = true;
	}
	
	public bool				CanAddDecoration()
	{
		// Every CanAdd check needs the POTION state plus the potion's own check for that
		// ingredient, and the slot state is tested first.
		if (	owenState != EOwenState.POTION
			||	!potion.CanAddDecoration())
		{
			return false;
		}
		return true;
	}

	public bool				CanAddSpiceMushroom()
	{
		if (	owenState != EOwenState.POTION
			||	!potion.CanAddMushroom())
		{
			return false;
		}
		return true;
	}

	public bool				CanAddSpiceMonster()
	{
		if (	owenState != EOwenState.POTION
			||	!potion.CanAddMonster())
		{
			return false;
		}
		return true;
	}

	public bool				CanAddSpiceRoots()
	{
		if (	owenState != EOwenState.POTION
			||	!potion.CanAddRoots())
		{
			return false;
		}
		return true;
	}

	public bool				CanAddSpiceSPowder()
	{
		if (	owenState != EOwenState.POTION
			||	!potion.CanAddSSpice())
		{
			return false;
		}
		return true;
	}

	public bool				CanAddSpiceBPowder()
	{
		if (	owenState != EOwenState.POTION
			||	!potion.CanAddBSpice())
		{
			return false;
		}
		return true;
	}
}
