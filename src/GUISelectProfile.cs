/*
 * Runs a profile picker whose four checkbox slots mirror CProfileManager. Clicking a filled slot
 * makes that profile current, and OK hides the window and passes the manager's current profile
 * number to OnSelectProfile. Add and Remove hide this window and show a child window created on
 * first use. That child's callback shows this window again, applies the change and calls
 * UpdateLabels. UpdateLabels is the one place that rebuilds slot titles, selection and button
 * states from the manager.
 */
using UnityEngine;

public class GUISelectProfile : GUIWindowBase
{
	public delegate void DialogSelectProfileDelegate(GUISelectProfile dialog,int profileNumber);
	
	public DialogSelectProfileDelegate	OnSelectProfile;
	public GameObject					templateWindowAddProfile 	= null;
	public GameObject					templateWindowRemoveProfile	= null;
	
	private GUIAddProfile 				windowAddProfile			= null;
	private GUIWindowMessageBox			windowRemoveProfile			= null;
	
	private ButtonShared                buttonOK;
	private ButtonShared                buttonAdd;
	private ButtonShared                buttonRemove;
	
	private TextMesh					textMeshDialogTitle			= null;
	
	/// <summary>
	/// Fixed at four slots, and every loop here assumes children named "Checkbox0" to "Checkbox3"
	/// exist.
	/// </summary>
	private Checkbox[]					profileCheckbox				= new Checkbox[4];
	/// <summary>
	/// Copied from the manager's current profile number at the end of each UpdateLabels.
	/// </summary>
	private int							selectedProfile = 0;
	
	public              GUISelectProfile() {}
		
	// Use this for initialization
    public override void Awake()
    {
        base.Awake();
        
        // If a child with any of these names is missing, FindChild gives null and this Awake
        // throws before the handlers below are attached.
        buttonOK     = transform.FindChild( "ButtonOk"    ).GetComponent<ButtonShared>();
        buttonAdd    = transform.FindChild( "ButtonAdd"   ).GetComponent<ButtonShared>();
        buttonRemove = transform.FindChild( "ButtonRemove").GetComponent<ButtonShared>();
        textMeshDialogTitle   = transform.FindChild( "DialogTitle").GetComponent<TextMesh>();
        
        for ( int i = 0; i < 4; i++ )
        {
			profileCheckbox[i] = transform.FindChild( "Checkbox"+i ).GetComponent< Checkbox >(); 
			// All four slots share one handler, which finds the clicked slot by comparing
			// references.
			profileCheckbox[i].OnButtonClicked += new ButtonShared.OnButtonClickedDelegate( OnCheckboxSelected );
        }
        
        buttonOK.OnButtonClicked 		+= new ButtonShared.OnButtonClickedDelegate( OnButtonOKClicked      );
        buttonAdd.OnButtonClicked 	+= new ButtonShared.OnButtonClickedDelegate( OnButtonAddClicked    );
		buttonRemove.OnButtonClicked 	+= new ButtonShared.OnButtonClickedDelegate( OnButtonRemoveClicked );
    }

	// Use this for initialization
    public override void Start()
    {
        base.Start();
        
		SetDialogTitle( LocKit.Get("MUI_TEXT_USER_DIALOG_TITLE") );
        buttonOK    .SetButtonTitle( LocKit.Get("MUI_TEXT_CHANGE_PROFILE_BTN_OK")  );
		
        UpdateLabels();
    }
    
    public void UpdateLabels()
    {
		// Everything below is derived from this count; it is read once per refresh.
		int		profileCountFill = CProfileManager.Instance().GetProfilesCount();
		
		// With a single profile, Remove is disabled and blank, so the last profile cannot be
		// deleted from this dialog.
		if ( profileCountFill == 1 )
		{
			buttonRemove.SetButtonDisabled(true);
			buttonRemove.SetButtonTitle( string.Empty);
		}
		else
		{
			buttonRemove.SetButtonDisabled(false);
			buttonRemove.SetButtonTitle( LocKit.Get("MUI_TEXT_CHANGE_PROFILE_BTN_DELETE"));
		}
		
		// The count is checked before it is used as an index. With two profiles, Add takes the y
		// of Checkbox2, the slot the next profile would fill.
		if ( profileCountFill < 4)
		{
			buttonAdd.SetButtonDisabled(false);
			Vector3	buttonAddPosition = buttonAdd.transform.localPosition;
			buttonAddPosition.y = profileCheckbox[profileCountFill].transform.localPosition.y;
			buttonAdd.transform.localPosition	= buttonAddPosition;
			
			buttonAdd.SetButtonTitle( LocKit.Get("MUI_TEXT_USER_SCREEN_NEW_USER"));
		}
		else
		{
			buttonAdd.SetButtonDisabled(true);
			buttonAdd.SetButtonTitle( string.Empty);
		}

		for ( int i = 0; i < 4; i++ )
       	{
			// Selection is set for every slot here and set again for filled slots below, with the
			// same result.
			if ( i == CProfileManager.Instance().GetCurrentProfileNumber() )
			{
				profileCheckbox[i].SetCheckboxSelected(true);
			}
			else
			{
				profileCheckbox[i].SetCheckboxSelected(false);
				
			}
			
			// Slots past the profile count stay active but disabled, with no title, so a removed
			// profile's name does not stay on its slot.
			if ( i < profileCountFill )
			{
				// SetActiveRecursively(true) reactivates the slot and all its children.
				profileCheckbox[i].gameObject.SetActiveRecursively(true);
				profileCheckbox[i].SetButtonTitle( CProfileManager.Instance().GetProfile(i).strName);
				
				if ( i == CProfileManager.Instance().GetCurrentProfileNumber() )
				{
					profileCheckbox[i].SetCheckboxSelected(true);
				}
				else
				{
					profileCheckbox[i].SetCheckboxSelected(false);
					
				}
				
				profileCheckbox[i].SetButtonDisabled( false);
			}
			else
			{
				profileCheckbox[i].SetButtonDisabled( true);
				profileCheckbox[i].SetButtonTitle( string.Empty);
			}
		}
		
		selectedProfile = CProfileManager.Instance().GetCurrentProfileNumber();
    }
    
    /// <summary>
    /// The matching slot index becomes the current profile. UpdateLabels then moves the check mark,
    /// because the checkboxes do not clear each other.
    /// </summary>
    private void OnCheckboxSelected( ButtonShared b )
	{
		for ( int i = 0; i < profileCheckbox.Length; i++ )
		{
			if ( profileCheckbox[i] == b )
			{
				CProfileManager.Instance().SetCurrentProfileNumber(i);
			}
		}
		UpdateLabels();
	}

    private void OnButtonOKClicked( ButtonShared b )
	{
		// The window hides before listeners run, and they get the manager's number, which matches
		// selectedProfile after any refresh.
		Hide();
		
		if ( OnSelectProfile != null )
		{
			OnSelectProfile( this, CProfileManager.Instance().GetCurrentProfileNumber() );
		}
	}

    private void OnButtonAddClicked( ButtonShared b )
	{
		// The child is created from the template once and then reused. Its handler is attached
		// only here, so repeated clicks do not subscribe it twice.
		if ( windowAddProfile == null )
		{
			windowAddProfile			= ((GameObject) Instantiate( templateWindowAddProfile 	)).GetComponent<GUIAddProfile>();
			windowAddProfile.OnAddProfile 	+= new GUIAddProfile.AddProfileDelegate(OnAddProfile);
		}
		
		// Cleared on every open, so a reused window does not keep the last typed name.
		windowAddProfile.startName = string.Empty;
		
		windowAddProfile.Show();
		
		Hide();
	}

    private void OnButtonRemoveClicked( ButtonShared b )
	{
		if ( windowRemoveProfile == null )
		{
			// The body and button texts are set once at creation and reused on every later open.
			windowRemoveProfile			= ((GameObject) Instantiate( templateWindowRemoveProfile	)).GetComponent<GUIWindowMessageBox>();
			windowRemoveProfile.OnWindowMessageClicked += new GUIWindowMessageBox.OnWindowMessageClickedDelegate(OnRemoveProfileClicked);
			windowRemoveProfile.SetDialogBody( LocKit.Get("MUI_TEXTS_DIALOG_DELETE_PROFILE_BODY") );
			
			windowRemoveProfile.SetButtonText( EGUIWindowMessageBoxResult.EGWMBR_Ok, LocKit.Get("MUI_TEXT_NAME_DIALOG_OK") );
			windowRemoveProfile.SetButtonText( EGUIWindowMessageBoxResult.EGWMBR_Cancel, LocKit.Get("MUI_TEXT_NAME_DIALOG_CANCEL") );
		}
		
		Hide();
		windowRemoveProfile.Show();
	}
	
	private void OnAddProfile(GUIAddProfile window,EAddProfileResult result)
	{
		// This window is shown again for any result, but only EAPR_Ok creates a profile. Show
		// re-enables every button, so UpdateLabels must follow to disable Add or Remove again.
		Show();
		
		switch (result)
		{
		case EAddProfileResult.EAPR_Ok:
			
			CProfileManager.Instance().CreateProfileName(window.GetProfileName());
		
			break;
		}
		
		UpdateLabels();
	}
	
	private void OnRemoveProfileClicked( GUIWindowMessageBox window, EGUIWindowMessageBoxResult result )
	{
		Show();
		
		switch ( result )
		{
			case EGUIWindowMessageBoxResult.EGWMBR_Cancel:
			break;
		
			case EGUIWindowMessageBoxResult.EGWMBR_Ok:
			{
				// Removes the current profile, which is the checked slot, and then Save persists
				// the change.
				CProfileManager.Instance().RemoveProfile(CProfileManager.Instance().GetCurrentProfileNumber());
			}
			break;
		}
		
		// Save also runs on Cancel, when nothing changed.
		CProfileManager.Instance().Save();
		UpdateLabels();
	}
}
