// Stand-in for Unity's Resources (Unity cannot be had here): Load reads the file Resources/<path>.<ext> beside
// the assembly. .xml/.txt/.bytes give a TextAsset with the bytes; .ogg/.wav a blank AudioClip; .png a blank
// Texture2D; .prefab a blank inactive template GameObject (not a scene root) whose placeholder file is empty or
// has lines naming the game's components the prefab carries ("HouseCard") and array lengths
// ("EquipmentCard.mpTintSprites 3": that many components on new children), or a reference left empty
// ("HouseCard.mpCardPrefab null"). Missing: null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Assets loaded by path.</summary>
	public class Resources
	{
		static Dictionary<string, Object> mLoaded = new Dictionary<string, Object>();

		/// <summary>The asset at the path (without extension) under Resources, or null.</summary>
		public static Object Load(string path)
		{
			Object asset;
			if (mLoaded.TryGetValue(path, out asset) && asset) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			foreach (string ext in new[] { ".xml", ".txt", ".bytes", ".ogg", ".wav", ".png", ".prefab" })
			{
				if (!File.Exists(file + ext)) continue;
				if (ext == ".ogg" || ext == ".wav") asset = new AudioClip();
				else if (ext == ".png") asset = new Texture2D();
				else if (ext == ".prefab") asset = MakePrefab(name, File.ReadAllLines(file + ext));
				else asset = new TextAsset { bytes = File.ReadAllBytes(file + ext) };
				asset.name = name;
				mLoaded[path] = asset;
				return asset;
			}
			return null;
		}

		/// <summary>Frees a loaded asset: nothing is held, so nothing is done.</summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		/// <summary>Frees unused assets: nothing is held, so nothing is done.</summary>
		public static void UnloadUnusedAssets()
		{
		}

		/// <summary>The template of a prefab placeholder.</summary>
		static GameObject MakePrefab(string name, string[] lines)
		{
			GameObject prefab = new GameObject(name, false);
			prefab.mActiveSelf = false;
			Assembly game = typeof(Resources).Assembly;
			foreach (string line in lines)
			{
				string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				string[] parts = words[0].Split('.');
				Type type = game.GetType(parts[0]) ?? game.GetType("UnityEngine." + parts[0]);
				if (type is null) throw new InvalidDataException(name + ".prefab names an unknown component: " + parts[0]);
				Component component = Engine.GetExisting(prefab, type) ?? prefab.AddComponent(type);
				if (parts.Length < 2) continue;
				FieldInfo field = type.GetField(parts[1]);
				if (words[1] == "null")
				{
					// A reference the prefab leaves empty (the code sets it at run time).
					field.SetValue(component, null);
					continue;
				}
				Type element = field.FieldType.GetElementType();
				Array array = Array.CreateInstance(element, int.Parse(words[1]));
				for (int i = 0; i < array.Length; i++)
				{
					GameObject child = new GameObject(parts[1], false);
					child.transform.parent = prefab.transform;
					array.SetValue(child.AddComponent(element), i);
				}
				field.SetValue(component, array);
			}
			return prefab;
		}

		/// <summary>Forgets (and destroys) every loaded asset.</summary>
		internal static void Forget()
		{
			foreach (Object asset in mLoaded.Values) Engine.Bury(asset);
			mLoaded.Clear();
		}
	}
}
