/*
 * The example that plays Unity's part: it boots the game as the player loads the boot scene, runs
 * frames through the engine stand-in's hooks and turns each typed line into input. A path whose
 * names hold spaces is written as it is, or in double quotes where the words after it would be
 * taken for part of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Boots the game and runs one command a line: click, key, slide, select, gui, wait, add, set,
/// send, show, quit.
/// </summary>
public static class CHost
{
	/// <summary>
	/// Boots, then runs each line of standard input until the session ends; end of input quits.
	/// --screen WxH[@dpi] is the device's screen.
	/// </summary>
	static int Main(string[] args)
	{
		int? nSeed = null;
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--seed")
				nSeed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
			else if (args[i] == "--screen")
			{
				string[] aScreen = args[i + 1].Split('x', '@');
				Engine.ScreenWidth = int.Parse(aScreen[0], CultureInfo.InvariantCulture);
				Engine.ScreenHeight = int.Parse(aScreen[1], CultureInfo.InvariantCulture);
				Engine.ScreenDpi = aScreen.Length > 2 ? float.Parse(aScreen[2], CultureInfo.InvariantCulture) : 0f;
			}
		Boot(nSeed);
		string sLine;
		while ((sLine = Console.ReadLine()) != null)
			if (!Execute(sLine))
				return 0;
		Execute("quit");
		return 0;
	}

	/// <summary>
	/// Starts the game as the player does: a clean engine, the scene table, the seed, the boot
	/// scene's object with SceneSelector, and the frame at whose end the menu scene loads.
	/// </summary>
	public static void Boot(int? nSeed = null)
	{
		Engine.Reset();
		CSceneTable.Fill(Engine.Scenes);
		if (nSeed.HasValue)
			UnityEngine.Random.seed = nSeed.Value;
		new GameObject("SceneSelector").AddComponent<SceneSelector>();
		Engine.Frame();
	}

	/// <summary>
	/// Runs one command line and the frames it needs, writing to standard output. Returns false
	/// when the session ends: quit, or the game asked to quit.
	/// </summary>
	public static bool Execute(string sLine)
	{
		List<string> lWords = Split(sLine);
		if (lWords.Count == 0)
			return true;
		string sCommand = lWords[0];
		lWords.RemoveAt(0);
		string sError = Run(sCommand, lWords);
		if (sError != null)
			Console.WriteLine("error: " + sError);
		if (sCommand == "quit")
		{
			PlayerPrefs.Save();
			return false;
		}
		return !Engine.QuitRequested;
	}

	/// <summary>
	/// Carries out one command; returns the error line, or null.
	/// </summary>
	private static string Run(string sCommand, List<string> lWords)
	{
		float fValue;
		switch (sCommand)
		{
			case "quit":
				return null;
			case "show":
				Show();
				return null;
			case "wait":
				if (lWords.Count != 1 || !Number(lWords[0], out fValue))
					return "usage: wait <seconds>";
				Frames(fValue);
				return null;
			case "gui":
				Engine.PressGui(string.Join(" ", lWords));
				Engine.Frame();
				return null;
			case "key":
				KeyCode eKey;
				if (lWords.Count != 1 || !Enum.TryParse(lWords[0], true, out eKey))
					return "usage: key <KeyCode>";
				Engine.SetKey(eKey, true);
				Engine.Frame();
				Engine.SetKey(eKey, false);
				Engine.Frame();
				return null;
		}

		// The other commands start with a path; the words after it are counted from the end.
		int nAfter;
		switch (sCommand)
		{
			case "click": nAfter = lWords.Count > 1 && Number(lWords[lWords.Count - 1], out fValue) ? 1 : 0; break;
			case "slide": case "select": case "add": nAfter = 1; break;
			case "set": nAfter = 3; break;
			case "send": nAfter = lWords.Count > 2 ? 2 : 1; break;
			default: return "unknown command: " + sCommand;
		}
		if (lWords.Count <= nAfter)
			return "missing words after " + sCommand;
		string sPath = string.Join(" ", lWords.GetRange(0, lWords.Count - nAfter));
		lWords = lWords.GetRange(lWords.Count - nAfter, nAfter);
		GameObject pTarget = Find(sPath);
		if (pTarget == null)
			return "bad path: " + sPath;

		switch (sCommand)
		{
			case "click":
				Engine.Point(pTarget);
				Engine.SetMouse(true);
				Engine.Frame();
				if (nAfter == 1)
				{
					Number(lWords[0], out fValue);
					Frames(fValue);
				}
				Engine.SetMouse(false);
				Engine.Frame();
				return null;
			case "slide":
				if (!Number(lWords[0], out fValue))
					return "usage: slide <path> <value>";
				pTarget.GetComponent<UISlider>().sliderValue = fValue;
				return null;
			case "select":
				pTarget.GetComponent<UIPopupList>().selection = lWords[0];
				return null;
			case "send":
				if (nAfter == 1)
					pTarget.transform.SendMessage(lWords[0], SendMessageOptions.DontRequireReceiver);
				else
					pTarget.transform.SendMessage(lWords[0], Argument(lWords[1]), SendMessageOptions.DontRequireReceiver);
				return null;
		}

		Type pType = ComponentType(lWords[0]);
		if (pType == null)
			return "unknown component: " + lWords[0];
		if (sCommand == "add")
		{
			typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(pType).Invoke(pTarget, null);
			return null;
		}
		Component pComponent = Engine.GetExisting(pTarget, pType);
		FieldInfo pField = pType.GetField(lWords[1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		// An engine type keeps some inspector values as properties, such as a Transform's localPosition.
		PropertyInfo pProperty = pField == null ? pType.GetProperty(lWords[1], BindingFlags.Public | BindingFlags.Instance) : null;
		if (pComponent == null || (pField == null && (pProperty == null || !pProperty.CanWrite)))
			return "no " + lWords[0] + "." + lWords[1] + " on " + sPath;
		try
		{
			Type pValueType = pField != null ? pField.FieldType : pProperty.PropertyType;
			Type pElement = pValueType.GetElementType();
			object pValue = pValueType.IsEnum ? Enum.Parse(pValueType, lWords[2], true)
				: pElement != null && typeof(UnityEngine.Object).IsAssignableFrom(pElement) ? Assets(pElement, lWords[2])
				: pValueType == typeof(Vector3) ? Vector(lWords[2])
				: Convert.ChangeType(lWords[2], pValueType, CultureInfo.InvariantCulture);
			if (pField != null)
				pField.SetValue(pComponent, pValue);
			else
				pProperty.SetValue(pComponent, pValue);
		}
		catch (Exception)
		{
			return "bad value for " + lWords[1] + ": " + lWords[2];
		}
		return null;
	}

	/// <summary>
	/// A Vector3 written x,y,z.
	/// </summary>
	private static Vector3 Vector(string sWord)
	{
		float[] aValues = Array.ConvertAll(sWord.Split(','), s => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture));
		return aValues.Length == 3 ? new Vector3(aValues[0], aValues[1], aValues[2]) : throw new FormatException(sWord);
	}

	/// <summary>
	/// A list of assets, as the inspector holds it, written as their names with commas between:
	/// blank assets so named.
	/// </summary>
	private static Array Assets(Type pElement, string sNames)
	{
		string[] aNames = sNames.Split(',');
		Array pAssets = Array.CreateInstance(pElement, aNames.Length);
		for (int i = 0; i < aNames.Length; i++)
		{
			UnityEngine.Object pAsset = (UnityEngine.Object)Activator.CreateInstance(pElement);
			pAsset.name = aNames[i];
			pAssets.SetValue(pAsset, i);
		}
		return pAssets;
	}

	/// <summary>
	/// Prints the active screen and overlays, then each active label under them with its text, each
	/// disabled button, and each die rolled since the last reset with the face it shows.
	/// </summary>
	private static void Show()
	{
		Console.WriteLine("screen: " + (CUIManager.ActiveScreen ?? "(none)"));
		Console.WriteLine("overlays: " + string.Join(", ", CUIManager.ActiveOverlays));
		// Unity finds components on active objects only, which tells the active labels and buttons.
		HashSet<UnityEngine.Object> lActive = new HashSet<UnityEngine.Object>(UnityEngine.Object.FindObjectsOfType(typeof(UILabel)));
		lActive.UnionWith(UnityEngine.Object.FindObjectsOfType(typeof(UIButton)));
		List<string> lNames = new List<string>(CUIManager.ActiveOverlays);
		if (CUIManager.ActiveScreen != null)
			lNames.Insert(0, CUIManager.ActiveScreen);
		foreach (string sName in lNames)
		{
			GameObject pObject = Named(sName);
			if (pObject != null)
				ShowUnder(pObject.transform, sName, lActive);
		}
		if (CGameManager.DiceRolled == null)
			return;
		// The face is read back from the die's rotation, with the directions that DiceRoller.RollDice
		// turns faces 1 to 6 to.
		Vector3[] aFaces = { Vector3.right, Vector3.up, Vector3.back, Vector3.forward, Vector3.down, Vector3.left };
		foreach (Transform pThrow in CGameManager.DiceRolled)
		{
			Quaternion pRotation = pThrow.FindChild("Bone001/Dice").rotation;
			int nFace = Array.FindIndex(aFaces, v => Quaternion.LookRotation(v).Equals(pRotation)) + 1;
			Console.WriteLine("dice " + pThrow.parent.gameObject.name + ": " + nFace);
		}
	}

	/// <summary>
	/// Prints the active label and disabled button on this object and on its children, by path.
	/// </summary>
	private static void ShowUnder(Transform pObject, string sPath, HashSet<UnityEngine.Object> lActive)
	{
		UILabel pLabel = Engine.GetExisting<UILabel>(pObject.gameObject);
		if (pLabel != null && pLabel.enabled && lActive.Contains(pLabel))
			Console.WriteLine("label " + sPath + ": " + (pLabel.text ?? "").Replace("\n", "\\n"));
		UIButton pButton = Engine.GetExisting<UIButton>(pObject.gameObject);
		if (pButton != null && lActive.Contains(pButton) && !pButton.isEnabled)
			Console.WriteLine("disabled " + sPath);
		foreach (Transform pChild in pObject)
		{
			int nIndex = 0, nCount = 0;
			foreach (Transform pSibling in pObject)
				if (pSibling.gameObject.name == pChild.gameObject.name)
				{
					if (pSibling == pChild)
						nIndex = nCount;
					nCount++;
				}
			ShowUnder(pChild, sPath + "/" + pChild.gameObject.name + (nCount > 1 ? "[" + nIndex + "]" : ""), lActive);
		}
	}

	/// <summary>
	/// Resolves a path: first a screen or overlay name, else a root object; then for each name the
	/// nearest object of that name below, made as a child if there is none. A name written name[i]
	/// picks the i-th child of that name. Null for a bad path.
	/// </summary>
	private static GameObject Find(string sPath)
	{
		Transform pCurrent = null;
		foreach (string sSegment in sPath.Split('/'))
		{
			string sName = sSegment;
			int nIndex = -1;
			int nOpen = sSegment.LastIndexOf('[');
			if (nOpen > 0 && sSegment.EndsWith("]"))
			{
				if (!int.TryParse(sSegment.Substring(nOpen + 1, sSegment.Length - nOpen - 2), out nIndex) || nIndex < 0)
					return null;
				sName = sSegment.Substring(0, nOpen);
			}
			if (sName.Length == 0)
				return null;
			if (nIndex >= 0)
			{
				IEnumerable pObjects = pCurrent == null ? (IEnumerable)Engine.Roots() : pCurrent;
				pCurrent = null;
				foreach (object pObject in pObjects)
				{
					Transform pCandidate = pObject as Transform ?? ((GameObject)pObject).transform;
					if (pCandidate.gameObject.name == sName && nIndex-- == 0)
					{
						pCurrent = pCandidate;
						break;
					}
				}
				if (pCurrent == null)
					return null;
			}
			else if (pCurrent != null)
				pCurrent = Below(pCurrent, sName) ?? pCurrent.FindChild(sName);
			else
			{
				GameObject pRoot = Named(sName);
				pCurrent = (pRoot != null ? pRoot : GameObject.Find(sName)).transform;
			}
		}
		return pCurrent.gameObject;
	}

	/// <summary>
	/// The object of that name nearest below pFrom, looked for level by level, or null.
	/// </summary>
	private static Transform Below(Transform pFrom, string sName)
	{
		Queue<Transform> lLevel = new Queue<Transform>();
		lLevel.Enqueue(pFrom);
		while (lLevel.Count > 0)
			foreach (Transform pChild in lLevel.Dequeue())
			{
				if (pChild.gameObject.name == sName)
					return pChild;
				lLevel.Enqueue(pChild);
			}
		return null;
	}

	/// <summary>
	/// The live screen or overlay of that name, or null.
	/// </summary>
	private static GameObject Named(string sName)
	{
		return CUIManager.GetScreen(sName) ?? CUIManager.GetOverlay(sName);
	}

	/// <summary>
	/// Runs frames for that many seconds at the current frame rate, until the game quits.
	/// </summary>
	private static void Frames(float fSeconds)
	{
		int nRate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
		for (int i = (int)Math.Round(fSeconds * nRate); i > 0 && !Engine.QuitRequested; i--)
			Engine.Frame();
	}

	/// <summary>
	/// Splits a line into words; text in double quotes is one word.
	/// </summary>
	private static List<string> Split(string sLine)
	{
		List<string> lWords = new List<string>();
		string[] aParts = sLine.Split('"');
		for (int i = 0; i < aParts.Length; i++)
			if (i % 2 == 1)
				lWords.Add(aParts[i]);
			else
				lWords.AddRange(aParts[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
		return lWords;
	}

	/// <summary>
	/// Reads a number written with a dot.
	/// </summary>
	private static bool Number(string sWord, out float fValue)
	{
		return float.TryParse(sWord, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue);
	}

	/// <summary>
	/// A message argument as an animation event carries it: an int, a float, else the text.
	/// </summary>
	private static object Argument(string sWord)
	{
		int nValue;
		float fValue;
		if (int.TryParse(sWord, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue))
			return nValue;
		if (Number(sWord, out fValue))
			return fValue;
		return sWord;
	}

	/// <summary>
	/// The component type of that name: the game's own, NGUI's or the engine's. Null if none.
	/// </summary>
	private static Type ComponentType(string sName)
	{
		Assembly pGame = typeof(SceneSelector).Assembly;
		Type pType = pGame.GetType(sName) ?? pGame.GetType("UnityEngine." + sName);
		return pType != null && typeof(Component).IsAssignableFrom(pType) ? pType : null;
	}
}
