using UnityEngine;
using UnityEngine.UI;
public class PopupSTW : MonoBehaviour
{
    public GameObject popUp;
    public Text msgTxt;
    public Button closeBtn;

    private void Awake()
    {
        // Clears listeners set in the inspector so the button only runs ClosePopup, once.
        closeBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.AddListener(ClosePopup);
    }
    public void EnablePopup(string data)
    {
        this.gameObject.SetActive(true);
        msgTxt.text = data;
        // Opening always grows from zero to full size over half a second, even if a previous close
        // tween left it mid-scale. A close still running is cancelled, so its end can't hide it.
        LeanTween.cancel(popUp);
        popUp.transform.localScale = Vector3.zero;
        LeanTween.scale(popUp, new Vector3(1, 1, 1), .5f);
    }
    public void ClosePopup()
    {
        // The object stays active until the shrink finishes, so the close animation stays visible.
        LeanTween.scale(popUp, Vector3.zero, .5f).setOnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }
}
