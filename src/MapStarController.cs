/*
 * Flies a star or bottle sprite along a quadratic Bezier arc from startPosition to endPosition.
 * StartMove computes the control point and arms the flight. Update waits one duration, then
 * reveals the sprite and trail, and moves, spins and scales it until it ends with a particle burst
 * and a sound. Awake caches the trail settings so that each flight restores them after the burst.
 */
using UnityEngine;

public class MapStarController : MonoBehaviour
{
	public float	duration = 1.0f;
	
	/// <summary>
	/// Control point weights: 2 and 3 put it at (2·start + 3·end) / 5, three fifths of the way to
	/// the end, before the bend is added.
	/// </summary>
	public float	startPositionWage = 2.0f;
	public float	endPositionWage = 3.0f;
	public Vector2 bendMultiplayer = new Vector2(0.5f, 1.0f);
	private Renderer starRenderer;
	private Renderer bottleRenderer;

	private ParticleEmitter particles;
	public AudioClip soundNewLevel;
	
	public Transform	startPosition;
	public Transform	endPosition;
	
	private Vector3 controlPoint;

	private float	currentTime;
	private bool	isAnimating;
	
	private Vector3 randomVelocity;
	private float emission;
	private float minLife;
	private float maxLife;
	
	private bool nIsBottle;
	
	public static Vector3	Bezier2( Vector3 Start, Vector3 Control, Vector3 End, float t)
	{
		// At t = 0.5 this gives 0.25·Start + 0.5·Control + 0.25·End; the curve bends toward
		// Control without passing through it.
		return (1.0f - t) * (1.0f - t) * Start + 2.0f * t * (1.0f - t) * Control + t * t * End;
	}
	
	void Awake()
	{
		starRenderer = transform.FindChild("Star").transform.GetChild(0).renderer;
		bottleRenderer = transform.FindChild("Botle").transform.GetChild(0).renderer;
		
		particles = transform.FindChild("Particles").particleEmitter;
			
		starRenderer.enabled = false;
		bottleRenderer.enabled = false;
		particles.emit = false;
		
		this.randomVelocity = particles.rndVelocity;
		this.emission = particles.minEmission;
		this.minLife = particles.minEnergy;
		this.maxLife = particles.maxEnergy;
		
		isAnimating = false;
		
	}
	
	public void	StartMove (bool isBottle)
	{
		controlPoint = startPosition.position * startPositionWage + endPosition.position * endPositionWage;
		controlPoint /= startPositionWage + endPositionWage;
		Vector3 bend = endPosition.position - startPosition.position;
		bend.z = 0;
		// Both branches give a perpendicular whose y equals |bend.x|, so the arc always bows
		// upward. Its length equals the gap, and bendMultiplayer then scales it.
		if (bend.x < 0)
		{
			bend = Vector3.Cross(bend, Vector3.forward);
		}
		else
		{
			bend = Vector3.Cross(bend, Vector3.back);
		}
		bend.x *= bendMultiplayer.x;
		bend.y *= bendMultiplayer.y;
		controlPoint += bend;
		isAnimating = true;
		// Starting at -1 gives a wait of one duration before the sprite appears.
		currentTime = -1;
		
		nIsBottle = isBottle;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isAnimating)
		{
			if (currentTime < 0)
			{
				currentTime += Time.deltaTime / duration;
				// On the frame that crosses 0 the block below also runs, so time advances twice in
				// that frame.
				if (currentTime >= -0)
				{
					bottleRenderer.enabled = nIsBottle;
					starRenderer.enabled = !nIsBottle;;
					
					particles.rndVelocity = randomVelocity;
					particles.minEmission = particles.maxEmission = this.emission;
					particles.emit = true;
					particles.minEnergy = minLife;
					particles.maxEnergy = maxLife;
				}
			}
			
			if (currentTime >= -0)
			{
				currentTime += Time.deltaTime / duration;
				if (currentTime > 1)
				{
					currentTime = 1;
				}
		
				Vector3 position = Bezier2(startPosition.position, controlPoint, endPosition.position, currentTime);
				position.z = startPosition.position.z;
				transform.localPosition = position;

				// 723 degrees is two full turns plus three, so the sprite spins twice while
				// settling to the target's angle.
				transform.localRotation = Quaternion.Euler(0, 0, Mathf.Lerp(723, endPosition.rotation.eulerAngles.z, currentTime));
				transform.localScale = Vector3.Lerp(startPosition.localScale, endPosition.localScale, currentTime);
				
				if (currentTime >= 1)
				{
					isAnimating = false;
					
					// These burst values overwrite the trail settings, which the next flight's
					// reveal restores from the Awake cache.
					particles.rndVelocity = new Vector3(3, 3, 0);
					particles.minEmission = particles.maxEmission = 400;
					particles.minEnergy = 0.15f;
					particles.maxEnergy = 0.5f;
					particles.emit = false;
					particles.Emit(90);
					SoundManager.Instance().PlaySound(soundNewLevel);
				}
			}
		}
	}
}
