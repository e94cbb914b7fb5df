// Stand-in for NGUI's UIPopupList (NGUI cannot be had here): a list of items; setting the selection sends
// functionName(selection) to eventReceiver.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A drop-down list of items.</summary>
public class UIPopupList : MonoBehaviour
{
	/// <summary>The items.</summary>
	public List<string> items = new List<string>();

	/// <summary>The object told of a new selection.</summary>
	public GameObject eventReceiver;

	/// <summary>The method called on eventReceiver with the selection.</summary>
	public string functionName = "OnSelectionChange";

	string mSelection;

	/// <summary>The chosen item; setting it tells eventReceiver.</summary>
	public string selection
	{
		get { return mSelection; }
		set
		{
			mSelection = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				Engine.Send(eventReceiver, functionName, SendMessageOptions.DontRequireReceiver, value);
			}
		}
	}
}
