/*
 * Runs one chapter of the potion-shop gameplay scene. It loads the chapter picked by the profile's
 * level and chapter indices, builds the shop interior from the profile's bar items, then each
 * frame spawns customers onto four desk slots and counts down the chapter timer. Once time is up
 * and every desk is empty, it grades the collected money against the chapter's two thresholds.
 * Start depends on Awake, which builds the oven list and resolves the chapter, and the desk list
 * must exist before the pet or the opening dialog receive it. Player pairings arrive through the
 * public On...Delegate methods, and static flags carry per-chapter trophy conditions.
 */
#pragma warning disable 168
#pragma warning disable 219

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that owns the chapter's timer, customer spawning, money total and end-of-chapter
/// flow; other scripts reach it through Instance().
/// </summary>
public class LevelController : MonoBehaviour
{
    /// <summary>
    /// Cached by Awake and filled lazily by Instance(), so callers that run before Awake still find
    /// the scene's controller.
    /// </summary>
    private static LevelController instance;

    /// <summary>
    /// One entry per level: the background texture name under Resources and that level's chapters,
    /// indexed by the profile's currentChapter.
    /// </summary>
    [Serializable]
    public class LevelData
    {
        public string backgroundImage;

        public List<Chapter> chapterList;
    }

    /// <summary>
    /// Tuning for a single chapter, read in Awake and Start through
    /// levels[currentLevel_Index].chapterList[currentChapter_Index].
    /// </summary>
    [Serializable]
    public class Chapter
    {
        /// <summary>
        /// Upper bound on customers being served at once; Start copies it into maximumCustomers,
        /// which TrySpawnCustomers checks.
        /// </summary>
        public int maxCustomersAtDesk;

        public int maxSpices;

        /// <summary>
        /// Money needed for an EXPERT result. CheckIfEnoughMoney compares with &gt;=, while
        /// OnMoneyTaken's cat announcement needs strictly more.
        /// </summary>
        public int limitLevelCompletition;

        /// <summary>
        /// Money needed for a MASTER result; only checked after the EXPERT threshold has been met.
        /// </summary>
        public int limitLevelGoldCompletition;

        /// <summary>
        /// Chapter length in seconds; becomes both timeRemaining and timeRemainingBase.
        /// </summary>
        public float timeLimit;

        /// <summary>
        /// Base delay between spawns. TrySpawnCustomers multiplies it by the number of customers
        /// already being served.
        /// </summary>
        public float timeToSpawnDuration = 5.0f;

        public bool isTutorial;

        /// <summary>
        /// Customer types this chapter draws from. If the list is empty, GetNewCharacterID falls
        /// back to a random enum value.
        /// </summary>
        public List<ECustomerType> chapterCustomers;
    }

    public delegate void OnCustomerEnterDelegate();

    public delegate void OnMoneyExpertLevelFinishedDelegate();

    public delegate void OnMoneyMasterLevelFinishedDelegate();

    public delegate void OnNotEnoughMoneyDelegate();

    [Serializable]
    public class Slots4
    {
        public Transform slot0;

        public Transform slot1;

        public Transform slot2;

        public Transform slot3;
    }


    [Serializable]
    public class Slots5
    {
        public Transform slot0;

        public Transform slot1;

        public Transform slot2;

        public Transform slot3;

        public Transform slot4;
    }

    [Serializable]
    public class Slots6
    {
        public Transform slot0;

        public Transform slot1;

        public Transform slot2;

        public Transform slot3;

        public Transform slot4;

        public Transform slot5;
    }

    /// <summary>
    /// Scene anchors the controller spawns bar prefabs under; each Transform's components, such as
    /// OwenSlotController or DeskSlotController, are fetched with GetComponent.
    /// </summary>
    [Serializable]
    public class LevelSlots
    {
        public Slots4 SlotsAmulets;

        public Slots4 SlotsDecorations;

        public Slots5 SlotsSpices;

        public Slots4 SlotsBottles;

        public Slots4 SlotsDesk;

        public Slots4 SlotsOwen;

        public Slots6 SlotsPotionBases;

        public Transform slotCat;

        public Transform slotPlayer;

        public Transform slotCustomer;

        public ButtonShared nullClicker;
    }



    #region VARIABLES

    /// <summary>
    /// Countdown for the finish-level jingle before the music restarts. It stays negative while
    /// idle and is set to 3.7 by OnLevelEnd.
    /// </summary>
    private float finishLevelSoundTimer = -1f;

    /// <summary>
    /// Set true by ChapterFinished and never cleared here, so it outlives the scene.
    /// </summary>
    public static bool chapterCurrentDone;

    private CGameData gameData;

    private CBarItemsData barData;

    /// <summary>
    /// Resolved once in Awake. GetMaxIngredients, however, re-reads the profile indices instead of
    /// using it.
    /// </summary>
    private LevelController.Chapter CurrentChapter;

    public int currentLevel_Index;

    public int currentChapter_Index;

    private GUIWindowMessageBox messageBoxRestart;

    /// <summary>
    /// Full chapter time, kept so the clock alert can fire at a quarter of it.
    /// </summary>
    private float timeRemainingBase = 10f;

    private float timeRemaining = 10f;

    /// <summary>
    /// Indexed first by level, then by chapter. An out-of-range profile index throws in Awake.
    /// </summary>
    public List<LevelController.LevelData> levels;

    public LevelController.LevelSlots levelSlots;

    private List<DeskSlotController> deskSlots;

    public FadeController doorClosed;

    public FadeController doorOpen;

    private bool bCloseDoor;

    public ParticleEmitter candle;

    public ParticleEmitter jossSticks;

    public TutorialController tutorial;

    public Transform petSlot;

    private PetHelperController pet;

    public Renderer backgroundPlane;

    private bool bCandleUsed;

    private bool bJossStickUsed;

    private bool bPedActive;

    /// <summary>
    /// Grade from the last CheckIfEnoughMoney call, passed to LevelFinished once the ending dialog
    /// finishes.
    /// </summary>
    private ELevelResult result = ELevelResult.FAIL;

    /// <summary>
    /// Set when an ending dialog should start; Update waits until the cat's money line has run out
    /// before starting it.
    /// </summary>
    private bool catWantSayEndSequence;

    public LevelController.OnCustomerEnterDelegate onCustomerEnter;

    public LevelController.OnMoneyExpertLevelFinishedDelegate onMoneyExprert;

    public LevelController.OnMoneyMasterLevelFinishedDelegate onMoneyMaster;

    public LevelController.OnNotEnoughMoneyDelegate onNotEnoughMoney;

    /// <summary>
    /// Once true, TrySpawnCustomers is no longer called, so no new customers arrive after time runs
    /// out.
    /// </summary>
    private bool bTimeLimitEnd;

    private bool bCatMoneyExpert;

    private bool bCatMoneyMaster;

    private bool bCanSpawnCustomers;

    private bool endGongPlayed;

    private AudioClip music;

    private bool bDialogRestartShown;

    private bool bWantDialogRestartShown;

    /// <summary>
    /// Guards OnLevelEnd so it runs only once, even though the timer branch keeps firing every
    /// frame while the bar is empty.
    /// </summary>
    private bool bEndSequence;

    /// <summary>
    /// Seconds to wait before showing the restart dialog, so the cat's not-enough-money line can
    /// play first.
    /// </summary>
    private float delayShowRestartDialog;

    /// <summary>
    /// Money earned this chapter. It is added to barData.money only on a passing result.
    /// </summary>
    private int collectedMoney;

    [NonSerialized] public bool bTutorial;

    /// <summary>
    /// Countdown to the next spawn attempt. The tiny start value lets the first customer in the
    /// tutorial path appear almost at once.
    /// </summary>
    public float timeToSpawnNew = 0.01f;

    private float timeToSpawnDuration = 5f;

    /// <summary>
    /// Time until the shop door closes again after DoorOpen; it stays negative while no close is
    /// pending.
    /// </summary>
    private float closeTimer = -1f;

    /// <summary>
    /// Makes the closing clock sound and the closed banner happen only once after time runs out.
    /// </summary>
    private bool bCloseSign;

    /// <summary>
    /// Limits the tutorial to a single spawned customer; EndTutorial(true) also sets it so a
    /// skipped tutorial spawns none through that path.
    /// </summary>
    private bool bFirstCustomer;

    private float catTalkingAboutMoneyDuration = 3f;

    /// <summary>
    /// Remaining time of the cat's money comment. While it is still counting down, Update holds
    /// back the ending dialog.
    /// </summary>
    private float catTalkingAboutMoney = -1f;

    private bool bLevelTimerStart;

    private int nCustomers;

    /// <summary>
    /// Replaced in Start by the chapter's maxCustomersAtDesk.
    /// </summary>
    private int maximumCustomers = 2;

    /// <summary>
    /// The four bottle slots that RefreshBotttles keeps topped up.
    /// </summary>
    private List<BottleSlotController> bottleList;

    /// <summary>
    /// Built in Awake rather than Start because PetActive, called from Start, hands this list to
    /// the pet.
    /// </summary>
    private List<OwenSlotController> owensList;

    public FadeController fader;

    private bool isPaused;

    private Material[] materialsInScene;

    public ButtonShared buttonMenu;

    private GUIWindowInGameMenu windowOptions;

    /// <summary>
    /// Static trophy flags survive scene reloads, so Start resets them at the beginning of every
    /// chapter.
    /// </summary>
    public static bool anyoneAngry;

    public static bool sinkUsed;

    public static bool phoenixHappy = true;

    /// <summary>
    /// Set only when the player hands a potion to a customer; deliveries made by the pet do not set
    /// it.
    /// </summary>
    public static bool customerHandled;

    public static bool anyoneWantPhoenix;

    private bool selfboiledUsed;

    /// <summary>
    /// Counts money pickups made in a row. Every other successful player action resets it to zero,
    /// and the Collect3Tips trophy is awarded when it reaches exactly three.
    /// </summary>
    private int collectTipOneByOne;

    #endregion



    public static LevelController Instance()
    {
        // Unity's overloaded bool check on the object, so a destroyed controller also counts as
        // missing and triggers a fresh search.
        if (instance)
        {
            return instance;
        }
        return instance = UnityEngine.Object.FindObjectOfType(typeof(LevelController)) as LevelController;
    }


    void Awake()
    {
        // The first chapter of a level counts as the start of a new trophy episode.
        if (CProfileManager.Instance().CurrentProfile().currentChapter == 0)
        {
            TrophyController.Instance().NewEpisode();
        }

        // Candle and joss sticks start hidden; Start turns them back on only if the profile owns
        // them.
        this.candle.transform.parent.gameObject.SetActiveRecursively(false);
        this.jossSticks.gameObject.SetActiveRecursively(false);
        this.deskSlots = new List<DeskSlotController>();
        this.currentLevel_Index = CProfileManager.Instance().CurrentProfile().currentLevel;
        this.currentChapter_Index = CProfileManager.Instance().CurrentProfile().currentChapter;
        // Assigned before any other script's Start can call Instance(), so lookups do not need
        // FindObjectOfType.
        instance = this;
        this.CurrentChapter = this.levels[currentLevel_Index].chapterList[currentChapter_Index];
        bTutorial = this.CurrentChapter.isTutorial;

        // Applies resolution-specific camera size and UI offsets. The offsets are added, so
        // running Awake twice would shift the UI twice.
        Camera.main.orthographicSize = ResolutionManager.Instance().ortho;
        InfoPanelController.Instance().transform.parent.localPosition += ResolutionManager.Instance().level_infoPanelOffset;
        InfoPanelController.Instance().transform.Find("Open_Close").localPosition += ResolutionManager.Instance().level_infoOpenCloseOffset;
        buttonMenu.transform.localPosition += ResolutionManager.Instance().level_menuButtonOffset;
        buttonMenu.transform.localScale = ResolutionManager.Instance().gameplay_buttonsScale;
        Camera.mainCamera.transform.localPosition += ResolutionManager.Instance().level_cameraOffset;

        // The four oven slots in fixed order 0 to 3. The pet and RefreshBotttles rely on this
        // list.
        owensList = new List<OwenSlotController>();
        owensList.Add(levelSlots.SlotsOwen.slot0.GetComponent<OwenSlotController>());
        owensList.Add(levelSlots.SlotsOwen.slot1.GetComponent<OwenSlotController>());
        owensList.Add(levelSlots.SlotsOwen.slot2.GetComponent<OwenSlotController>());
        owensList.Add(levelSlots.SlotsOwen.slot3.GetComponent<OwenSlotController>());
    }


    void Start()
    {
        // Resets the static per-chapter trophy flags, which otherwise keep values from the
        // previous scene.
        anyoneAngry = false;
        sinkUsed = false;
        customerHandled = false;
        phoenixHappy = true;
        anyoneWantPhoenix = false;
        // barData must be fetched before SetShopInterior, UseJossStick, UseCandle and
        // UnlockPotionBase read it.
        this.GetGameData();
        this.GetBarData();

        // On extended-background resolutions it first tries the "_long" texture variant and
        // stretches the plane horizontally only if that texture loaded.
        if (ResolutionManager.Instance().level_extendedBackground)
        {
            this.backgroundPlane.material.mainTexture = Resources.Load(this.levels[this.currentLevel_Index].backgroundImage + "_long") as Texture2D;
            if (this.backgroundPlane.material.mainTexture != null)
            {
                this.backgroundPlane.transform.localScale = new Vector3(1.2929688f, 1, 1);
            }
        }
        // Falls back to the normal texture when extended backgrounds are off or the "_long"
        // variant was not found.
        if (!ResolutionManager.Instance().level_extendedBackground || this.backgroundPlane.material.mainTexture == null)
        {
            this.backgroundPlane.material.mainTexture = Resources.Load(this.levels[this.currentLevel_Index].backgroundImage) as Texture2D;
        }

        // The shop interior must be built before InitDeskControllers and the pet, since both rely
        // on the slot objects and bar data being in place.
        this.SetShopInterior(levelSlots);
        this.InitDeskControllers();
        // Also reset in EndTutorial, so time spent in the tutorial does not count against the
        // chapter.
        this.timeRemainingBase = timeRemaining = this.levels[currentLevel_Index].chapterList[currentChapter_Index].timeLimit;
        InfoPanelController.Instance().SetMoneyValues(this.CurrentChapter.limitLevelCompletition, this.CurrentChapter.limitLevelGoldCompletition);
        bottleList = new List<BottleSlotController>();
        bottleList.Add(levelSlots.SlotsBottles.slot0.GetComponent<BottleSlotController>());
        bottleList.Add(levelSlots.SlotsBottles.slot1.GetComponent<BottleSlotController>());
        bottleList.Add(levelSlots.SlotsBottles.slot2.GetComponent<BottleSlotController>());
        bottleList.Add(levelSlots.SlotsBottles.slot3.GetComponent<BottleSlotController>());
        // The door starts closed; DoorOpen flips it whenever a customer arrives or leaves angrily.
        this.doorOpen.InstantHide();
        this.doorClosed.InstantShow();

        if (this.barData.bJossSticks)
        {
            this.UseJossStick();
        }

        if (this.barData.bCandles)
        {
            this.UseCandle();
        }

        // The pet needs deskSlots, which InitDeskControllers has just filled, and owensList from
        // Awake.
        if (CProfileManager.Instance().CurrentProfile().barItemsData.currentPet != EPetType.NONE)
        {
            this.PetActive();
        }

        // Both branches enter cutscene mode first. The tutorial or the opening dialog later ends
        // it through EndTutorial or DialogBeginingFinish.
        if (this.bTutorial)
        {
            AreaButtonsController.Instance().SetCutsceneMode();
            this.tutorial.StartTutorial();
        }
        else
        {
            tutorial.DestroyTutorial();
            AreaButtonsController.Instance().SetCutsceneMode();
            // With an opening dialog, spawning and the timer start only when the dialog raises
            // onDialogBeginingFinish. Without one, they start right away.
            if (DialogManager.Instance().IsDialogBegining())
            {
                DialogManager.Instance().onDialogBeginingFinish += this.DialogBeginingFinish;
                DialogManager.Instance().StartDialogBegining(this.deskSlots);
            }
            else
            {
                DialogBeginingFinish();
            }
        }

        this.buttonMenu.OnButtonClicked += this.OnMenuClicked;
        this.buttonMenu.SetButtonTitle(LocKit.Get("GUI_TEXT_BUTTON_LABEL_MENU"));
        this.maximumCustomers = this.levels[currentLevel_Index].chapterList[currentChapter_Index].maxCustomersAtDesk;
        this.timeToSpawnDuration = this.levels[currentLevel_Index].chapterList[currentChapter_Index].timeToSpawnDuration;
        // Each door holds one child per level; only the child whose index equals the current level
        // stays active.
        for (int i = 0; i < doorOpen.transform.GetChildCount(); i++)
        {
            doorOpen.transform.GetChild(i).gameObject.SetActiveRecursively(i == currentLevel_Index);
        }
        for (int i = 0; i < doorClosed.transform.GetChildCount(); i++)
        {
            doorClosed.transform.GetChild(i).gameObject.SetActiveRecursively(i == currentLevel_Index);
        }
        // Music clip name is built from the one-based level number, so level index 0 loads
        // "Audio/Music/Episode01".
        music = Resources.Load("Audio/Music/Episode0" + (currentLevel_Index + 1)) as AudioClip;
        SoundManager.Instance().PlayMusic(music);

        Loading.SafeHide();
    }


    private void OnLevelEnd()
    {
        // Set first so Update's timer branch does not call OnLevelEnd again while the ending plays
        // out.
        bEndSequence = true;
        // CheckIfEnoughMoney also stores the grade in result, which the ending paths pass on to
        // LevelFinished.
        if (this.CheckIfEnoughMoney())
        {
            // With an ending dialog, the music stops and the finish jingle plays. Update restarts
            // the music after 3.7 s and starts the dialog once the cat has stopped talking;
            // DialogEndingFinish then grades the chapter.
            if (DialogManager.Instance().IsDialogEnding())
            {
                DialogManager.Instance().onDialogEngingFinish += this.DialogEndingFinish;
                catWantSayEndSequence = true;
                SoundManager.Instance().StopLoopSound(music, true);
                SoundListManager.PlaySound(ESoundType.EST_FinishLevel, 1f);
                finishLevelSoundTimer = 3.7f;
            }
            else
            {
                LevelFinished(this.result);
            }
        }
        else
        {
            if (onNotEnoughMoney != null)
            {
                onNotEnoughMoney();
            }
            // The restart dialog is delayed by the cat's money-talk duration so it appears after
            // the onNotEnoughMoney reaction.
            bWantDialogRestartShown = true;
            delayShowRestartDialog = catTalkingAboutMoneyDuration;
        }
    }


    private void OnDialogRestartClicked(GUIWindowMessageBox messageBox, EGUIWindowMessageBoxResult result)
    {
        // OK reloads the current scene to retry the chapter; every other button, including cancel,
        // returns to the main menu.
        switch (result)
        {
            case EGUIWindowMessageBoxResult.EGWMBR_Ok:
                {
                    Loading.SafeLoad(Application.loadedLevelName);
                    break;
                }
            default:
                {
                    Loading.SafeLoad("01_MainMenu");
                    break;
                }
        }
    }

    /// <summary>
    /// Entry point for grading. FAIL and CANCEL change nothing and load no scene; EXPERT and MASTER
    /// bank the money, check coin trophies and advance through ChapterFinished.
    /// </summary>
    public void LevelFinished(ELevelResult res)
    {
        print("end result :" + res);
        if (res == ELevelResult.EXPERT)
        { 
            TrophyController.Instance().EndedChapterWithExpert(); 
        }

        switch (res)
        {
            case ELevelResult.CANCEL:
            case ELevelResult.FAIL:
                break;
            case ELevelResult.MASTER:
            case ELevelResult.EXPERT:
                // Money is added to the profile's bar data before the trophy checks, so both coin
                // trophies look at the new total.
                this.barData.money += this.collectedMoney;
                if (this.barData.money >= 3000)
                {
                    TrophyController.Instance().TrophyObtained(ETrophyType.ETT_Coins);
                }
                if (this.barData.money >= 5000)
                {
                    TrophyController.Instance().TrophyObtained(ETrophyType.ETT_SuperCoins);
                }

                this.ChapterFinished(res);
                break;
        }
    }


    /// <summary>
    /// Advances the profile and loads the next scene. The first increment means finishing chapter 8
    /// gives 9, which wraps to chapter 0 of the next level, so each level has chapters 0 to 8.
    /// </summary>
    private void ChapterFinished(ELevelResult res)
    {
        CProfileManager.Instance().CurrentProfile().currentChapter++;
        chapterCurrentDone = true;

        // Checked before the level can be incremented below, so it refers to the level just
        // played.
        if (CProfileManager.Instance().CurrentProfile().currentLevel == 4)
        {
            TrophyController.Instance().TrophyCustomer(anyoneAngry);
        }

        // LevelFinished only calls this with EXPERT or MASTER, so this block always runs from that
        // path.
        if (res != ELevelResult.FAIL && res != ELevelResult.CANCEL)
        {
            if (!sinkUsed)
            { TrophyController.Instance().SinkNotUsed(); }

            if (!customerHandled)
            { TrophyController.Instance().TrophyObtained(ETrophyType.ETT_Secret); }

            TrophyController.Instance().PhoenixObtain(anyoneWantPhoenix, phoenixHappy);

            if (selfboiledUsed)
            { TrophyController.Instance().SelfboiledUsed(); }
        }

        // Example: finishing chapter 8 of level 2 makes the chapter 9, resets it to 0 and moves to
        // level 3. The trophy checks then use the new level number.
        if (CProfileManager.Instance().CurrentProfile().currentChapter > 8)
        {
            CProfileManager.Instance().CurrentProfile().currentChapter = 0;
            CProfileManager.Instance().CurrentProfile().currentLevel++;
            if (CProfileManager.Instance().CurrentProfile().currentLevel > 5 && res == ELevelResult.EXPERT)
            {
                TrophyController.Instance().TrophyObtained(ETrophyType.ETT_ExpretLevel);
            }
            if (CProfileManager.Instance().CurrentProfile().currentLevel >= 3 && res == ELevelResult.MASTER)
            {
                TrophyController.Instance().TrophyObtained(ETrophyType.ETT_ProExpertLevel);
            }
        }

        // Progress is saved before the scene load so the advanced chapter and level persist.
        CProfileManager.Instance().Save();

        // Reached after finishing chapter 7, which leaves currentChapter at 8, the last chapter of
        // the level.
        if (CProfileManager.Instance().CurrentProfile().currentChapter == 8)
        {
            TrophyController.Instance().EndEpisode();
        }

        // After chapter 7 of level 4, the minigame scene loads instead of the map.
        if (CProfileManager.Instance().CurrentProfile().currentLevel == 4 && CProfileManager.Instance().CurrentProfile().currentChapter == 8)
        {
            Loading.SafeLoad("05_minigame_hob");
        }
        else
        {
            Loading.SafeLoad("02_Map");
        }
    }


    /// <summary>
    /// Grades the money and stores it in result. Example with thresholds 100 and 200: 99 gives FAIL
    /// and false, 150 gives EXPERT, 200 gives MASTER, and both of the latter return true.
    /// </summary>
    private bool CheckIfEnoughMoney()
    {
        print(collectedMoney + "  " + CurrentChapter.limitLevelCompletition);
        if (collectedMoney >= this.CurrentChapter.limitLevelCompletition)
        {
            this.result = ELevelResult.EXPERT;
            if (this.collectedMoney >= this.CurrentChapter.limitLevelGoldCompletition)
            {
                this.result = ELevelResult.MASTER;
            }

            return true;
        }

        this.result = ELevelResult.FAIL;
        return false;
    }


    /// <summary>
    /// Called when the opening dialog ends, or directly from Start. It hands control back to the
    /// player and to the customers seated during the cutscene.
    /// </summary>
    private void DialogBeginingFinish() 
    {
        AreaButtonsController.Instance().EndCutsceneMode();
        CatController.Instance().EndCutScene();

        int counter = 0;
        for (int i = 0; i < deskSlots.Count; i++)
        {
            if (deskSlots[i].state != EDeskState.EMPTY)
            {
                deskSlots[i].EndCutScene();
                counter++;
            }
        }
        // Delays the first new spawn by one spawn duration per customer already seated. For
        // example, two seated customers with a 5 s duration wait 10 s.
        this.timeToSpawnNew = counter * this.timeToSpawnDuration;
        this.StartSpawn();
        this.StartTimer();
    }

    /// <summary>
    /// Runs after the ending dialog; the grade was already stored in result by OnLevelEnd.
    /// </summary>
    private void DialogEndingFinish() 
    {
        AreaButtonsController.Instance().EndCutsceneMode();
        LevelFinished(result);
    }


    public void CompleteTutorial()
    {
        this.bTutorial = false;
    }


    /// <summary>
    /// Fills deskSlots in fixed order 0 to 3, so desk indices passed to SpawnNewCharacter and the
    /// pairing delegates match these slots. Only desk 0 receives the tutorial flag.
    /// </summary>
    private void InitDeskControllers()
    {
        DeskSlotController deskSlotController = this.levelSlots.SlotsDesk.slot0.gameObject.GetComponent<DeskSlotController>();
        this.deskSlots.Add(deskSlotController);
        deskSlotController.SetTutorial(this.bTutorial);
        deskSlotController = this.levelSlots.SlotsDesk.slot1.gameObject.GetComponent<DeskSlotController>();
        this.deskSlots.Add(deskSlotController);
        deskSlotController = this.levelSlots.SlotsDesk.slot2.gameObject.GetComponent<DeskSlotController>();
        this.deskSlots.Add(deskSlotController);
        deskSlotController = this.levelSlots.SlotsDesk.slot3.gameObject.GetComponent<DeskSlotController>();
        this.deskSlots.Add(deskSlotController);
    }


    /// <summary>
    /// Picks the customer type for a new arrival. The tutorial always uses ADVENTURER; otherwise a
    /// type is drawn from the chapter's list.
    /// </summary>
    public ECustomerType GetNewCharacterID()
    {
        ECustomerType eCustomerType = ECustomerType.NONE;
        if (bTutorial)
        {
            eCustomerType = ECustomerType.ADVENTURER;
        }
        else
        {
            List<ECustomerType> possibleCustomers = this.levels[currentLevel_Index].chapterList[currentChapter_Index].chapterCustomers;
            if (possibleCustomers.Count == 0)
            {
                // With no list configured, the int from 0 to 13 is cast directly to the enum.
                eCustomerType = (ECustomerType)UnityEngine.Random.Range(0, 14);
                Debug.LogWarning("Uwaga nie ustawiono domyslnych klientow");
            }
            else
            {
                // Rerolls until the drawn type is not held by any occupied desk. A type listed
                // twice is simply drawn more often.
                int i = UnityEngine.Random.Range(0, possibleCustomers.Count);
                while (!IsThatNewIdUnique(possibleCustomers[i]))
                {
                    i = UnityEngine.Random.Range(0, possibleCustomers.Count);
                }
                eCustomerType = possibleCustomers[i];
            }
        }
        return eCustomerType;
    }


    /// <summary>
    /// Desks in the EMPTY state are ignored even if they still hold an older character_id.
    /// </summary>
    private bool IsThatNewIdUnique(ECustomerType type)
    {
        for (int i = 0; i < this.deskSlots.Count; i++)
        {
            if (this.deskSlots[i].state != EDeskState.EMPTY && this.deskSlots[i].character_id == type)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Only a successful spawn opens the door, which then closes itself through closeTimer.
    /// </summary>
    public bool SpawnNewCharacter(int deskSlot)
    {
        bool success = deskSlots[deskSlot].SpawnNewCustomer();
        if (success)
        {
            DoorOpen();
        }
        return success;
    }


    /// <summary>
    /// Reads the profile's indices directly rather than CurrentChapter; both match unless the
    /// profile changes mid-chapter.
    /// </summary>
    public int GetMaxIngredients()
    {
        return this.levels[CProfileManager.Instance().CurrentProfile().currentLevel].chapterList[CProfileManager.Instance().CurrentProfile().currentChapter].maxSpices;
    }


    private void GetGameData()
    {
        this.gameData = CGameData.Instance();
    }


    private void GetBarData()
    {
        this.barData = CProfileManager.Instance().CurrentProfile().barItemsData;
    }

    /// <summary>
    /// Only slots 2 to 5 can be unlocked. Any other value leaves spawnedBase null and skips the
    /// animation and refresh.
    /// </summary>
    public void UnlockPotionBase(int slot)
    {
        // Sets the profile's base for that slot and spawns its prefab right away, so an unlock
        // during play shows without rebuilding the whole interior.
        Transform spawnedBase = null;
        switch (slot)
        {
            case 2:
                barData.baseSlot2 = EPotionBase.BLUE;
                spawnedBase = SetPotionbaseSlot(barData.baseSlot2, levelSlots.SlotsPotionBases.slot2);
                break;
            case 3:
                barData.baseSlot3 = EPotionBase.GREEN;
                spawnedBase = SetPotionbaseSlot(barData.baseSlot3, levelSlots.SlotsPotionBases.slot3);
                break;
            case 4:
                barData.baseSlot4 = EPotionBase.WHITE;
                spawnedBase = SetPotionbaseSlot(barData.baseSlot4, levelSlots.SlotsPotionBases.slot4);
                break;
            case 5:
                barData.baseSlot5 = EPotionBase.YELLOW;
                spawnedBase = SetPotionbaseSlot(barData.baseSlot5, levelSlots.SlotsPotionBases.slot5);
                break;
        }
        if (spawnedBase != null)
        {
            // Plays the animation on the slot parent, then refreshes the base area's virtual
            // buttons so the new base can be used.
            spawnedBase.parent.animation.Play();
            AreaButtonsController.Instance().AreaBase.RefreshVirtualButtons();
        }
    }


    /// <summary>
    /// Rebuilds every shop slot from barData. Each setter clears the slot first, so calling this
    /// again replaces rather than stacks the prefabs.
    /// </summary>
    public void SetShopInterior(LevelController.LevelSlots slots)
    {
        this.SetAmuletSlot(this.barData.amuletSlot0, slots.SlotsAmulets.slot0);
        this.SetAmuletSlot(this.barData.amuletSlot1, slots.SlotsAmulets.slot1);
        this.SetAmuletSlot(this.barData.amuletSlot2, slots.SlotsAmulets.slot2);
        this.SetAmuletSlot(this.barData.amuletSlot3, slots.SlotsAmulets.slot3);
        this.SetDecorationSlot(this.barData.decorationSlot0, slots.SlotsDecorations.slot0);
        this.SetDecorationSlot(this.barData.decorationSlot1, slots.SlotsDecorations.slot1);
        this.SetDecorationSlot(this.barData.decorationSlot2, slots.SlotsDecorations.slot2);
        this.SetDecorationSlot(this.barData.decorationSlot3, slots.SlotsDecorations.slot3);
        int currentLevel = CProfileManager.Instance().CurrentProfile().currentLevel;
        int currentChapter = CProfileManager.Instance().CurrentProfile().currentChapter;
        // The first two bases are always available; the rest unlock by progress and overwrite
        // whatever barData held.
        this.barData.baseSlot0 = EPotionBase.RED;
        this.barData.baseSlot1 = EPotionBase.VIOLET;
        // Base slot k, for k from 2 to 5, unlocks once the level exceeds k-2, or in level k-2 from
        // chapter 5 on. Example: level 1, chapter 5 gives blue (level above 0) and green (level 1,
        // chapter above 4), while white and yellow stay locked.
        if ((currentChapter > 4 && currentLevel == 0) || currentLevel > 0)
        {
            this.barData.baseSlot2 = EPotionBase.BLUE;
        }
        else
        {
            this.barData.baseSlot2 = EPotionBase.LOCKED;
        }
        if ((currentChapter > 4 && currentLevel == 1) || currentLevel > 1)
        {
            this.barData.baseSlot3 = EPotionBase.GREEN;
        }
        else
        {
            this.barData.baseSlot3 = EPotionBase.LOCKED;
        }
        if ((currentChapter > 4 && currentLevel == 2) || currentLevel > 2)
        {
            this.barData.baseSlot4 = EPotionBase.WHITE;
        }
        else
        {
            this.barData.baseSlot4 = EPotionBase.LOCKED;
        }
        if ((currentChapter > 4 && currentLevel == 3) || currentLevel > 3)
        {
            this.barData.baseSlot5 = EPotionBase.YELLOW;
        }
        else
        {
            this.barData.baseSlot5 = EPotionBase.LOCKED;
        }
        this.SetPotionbaseSlot(this.barData.baseSlot0, slots.SlotsPotionBases.slot0);
        this.SetPotionbaseSlot(this.barData.baseSlot1, slots.SlotsPotionBases.slot1);
        this.SetPotionbaseSlot(this.barData.baseSlot2, slots.SlotsPotionBases.slot2);
        this.SetPotionbaseSlot(this.barData.baseSlot3, slots.SlotsPotionBases.slot3);
        this.SetPotionbaseSlot(this.barData.baseSlot4, slots.SlotsPotionBases.slot4);
        this.SetPotionbaseSlot(this.barData.baseSlot5, slots.SlotsPotionBases.slot5);
        this.SetSpieceMushrooms(this.barData.spiceSlot_Mu, slots.SlotsSpices.slot0);
        this.SetSpieceRoot(this.barData.spiceSlot_Ro, slots.SlotsSpices.slot1);
        this.SetSpieceMonster(this.barData.spiceSlot_Mo, slots.SlotsSpices.slot2);
        this.SetSpieceBPowder(this.barData.spiceSlot_BP, slots.SlotsSpices.slot3);
        this.SetSpieceSPowder(this.barData.spiceSlot_SP, slots.SlotsSpices.slot4);
        this.SetOwenSlot(this.barData.OwenSlot0, slots.SlotsOwen.slot0);
        this.SetOwenSlot(this.barData.OwenSlot1, slots.SlotsOwen.slot1);
        this.SetOwenSlot(this.barData.OwenSlot2, slots.SlotsOwen.slot2);
        this.SetOwenSlot(this.barData.OwenSlot3, slots.SlotsOwen.slot3);
    }

    /// <summary>
    /// An owned oven starts empty; an unowned one is locked.
    /// </summary>
    public void SetOwenSlot(bool unlocked, Transform slot)
    {
        slot.GetComponent<OwenSlotController>().SetOwenState((unlocked ? EOwenState.EMPTY : EOwenState.LOCKED));
    }


    /// <summary>
    /// Each Set...Slot method clears the slot and, unless the type is the enum's empty value,
    /// spawns the prefab named in CGameData for that type.
    /// </summary>
    public void SetAmuletSlot(EAmulet type, Transform slot)
    {
        this.CleanSlot(slot);
        if (type != EAmulet.NONE)
        {
            string prefab = this.gameData.GetAmulet(type).prefab;
            this.SpawnPrefab(prefab, slot);
        }
    }


    public void SetDecorationSlot(EDecoration type, Transform slot)
    {
        this.CleanSlot(slot);
        if (type != EDecoration.NONE)
        {
            string prefab = this.gameData.GetDecoration(type).prefab;
            this.SpawnPrefab(prefab, slot);
        }
    }


    /// <summary>
    /// Returns the spawned base so UnlockPotionBase can animate it. A locked slot returns null
    /// after being cleared.
    /// </summary>
    public Transform SetPotionbaseSlot(EPotionBase type, Transform slot)
    {
        this.CleanSlot(slot);
        if (type != EPotionBase.LOCKED)
        {
            string prefab = this.gameData.GetPotionBase(type).prefab;
            return this.SpawnPrefab(prefab, slot);
        }

        return null;
    }


    public void SetSpieceMonster(ESpice_Monsters type, Transform slot)
    {
        this.CleanSlot(slot);
        if (type != ESpice_Monsters.NONE)
        {
            string prefab = this.gameData.GetMonster(type).prefab;
            this.SpawnPrefab(prefab, slot);
        }
    }


    public void SetSpieceMushrooms(ESpice_Mushrooms type, Transform slot)
    {
        this.CleanSlot(slot);
        if (type != ESpice_Mushrooms.NONE)
        {
            string prefab = this.gameData.GetMushroom(type).prefab;
            this.SpawnPrefab(prefab, slot);
        }
    }


    public void SetSpieceRoot(ESpice_Roots type, Transform slot)
    {
        this.CleanSlot(slot);
        if (type != ESpice_Roots.NONE)
        {
            string prefab = this.gameData.GetRoots(type).prefab;
            this.SpawnPrefab(prefab, slot);
        }
    }


    public void SetSpieceSPowder(ESpice_SmallPowder type, Transform slot)
    {
        this.CleanSlot(slot);
        if (type != ESpice_SmallPowder.NONE)
        {
            string prefab = this.gameData.GetSmallPowder(type).prefab;
            this.SpawnPrefab(prefab, slot);
        }
    }

    public void SetSpieceBPowder(ESpice_BigPowder type, Transform slot)
    {
        this.CleanSlot(slot);
        if (type != ESpice_BigPowder.NONE)
        {
            string prefab = this.gameData.GetBigPowder(type).prefab;
            this.SpawnPrefab(prefab, slot);
        }
    }


    /// <summary>
    /// Loads the named prefab from Resources under "Prefabs/_BarPrefabs/", parents it to the slot
    /// and centres it on the slot.
    /// </summary>
    private Transform SpawnPrefab(string prefab, Transform slot)
    {
        Transform spawned = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/_BarPrefabs/" + prefab, typeof(Transform))) as Transform;
        spawned.parent = slot;
        spawned.transform.localPosition = Vector3.zero;
        return spawned;
    }


    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children stay in place while the loop
    /// runs and every index stays valid.
    /// </summary>
    private void CleanSlot(Transform slot)
    {
        if (slot.GetChildCount() > 0)
        {
            for (int i = 0; i < slot.childCount; i++)
            {
                UnityEngine.Object.Destroy(slot.GetChild(i).gameObject);
            }
        }
    }


    /// <summary>
    /// A slot counts as occupied when it has any child Transform.
    /// </summary>
    private bool CheckIfSlotEmpty(Transform slot)
    {
        if (slot.GetChildCount() > 0)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Shows the candle's parent object and starts emission; the flag is exposed through
    /// GetCandleState and IsCandleUsed.
    /// </summary>
    private void UseCandle()
    {
        this.candle.transform.parent.gameObject.SetActiveRecursively(true);
        this.candle.emit = true;
        this.bCandleUsed = true;
    }


    private void UseJossStick()
    {
        this.jossSticks.gameObject.SetActiveRecursively(true);
        this.jossSticks.emit = true;
        this.bJossStickUsed = true;
    }


    private void PetActive()
    {
        this.bPedActive = true;
        // Instantiates the owned pet's prefab at the pet slot, then parents it there and zeroes
        // its local position.
        GameObject petObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/_BarPrefabs/" + this.gameData.GetPet(CProfileManager.Instance().CurrentProfile().barItemsData.currentPet).prefab), this.petSlot.position, Quaternion.identity) as GameObject;
        this.pet = petObject.GetComponent<PetHelperController>();
        this.pet.transform.parent = this.petSlot;
        this.pet.transform.localPosition = Vector3.zero;
        // The pet reports each oven-to-desk match through OnPetFindPotionPair, which performs the
        // hand-over.
        pet.onFindPotionPair += this.OnPetFindPotionPair;
        this.pet.SetOwenList(owensList);
        this.pet.SetDeskList(deskSlots);
        this.pet.StartHelping();
        this.bPedActive = true;
    }


    public bool GetJossStickState()
    {
        return this.bJossStickUsed;
    }


    public bool GetCandleState()
    {
        return this.bCandleUsed;
    }


    /// <summary>
    /// Only enables spawning; the actual spawn attempts happen in Update through TrySpawnCustomers.
    /// </summary>
    public void StartSpawn()
    {
        this.bCanSpawnCustomers = true;
    }


    /// <summary>
    /// Also restarts the info-panel timer at the chapter's full limit and opens the banner.
    /// PauseTimer and ResumeTimer only toggle the local countdown.
    /// </summary>
    public void StartTimer()
    {
        this.bLevelTimerStart = true;
        InfoPanelController.Instance().TimerStart(CurrentChapter.timeLimit);
        InfoPanelController.Instance().SetBanerOpen();
    }


    public void PauseTimer()
    {
        this.bLevelTimerStart = false;
    }


    public void ResumeTimer()
    {
        this.bLevelTimerStart = true;
    }


    private void Update()
    {
        // Keyboard shortcuts that edit profile progress, reload the scene, save, or force the
        // timer to end with a set money total.
        if (Input.GetKeyUp(KeyCode.A))
        {
            CProfileManager.Instance().CurrentProfile().currentLevel++;
            if (CProfileManager.Instance().CurrentProfile().currentLevel >= 5)
            {
                CProfileManager.Instance().CurrentProfile().currentLevel = 0;
            }
        }
        if (Input.GetKeyUp(KeyCode.Q))
        {
            CProfileManager.Instance().CurrentProfile().currentChapter++;
            // Chapter 3 is skipped by this shortcut, and the chapter wraps to 0 at 8.
            if (CProfileManager.Instance().CurrentProfile().currentChapter == 3)
            {
                CProfileManager.Instance().CurrentProfile().currentChapter++;
            }
            if (CProfileManager.Instance().CurrentProfile().currentChapter >= 8)
            {
                CProfileManager.Instance().CurrentProfile().currentChapter = 0;
            }
        }
        if (Input.GetKeyUp(KeyCode.Z))
        {
            Loading.SafeLoad(Application.loadedLevel);
        }
        if (Input.GetKeyUp(KeyCode.X))
        {
            CProfileManager.Instance().Save();
        }

        if (Input.GetKeyUp(KeyCode.P))
        {
            timeRemaining = -1;
            bLevelTimerStart = true;
        }
        if (Input.GetKeyUp(KeyCode.O))
        {
            timeRemaining = -1;
            collectedMoney = 1000;
            bLevelTimerStart = true;
            for (int i = 0; i < this.deskSlots.Count; i++)
            {
                this.deskSlots[i].DebugInstantClear();
            }
        }
        if (Input.GetKeyUp(KeyCode.I))
        {
            timeRemaining = -1;
            collectedMoney = -1000;
            bLevelTimerStart = true;
            for (int i = 0; i < this.deskSlots.Count; i++)
            {
                this.deskSlots[i].DebugInstantClear();
            }
        }

        // Runs before the pause check, so the finish jingle keeps counting down while the menu is
        // open.
        if (finishLevelSoundTimer > 0f)
        {
            finishLevelSoundTimer -= Time.deltaTime;
            if (finishLevelSoundTimer <= 0f)
            {
                SoundManager.Instance().PlayMusic(music);
            }
        }

        // Everything below stops while paused: spawning, the level timer, the door timer and the
        // restart-dialog delay.
        LevelController controller = Instance();
        if (controller != null)
        {
            if (controller.GetPause())
                return;
        }

        // The ending dialog waits until the cat's money comment has finished.
        if (catTalkingAboutMoney >= 0f)
            catTalkingAboutMoney -= Time.deltaTime;
        if (catTalkingAboutMoney < 0f && catWantSayEndSequence)
        {
            DialogManager.Instance().StartDialogEnding(deskSlots);
            catWantSayEndSequence = false;
        }

        // Called every frame so bottles reappear as soon as ovens, customers or bottles free up.
        RefreshBotttles(false);


        if (!bTimeLimitEnd && bCanSpawnCustomers)
        {
            TrySpawnCustomers();
        }

        if (this.bLevelTimerStart)
        {
            this.timeRemaining -= Time.deltaTime;
            // The clock alert fires once when a quarter of the chapter time remains. For example,
            // a 120 s chapter alerts at 30 s.
            if (!endGongPlayed && timeRemaining < timeRemainingBase * 0.25f)
            {
                SoundListManager.PlaySound(ESoundType.EST_ClockAlert, 1f);
                endGongPlayed = true;
            }

            // After time is up, spawning stops, and the level ends only once every desk is empty,
            // so customers already inside are still served.
            if (this.timeRemaining < 0f)
            {
                this.bTimeLimitEnd = true;
                if (!this.bCloseSign)
                {
                    SoundListManager.PlaySound(ESoundType.EST_ClockEnd, 1f);
                    this.bCloseSign = true;
                    InfoPanelController.Instance().SetBanerClosed();
                }
                if (IsBarEmpty() && !bEndSequence)
                {
                    OnLevelEnd();
                }
            }
        }
        // DoorOpen sets 0.5 s; the door closes when this passes zero and the timer goes back to
        // idle.
        if (this.closeTimer > 0f)
        {
            this.closeTimer -= Time.deltaTime;
            if (this.closeTimer < 0f)
            {
                this.DoorClose();
                this.closeTimer = -1f;
            }
        }

        if (this.bWantDialogRestartShown)
        {
            if (this.delayShowRestartDialog > 0f)
            {
                this.delayShowRestartDialog -= Time.deltaTime;
            }
            else
            {
                // The message box is created once and reused if the dialog is needed again.
                if (!this.bDialogRestartShown)
                {
                    this.bDialogRestartShown = true;
                    this.bWantDialogRestartShown = false;
                    if (this.messageBoxRestart == null)
                    {
                        GameObject window = UnityEngine.Object.Instantiate(GUIWindowStack.Instance().templateGUIWindowMessageBox) as GameObject;
                        this.messageBoxRestart = window.GetComponent<GUIWindowMessageBox>();
                        this.messageBoxRestart.SetDialogBody(LocKit.Instance().Get("MUI_TEXTS_DIALOG_LOST_RESTART", 0));
                        this.messageBoxRestart.SetButtonText(EGUIWindowMessageBoxResult.EGWMBR_Ok, LocKit.Instance().Get("MUI_TEXT_BUTTON_LABEL_RESTART", 0));
                        this.messageBoxRestart.SetButtonText(EGUIWindowMessageBoxResult.EGWMBR_Cancel, LocKit.Instance().Get("MUI_TEXT_BUTTON_LABEL_QUIT", 0));
                        this.messageBoxRestart.OnWindowMessageClicked += this.OnDialogRestartClicked;
                    }
                    this.fader.Show();
                    this.messageBoxRestart.Show();
                }
            }
        }

        // Escape is checked while held, but the isPaused guard opens the menu only once per pause.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) && !isPaused)
        {
            SetPause(true);
            if (windowOptions == null)
            {
                GameObject window = UnityEngine.Object.Instantiate(GUIWindowStack.Instance().templateGUIWindowInGameMenu) as GameObject;
                windowOptions = window.GetComponent<GUIWindowInGameMenu>();
                windowOptions.buttonResume.OnButtonClicked += this.OnResumeClicked;
            }
            windowOptions.Show();
        }
    }


    /// <summary>
    /// In the tutorial it spawns one customer at desk 0. Otherwise it counts customers and taken
    /// desks, waits out the spawn delay, and seats a new customer on a free desk.
    /// </summary>
    private void TrySpawnCustomers()
    {
        if (this.bTutorial)
        {
            if (!this.bFirstCustomer)
            {
                if (this.SpawnNewCharacter(0))
                {
                    this.bFirstCustomer = true;
                    this.nCustomers++;
                    // The customer count and onCustomerEnter apply only to the tutorial's first
                    // customer.
                    this.onCustomerEnter();
                }
            }
        }
        else
        {

            if (bCanSpawnCustomers)
            {
                int customersQueue = 0;
                int deskFullSlots = 0;
                for (int i = 0; i < this.deskSlots.Count; i++)
                {
                    // Counts customers still being served: a desk that is not EMPTY and no pending
                    // free-up timer. This is compared against maxCustomersAtDesk.
                    if (deskSlots[i].state != EDeskState.EMPTY && deskSlots[i].timeToFree < 0)
                    {
                        customersQueue++;
                    }
                    // Counts desks that cannot take a new customer: occupied, or still waiting out
                    // a positive timeToFree.
                    if (deskSlots[i].state != EDeskState.EMPTY || deskSlots[i].timeToFree > 0)
                    {
                        deskFullSlots++;
                    }
                }

                // Spawns only while fewer customers than the chapter limit are being served and at
                // least one desk is free.
                if (customersQueue < maximumCustomers && deskFullSlots < this.deskSlots.Count)
                {
                    timeToSpawnNew -= Time.deltaTime;
                    // With nobody being served, the delay is skipped and a customer comes in at
                    // once.
                    if (timeToSpawnNew < 0 || customersQueue == 0)
                    {
                        // Draws a position among the free desks, then walks the desks in order,
                        // moving past each taken desk it lands on. Example: with desk 0 taken, a
                        // draw of 0 becomes desk 1.
                        int newDeskSlot = UnityEngine.Random.Range(0, this.deskSlots.Count - deskFullSlots);

                        for (int i = 0; i < this.deskSlots.Count; i++)
                        {
                            if (deskSlots[i].state != EDeskState.EMPTY || deskSlots[i].timeToFree > 0)
                            {
                                if (newDeskSlot == i)
                                {
                                    newDeskSlot++;
                                }
                            }
                        }

                        SpawnNewCharacter(newDeskSlot);
                        // The next delay grows with the queue. For example, a 5 s duration and one
                        // customer being served gives 10 s.
                        timeToSpawnNew = timeToSpawnDuration * (customersQueue + 1);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Keeps four potions in play: drinking customers, potions in ovens and active bottles all
    /// count. Example: one drinking, one in an oven and one active gives 3, so one hidden bottle is
    /// shown.
    /// </summary>
    public void RefreshBotttles(bool potionFinished)
    {
        int n = 0;
        foreach (DeskSlotController item in this.deskSlots)
        {
            if (item.state == EDeskState.CUSTOMER_DRINK)
            {
                n++;
            }
        }

        foreach (OwenSlotController item in owensList)
        {
            if (item.owenState == EOwenState.POTION)
                n++;
        }

        foreach (var item in bottleList)
        {
            if (item.bBottleActive)
            {
                n++;
            }
        }
        foreach (var item in bottleList)
        {
            if (!item.bBottleActive)
            {
                if (n < 4)
                {
                    item.ShowBottle();
                    n++;
                }
            }
        }
    }


    #region OWEN FUNCTIONS


    /// <summary>
    /// Fired when a bottle is dropped on an oven with a base. Only an empty oven accepts it; the
    /// bottle and oven are linked both ways, and the bottle is hidden while the oven shows the
    /// potion.
    /// </summary>
    public void OnBottleAndBasePairAtOwenDelegate(BottleSlotController con, EPotionBase ep, Transform slot)
    {
        OwenSlotController owen = slot.GetComponent<OwenSlotController>();
        if (owen.GetSlotState() == EOwenState.EMPTY)
        {
            SoundListManager.PlaySound(ESoundType.EST_PotionPut, 1f);
            owen.SetBottleParent(con);
            con.SetOwenPotion(owen);
            con.HideBottle();
            owen.SetPotionView(con.GetBottle(), ep);
            owen.GetHighlightController().SetHighlightState(EHighlightState.OFF);
            collectTipOneByOne = 0;
        }
        else
        {
            SoundListManager.PlaySound(ESoundType.EST_ClickLock, 1f);
        }
    }

    /// <summary>
    /// Pouring a potion into the sink clears the oven and sets sinkUsed, which blocks the
    /// SinkNotUsed trophy for this chapter.
    /// </summary>
    public void OnPairPotionWithTrashDelegate(OwenSlotController owen)
    {
        SoundListManager.PlaySound(ESoundType.EST_PotionSink, 1f);
        owen.ResetPotion();
        owen.HidePotion();
        // Refreshes at once so a replacement bottle appears without waiting for the next frame.
        this.RefreshBotttles(false);
        collectTipOneByOne = 0;
        sinkUsed = true;
    }


    /// <summary>
    /// The desk decides whether it accepts the potion. Only then is the hand-over done, the trophy
    /// counters updated and the oven emptied.
    /// </summary>
    public void OnPairPotionWithCustomerDelegate(OwenSlotController owen, int slot)
    {
        if (deskSlots[slot].GivePotion(owen.GetCurrentPotionController().currentBottle))
        {
            PotionController potion = owen.GetCurrentPotionController();
            // Passes 1 for a yellow base and 1 for an umbrella decoration as trophy progress; the
            // amulet count stays 0.
            TrophyController.Instance().CollectYellowWebKey((potion.currentBottle.potionBase == EPotionBase.YELLOW ? 1 : 0), (potion.currentBottle.potionDecoration == EDecoration.UMBRELLA ? 1 : 0), 0);
            customerHandled = true;
            // An AUTO bottle marks the chapter for the SelfboiledUsed trophy.
            if (owen.GetBottleParent().GetBottle() == EBootle.AUTO)
            {
                selfboiledUsed = true;
            }
            // The bottle is relinked from the oven to the desk before the oven is reset.
            owen.GetBottleParent().SetDeskPotion(deskSlots[slot]);
            owen.ResetPotion();
            owen.HidePotion();
            owen.SetOwenState(EOwenState.EMPTY);
            collectTipOneByOne = 0;
            SoundListManager.PlaySound(ESoundType.EST_PotionPut, 1f);
            SoundListManager.PlaySound(ESoundType.EST_ClientDrink, 1f);
        }
        else
        {
            SoundListManager.PlaySound(ESoundType.EST_ClickLock, 1f);
        }
    }

    /// <summary>
    /// A key amulet accepted by the desk counts toward the same trophy as the yellow and umbrella
    /// potions.
    /// </summary>
    public void OnPairAmuletWithCustomer(EAmulet a, int slot)
    {
        if (deskSlots[slot].GiveAmulet(a))
        {
            collectTipOneByOne = 0;
            TrophyController.Instance().CollectYellowWebKey(0, 0, a == EAmulet.KEYS ? 1 : 0);
            SoundListManager.PlaySound(ESoundType.EST_SimpleClick, 1f);
        }
        else
        {
            SoundListManager.PlaySound(ESoundType.EST_ClickLock, 1f);
        }
    }

    /// <summary>
    /// A decoration is added only when the oven reports room for one.
    /// </summary>
    public void OnPairPotionAndDecorationDelegate(OwenSlotController ow, EDecoration decor)
    {
        if (ow.CanAddDecoration())
        {
            ow.potion.SetDecoration(decor);
            collectTipOneByOne = 0;
            SoundListManager.PlaySound(ESoundType.EST_SimpleClick, 1f);
        }
        else
        {
            SoundListManager.PlaySound(ESoundType.EST_ClickLock, 1f);
        }
    }

    public void OnPairPotionAndDecorationToRemoveDelegate(OwenSlotController ow)
    {
        ow.potion.SetDecoration(EDecoration.NONE);
        SoundListManager.PlaySound(ESoundType.EST_SimpleClick, 1f);
    }


    /// <summary>
    /// Shared result handling for every spice drop: success corks the potion and resets the tip
    /// streak; failure plays the lock sound.
    /// </summary>
    private void AddSpice(OwenSlotController ow, bool success)
    {
        Debug.Log("Add spice");
        if (success)
        {
            ow.potion.Corked();
            collectTipOneByOne = 0;
            SoundListManager.PlaySound(ESoundType.EST_PotionAddSpice, 1f);
        }
        else
        {
            SoundListManager.PlaySound(ESoundType.EST_ClickLock, 1f);
        }
    }
    public void OnPairPotionWithMushroomDelegate(OwenSlotController ow, ESpice_Mushrooms s)
    {
        // Mushrooms are refused during the tutorial even when the oven could take them.
        if (ow.CanAddSpiceMushroom() && bTutorial == false)
        {
            ow.potion.SetSpiceMushrooms(s);
            this.AddSpice(ow, true);
        }
        else
        {
            this.AddSpice(ow, false);
        }
    }

    public void OnPairPotionWithRootsDelegate(OwenSlotController ow, ESpice_Roots s)
    {
        if (ow.CanAddSpiceRoots())
        {
            ow.potion.SetSpiceRoots(s);
            this.AddSpice(ow, true);
        }
        else
        {
            this.AddSpice(ow, false);
        }
    }

    public void OnPairPotionWithMonsterDelegate(OwenSlotController ow, ESpice_Monsters s)
    {
        if (ow.CanAddSpiceMonster())
        {
            ow.potion.SetSpiceMonsters(s);
            this.AddSpice(ow, true);
        }
        else
        {
            this.AddSpice(ow, false);
        }
    }

    public void OnPairPotionWithBSpiceDelegate(OwenSlotController ow, ESpice_BigPowder s)
    {
        if (ow.CanAddSpiceBPowder())
        {
            ow.potion.SetSpicePowderBig(s);
            this.AddSpice(ow, true);
        }
        else
        {
            this.AddSpice(ow, false);
        }
    }

    public void OnPairPotionWithSSpiceDelegate(OwenSlotController ow, ESpice_SmallPowder s)
    {
        if (ow.CanAddSpiceSPowder())
        {
            ow.potion.SetSpicePowderSmall(s);
            this.AddSpice(ow, true);
        }
        else
        {
            this.AddSpice(ow, false);
        }
    }

    #endregion





    #region PET FUNCTIONS

    /// <summary>
    /// Does the same oven-to-desk hand-over as the player's path, but without sounds, trophy
    /// counters, customerHandled or a streak reset.
    /// </summary>
    public void OnPetFindPotionPair(OwenSlotController o, DeskSlotController d)
    {
        d.GivePotion(o.GetCurrentPotionController().currentBottle);
        o.GetBottleParent().SetDeskPotion(d);
        o.ResetPotion();
        o.HidePotion();
        o.SetOwenState(EOwenState.EMPTY);
    }

    #endregion





    /// <summary>
    /// Runs when the tutorial ends or is skipped. A skip marks the first customer as done and waits
    /// one full spawn duration; finishing it normally awards the tutorial trophy.
    /// </summary>
    public void EndTutorial(bool skip)
    {
        if (skip)
        {
            this.bFirstCustomer = true;
            this.timeToSpawnNew = this.timeToSpawnDuration;
        }

        if (!skip)
            TrophyController.Instance().TrophyObtained(ETrophyType.ETT_Tutorial);

        this.bTutorial = false;
        // Resets the clock to the full limit before StartTimer, so the tutorial does not use up
        // chapter time.
        this.timeRemainingBase = timeRemaining = this.levels[currentLevel_Index].chapterList[currentChapter_Index].timeLimit;
        this.StartSpawn();
        this.StartTimer();
        AreaButtonsController.Instance().EndCutsceneMode();
    }


    /// <summary>
    /// Banks a tip, updates the panel and fires each goal reaction at most once. Both use strict
    /// &gt;, so a total exactly equal to a threshold does not trigger the cat.
    /// </summary>
    public void OnMoneyTaken(int money)
    {
        SoundListManager.PlaySound(ESoundType.EST_MoneyTaken, 1f);
        collectedMoney += money;
        collectTipOneByOne++;
        if (collectTipOneByOne == 3)
        {
            TrophyController.Instance().TrophyObtained(ETrophyType.ETT_Collect3Tips);
        }

        InfoPanelController.Instance().SetEarnedVal(collectedMoney);
        if (collectedMoney > CurrentChapter.limitLevelCompletition
        && !this.bCatMoneyExpert)
        {
            this.bCatMoneyExpert = true;
            SoundListManager.PlaySound(ESoundType.EST_GoalExpert, 1f);
            // Restarting the cat-talk countdown holds back the ending dialog until the comment has
            // finished.
            catTalkingAboutMoney = catTalkingAboutMoneyDuration;
            if (this.onMoneyExprert != null)
            {
                this.onMoneyExprert();
            }
        }
        if (collectedMoney > CurrentChapter.limitLevelGoldCompletition
        && !this.bCatMoneyMaster)
        {
            this.bCatMoneyMaster = true;
            SoundListManager.PlaySound(ESoundType.EST_GoalMaster, 1f);
            catTalkingAboutMoney = catTalkingAboutMoneyDuration;
            if (this.onMoneyMaster != null)
            {
                this.onMoneyMaster();
            }
        }
    }


    /// <summary>
    /// Only a furious exit opens the door and sets anyoneAngry, which feeds the level-4 customer
    /// trophy.
    /// </summary>
    public void OnCustomerExit(bool furious, ECustomerType type)
    {
        if (furious)
        {
            DoorOpen();
            SoundListManager.PlaySound(ESoundType.EST_ClientAngry, 1f);
            anyoneAngry = true;
            print("THIS IS SPARTA");
        }
    }


    /// <summary>
    /// Pauses and shows the in-game menu, which is created on first use. Its resume button unpauses
    /// through OnResumeClicked.
    /// </summary>
    public void OnMenuClicked(ButtonShared bs)
    {
        this.SetPause(true);
        if (this.windowOptions == null)
        {
            GameObject window = UnityEngine.Object.Instantiate(GUIWindowStack.Instance().templateGUIWindowInGameMenu) as GameObject;
            this.windowOptions = window.GetComponent<GUIWindowInGameMenu>();
            this.windowOptions.buttonResume.OnButtonClicked += this.OnResumeClicked;
        }
        this.windowOptions.Show();
    }


    public void OnResumeClicked(ButtonShared bs)
    {
        this.SetPause(false);
    }


    private void DoorClose()
    {
        this.doorOpen.Hide();
        this.doorClosed.Show();
    }


    /// <summary>
    /// Opening arms closeTimer, so the door closes again by itself half a second later.
    /// </summary>
    public void DoorOpen()
    {
        this.doorOpen.Show();
        this.doorClosed.Hide();
        this.closeTimer = 0.5f;
    }


    public bool IsJossStickUsed()
    {
        return this.bJossStickUsed;
    }


    public bool IsCandleUsed()
    {
        return this.bCandleUsed;
    }


    /// <summary>
    /// Returns true when no desk is in a non-EMPTY state, including when the desk list is empty.
    /// </summary>
    private bool IsBarEmpty()
    {
        bool empty = true;
        foreach (DeskSlotController item in this.deskSlots)
        {
            if (item.state != EDeskState.EMPTY)
            {
                empty = false;
            }
        }
        return empty;
    }


    public bool IsTutorial()
    {
        if (this.bTutorial)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Acts only on a real change, so repeated calls do not show or hide the fader again.
    /// </summary>
    public void SetPause(bool pause)
    {
        if (this.isPaused != pause)
        {
            if (pause)
            {
                this.fader.Show();
            }
            else
            {
                this.fader.Hide();
            }
            this.isPaused = pause;
        }
    }


    public bool GetPause()
    {
        return this.isPaused;
    }


    public List<DeskSlotController> GetDeskSlots()
    {
        return this.deskSlots;
    }


    /// <summary>
    /// When the app is sent to the background mid-chapter, the in-game menu opens. The button
    /// argument is null because no button was clicked.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (!isPaused)
            {
                OnMenuClicked(null);
            }
        }
    }
}
