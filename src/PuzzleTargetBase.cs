/*
 * Holds the elements a target can accept, filled by the controller from name matches, and adopts
 * the target's visual transform as a child.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BelleVel/PlanktonFramework/Puzzle/PuzzleTargetBase")]
public class PuzzleTargetBase : MonoBehaviour {
    public List<PuzzleElementBase> listOfElements = new List<PuzzleElementBase>();
    /// <summary>
    /// Reparents the target visual under this object at local zero and keeps its world scale as its
    /// local scale.
    /// </summary>
    public void SetAssignedTransform(Transform t)
    {
        Vector3 lossyScale = t.lossyScale;
        t.parent = this.transform;
        t.localPosition = Vector3.zero;
        t.localScale = lossyScale; //Preserve original Scale
    }

    public void SetEnabled(bool active)
    {
    }
}
