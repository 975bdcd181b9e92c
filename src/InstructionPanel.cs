/*
 * Exposes a background image and text through a static instance that Awake sets, so the panel
 * awakened most recently is the one reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionPanel : MonoBehaviour 
{
    public Image BG;
    public Text Txt;

    public static InstructionPanel instance { get; set; }
    private void Awake()
    {
        instance = this;
    }
}
