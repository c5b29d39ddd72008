using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts, read once from Resources/Texts/strings.txt. Every key is a group of lines
/// (a single text is a group of one line), so Get(key) is Get(key, 0).
/// File format: one entry a line, KEY, a tab, then the text as it is (a trailing space is kept).
/// Lines with the same key make a group, indexed 0, 1, ... in file order. A literal \n in the text
/// becomes a new line. Blank lines and lines starting with # are skipped.
/// A missing key (or index) gives back the key itself, with one warning per key.
/// </summary>
public class LocKit
{
	private static LocKit instance;
	private Dictionary<string, List<string>> groups = new Dictionary<string, List<string>>();
	private HashSet<string> warnedKeys = new HashSet<string>();

	public static LocKit Instance()
	{
		if (instance == null)
		{
			instance = new LocKit();
			instance.Load();
		}
		return instance;
	}

	/// <summary>
	/// The first line of the key's group. Called on the type (LocKit.Get("X")); a call on an
	/// instance (LocKit.Instance().Get("X")) binds to the instance Get below.
	/// </summary>
	public static string Get(string key)
	{
		return Instance().Get(key, 0);
	}

	public string Get(string key, int index = 0)
	{
		List<string> group;
		if (groups.TryGetValue(key, out group) && index >= 0 && index < group.Count)
		{
			return group[index];
		}
		if (warnedKeys.Add(key))
		{
			Debug.LogWarning("LocKit: no text for " + key + " [" + index + "]");
		}
		return key;
	}

	public int GetGroupLength(string groupKey)
	{
		List<string> group;
		if (groups.TryGetValue(groupKey, out group))
		{
			return group.Count;
		}
		if (warnedKeys.Add(groupKey))
		{
			Debug.LogWarning("LocKit: no group " + groupKey);
		}
		return 0;
	}

	private void Load()
	{
		TextAsset asset = Resources.Load("Texts/strings", typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("LocKit: Texts/strings not found");
			return;
		}
		string[] lines = asset.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Trim().Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			int tab = line.IndexOf('\t');
			if (tab < 0)
			{
				Debug.LogWarning("LocKit: strings line " + (i + 1) + " has no tab");
				continue;
			}
			string key = line.Substring(0, tab).Trim();
			string text = line.Substring(tab + 1).Replace("\\n", "\n");
			List<string> group;
			if (!groups.TryGetValue(key, out group))
			{
				group = new List<string>();
				groups.Add(key, group);
			}
			group.Add(text);
		}
	}
}
