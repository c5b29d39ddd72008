/*
 * Shows a confirmation dialog whose Ok button and optional Cancel button share one click handler.
 * The handler turns the clicked button into a result, raises OnWindowMessageClicked and then hides
 * the box. Callers set the texts with SetButtonText and SetDialogBody before showing it.
 */
using UnityEngine;

public class GUIWindowMessageBox : GUIWindowBase
{
	public delegate void OnWindowMessageClickedDelegate(GUIWindowMessageBox messageBox, EGUIWindowMessageBoxResult result);
	
	protected ButtonShared                buttonOk;
	private ButtonShared                buttonCancel;
	
	public OnWindowMessageClickedDelegate OnWindowMessageClicked;

	public override void Awake()
	{
		base.Awake();
		
		buttonOk      = transform.FindChild( "ButtonOk").GetComponent<ButtonShared>();
		
		Transform cancelTransform = transform.FindChild("ButtonCancel");
		// Cancel is optional. SetButtonText and SetButtonDisabled with Cancel need this child to
		// exist.
		if (cancelTransform)
		{
			buttonCancel  = cancelTransform.GetComponent<ButtonShared>();
			buttonCancel.OnButtonClicked += OnButtonClicked;
		}
		
		buttonOk.OnButtonClicked += OnButtonClicked;
	}
		
	public override void Start()
	{
		base.Start ();
	}
	
	public void SetButtonText( EGUIWindowMessageBoxResult resultButton, string text )
	{
		switch( resultButton )
		{
		case EGUIWindowMessageBoxResult.EGWMBR_Cancel:
			buttonCancel	.SetButtonTitle( text );
			break;
		case EGUIWindowMessageBoxResult.EGWMBR_Ok:
			buttonOk		.SetButtonTitle( text );
			break;
		}
	}
	
	public void SetButtonDisabled( EGUIWindowMessageBoxResult resultButton, bool disabled )
	{
		// Any value other than EGWMBR_Ok addresses the Cancel button.
		if ( resultButton == EGUIWindowMessageBoxResult.EGWMBR_Ok )
		{
			buttonOk.SetButtonDisabled( disabled );
		}
		else
		{		
			buttonCancel.SetButtonDisabled( disabled );
		}
	}
	
	private void OnButtonClicked( ButtonShared button )
	{
		// Any button other than buttonOk yields Cancel.
		EGUIWindowMessageBoxResult result = EGUIWindowMessageBoxResult.EGWMBR_Cancel;
		
		if (button == buttonOk)
			result = EGUIWindowMessageBoxResult.EGWMBR_Ok;
		
		// The callback runs before Hide, so a listener's Show of another window is pushed before
		// this box is popped.
		if ( OnWindowMessageClicked != null)
		    OnWindowMessageClicked(this, result);
		
		Hide(true);
	}
}
