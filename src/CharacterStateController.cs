/*
 * Displays a customer by cross-fading among the children of CharacterParent, one child per
 * customer state. Awake collects a FadeController for each child in order, adding one where
 * missing, and hides them all. SetCustomerView maps IDLE, BORED, ANGRY, HAPPY and DRINKING to
 * child indexes 0 to 4, so the children must be in that order. FadeConShow shows the new face and
 * keeps the old one behind it for 0.15 s, after which Update hides it. NONE hides every face.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterStateController : MonoBehaviour
{
    public ECustomerState customerState;
    List<FadeController> listOfCharacterFadeController;

    public Transform CharacterParent;

    PotionController potionOrderedController;

    void Awake()
    {
        listOfCharacterFadeController = new List<FadeController>();
        AddFadeControllers(CharacterParent, listOfCharacterFadeController);
    }

    FadeController customerPrevController;
    FadeController customerCurrentController;
    /// <summary>
    /// A negative value means no hide is pending. FadeConShow sets it to 0.15 s.
    /// </summary>
    float customerHideTimer = -1;

    public void SetCustomerView(ECustomerState state)
    {
        switch (state)
        {
            case ECustomerState.IDLE:
                {
                    FadeConShow(listOfCharacterFadeController, 0, ref customerPrevController, ref customerCurrentController, ref customerHideTimer);
                    break;
                }
            case ECustomerState.BORED:
                {
                    FadeConShow(listOfCharacterFadeController, 1, ref customerPrevController, ref customerCurrentController, ref customerHideTimer);
                    break;
                }
            case ECustomerState.ANGRY:
                {
                    FadeConShow(listOfCharacterFadeController, 2, ref customerPrevController, ref customerCurrentController, ref customerHideTimer);
                    break;
                }
            case ECustomerState.HAPPY:
                {
                    FadeConShow(listOfCharacterFadeController, 3, ref customerPrevController, ref customerCurrentController, ref customerHideTimer);
                    break;
                }
            case ECustomerState.DRINKING:
                {
                    FadeConShow(listOfCharacterFadeController, 4, ref customerPrevController, ref customerCurrentController, ref customerHideTimer);
                    break;
                }
            case ECustomerState.NONE:
                {
                    FadeConShow(listOfCharacterFadeController, -1, ref customerPrevController, ref customerCurrentController, ref customerHideTimer);
                    break;
                }
        }
    }

    public void Leave()
    {
        SetCustomerView(ECustomerState.NONE);
    }

    void AddFadeControllers(Transform parent, List<FadeController> list)
    {
        int childCount = parent.childCount;
        // With no children, an error is logged and the list stays empty.
        if (childCount == 0)
        {
            Debug.LogError("NO CHILDS!!! " + this.name);
            return;
        }
        for (int i = 0; i < childCount; i++)
        {
            Transform t = parent.GetChild(i);
            FadeController f = t.gameObject.GetComponent<FadeController>();
            if (f == null)
            {
                f = t.gameObject.AddComponent<FadeController>();
            }
            f.Hide();
            list.Add(f);
        }
    }

    void Update()
    {
        // The timer keeps counting down after the hide fires, until it goes negative and stops.
        if (customerHideTimer >= -0f)
        {
            customerHideTimer -= Time.deltaTime;
            if (customerHideTimer <= 0)
            {
                if (customerPrevController != null)
                {
                    customerPrevController.Hide();
                    customerPrevController = null;
                }

            }
        }
    }

    void FadeConShow(List<FadeController> faders, int whichOne, ref FadeController prev, ref FadeController current, ref float hideTimer)
    {
        // NONE clears current but leaves prev and the timer as they are, so a pending hide of prev
        // still runs.
        if (whichOne == -1)
        {
            foreach (FadeController f in faders)
            {
                f.Hide();
            }
            current = null;
            return;
        }
        // Asking for the face already shown does nothing, so no timer restarts.
        if (current != faders[whichOne])
        {
            hideTimer = 0.15f;
            if (current != null)
            {
                // The outgoing face moves 0.01 along -z and the incoming one is put back at z 0,
                // so the two never share depth. A face left several times keeps its offset until
                // it is shown again.
                current.transform.localPosition += UnityEngine.Vector3.back * 0.01f;
            }

            UnityEngine.Vector3 v = faders[whichOne].transform.localPosition;
            v.z = 0;
            faders[whichOne].transform.localPosition = v;
            // Switching again within 0.15 s hides the still-waiting face at once, so at most two
            // faces are ever visible.
            if(prev!=null)
            {
                prev.Hide();
            }
            prev = current;
            current = faders[whichOne];
            current.Show();
        }
    }
}
