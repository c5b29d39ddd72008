using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs the bar (03_Location) loads through Resources: the bar items put on the shelves
/// (Prefabs/_BarPrefabs/&lt;item prefab&gt;), the pets, the customers
/// (Prefabs/_CharactersPrefabs/&lt;prefab&gt;), the cats (Prefabs/Cats/Cat01..Cat05, one an episode)
/// and the particles (Prefabs/Particles/...). The art is missing: each picture is a blank sprite,
/// and a text label names what it shows.
/// </summary>
public static partial class Scenes
{
	public static readonly string[] catPrefabNames = { "Cat01", "Cat02", "Cat03", "Cat04", "Cat05" };

	static readonly Vector3 baseSize = new Vector3(0.45f, 0.6f, 0.1f);
	static readonly Vector3 shelfSize = new Vector3(0.4f, 0.3f, 0.1f);
	static readonly Vector3 amuletSize = new Vector3(0.9f, 0.5f, 0.1f);

	static void RegisterBarPrefabs()
	{
		CGameData lists = (CGameData)Resources.Load("_GameData", typeof(CGameData));
		foreach (CPotionBaseType item in lists.listOfBaseTypes)
			BarItemPrefab(item.prefab, item.baseType.ToString(), baseSize);
		foreach (CPotionSpice_Mushrooms item in lists.listOfSpices_Mushrooms)
			BarItemPrefab(item.prefab, item.spiceType.ToString(), shelfSize);
		foreach (CPotionSpice_Roots item in lists.listOfSpices_Roots)
			BarItemPrefab(item.prefab, item.spiceType.ToString(), shelfSize);
		foreach (CPotionSpice_Monsters item in lists.listOfSpices_Monsters)
			BarItemPrefab(item.prefab, item.spiceType.ToString(), shelfSize);
		foreach (CPotionSpice_BPowder item in lists.listOfSpices_BPowder)
			BarItemPrefab(item.prefab, item.spiceType.ToString(), shelfSize);
		foreach (CPotionSpice_SPowder item in lists.listOfSpices_SPowder)
			BarItemPrefab(item.prefab, item.spiceType.ToString(), shelfSize);
		foreach (CPotionDecoration item in lists.listOfDecorations)
			BarItemPrefab(item.prefab, item.decorationType.ToString(), shelfSize);
		foreach (CPotionAmulet item in lists.listOfAmulets)
			BarItemPrefab(item.prefab, item.amuletType.ToString(), amuletSize);
		foreach (CPetHelper pet in lists.listOfPets)
			Resources.Prefab("Prefabs/_BarPrefabs/" + pet.prefab, delegate { return PetPrefab(pet.prefab, pet.type.ToString()); });
		foreach (CCharacter character in lists.listOfCharacters)
			Resources.Prefab("Prefabs/_CharactersPrefabs/" + character.prefab, delegate { return CharacterPrefab(character.prefab, character.type.ToString()); });
		foreach (string cat in catPrefabNames)
			Resources.Prefab("Prefabs/Cats/" + cat, delegate { return CatPrefab(cat); });
		Resources.Prefab("Prefabs/Particles/Smoke_Tail", delegate { return Emitter("Smoke_Tail", null); });
		Resources.Prefab("Prefabs/Particles/Smoke_Boom", delegate { return Emitter("Smoke_Boom", null); });
		Resources.Prefab("Prefabs/Particles/Casting", delegate
		{
			GameObject casting = Node("Casting", null, Vector3.zero);
			Emitter("Stars", casting.transform);
			Emitter("Sparks", casting.transform);
			return casting;
		});
	}

	static GameObject Emitter(string name, Transform parent)
	{
		GameObject go = Node(name, parent, Vector3.zero);
		go.AddComponent<ParticleEmitter>().emit = false;
		go.AddComponent<ParticleRenderer>().sharedMaterial = new Material();
		return go;
	}

	/// <summary>
	/// A selection highlight on go: its pointer child (CHighlight_Pointer), faded in while the item
	/// is selected, with an optional label, then the HighlightController.
	/// </summary>
	static HighlightController Highlight(GameObject go, string label)
	{
		MeshRenderer pointer = Sprite("Pointer", go.transform, new Vector3(0f, 0f, -0.01f));
		pointer.gameObject.AddComponent<CHighlight_Pointer>();
		if (label != null)
			Text("Label", pointer.transform, new Vector3(0f, 0.2f, -0.01f), label);
		return go.AddComponent<HighlightController>();
	}

	/// <summary>An item on a shelf: a slot of its area (AreaButtonPointerHighlighted) with its collider.</summary>
	static void BarItemPrefab(string name, string label, Vector3 size)
	{
		Resources.Prefab("Prefabs/_BarPrefabs/" + name, delegate
		{
			GameObject go = Node(name, null, Vector3.zero);
			go.AddComponent<BoxCollider>().size = size;
			Sprite("Image", go.transform, Vector3.zero);
			Text("Label", go.transform, new Vector3(0f, 0f, -0.02f), label);
			Highlight(go, "selected");
			go.AddComponent<AreaButtonPointerHighlighted>();
			return go;
		});
	}

	/// <summary>A customer: the five poses (IDLE, BORED, ANGRY, HAPPY, DRINKING) under CharacterParent.</summary>
	static GameObject CharacterPrefab(string name, string label)
	{
		GameObject go = Node(name, null, Vector3.zero);
		GameObject poses = Node("Character", go.transform, Vector3.zero);
		foreach (string pose in new string[] { "IDLE", "BORED", "ANGRY", "HAPPY", "DRINKING" })
		{
			MeshRenderer sprite = Sprite(pose, poses.transform, Vector3.zero);
			Text("Label", sprite.transform, new Vector3(0f, 0.3f, -0.01f), label);
		}
		go.AddComponent<CharacterStateController>().CharacterParent = poses.transform;
		return go;
	}

	/// <summary>A cat: one faded picture for each of its moods.</summary>
	static GameObject CatPrefab(string name)
	{
		GameObject go = Node(name, null, Vector3.zero);
		CatAnimation cat = go.AddComponent<CatAnimation>();
		cat.catFrames = new List<CatAnimation.CatFrame>();
		foreach (ECatState state in new ECatState[] { ECatState.NORMAL, ECatState.LICKING, ECatState.YEAWING, ECatState.SCRATCHING, ECatState.WAKING, ECatState.SLEEPING })
		{
			CatAnimation.CatFrame frame = new CatAnimation.CatFrame();
			frame.state = state;
			frame.fader = Sprite(state.ToString(), go.transform, Vector3.zero).gameObject.AddComponent<FadeController>();
			cat.catFrames.Add(frame);
		}
		return go;
	}

	/// <summary>A pet: its six pictures (the casting one while it serves a potion) and the helper.</summary>
	static GameObject PetPrefab(string name, string label)
	{
		GameObject go = Node(name, null, Vector3.zero);
		Transform t = go.transform;
		PetHelperController pet = go.AddComponent<PetHelperController>();
		pet.pIdle01 = PetFrame("Idle01", t, label);
		pet.pIdle02 = PetFrame("Idle02", t, label);
		pet.pHidden = PetFrame("Hidden", t, null);
		pet.pBored = PetFrame("Bored", t, label + " (bored)");
		pet.pEyes = PetFrame("Eyes", t, label + " (watching)");
		pet.pCasting = PetFrame("Casting", t, label + " casts a spell");
		pet.soundCast = Resources.Load("Audio/Sounds/PetCast", typeof(AudioClip)) as AudioClip;
		return go;
	}

	static FadeController PetFrame(string name, Transform parent, string label)
	{
		MeshRenderer sprite = Sprite(name, parent, Vector3.zero);
		if (label != null)
			Text("Label", sprite.transform, new Vector3(0f, 0.4f, -0.01f), label);
		return sprite.gameObject.AddComponent<FadeController>();
	}
}
