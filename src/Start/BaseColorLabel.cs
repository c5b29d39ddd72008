using UnityEngine;

/// <summary>
/// The console's view of a potion's liquid, whose base the game shows only by its colour: the
/// TextMesh on this object names the potion base whose colour the source renderer has (BURNED once
/// it has gone nearer to black). It only reads the colour the game set.
/// </summary>
public class BaseColorLabel : MonoBehaviour
{
	public Renderer source;

	private TextMesh text;

	void Awake()
	{
		text = GetComponent<TextMesh>();
	}

	void Update()
	{
		Color c = source.sharedMaterial.color;
		string best = EPotionBase.BURNED.ToString();
		float bestDistance = c.r * c.r + c.g * c.g + c.b * c.b;
		foreach (CPotionBaseType b in CGameData.Instance().listOfBaseTypes)
		{
			float d = (c.r - b.color.r) * (c.r - b.color.r) + (c.g - b.color.g) * (c.g - b.color.g) + (c.b - b.color.b) * (c.b - b.color.b);
			if (d < bestDistance)
			{
				bestDistance = d;
				best = b.baseType.ToString();
			}
		}
		text.text = best;
	}
}
