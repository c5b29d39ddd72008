/*
 * Runs the main-menu dialog: on Awake it finds its child buttons, wires their click events and
 * applies the ResolutionManager offsets. On Start it localizes titles, then either opens the
 * add-profile window (no profiles yet) or shows the current profile. It also builds one TextMesh
 * per credits line. Update scrolls the credits while creditsStarted is set and opens the quit box
 * on the Android Escape key. Pop-up windows are instantiated lazily from templates on first use
 * and then reused. The purchase and restore callbacks update the shop message window that
 * ShowWindow creates.
 */
using UnityEngine;

public class DialogWelcome : MonoBehaviour 
{
	#region Fields
	
	private ButtonShared			buttonPlay;
	private ButtonShared			buttonProfile;
	private ButtonShared			buttonOptions;
	private ButtonShared			buttonQuit;
	private ButtonShared			buttonCredits;
	private ButtonShared			buttonMoreGames;
	private ButtonShared			buttonNewsletter;
	private ButtonShared			buttonGameCenter;
	private ButtonShared			buttonOpenFeint;
	public GameObject				templateWindowOptions;
	public GameObject				templateWindowSelectProfile;
	public GameObject				templateWindowAddProfile;
	public		 Transform			credits;
	private		 Font				creditsFont;
	
	public 	FadeController			girlFadeController;
	/// <summary>
	/// Fade controller on the ButtonsDalvetra child; it is faded together with girlFadeController
	/// whenever the credits start or stop.
	/// </summary>
	private		FadeController		dalvetraFadeController;
	/// <summary>
	/// Starts at half the visible world height and grows by 0.55 for every credits line added in
	/// Start.
	/// </summary>
	private 	float  				creditsEnd;
	/// <summary>
	/// Transform of the last credits line created; Update compares its world height with the top of
	/// the screen to end the scroll.
	/// </summary>
	private 	Transform 			lastCredit;
        /// <summary>
        /// Local position of the credits root captured in Start, so StopCredits can put the
        /// scrolled credits back.
        /// </summary>
        private     Vector3             srcCreditPosition;
	private 	GUIWindowMessageBox 	windowMessageBoxGameFinished;
	private 	GUIWindowMessageBox	windowMessageQuit;
	/// <summary>
	/// Set when the quit box is opened and cleared only on Cancel, so a held Escape key does not
	/// call ShowMessageQuit on every frame.
	/// </summary>
	private		bool				isMessageQuitOpen = false;
	
	private GUIWindowOptions		windowOptions;
	


	private GUISelectProfile		windowSelectProfile;
	private GUIAddProfile			windowAddProfile;

	private ButtonShared			buttonRestorePurchases;

	
	private TextMesh				textProfileName;
	private TextMesh				textProfileWelcome;
	
	public  AudioClip 				menuMusic;
	
	/// <summary>
	/// True while the credits scroll; Update moves them only then, and the MoreGames and Newsletter
	/// handlers ignore clicks while it is set.
	/// </summary>
	private bool					creditsStarted;
	private int						timeToBack;
	private GUIWindowShopMessage	windowMessage;
	
	#endregion
	#region	Methods

		/// <summary>
		/// Every FindChild path here must exist under this object or Awake throws. The handlers are
		/// subscribed once here, so each click calls exactly one method.
		/// </summary>
		private void Awake()
	{
		buttonPlay		= transform.FindChild("ButtonPlay").GetComponent<ButtonShared>();
		buttonOptions	= transform.FindChild("ButtonOptions").GetComponent<ButtonShared>();
		buttonProfile	= transform.FindChild("ButtonChangeProfile").GetComponent<ButtonShared>();
		buttonQuit = transform.FindChild("ButtonQuit").GetComponent<ButtonShared>();
		buttonCredits	= transform.FindChild("ButtonCredits").GetComponent<ButtonShared>();
		buttonMoreGames	= transform.FindChild("ButtonsDalvetra/ButtonMoreGames").GetComponent<ButtonShared>();
		buttonNewsletter= transform.FindChild("ButtonsDalvetra/ButtonNewsletter").GetComponent<ButtonShared>();
		dalvetraFadeController = transform.FindChild("ButtonsDalvetra").GetComponent<FadeController>();
		buttonGameCenter = transform.FindChild("ButtonGameCenter").GetComponent<ButtonShared>();
		buttonOpenFeint = transform.FindChild("ButtonOpenFeint").GetComponent<ButtonShared>();

		buttonRestorePurchases = transform.FindChild("ButtonRestore").GetComponent<ButtonShared>();
		buttonRestorePurchases.OnButtonClicked += RestorePurchases;
		
		textProfileName		= transform.FindChild("textProfile").GetComponent<TextMesh>();
		textProfileWelcome  = transform.FindChild("textWelcome").GetComponent<TextMesh>();       
		
		buttonPlay.OnButtonClicked			+= OnButtonPlayClicked;
		buttonOptions.OnButtonClicked		+= OnButtonOptionsClicked;
		buttonProfile.OnButtonClicked		+= OnButtonProfileClicked;
		buttonQuit.OnButtonClicked			+= OnButtonQuitClicked;
		buttonCredits.OnButtonClicked		+= OnButtonCreditsClicked;
		buttonMoreGames.OnButtonClicked 	+= OnButtonMoreGamesClicked;
		buttonNewsletter.OnButtonClicked	+= OnButtonNewsletterClicked;
		buttonGameCenter.OnButtonClicked	+= OnButtonGameCenterClicked;
		buttonOpenFeint.OnButtonClicked		+= OnButtonOpenFeintClicked;
		
		// Adds to the camera's position rather than setting it, so the offset is applied once per
		// Awake on top of the scene's camera placement.
		Camera.main.transform.localPosition += ResolutionManager.Instance().menuMain_cameraOffset;

		Transform dalvetraButtons = transform.FindChild("ButtonsDalvetra");
        dalvetraButtons.localPosition = ResolutionManager.Instance().menuMain_dialogDalvetraPosition;

        transform.localScale = ResolutionManager.Instance().menuMain_dialogScale;
	}
	// Use this for initialization
	void Start () 
	{
        Loading.SafeHide();

		buttonPlay.SetButtonTitle(LocKit.Instance().Get("GUI_TEXTS_MAINMENU_BUTTONS", 0));
		buttonOptions.SetButtonTitle(LocKit.Instance().Get("GUI_TEXTS_MAINMENU_BUTTONS", 1));
		buttonCredits.SetButtonTitle(LocKit.Instance().Get("GUI_TEXTS_MAINMENU_BUTTONS", 2));
		buttonRestorePurchases.SetButtonTitle(LocKit.Instance().Get("GUI_TEXT_SHOP_RESTORE", 0));
		buttonQuit.SetButtonTitle(LocKit.Instance().Get("GUI_TEXTS_MAINMENU_BUTTONS", 3));

		// The restore button stays disabled; its click handler RestorePurchases does nothing.
		buttonRestorePurchases.SetButtonDisabled(true);
		
		// With no profiles the add-profile window is shown and both labels are blanked.
		// OnAddFirstProfile fills the labels once a name has been entered.
		if( CProfileManager.Instance().GetProfilesCount() == 0 )
		{
			if( windowAddProfile == null )
			{
				GameObject go					= GameObject.Instantiate(templateWindowAddProfile) as GameObject;
				windowAddProfile				= go.GetComponent<GUIAddProfile>();
				windowAddProfile.OnAddProfile += OnAddFirstProfile;
			}
			windowAddProfile.Show();
			textProfileName.text 		= string.Empty;
			textProfileWelcome.text		= string.Empty;
		}
		else
		{
			DisplayProfile(CProfileManager.Instance().GetCurrentProfileNumber());
		}
		
			SoundManager.Instance().PlayMusic(menuMusic);	
		
		transform.localPosition = ResolutionManager.Instance().menuMain_dialogPosition;
		
		// Both fade controllers start at full weight and shown; OnButtonCreditsClicked hides them
		// and StopCredits shows them again.
		girlFadeController.SetWeight(1.0f);
		dalvetraFadeController.SetWeight(1.0f);
		
		girlFadeController.Show();
		dalvetraFadeController.Show();
		girlFadeController.SetFadeSpeed(4);
		dalvetraFadeController.SetFadeSpeed(4);
		
		creditsFont				= credits.GetComponent<TextMesh>().font;
		Vector3 creditsStart	= Camera.mainCamera.ScreenToWorldPoint(new Vector3(0,0,0));
		Vector3 creditsEndV		= Camera.mainCamera.ScreenToWorldPoint(new Vector3(0,Screen.height,0));
		// Half of the visible world height between the bottom and top screen edges at depth 0,
		// used as the scroll length before any credits lines are counted.
		float deltaY			= (creditsEndV.y - creditsStart.y) * 0.5f;
		creditsStart.z			= creditsStart.x = 0;
		creditsStart.y			= -deltaY;
		
		creditsEnd				= deltaY;
		
		// The root's scale is reset to one so that the 0.55 line spacing and the scroll speed in
		// Update are in unscaled units.
		credits.localScale		= Vector3.one;
		srcCreditPosition		= credits.localPosition;
		int creditsLength 		= LocKit.Instance().GetGroupLength("MUI_TEXTS_CREDITS");
		
		// Each localized credits line becomes its own child object with a TextMesh and a
		// MeshRenderer using the shared font material. Line i sits 0.55 × i below the root, so
		// with 20 lines the last one is at y = -10.45 and creditsEnd grows by 11.
		for(int i = 0; i < creditsLength; i++)
		{
			GameObject go		= new GameObject();
			TextMesh mesh		= go.AddComponent<TextMesh>();
			go.transform.parent	= credits;
			mesh.characterSize	= 0.16f;
			MeshRenderer rend	= go.AddComponent<MeshRenderer>();
			rend.sharedMaterial	= creditsFont.material;
			mesh.text			= LocKit.Instance().Get("MUI_TEXTS_CREDITS", i);
			mesh.font			= creditsFont;
			go.transform.localPosition	= (-(Vector3.up) * i) * 0.55f;
			creditsEnd			+= 0.55f;
			lastCredit			= go.transform;
		}
		
		// The OpenFeint button is moved to the midpoint between itself and the GameCenter button,
		// filling the gap left when the GameCenter button and the ButtonsDalvetra group are
		// deactivated next.
		buttonOpenFeint.transform.localPosition = (buttonOpenFeint.transform.localPosition + buttonGameCenter.transform.localPosition) * 0.5f;		
		buttonGameCenter.gameObject.SetActiveRecursively(false);
		transform.FindChild("ButtonsDalvetra").gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// The new profile is shown as number 0 because this handler only runs for the first profile
	/// ever created; the result value is not checked.
	/// </summary>
	void OnAddFirstProfile(GUIAddProfile profileWindow, EAddProfileResult result)
	{
		CProfileManager.Instance().CreateProfileName(profileWindow.GetProfileName());
		DisplayProfile(0);
	}
	
	/// <summary>
	/// The name label shows the localized change-profile link text, not the name; the name is
	/// appended to the welcome text. CorrectPosition runs after each text change so it works with
	/// the new strings.
	/// </summary>
	public void DisplayProfile(int profileNumber)
	{
		SProfile prof			= CProfileManager.Instance().GetProfile(profileNumber);
		textProfileName.text 	= LocKit.Instance().Get("GUI_TEXT_CHANGE_PROFILE_LINK", 0);
		textProfileWelcome.text	= LocKit.Instance().Get("MUI_TEXT_MAIN_MENU_WELCOME", 0) + prof.strName;
		
		TextWrapper.CorrectPosition(textProfileName);
		TextWrapper.CorrectPosition(textProfileWelcome);               
	}	
	
	void Update()
	{
		if( creditsStarted )
		{
			// Moves the credits root up one unit per second. When the last line's world y passes
			// 0.3 above the top screen edge, every line has left the screen and the credits reset.
			credits.localPosition += Vector3.up * Time.deltaTime;
			float lastTop					= lastCredit.position.y;
			float delimiter					= Camera.mainCamera.ScreenToWorldPoint(new Vector3(0,Screen.height,0)).y;
			if( lastTop > delimiter + 0.3f)
			{
				StopCredits();
			}
		}
		// Input.GetKey stays true while Escape is held, so the isMessageQuitOpen check keeps the
		// quit box from being re-shown each frame.
		if( (Application.platform == RuntimePlatform.Android) && Input.GetKey(KeyCode.Escape) && !isMessageQuitOpen )
		{
			ShowMessageQuit();
			isMessageQuitOpen = true;
			return;
		}
	}
	
	/// <summary>
	/// Resets position and flag and re-shows both fades even when the credits were not running,
	/// which is why OnButtonOptionsClicked can call it unconditionally.
	/// </summary>
	void StopCredits()
	{
		credits.localPosition 	= srcCreditPosition;
		creditsStarted					= false;
		girlFadeController.Show();
		dalvetraFadeController.Show();
	}

        /// <summary>
        /// Before choosing a scene it sets the Loading gameplay counters and logs the start event.
        /// A profile that has already played the outro gets a message box instead of a scene load.
        /// </summary>
        void OnButtonPlayClicked( ButtonShared button )
	{
		Loading.isGameplayCounterStarted = true;
		Loading.isOldGameplayCounterStarted = false;
		FlurryDalvetraBinding.LogEvent(EFlurryDalvetraBinding.EFAB_StartGame);
        if( CProfileManager.Instance().CurrentProfile().outroPlayed )
        {
			// The box's body and OK text are set only the first time it is created. The Cancel
			// button is disabled and blanked on every Show, so OK is the only choice.
			if( windowMessageBoxGameFinished == null )
			{
				GameObject go 				= GameObject.Instantiate(GUIWindowStack.Instance().templateGUIWindowMessageBox) as GameObject;
				windowMessageBoxGameFinished 		= go.GetComponent<GUIWindowMessageBox>();
				windowMessageBoxGameFinished.SetButtonText(EGUIWindowMessageBoxResult.EGWMBR_Ok, LocKit.Instance().Get("MUI_TEXT_BUTTON_LABEL_OK", 0));
				windowMessageBoxGameFinished.SetDialogBody(LocKit.Instance().Get("MUI_TEXTS_DIALOG_CREATE_NEW_PROFILE", 0));
			}						
			windowMessageBoxGameFinished.Show();
			windowMessageBoxGameFinished.SetButtonDisabled(EGUIWindowMessageBoxResult.EGWMBR_Cancel, true);
			windowMessageBoxGameFinished.SetButtonText(EGUIWindowMessageBoxResult.EGWMBR_Cancel, string.Empty);
			return;
        }
        else
        {
            // A profile that has seen the intro loads the map scene directly; otherwise the intro
            // scene is loaded.
            if( CProfileManager.Instance().CurrentProfile().introPlayed )
            {
                //don't play intro
                //load map
                Loading.SafeLoad("02_Map");
            }
            else
            {
                //play intro
                Loading.SafeLoad("07_Intro");
            }
        }	
	}
	
	void OnButtonOptionsClicked( ButtonShared button )
	{
		if( windowOptions == null )
		{
			GameObject go	= GameObject.Instantiate(templateWindowOptions) as GameObject;
			windowOptions	= go.GetComponent<GUIWindowOptions>();
		}
		// The credits are stopped before the options window opens, so they are not left scrolling
		// behind it.
		StopCredits();
		windowOptions.Show();
	} 
	
	void OnButtonProfileClicked( ButtonShared button )
	{
		if( windowSelectProfile == null )
		{
			GameObject go					= GameObject.Instantiate(templateWindowSelectProfile) as GameObject;
			windowSelectProfile				= go.GetComponent<GUISelectProfile>();
			windowSelectProfile.OnSelectProfile += OnSelectProfile;
		}
		// UpdateLabels runs on every open, so the window's labels are refreshed each time it
		// appears, including when it is reused.
		windowSelectProfile.Show();
		windowSelectProfile.UpdateLabels();
	}	
	
	void OnSelectProfile(GUISelectProfile selectProfile, int profileNumber)
	{
		DisplayProfile(profileNumber);
	}	
	
	void OnButtonQuitClicked( ButtonShared button )
	{
		ShowMessageQuit();
		isMessageQuitOpen = true;
	}
	
	/// <summary>
	/// The quit box is built and subscribed only once, so repeated openings never add duplicate
	/// OnMessageBoxQuitClicked handlers.
	/// </summary>
	void ShowMessageQuit()
	{
		if (windowMessageQuit == null) 
		{
            GameObject go    		= GameObject.Instantiate(GUIWindowStack.Instance().templateGUIWindowMessageBox) as GameObject;
            windowMessageQuit    		= go.GetComponent<GUIWindowMessageBox>();
			windowMessageQuit.SetDialogBody(LocKit.Instance().Get("MUI_TEXT_DIALOG_SURE_BODY", 0));
			windowMessageQuit.SetButtonText(EGUIWindowMessageBoxResult.EGWMBR_Ok, LocKit.Instance().Get("MUI_TEXT_BUTTON_LABEL_QUIT", 0));
			windowMessageQuit.SetButtonText(EGUIWindowMessageBoxResult.EGWMBR_Cancel, LocKit.Instance().Get("MUI_TEXT_NAME_DIALOG_CANCEL", 0));			
            windowMessageQuit.OnWindowMessageClicked			+= OnMessageBoxQuitClicked;
        }
        windowMessageQuit.Show();
	}
	
	/// <summary>
	/// OK hides the box and quits the application. Cancel clears isMessageQuitOpen so the quit
	/// button or Escape can open the box again; other results change nothing.
	/// </summary>
	void OnMessageBoxQuitClicked(GUIWindowMessageBox window, EGUIWindowMessageBoxResult result)
	{
		if (result == EGUIWindowMessageBoxResult.EGWMBR_Ok)
		{
			windowMessageQuit.Hide();
			Application.Quit();
		}
		if( result == EGUIWindowMessageBoxResult.EGWMBR_Cancel )
		{
			isMessageQuitOpen = false;	
		}
	}	
	
	/// <summary>
	/// Toggles the credits: a second click stops them through StopCredits; otherwise both fade
	/// controllers hide and Update starts scrolling.
	/// </summary>
	void OnButtonCreditsClicked( ButtonShared button )
	{
		if( creditsStarted )
		{
			StopCredits();
		}
		else
		{
			girlFadeController.Hide();
			dalvetraFadeController.Hide();
			creditsStarted					= true;
        }
	}
	
	/// <summary>
	/// Clicks are ignored while the credits scroll; otherwise it only logs the analytics event.
	/// </summary>
	void OnButtonMoreGamesClicked( ButtonShared button )
	{		
		if( creditsStarted )
			return;
		FlurryDalvetraBinding.LogEvent(EFlurryDalvetraBinding.EFAB_OpenMoreGames);
	}

	void OnButtonNewsletterClicked( ButtonShared button )
	{
		if( creditsStarted )
			return;
		FlurryDalvetraBinding.LogEvent(EFlurryDalvetraBinding.EFAB_OpenNewsletter);
	}
	
	void OnButtonGameCenterClicked( ButtonShared button )
	{
	}
	
	void OnButtonOpenFeintClicked( ButtonShared button )
	{
		OpenFeint.LaunchDashboard();
	}

	void RestorePurchases(ButtonShared button)
	{
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
		
	/// <summary>
	/// windowMessage is assigned only by ShowWindow, so this and the other shop callbacks below act
	/// on the window it created.
	/// </summary>
	void RestoreTransactionsFailed( string item )
	{																		
		windowMessage.SetState(GUIWindowShopMessage.EState.ES_RestoreFailed);
	}
	void RestoreTransactionsFinished() 
	{
		Debug.Log("RestoreTransactionsFinished hide");
		windowMessage.SetState(GUIWindowShopMessage.EState.ES_RestoreSuccess);
	}
	
	void ReceiptValidationFailed( string error )
	{
		Debug.Log("ReceiptValidationFailed " + error);
		windowMessage.SetState(GUIWindowShopMessage.EState.ES_PurchaseFailed);
	}
	void ReceiptValidationRawResponseReceived( string raw )
	{
		Debug.Log("ReceiptValidationRawResponseReceived " + raw);
		windowMessage.SetState(GUIWindowShopMessage.EState.ES_PurchaseFailed);
	}
	
	void ReceiptValidationSuccessful() 
	{
	}
	/// <summary>
	/// Each known product id sets the unlocked level: 1, 2 and 3 for three of the ids, and 4 for
	/// both the full-version id and the fifth id. An unknown id leaves unlocked unchanged, but the
	/// profile is still saved.
	/// </summary>
	void PurchaseSuccessful( string res )
	{
		Debug.Log("PURCHASE START");
		Debug.Log("PURCHASE START: "+res);
		Debug.Log("PURCHASE: "+res);
		switch(res)
		{
			case "com.dalvetra.potionbar.shop_episode_2": CProfileManager.Instance().unlocked = 1; break;
			case "com.dalvetra.potionbar.shop_episode_3": CProfileManager.Instance().unlocked = 2; break;
			case "com.dalvetra.potionbar.shop_episode_4": CProfileManager.Instance().unlocked = 3; break;
			case "com.dalvetra.potionbar.shop_full_version":
			case "com.dalvetra.potionbar.shop_episode_5": CProfileManager.Instance().unlocked = 4; break;
		}		
		CProfileManager.Instance().Save();
	}
	void PurchaseCancelled    ( string res )
	{
		windowMessage.SetState(GUIWindowShopMessage.EState.ES_PurchaseFailed);
	}
	
	
	/// <summary>
	/// Creates the shop message window on first use and puts it into the waiting state; the
	/// purchase and restore callbacks later switch it to success or failure.
	/// </summary>
	void ShowWindow()
	{
		if(windowMessage == null)
		{
			GameObject go 				= GameObject.Instantiate(GUIWindowStack.Instance().templateGUIWindowShopMessage) as GameObject;
			windowMessage			 		= go.GetComponent<GUIWindowShopMessage>();
		}		
		windowMessage.SetState(GUIWindowShopMessage.EState.ES_Waiting);
	}
	
	#endregion
}
