/*
 * Drives the purchase screen through three child buttons wired up in Start. Buy logs an analytics
 * event, sets the profile manager's unlocked value to 10 and loads the map scene. Back logs a
 * different event and returns to the main menu.
 */
using UnityEngine;

public class BuyScreen : MonoBehaviour
{
    ButtonShared buyButton;
    ButtonShared backButton;
    ButtonShared restoreButton;
	
    void Start()
    {
        // The child transforms must be named exactly BuyButton, BackButton and RestoreButton. Only
        // the first two get a localized title.
        buyButton = transform.FindChild("BuyButton").GetComponent<ButtonShared>();
        backButton = transform.FindChild("BackButton").GetComponent<ButtonShared>();
        restoreButton = transform.FindChild("RestoreButton").GetComponent<ButtonShared>();

        buyButton.buttonTitle.text = LocKit.Get("GUI_TEXT_BUTTON_BUY");
        backButton.buttonTitle.text = LocKit.Get("MUI_TEXTS_CREDIT_BACK");

        buyButton.OnButtonClicked += new ButtonShared.OnButtonClickedDelegate(OnBuyClicked);
        backButton.OnButtonClicked += new ButtonShared.OnButtonClickedDelegate(OnBackClicked);
        restoreButton.OnButtonClicked += new ButtonShared.OnButtonClickedDelegate(OnRestoreClicked);
    }

    void Update()
    {

    }
	
    void OnBuyClicked(ButtonShared bs)
    {
        FlurryDalvetraBinding.LogEvent(EFlurryDalvetraBinding.EFAB_BuyGame);
		// The value is written before the scene load, so the map scene reads the new value.
		CProfileManager.Instance().unlocked = 10;
        Loading.SafeLoad("02_Map");
    }
	
    void OnBackClicked(ButtonShared bs)
    {
        FlurryDalvetraBinding.LogEvent(EFlurryDalvetraBinding.EFAB_BackWithoutBuyGame);
        Loading.SafeLoad("01_MainMenu");
    }
	
    void OnRestoreClicked(ButtonShared bs)
    {
		
    }
}
