using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// The game data, kept in one place: the "_GameData" prefab (CGameData.Instance() instantiates it
/// when the scene holds none) with the item lists read from Resources/Data/items.json and the
/// three dialog box prefabs; and the reader of the data files (Resources/Data/*.json, plain JSON
/// with enums by name) into the game's own [Serializable] classes.
/// </summary>
public static partial class Scenes
{
	static bool prefabsRegistered;
	static JsonSerializerOptions jsonOptions;

	/// <summary>The prefabs the game loads through Resources: registered once a process.</summary>
	public static void RegisterPrefabs()
	{
		if (prefabsRegistered)
			return;
		prefabsRegistered = true;
		Resources.Prefab("_GameData", GameDataPrefab);
		RegisterBarPrefabs();
	}

	/// <summary>A data file of the game's Resources (path without extension) read into T.</summary>
	public static T ReadData<T>(string path)
	{
		if (jsonOptions == null)
		{
			jsonOptions = new JsonSerializerOptions();
			jsonOptions.IncludeFields = true;
			jsonOptions.Converters.Add(new JsonStringEnumConverter());
		}
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		return JsonSerializer.Deserialize<T>(asset.text, jsonOptions);
	}

	/// <summary>The lists of Data/items.json, named as CGameData's fields.</summary>
	class ItemLists
	{
		public List<CPotionBottle> listOfBottles;
		public List<CPotionBaseType> listOfBaseTypes;
		public List<CPotionSpice_SPowder> listOfSpices_SPowder;
		public List<CPotionSpice_BPowder> listOfSpices_BPowder;
		public List<CPotionSpice_Monsters> listOfSpices_Monsters;
		public List<CPotionSpice_Roots> listOfSpices_Roots;
		public List<CPotionSpice_Mushrooms> listOfSpices_Mushrooms;
		public List<CPotionDecoration> listOfDecorations;
		public List<CPotionAmulet> listOfAmulets;
		public List<CCharacter> listOfCharacters;
		public List<CPetHelper> listOfPets;
		public List<CItemHelper> listOfHelpers;
		public List<CInAPP> listOfInAPPs;
		public List<COwenItem> listOfOwens;
	}

	static ItemLists items;

	static ItemLists Items()
	{
		if (items == null)
			items = ReadData<ItemLists>("Data/items");
		return items;
	}

	static GameObject GameDataPrefab()
	{
		ItemLists lists = Items();
		CGameData data = Node("_GameData", null, Vector3.zero).AddComponent<CGameData>();
		data.listOfBottles = lists.listOfBottles;
		data.listOfBaseTypes = lists.listOfBaseTypes;
		data.listOfSpices_SPowder = lists.listOfSpices_SPowder;
		data.listOfSpices_BPowder = lists.listOfSpices_BPowder;
		data.listOfSpices_Monsters = lists.listOfSpices_Monsters;
		data.listOfSpices_Roots = lists.listOfSpices_Roots;
		data.listOfSpices_Mushrooms = lists.listOfSpices_Mushrooms;
		data.listOfDecorations = lists.listOfDecorations;
		data.listOfAmulets = lists.listOfAmulets;
		data.listOfCharacters = lists.listOfCharacters;
		data.listOfPets = lists.listOfPets;
		data.listOfHelpers = lists.listOfHelpers;
		data.listOfInAPPs = lists.listOfInAPPs;
		data.listOfOwens = lists.listOfOwens;
		data.prefabCat = DialogBoxPrefab("DialogBoxCat");
		data.prefabPlayer = DialogBoxPrefab("DialogBoxPlayer");
		data.prefabCustomer = DialogBoxPrefab("DialogBoxCustomer");
		return data.gameObject;
	}

	/// <summary>
	/// A speech cloud: nine parts around the text (corners, edges, centre; the centre and edges are
	/// stretched to the wrapped text), its text with a TextWrapper, and the fader that shows it.
	/// Sizes are in the wrapper's units (10 a character, 20 a line).
	/// </summary>
	public static DialogBoxController DialogBoxPrefab(string name)
	{
		return Resources.Prefab(null, delegate
		{
			GameObject go = Node(name, null, Vector3.zero);
			Transform t = go.transform;
			DialogBoxController box = go.AddComponent<DialogBoxController>();
			box.fader = go.AddComponent<FadeController>();
			box.db_C = Sprite("db_C", t, new Vector3(0f, 0f, 0.02f)).transform;
			box.db_L = Sprite("db_L", t, new Vector3(-1f, 0f, 0.02f)).transform;
			box.db_R = Sprite("db_R", t, new Vector3(1f, 0f, 0.02f)).transform;
			box.db_T = Sprite("db_T", t, new Vector3(0f, 0.4f, 0.02f)).transform;
			box.db_B = Sprite("db_B", t, new Vector3(0f, -0.4f, 0.02f)).transform;
			box.db_TL = Sprite("db_TL", t, new Vector3(-1f, 0.4f, 0.02f)).transform;
			box.db_TR = Sprite("db_TR", t, new Vector3(1f, 0.4f, 0.02f)).transform;
			box.db_BL = Sprite("db_BL", t, new Vector3(-1f, -0.4f, 0.02f)).transform;
			box.db_BR = Sprite("db_BR", t, new Vector3(1f, -0.4f, 0.02f)).transform;
			box.sizeGlobal = new Vector2(200f, 80f);
			box.sizeCorner = new Vector2(20f, 20f);
			box.sizeCenter = new Vector2(160f, 40f);
			TextMesh text = Text("Text", t, new Vector3(0f, 0f, -0.01f), string.Empty);
			box.wraper = text.gameObject.AddComponent<TextWrapper>();
			box.wraper.size = new Vector2(400f, 100f);
			return go;
		}).GetComponent<DialogBoxController>();
	}
}
