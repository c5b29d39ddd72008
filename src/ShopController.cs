/*
 * A Unity shop screen that lists purchasable items by category, lets the player scroll through
 * them and buy them with in-game money or through Android in-app billing, then applies each
 * purchase to the current profile and saves it. Category checkboxes call OnCategoryChanged, which
 * fills itemsToShow from the serialized item lists and calls UpdateView to rebuild the label
 * objects. Buy clicks on those labels go through TryBuy. In-game money purchases go through a
 * confirmation message box and OnConfirmBuyClicked. Real-money purchases go to IABAndroid and come
 * back through the billing events. Either way BuySuccessfull applies the result, and the
 * fromRestore flag switches that method into restore mode between OnButtonRestoreClicked and the
 * restore-finished events.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using UnityEngine;

public class ShopController : MonoBehaviour
{
  /// <summary>
  /// Delegate signature that receives the shop item whose buy button was pressed.
  /// </summary>
  public delegate void OnBuyButtonClickedDelegate(CShopItemBase item);

  /// <summary>
  /// The declaration order of these values must match the order of listOfCheckbox, because
  /// OnCategoryChanged casts a checkbox's list index straight to ECategory.
  /// </summary>
  enum ECategory
  {
    EC_Bottles,
    EC_Decorations,
    EC_Amulets,
    EC_Spices,
    EC_Other,
    EC_Episodes,
    EC_Money,
    /// <summary>
    /// Initial value of currentCategory, so the first DisplayCategory call never hits the
    /// same-category early return.
    /// </summary>
    EC_Unknown,
  };

  /// <summary>
  /// Prefabs cloned by UpdateView: standard labels for every category except spices, and upgrade
  /// labels for the spices grid.
  /// </summary>
  public CShopStandardLabel templateStandardLabel;
  public CShopUpgradeLabel templateUpgradeLabel;

  /// <summary>
  /// Standard labels currently shown; UpdateView destroys and recreates all of them on every call.
  /// </summary>
  private List<CShopStandardLabel> listOfLabels = new List<CShopStandardLabel>();
  /// <summary>
  /// Upgrade labels for the spices grid; they are kept across UpdateView calls while spices stay
  /// selected and destroyed once another category is shown.
  /// </summary>
  private List<CShopUpgradeLabel> listOfUpgradeLabels = new List<CShopUpgradeLabel>();

  /// <summary>
  /// Public lists are filled through Unity serialization; Awake and the DisplayCategory helpers
  /// read them directly, so each must be non-null before Awake runs.
  /// </summary>
  public List<CShopItemBase> shopItemsBottle;
  public List<CShopItemBase> shopItemsAmulets;
  public List<CShopItemBase> shopItemsDecorations;
  public List<CShopItemBase> shopItemsSpicesMushrooms;
  public List<CShopItemBase> shopItemsSpicesRoots;
  public List<CShopItemBase> shopItemsSpicesMonsters;
  public List<CShopItemBase> shopItemsSpicesBigPowder;
  public List<CShopItemBase> shopItemsSpicesSmallPowder;
  public List<CShopItemBase> shopItemsHelpers;
  public List<CShopItemBase> shopItemsPets;
  public List<CShopItemBase> shopItemsMoney;
  public List<CShopItemBase> shopItemsBurners;
  public List<CShopItemBase> shopItemsUnlockers;

  /// <summary>
  /// Real-money items from the pets, money and unlockers lists, built in Awake; restore callbacks
  /// look up purchased product IDs only here.
  /// </summary>
  private List<CShopItemBase> shopItemsForRealMoney;

  private Checkbox checkboxCategoryBottles;
  private Checkbox checkboxCategoryDecorations;
  private Checkbox checkboxCategoryAmulets;
  private Checkbox checkboxCategorySpices;
  private Checkbox checkboxCategoryOther;
  private Checkbox checkboxCategoryEpisodes;
  private Checkbox checkboxCategoryMoney;

  private ButtonShared buttonQuit;
  private ButtonShared buttonRestore;

  private UISlider slider;
  /// <summary>
  /// Last slider position in the 0..1 range; OnButtonSliderClicked steps from it.
  /// </summary>
  private float sliderValue;
  private ButtonShared buttonSliderUp;
  private ButtonShared buttonSliderDown;
  private List<Checkbox> listOfCheckbox = new List<Checkbox>();
  /// <summary>
  /// Category currently displayed; also decides which categories MoveScroll, ScrollStarted and
  /// ScrollEnded respond to.
  /// </summary>
  private ECategory currentCategory = ECategory.EC_Unknown;
  private int oldPageIndex = -1;

  private GUIWindowMessageBox messageBox;
  /// <summary>
  /// Item from the most recent TryBuy; the confirm dialog and a non-restore purchaseSucceededEvent
  /// both apply this item rather than looking up an ID.
  /// </summary>
  private CShopItemBase itemToBuy;

  private TextMesh textMeshMoneyCounter;
  private Transform labelsRoot;
  /// <summary>
  /// Vertical spacing between standard labels; used both for label placement and for the scroll
  /// limit in Update.
  /// </summary>
  private float labelsOffsetY = 1.75f;

  /// <summary>
  /// True while a drag is in progress; Update applies spring-back and inertia only while it is
  /// false.
  /// </summary>
  private bool isScrolling;
  /// <summary>
  /// Current scroll velocity of labelsRoot per second, set by MoveScroll and damped toward zero in
  /// Update.
  /// </summary>
  private Vector3 vScrollCorection;
  /// <summary>
  /// Set by billingSupportedEvent; when it is false, a real-money TryBuy shows the purchase-failed
  /// window instead of calling the billing API.
  /// </summary>
  private bool isPurchaseAvailable;

  /// <summary>
  /// While true, BuySuccessfull treats incoming purchases as restored ones: in-game-money unlocks
  /// are skipped, while pets, money packs and unlockers are still applied.
  /// </summary>
  public bool fromRestore = false;
	
  /// <summary>
  /// Reference velocity that SmoothDamp needs for damping vScrollCorection itself; it is reset
  /// whenever a drag starts or ends.
  /// </summary>
  private Vector3 vvScrollCorection;
  /// <summary>
  /// At most one of these two is set after a buy click, so BuySuccessfull can refresh the right
  /// kind of label afterward.
  /// </summary>
  private CShopStandardLabel lastTryStandardBuyLabel;
  private CShopUpgradeLabel lastTryBuyLabel;
  /// <summary>
  /// Items of the current category in display order; label index i shows itemsToShow[i].
  /// </summary>
  private List<CShopItemBase> itemsToShow = new List<CShopItemBase>();
	
  /// <summary>
  /// Shared billing status window, created lazily by TryBuy or OnButtonRestoreClicked and reused
  /// afterward.
  /// </summary>
  GUIWindowShopMessage windowMessage =null;
	
  /// <summary>
  /// Looks up child controls by fixed hierarchy paths, so renaming any of these children breaks
  /// startup with a null reference.
  /// </summary>
  void Awake()
  {
    Transform tCategoryBar = this.transform.FindChild("CategoryBar");
    this.checkboxCategoryBottles = tCategoryBar.FindChild("01_CategoryBottles").GetComponent<Checkbox>();
    this.checkboxCategoryDecorations = tCategoryBar.FindChild("02_CategoryDecorations").GetComponent<Checkbox>();
    this.checkboxCategoryAmulets = tCategoryBar.FindChild("03_CategoryAmulets").GetComponent<Checkbox>();
    this.checkboxCategorySpices = tCategoryBar.FindChild("04_CategorySpices").GetComponent<Checkbox>();
    this.checkboxCategoryOther = tCategoryBar.FindChild("05_CategoryOther").GetComponent<Checkbox>();
    this.buttonQuit = tCategoryBar.FindChild("06_ButtonQuit").GetComponent<ButtonShared>();
    this.checkboxCategoryEpisodes = tCategoryBar.FindChild("07_CategoryEpisodes").GetComponent<Checkbox>();
    this.checkboxCategoryMoney = tCategoryBar.FindChild("08_CategoryMoney").GetComponent<Checkbox>();

    this.slider = this.transform.FindChild("ScrollBar/Scroll").GetComponent<UISlider>();
    this.buttonSliderUp = this.transform.FindChild("ScrollBar/Buttons/ButtonUp").GetComponent<ButtonShared>();
    this.buttonSliderDown = this.transform.FindChild("ScrollBar/Buttons/ButtonDown").GetComponent<ButtonShared>();

    this.textMeshMoneyCounter = this.transform.FindChild("MoneyCounter/MoneyLabel").GetComponent<TextMesh>();

    // The order of this list defines the category index passed to DisplayCategory and must match
    // ECategory.
    this.listOfCheckbox.Add(this.checkboxCategoryBottles);
    this.listOfCheckbox.Add(this.checkboxCategoryDecorations);
    this.listOfCheckbox.Add(this.checkboxCategoryAmulets);
    this.listOfCheckbox.Add(this.checkboxCategorySpices);
    this.listOfCheckbox.Add(this.checkboxCategoryOther);
    this.listOfCheckbox.Add(this.checkboxCategoryEpisodes);
    this.listOfCheckbox.Add(this.checkboxCategoryMoney);

    // An empty object parented to the shop that holds all standard labels, so scrolling only moves
    // this one transform.
    GameObject go = new GameObject();
    this.labelsRoot = go.transform;
    this.labelsRoot.parent = this.transform;

    // Only pets, money packs and unlockers are scanned, so restored purchases of any other item
    // type are never matched.
    this.shopItemsForRealMoney = new List<CShopItemBase>();

    for (int i = 0; i < this.shopItemsPets.Count; i++)
    {
      if (this.shopItemsPets[i].currencyRealMoney)
        this.shopItemsForRealMoney.Add(this.shopItemsPets[i]);
    }

    for (int i = 0; i < this.shopItemsMoney.Count; i++)
    {
      if (this.shopItemsMoney[i].currencyRealMoney)
        this.shopItemsForRealMoney.Add(this.shopItemsMoney[i]);
    }

    for (int i = 0; i < this.shopItemsUnlockers.Count; i++)
    {
      if (this.shopItemsUnlockers[i].currencyRealMoney)
        this.shopItemsForRealMoney.Add(this.shopItemsUnlockers[i]);
    }
		
		 FlurryDalvetraBinding.LogEvent(EFlurryDalvetraBinding.EFAB_EnterToShop);
  }
	
  /// <summary>
  /// Event subscriptions here mirror the unsubscriptions in OnDisable one for one; adding a handler
  /// in only one place leaves it attached after the shop is disabled.
  /// </summary>
  void OnEnable()
  {
		  Debug.Log("Inicjalizacja IAB");
		// Listen to all billing events
		IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;		
		// The billing service is initialized before the availability check; the result arrives
		// later through billingSupportedEvent.
		IABAndroid.init(SettingsBox.AndroidShopInitParam);
		IABAndroid.startCheckBillingAvailableRequest();
  }
	
  /// <summary>
  /// Stops the billing service and detaches every handler, so callbacks never reach a disabled
  /// shop.
  /// </summary>
  void OnDisable()
  {
			Debug.Log("Wylaczenie IAB");
		// Remove all event handlers
		IABAndroid.stopBillingService();
		IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
  }
	
  /// <summary>
  /// Titles, handlers, positions and scales for the category buttons come from ResolutionManager;
  /// the displayed row is placed at shop_buttonsPosition plus shop_buttonsDisp multiplied by -2,
  /// -1, 0, 1 and 2.
  /// </summary>
  void Start()
  {
    ResolutionManager resMan = ResolutionManager.Instance();

    this.checkboxCategoryBottles.SetButtonTitle(LocKit.Get("GUI_TEXT_SHOP_BOTTLES"));
    this.checkboxCategoryBottles.OnButtonClicked += OnCategoryChanged;
    this.checkboxCategoryBottles.transform.localPosition = resMan.shop_buttonsPosition + resMan.shop_buttonsDisp * -2;
    this.checkboxCategoryBottles.transform.localScale = resMan.shop_buttonsScale;

    this.checkboxCategoryDecorations.SetButtonTitle(LocKit.Get("GUI_TEXT_SHOP_DECORATION"));
    this.checkboxCategoryDecorations.OnButtonClicked += OnCategoryChanged;
    this.checkboxCategoryDecorations.transform.localPosition = resMan.shop_buttonsPosition + resMan.shop_buttonsDisp * -1 ;
    this.checkboxCategoryDecorations.transform.localScale = resMan.shop_buttonsScale;

    this.checkboxCategoryAmulets.SetButtonTitle(LocKit.Get("GUI_TEXT_SHOP_AMULET"));
    this.checkboxCategoryAmulets.OnButtonClicked += OnCategoryChanged;
    this.checkboxCategoryAmulets.transform.localPosition = resMan.shop_buttonsPosition + resMan.shop_buttonsDisp * 0;
    this.checkboxCategoryAmulets.transform.localScale = resMan.shop_buttonsScale ;

    this.checkboxCategorySpices.SetButtonTitle(LocKit.Get("GUI_TEXT_SHOP_INGREDIENT"));
    this.checkboxCategorySpices.OnButtonClicked += OnCategoryChanged;
    this.checkboxCategorySpices.transform.localPosition = resMan.shop_buttonsPosition + resMan.shop_buttonsDisp * 1;
    this.checkboxCategorySpices.transform.localScale = resMan.shop_buttonsScale ;

    this.checkboxCategoryOther.SetButtonTitle(LocKit.Get("GUI_TEXT_SHOP_OTHER"));
    this.checkboxCategoryOther.OnButtonClicked += OnCategoryChanged;
    this.checkboxCategoryOther.transform.localPosition = resMan.shop_buttonsPosition + resMan.shop_buttonsDisp*2 ;
    this.checkboxCategoryOther.transform.localScale = resMan.shop_buttonsScale;
		
    // Episodes and money reuse the horizontal positions of the first two buttons but get a fixed
    // y, which puts them on a second row.
    Vector3 newPosition = resMan.shop_buttonsPosition + resMan.shop_buttonsDisp * -2;
    newPosition.y = 2.451328f;
    this.checkboxCategoryEpisodes.SetButtonTitle(LocKit.Get("GUI_TEXT_SHOP_EPISODES"));
    this.checkboxCategoryEpisodes.OnButtonClicked += OnCategoryChanged;
    this.checkboxCategoryEpisodes.transform.localPosition = newPosition;
    this.checkboxCategoryEpisodes.transform.localScale = resMan.shop_buttonsScale;
		
    newPosition = resMan.shop_buttonsPosition + resMan.shop_buttonsDisp * -1;
    newPosition.y = 2.451328f;
    this.checkboxCategoryMoney.SetButtonTitle(LocKit.Get("GUI_TEXT_SHOP_MONEY"));
    this.checkboxCategoryMoney.OnButtonClicked += OnCategoryChanged;
    this.checkboxCategoryMoney.transform.localPosition = newPosition;
    this.checkboxCategoryMoney.transform.localScale = resMan.shop_buttonsScale;

    this.buttonRestore = this.transform.Find("RestoreButton").GetComponent<ButtonShared>();
    this.buttonRestore.OnButtonClicked += OnButtonRestoreClicked;
    this.buttonRestore.SetButtonTitle(LocKit.Get("GUI_TEXT_SHOP_RESTORE"));
    this.buttonQuit.OnButtonClicked += OnButtonQuitClicked;
    // The quit button sits at multiple 2.7 of shop_buttonsDisp, just past the last category button
    // at 2.
    this.buttonQuit.transform.localPosition = resMan.shop_buttonsPosition + resMan.shop_buttonsDisp * 2.7f;
    this.buttonQuit.transform.localScale = resMan.shop_buttonsScale;
    this.slider.OnSliderValueChange += OnSliderScroll;
    this.buttonSliderUp.OnButtonClicked += OnButtonSliderClicked;
    this.buttonSliderDown.OnButtonClicked += OnButtonSliderClicked;

    // Selects bottles at start; this works because currentCategory still holds EC_Unknown.
    OnCategoryChanged(listOfCheckbox[0]);

    // The camera's orthographic size and both background widths are set from per-resolution
    // values.
    Camera.mainCamera.orthographicSize = ResolutionManager.Instance().shop_ortho;
    Transform bgtr = this.transform.FindChild("Background_iPad");
    Vector3 scale    =new Vector3(ResolutionManager.Instance().shop_backgroundScaleX, 1, 1);
    transform.FindChild("Background_iPad2").localScale = scale;
    bgtr.localScale = scale;

    Loading.SafeHide();
  }

  /// <summary>
  /// Selects the clicked checkbox and deselects the others, then shows the category whose ECategory
  /// value equals the checkbox's list index; every checkbox is enabled again on each click.
  /// </summary>
  private void OnCategoryChanged(ButtonShared button)
  {
    for (int i = 0; i < listOfCheckbox.Count; i++)
    {
      if (this.listOfCheckbox[i] == button)
      {
        this.listOfCheckbox[i].SetCheckboxSelected(true);
        this.DisplayCategory((ECategory) i);
      }
      else
      {
        this.listOfCheckbox[i].SetCheckboxSelected(false);
      }

      this.listOfCheckbox[i].SetButtonDisabled(false);
    }
  }

  /// <summary>
  /// Logs the exit event before loading the map scene.
  /// </summary>
  private void OnButtonQuitClicked(ButtonShared button)
  {
		FlurryDalvetraBinding.LogEvent(EFlurryDalvetraBinding.EFAB_ExitShop);
    Loading.SafeLoad("02_Map");
  }

  /// <summary>
  /// Ignores a repeat click on the category already shown; otherwise it clears itemsToShow, resets
  /// both scroll velocities and calls the category's fill helper, and each helper then calls
  /// ConfigureScroll.
  /// </summary>
  private void DisplayCategory(ECategory category)
  {
    if (category == this.currentCategory)
      return; 

    this.itemsToShow.Clear();
    this.currentCategory = category;
    this.vvScrollCorection = Vector3.zero;
    this.vScrollCorection = Vector3.zero;

    switch (category)
    {
      case ECategory.EC_Bottles:
        this.DisplayCategoryBottles();
        break;

      case ECategory.EC_Amulets:
        this.DisplayCategoryAmulets();
        break;

      case ECategory.EC_Decorations:
        this.DisplayCategoryDecorations();
        break;

      case ECategory.EC_Spices:
        this.DisplayCategorySpices();
        break;

      case ECategory.EC_Other:
        this.DisplayCategoryOther();
        break;

      case ECategory.EC_Episodes:
        this.DisplayCategoryEpisodes();
        break;

      case ECategory.EC_Money:
        this.DisplayCategoryMoney();
        break;
    }
  }

  private void DisplayCategoryBottles()
  {
    this.itemsToShow.AddRange(shopItemsBottle);
    this.ConfigureScroll();
  }

  private void DisplayCategoryAmulets()
  {
    this.itemsToShow.AddRange(shopItemsAmulets);
    this.ConfigureScroll();
  }

  private void DisplayCategoryDecorations()
  {
    this.itemsToShow.AddRange(shopItemsDecorations);
    this.ConfigureScroll();
  }

  /// <summary>
  /// Spices are the five sub-lists in this fixed order; the grid layout in UpdateView puts each
  /// consecutive group of three items into one column.
  /// </summary>
  private void DisplayCategorySpices()
  {
    this.itemsToShow.AddRange(shopItemsSpicesMushrooms);
    this.itemsToShow.AddRange(shopItemsSpicesRoots);
    this.itemsToShow.AddRange(shopItemsSpicesMonsters);
    this.itemsToShow.AddRange(shopItemsSpicesBigPowder);
    this.itemsToShow.AddRange(shopItemsSpicesSmallPowder);

    this.ConfigureScroll();
  }

  /// <summary>
  /// Pets, burners and helpers are merged into one scrollable list in this order.
  /// </summary>
  private void DisplayCategoryOther()
  {
    this.itemsToShow.AddRange(shopItemsPets);
    this.itemsToShow.AddRange(shopItemsBurners);
    this.itemsToShow.AddRange(shopItemsHelpers);
    this.ConfigureScroll();
  }

  private void DisplayCategoryEpisodes()
  {
    this.itemsToShow.AddRange(shopItemsUnlockers);
    this.ConfigureScroll();
  }

  private void DisplayCategoryMoney()
  {
    this.itemsToShow.AddRange(shopItemsMoney);
    this.ConfigureScroll();
  }

  /// <summary>
  /// Puts the slider back at the top before UpdateView rebuilds the labels for the new contents.
  /// </summary>
  private void ConfigureScroll()
  {
    this.slider.SetValue(0);
    sliderValue = 0;
    this.oldPageIndex = -1;
    this.UpdateView();
  }

  /// <summary>
  /// Each frame without a drag, labelsRoot springs back when it is scrolled past either end, and
  /// otherwise keeps drifting with a decaying velocity. On Android, Escape returns to the main
  /// menu.
  /// </summary>
  void Update()
  {
    if(!isScrolling)
    {
      // The last three labels fit on screen, so for example 5 items give a maximum offset of 1.75
      // * (5 - 3) = 3.5.
      float maxOffset = labelsOffsetY * (itemsToShow.Count - 3);
      
      if(labelsRoot.transform.localPosition.y < 0)
      {
        // Both spring-backs use vScrollCorection as the SmoothDamp velocity, so a fling hands its
        // speed over to the spring.
        labelsRoot.transform.localPosition = Vector3.SmoothDamp(labelsRoot.transform.localPosition, Vector3.zero, ref vScrollCorection, 0.15f);
      }
      else if(labelsRoot.transform.localPosition.y > maxOffset)
      {
        labelsRoot.transform.localPosition = Vector3.SmoothDamp(labelsRoot.transform.localPosition,Vector3.up * maxOffset, ref vScrollCorection, 0.15f );
      }
      else
      {
        // Inside the limits the velocity itself is damped toward zero over about 0.25 s and
        // applied as inertia.
        vScrollCorection = Vector3.SmoothDamp(vScrollCorection, Vector3.zero, ref vvScrollCorection , 0.25f);
        labelsRoot.transform.localPosition += vScrollCorection*Time.deltaTime;
      }
    }
    
    if (Application.platform == RuntimePlatform.Android)
    {
      if(Input.GetKey(KeyCode.Escape))
      { 
        Loading.SafeLoad("01_MainMenu");
        return;
      }
    }
  }

  /// <summary>
  /// Records the slider position and rebuilds the view.
  /// </summary>
  private void OnSliderScroll(float val)
  {
    sliderValue = val;
    this.UpdateView();
  }
	
  /// <summary>
  /// One click moves the slider by one label's share of the scroll range; for example 5 items give
  /// 1 / (5 - 3) = 0.5, and up is the negative direction.
  /// </summary>
  private void OnButtonSliderClicked(ButtonShared button)
  {
    float sliderOffset = 1.0f/(itemsToShow.Count-3);
    if(button == buttonSliderUp)
    {
      sliderOffset = -sliderOffset;
    }

    // Clamped to 0..1 and applied to both the slider widget and the view.
    float newValue = Mathf.Clamp01(sliderValue + sliderOffset);
    slider.SetValue(newValue);
    OnSliderScroll(newValue);
  }

  /// <summary>
  /// Drag input only moves labels in the episodes, money and other categories; every other category
  /// ignores it.
  /// </summary>
  public void MoveScroll( Vector3 delta)
  {
    switch (this.currentCategory)
    {
      case ECategory.EC_Episodes:
      case ECategory.EC_Money:
      case ECategory.EC_Other:
        this.labelsRoot.localPosition += delta;
        // Converts this frame's drag distance into a per-second velocity, for example 0.05 units
        // in 0.02 s gives 2.5, which Update then carries on as inertia.
        vScrollCorection =  delta / Time.deltaTime;
        break;
    }
  }

  /// <summary>
  /// Only the other category pauses the spring and inertia logic during a drag.
  /// </summary>
  public void ScrollStarted()
  {
    if (this.currentCategory == ECategory.EC_Other)
    {
      vvScrollCorection = Vector3.zero;
      this.isScrolling = true;
    }
  }

  public void ScrollEnded()
  {
    if (this.currentCategory == ECategory.EC_Other)
    {
      this.isScrolling = false;
      vvScrollCorection = Vector3.zero;
    }
  }

  /// <summary>
  /// Refreshes the money counter and rebuilds the labels. Spices use a persistent grid of upgrade
  /// labels, and every other category gets freshly created standard labels under labelsRoot.
  /// </summary>
  private void UpdateView()
  {
    this.textMeshMoneyCounter.text = CProfileManager.Instance().CurrentProfile().barItemsData.money.ToString();

    // Handlers are detached before each label is destroyed, so a destroyed label never calls back
    // into the shop.
    foreach (CShopStandardLabel label in this.listOfLabels)
    {
      label.OnButtonBuyClicked -= OnLabelStandardBuyClicked;
      label.OnCheckboxDidClicked -= OnLabelStandardCheckboxClicked;
      Destroy(label.gameObject);
    }

    this.listOfLabels.Clear();

    // Block for spices category 
    if (currentCategory == ECategory.EC_Spices)
    {
      // The grid is created only on the first spices view; later calls just rebind items to the
      // existing labels.
      if (this.listOfUpgradeLabels.Count == 0)
      {
        for (int i = 0; i < this.itemsToShow.Count; i++)
        {
          // Items fill columns of three, so i gives column i / 3 and row i % 3.
          int itemIndex = i / 3;
          int secondaryIndex = i % 3;
			
          float offsets  = 1.9F;
			
          CShopUpgradeLabel label = GameObject.Instantiate(this.templateUpgradeLabel) as CShopUpgradeLabel;
          label.transform.parent = this.transform;
          // For example i = 7 gives column 2 and row 1: x = -3.8 + 2 * 1.9 = 0, y = 1.25 - 1.75 =
          // -0.5, z = -1.5 + 0.5 = -1.0.
          label.transform.localPosition =  new Vector3(-3.8f + (itemIndex * offsets), 1.25f - (secondaryIndex * 1.75f), -1.5f + (secondaryIndex*0.5f));
          this.listOfUpgradeLabels.Add(label);
          label.OnButtonBuyClicked += OnLabelUpgradeBuyClicked;
        }
      }

      // Binds exactly 5 x 3 = 15 items, so the spices lists together must provide at least 15
      // entries.
      for (int i = 0; i < 5; i++)
      {
        for (int j = 0; j < 3; j++)
        {
          int index = (i * 3) + j;
          this.listOfUpgradeLabels[index].SetShopItem(this.itemsToShow[index]);
        }
      }

      // Both branches hide the slider and its buttons.
      this.HideSlider(true);
    }
    else
    {
      this.HideSlider(true);

      // Leaving spices destroys the upgrade grid, so returning to spices creates it again.
      foreach (CShopUpgradeLabel label in this.listOfUpgradeLabels)
      {
        label.OnButtonBuyClicked -= OnLabelUpgradeBuyClicked;
        Destroy(label.gameObject);
      }

      this.listOfUpgradeLabels.Clear();

      // One standard label is created for each item in the category.
      int labelCounter = 3;
      labelCounter = this.itemsToShow.Count;

      // listOfLabels was cleared above, so this block runs on every call and resets the scroll
      // position; callers that must keep the position save and restore it around UpdateView.
      if (this.listOfLabels.Count == 0)
      {
        this.labelsRoot.localPosition = Vector3.zero;

        for (int i = 0; i < labelCounter; i++)
        {
          CShopStandardLabel label = GameObject.Instantiate(this.templateStandardLabel) as CShopStandardLabel;
          this.listOfLabels.Add(label);
          // Labels are stacked downward from y = 1.25 in steps of labelsOffsetY, for example i = 2
          // gives y = 1.25 - 3.5 = -2.25.
          label.transform.localPosition =  new Vector3(0, 1.25f - (i * labelsOffsetY), 0.4743492f);
          label.transform.parent = this.labelsRoot;
          label.OnCheckboxDidClicked += OnLabelStandardCheckboxClicked;
        }
      }

      // The buy handler is attached per item, because the handler depends on the item's currency.
      for (int i = 0; i < this.listOfLabels.Count; i++)
      {
        CShopStandardLabel label = listOfLabels[i];

        if (i < this.itemsToShow.Count)
        {
          CShopItemBase shopItem = this.itemsToShow[i];
          label.SetShopItem(shopItem);

          // Real-money items get a separate handler; both handlers end in TryBuy, which branches
          // on currency again.
          if (label.GetBase().currencyRealMoney)
            label.OnButtonBuyClicked += OnLabelStandardBuyClickedRealMoney;
          else
            label.OnButtonBuyClicked += OnLabelStandardBuyClicked;
        }
        else
        {
          label.SetShopItem(null);
        }
      }
    }
  }

  /// <summary>
  /// Hides the slider object and disables its two buttons, or the reverse when hide is false.
  /// </summary>
  private void HideSlider(bool hide)
  {
    this.slider.gameObject.SetActiveRecursively(!hide);
    this.buttonSliderUp.SetButtonDisabled(hide);
    this.buttonSliderDown.SetButtonDisabled(hide);
  }

  /// <summary>
  /// Remembers the standard label that started the purchase, so BuySuccessfull can refresh just
  /// that label.
  /// </summary>
  private void OnLabelStandardBuyClicked(CShopStandardLabel label, CShopItemBase itemBase)
  {
    this.lastTryStandardBuyLabel = label;
    this.lastTryBuyLabel = null;
    this.TryBuy(itemBase);
  }
	
  private void OnLabelStandardBuyClickedRealMoney(CShopStandardLabel label, CShopItemBase itemBase)
  {
    this.lastTryStandardBuyLabel = label;
    this.lastTryBuyLabel = null;
    Debug.Log("Proba wyswietlenia");
    this.TryBuy(itemBase);
  }

  /// <summary>
  /// Clicking a pet checkbox equips that pet when no pet or a different pet is equipped, and
  /// unequips it when it is already the current pet; other item types change nothing.
  /// </summary>
  private void OnLabelStandardCheckboxClicked(CShopStandardLabel label, CShopItemBase itemBase)
  {
    CBarItemsData barData = CProfileManager.Instance().CurrentProfile().barItemsData;

    switch (itemBase.shopItemType)
    {
      case EShopItem.ESI_Pet:
        {
          if (barData.currentPet == EPetType.NONE || barData.currentPet != itemBase.petType)
          {
            barData.currentPet = itemBase.petType;
          }
          else
          {
            barData.currentPet = EPetType.NONE;
          }

          break;
        }
    }

    // Every pet label is refreshed because changing the equipped pet changes the state of all of
    // them.
    foreach (CShopStandardLabel shownLabel in this.listOfLabels)
    {
      if (shownLabel.GetBase().shopItemType == EShopItem.ESI_Pet)
      {
        shownLabel.SetShopItem(shownLabel.GetBase());
      }
    }
  }

  /// <summary>
  /// Remembers the upgrade label that started the purchase, so BuySuccessfull rebuilds the whole
  /// view afterward.
  /// </summary>
  private void OnLabelUpgradeBuyClicked(CShopUpgradeLabel label, CShopItemBase itemBase)
  {
    this.lastTryStandardBuyLabel = null;
    this.lastTryBuyLabel = label;
    this.TryBuy(itemBase);
  }

  /// <summary>
  /// Real-money items go to Android billing or, when billing is unavailable, to the purchase-failed
  /// window. In-game money items open a confirmation box, and OnConfirmBuyClicked acts on the
  /// answer.
  /// </summary>
  private void TryBuy(CShopItemBase itemBase)
  {
    Debug.Log("Try buy");
    if (itemBase.currencyRealMoney)
    {
      itemToBuy = itemBase;
      Debug.Log("Purchasing? " + isPurchaseAvailable);
      if(!isPurchaseAvailable)
      {
				if(windowMessage==null)
				{
					GameObject go = (GameObject)GameObject.Instantiate(GUIWindowStack.Instance().templateGUIWindowShopMessage);
					windowMessage = go.GetComponent<GUIWindowShopMessage>();
				}
				windowMessage.SetState(GUIWindowShopMessage.EState.ES_PurchaseFailed);
			}
			else
			{
				// Only pets, money packs and unlockers start a billing request; other real-money
				// item types do nothing here.
				switch(itemBase.shopItemType)
      {
        case EShopItem.ESI_Pet:
				case EShopItem.ESI_Money:
				case EShopItem.ESI_Unlocker:
					Debug.Log("Before purchase");
					Debug.Log("Shop set to test accounts: " + SettingsBox.testPurchase);
					// SettingsBox.testPurchase chooses between a test purchase and the item's
					// Android product ID.
					if (SettingsBox.testPurchase)
						IABAndroid.testPurchaseProduct();
					else
						IABAndroid.purchaseProduct(itemBase.inappIDAndroid);
					Debug.Log("After purchase");
	        break;
				}
      }
    }
    else
    {
      // The message box is created once and reused for later purchases.
      if (this.messageBox == null)
      {
        GameObject newObject = (GameObject)GameObject.Instantiate(GUIWindowStack.Instance().templateGUIWindowMessageBox);
        this.messageBox = newObject.GetComponent<GUIWindowMessageBox>();
      }

      itemToBuy = itemBase;
      this.messageBox.Show();

      // When funds are short the dialog shows the cost with an empty, disabled cancel button;
      // pressing OK still goes to OnConfirmBuyClicked, which checks the money again and buys
      // nothing.
      if (!itemBase.currencyRealMoney && CProfileManager.Instance().CurrentProfile().barItemsData.money < itemBase.currencyValue)
      {
        string body = LocKit.Instance().Get("TEXTS_UPGRADE_CANT_BUY") + "\nCOST: " + itemBase.currencyValue.ToString();
        this.messageBox.SetDialogBody(body);
        this.messageBox.SetButtonDisabled(EGUIWindowMessageBoxResult.EGWMBR_Cancel, true);
        this.messageBox.SetButtonText(EGUIWindowMessageBoxResult.EGWMBR_Cancel, string.Empty);
      }
      else
      {
        string message = LocKit.Instance().Get(itemBase.name) + "\nCOST: " + itemBase.currencyValue.ToString();
        this.messageBox.SetButtonText(EGUIWindowMessageBoxResult.EGWMBR_Cancel, LocKit.Instance().Get("MUI_TEXT_NAME_DIALOG_CANCEL"));
        this.messageBox.SetDialogBody(message);
      }
      // The callback is reassigned on every call, so only OnConfirmBuyClicked is attached.
      this.messageBox.OnWindowMessageClicked = OnConfirmBuyClicked;
      this.messageBox.SetButtonText(EGUIWindowMessageBoxResult.EGWMBR_Ok, LocKit.Instance().Get("MUI_TEXT_NAME_DIALOG_OK"));
    }
  }
	
	
  /// <summary>
  /// Shows the waiting window and sets fromRestore before asking billing to restore; each restored
  /// product arrives through purchaseSucceededEvent, then transactionsRestoredEvent or
  /// transactionRestoreFailedEvent ends restore mode.
  /// </summary>
  void OnButtonRestoreClicked(ButtonShared b)
  { 
		if(windowMessage==null)
		{
			GameObject go = (GameObject)GameObject.Instantiate(GUIWindowStack.Instance().templateGUIWindowShopMessage);
			windowMessage = go.GetComponent<GUIWindowShopMessage>();
		}
		windowMessage.SetState(GUIWindowShopMessage.EState.ES_Waiting);
    fromRestore = true;
    Debug.Log("FROM RESTORE: TRUE START");
    IABAndroid.restoreTransactions();
  }

  /// <summary>
  /// Only OK does anything; an in-game money item is bought only if the balance still covers
  /// currencyValue at the moment of confirming.
  /// </summary>
  private void OnConfirmBuyClicked(GUIWindowMessageBox messageBox, EGUIWindowMessageBoxResult result)
  {
    if (result ==  EGUIWindowMessageBoxResult.EGWMBR_Ok)
    {
      if (!this.itemToBuy.currencyRealMoney)
      {
        if (CProfileManager.Instance().CurrentProfile().barItemsData.money >= this.itemToBuy.currencyValue)
        {
					this.BuySuccessfull(this.itemToBuy);
        }
      }
      else
      {
				Debug.LogWarning("INAPP PURCHASE");
				this.BuySuccessfull(this.itemToBuy);
      }
    }
  }

  /// <summary>
  /// Applies a completed purchase to the profile: it unlocks the item and charges currencyValue for
  /// in-game money types, credits money packs, raises the unlock level, refreshes the labels,
  /// grants trophies and saves the profile.
  /// </summary>
  private void BuySuccessfull(CShopItemBase itemBase)
  {
    CBarItemsData barData = CProfileManager.Instance().CurrentProfile().barItemsData;

    Debug.Log("BUY SUCCESSFULL ITEM. ITEM IN BUY SUCCESSFULL: " + itemBase.inappIDAndroid + " TYPE: " + itemBase.shopItemType);

    // A bought pet is auto-equipped only when no pet is equipped yet.
    if (itemBase.shopItemType == EShopItem.ESI_Pet)
    {
      if (CProfileManager.Instance().CurrentProfile().barItemsData.currentPet == EPetType.NONE)
      {
        CProfileManager.Instance().CurrentProfile().barItemsData.currentPet =  itemBase.petType;
      }
    }

    switch (itemBase.shopItemType)
    {
      case EShopItem.ESI_Amulet:
        {
          // During a restore, in-game money unlocks are neither applied nor charged; the same
          // guard repeats for each of these item types.
          if(!fromRestore)
          {
            barData.UnlockAmulet(itemBase.amuletType);
            barData.money -= itemBase.currencyValue;
          }
        }
        break;

      case EShopItem.ESI_Bottle:
        {
          if(!fromRestore)
          {
            barData.UnlockBottle(itemBase.bottleType);
            barData.money -= itemBase.currencyValue;
          }
        }
        break;

      case EShopItem.ESI_Decoration:
        {
          if(!fromRestore)
          {
            barData.UnlockDecoration(itemBase.decorationType);
            barData.money -= itemBase.currencyValue;
          }
        }
        break;

      case EShopItem.ESI_Helper:
        {
          if(!fromRestore)
          {
            barData.UnlockHelper(itemBase.helperType);
            barData.money -= itemBase.currencyValue;
          }
        }
        break;

      case EShopItem.ESI_Pet:
        {
          // Pets are unlocked through the profile manager whether or not a restore is running.
          CProfileManager.Instance().UnlockPet(itemBase.petType);
        }
        break;

      case EShopItem.ESI_Spice:
        {
          if(!fromRestore)
          {
            // Only the first spice field that is not NONE is unlocked, checked in the order
            // mushrooms, roots, monsters, big powder, small powder; the cost is charged even when
            // all of them are NONE.
            if (itemBase.spiceMushrooms != ESpice_Mushrooms.NONE)
            {
              barData.UnlockSpiceMushrooms(itemBase.spiceMushrooms);
            }
            else if (itemBase.spiceRoots != ESpice_Roots.NONE)
            {
              barData.UnlockSpiceRoots(itemBase.spiceRoots);
            }
            else if (itemBase.spiceMonsters != ESpice_Monsters.NONE)
            {
              barData.UnlockSpiceMonsters(itemBase.spiceMonsters);
            }
            else if (itemBase.spiceBigPowder != ESpice_BigPowder.NONE)
            {
              barData.UnlockSpiceBigPowder(itemBase.spiceBigPowder);
            }
            else if (itemBase.spiceSmallPowder != ESpice_SmallPowder.NONE)
            {
              barData.UnlockSpiceSmallPowder(itemBase.spiceSmallPowder);
            }
            barData.money -= itemBase.currencyValue;
          }
        }
        break;

      case EShopItem.ESI_Burner:
        {
          if(!fromRestore)
          {
            barData.UnlockBurner(itemBase.burnerType);
            barData.money -= itemBase.currencyValue;
          }
        }
        break;

      case EShopItem.ESI_Money:
        {
          // Money packs add a fixed amount for each size and are credited during restores as well.
          switch (itemBase.money)
          {
            case EMoney.EM_Small:
              barData.money += 1000;
              break;

            case EMoney.EM_Medium:
              barData.money += 2500;
              break;

            case EMoney.EM_Big:
              barData.money += 5000;
              break;

            case EMoney.EM_Huge:
              barData.money += 10000;
              break;
          }
        }
        break;
      case EShopItem.ESI_Unlocker:
        {
          // The unlock level only rises, for example an unlockType with value 2 gives 3 and
          // replaces a current level of 2, while a current level of 3 or more is kept.
          int test = ((int)(itemBase.unlockType) + 1) ;

          if (test > CProfileManager.Instance().unlocked)
          {
            // UpdateView resets labelsRoot to zero, so the position is saved and put back to keep
            // the list where the player left it.
            Vector3 oldPos = labelsRoot.localPosition;

            CProfileManager.Instance().unlocked = test;
            this.UpdateView();
            labelsRoot.localPosition = oldPos;
          }
          break;
        }	
      default:
        {
          Debug.LogError("Unused shop item base");
          break;
        }
    }

    // A destroyed or unset label is false under Unity's object check, so only the kind of label
    // that started the purchase is refreshed.
    if (lastTryBuyLabel)
      this.UpdateView();

    if (lastTryStandardBuyLabel)
      lastTryStandardBuyLabel.SetShopItem(itemBase);

    // Trophies are checked after every purchase, not only after bottle or amulet purchases.
    if (barData.bottleSlot1 == EBootle.MONEY
      && barData.bottleSlot2 == EBootle.AUTO
      && barData.bottleSlot3 == EBootle.COLD)
      TrophyController.Instance().TrophyObtained(ETrophyType.ETT_ThreeBottles);

    if (barData.amuletSlot3 != EAmulet.NONE)
      TrophyController.Instance().TrophyObtained(ETrophyType.ETT_MagicAmulet);

    this.textMeshMoneyCounter.text = CProfileManager.Instance().CurrentProfile().barItemsData.money.ToString();

    // Saves the profile after every purchase.
    CProfileManager.Instance().Save();
  }
	
  /// <summary>
  /// Same effect as the item overload, but the item is found by matching its Android product ID in
  /// itemsToShow, so an ID outside the current category changes nothing.
  /// </summary>
  private void BuySuccessfull(string id)
  { 
    CBarItemsData barData = CProfileManager.Instance().CurrentProfile().barItemsData;
		
		CShopItemBase itemBase = null;
		// The loop does not break, so when several items share an ID the last match wins.
		for(int i = 0; i < itemsToShow.Count; i++)
		{
			if((itemsToShow[i]).inappIDAndroid == id)
			{
				itemBase = itemsToShow[i];	
			}
		}
		
		if(itemBase != null)
		{
			Debug.Log("BUY SUCCESSFULL STRING. ITEM IN BUY SUCCESSFULL: " + itemBase.inappIDAndroid + " TYPE: " + itemBase.shopItemType);

		    if (itemBase.shopItemType == EShopItem.ESI_Pet)
		    {
		      if (CProfileManager.Instance().CurrentProfile().barItemsData.currentPet == EPetType.NONE)
		      {
		        CProfileManager.Instance().CurrentProfile().barItemsData.currentPet =  itemBase.petType;
		      }
		    }
		
		    switch (itemBase.shopItemType)
		    {
		      case EShopItem.ESI_Amulet:
		        {
			          if(!fromRestore)
			          {
			                barData.UnlockAmulet(itemBase.amuletType);
			                barData.money -= itemBase.currencyValue;
			          }
		        }
		        break;
		
		      case EShopItem.ESI_Bottle:
		        {
			          if(!fromRestore)
			          {
			            barData.UnlockBottle(itemBase.bottleType);
			            barData.money -= itemBase.currencyValue;
			          }
		        }
		        break;
		
		      case EShopItem.ESI_Decoration:
		        {
			          if(!fromRestore)
			          {
			            barData.UnlockDecoration(itemBase.decorationType);
			            barData.money -= itemBase.currencyValue;
			          }
		        }
		        break;
		
		      case EShopItem.ESI_Helper:
		        {
			          if(!fromRestore)
			          {
			            barData.UnlockHelper(itemBase.helperType);
			            barData.money -= itemBase.currencyValue;
			          }
		        }
		        break;
		
		      case EShopItem.ESI_Pet:
		        {
		          	CProfileManager.Instance().UnlockPet(itemBase.petType);
		        }
		        break;
		
		      case EShopItem.ESI_Spice:
		        {
			          if(!fromRestore)
			          {
			            if (itemBase.spiceMushrooms != ESpice_Mushrooms.NONE)
			            {
			              barData.UnlockSpiceMushrooms(itemBase.spiceMushrooms);
			            }
			            else if (itemBase.spiceRoots != ESpice_Roots.NONE)
			            {
			              barData.UnlockSpiceRoots(itemBase.spiceRoots);
			            }
			            else if (itemBase.spiceMonsters != ESpice_Monsters.NONE)
			            {
			              barData.UnlockSpiceMonsters(itemBase.spiceMonsters);
			            }
			            else if (itemBase.spiceBigPowder != ESpice_BigPowder.NONE)
			            {
			              barData.UnlockSpiceBigPowder(itemBase.spiceBigPowder);
			            }
			            else if (itemBase.spiceSmallPowder != ESpice_SmallPowder.NONE)
			            {
			              barData.UnlockSpiceSmallPowder(itemBase.spiceSmallPowder);
			            }
			            barData.money -= itemBase.currencyValue;
			          }
		        }
		        break;
		
		      case EShopItem.ESI_Burner:
		        {
			          if(!fromRestore)
			          {
			            barData.UnlockBurner(itemBase.burnerType);
			            barData.money -= itemBase.currencyValue;
			          }
		        }
		        break;
		
		      case EShopItem.ESI_Money:
		        {
		          	switch (itemBase.money)
		          	{
			            case EMoney.EM_Small:
			              barData.money += 1000;
			              break;
			
			            case EMoney.EM_Medium:
			              barData.money += 2500;
			              break;
			
			            case EMoney.EM_Big:
			              barData.money += 5000;
			              break;
			
			            case EMoney.EM_Huge:
			              barData.money += 10000;
			              break;
		          	}
		        }
		        break;
		      case EShopItem.ESI_Unlocker:
		        {
		          	int test = ((int)(itemBase.unlockType) + 1) ;
		
			          if (test > CProfileManager.Instance().unlocked)
			          {
			            Vector3 oldPos = labelsRoot.localPosition;
						
			            CProfileManager.Instance().unlocked = test;
			            this.UpdateView();
			            labelsRoot.localPosition = oldPos;
			          }
		          break;
		        }	
		      default:
		        Debug.LogError("Unused shop item base");
		        break;
		    }
			
			Debug.Log("4");

		    if (lastTryBuyLabel)
		      this.UpdateView();
		
		    if (lastTryStandardBuyLabel)
		      lastTryStandardBuyLabel.SetShopItem(itemBase);
		
		    if (barData.bottleSlot1 == EBootle.MONEY && barData.bottleSlot2 == EBootle.AUTO && barData.bottleSlot3 == EBootle.COLD)
		      TrophyController.Instance().TrophyObtained(ETrophyType.ETT_ThreeBottles);
		
		    if (barData.amuletSlot3 != EAmulet.NONE)
		      TrophyController.Instance().TrophyObtained(ETrophyType.ETT_MagicAmulet);

		    this.textMeshMoneyCounter.text = CProfileManager.Instance().CurrentProfile().barItemsData.money.ToString();

		    CProfileManager.Instance().Save();
  		}
	}

  /// <summary>
  /// Waits two seconds and then applies itemToBuy through BuySuccessfull.
  /// </summary>
  IEnumerator CzekalnikZakupu()
  {
    yield return new WaitForSeconds (2.0f);
		BuySuccessfull (itemToBuy);
  }
	
	/// <summary>
	/// Stores whether billing is available for later real-money TryBuy calls.
	/// </summary>
	private void billingSupportedEvent( bool success )
	{
		Debug.Log( "1.1" + success);
		isPurchaseAvailable = success;
	}
	
	/// <summary>
	/// In restore mode the product ID is looked up in shopItemsForRealMoney and the first match is
	/// applied; otherwise the ID is not used and itemToBuy is applied when it is set.
	/// </summary>
	private void purchaseSucceededEvent( string id )
	{
		Debug.Log("2.1");
		Debug.Log("2.2");
		Debug.Log("ITEM ID: " + id);
		if(fromRestore)
		{
			Debug.Log("FROM RESTORE");
			for(int i = 0; i < shopItemsForRealMoney.Count; i++)
			{
				if(shopItemsForRealMoney[i].inappIDAndroid == id)
				{
					BuySuccessfull(shopItemsForRealMoney[i]);
					break;
				}
			}
		}	
		else if(itemToBuy != null)
			BuySuccessfull( itemToBuy );
		Debug.Log("2.3");
	}	
	/// <summary>
	/// These billing callbacks only log and change no shop state.
	/// </summary>
	private void purchaseSignatureVerifiedEvent( string signedData, string signature )
	{
		Debug.Log("3.1");
	}

	private void purchaseCancelledEvent( string err )
	{
		Debug.Log("4.1");
		Debug.Log("4.2");
	}

	private void purchaseRefundedEvent( string err )
	{
		Debug.Log("5.1");
	}

	private void purchaseFailedEvent( string err )
	{
		Debug.Log("6.1");
		Debug.Log("6.2");
	}

	/// <summary>
	/// Ends restore mode, forgets the pending item and rebuilds the view so restored unlocks
	/// appear; windowMessage must already exist, which holds when the restore began from
	/// OnButtonRestoreClicked.
	/// </summary>
	private void transactionsRestoredEvent()
	{
		Debug.Log("7.1");
		windowMessage.Hide();
		fromRestore = false;
		Debug.Log("FROM RESTORE: TRUE FALSE");
		itemToBuy = null;
		Debug.Log("7.2");
		UpdateView();
	}

	/// <summary>
	/// Shows the restore-failed state in the same window and leaves restore mode.
	/// </summary>
	private void transactionRestoreFailedEvent( string err )
	{
		Debug.Log("8.1");
		windowMessage.SetState(GUIWindowShopMessage.EState.ES_RestoreFailed);
		fromRestore = false;
		itemToBuy = null;
		Debug.Log("8.2");
	}
}
