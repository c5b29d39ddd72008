/*
 * Runs one customer at a desk slot. SpawnNewCustomer picks an order and instantiates the character
 * prefab under the slot. Update then waits showDelay before raising onPotionOrder and starting a
 * patience countdown sized by GetBrewingTime. The share of patience left maps through four margins
 * to a mood, which picks the frame list the animation loop cycles and the mood shown on the smile.
 * Serving the potion starts a drinking pause that ends by topping patience back up and raising the
 * amulet and finish events. Once the countdown passes -1 the character object is destroyed and
 * onCustomerDestroy reports whether the customer left furious.
 */
using UnityEngine;

public class CustomerController : MonoBehaviour
{
	/// <summary>
	/// Instantiated prefab; Update destroys it and nulls this field, after which Leave does
	/// nothing.
	/// </summary>
	private CharacterStateController character = null;
	private Transform potionSlot = null;
	private COrder customerOrder = null;
	
	/// <summary>
	/// Read from the level in Awake and passed to the order generator for every non-tutorial order.
	/// </summary>
	private int maxSpiceIngredients = 0;
	private SmileController smile;
	
	/// <summary>
	/// Gates all of Update; set by SpawnNewCustomer and cleared right after the character is
	/// destroyed.
	/// </summary>
	private bool bActive = false;
	
	//Karaktery nie zmieniaja natychmiast swoich minek! Stad mozliwosc stosowanie tej samej animacji do innego stanu emocji i zmiana ustawienia smile			
	#region Animation Attributes
	private ECharacterMoodState currentMood;
	private float drinkTime;
	public class CFrame
	{
		public ECustomerState state;
		public float timeDelay;
		
		public Vector3 moodPosition;
		public CFrame(ECustomerState st, float delay)			
		{
			state = st;
			timeDelay = delay;			
		}
	};
	/// <summary>
	/// Points at one of the five frame arrays; Update swaps it on each mood change and cycles
	/// through it.
	/// </summary>
	private CFrame[] currentAnimList;
	#endregion
	
	#region animation listing //0 state is ALWAYS end state ( curr. emotion )
	
	private CFrame[] HappyAnim;
	private CFrame[] IdleAnim;
	private CFrame[] BoredAnim;
	private CFrame[] AngryAnim;
	private CFrame[] FuriousAnim;
	
	/// <summary>
	/// While true, the patience countdown and the frame loop are both suspended.
	/// </summary>
	private bool bDrinking = false;
	private float drinkTimer;
	
	public bool bTutorial = false;
	private bool bFurious = false;
	/// <summary>
	/// Like bTutorial, this freezes mood changes and the patience countdown; EndCutScene, Leave and
	/// the end of the level's tutorial clear it.
	/// </summary>
	private bool bCutScene = false;
	#endregion
		
		#region Timers
		//Timery
		        private float timeToChangeFrame = 2f;
		private float drinkDelay = 5f;
		/// <summary>
		/// Counts down before the order is revealed; SpawnNewCustomer resets it to 1 second.
		/// </summary>
		private float showDelay = 1f;
		
		/// <summary>
		/// Wrapped by modulo before use, so it stays valid after a swap to a shorter list: index 2
		/// under AngryAnim becomes 0 under FuriousAnim.
		/// </summary>
		private int currentFrame = 0;
		/// <summary>
		/// When 0 or more, this ECustomerState value is held instead of cycling frames; -1 means no
		/// lock.
		/// </summary>
		private int lockAnim = -1;
		
		
		#endregion
		
		#region Speech bubble GFX elements
		#endregion
		
		#region States
		//Stany
		private bool bLeave = false;
	private ECharacterMoodState customerState;
	public bool IsFurious() { return bFurious;}
	#endregion
	
	#region CustomerControllerDelegates
	public delegate void OnPotionOrderDelegate(COrder c);
	public delegate void OnCustomerWantAmuletDelegate(EAmulet a);
	public delegate void OnCustomerLeaveDelegate(bool bFurious);
	public delegate void OnCustomerDestroyDelegate(bool bFurious);
	public delegate void OnCustomerReturnBottleDelegate(bool finishedPotion);
	
	/// <summary>
	/// Raised with no null check when showDelay expires, so it needs a subscriber before the first
	/// order is shown.
	/// </summary>
	public OnPotionOrderDelegate onPotionOrder;
	/// <summary>
	/// When nothing subscribes, the finish branch in Update plays the leave sound and opens the
	/// door itself.
	/// </summary>
	public OnCustomerWantAmuletDelegate onCustomerWantAmulet;
	public OnCustomerLeaveDelegate onCustomerLeave;
	public OnCustomerDestroyDelegate onCustomerDestroy;
	public OnCustomerReturnBottleDelegate onCustomerFinishPotion;
	
	#endregion
	
	/// <summary>
	/// Needs LevelController to exist at Awake; also subscribes the level's bottle refresh to the
	/// finish event.
	/// </summary>
	private void Awake()
	{
		maxSpiceIngredients = LevelController.Instance().GetMaxIngredients();
		
		//EVENTS SUBSCRIBERS
		onCustomerFinishPotion += LevelController.Instance().RefreshBotttles;
	}

	void Start()
	{	
		InitAnimationFrames();
	}
	#region delegate functions
	
	#endregion
	#region Getters and Setters
	/// <summary>
	/// Update reads its state to skip mood swaps while the desk is in CUSTOMER_DRINK or MONEY.
	/// </summary>
	DeskSlotController desk;
	
	//FUNKCJA OBS£ATI SYMULUJCE PRZYP£YW STANÓW EMOCJI
	//initialTimeToLeave = 0.0f okres od zmiany stanu niecierpliwoœci do zmiany emocji
	//timeToLeave = 0.0f licznik odliczajacy czas od ostatniej obs³ugi ( + czas zrealizowania zamowsienia )
	private float initialTimeToLeave = 1f;
	/// <summary>
	/// Mood depends on timeToLeave / initialTimeToLeave. Both are set to the brewing time when the
	/// order appears.
	/// </summary>
	private float timeToLeave = 1f;
	#region emotionMargins
	//@DebugMargin: przepisane
	//marginesy zmiany stanu emocji
	static float moodMargin0 = 0.8f;
	/// <summary>
	/// With these margins a ratio of 0.8 or more is HAPPY, 0.6–0.8 IDLE, 0.4–0.6 BORED, 0.2–0.4
	/// ANGRY and below 0.2 FURIOUS.
	/// </summary>
	static float moodMargin1 = 0.6f;
	static float moodMargin2 = 0.4f;
	static float moodMargin3 = 0.2f;
	
	#endregion
	public void SetTutorial(bool b)
	{
		bTutorial = b;
	}
	
	public COrder GetCustomerOrder()
	{
		return customerOrder;
	}
	
	/// <summary>
	/// Must run before the first mood swap; Start calls it.
	/// </summary>
	private void InitAnimationFrames()
	{
		//@DebugMargin: zbalansowane. Pomiedzy losowaniem animacji wśród animacji dopuszczanych przez daną emocję, 
		HappyAnim = new CFrame[2];
		HappyAnim[0] = new CFrame(ECustomerState.IDLE, 4.0f);
		HappyAnim[1] = new CFrame(ECustomerState.BORED, 3.0f);
		
		IdleAnim = new CFrame[2];
		IdleAnim[0] = new CFrame(ECustomerState.IDLE, 4f);
		IdleAnim[1] = new CFrame(ECustomerState.BORED, 4f);
		
		BoredAnim = new CFrame[2];
		BoredAnim[0] = new CFrame(ECustomerState.IDLE, 4f);
		BoredAnim[1] = new CFrame(ECustomerState.BORED, 4f);
		
		AngryAnim = new CFrame[3];
		AngryAnim[0] = new CFrame(ECustomerState.IDLE, 4f);
		AngryAnim[1] = new CFrame(ECustomerState.BORED, 1.5f);
		AngryAnim[2] = new CFrame(ECustomerState.ANGRY, 3.0f);
		
		FuriousAnim = new CFrame[2];
		FuriousAnim[0] = new CFrame(ECustomerState.BORED, 4.0f);
		FuriousAnim[1] = new CFrame(ECustomerState.ANGRY, 3.0f);
	}
	

	
	
	/// <summary>
	/// Order per frame: reveal delay, mood swap, then drinking or frame animation, then the
	/// patience countdown, then the tutorial hand-off.
	/// </summary>
	void Update()
	{
		
		if(bActive == false)
			return;
		
		LevelController level = LevelController.Instance();
		if(level != null && level.GetPause() == true )
			return;
		
		if(showDelay > 0)
		{
			showDelay -= Time.deltaTime;
			if(showDelay <= 0)
			{
				// The return below means the countdown and mood logic only begin on the frame
				// after the order is raised.
				onPotionOrder(customerOrder);
				
				initialTimeToLeave = timeToLeave = GetBrewingTime();
				InitCharacterView();
			}
			return;
		}
		
		ECharacterMoodState nextState = GetMood();
		if(currentMood != nextState && !bCutScene && !bTutorial)
		{
			currentMood = nextState;
			// The mood is still recorded here, so the swap is not retried when the desk leaves
			// these states.
			if(desk.state != EDeskState.CUSTOMER_DRINK && desk.state != EDeskState.MONEY)
			{
				smile.SetMood(currentMood);
			switch(currentMood)
			{
				case ECharacterMoodState.FURIOUS:
					currentAnimList = FuriousAnim;
					break;				
				case ECharacterMoodState.ANGRY:
					currentAnimList = AngryAnim;
					break;
				case ECharacterMoodState.BORED:
					currentAnimList =BoredAnim;
					break;
				case ECharacterMoodState.IDLE:
					currentAnimList =IdleAnim;
					break;
				case ECharacterMoodState.HAPPY:
					currentAnimList =HappyAnim;
					break;
				default:
					break;
			}

			}
		}
		
				
		if(bDrinking == true)
		{
			drinkTime -= Time.deltaTime;
			if(drinkTime < 0)
			{
				bDrinking = false;
				
				character.SetCustomerView( ECustomerState.HAPPY );
				timeToChangeFrame = 1.0f;
				
				//@DebugMargin: Za gniazdkiem był limit, dajemy sobie trochę luzu ( 0.001f )
				//Jak zrealizują zamowienie to przesuwamy ich do wcześniejszych emocji TERAZ.
				if(timeToLeave < (initialTimeToLeave * moodMargin3))
				{
					// Serving moves the customer up two moods, capped at full. With initial 100:
					// 15 (furious) becomes 59.999 (bored), 30 (angry) becomes 79.999 (idle), 50 or
					// 70 become 100 (happy), and 80 or more is left alone. The 0.001 keeps the
					// value strictly under the margin.
					timeToLeave = (initialTimeToLeave * moodMargin1 - 0.001f);
				} else if(timeToLeave < (initialTimeToLeave * moodMargin2))
				{
					timeToLeave = (initialTimeToLeave * moodMargin0 - 0.001f);
				}
				else if(timeToLeave < initialTimeToLeave * moodMargin1)
				{
					timeToLeave = initialTimeToLeave;
				}	else if(timeToLeave < initialTimeToLeave * moodMargin0)
				{
					timeToLeave = (initialTimeToLeave);
				}
				
				
				// The amulet request is raised before the finish event, so desk handlers see it
				// first.
				if(onCustomerWantAmulet != null)
				{
					//Prosimy o amulet
					onCustomerWantAmulet(customerOrder.potionAmulet);
				}
				
				if(onCustomerFinishPotion != null)
				{
					//bo nie musi byc przeciez wymaga amuletu
					if(onCustomerWantAmulet == null)
					{
						SoundListManager.PlaySound(ESoundType.EST_ClientLeave, 1.0f);
						LevelController.Instance().DoorOpen();
					}
						onCustomerFinishPotion(true);
				}
			}
		}
		else if(!bLeave)
		{
			
			if(lockAnim < 0)
			{
				timeToChangeFrame -= Time.deltaTime;
				
				if(timeToChangeFrame < 0.0)
				{
					if(currentAnimList.Length > 0)
					{
						currentFrame = currentFrame % currentAnimList.Length;
				
						character.SetCustomerView (currentAnimList[currentFrame].state);
				
						smile.SetPosition((int)currentAnimList[currentFrame].state);
				
						// Random.value adds 0 to 1 second; AngryAnim[1] (1.5) gives a gap of
						// 1.5–2.5 s.
						timeToChangeFrame = currentAnimList[currentFrame].timeDelay + Random.value * 1.0f;
						currentFrame ++;
					} 
				}	
			}else
			{
				character.SetCustomerView((ECustomerState)lockAnim);
			}
		}
		
		// Not gated by bLeave, so the countdown keeps running after any departure and eventually
		// reaches the destroy step below.
		if(!bTutorial && !bCutScene && !bDrinking)
		{
			timeToLeave -= Time.deltaTime;
			if(timeToLeave < 0)
			{
				if(!bLeave)
				{
					Leave();
					// Set after Leave, so onCustomerLeave still receives false; only
					// onCustomerDestroy gets true.
					bFurious = true;
				}
				
				//Dajemy odrobine czasu na animacje odejscia
				if(timeToLeave < -1f)
				{
					// Runs once timeToLeave drops below -1, whatever made the customer leave.
					onCustomerDestroy(bFurious);
					
					bActive = false;
					Destroy(character.gameObject);	
					character = null;
				}
			}
		}
		
		// Tutorial customers revert to normal rules once the level leaves tutorial mode.
		if(bTutorial && !LevelController.Instance().bTutorial)// jesli obsluzyleœmy klienta podczas trybu tutka...
		{
			bCutScene = false;
			//po prostu zapominamy co z nim było.
			bTutorial = false;
		}
			

	}
	
	/// <summary>
	/// Checks the lowest band first, so the first match wins. With initial 100 and 35 left, 35 &lt;
	/// 40 returns ANGRY.
	/// </summary>
	private ECharacterMoodState GetMood()
	{
		//@DebugMargin: patrz: emotionMargins(0/1/2/3)
		if(bLeave)
			return ECharacterMoodState.LEAVING;
		if(timeToLeave < 	initialTimeToLeave * moodMargin3)
			return ECharacterMoodState.FURIOUS;
		if(timeToLeave < 	initialTimeToLeave * moodMargin2)
			return ECharacterMoodState.ANGRY;
		if(timeToLeave < 	initialTimeToLeave * moodMargin1)
			return ECharacterMoodState.BORED;
		if(timeToLeave < 	initialTimeToLeave * moodMargin0)
			return ECharacterMoodState.IDLE;
		
		return ECharacterMoodState.HAPPY;
	}
	
	public bool CheckIfComplete(COrder c  )
	{
		return customerOrder.EqualsPotion(c);
	}
	
	/// <summary>
	/// The tutorial order is fixed; otherwise the generator is limited to maxSpiceIngredients.
	/// </summary>
	private void GetNewOrder()
	{
		if(bTutorial)
		{
			customerOrder = new COrder();
			customerOrder.potionAmulet = EAmulet.GARLIC;
			customerOrder.potionBase = EPotionBase.RED;
			customerOrder.potionSpice4 = ESpice_Roots.ROOTS_1;
			customerOrder.potionDecoration = EDecoration.LILY;
			
		}
		else{
				customerOrder = OrderGeneratorController.Instance().GetNewOrder(maxSpiceIngredients);
		}
	}
	
	/// <summary>
	/// One boil time for the base plus one per spice slot that is not NONE, times 1.3 with joss
	/// sticks, then times 4.5. Boil 2 with two spices: 6 × 4.5 = 27 s, or 35.1 s with sticks.
	/// </summary>
	private float GetBrewingTime()
	{
		//@DebugMargin: czas robienia potionu jest proporcjonalny do ilości składników.
		//	NIE UWZGLEDNIA STYLU PODANIA.!
		float t_Ret = 0.0f;
		float t_defaultTimeForIngredient;
		CPotionBottle bt = CGameData.Instance().GetBottle(EBootle.CLASSIC);
		t_defaultTimeForIngredient = bt.boilTime;
		
		t_Ret += t_defaultTimeForIngredient;
		if(customerOrder.potionSpice1 != ESpice_SmallPowder.NONE)
		{
			t_Ret += t_defaultTimeForIngredient;
		}
		if(customerOrder.potionSpice2 != ESpice_BigPowder.NONE)
		{
			t_Ret += t_defaultTimeForIngredient;
		}
		if(customerOrder.potionSpice3 != ESpice_Monsters.NONE)
		{
			t_Ret += t_defaultTimeForIngredient;
		}
		if(customerOrder.potionSpice4 != ESpice_Roots.NONE)
		{
			t_Ret += t_defaultTimeForIngredient;
		}
		if(customerOrder.potionSpice5 != ESpice_Mushrooms.NONE)
		{
			t_Ret += t_defaultTimeForIngredient;
		}
		
		bool t_bJosssticks = CProfileManager.Instance().CurrentProfile().barItemsData.bJossSticks;
		
		if(t_bJosssticks)
		{
			t_Ret *= 1.3f;
		}
				

		
		return t_Ret*4.5f;
	}
	#endregion
	
	#region Functions
	
	public void SaySomething()
	{
		Debug.Log ("Chce: ");
		customerOrder.Print();
	}
	
	/// <summary>
	/// The order is chosen before the prefab is loaded. The 10000 patience keeps GetMood at HAPPY
	/// until the reveal. currentMood is LEAVING, which GetMood never returns while not leaving, so
	/// the first mood check after the reveal always swaps the frame list and smile.
	/// </summary>
	public void SpawnNewCustomer(ECustomerType id, Transform slot, SmileController smile, bool bCutscene, DeskSlotController desk)
	{
		this.desk = desk;
		
		string path = CGameData.Instance().GetCharacter(id);
		bTutorial = LevelController.Instance().bTutorial;
		bCutScene = bCutscene;
		
		lockAnim = -1;
		
		bFurious = false;
		GetNewOrder();
		character = Instantiate(Resources.Load( "Prefabs/_CharactersPrefabs/" + path, typeof(CharacterStateController) ), slot.position, slot.rotation) as CharacterStateController;
		character.transform.parent = slot;
		
		bActive = true;
		bLeave = false;
		timeToLeave = 10000f;
		currentAnimList = IdleAnim;
		showDelay = 1f; //opoznienie pokazania zczytywania zamówienia
		this.smile = smile;
		smile.SetCharacter(id);
		currentMood = ECharacterMoodState.LEAVING;
		
		if(bTutorial || bCutScene)
		{
			smile.SetMood(ECharacterMoodState.HIDDEN);	
		}
	}
	
	/// <summary>
	/// Restores the smile from customerState and releases any animation lock.
	/// </summary>
	public void EndCutScene()
	{
		bCutScene = false;
		lockAnim = -1;
		smile.SetMood(customerState);
	}
	
	private void InitCharacterView()
	{
		//HACK: DO NOT REFACTOR!	
		smile.PlaceOnPosition(0);	
		
		smile.SetMood(ECharacterMoodState.LEAVING);
		if(bCutScene == false)
			character.SetCustomerView(ECustomerState.IDLE);
	}
	
	/// <summary>
	/// Starts a drinkDelay-long phase; Update ends it, pausing patience until then.
	/// </summary>
	public void GivePotionToCustomer()
	{
		drinkTime = drinkDelay;
		bDrinking = true;
		
		//ustawiamy, zeby nie pokazywaly sie minki
		smile.SetPosition(4);
		smile.SetMood(ECharacterMoodState.LEAVING);
		
		character.SetCustomerView( ECustomerState.DRINKING);
		
	}
	
	public bool CheckIfThatsCorrectAmulet(EAmulet am)
	{
		if(am == customerOrder.potionAmulet)
			return true;
		return false;
	}
	
	/// <summary>
	/// Each call while the character exists raises onCustomerLeave(false) again; the desk's
	/// GetMoney calls it after ShowMoney already did.
	/// </summary>
	public void Leave()
	{
		if(character != null)
		{
			bCutScene = false;
			bLeave = true;
			character.Leave();
			onCustomerLeave(false);
			
			smile.SetMood(ECharacterMoodState.LEAVING);
		}
	}

	public bool IsLeaving()
	{
		return bLeave;
	}
	#endregion
	/// <summary>
	/// The int is cast to ECustomerState in Update and held until cleared.
	/// </summary>
	public void ForceLockAnim(int frame)
	{
		lockAnim = frame;
	}
}
