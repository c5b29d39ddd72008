using UnityEngine;
using System.Collections.Generic;

public class InfoPanelController : MonoBehaviour {
    /// <summary>
    /// Cached by Awake, or found in the scene on first Instance() call; other code reaches the
    /// panel through Instance().
    /// </summary>
    static InfoPanelController instance;

    public Transform arrow;
    public TextMesh moneyEarned, moneyTotal;
    public float banerShowSpeed = 1.5f;
    public Transform openCloseBaner;
    public TextMesh openCloseText;
    public List<Transform> silverList;
    public List<Transform> goldList;

    /// <summary>
    /// bOpen marks the banner as showing "open"; bTimerPaused freezes only the arrow, while a level
    /// pause also stops the banner timer in Update.
    /// </summary>
    bool bTimerStarted, bOpen, bShowClose, bTimerPaused;
    float arrowSpeed = 1.0f;
    float time;
    float timer;
    bool bTimer;
	int earnedVal, totalVal;
	int stepSilver, stepGold;
	/// <summary>
	/// Earnings thresholds: expertVal fills the silver row and masterVal fills the gold row.
	/// </summary>
	int expertVal, masterVal;

    public static InfoPanelController Instance() {
        if (instance != null) {
            return instance;
        }

        instance = FindObjectOfType(typeof(InfoPanelController)) as InfoPanelController;
        return instance;
    }

    void Awake() {
        instance = this;

        foreach (Transform go in silverList) {
            go.gameObject.SetActiveRecursively(false);
        }

        foreach (Transform go in goldList) {
            go.gameObject.SetActiveRecursively(false);
        }
    }
    
	// Use this for initialization
	void Start () { }
	
	// Update is called once per frame
	void Update () {
        LevelController lc = LevelController.Instance();
        // The arrow speed is rewritten every frame, so a pause takes effect at once and resuming
        // restores the rate set by TimerStart.
        if (lc.GetPause() || bTimerPaused) {
            arrow.animation.GetAnim(0).speed = 0;
        } else {
            arrow.animation.GetAnim(0).speed = arrowSpeed;
        }

        if (lc.GetPause()) return;

        if (bTimer) {
            time += Time.deltaTime;

            // Fires once after the delay set in SetBanerClosed; clearing bOpen first makes that
            // call show the "closed" banner instead of hiding again.
            if (time > timer) {
                bOpen = false;
                bTimer = false;
                SetBanerClosed();
            }
        }
	}
	
	
	public void SetMoneyValues(int exp, int mast) {
	    expertVal = exp;
	    masterVal = mast;
	    CalcMoneySteps();
	}
	
	/// <summary>
	/// Each row has ten steps, e.g. expert 100 and master 300 give stepSilver 10 and stepGold 20.
	/// </summary>
	void CalcMoneySteps() {
	    stepSilver = expertVal / 10;
	    stepGold = (masterVal - expertVal) / 10;
	}
	
	void SetMoneyView() {
	    // With the steps above, earning 150 gives 15, clamped to 10 silver, then (150-100)/20 = 2
	    // gold; items are only switched on here.
	    int v = earnedVal / stepSilver;
        v = Mathf.Clamp(v, 0, 10);
    	for (int i=0; i<v; i++) {
    	    silverList[i].gameObject.SetActiveRecursively(true);
    	}
    	
    	int vG = (earnedVal - expertVal) / stepGold;
    	vG = Mathf.Clamp(vG, 0, 10);
    	
    	if (vG > 0) {
            for (int i=0; i<vG; i++) {
                goldList[i].gameObject.SetActiveRecursively(true);
            }
        }
	}

    public void TimerStart(float timelimit) {
        // The arrow clip plays at 1/timelimit of normal speed, e.g. a limit of 60 makes it take
        // sixty times its normal length.
        arrowSpeed = 1.0f / timelimit;
		
        AnimationState anim = arrow.animation.GetAnim(0);
        anim.speed = arrowSpeed;
        arrow.animation.Play();
    }

    public void TimerPause() {
        bTimerPaused = true;
        AnimationState anim = arrow.animation.GetAnim(0);
        anim.speed = 0;
    }

    public void TimerResume() {
        bTimerPaused = false;
        AnimationState anim = arrow.animation.GetAnim(0);
        anim.speed = arrowSpeed;
    }
    
    public void SetEarnedVal(int i) {
        earnedVal = i;
        
        moneyEarned.text = earnedVal.ToString();
        
        SetMoneyView();
    }
    
    public void SetTotalVal(int i) {
        // Adds to the current earnedVal, so SetEarnedVal must run first.
        totalVal = earnedVal + i;
        
        moneyTotal.text = totalVal.ToString();
    }

    public void SetBanerOpen() {
        openCloseText.text = LocKit.Instance().Get("GUI_TEXT_BAR_OPEN", 0);
        bOpen = true;        
        ShowBaner();                
    }

    public void SetBanerClosed() {
        if (!bOpen) {
            openCloseText.text = LocKit.Instance().Get("GUI_TEXT_BAR_CLOSED", 0);
            ShowBaner();
        } else {
            HideBaner();
            // The closed banner appears 1.1 seconds after the hide starts, timed by Update.
            timer = time + 1.1f;
            bTimer = true;            
        }
    }
    
    public void HideBaner() {
        AnimationState anim = openCloseBaner.animation.GetAnim(0);
        // Plays the banner clip backwards from time 1.0, the reverse of ShowBaner.
        anim.speed = -1 * banerShowSpeed;
        anim.time = 1.0f;
        openCloseBaner.animation.Play();
    }
    
    public void ShowBaner() {
        AnimationState anim = openCloseBaner.animation.GetAnim(0);
        anim.speed = 1 * banerShowSpeed;
        anim.time = 0.0f;
        openCloseBaner.animation.Play();
    }

}
