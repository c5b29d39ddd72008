/*
 * Drives the map scene. It shows progress on one photo per level, flies a star to the chapter just
 * finished, and sends the four buttons to other scenes. Awake hooks the button events and applies
 * the resolution-based scale and offsets. Start then calls RefreshPhotos, which reads the
 * profile's level and chapter and calls EmitStar when LevelController.chapterCurrentDone is set.
 * Update runs the rate timer and, on Android, the back key.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Instance falls back to a scene search when it is called before that.
	/// </summary>
	private static MapController instance;
	
	public MapStarController starsController;
	
	public List<MapPhotoController> listOfPhotoControllers;
	
	public List<Texture> sphereTextures;
	public Renderer sphereReflection;
	public AudioClip soundInitScene;
	public ButtonShared sphereButton;
	public ButtonShared playButton;
	public ButtonShared menuButton;
	public ButtonShared shopButton;
	
	/// <summary>
	/// Seconds left while rateMeIsShowStar holds; EmitStar sets it to 5 and Update counts it down.
	/// </summary>
	private float rateMeTimer;
	private bool rateMeIsShowStar;

	/// <summary>
	/// Counts frames on Android; Escape only leaves the map once more than 50 frames have run.
	/// </summary>
	private int timeToBack = 0;
	public static MapController Instance()
	{
	
		if (instance != null)
		{
			return instance;
		}
		
		instance = FindObjectOfType(typeof(MapController)) as MapController;
		return instance;
	}
	
	void Awake()
	{
		instance = this;
		
		sphereButton.OnButtonClicked += OnButtonSphereClicked;
		playButton.OnButtonClicked += OnButtonPlayClicked;
		menuButton.OnButtonClicked += OnButtonMenuClicked;
		shopButton.OnButtonClicked += OnShopButtonClicked;
		
		shopButton.transform.localScale = playButton.transform.localScale = menuButton.transform.localScale = ResolutionManager.Instance().menuMap_buttonsScale;
		Camera.main.transform.localPosition += ResolutionManager.Instance().menuMap_cameraOffset;
		Camera.main.orthographicSize = ResolutionManager.Instance().puzzle_ortho;
		
		Transform sphereAnchor = transform.FindChild("SphereAnchor");
		sphereAnchor.localPosition += ResolutionManager.Instance().menuMap_sphereOffset;	
	}
	
	// Use this for initialization
	void Start ()
	{
		RefreshPhotos();
		playButton.SetButtonTitle(LocKit.Get("GUI_TEXT_BUTTON_LABEL_SKIP_UPGRADE"));
		menuButton.SetButtonTitle(LocKit.Get("GUI_TEXT_BUTTON_LABEL_MENU"));
		shopButton.SetButtonTitle(LocKit.Get("GUI_TEXT_SHOP"));
		Loading.SafeHide();

		SoundManager.Instance().PlaySound(soundInitScene);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The timer only runs while the star is showing and the stored rated value is still 0.
		if(rateMeIsShowStar && PlayerPrefs.GetInt( "dalvetra.rate.rated",0)==0)
		{
			rateMeTimer -= Time.deltaTime;
			if (rateMeTimer <= 0)
			{
				rateMeIsShowStar = false;
			}
		}	

		if(Application.platform == RuntimePlatform.Android)
		{
			timeToBack++;
			if(Input.GetKey(KeyCode.Escape) && timeToBack>50)
			{
                Loading.SafeLoad("01_MainMenu");
			}
		}
	}
	
	private void	EmitStar ()
	{
		// The star taken is one chapter before the profile's current one. Chapter 0 wraps to the
		// previous level's last star: level 2, chapter 0 gives level 1, chapter chaptersPerEpisode
		// - 1.
		int currentLevel = CProfileManager.Instance().CurrentProfile().currentLevel;
		int currentChapter = CProfileManager.Instance().CurrentProfile().currentChapter - 1;
		if (currentChapter < 0)
		{
			--currentLevel;
			currentChapter = CGameData.chaptersPerEpisode - 1;
		}
		Transform star = listOfPhotoControllers[currentLevel].stars[currentChapter];
		// RefreshPhotos has just shown this star, and hiding it leaves its place empty for the
		// flying star. The target's name tells the flyer whether to appear as the bottle.
		star.gameObject.SetActiveRecursively(false);
		starsController.endPosition = star;
		starsController.StartMove(star.name.CompareTo("Botle") == 0);
		
		// Each emitted star lowers the stored counter. At 0 or below it restarts at 3 and starts
		// the five-second show, so from 3 the show starts on every third star.
		int counter = DalvetraListener.Instance().GetRateCounter();
		counter--;
		if (counter <= 0)
		{
			counter = 3;
			rateMeIsShowStar = true;
			rateMeTimer = 5;
		}
		DalvetraListener.Instance().SetRateCounter(counter);
	}
	
	private void	RefreshPhotos ()
	{
		int currentLevel = CProfileManager.Instance().CurrentProfile().currentLevel;
		int currentChapter = CProfileManager.Instance().CurrentProfile().currentChapter;

		for (int i = 0; i < currentLevel; ++i)
		{
			listOfPhotoControllers[i].SetStarView(CGameData.chaptersPerEpisode);
			listOfPhotoControllers[i].SetPhotoView();
		}
		listOfPhotoControllers[currentLevel].SetPhotoView();
		// Must run before EmitStar, which hides the newest of these stars.
		listOfPhotoControllers[currentLevel].SetStarView(currentChapter);

		if (LevelController.chapterCurrentDone)
		{
			EmitStar();
			// Cleared so that a later load of the map does not fly the same star again.
			LevelController.chapterCurrentDone = false;
		}
		
		// When all of the current level's chapters are done and a next level exists (levels run 0
		// to 4 here), the next photo shows its spiral.
		if (currentLevel < 4 && currentChapter >= CGameData.chaptersPerEpisode)
		{
			listOfPhotoControllers[currentLevel + 1].SetSpiralView(0);
		}
		
		sphereReflection.material.mainTexture = sphereTextures[currentLevel];
	}
	
	private void OnButtonSphereClicked(ButtonShared b)
	{
	}
	
	private void OnButtonPlayClicked(ButtonShared b)
	{
		Resources.UnloadUnusedAssets();

		int currentChapter = CProfileManager.Instance().CurrentProfile().currentChapter;
		// Chapters 3 and 8 start a minigame chosen by level, and any other chapter loads the
		// location. At chapter 3, a level outside 0 to 4 keeps the earlier hobType.
		if (currentChapter == 3)
		{
			switch (CProfileManager.Instance().CurrentProfile().currentLevel)
			{
			case 0:
				HOBController.hobType = HOBController.EHOBType.EHOB_0;
				break;
			case 1:
				HOBController.hobType = HOBController.EHOBType.EHOB_1;
				break;
			case 2:
				HOBController.hobType = HOBController.EHOBType.EHOB_2;
				break;
			case 3:
				HOBController.hobType = HOBController.EHOBType.EHOB_3;
				break;
			case 4:
				HOBController.hobType = HOBController.EHOBType.EHOB_4;
				break;
			}
			Loading.SafeLoad("05_minigame_hob");
		}
		else if (currentChapter == 8)
		{
			switch (CProfileManager.Instance().CurrentProfile().currentLevel)
			{
			case 0:
				PuzzleMinigame.minigameToSpawn = 0;
				break;
			case 1:
				PuzzleMinigame.minigameToSpawn = 3;
				break;
			case 2:
				PuzzleMinigame.minigameToSpawn = 2;
				break;
			case 3:
				PuzzleMinigame.minigameToSpawn = 1;
				break;
			case 4:
				// Level 4 loads the HOB scene instead, and the return skips the puzzle load below.
				HOBController.hobType = HOBController.EHOBType.EHOB_DAY_OF_POWER;
				Loading.SafeLoad("05_minigame_hob");
				return;
			}
			
			Loading.SafeLoad("06_minigame_puzzle");
		}
		else
		{
			Loading.SafeLoad("03_Location");
		}
	}
	
	private void OnButtonMenuClicked(ButtonShared b)
	{
		Loading.isGameplayCounterStarted = false;
		FlurryDalvetraBinding.LogEnd(EFlurryDalvetraBinding.EFAB_StartGame);
		Loading.SafeLoad("01_MainMenu");
	}
	
	private void OnShopButtonClicked(ButtonShared b)
	{
		Loading.SafeLoad("04_Shop");
	}
}
