/*
 * Shows a centred message box with general, modifier and round labels cached by Initialise, and
 * replays the inner glow animation whenever text is set or the highlight state is set.
 */
using UnityEngine;

public class CMessageBoxOverlay : CGameScreen
{
    private UILabel mpGeneral;
    private UILabel mpModifier;
    private UILabel mpRound;

    private GameObject mpInnerGlow;

    public override void Initialise()
    {
        Transform pLayer = transform.FindChild("GUILayer").FindChild("Anchor - Center");

        mpGeneral = pLayer.FindChild("Text_General").GetComponent<UILabel>();
        mpModifier = pLayer.FindChild("Text_Modifier").GetComponent<UILabel>();
        mpRound = pLayer.FindChild("Text_Round").GetComponent<UILabel>();

        mpInnerGlow = pLayer.FindChild("Inner_Glow").gameObject;
    }

    /// <summary>
    /// The optional texts default to empty, so a call with only general text clears the other two
    /// labels.
    /// </summary>
    public void SetText(string generalText, string modText = "", string roundText = "")
    {
        mpGeneral.text = generalText;
        mpModifier.text = modText;
        mpRound.text = roundText;
        mpInnerGlow.animation.Play();
    }

    public void SetHighlightState(bool isActive)
    {
        mpInnerGlow.animation.Play();
    }
}
