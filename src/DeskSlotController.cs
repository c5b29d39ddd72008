/*
 * Runs one desk position as a state machine over EDeskState, tying a CustomerController to the
 * order cloud, potion preview, amulet icons and money pickup. A normal visit goes EMPTY,
 * CUSTOMER_COMMING, CUSTOMER_ORDER (on the customer's order event), CUSTOMER_DRINK (on a matching
 * GivePotion), CUSTOMER_AMULET, MONEY, and back to EMPTY in GetMoney. With no amulet, MONEY
 * follows after a short delay. Customer events arrive through delegates subscribed in Awake, and
 * exits go on to the level through onCustomerExit. Cutscene spawns sit in CUTSCENE until
 * EndCutScene replays the order display.
 */
using UnityEngine;
using System.Collections.Generic; 

public class DeskSlotController : AreaButtonPointer 
{
	
	//Tu sie dodaje skrypty do kategorii karaktery, karaktery maja swoje stany, animacje i reakcje na zamowienie!
	public CustomerController 	customer;
	
public FadeController		cloud;
	
	public PotionController		potion; 	//Potion to skrypt staty
	
	/// <summary>
	/// GetBase compares this by enum order, so the order of EDeskState values matters.
	/// </summary>
	public EDeskState 			state = EDeskState.EMPTY; 
	public HighlightController	money; 
	public TextMesh 			moneyText; 
	public ParticleEmitter 		moneyEmiter; 
	/// <summary>
	/// Stops the money particles once it runs out; 0 or less means idle.
	/// </summary>
	private float moneyEmiterTime = -1f;
	
	public List<FadeController> amuletList;
	private FadeController currentAmulet;
	
	/// <summary>
	/// The order the customer raised; GetMoney resets it in place.
	/// </summary>
	private COrder customerOrder;
	
	private int moneyOnDesk = 0;
	private bool bSpawnCharacter = false;
	private Transform spawnSlot;
	
	//delegata ma przekazac LevelControllerowi, ze klient opuszcza Swia i ile za to powinien dostac
	public ECustomerType character_id = ECustomerType.NONE;
	public delegate void OnCustomerExitDelegate(bool furious, ECustomerType type);
	public OnCustomerExitDelegate onCustomerExit;
	 
	private bool bCutScene = false;
	
	/// <summary>
	/// Counts down only while EMPTY and stops once it goes below zero; GetMoney restarts it at 1
	/// second.
	/// </summary>
	public float timeToFree;

	/// <summary>
	/// -1 means no pending money display; a positive value is seconds until ShowMoney.
	/// </summary>
	public float timeToShowMoney = -1f;
	
	public SmileController smile;
	
	void Awake()
	{
		customer.onPotionOrder 			+= OnPotionOrder;
		customer.onCustomerWantAmulet 	+= OnCustomerWantAmulet;
		customer.onCustomerLeave 		+= OnCustomerLeave;
		customer.onCustomerDestroy 		+= OnCustomerDestroy;
	
		LevelController t_LevelController = LevelController.Instance();
		
			onCustomerExit 					+= t_LevelController.OnCustomerExit;
		
		if(moneyText != null)
		{
			moneyText.text = string.Empty;
		}
		
		isEnabled = true;
		
		timeToShowMoney = -1f;
		
	}
	
	void  Start()
	{
		
		money.SetHighlightState(EHighlightState.OFF);
		
		money.gameObject.SetActiveRecursively(false);
		
	}
	
	void Update()
	{
		
		// Runs before the pause check, so the particles stop even while paused.
		if(moneyEmiterTime > 0)
		{
			moneyEmiterTime -= Time.deltaTime;
			if(moneyEmiterTime <= 0)
				moneyEmiter.emit = false;
		}
		
		LevelController t_LevelController = LevelController.Instance();
		if(t_LevelController != null && t_LevelController.GetPause() == true)
			return;
		
		if(timeToShowMoney > 0)
		{
			timeToShowMoney -= Time.deltaTime;
			if(timeToShowMoney <= 0)
			{
				state = EDeskState.MONEY;	
				ShowMoney();
				
			}
		}
		
		// `>= -0` is the same as `>= 0`.
		if(state == EDeskState.EMPTY && timeToFree >= -0)
		{
			timeToFree-=Time.deltaTime;
		}
	}
	
	//HACK: WHY DOES THIS BULL SHIT EXIST?!
	//This seems like a hackaround the confusion in the state machine.
	//Potions are being scooped up to fast.
	public bool CanRefreshBottle()
	{
		// Only a drinking customer blocks the refresh.
		if(state == EDeskState.CUSTOMER_DRINK)
			return false;
		return true;
	}
	
	/// <summary>
	/// During a cutscene only the order is stored; EndCutScene shows the cloud and potion later.
	/// </summary>
	public void OnPotionOrder(COrder o)
	{
		customerOrder = o;
		
		if(bCutScene == false)
		{
			state = EDeskState.CUSTOMER_ORDER;
			cloud.Show();
			if(o.potionDecoration == EDecoration.PHENIX)
			{
				LevelController.anyoneWantPhoenix = true;
			}
		
			SetPotionView(customerOrder);
		}
	}
	
	/// <summary>
	/// Needs a matching order, CUSTOMER_ORDER state and a customer who is not leaving. The money
	/// value is read from the current bottle before SetBottle replaces it.
	/// </summary>
	public bool GivePotion(COrder o)
	{//A tutaj wlasnie podaje sie potion do ToRequest;
		bool t_bCheck = customer.CheckIfComplete(o);
		bool t_bStateCheck = state == EDeskState.CUSTOMER_ORDER;
		bool t_bAvailCheck = !customer.IsLeaving();
		if(t_bCheck && t_bStateCheck && t_bAvailCheck)
		{
			
			timeToShowMoney = -1f;
			
			moneyOnDesk = potion.currentBottle.GetPotionValue();
			//skorygowac kolor na wersje z barwnikiem
			potion.SetBottle(o.potionBottle) ;
			potion.ShowSubstanceUp();
			
			potion.animation.Play();
			
			state = EDeskState.CUSTOMER_DRINK;
			
			cloud.Hide();
			
			
			
			customer.GivePotionToCustomer();
			
			return true;
		}
	
		return false;
	}
	public bool GiveAmulet(EAmulet a)
	{
		// Only accepted in CUSTOMER_AMULET, and pays out at once without the delay used when no
		// amulet is needed.
		if(customer.CheckIfThatsCorrectAmulet(a) && state == EDeskState.CUSTOMER_AMULET)
		{
						
			currentAmulet.Hide();
			cloud.Hide();
		
			ShowMoney();
			state = EDeskState.MONEY;
			
			return true;
		}	
		return false;
	}
	
	public void OnCustomerWantAmulet(EAmulet a)
	{
		
		potion.HidePotion();
		
		state = EDeskState.CUSTOMER_AMULET;
		if(a != EAmulet.NONE)
		{
			cloud.Show();
		}
		ShowAmulet(a);
	}
	
	/// <summary>
	/// amuletList must hold garlic, horseshoe, fan and keys at indices 0–3. NONE skips the amulet
	/// step and shows money after 0.75 s.
	/// </summary>
	private void ShowAmulet(EAmulet a)
	{
		switch (a)
		{
		case EAmulet.GARLIC:
			currentAmulet = amuletList[0];
		break;
		case EAmulet.HORSESHOE:
			currentAmulet = amuletList[1];
		break;
		case EAmulet.FAN:
			currentAmulet = amuletList[2];
		break;
		case EAmulet.KEYS:
			currentAmulet = amuletList[3];
		break;
		case EAmulet.NONE:
			currentAmulet = null;
			break;
		};
		
		if(currentAmulet != null)
		{
			currentAmulet.Show();
		}
		else
		{
			
			timeToShowMoney = 0.75f;
			
			state = EDeskState.MONEY;
		}
		
	}
	
	/// <summary>
	/// customer.Leave raises OnCustomerLeave, which hides the cloud, potion and amulet.
	/// </summary>
	private void ShowMoney()
	{
		
		LevelController.Instance().DoorOpen();
		
		money.gameObject.SetActiveRecursively(true);
		customer.Leave();
	}
	
	/// <summary>
	/// Returns moneyOnDesk, frees the slot and leaves the customer's own countdown to remove the
	/// character.
	/// </summary>
	public int GetMoney()
	{
		
		
		if(customer.bTutorial == true)
		{
			customer.bTutorial = false;
		}
		
		 moneyEmiter.emit = true;
		moneyEmiterTime = 0.5f;
		
		customerOrder.Reset();
		
		state = EDeskState.EMPTY;
			
		timeToFree = 1.0f;
		
		if(moneyText != null)
		{
			moneyText.text = moneyOnDesk.ToString();
			moneyText.animation.Play();			
		}
		
		money.gameObject.SetActiveRecursively(false) ;
		
		//married with opening
        customer.Leave();		
		
		timeToShowMoney = -1f;
		
		return moneyOnDesk;
	}
	
	public HighlightController GetHighlight()
	{
		return money;
	}
	//To jest potion dla fiolki
	private void SetPotionView(COrder c)
	{
		
		potion.ResetPotion();
		potion.AutoFill(c);
	}
	
	/// <summary>
	/// Refuses unless the slot is EMPTY; timeToFree is not consulted here.
	/// </summary>
	public bool SpawnNewCustomer()
	{
		Transform t_slot = customer.transform;
		
		
		timeToShowMoney = -1f;
		
		if(state == EDeskState.EMPTY)
		{
			character_id = LevelController.Instance ().GetNewCharacterID();
			
			state = EDeskState.CUSTOMER_COMMING;
			
			customer.SpawnNewCustomer(character_id , t_slot, smile, bCutScene, this);
			return true;
		}
		return false;
	}
	
	//EARLIER: TUTORIAL -- Now goes for all cutscenes
	public void SpawnNewCustomerCutScene(ECustomerType type)
	{
		// The sleepwalker enters without the door opening.
		if(type != ECustomerType.SLEEPWALKER)
			LevelController.Instance().DoorOpen();
		
		character_id = type;
		Transform t_slot = customer.transform;
		
		
		bCutScene = true;
		state = EDeskState.CUTSCENE;
		
		customer.SpawnNewCustomer(type, t_slot, smile, true, this);
		
		
	}
	
	public void LeaveCustomerOnDemand()
	{
		customer.Leave();
		state = EDeskState.EMPTY;
		bCutScene = false;
		
	}
	
	public void EndCutScene()
	{
		bCutScene = false;
		state = EDeskState.CUSTOMER_ORDER;
		cloud.Show();
		if(customer.GetCustomerOrder().potionDecoration == EDecoration.PHENIX)
		{
			LevelController.anyoneWantPhoenix = true;
		}
		// Uses the order stored by OnPotionOrder during the cutscene.
		SetPotionView(customerOrder);
		customer.EndCutScene();
		
	}
	
	public EDeskState GetSlotState()
	{
		return state;
	}
	
	public void PrintMe()
	{
		print("ME :" + state);
	}
	public void OnCustomerEnter()
	{
		
	}
	
	public void OnCustomerLeave(bool furious)
	{
		// Only a true argument moves the slot to CUSTOMER_LEAVING; the cleanup below always runs.
		if(furious == true)
		{
			state = EDeskState.CUSTOMER_LEAVING;
		}
		cloud.Hide();
		potion.HidePotion();
		
		if(currentAmulet != null)
		{
			currentAmulet.Hide();
			currentAmulet = null;
		}
	}
	
	public void DebugInstantClear()
	{
		
		// Only states with a customer present call Leave; the slot is cleared in every case.
		switch (state)
		{
			case EDeskState.CUTSCENE:
			case EDeskState.CUSTOMER_ORDER:
			case EDeskState.CUSTOMER_DRINK:
			case EDeskState.CUSTOMER_AMULET:
			
			customer.Leave();
			break;
		}
		
		OnCustomerLeave(false);
		state = EDeskState.EMPTY;
	}
	
	public void OnCustomerDestroy(bool furious)
	{
		// Only a furious exit frees the slot here; paid exits were already set to EMPTY by
		// GetMoney.
		if(furious == true)
		{
			state = EDeskState.EMPTY;
			
			if(customerOrder.potionDecoration == EDecoration.PHENIX)
			{
				LevelController.phoenixHappy = false;
			}
		}
			if(onCustomerExit != null)
			{
				onCustomerExit(furious,character_id);
			}
		
	}
	
	public void SetTutorial(bool b)
	{
		customer.SetTutorial(b);
	}
	
	public EPotionBase GetBase()
	{
		// && binds tighter than ||: states strictly between CUSTOMER_COMMING and MONEY, or EMPTY
		// with an order kept, return the base; anything else returns LOCKED.
		if(state < EDeskState.MONEY && state > EDeskState.CUSTOMER_COMMING || (state == EDeskState.EMPTY && customerOrder != null))
		{
			return customerOrder.potionBase;
		}	
		
		return EPotionBase.LOCKED;
		
	}
	
}
