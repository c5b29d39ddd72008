// Stand-in for the GREE platform's native properties plug-in (namespace GreeNative): there is no
// native GREE side; the properties are read, passed through the game's customizer, and each one
// that would be sent is written to the log.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GreeNative
{
	public interface IPropertiesCustomization
	{
		string PropertiesDirectory { get; }
		Hashtable CustomizeProperties(Hashtable properties);
	}

	public static class Properties
	{
		public static IPropertiesCustomization PropertiesCustomizer { get; set; }
	}

	public static class UnityToNativeProperties
	{
		/// <summary>
		/// Reads the text asset PropertiesDirectory + "properties" (lines "key=value"; no file: no
		/// properties), lets the customizer change them, and logs "[GREE] send key=value" for each,
		/// in key order, then "[GREE] sent N properties from DIRECTORY".
		/// </summary>
		public static void LoadAndSendPropertiesToNative()
		{
			IPropertiesCustomization customizer = Properties.PropertiesCustomizer;
			if (customizer == null)
			{
				Debug.LogError("[GREE] no properties customizer set");
				return;
			}
			Hashtable properties = new Hashtable();
			TextAsset file = Resources.Load(customizer.PropertiesDirectory + "properties", typeof(TextAsset)) as TextAsset;
			if (file != null)
				foreach (string line in file.text.Split('\n'))
				{
					int eq = line.IndexOf('=');
					if (eq > 0)
						properties[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
				}
			properties = customizer.CustomizeProperties(properties);
			if (properties == null)
				return;
			List<string> keys = new List<string>();
			foreach (object key in properties.Keys)
				keys.Add(key.ToString());
			keys.Sort(System.StringComparer.Ordinal);
			foreach (string key in keys)
				Debug.Log("[GREE] send " + key + "=" + properties[key]);
			Debug.Log("[GREE] sent " + keys.Count + " properties from " + customizer.PropertiesDirectory);
		}
	}
}
