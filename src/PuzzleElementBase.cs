/*
 * Moves and animates one puzzle piece, whose visible transform it adopts as a child. Touch calls
 * from the controller set flags and targets, and Update advances every animation from those flags
 * each frame. These animations are the shadow fade, the raise while held, the scale pop, the slide
 * back home, the snap glide and the delayed material swap. The final position is always
 * vCurrentPosition plus the raise offset vExposePosition. SnapTo ends dragging for good: it
 * disables the colliders and hands the piece to the snap and material animations.
 */
using UnityEngine;

[AddComponentMenu("BelleVel/PlanktonFramework/Puzzle/PuzzleElementBase")]
public class PuzzleElementBase : MonoBehaviour
{
    private bool isAnimSnap;

    private Vector3 startPos;

    private Vector3 stopPos;

    private float speed;

    private float weight;

    private bool isAnimScale;

    private bool isAnimUp;

    private float scaleWeight;

    private Vector3 startScale;

    private Vector3 stopScale;
    
    /// <summary>
    /// The raise offset is kept apart from vCurrentPosition so that SmoothDamp can ease it in and
    /// out without disturbing the dragged position.
    /// </summary>
    public Vector3 vExposePosition = Vector3.zero;
    private Vector3 vExposeVelocity = Vector3.zero;
    /// <summary>
    /// The home position recorded in Start, to which a released piece slides back when it does not
    /// snap.
    /// </summary>
    private Vector3 rootPosition;
    private bool backing = false;
    private GameObject shadow;
    private bool isShadowDisapear = false;
    private float fShadowDisapear;
    private Transform assignedTransform;
    /// <summary>
    /// The logical position without the raise. The controller's ReorderPieces writes its z, and
    /// Update adds vExposePosition to it every frame.
    /// </summary>
    public Vector3 vCurrentPosition;
    private Material newMaterial;
    private Material oldMaterial;
    private float unlinkMaterialWeight;
    private bool isUnlinkingMaterial;

    private Vector3 oldPos = Vector3.zero;
    private Vector3 velocity = Vector3.zero;
    private float smoothTime = 0.3f;

    /// <summary>
    /// The shadow starts at this offset and slides to zero while it fades after release.
    /// </summary>
    Vector3 vDisplacement = new Vector3(0.04f, -0.04f, 0);
    Color shadowColor = new Color(0, 0, 0, 0.5f);

    private void Start()
    { 
        rootPosition = this.transform.localPosition;
        vCurrentPosition = this.transform.localPosition;
    }

    /// <summary>
    /// Reparents the piece under this object at local zero. Its former world scale becomes its
    /// local scale, and that scale is kept as the start of the grab scale animation.
    /// </summary>
    public void SetAssignedTransform(Transform t)
    {
        this.assignedTransform = t;
        Vector3 lossyScale = t.lossyScale;
        t.parent = this.transform;
        t.localPosition = Vector3.zero;
        t.localScale = lossyScale; //Preserve original Scale
        startScale = t.localScale;
    }

    public virtual void OnTouchDown(Vector3 localPosition)
    {
        // z is zeroed so drag deltas only move the piece in x and y.
        oldPos = localPosition;
        oldPos.z = 0;
        stopScale = Vector3.one;
        isAnimScale = true;
        isAnimUp = true;
        backing = false;

        MeshFilter mf = base.transform.GetComponentInChildren<MeshFilter>();
        Renderer r = base.transform.GetComponentInChildren<Renderer>();

        // The first grab creates a shadow from a copy of the mesh and a tinted material instance.
        // Later grabs reuse the shadow if it still exists and only reset its offset, tint and
        // fade.
        if (mf != null && shadow == null)
        {
            shadow = new GameObject("Shadow");
            shadow.transform.parent = this.transform;
            shadow.transform.localPosition = vDisplacement;
            MeshFilter shadowFilter =  shadow.AddComponent<MeshFilter>();
            shadowFilter.mesh = mf.mesh;
            MeshRenderer shadowRenderer = shadow.AddComponent<MeshRenderer>();
            shadowRenderer.material = r.material;
            shadowRenderer.material.color = shadowColor;
            isShadowDisapear = false;
            fShadowDisapear = 0;
            
        }
        else if (mf != null)
        {
            shadow.transform.parent = this.transform;
            shadow.transform.localPosition = vDisplacement;
            MeshRenderer shadowRenderer = shadow.GetComponent<MeshRenderer>();
            shadowRenderer.material = r.material;
            shadowRenderer.material.color = shadowColor;
            isShadowDisapear = false;
            fShadowDisapear = 0;
        }
    }

    /// <summary>
    /// Adds the finger's world-space movement, divided by the board scale, to vCurrentPosition.
    /// With a scale of 2, a 0.4-unit finger move shifts the piece 0.2 local units.
    /// </summary>
    public virtual void OnTouchMoved(Vector3 localPosition)
    {
        Vector3 delta = localPosition - oldPos;
        delta.z = 0;

        //Scale speed
        ResolutionManager rm = ResolutionManager.Instance();

        delta.x = delta.x / rm.puzzle_scale.x;
        delta.y = delta.y / rm.puzzle_scale.y;
         

        oldPos = localPosition;
        this.vCurrentPosition += delta;

        //Hack for SmoothDamp
        this.rootPosition.z = this.transform.localPosition.z;
    }
    /// <summary>
    /// Starts the reverse scale, the lower and the slide home, and stores mat with the piece's
    /// texture for a possible snap. The shadow starts fading and the SmoothDamp velocity is reset.
    /// </summary>
    public virtual void OnTouchUp(Material mat)
    {
        isAnimUp = false;
        isAnimScale = true;
        backing = true;
        Renderer r = base.transform.GetComponentInChildren<Renderer>();
        oldMaterial = r.sharedMaterial;
        newMaterial = mat;
        newMaterial.mainTexture = oldMaterial.mainTexture;

        isShadowDisapear = true;

        //Set inertia
        this.velocity = Vector3.zero;
    }

    // Update is called once per frame
    private void Update()
    {
        if (isShadowDisapear)
        {
            // The shadow fades out over 0.2 seconds, or is destroyed at once when a snap starts.
            fShadowDisapear += Time.deltaTime * 5;
            if (fShadowDisapear > 1 || isAnimSnap)
            {
                GameObject.Destroy(shadow);
                isShadowDisapear = false;
                shadow = null;
            }
            else
            {
                Color sc = shadow.renderer.material.color;
                sc.a = Mathf.Lerp(shadowColor.a, 0, fShadowDisapear);
                shadow.renderer.material.color = sc;
                shadow.transform.localPosition = Vector3.Lerp(vDisplacement, Vector3.zero, fShadowDisapear);
            }
        }

        // The raise eases toward _vExposeUp in 0.25 seconds while held and back to zero in
        // smoothTime after release. It is frozen during a snap because SnapTo folds it into the
        // position.
        if (PuzzleController._IsExposeUp)
        {
            if (isAnimSnap == false)
            {
                if (isAnimUp)
                {
                    vExposePosition = Vector3.SmoothDamp(vExposePosition, PuzzleController._vExposeUp, ref vExposeVelocity, 0.25f);
                }
                else
                {
                    vExposePosition = Vector3.SmoothDamp(vExposePosition, Vector3.zero, ref vExposeVelocity, smoothTime);
                }
            }
        }


        if (isUnlinkingMaterial)
        {
            // Five seconds after a snap, the per-object material instance is replaced by the
            // shared newMaterial.
            unlinkMaterialWeight += Time.deltaTime * 1;
            if (unlinkMaterialWeight > 5)
            {
                Renderer r = base.transform.GetComponentInChildren<Renderer>();
                r.sharedMaterial = newMaterial;
                isUnlinkingMaterial = false;
            }
        }

        if (isAnimSnap)
        {
            // speed is the snap duration in seconds, set in SnapTo. A zero distance gives an
            // infinite step, which ends the glide on the first frame.
            weight += Time.deltaTime / speed;
            if (weight >= 1)
            {
                isAnimSnap = false;
                weight = 1;
            }
 

            vCurrentPosition = Vector3.Lerp(startPos, stopPos, weight);
        }

        if (isAnimScale)
        {
            // At 3 per second, the pop from startScale to stopScale, or back, takes about a third
            // of a second.
            if (isAnimUp)
                scaleWeight += Time.deltaTime * 3;
            else
                scaleWeight -= Time.deltaTime * 3;

            // Grabbing ends at scaleWeight 1 (full stopScale), releasing at 0 (back to startScale).
            if (scaleWeight > 1 || scaleWeight < 0)
            {
                isAnimScale = false;
                scaleWeight = isAnimUp ? 1f : 0f;
            }
            scaleWeight = Mathf.Clamp01(scaleWeight);
            assignedTransform.localScale = Animator.easeOutBack(startScale, stopScale, scaleWeight);
        }

        if (backing)
        {
            // The slide home runs only while no snap is in progress, since SnapTo drives
            // vCurrentPosition itself.
            if (isAnimSnap == false)
                vCurrentPosition = Vector3.SmoothDamp(vCurrentPosition, rootPosition, ref velocity, smoothTime);
        }

        this.transform.localPosition = vCurrentPosition + vExposePosition;
    }
    
    /// <summary>
    /// Starts a glide to the target's local position, which shares this object's parent space. It
    /// also disables all colliders so the piece cannot be grabbed again and applies an instance of
    /// the highlight material with its own start time.
    /// </summary>
    public virtual void SnapTo(Transform target)
    {
        // Folding the raise into the position avoids a jump when the raise is zeroed.
        vCurrentPosition += vExposePosition;
        vExposePosition = Vector3.zero;

        Vector3 start = vCurrentPosition;
        Vector3 end = target.localPosition;

        float distance = Vector3.Magnitude(end - start);

        // The glide lasts distance / 5 seconds, so a distance of 0.5 takes 0.1 seconds.
        speed = distance / 5;

        startPos = vCurrentPosition;
        stopPos = target.localPosition;
        isAnimSnap = true;

        Collider[] colliders = base.transform.GetComponentsInChildren<Collider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }

        Renderer r = base.transform.GetComponentInChildren<Renderer>();
        MeshFilter mf = base.transform.GetComponentInChildren<MeshFilter>();
        r.material = newMaterial;
        r.material.SetTexture("_MainTex", r.material.mainTexture);
        // The material's start time is shifted by the y of the mesh's third UV plus 1.4 seconds.
        r.material.SetFloat("_StartTime", Time.time + mf.mesh.uv[2].y + 1.4f);
        isAnimScale = false;
        backing = false;
        isUnlinkingMaterial = true;
        unlinkMaterialWeight = 0;
    }
}
