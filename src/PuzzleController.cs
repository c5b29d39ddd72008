/*
 * Builds a touch-driven drag-and-drop puzzle from the children of a source node and a destination
 * node. Each source child is wrapped in a new PuzzleElementBase object and each destination child
 * in a new PuzzleTargetBase object, both parented here and spaced in z by list index. Start pairs
 * each target with every element whose name shares the same third underscore-separated segment.
 * Update passes each touch to TestTouch, which holds one dragged element per finger id and
 * forwards begin, move and release to that element. On release, CheckSnap tests the element
 * against its matching targets; snapped elements leave the active list, and OnPuzzleDone fires
 * when that list becomes empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("BelleVel/PlanktonFramework/Puzzle/Puzzle Controller")]
public class PuzzleController : MonoBehaviour
{
    public delegate void PuzzleDoneDelegate();

    /// <summary>
    /// Static copies that every PuzzleElementBase reads in its Update. Start first copies the
    /// inspector fields below into them, then overwrites them with the ResolutionManager values at
    /// the end of Start.
    /// </summary>
    public static bool _IsExposeUp = true;
    public static Vector3 _vExposeUp = new Vector3(0, 0.5f, 0);
    public bool IsExposeUp = true;
    public Vector3 vExposeUp = new Vector3(0, 0.5f, 0);

    public PuzzleMinigame puzzle;

    public Transform ElementsDest;

    public Transform ElementsSrc;
    public PuzzleDoneDelegate OnPuzzleDone;
    public Material puzzleHighlightMaterial;
    private Material puzzleMaterial;
    private float startWeight;

    private List<Transform> puzzlePieces = new List<Transform>();
    private List<Transform> puzzleTargets = new List<Transform>();
    /// <summary>
    /// Move raycasts are masked to layerBoard and grab raycasts to layerElement, so these numbers
    /// must match the layers the scene's colliders use.
    /// </summary>
    private static int layerBoard = 8;
    private static int layerElement = 9;

    private List<PuzzleElementBase> listOfActivePieces = new List<PuzzleElementBase>();
    private List<PuzzleTargetBase> listOfTargets = new List<PuzzleTargetBase>();
    public bool TargetsOneToOne = true;
    /// <summary>
    /// Target z is puzzleTargetZero + index * puzzleTargetOffset, and piece z is computed the same
    /// way with the piece constants. For index 2 that gives -0.003 for a target and -0.12 for a
    /// piece, so every piece sits at a more negative z than any target.
    /// </summary>
    public static float puzzleTargetZero = -0.001f;

    public static float puzzleTargetOffset = -0.001f;

    public static float puzzlePieceZero = -0.1f;

    public static float puzzlePieceOffset = -0.01f;

    /// <summary>
    /// Maps a touch finger id to the element that finger is dragging, so several fingers can drag
    /// different pieces at once.
    /// </summary>
    private Dictionary<int, PuzzleElementBase> dictionaryOfDraggedElements = new Dictionary<int, PuzzleElementBase>();

    /// <summary>
    /// The scale is applied in the first Update rather than in Start; OnTouchMoved divides drag
    /// deltas by this same puzzle_scale.
    /// </summary>
    private bool firstUpdate = true;

    private void Awake()
    {
        // When the inspector fields are left empty, the source and destination nodes are looked up
        // as children by name.
        if (ElementsSrc == null)
        {
            ElementsSrc = transform.FindChild("ElementsSrc");
        }
        if (ElementsDest == null)
        {
            ElementsDest = transform.FindChild("ElementsDest");
        }

        Material puzzleMaterial = ElementsSrc.GetChild(0).GetComponentInChildren<Renderer>().sharedMaterial;
    }

    private void Start()
    {
        // Scrolling is switched off so that finger drags move pieces instead.
        InputController.Instance().IsScrollAllowed = false;
        _IsExposeUp = IsExposeUp;
        _vExposeUp = vExposeUp;

        // Puts this object on the board layer, which is the layer the TouchPhase.Moved raycast is
        // masked to.
        this.gameObject.layer = layerBoard;

        //Fill Target nodes into the list
        foreach (Transform target in ElementsDest)
        {
            puzzleTargets.Add(target);
        }

        //Fill Element nodes into the list
        foreach (Transform piece in ElementsSrc)
        {
            puzzlePieces.Add(piece);
        }

        //Create PuzzleElements and UNZip the Puzzle items
        for (int i = 0; i < puzzlePieces.Count; i++)
        {
            Transform piece = puzzlePieces[i];

            //CreatingPuzzleElementHere
            PuzzleElementBase pe = CreatePuzzleElement(piece);

            // Pieces are added in creation order, so a piece's list index matches the z index it
            // was given in CreatePuzzleElement.
            listOfActivePieces.Add(pe);
        }

        //Create PuzzleTarget
        for (int i = 0; i < puzzleTargets.Count; ++i)
        {
            Transform target = puzzleTargets[i];
            PuzzleTargetBase pt = CreatePuzzleTarget(target);
            listOfTargets.Add(pt);
            // The original target transform is now a child of the new target object and is hidden
            // along with all its children.
            target.gameObject.SetActiveRecursively(false);

            foreach (PuzzleElementBase element in listOfActivePieces)
            {
                // The names carry a "PuzzleElement_" or "PuzzleTarget_" prefix, so segment 2 is
                // the second underscore segment of the original child's name. For example,
                // "piece_07" and "slot_07" both give "07" and are paired. Every name needs at
                // least two underscore segments.
                string[] elementName = element.name.Split('_');
                string[] targetName = pt.name.Split('_');
                if (elementName[2] == targetName[2])
                {
                    pt.listOfElements.Add(element);
                }
            }
        }

        _IsExposeUp = ResolutionManager.Instance().puzzle_expose;
        _vExposeUp = ResolutionManager.Instance().puzzle_exposeOffset;
    }

    /// <summary>
    /// Wraps a source child in a new element object under this controller, places it, gives it the
    /// next z layer and starts a fade-in.
    /// </summary>
    public PuzzleElementBase CreatePuzzleElement(Transform t)
    {
        //Create Gameobject placeholder for PuzzleElement
        GameObject go = new GameObject("PuzzleElement_" + t.name);
        go.transform.parent = transform;
        // The source's world position becomes the wrapper's local position. SetAssignedTransform
        // then reparents the source under the wrapper at local zero, so the piece appears at the
        // wrapper's position.
        go.transform.localPosition = t.position;

        //Create PuzzleElement Logic
        PuzzleElementBase pe = go.AddComponent<PuzzleElementBase>();
        pe.SetAssignedTransform(t);
        pe.gameObject.layer = layerElement;

        //Offset Element
        Vector3 pos = go.transform.localPosition;
        // The count is read before the caller adds this element to the list, so it equals the new
        // element's index.
        pos.z = GetZOfIndex(listOfActivePieces.Count);
        go.transform.localPosition = pos;

        FadeController fc = go.AddComponent<FadeController>();
        fc.Show();
        return pe;
    }

    public PuzzleTargetBase CreatePuzzleTarget(Transform t)
    {
        //Create Gameobject placeholder for PuzzleTarget
        GameObject go = new GameObject("PuzzleTarget_" + t.name);
        go.transform.parent = this.transform;
        go.transform.localPosition = t.position;

        //Create PuzzleTarget Logic
        PuzzleTargetBase pt = go.AddComponent<PuzzleTargetBase>();
        pt.SetAssignedTransform(t);

        //Offset Target
        Vector3 vpos = go.transform.localPosition;
        // The z index comes from listOfTargets.Count before the caller adds this target, so it
        // equals the target's position in that list.
        vpos.z = GetZOfTargetIndex(listOfTargets.Count);
        go.transform.localPosition = vpos;

        return pt;
    }

    void Update()
    {
        if (firstUpdate)
        {
            ResolutionManager rm = ResolutionManager.Instance();
            this.transform.localScale = rm.puzzle_scale;
            firstUpdate = false;
        }
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            // Every active touch is handled separately by finger id.
            TestTouch(t.position, t.phase, t.fingerId);
        }
    }

    /// <summary>
    /// hit.point is in world space and is passed as-is to the element's touch handlers.
    /// </summary>
    private void TestTouch(Vector3 pos, TouchPhase phase, int fingerID)
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(pos);

        switch (phase)
        {
            case TouchPhase.Began:
                {
                    // raycast down to make sure we are not clicking blocke element

                    bool continuerCasting = true;
                    // The unmasked raycast finds the nearest collider of any layer. If that
                    // collider is not on the element layer, something covers the piece and the
                    // grab is refused.
                    if (Physics.Raycast(ray, out hit, Camera.main.farClipPlane))
                    {
                        
                        if (hit.collider != null && hit.collider.gameObject.layer != layerElement)
                            continuerCasting = false;
                    }

                    //here grab it!
                    if (continuerCasting && Physics.Raycast(ray, out hit, Camera.main.farClipPlane, 1 << layerElement))
                    {
                        // When the collider sits on a child mesh, the element component is looked
                        // for two levels up. If it is still null, the Contains check below rejects
                        // it.
                        PuzzleElementBase pe = hit.transform.gameObject.GetComponent<PuzzleElementBase>();
                        //Hack
                        if (pe == null)
                            pe = hit.transform.parent.parent.gameObject.GetComponent<PuzzleElementBase>();

                        // Snapped pieces are no longer in the list, so they cannot be grabbed
                        // again; nor can a piece another finger already holds.
                        if (listOfActivePieces.Contains(pe) && !dictionaryOfDraggedElements.ContainsValue(pe))
                        {
                            // The piece is restacked before it is stored, so the held piece is
                            // given the most negative z of the active pieces.
                            ReorderPieces(pe);
                            dictionaryOfDraggedElements[fingerID] = pe;
                            pe.OnTouchDown(hit.point);
                            SoundManager.Instance().PlaySound(puzzle.soundClick, 1);
                        }
                    }
                    break;
                }
            case TouchPhase.Moved:
                {
                    // Moves from fingers that hold no piece are ignored, and a move only counts
                    // when the ray hits the board layer.
                    if (dictionaryOfDraggedElements.ContainsKey(fingerID))
                    if (Physics.Raycast(ray, out hit, Camera.main.farClipPlane, 1 << layerBoard))
                    {
                        PuzzleElementBase element = dictionaryOfDraggedElements[fingerID];
                        element.OnTouchMoved(hit.point);
                    }
                    break;
                }
            case TouchPhase.Canceled:
            case TouchPhase.Ended:
                {
                    if (dictionaryOfDraggedElements.ContainsKey(fingerID))
                    {
                        PuzzleElementBase element = dictionaryOfDraggedElements[fingerID];
                        // OnTouchUp runs first because it sets up the return-home motion and the
                        // highlight material. SnapTo, called from CheckSnap, then overrides the
                        // motion and applies that material.
                        element.OnTouchUp(puzzleHighlightMaterial);
                        dictionaryOfDraggedElements.Remove(fingerID);

                        if (CheckSnap(element))
                        {
                            listOfActivePieces.Remove(element);

                            if (listOfActivePieces.Count == 0)
                            {
                                // The finish effect on the shared highlight material is scheduled
                                // 2.6 seconds ahead, just before OnPuzzleDone fires.
                                puzzleHighlightMaterial.SetFloat("_StartTime", Time.time + 2.6f);
                                if (OnPuzzleDone != null)
                                    OnPuzzleDone();
                            }

                            // Picks either correct-move sound with equal odds.
                            if (UnityEngine.Random.value > 0.5f)
                            {
                                SoundManager.Instance().PlaySound(puzzle.soundCorrectMove0, 1);
                            }
                            else
                                SoundManager.Instance().PlaySound(puzzle.soundCorrectMove1, 1);
                        }
                        else
                            SoundManager.Instance().PlaySound(puzzle.soundBadMove, 1);
                    }
                    break;
                }
        }

    }

    /// <summary>
    /// Returns true when the released element lies within range of a target that lists it. That
    /// target is then removed from listOfTargets, so it can accept no further pieces.
    /// </summary>
    private bool CheckSnap(PuzzleElementBase element)
    {
        //Ignore Z 
        Vector3 vElementPosition = element.transform.position;
        vElementPosition.z = 0;
        Vector3 vTargetPosition;
        PuzzleTargetBase targetToRemove = null;
        foreach (PuzzleTargetBase target in listOfTargets)
        {

            Debug.Log(target.name + " " + element.name);

            if (target.listOfElements.Contains(element))
            {
                Debug.Log("Testing: " + element.name + " on target: " + target.name);

                //Ignore Z 
                vTargetPosition = target.transform.position;
                vTargetPosition.z = 0;
                // The squared distance in the x-y plane is compared with 0.2, a radius of about
                // 0.447 units. An offset of (0.3, 0.3) gives 0.18 and snaps; an offset of (0.4,
                // 0.3) gives 0.25 and does not.
                float distance = Vector3.SqrMagnitude(vTargetPosition - vElementPosition);
                if (distance <= 0.2f)
                {
                    element.SnapTo(target.transform);
                    // Clearing the list stops any other element from matching this target in a
                    // later check.
                    target.listOfElements.Clear();

                    targetToRemove = target;//HACK
                }
            }

        }

        if (targetToRemove != null)//HACK
        {
            listOfTargets.Remove(targetToRemove);//HACK
            return true;
        }

        return false;
    }

    private float GetZOfTargetIndex(int index)
    {
        return puzzleTargetZero + index * puzzleTargetOffset;
    }

    private float GetZOfIndex(int index)
    {
        return puzzlePieceZero + index * puzzlePieceOffset;
    }

    /// <summary>
    /// Moves the grabbed piece to the end of the list and renumbers z for every active piece. For
    /// [A, B, C] with A grabbed, the list becomes [B, C, A] with z values -0.1, -0.11 and -0.12.
    /// Only vCurrentPosition is written; each element copies it to its transform in its own Update.
    /// </summary>
    private void ReorderPieces(PuzzleElementBase topElement)
    {
        listOfActivePieces.Remove(topElement);
        listOfActivePieces.Add(topElement);

        for (int i = 0; i < listOfActivePieces.Count; i++)
        {
            Vector3 pos = listOfActivePieces[i].vCurrentPosition;
            pos.z = GetZOfIndex(i);
            listOfActivePieces[i].vCurrentPosition = pos;
        }
    }
}
