/*
 * Drives the Android shop screen. It wires up four buttons and shows the next locked episode's
 * thumbnail, background and text. It also turns billing callbacks into a saved unlock level. A
 * click on an unlock button sends a product id to the billing plugin. On success that id is mapped
 * back to a value of the profile's unlocked count, the profile is saved and the map scene loads.
 * The profile's unlocked value is the shared state: Start reads it to pick the page content, the
 * episode button reads it to pick the product, and purchase handling writes it. Billing runs only
 * while the component is enabled.
 */
using UnityEngine;

public class BuyController : MonoBehaviour
{
	/// <summary>
	/// The four buttons and two text bodies are found by fixed child paths in Awake, so renaming
	/// those children in the prefab breaks the lookup and later calls on them.
	/// </summary>
	ButtonShared buttonBack = null;
	ButtonShared buttonRestore = null;
	ButtonShared buttonUnlockFullVersion = null;
	ButtonShared buttonUnlockEpisode = null;
	public GameObject []levelThumbnails = null;
	public GameObject plane = null;
	TextWrapper textWrapperFullVersion = null;
	TextWrapper textWrapperEpisode = null;
	public AudioClip music = null;

	// shared by iPHone and Android store
	GUIWindowShopMessage windowMessage = null;

	void Awake()
	{
		buttonBack = transform.FindChild("Buttons/ButtonBack").GetComponent<ButtonShared>();
		buttonRestore = transform.FindChild("Buttons/ButtonRestore").GetComponent<ButtonShared>();
		// Only Back and Restore get the resolution-dependent scale; the two unlock buttons keep
		// their authored size.
		buttonBack.transform.localScale = ResolutionManager.Instance().gameplay_buttonsScale;
		buttonRestore.transform.localScale = ResolutionManager.Instance().gameplay_buttonsScale;

		buttonUnlockEpisode = transform.FindChild("ColumnRight/ButtonUnlock").GetComponent<ButtonShared>();
		buttonUnlockFullVersion = transform.FindChild("ColumnLeft/ButtonUnlock").GetComponent<ButtonShared>();
		buttonBack.OnButtonClicked += OnButtonBackClicked;
		buttonRestore.OnButtonClicked += OnButtonRestoreClicked;
		buttonUnlockEpisode.OnButtonClicked += OnButtonUnlockEpisodeClicked;
		buttonUnlockFullVersion.OnButtonClicked += OnButtonUnlockFullVersionClicked;

		textWrapperEpisode = transform.FindChild("ColumnRight/TextBody").GetComponent<TextWrapper>();
		textWrapperFullVersion = transform.FindChild("ColumnLeft/TextBody").GetComponent<TextWrapper>();
	}
	
	void OnEnable()
	{
		// Handlers are attached to the static manager events before billing starts, so early
		// callbacks such as the billing-supported check already find them.
		IABAndroidManager.billingSupportedEvent += BillingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent += PurchaseSucceededEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent += PurchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseCancelledEvent += PurchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent += PurchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent += PurchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent += TransactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += TransactionRestoreFailedEvent;

		// Initialize the billing system
		IABAndroid.init(SettingsBox.AndroidShopInitParam);
		IABAndroid.startCheckBillingAvailableRequest();
	}

	void OnDisable()
	{
		// Unsubscribing matters because the events are static: without it they would keep this
		// component referenced and call it after the screen is gone.
		IABAndroid.stopBillingService();
		
		// Remove all event handlers
		IABAndroidManager.billingSupportedEvent -= BillingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent -= PurchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseCancelledEvent -= PurchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent -= PurchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent -= PurchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent -= TransactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent -= TransactionRestoreFailedEvent;
	}
	
	void Start()
	{
		for (int i = 0; i < levelThumbnails.Length; ++i)
		{
			// Only the thumbnail whose index equals the unlocked count stays active, i.e. the next
			// episode to buy. With unlocked 1, index 1 shows, ind is 3, and the background
			// BuyBackgrounds/03 and text key SHOP_BUY_EPISODE_3 are used. If unlocked is at or
			// past the array length, every thumbnail is hidden and the background is left as is.
			if (i == CProfileManager.Instance().unlocked)
            {
				levelThumbnails[i].SetActiveRecursively(true);
                int ind = i + 2;
                Texture2D tex = Resources.Load("BuyBackgrounds/0" + ind, typeof(Texture2D)) as Texture2D;
                plane.renderer.material.mainTexture = tex;
				
				textWrapperEpisode.SetAndWrapText(
						LocKit.Instance().Get("SHOP_BUY_EPISODE_" + ind)
					);
            }
			else
            {
				levelThumbnails[i].SetActiveRecursively(false);
            }
		}

		textWrapperFullVersion.SetUnwrappedText(
				LocKit.Instance().Get("BUY_SCREEN_FULL_VERSION")
			);
		
		buttonUnlockEpisode.SetButtonTitle(
					LocKit.Instance().Get("SHOP_BUY_EPISODE")
				);

		buttonUnlockFullVersion.SetButtonTitle(
					LocKit.Instance().Get("SHOP_BUY_FULL_VERSION")
				);

		buttonBack.SetButtonTitle(
				LocKit.Instance().Get("MUI_TEXTS_CREDIT_BACK")
			);

		buttonRestore.SetButtonTitle(
				LocKit.Instance().Get("GUI_TEXT_SHOP_RESTORE")
			);

		SoundManager.Instance().PlayMusic(music);
		// The camera offset is added rather than assigned, so it stacks on the camera's current
		// local position.
		Camera.mainCamera.orthographicSize = ResolutionManager.Instance().buy_ortho;
		Camera.mainCamera.transform.localPosition += ResolutionManager.Instance().buy_cameraOffset;
		Loading.SafeHide();
	}

	void Update()
	{
		// On Android the hardware back key arrives as Escape.
		if (
			(Application.platform == RuntimePlatform.Android) &&
			(Input.GetKey(KeyCode.Escape))
		)
		{
			Loading.SafeLoad("01_MainMenu");
		}
	}

	void ShowWindow()
	{
		if (windowMessage == null)
		{
			GameObject res = Instantiate(
					GUIWindowStack.Instance().templateGUIWindowShopMessage
				) as GameObject;

			windowMessage = res.GetComponent<GUIWindowShopMessage>();
		}

		windowMessage.SetState(GUIWindowShopMessage.EState.ES_Waiting);
	}
	
	void PurchaseCancelled(string res)
	{
		windowMessage.SetState(GUIWindowShopMessage.EState.ES_PurchaseFailed);
	}

	void PurchaseSuccessful(string res)
	{
        Debug.Log("PURCHASE START");
        Debug.Log("PURCHASE START: " + res);

		if (windowMessage != null)
        {
			windowMessage.Hide();
        }
		
    	Debug.Log("PURCHASE: " + res);
    
		// Maps a purchased product id back to the unlocked count: the episode N product sets
		// unlocked to N minus 1, and the full version counts the same as episode 5, giving 4. An
		// unknown id leaves the count as it is, but the profile is still saved and the map still
		// loads.
		switch (res)
		{
			case "com.dalvetra.potionbar.shop_episode_2":
				CProfileManager.Instance().unlocked = 1;
				break;
			case "com.dalvetra.potionbar.shop_episode_3":
				CProfileManager.Instance().unlocked = 2;
				break;
			case "com.dalvetra.potionbar.shop_episode_4":
				CProfileManager.Instance().unlocked = 3;
				break;
			case "com.dalvetra.potionbar.shop_full_version":
			case "com.dalvetra.potionbar.shop_episode_5":
				CProfileManager.Instance().unlocked = 4;
				break;
			default:
				break;
		}
		CProfileManager.Instance().Save();

        Debug.Log("RELOAD AFTER SAVE");
		Loading.SafeLoad("02_Map");
	}

	void OnButtonBackClicked(ButtonShared b)
	{
		Loading.SafeLoad("01_MainMenu");
	}

	void OnButtonRestoreClicked(ButtonShared b)
	{
		IABAndroid.restoreTransactions();
	}
	
	void OnButtonUnlockEpisodeClicked(ButtonShared b)
	{
		string id = string.Empty;
		// Picks the product for the next episode from the unlocked count: 0 buys episode 2, and so
		// on up to 3, which buys episode 5. Any other value returns without a purchase.
		switch (CProfileManager.Instance().unlocked)
		{
		case 0:
			id = "com.dalvetra.potionbar.shop_episode_2";
			break;
		case 1:
			id = "com.dalvetra.potionbar.shop_episode_3";
			break;
		case 2:
			id = "com.dalvetra.potionbar.shop_episode_4";
			break;
		case 3:
			id = "com.dalvetra.potionbar.shop_episode_5";
			break;
		default:
			return;
		}
		
		// In test mode the chosen id is not passed on; the plugin's test purchase runs instead.
		if(SettingsBox.testPurchase)
		{
			IABAndroid.testPurchaseProduct();
		}
		else
        {
			IABAndroid.purchaseProduct(id);
        }
	}

	void OnButtonUnlockFullVersionClicked(ButtonShared b)
	{
		string item = "com.dalvetra.potionbar.shop_full_version";
        Debug.Log("ITEM: " + item);
     	
		if(SettingsBox.testPurchase)
		{
			IABAndroid.testPurchaseProduct();
		}
		else
		{
			IABAndroid.purchaseProduct(item);
		}
	}

	void BillingSupportedEvent(bool success)
	{
	}

	void PurchaseSucceededEvent(string id)
	{
		PurchaseSuccessful(id);
        Debug.Log("Reload after purchase successful");
		Loading.SafeLoad("02_Map");
	}

	void PurchaseSignatureVerifiedEvent(string signedData, string signature)
	{

	}

	void PurchaseCancelledEvent(string err)
	{
	}

	void PurchaseRefundedEvent(string err)
	{
	}

	void PurchaseFailedEvent(string err)
	{
		Debug.Log("ERROR: " + err);
	}

	/// <summary>
	/// A successful restore only reloads the map; this handler does not change the profile itself.
	/// </summary>
	void TransactionsRestoredEvent()
	{
		Loading.SafeLoad("02_Map");
	}
	
	void TransactionRestoreFailedEvent(string err)
	{
		// The message window exists only after ShowWindow has created it, hence the check.
		if (windowMessage != null)
		{
			windowMessage.SetState(GUIWindowShopMessage.EState.ES_RestoreFailed);
		}
	}
}
