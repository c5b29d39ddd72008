/*
 * Shows a per-level cat whose pose frames fade in and out by ECatState. It cycles poses at random,
 * shows timed speech bubbles when the level raises money events, and plays a smoke flight effect.
 * Awake loads the cat prefab for the profile's current level and maps each frame's state to its
 * FadeController. SetCatState hides the old frame and shows the new one. Update skips everything
 * while the level is paused. Otherwise it runs the flight as a three-step sequence, then the pose
 * timer and the dialog timer. Instance returns the object whose Awake ran last.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatController : MonoBehaviour
{
    bool bTimer = false;
    float timer = 0f;
    float time = 0f;

    public List<string> catPrefabs;
    CatAnimation catAnim;
    ECatState state;

    public DialogBoxController dialogPrefab;
    DialogBoxController dialog;
    public Transform dialogSlot;

    Dictionary<ECatState, FadeController> dictOfFrames;

    int lockFrame = -1;
    ECatState currentState;

    static CatController ins;
    float fTime = 5f;

    /// <summary>
    /// Seconds each pose lasts before the next change, indexed by the state's int value, so states
    /// above 5 have no entry.
    /// </summary>
    static float[] maxTime = new float[] {
		6f, 3f, 4f, 3f, 4f, 8f
	};

    public static CatController Instance()
    {
        return ins;
    }

	
    void Awake()
    {
        ins = this;
        dictOfFrames = new Dictionary<ECatState, FadeController>();
        // catPrefabs needs one entry per level index, naming a prefab under Prefabs/Cats that has
        // a CatAnimation.
        catAnim = (Instantiate(Resources.Load("Prefabs/Cats/" + catPrefabs[CProfileManager.Instance().CurrentProfile().currentLevel]
                    , typeof(CatAnimation))) as CatAnimation);
        PopulateDictonary();

        catAnim.transform.parent = transform;
        catAnim.transform.localPosition = UnityEngine.Vector3.zero;

        SetCatState(ECatState.NORMAL);
    }

    void Start()
    {
        LevelController levelController = LevelController.Instance();
        levelController.onNotEnoughMoney += OnMoneyNotEnough;
        levelController.onMoneyExprert += OnMoneyExpert;
        levelController.onMoneyMaster += OnMoneyMaster;
    }

    void PopulateDictonary()
    {
        foreach (CatAnimation.CatFrame f in catAnim.catFrames)
        {
            // Dictionary.Add throws on a repeated state, so each frame in the prefab needs a
            // distinct state. HIDDEN needs no frame because SetCatState never looks it up.
            dictOfFrames.Add(f.state, f.fader);
        }
    }

    public void SetCatState(ECatState s)
    {
        // On the first call, state still holds the enum's default value, so that value needs a
        // frame unless it is HIDDEN.
        if (state != ECatState.HIDDEN) dictOfFrames[state].Hide();
        if (s != ECatState.HIDDEN) dictOfFrames[s].Show();
        state = s;
    }

    public void ForceLockAnim(int lockFrame)
    {
        this.lockFrame = lockFrame;
    }

    /// <summary>
    /// Flight step: -1 means idle, 1 is travel along the curve, 2 is the dense burst at the end,
    /// and 3 is a short wait before the cat figure reappears.
    /// </summary>
    int iTailParticleEmiterStep = -1;
    float tailParticleEmiterK = 0;

    UnityEngine.Vector3 vTailParticleStart;
    UnityEngine.Vector3 vTailParticleEnd; 
    UnityEngine.Vector3 vTailParticleControl;
    public UnityEngine.GameObject catFigure;

    GameObject tailParticleEmiter;
    GameObject poofParticleEmiter;

    void Update()
    {
        if (LevelController.Instance().GetPause()) return;

        switch(iTailParticleEmiterStep)
        {
            case 1:
                // At 0.82 per second, the curve takes about 1.22 seconds.
                tailParticleEmiterK += Time.deltaTime * 0.82f;
                if(tailParticleEmiterK > 1)
                {
                    iTailParticleEmiterStep = 2;
                    tailParticleEmiter.particleEmitter.minSize = 2;
                    tailParticleEmiter.particleEmitter.maxSize = 3;
                    tailParticleEmiter.particleEmitter.minEmission = 200;
                    tailParticleEmiter.particleEmitter.maxEmission = 200;
                    tailParticleEmiter.particleEmitter.rndVelocity = new UnityEngine.Vector3(1.5f, 1f, 0);
                    tailParticleEmiterK = 0;

                    tailParticleEmiter.transform.position = vTailParticleEnd;
                }
                else
                {
                    // The emitter follows MapStarController.Bezier2 through the start, control and
                    // end points at the current K.
                    tailParticleEmiter.transform.position = MapStarController.Bezier2(vTailParticleStart, vTailParticleControl, vTailParticleEnd, tailParticleEmiterK);

                }
            break;
            case 2:
                // At 20 per second, the dense emission at the end lasts about 0.05 s before it
                // stops and the poof fires.
                tailParticleEmiterK += Time.deltaTime * 20;
                if (tailParticleEmiterK > 1)
                {
                    iTailParticleEmiterStep = 3;
                    tailParticleEmiter.particleEmitter.emit = false;
                    tailParticleEmiterK = 0;

                    poofParticleEmiter.transform.position = vTailParticleEnd + UnityEngine.Vector3.back;
                    poofParticleEmiter.particleEmitter.Emit(100);
                }
                break;
            case 3:
                // At 10 per second, there is about a 0.1 s pause before the cat figure is
                // reactivated and faded in.
                tailParticleEmiterK += Time.deltaTime * 10;
                if(tailParticleEmiterK>1)
                {
                    iTailParticleEmiterStep = -1;

                    catFigure.SetActiveRecursively(true);
                    catFigure.GetComponent<FadeController>().Show();
                }
                break;
        }

        // While hidden, pose cycling stops, and so does the dialog timer, so a timed bubble stays
        // up until the cat is shown again.
        if (state == ECatState.HIDDEN) return;
        if (!LevelController.Instance().bTutorial)
        {
            // A non-negative lockFrame forces that state every frame until EndCutScene clears it.
            if (lockFrame < 0)
            {
                fTime -= Time.deltaTime;
                if (fTime < 0)
                {
                    if (state == ECatState.NORMAL)
                    {
                        // From NORMAL, a random state 1–5 is picked; any other state returns to
                        // NORMAL. The timer then reloads from the new state, so picking 5 holds
                        // that pose for 8 s.
                        ECatState s = (ECatState)(Random.Range(1, 6));
                        SetCatState(s);
                    }
                    else
                    {
                        SetCatState(ECatState.NORMAL);
                    }
                    fTime = maxTime[(int)state];
                }
            }
            else
            {
                SetCatState((ECatState)lockFrame);
            }
        }
        if (bTimer)
        {
            time += Time.deltaTime;
            if (time > timer)
            {
                bTimer = false;
                HideDialog();
            }
        }

    }

    private void SpawnDialogBox()
    {
        // The old box only has its text hidden; the reference then moves to the new box.
        if (dialog != null)
        {
            dialog.HideText();
        }
        dialog = Instantiate(dialogPrefab, dialogSlot.position, UnityEngine.Quaternion.identity) as DialogBoxController;
        dialog.transform.localRotation = dialogSlot.localRotation;
        dialog.transform.parent = dialogSlot;
    }

    public void SayThis(string s)
    {
        SpawnDialogBox();
        dialog.ShowText(s);
    }

    public void SayThis(string s, float t)
    {
        SoundListManager.PlaySound(ESoundType.EST_DialogBox);
        SpawnDialogBox();
        dialog.ShowText(s);
        // The deadline is a mark on the ever-growing time counter. At time 12 with t = 2, the
        // bubble hides once time passes 14.
        timer = time + t;
        bTimer = true;
    }

    public void HideDialog()
    {
        dialog.HideText();
    }

    public void OnMoneyExpert()
    {
        SayThis(LocKit.Instance().Get("TEXTS_ACHIEVE_EXPERT", 0), 2f);
    }

    public void OnMoneyMaster()
    {
        SayThis(LocKit.Instance().Get("TEXTS_ACHIEVE_MASTER", 0), 2f);
    }

    public void OnMoneyNotEnough()
    {
        // Picks one of three loss lines, index 0 to 2.
        SayThis(LocKit.Instance().Get("TEXTS_LOOSE_GAME", Random.Range(0, 3)), 2f);
    }

    public void InstantShow()
    {
        // Frame 0 is shown and the rest hidden without fading; state is not changed.
        catAnim.catFrames[0].fader.InstantShow();

        for (int i = 1; i < catAnim.catFrames.Count; i++)
            catAnim.catFrames[i].fader.InstantHide();
    }

    public void InstantHide()
    {
        for (int i = 0; i < catAnim.catFrames.Count; i++)
            catAnim.catFrames[i].fader.InstantHide();
    }

    public void CatFlyHide()
    {
        // Each flight makes its own emitters; the last flight's are done with.
        if (tailParticleEmiter != null)
            Destroy(tailParticleEmiter);
        if (poofParticleEmiter != null)
            Destroy(poofParticleEmiter);
        // Both emitters start idle and are switched on below, after the cat is hidden.
        tailParticleEmiter = Instantiate(Resources.Load("Prefabs/Particles/Smoke_Tail", typeof(GameObject))) as GameObject;
        tailParticleEmiter.SetActiveRecursively(false);
        poofParticleEmiter = Instantiate(Resources.Load("Prefabs/Particles/Smoke_Boom", typeof(GameObject))) as GameObject;
        poofParticleEmiter.particleEmitter.emit = false;

        SetCatState(ECatState.HIDDEN);
        tailParticleEmiter.SetActiveRecursively(true);
        UnityEngine.Vector3 catPosition = catFigure.transform.position;
        tailParticleEmiter.transform.position = catPosition;
        vTailParticleEnd = catPosition;
        // The smoke travels from a point offset from this controller to the cat figure. The
        // control point is the midpoint raised 2 units and moved 1 left, which arcs the path.
        vTailParticleStart = transform.position + new UnityEngine.Vector3(0.5f, 0,-0.6f);
        vTailParticleControl = (vTailParticleStart + vTailParticleEnd) * 0.5f + UnityEngine.Vector3.up * 2 + UnityEngine.Vector3.left * 1f;

        iTailParticleEmiterStep = 1;
        tailParticleEmiterK = 0;

        // The first poof marks where the cat vanishes; the second fires at the far end in step 2.
        poofParticleEmiter.transform.position = vTailParticleStart + UnityEngine.Vector3.back;
        poofParticleEmiter.particleEmitter.Emit(100);
    }

    public bool CatFlying()
    {
        // Stays true through all three flight steps, until the cat figure is shown.
        return iTailParticleEmiterStep > 0;
    }

    public void EndCutScene()
    {
        lockFrame = -1;
    }
}
