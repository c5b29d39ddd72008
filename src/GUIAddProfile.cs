/*
 * A window for naming a new profile. The on-screen keyboard supplies the text, which Update
 * filters every frame and copies onto the name button, while the window slides up as long as the
 * keyboard is marked active. When the name is free, Ok reports EAPR_Ok through OnAddProfile and
 * hides the window. Otherwise the window hides and shows a message box whose button brings it
 * back. Cancel reports EAPR_Cancel and hides. Show must run before Update, since Update reads the
 * keyboard that Show opens.
 */
using System;
using UnityEngine;

public class GUIAddProfile : GUIWindowBase
{
	public GameObject templateMessageBoxProfileExist;
	private GUIWindowMessageBox windowMessageBoxProfileExist;
	public GUIAddProfile.AddProfileDelegate OnAddProfile;
	private ButtonShared buttonCancel;
	private ButtonShared buttonOk;
	private ButtonShared buttonName;
	private bool keyboardActive;
    private bool openFromName;
	/// <summary>
	/// Slide progress from 0 to 1. It rises with time while keyboardActive is set and falls
	/// otherwise, taking one second each way.
	/// </summary>
	private float posWeight;
	/// <summary>
	/// Seeds the keyboard text on Show. Update keeps it equal to the filtered typed text, so
	/// returning from the message box restores the name.
	/// </summary>
	public string startName = string.Empty;
	private iPhoneKeyboard keyboard;
	private bool isKeyboardFromUpdate;
	
	public override void Awake()
	{
		base.Awake();
		buttonCancel = base.transform.FindChild("ButtonCancel").GetComponent<ButtonShared>();
		buttonOk = base.transform.FindChild("ButtonAdd").GetComponent<ButtonShared>();
		buttonName = base.transform.FindChild("ButtonName").GetComponent<ButtonShared>();
		buttonCancel.OnButtonClicked += OnButtonCancelClicked;
		buttonOk.OnButtonClicked += OnButtonOkClicked;
		buttonName.OnButtonClicked += OnButtonNameClicked;
	}
	
	public override void Start()
	{
		base.Start();
		buttonOk.SetButtonTitle(LocKit.Instance().Get("MUI_TEXT_NAME_DIALOG_OK"));
		buttonCancel.SetButtonTitle(LocKit.Instance().Get("MUI_TEXT_NAME_DIALOG_CANCEL"));
		buttonName.SetButtonTitle(string.Empty);
		SetDialogTitle(LocKit.Instance().Get("MUI_TEXT_NAME_DIALOG_TITLE"));
		// With no existing profiles, Cancel is disabled and left blank, which leaves Ok as the
		// only way to close the window.
		if (CProfileManager.Instance().GetProfilesCount() == 0)
		{
			buttonCancel.SetButtonDisabled(true);
			buttonCancel.SetButtonTitle(string.Empty);
		}
	}
	
	public override void Show()
	{
		base.Show();
		Debug.Log("OPEN KEYBOARD");
		keyboard = iPhoneKeyboard.Open(string.Empty);
		keyboard.active = true;
		keyboardActive = true;
		openFromName = false;
		isKeyboardFromUpdate = false;
		if (keyboard != null)
		{
			keyboard.text = startName;
			keyboard.active = true;
			keyboardActive = true;
		}
	}
	
	private void OnButtonCancelClicked(ButtonShared b)
	{
		keyboard.active = false;
		keyboardActive = false;
		if (OnAddProfile != null)
		{
			OnAddProfile(this, EAddProfileResult.EAPR_Cancel);
		}
		Hide();
	}
	
	private void OnButtonOkClicked(ButtonShared b)
	{
		if (!CProfileManager.Instance().IsProfileExist(GetProfileName()))
		{
			keyboard.active = false;
			keyboardActive = false;
			if (OnAddProfile != null)
			{
				OnAddProfile(this, EAddProfileResult.EAPR_Ok);
			}
			Hide();
			return;
		}
		// The message box is built from the template on the first duplicate name and reused
		// afterwards. Its Cancel is blanked and disabled, and OnMessageProfileExistClicked hides
		// it and shows this window again.
		if (windowMessageBoxProfileExist == null)
		{
			GameObject messageBoxObject = Instantiate(templateMessageBoxProfileExist) as GameObject;
			windowMessageBoxProfileExist = messageBoxObject.GetComponent<GUIWindowMessageBox>();
			windowMessageBoxProfileExist.OnWindowMessageClicked += OnMessageProfileExistClicked;
			windowMessageBoxProfileExist.SetDialogBody(LocKit.Instance().Get("MUI_TEXTS_DIALOG_BODY_PROFILE_IS_ALREADY_HAVE"));
			windowMessageBoxProfileExist.SetButtonText(EGUIWindowMessageBoxResult.EGWMBR_Cancel, string.Empty);
			windowMessageBoxProfileExist.SetButtonText(EGUIWindowMessageBoxResult.EGWMBR_Ok, LocKit.Instance().Get("MUI_TEXT_BUTTON_LABEL_OK"));
		}
		windowMessageBoxProfileExist.Show();
		windowMessageBoxProfileExist.SetButtonDisabled(EGUIWindowMessageBoxResult.EGWMBR_Cancel, true);
		Hide();
		keyboard.active = false;
		keyboardActive = false;
		openFromName = false;
	}
	
	private void OnMessageProfileExistClicked(GUIWindowMessageBox mb, EGUIWindowMessageBoxResult result)
	{
		mb.Hide();
		Show();
	}
	
	private void OnButtonNameClicked(ButtonShared b)
	{
		// openFromName blocks repeat taps until Update clears it, which happens when Update
		// reopens the keyboard.
		if (!openFromName)
		{
			keyboard = iPhoneKeyboard.Open(keyboard.text);
			keyboardActive = true;
			openFromName = true;
		}
	}
	
	public string GetProfileName()
	{
		string buttonTitle = buttonName.GetButtonTitle();
		// An empty title falls back to a generated name built from the profile count plus one. For
		// example, with 2 profiles it is the unknown-profile text followed by 3.
		if (buttonTitle.Length > 0)
		{
			return buttonTitle;
		}
		return LocKit.Get("MUI_TEXT_PROFILE_UNKNOWN") + " " + (CProfileManager.Instance().GetProfilesCount() + 1);
	}
	
	public override void Update()
	{
		base.Update();
		// Filtering runs every frame, so the keyboard, startName and the name button all hold the
		// cleaned text.
		keyboard.text = CorrectText(keyboard.text);
		startName = keyboard.text;
		buttonName.SetButtonTitle(keyboard.text);
		if (keyboardActive)
		{
			posWeight += Time.deltaTime;
		}
		else
		{
			posWeight -= Time.deltaTime;
		}
		posWeight = Mathf.Clamp01(posWeight);
		if (posWeight >= 1.0f)
		{
			// Once fully raised, the keyboard reopens with the typed text if it closed or if the name
			// button opened it. isKeyboardFromUpdate allows this once per Show.
			if (!keyboard.active || openFromName)
			{
				if (!isKeyboardFromUpdate)
				{
					Debug.Log("OPEN KEYBOARD");
					keyboard = iPhoneKeyboard.Open(keyboard.text);
					openFromName = false;
					isKeyboardFromUpdate = true;
				}
			}
		}
		// posWeight 0 leaves the window at its rest position, 1 raises it by
		// menuMain_addProfileOffset, and 0.5 puts it halfway.
		base.transform.localPosition = Vector3.Lerp(Vector3.zero, Vector3.up * ResolutionManager.Instance().menuMain_addProfileOffset, posWeight);
	}
	
	private string CorrectText(string text)
	{
		// Drops every character except ASCII letters, digits and spaces, collapses runs of spaces
		// into one, removes one leading space unless it is the only character, and keeps at most 9
		// characters. For example, "  Ann  Lee!" becomes "Ann Lee".
		string corrected = System.Text.RegularExpressions.Regex.Replace(keyboard.text, "[^a-zA-Z0-9 ]", string.Empty);
		corrected = System.Text.RegularExpressions.Regex.Replace(corrected, "[ ]{2,}", " ");
		if (corrected.Length > 1 && corrected[0] == ' ')
		{
			corrected = corrected.Substring(1);
		}
		if (corrected.Length > 9)
		{
			corrected = corrected.Substring(0, 9);
		}
		return corrected;
	}
	
	public delegate void AddProfileDelegate(GUIAddProfile window, EAddProfileResult result);
}
