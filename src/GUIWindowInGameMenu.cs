/*
 * Runs an in-game menu with Resume, Options, Restart and Quit buttons. Resume only hides the menu.
 * The other three create a child window on first use from templates held by GUIWindowStack, show
 * it and hide the menu. The child's callback brings the menu back when the player closes Options
 * or cancels a confirmation. Confirming Restart reloads the current scene, and confirming Quit
 * loads "01_MainMenu" through Loading.SafeLoad; in both cases the menu stays hidden.
 */
using UnityEngine;

public class GUIWindowInGameMenu : GUIWindowBase
{
	public	ButtonShared	buttonResume;
	
	private ButtonShared	buttonOptions;
	private ButtonShared	buttonRestart;
	private ButtonShared	buttonQuit;
	
	private GUIWindowMessageBox		messageBoxRestart;
	private GUIWindowMessageBox		messageBoxQuit;
	
	private GUIWindowOptions			windowOptions;
	
	public override void Awake()
	{
		base.Awake();
		
		// The public buttonResume is overwritten here with the "ButtonResume" child, so a value
		// assigned in the inspector is replaced.
		buttonResume 	= transform.FindChild("ButtonResume")	.GetComponent<ButtonShared>();
		buttonOptions 	= transform.FindChild("ButtonOptions")	.GetComponent<ButtonShared>();
		buttonRestart 	= transform.FindChild("ButtonRestart")	.GetComponent<ButtonShared>();
		buttonQuit 		= transform.FindChild("ButtonQuit")		.GetComponent<ButtonShared>();
		
		// Subscribed once in Awake, so each click calls one handler.
		buttonResume	.OnButtonClicked += OnButtonResumeClicked;
		buttonOptions	.OnButtonClicked += OnButtonOptionsClicked;
		buttonRestart	.OnButtonClicked += OnButtonRestartClicked;
		buttonQuit		.OnButtonClicked += OnButtonQuitClicked;
	}

	//---------------------------------------------------------------------------------------
	
	public override void Start()
	{
		base.Start();
						
		SetDialogTitle(LocKit.Get("MUI_TEXT_TITLE_MENU"));
		
		buttonResume	.SetButtonTitle(LocKit.Get("MUI_TEXT_BUTTON_LABEL_RESUME"));
		buttonOptions	.SetButtonTitle(LocKit.Get("MUI_TEXT_BUTTON_LABEL_OPTIONS"));
		buttonRestart	.SetButtonTitle(LocKit.Get("MUI_TEXT_BUTTON_LABEL_RESTART"));
		buttonQuit		.SetButtonTitle(LocKit.Get("MUI_TEXT_BUTTON_LABEL_QUIT"));
	}
	
	//---------------------------------------------------------------------------------------
	
	private void OnButtonResumeClicked( ButtonShared b )
	{
		Hide();
	}
	
	//---------------------------------------------------------------------------------------
	
	private void OnButtonOptionsClicked( ButtonShared b )
	{
		// The options window is created once and its close handler attached only then; later
		// clicks reuse it.
		if ( windowOptions == null )
		{
			windowOptions = ((GameObject)Instantiate(GUIWindowStack.Instance().templateGUIWindowOptions)).GetComponent<GUIWindowOptions>();
			windowOptions.OnGUIWindowOptionsClose += OnWindowOptionsClosed;
		}
		
		// The child is shown before the menu hides, so the stack pushes the child and then pops
		// the menu, and the child keeps its place in the order.
		windowOptions.Show();
		
		Hide();
	}
	
	//---------------------------------------------------------------------------------------
	
	private void OnButtonRestartClicked( ButtonShared b )
	{
		if ( messageBoxRestart == null )
		{
			messageBoxRestart = ((GameObject)Instantiate(GUIWindowStack.Instance().templateGUIWindowMessageBox)).GetComponent<GUIWindowMessageBox>();
			messageBoxRestart.OnWindowMessageClicked += OnMessageBoxRestartClicked;
			// The title is blanked, and the body and button texts are set only at creation because
			// the box is reused.
			messageBoxRestart.SetDialogTitle( string.Empty );
			messageBoxRestart.SetDialogBody( LocKit.Instance().Get("MUI_TEXTS_DIALOG_SURE_RESTART_BODY"));
			messageBoxRestart.SetButtonText( EGUIWindowMessageBoxResult.EGWMBR_Ok, LocKit.Instance().Get("MUI_TEXT_BUTTON_LABEL_YES") );
			messageBoxRestart.SetButtonText( EGUIWindowMessageBoxResult.EGWMBR_Cancel, LocKit.Instance().Get("MUI_TEXT_NAME_DIALOG_CANCEL") );
		}
		
		messageBoxRestart.Show();
		
		Hide();
	}
	
	//---------------------------------------------------------------------------------------
	
	private void OnButtonQuitClicked( ButtonShared b )
	{
		if ( messageBoxQuit == null )
		{
			// This is a second box from the same template as the restart box, so each keeps its
			// own texts and handler.
			messageBoxQuit = ((GameObject)Instantiate(GUIWindowStack.Instance().templateGUIWindowMessageBox)).GetComponent<GUIWindowMessageBox>();
			messageBoxQuit.OnWindowMessageClicked += OnMessageBoxQuitClicked;
			messageBoxQuit.SetDialogTitle( string.Empty );
			messageBoxQuit.SetDialogBody( LocKit.Instance().Get("MUI_TEXTS_DIALOG_BODY_QUIT_TO_MENU"));
			messageBoxQuit.SetButtonText( EGUIWindowMessageBoxResult.EGWMBR_Ok, LocKit.Instance().Get("MUI_TEXT_BUTTON_LABEL_YES") );
			messageBoxQuit.SetButtonText( EGUIWindowMessageBoxResult.EGWMBR_Cancel, LocKit.Instance().Get("MUI_TEXT_NAME_DIALOG_CANCEL") );
		}
		
		messageBoxQuit.Show();
		
		Hide();
	}
	
	//---------------------------------------------------------------------------------------
		
	private void OnMessageBoxRestartClicked( GUIWindowMessageBox window, EGUIWindowMessageBoxResult result )
	{
		// Any result other than Ok, including Cancel, reopens the menu.
		if ( result == EGUIWindowMessageBoxResult.EGWMBR_Ok )
		{
			// Reloads the scene by its current level index.
			Loading.SafeLoad( Application.loadedLevel );
		}
		else
		{
			Show();
		}
	}
	
	//---------------------------------------------------------------------------------------
		
	private void OnMessageBoxQuitClicked( GUIWindowMessageBox window, EGUIWindowMessageBoxResult result )
	{
		if ( result == EGUIWindowMessageBoxResult.EGWMBR_Ok )
		{
			// As with restart, the menu stays hidden while the main menu scene is loading.
			Loading.SafeLoad("01_MainMenu");
		}
		else
		{
			Show();
		}
	}
	
	//---------------------------------------------------------------------------------------

	private void OnWindowOptionsClosed( GUIWindowOptions window )
	{
		// GUIWindowOptions raises its close callback before hiding itself, so the menu is pushed
		// before the options window is popped.
		Show();
	}
}
