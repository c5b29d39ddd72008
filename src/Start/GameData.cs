using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// The game data, kept in one place: the "_GameData" prefab (CGameData.Instance() instantiates it
/// when the scene holds none) with the item lists read from Resources/Data/items.json and the
/// three dialog box prefabs; and the reader of the data files (Resources/Data/*.json, plain JSON
/// with enums by name) into the game's own [Serializable] classes and objects.
/// </summary>
public static partial class Scenes
{
	static JsonSerializerOptions jsonOptions;

	/// <summary>The prefabs the game loads through Resources.</summary>
	public static void RegisterPrefabs()
	{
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

	/// <summary>A data file of the game's Resources (a JSON object) read into the fields of target that it names.</summary>
	public static void ReadData(string path, object target)
	{
		foreach (JsonProperty property in ReadData<JsonElement>(path).EnumerateObject())
		{
			FieldInfo field = target.GetType().GetField(property.Name);
			field.SetValue(target, property.Value.Deserialize(field.FieldType, jsonOptions));
		}
	}

	static GameObject GameDataPrefab()
	{
		CGameData data = Node("_GameData", null, Vector3.zero).AddComponent<CGameData>();
		ReadData("Data/items", data);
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
