/*
 * Runs the gates puzzle scene. Start plays music, scales the layout for the device and queues the
 * start and end dialogs, and finishing the start dialog loads the puzzle prefab chosen by the
 * static minigameToSpawn. When the puzzle reports OnPuzzleDone, Update animates the stars, then
 * advances the profile to the next level, saves, removes the puzzle and runs the end dialog, whose
 * finish loads the map scene. The menu button, and on Android the Escape key, open an in-game menu
 * that is created on first use and sets the isPaused flag until Resume is pressed.
 */
using UnityEngine;

public class PuzzleMinigame : MonoBehaviour
{
	public string[] minigameTemplate = {"Gates01","Gates02","Gates03","Gates04"};
	public Material puzzleHighlightMaterial;
	public AudioClip soundStartPuzzles;
	public AudioClip soundEndPuzzles;
	public AudioClip soundBadMove;
	public AudioClip soundCorrectMove0;
	public AudioClip soundCorrectMove1;
	public AudioClip soundClick;
	public AudioClip music;
	PuzzleController puzzleController;

	public float fStartSoundPlayTimer = 1.0f;
	/// <summary>
	/// Static, so it can be set before this scene loads. It indexes minigameTemplate, so with the
	/// default list it must stay within 0 to 3, and 0 also selects the full start dialog.
	/// </summary>
	static public int minigameToSpawn = 3;
	
	float weightAnimStars;
	Transform transformStars;
	bool isAnimStars = false;
	Animation anim;	
	bool isLoadingFired = false;
	
	public ButtonShared menuButton;
	public Transform gates;
	
	public DialogController dialogStart;
	public DialogController dialogEnd;
	
	Transform transformGatesBack;
	FadeController gatesBack;
	FadeController starsFadeController;
	FadeController whiteBlobStar;
	
	//menu
	bool isPaused = false;
	GUIWindowInGameMenu windowOptions = null;
	public FadeController fader;
	
	void Start()
	{		
		transformGatesBack = transform.FindChild("GatesBack_small");
		gatesBack = transformGatesBack.gameObject.AddComponent<FadeController>();
		
		transformStars = transform.FindChild("Stars");
		starsFadeController = transformStars.gameObject.AddComponent<FadeController>();
		
		anim = transform.FindChild("AnimWhite").GetComponent<Animation>(); 
		whiteBlobStar = anim.transform.gameObject.AddComponent<FadeController>();

		menuButton.SetButtonTitle(LocKit.Instance().Get("GUI_TEXT_BUTTON_LABEL_MENU"));
		menuButton.OnButtonClicked += OnMenuClicked;
		
		ResolutionManager deviceManager = ResolutionManager.Instance();
		
		gates.localScale = Vector3.Scale(deviceManager.puzzle_scale,gates.localScale);
		menuButton.transform.localScale = deviceManager.gameplay_buttonsScale;
		menuButton.transform.localPosition += deviceManager.puzzle_buttonsOffset;
		
		SoundManager.Instance().PlayMusic(music);
	
		Loading.SafeHide();
		isPaused = false;
		
		// setup start dialog
		string groupKeyStart = "MINIGAME2_TEXT_START";
		int groupLength = LocKit.Instance().GetGroupLength(groupKeyStart);
		// The first minigame plays every statement of the start group; the others play only its
		// last statement, and none at all when the group has one entry or fewer.
		if (minigameToSpawn == 0)
		{		    
			for (int i=0; i<groupLength; i++)		
		    dialogStart.AddDialogStatement(groupKeyStart, i, DialogController.EDialogType.EDGameObject);
		}
		else 
		if (groupLength>1)
		    dialogStart.AddDialogStatement(groupKeyStart, groupLength-1, DialogController.EDialogType.EDGameObject);
		
		// setup end dialog
		groupLength = LocKit.Instance().GetGroupLength("MINIGAME2_TEXT_FINAL");
		// Random.Range with int arguments excludes the upper bound, so any statement of the final
		// group can be picked.
		int groupEnd = Random.Range(0, groupLength);
		dialogEnd.AddDialogStatement("MINIGAME2_TEXT_FINAL", groupEnd, DialogController.EDialogType.EDGameObject);
		
		dialogStart.OnFinish += OnDialogStartEnd;
		dialogStart.StartDialog();
	}
	
	void OnDialogStartEnd()
	{
		string prefabPath = minigameTemplate[minigameToSpawn];
		
		prefabPath = "Prefabs/Puzzles/"+prefabPath;		
		GameObject g = (GameObject)Instantiate(Resources.Load(prefabPath, typeof(GameObject)));
		
		g.transform.position = Vector3.zero;
		puzzleController = g.GetComponent<PuzzleController>();
		puzzleController.OnPuzzleDone += OnPuzzleDone;
		puzzleController.puzzleHighlightMaterial = puzzleHighlightMaterial;
		puzzleController.puzzle = this;
		
		gatesBack.Show();
	}
	
	
	void OnDialogEndEnd()
	{
		Loading.SafeLoad("02_Map");
	}
	
	void Update()
	{				
		// minigame start sound
		if(fStartSoundPlayTimer > 0.0f)
		{
			// Counts down from fStartSoundPlayTimer and plays the start sound once, on the frame
			// the timer crosses zero; the check above stops it after that.
			fStartSoundPlayTimer -= Time.deltaTime;
			if(fStartSoundPlayTimer <= 0.0f){SoundManager.Instance().PlaySound(soundStartPuzzles,1.0f);}									
		}

		if (isAnimStars)
		{
			// The weight grows by 0.2 per second, so over five seconds the stars scale from 1 to
			// 30 in x and y while turning 10 degrees per second.
			weightAnimStars +=Time.deltaTime*(0.2f);
			Vector3 newScale = Vector3.Lerp(Vector3.one,Vector3.one*30,weightAnimStars);
			newScale.z = 1;
			transformStars.localScale = newScale;
			transformStars.Rotate(0,0,10*Time.deltaTime);
			
			// isLoadingFired limits the level advance, save and end dialog to a single frame,
			// since the weight keeps growing past 1 on later frames.
			if ((weightAnimStars>=1) && !isLoadingFired)
			{						
				isLoadingFired = true;
				// Progress is written before the end dialog starts: the chapter resets to 0 and
				// the level goes up by one, so level 2 becomes level 3.
				CProfileManager.Instance().CurrentProfile().currentChapter = 0;
				CProfileManager.Instance().CurrentProfile().currentLevel ++;
				CProfileManager.Instance().Save();
				Destroy(puzzleController.gameObject);
                gatesBack.Hide();
                starsFadeController.Hide();
                whiteBlobStar.Hide();
                dialogEnd.OnFinish += OnDialogEndEnd;
    			dialogEnd.StartDialog();
			}
		}
		
				// check for 'ESCAPE' key press
		if(Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
		{
			if(!isPaused)
			{
				// don't open pause menu when animating stars in
				if(isAnimStars){return;}
				
				SetPause(true);
				// The menu window is created once from the shared template and then reused, so its
				// resume handler is attached only once.
				if(windowOptions == null)
				{
    				GameObject windowOptionsObject = (GameObject)Instantiate(GUIWindowStack.Instance().templateGUIWindowInGameMenu);
					windowOptions = windowOptionsObject.GetComponent<GUIWindowInGameMenu>();
					windowOptions.buttonResume.OnButtonClicked += OnResumeClicked;
				}
				windowOptions.Show();
				fader.Show();
			}
		}		
	}
	
	void OnPuzzleDone()
	{
		transformStars.gameObject.SetActiveRecursively(true);
		isAnimStars = true;
		
		starsFadeController.Show();
		whiteBlobStar.Show();
		SoundManager.Instance().PlaySound(soundEndPuzzles,1.0f);
		anim.Play();
	}
		
	void OnMenuClicked(ButtonShared bs)
	{
		// No menu opens while the stars animate, the same rule the Escape path follows.
		if(isAnimStars){return;}
		
		SetPause(true);
		if(windowOptions == null)
		{
			GameObject windowOptionsObject = (GameObject)Instantiate(GUIWindowStack.Instance().templateGUIWindowInGameMenu);
			windowOptions = windowOptionsObject.GetComponent<GUIWindowInGameMenu>();
			windowOptions.buttonResume.OnButtonClicked += OnResumeClicked;
		}
		windowOptions.Show();
		fader.Show();
	}
	
	void OnResumeClicked(ButtonShared bs)
	{
		fader.Hide();
		SetPause(false);
	}
	
	public void SetPause(bool pause)
	{
		isPaused = pause;
	}
}
