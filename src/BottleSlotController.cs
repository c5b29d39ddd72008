/*
 * Picks one bottle at random from a fixed row of slot transforms, shows only that one, and tints
 * its water toward a base color. The odds come from per-bottle chance values in game data and the
 * profile's bar items. ShowBottle chooses and activates the bottle and resets the tint to
 * transparent. SetBaseColor sets a target color, and Update eases the water renderer toward it
 * every frame. HideBottle deactivates every slot and stops the tinting. CanRefreshPotion decides
 * whether a hidden bottle may come back, using the attached DeskSlotController and
 * OwenSlotController. An EBootle value cast to int indexes both slotBottles and highlighters, so
 * their order must follow the enum.
 */
using UnityEngine;

public class BottleSlotController : AreaButtonPointer
{
    public Transform[] slotBottles;

    /// <summary>
    /// Parallel to slotBottles and filled once in Awake, so slotBottles must be assigned before
    /// Awake runs; an entry is null when its slot has no HighlightController.
    /// </summary>
    private HighlightController[] highlighters;

    private EBootle bonusBottle = EBootle.NONE;
    private EBootle currentBottle = EBootle.COLD;

    DeskSlotController potionDesk;
    OwenSlotController potionOwen;

    public bool bBottleActive;
    /// <summary>
    /// waterColor is the color being applied and destinyColor is the target. Both start as
    /// transparent black, so water is invisible until SetBaseColor is called.
    /// </summary>
    UnityEngine.Color waterColor = new UnityEngine.Color(0, 0, 0, 0);
    UnityEngine.Color destinyColor = new UnityEngine.Color(0, 0, 0, 0);
    /// <summary>
    /// Null while the bottle is hidden, which is what stops Update from touching any material.
    /// </summary>
    Renderer currentWater = null;

    void Awake()
    {
        highlighters = new HighlightController[slotBottles.Length];
        for (int i = 0; i < slotBottles.Length; i++)
        {
            highlighters[i] = slotBottles[i].GetComponent<HighlightController>();
        }

        bBottleActive = true;
        isEnabled = true;
    }

    void Start()
    {
        ShowBottle();
    }

    void Update()
    {
        if (currentWater != null)
        {
            // The color is applied before the lerp step, so the renderer shows the previous
            // frame's value. The factor 10 * deltaTime at 60 fps is about 0.17, closing roughly a
            // sixth of the remaining gap each frame. Above 0.1 s per frame, Color.Lerp clamps the
            // factor to 1 and the color jumps to the target.
            currentWater.material.color = waterColor;
            waterColor = UnityEngine.Color.Lerp(waterColor, destinyColor, 10 * Time.deltaTime);
        }
    }

    public void SetBaseColor(EPotionBase color)
    {
        // NONE fades the water back to transparent; any other value indexes listOfBaseTypes by its
        // enum number.
        if (color == EPotionBase.NONE)
        {
            destinyColor = new UnityEngine.Color(0, 0, 0, 0);
        }
        else
        {
            destinyColor = CGameData.Instance().listOfBaseTypes[(int)color].color;
        }
    }

    public void SetDeskPotion(DeskSlotController c)
    {
        potionDesk = c;
    }

    public void SetOwenPotion(OwenSlotController o)
    {
        potionOwen = o;
    }

    /// <summary>
    /// Returns true only while the bottle is hidden and an Owen slot controller is attached that
    /// can refresh. If a desk controller is also attached, it must agree too. A desk controller on
    /// its own always gives false.
    /// </summary>
    public bool CanRefreshPotion()
    {
        if (!bBottleActive)
        {
            bool hasPotionDesk = false, hasPotionOwen = false;
            if (potionDesk != null)
            {
                hasPotionDesk = true;
            }
            if (potionOwen != null)
            {
                hasPotionOwen = true;
            }

            if (hasPotionOwen && hasPotionDesk)
            {
                if (potionDesk.CanRefreshBottle() && potionOwen.CanRefreshBottle())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (hasPotionOwen)
            {
                if (potionOwen.CanRefreshBottle())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public void HideBottle()
    {
        // Uses the bottle chosen by the last ShowBottle, so it must run before a new bottle is
        // picked.
        highlighters[(int)currentBottle].SetHighlightState(EHighlightState.OFF);

        bBottleActive = false;
        isEnabled = false;
        for (int i = 0; i < slotBottles.Length; i++)
        {
            slotBottles[i].gameObject.SetActiveRecursively(false);
        }

        // Clearing the renderer stops Update's tinting until ShowBottle sets a new one.
        currentWater = null;
    }

    public void ShowBottle()
    {
        int count = 0;

        CBarItemsData barData = CProfileManager.Instance().CurrentProfile().barItemsData;
        CGameData gd = CGameData.Instance();

        //random values for bottle types
        int testValue_1 = gd.listOfBottles[0].chanceToGet;
        // Candles halve the classic share and add 30 to every extra bottle type's weight, shifting
        // the odds away from the classic bottle.
        if(CProfileManager.Instance().CurrentProfile().barItemsData.bCandles)
        {
            testValue_1 /= 2;
        }
        int testValue_2 = testValue_1;
        int testValue_3 = testValue_1;
        int testValue_4 = testValue_1;
        int candlesChanse = CProfileManager.Instance().CurrentProfile().barItemsData.bCandles ? 30 : 0;

        //chance to get new not classic bottle
        if (barData.bottleSlot1 == EBootle.MONEY)
        {
            testValue_2 = testValue_3 = testValue_4 = testValue_1 + gd.listOfBottles[1].chanceToGet + candlesChanse;
        }

        //chance to get new not classic bottle
        if (barData.bottleSlot2 == EBootle.AUTO)
        {
            testValue_4 = testValue_3 = testValue_2 + gd.listOfBottles[2].chanceToGet + candlesChanse;
        }

        //chance to get new not classic bottle
        if (barData.bottleSlot3 == EBootle.COLD)
        {
            testValue_4 = testValue_3 + gd.listOfBottles[3].chanceToGet + candlesChanse;
        }

        // The integer Random.Range excludes its upper bound. In the example, 0–29 is CLASSIC,
        // 30–79 is MONEY, AUTO never comes up, and 80–119 is COLD. With no slots unlocked, every
        // threshold is equal and the result is always CLASSIC.
        int randomValue = Random.Range(0, testValue_4);
        if (randomValue < testValue_1)
        {
            currentBottle = EBootle.CLASSIC;
        }
        else
        {
            if (randomValue < testValue_2)
            {
                currentBottle = EBootle.MONEY;
            }
            else
            {
                if (randomValue < testValue_3)
                {
                    currentBottle = EBootle.AUTO;
                }
                else
                {
                    currentBottle = EBootle.COLD;
                }
            }
        }

        // Every slot except the chosen index is deactivated, so exactly one bottle object is
        // active.
        for (int i = 0; i < (int)currentBottle; i++)
        {
            slotBottles[i].gameObject.SetActiveRecursively(false);
        }

        slotBottles[(int)currentBottle].gameObject.SetActiveRecursively(true);

        for (int i = (int)currentBottle + 1; i < slotBottles.Length; i++)
        {
            slotBottles[i].gameObject.SetActiveRecursively(false);
        }

        bBottleActive = true;
        isEnabled = true;

        // The chosen bottle needs a child named "Water" whose first child carries the renderer
        // that gets tinted.
        currentWater = slotBottles[(int)currentBottle].FindChild("Water").GetChild(0).renderer;
        // The applied color and the target are both reset, so a newly shown bottle starts empty
        // until SetBaseColor is called.
        currentWater.material.color = waterColor = new UnityEngine.Color(0, 0, 0, 0);
        SetBaseColor(EPotionBase.NONE);
    }

    public EBootle GetBottle()
    {
        return currentBottle;
    }

    public void SetBonusBottle(EBootle bottle)
    {
        bonusBottle = bottle;
    }

    public void SetBottlePrefab(Transform t)
    {
    }

    /// <summary>
    /// Returns the highlighter of the bottle picked last, even while it is hidden.
    /// </summary>
    public HighlightController GetHighlight()
    {
        return highlighters[(int)currentBottle];
    }

    public bool IsBottleActive()
    {
        return bBottleActive;
    }
}
