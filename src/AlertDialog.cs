using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message box with an OK button that hides it.
/// </summary>
public class AlertDialog : MonoBehaviour
{
    public Text msgTxt;
    public Button okButton;

    public void SetText(string msg)
    {
        msgTxt.text = msg;
    }

    public void ButtonEnable(bool enable)
    {
        okButton.gameObject.SetActive(enable);
    }

    public void OnOk()
    {
        gameObject.SetActive(false);
    }
}
