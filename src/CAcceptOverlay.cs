/*
 * Overlay that shows a message with an OK button that hides it.
 */
using UnityEngine;

public class CAcceptOverlay : CGameScreen {

	private UILabel mpAcceptText;

	/// <summary>
	/// Caches the label through a fixed child path, so SetText works only after Awake has run on an
	/// active object and that path exists.
	/// </summary>
	private void Awake () {
		mpAcceptText = transform.FindChild("GUILayer/Anchor - Center/Overwrite/Text_SocialMedia").GetComponent<UILabel>();
	}
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	private void Update () 
	{

	}
	
	public override void OnButtonPress()
	{
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			string buttonName = hit.collider.gameObject.name;
			switch (buttonName)
			{
				case "Button_OK":
					CUIManager.HideOverlay("Accept", -1f);
					break;
				default:
					break;
			}
		}
	}

	public void SetText(string newText)
	{
		mpAcceptText.text = newText;
	}
}
