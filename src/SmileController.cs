/*
 * Swaps mood icons with a two-phase scale animation and moves the icon holder toward per-character
 * frame positions read from CSmilesPositions. SetMood records the outgoing and incoming states.
 * Update shrinks the outgoing child to zero, then deactivates it and activates and grows the
 * incoming one, each phase taking about a third of a second at scaleSpeed 3. SetCharacter must run
 * before SetPosition or PlaceOnPosition so the lookup uses the right character row.
 */
using UnityEngine;

/// <summary>
/// Shows one mood icon at a time; each mood state is the index of a child transform, and states at
/// or past LEAVING have no icon.
/// </summary>
public class SmileController : MonoBehaviour 
{
	/// <summary>
	/// Child indices of the icon shrinking out and the icon growing in; -1 means none.
	/// </summary>
	private int iOldState = -1;
	private int iNewState = -1;
	/// <summary>
	/// Progress values in 0..1. fOldAnim restarts from 1-fNewAnim, so an icon interrupted mid-grow
	/// shrinks from its current size: fNewAnim 0.4 gives fOldAnim 0.6 and scale 0.4.
	/// </summary>
	private float fOldAnim = 1.0f;
	private float fNewAnim;
	private static float scaleSpeed = 3.0f;
	
	private bool bNewAnim;
	private bool bOldAnim;
	private Vector3 velocity;
	private Vector3 destination;
	
	private int currentFrame;
	private ECustomerType character;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(bOldAnim)
		{
			fOldAnim += Time.deltaTime*scaleSpeed;
			if(fOldAnim > 1.0f)
			{
				fOldAnim = 1.0f;
				bOldAnim = false;
				// Only states below LEAVING map to a child, so any other value skips the visual
				// step but still drives the timing.
				if(iOldState >= 0 && iOldState < (int)ECharacterMoodState.LEAVING) 
				{
					transform.GetChild(iOldState).gameObject.SetActiveRecursively(false);
				}
				// Any negative incoming state is normalised to -1, meaning no icon to grow.
				if(iNewState < 0)
				{
					iNewState = -1;
				}
				else if(iNewState >= 0 && iNewState < (int)ECharacterMoodState.LEAVING) 
				{
					// The incoming icon starts growing only after the outgoing one has fully
					// shrunk.
					bNewAnim = true;
					transform.GetChild(iNewState).gameObject.SetActiveRecursively(true);
				}
			}
			else
			{
				if(iOldState >= 0 && iOldState < (int)ECharacterMoodState.LEAVING) 
				{
					// Example: fOldAnim 0.25 gives scale 0.75.
					transform.GetChild(iOldState).localScale = Vector3.one*(1.0f-fOldAnim);
				}
			}
		}
		if(bNewAnim)
		{
			fNewAnim += Time.deltaTime*scaleSpeed;	
			if(fNewAnim > 1.0f)
			{
				fNewAnim = 1.0f;
				bNewAnim = false;
			}
			if(iNewState >= 0 && iNewState < (int)ECharacterMoodState.LEAVING) 
			{
				transform.GetChild(iNewState).localScale = Vector3.one*fNewAnim;
			}
		}
		
		// Glides toward destination over about one second; PlaceOnPosition snaps instead.
		transform.localPosition = Vector3.SmoothDamp(transform.localPosition, destination, ref velocity, 1.0f);
	}
	
	void OnDrawGizmos ()
	{
		if(CSmilesPositions.characters == null)
		{
			return;
		}
		if((int)character < 0 || (int)character >= CSmilesPositions.characters.Length || 
			currentFrame < 0 || currentFrame >= CSmilesPositions.characters[(int)character].positions.Length)
		{
			return;
		}
		Vector2 framePosition = CSmilesPositions.characters[(int)character].positions[currentFrame];
		Vector3 pos = new Vector3(framePosition.x, framePosition.y, 0.0f);
		// Draws in the parent's local space, matching how destination is applied to localPosition.
		Gizmos.matrix = transform.parent.localToWorldMatrix;
		
		Gizmos.DrawSphere(pos, 0.2f);
	}
	
	public void PlaceOnPosition(int frame)
	{
		// Checks only the upper bounds and logs nothing. It sets destination and position together
		// and clears velocity, so SmoothDamp has nothing left to glide.
		if(CSmilesPositions.characters.Length <= (int)character || CSmilesPositions.characters[(int)character].positions.Length <= frame)
		{
			return;
		}
		Vector2 framePosition = CSmilesPositions.characters[(int)character].positions[frame];
		destination.x = framePosition.x;
		destination.y = framePosition.y;
		transform.localPosition = destination;
		velocity = Vector3.zero;
	}
	
	public void SetPosition(int frame)
	{
		if((int)character < 0 || (int)character >= CSmilesPositions.characters.Length || 
			frame < 0 || frame >= CSmilesPositions.characters[(int)character].positions.Length)
		{
			Debug.Log("Brakuje klatki dla "+character + "("+(int)character+") "+frame);
			return ;
		}
		// currentFrame only feeds the gizmo; the actual movement happens in Update toward
		// destination.
		currentFrame = frame;
		Vector2 framePosition = CSmilesPositions.characters[(int)character].positions[frame];
		destination.x = framePosition.x;
		destination.y = framePosition.y;
	}
	public void SetMood(ECharacterMoodState state)
	{	
		int newState = (int)state;
		// Case one: no shrink is running. The current icon becomes the outgoing one, and the new
		// one waits for Update to finish the shrink. Repeating the current state does nothing.
		if(iNewState != newState && !bOldAnim)
		{
			iOldState = iNewState;
			fOldAnim = 1.0f-fNewAnim;
			bOldAnim = true;
			iNewState = newState;
			fNewAnim = 0.0f;
			bNewAnim = false;
		}
		else if(iNewState != newState)
		{
			// Deactivates the replaced pending icon unless it is the same child that is shrinking
			// out.
			if(iNewState >= 0 && iNewState < (int)ECharacterMoodState.LEAVING && iNewState != iOldState)
			{
				transform.GetChild(iNewState).gameObject.SetActiveRecursively(false);
			}
			fNewAnim = 0.0f;
			iNewState = newState;
			bNewAnim = true;
			if(iNewState >= 0 && iNewState < (int)ECharacterMoodState.LEAVING) 
			{
				transform.GetChild(iNewState).gameObject.SetActiveRecursively(true);
				transform.GetChild(iNewState).localScale = Vector3.zero;
			}
		}
	}
	
	public void SetCharacter(ECustomerType character)
	{
		this.character = character;
	}
}
