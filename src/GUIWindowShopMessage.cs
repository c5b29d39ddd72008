/*
 * Shows a one-button message box for shop purchase and restore progress, driven by SetState.
 * ES_Waiting shows the window with a disabled, blank button and a waiting text. The result states
 * enable an "OK" button and set a localized message without showing the window, and ES_Close hides
 * it.
 */
using UnityEngine;

public class GUIWindowShopMessage : GUIWindowMessageBox
{	
	public enum EState
	{
		ES_Waiting,
		ES_Success,
		ES_PurchaseFailed,
		ES_RestoreFailed,
		ES_RestoreSuccess,
		ES_Close
	};
	
	private EState windowState = EState.ES_Close;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	/// <summary>
	/// This single-argument overload always titles the Ok button.
	/// </summary>
	public void SetButtonText( string text )
	{
		buttonOk.SetButtonTitle( text );
	}
	
	public void SetButtonDisabled(bool disabled) 
	{
		buttonOk		.SetButtonDisabled(disabled);
	}
	
	
	private void OnButtonClicked( ButtonShared button )
	{
		if (OnWindowMessageClicked != null)
		    OnWindowMessageClicked(this, EGUIWindowMessageBoxResult.EGWMBR_Ok);
		
		Hide(true);
	}
	
	public void SetState( EState state )
	{
		switch( state )
		{
		case EState.ES_Close:
			Hide();
			break;
		
		// The result states do not call Show; they update a window already shown by ES_Waiting.
		case EState.ES_PurchaseFailed:
			SetButtonDisabled( false );
			SetButtonText( "OK" );
			SetDialogBody( LocKit.Get("GUI_TEXT_INAPP_FAILED") );
			break;
			
		case EState.ES_RestoreFailed:
			SetButtonDisabled( false );
			SetButtonText( "OK" );
			SetDialogBody( LocKit.Get("GUI_TEXT_RESTORE_FAILED") );
			break;
			
		case EState.ES_RestoreSuccess:
			SetButtonDisabled( false );
			SetButtonText( "OK" );
			SetDialogBody( LocKit.Get("GUI_TEXT_RESTORE_SUCCESS") );
			break;
			
		case EState.ES_Success:
			SetButtonDisabled( false );
			SetButtonText( "OK" );
			SetDialogBody( LocKit.Get("GUI_TEXT_INAPP_SUCCESS") );
			break;
			
		case EState.ES_Waiting:
			// Show comes first because it re-enables every button, which would undo the disabling
			// done next.
			Show();
			SetButtonDisabled( true );
			SetButtonText( string.Empty );
			SetDialogBody( LocKit.Get("GUI_TEXT_SHOP_WAITING") );
			break;
		};
	}
	
}
