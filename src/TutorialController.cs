/*
 * Runs the first-level tutorial as a chain of callbacks. It starts with the opening dialog, then
 * the desk note and on-screen note, then a click on the cat figure. That click flies a smoke tail
 * along a Bezier curve to the real cat. After the cat's dialog, customers spawn and a scripted
 * brew-and-serve sequence follows. Each step subscribes to the next event from
 * AreaButtonsController, LevelController or a dialog. Timed steps share one local clock and a
 * single timer deadline, polled in Update through one flag each. EndTutorial, reached by skipping
 * or after the last words, clears the area's tutorial hooks and hands control back to
 * LevelController.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
	public delegate void OnTutorialEndDelegate();
	public delegate void OnBeginingSequenceEndDelegate();
	
	public CatController 		cat;
	public ButtonShared			noteAtDesk;
	public ButtonShared			noteOnScreen;
	public ButtonShared			catFigure;
	
	public TextWrapper			noteText0;
	public TextWrapper			noteText1;
	public TextWrapper			noteText2;
	public TextWrapper			noteText3;
	
	public DialogBoxController 	dialogPrefab;
	
	public Transform 			slotBottom;
	
	public OnTutorialEndDelegate 			onTutorialEnd;
	public OnBeginingSequenceEndDelegate 	onBeginingSequenceEnd;
    
	private AreaButtonsController area;
	
	public DialogController dialogBegining; 
	public DialogController dialogCatBegining; 
	
	/// <summary>
	/// Flags that arm timed steps polled in Update against the shared timer.
	/// </summary>
	private bool bCustomerOrdered = false;
	private bool bCustomerEntered = false;
	private bool bBottleCorked = false;
	private bool bBoilWithSpice = false;
	private bool bWaitForAmulet = false;
	private bool bCatTalkAboutTrash = false;
	private bool bLastWords = false;
	private bool bTutorialEnd = false;
	
	/// <summary>
	/// Smoke flight state: K is 0..1 progress within the current step. Step is 0 idle, 1 flying, 2
	/// dense burst, 3 settle, 4 done.
	/// </summary>
	private GameObject 	tailParticleEmiter;
	private float		tailParticleEmiterK = 0.0f;
	private Vector3		vTailParticleStart;
	private Vector3		vTailParticleEnd;
	private Vector3		vTailParticleControl;
	private int			iTailParticleEmiterStep;
	
	private GameObject 	poofParticleEmiter;
	
	public AudioClip soundCatFly;
	
	// Use this for initialization
	void Awake () 
	{
		area = AreaButtonsController.Instance();
		// Both emitters are created once and reused. The tail starts inactive, and the poof emits
		// only through explicit Emit calls.
		tailParticleEmiter = Instantiate(Resources.Load("Prefabs/Particles/Smoke_Tail", typeof(GameObject))) as GameObject;
		tailParticleEmiter.SetActiveRecursively(false);
		poofParticleEmiter = Instantiate(Resources.Load("Prefabs/Particles/Smoke_Boom", typeof(GameObject))) as GameObject;
		poofParticleEmiter.particleEmitter.emit = false;
		buttonSkip.transform.localPosition += ResolutionManager.Instance().level_skipButtonOffset;
        buttonSkip.transform.localScale = ResolutionManager.Instance().gameplay_buttonsScale;
	}
	void Start ()
	{
	}
	
	/// <summary>
	/// time is this component's own clock; timer is the one deadline used by whichever timed step
	/// is armed.
	/// </summary>
	private float time;
	private float timer;
	
	public ButtonShared buttonSkip;
	
	// Update is called once per frame
	void Update () 
	{
		time += Time.deltaTime;
		
		// Step 1 lasts about 1.2 s at 0.82 per second. Step 2 lasts about 0.05 s of dense emission
		// at the landing point. Step 3 waits about 0.1 s before the real cat appears.
		switch(iTailParticleEmiterStep)
		{
			case 1:
				tailParticleEmiterK += Time.deltaTime*0.82f;
				if(tailParticleEmiterK > 1.0f)
				{
					iTailParticleEmiterStep = 2;
					tailParticleEmiter.particleEmitter.minSize = 2.0f;
					tailParticleEmiter.particleEmitter.maxSize = 3.0f;
					tailParticleEmiter.particleEmitter.minEmission = 200.0f;
					tailParticleEmiter.particleEmitter.maxEmission = 200.0f;
					tailParticleEmiter.particleEmitter.rndVelocity = new Vector3(1.5f, 1.0f, 0.0f);
					tailParticleEmiterK = 0.0f;
					tailParticleEmiter.transform.position = vTailParticleEnd;
				}
				else
				{
					// Quadratic curve from the figure to beside the cat, bowed by the control
					// point.
					tailParticleEmiter.transform.position = MapStarController.Bezier2(vTailParticleStart, vTailParticleControl, vTailParticleEnd, tailParticleEmiterK);
				}	
				break;
			case 2:
				tailParticleEmiterK += Time.deltaTime*20.0f;
				if(tailParticleEmiterK > 1.0f)
				{
					iTailParticleEmiterStep = 3;
					tailParticleEmiter.particleEmitter.emit = false;
					
					tailParticleEmiterK = 0.0f;
					
					// The burst sits one unit toward negative z from the landing point.
					poofParticleEmiter.transform.position = vTailParticleEnd + Vector3.back;
					poofParticleEmiter.particleEmitter.Emit(100);
				}
				break;
			case 3:
				tailParticleEmiterK += Time.deltaTime*10.0f;
				if(tailParticleEmiterK > 1.0f)
				{
					// Once OnRealCatSpawn sets step 4, no case matches, so it runs once.
					OnRealCatSpawn();
				}
				break;	
		}
		
		if(bCustomerEntered && time > timer)
		{
			bCustomerEntered = false;
			OnTutorialStart();
		}
		
		if(bCustomerOrdered && time > timer)
		{
			bCustomerOrdered = false;
			nullClicker.OnButtonClicked = null;
			OnCustomerOrdered();
		}
		
		// One flag serves both boils; bBoilWithSpice picks which follow-up runs.
		if(bBottleCorked && time > timer)
		{
			bBottleCorked = false;
			if(!bBoilWithSpice)
			{
				OnBottleBoiledJustBase();
			}
			else
			{
				OnPotionBoiledWithSpice();
			}
		}
		if(bWaitForAmulet)
		{
			// The trash hint appears once, two seconds before the amulet request.
			if(time > timer-2.0f && !bCatTalkAboutTrash)
			{
				CatTalkAboutTrash();
			}
			if(time > timer)
			{
				bWaitForAmulet = false;
				OnCustomerWantAmulet();
			}
		}
		
		if(bTutorialEnd)
		{
			// The cat's dialog is hidden 1.5 s before the tutorial ends.
			if(time > timer-1.5f && !bLastWords)
			{
				bLastWords = true;
				cat.HideDialog();
			}
			if(time > timer)
			{
				EndTutorial(false);
			}
		}
	}
	
	/// <summary>
	/// Last step of the smoke flight: swaps in the real cat, starts its dialog and reveals the skip
	/// button.
	/// </summary>
	private void OnRealCatSpawn()
	{
		cat.SetCatState(ECatState.NORMAL);
		iTailParticleEmiterStep = 4;
		dialogCatBegining.StartDialog(null);
		
		
		buttonSkip.gameObject.SetActiveRecursively(true);
		buttonSkip.SetButtonTitle(LocKit.Get("TEXT_GUI_TEXT_BTN_SKIP"));
		buttonSkip.GetComponent<FadeController>().Show();
	}
	
	private void OnDialogBeginingFinish()
	{
		// Intro order is dialog finish, desk note, on-screen note, cat figure. Each click handler
		// clears its own button and arms the next.
		noteAtDesk.OnButtonClicked += OnNoteAtDeskClicked;
		noteAtDesk.GetComponent<HighlightController>().SetHighlightState(EHighlightState.ON);
	}
	
	public void OnCatClicked(ButtonShared b)
	{
		// The handler is cleared first so the figure cannot restart the flight.
		catFigure.OnButtonClicked = null;
		catFigure.GetComponent<HighlightController>().SetHighlightState(EHighlightState.OFF);
		catFigure.gameObject.SetActiveRecursively(false);
		tailParticleEmiter.SetActiveRecursively(true);
		vTailParticleStart = tailParticleEmiter.transform.position = vTailParticleStart = catFigure.transform.position;
		vTailParticleEnd = cat.transform.position + new Vector3(0.5f, 0.0f, -0.6f);
		// The control point sits two units above the midpoint and one to the left. For example,
		// start (0,0,0) and end (4,0,0) give control (1,2,0).
		vTailParticleControl = (vTailParticleStart+vTailParticleEnd)*0.5f + Vector3.up*2.0f + Vector3.left*1.0f;
		iTailParticleEmiterStep = 1;
		tailParticleEmiterK = 0.0f;
		poofParticleEmiter.transform.position = vTailParticleStart + Vector3.back;
		poofParticleEmiter.particleEmitter.Emit(100);
		
		SoundManager.Instance().PlaySound(soundCatFly, 1.0f);
	}
	
	public void OnNoteAtDeskClicked(ButtonShared b)
	{
		noteAtDesk.OnButtonClicked = null;
		noteAtDesk.GetComponent<HighlightController>().SetHighlightState(EHighlightState.OFF);
		noteAtDesk.gameObject.SetActiveRecursively(false);
		noteOnScreen.transform.localScale = ResolutionManager.Instance().gameplay_buttonsScale;
		noteOnScreen.gameObject.SetActiveRecursively(true);
		noteOnScreen.OnButtonClicked += OnNoteOnScreenClicked;
		SoundListManager.PlaySound(ESoundType.EST_ClickNote, 1.0f);
	}
	
	public void OnNoteOnScreenClicked(ButtonShared b)
	{
		noteOnScreen.OnButtonClicked = null;
		noteOnScreen.gameObject.SetActiveRecursively(false);
		catFigure.OnButtonClicked += OnCatClicked;
		catFigure.GetComponent<HighlightController>().SetHighlightState(EHighlightState.ON);
		
		SoundListManager.PlaySound(ESoundType.EST_ClickNote, 1.0f);
	}
	
	private void OnDialogCatBeginingFinish()
	{
		// Customers start spawning only after the cat's dialog ends.
		LevelController.Instance().onCustomerEnter += OnCustomerEnter;
		LevelController.Instance().StartSpawn();
	}
	
	public void OnCustomerEnter()
	{
		// Unsubscribes so only the first customer starts the tutorial, one second after entering.
		LevelController.Instance().onCustomerEnter -= OnCustomerEnter;
		timer = time + 1.0f;
		bCustomerEntered = true;
	}
	
	public void OnTutorialStart()
	{
		cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 0));
		// Fifteen seconds of talk before the order hint; one click on the level's null clicker can
		// cut this short.
		timer = time + 15.0f;
		bCustomerOrdered = true;
		
		if(LevelController.Instance() != null)
		{
			nullClicker = LevelController.Instance().levelSlots.nullClicker;
			nullClicker.OnButtonClicked += FirstSkip;
			nullClicker.SetButtonDisabled(false);
			// A skip jumps the clock to half a second before the deadline, not to it.
			skipTime = timer - 0.5f;
		}
	}
	private void FirstSkip(ButtonShared b)
	{
		nullClicker.OnButtonClicked -= FirstSkip;
		nullClicker.SetButtonDisabled(true);
		// Only moves time forward, so a click after skipTime changes nothing.
		if(time < skipTime)
		{
			time = skipTime;
		}
	}
	private ButtonShared nullClicker;
	
	private float skipTime;
	
	public void OnCustomerOrdered()
	{
		cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 1));
		area.SetSelectionState(ESelectionType.BOTTLE);
		area.tutorialBottleUP += OnBottleSelected;
	}
	
	public void OnBottleSelected()
	{
		cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 2));
		area.SetSelectionState(ESelectionType.BASE);
		area.tutorialBottleUP -= OnBottleSelected;
		area.tutorialBaseUP += OnBaseSelected;
	}
	
	public void OnBaseSelected()
	{	
		// Base events other than the tutorial base are ignored, and the handler stays subscribed.
		if(area.IsTutorialBase())
		{
			area.SetSelectionState(ESelectionType.OWEN);
			cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 3));
			area.tutorialPairBottleBase += OnOwenSlotUP;
			area.tutorialBaseUP -= OnBaseSelected;
		}
	}
	public void OnOwenSlotUP()
	{
		if(area.IsTutorialOwenSlotFilled())
		{
			cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 4));
			// Waits the classic bottle's boil time before the spice hint.
			timer = time+CGameData.Instance().GetBottle(EBootle.CLASSIC).boilTime;
			bBottleCorked = true;
			area.tutorialPairBottleBase -= OnOwenSlotUP;
		}
	}
	
	public void OnBottleBoiledJustBase()
	{ 
		cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 5));
		area.SetSelectionState(ESelectionType.SPICE, ESelectionType.OWEN);
		area.tutorialPairSpicePotion += OnSpicePairWithPotion;
	}
	
	public void OnSpicePairWithPotion()
	{
		if(area.IsTutorialPotion() && area.IsTutorialSpice())
		{
			cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 6));
			timer = time+CGameData.Instance().GetBottle(EBootle.CLASSIC).boilTime;
			bBottleCorked = true;
			bBoilWithSpice = true;
		}
	}
	
	public void OnPotionBoiledWithSpice()
	{ 
		cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 7));
		area.SetSelectionState(ESelectionType.OWEN, ESelectionType.DECORATION);
		area.tutorialPairDecorPotion += OnDecorationPairWithPotion;
	}
	
	public void OnDecorationPairWithPotion()
	{ 
		cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 9));
		area.SetSelectionState(ESelectionType.OWEN, ESelectionType.DESK);
		area.tutorialPairCustomerPotion += OnPotionPairWithCustomer;
	}
	
	public void OnPotionPairWithCustomer()
	{
		cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 10));
		// Five seconds until the amulet request, with the trash hint at three.
		timer = time + 5.0f;
		bWaitForAmulet = true;
	}
	
	public void OnCustomerWantAmulet()
	{
		// Turns off the trash highlight that CatTalkAboutTrash switched on.
		area.AreaTrash.GetComponentInChildren<HighlightController>().SetHighlightState(EHighlightState.OFF);
		cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 11));
		area.SetSelectionState(ESelectionType.AMULET, ESelectionType.DESK);
		area.tutorialPairAmuletCustomer += OnAmuletPairWithCustomer;
	}
	
	public void OnAmuletPairWithCustomer()
	{
		if(area.IsTutorialCustomerAmulet())
		{
			cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 12));
			area.tutorialMoneyUP += OnMoneyClicked;
			area.SetSelectionState(ESelectionType.DESK);
		}
	}
	
	public void OnMoneyClicked()
	{ 
		if(area.IsTutorialCustomerMoney())
		{
			cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 14));
			OnCatLastWords();
		}
	}
	
	public void CatTalkAboutTrash()
	{
		 bCatTalkAboutTrash = true;
		cat.SayThis(LocKit.Instance().Get("TEXTS_TUTORIAL1", 13));
		area.AreaTrash.GetComponentInChildren<HighlightController>().SetHighlightState(EHighlightState.ON);
	}
	
	public void OnCatLastWords()
	{
		// Five seconds until EndTutorial(false), with the dialog hidden at 3.5.
		timer = time + 5.0f;
		bTutorialEnd = true;
	}
	
	public void StartTutorial()
	{
		noteText0.SetAndWrapText(LocKit.Instance().Get("TEXTS_NOTE", 0));
		noteText1.SetAndWrapText(LocKit.Instance().Get("TEXTS_NOTE", 1));
		noteText2.SetAndWrapText(LocKit.Instance().Get("TEXTS_NOTE", 2));
		noteText3.SetAndWrapText(LocKit.Instance().Get("TEXTS_NOTE", 3));
		noteOnScreen.transform.gameObject.SetActiveRecursively(false);
		// Hooks both dialogs here; the cat dialog itself is started later by OnRealCatSpawn.
		dialogBegining.OnFinish += OnDialogBeginingFinish;
		dialogCatBegining.OnFinish += OnDialogCatBeginingFinish;
		dialogBegining.StartDialog(null);
		// The real cat stays hidden until the smoke flight lands.
		cat.SetCatState(ECatState.HIDDEN);
		
		buttonSkip.OnButtonClicked += OnSkipTutorial;
	}
	
	public void DestroyTutorial()
	{
		Destroy(gameObject);
	}
	
	public void OnSkipTutorial(ButtonShared bs)
	{
		EndTutorial(true);
	}
	
	public void EndTutorial(bool withSkip)
	{
		// Clears every tutorial hook on the area, so no later gameplay event reaches these
		// handlers; this also covers a skip taken mid-chain.
		area.tutorialBaseUP = null;
		area.tutorialBottleUP= null;
		area.tutorialMoneyUP= null;
		area.tutorialPairAmuletCustomer= null;
		area.tutorialPairBottleBase= null;
		area.tutorialPairCustomerPotion= null;
		area.tutorialPairDecorPotion= null;
		area.tutorialPairSpicePotion= null;
		dialogBegining.ForceOff(false);
		dialogCatBegining.ForceOff(false);
		
		// The collider is disabled at once so the button cannot be pressed during its fade-out.
		buttonSkip.GetComponent<FadeController>().HideAndDestroy();
		buttonSkip.collider.enabled = false;
		cat.SayThis(LocKit.Instance().Get("TEXTS_DIALOG_LEVEL_01", 0), 2.0f);
		bTutorialEnd = false;
		LevelController.Instance().EndTutorial(withSkip);
		// Removes only this component; DestroyTutorial removes the whole object.
		Destroy(this);
	}
}
