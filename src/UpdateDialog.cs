using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player that the server runs another version and this one must be upgraded.
/// </summary>
public class UpdateDialog : MonoBehaviour
{
    public Text msgTxt;

    public void Upgrade()
    {
        msgTxt.text = "A new version is available. Please upgrade from " + Application.version + ".";
    }
}
