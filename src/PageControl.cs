using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The pager under a list: previous and next buttons, the page number and a blocker shown while
/// a page loads.
/// </summary>
public class PageControl : MonoBehaviour
{
    public Button increaseBtn;
    public Button decreaseBtn;
    public Text pageNumberTxt;
    public GameObject blocker;

    public void EnableBlocker(bool enable)
    {
        blocker.SetActive(enable);
    }

    public void RemoveListeners()
    {
        increaseBtn.onClick.RemoveAllListeners();
        decreaseBtn.onClick.RemoveAllListeners();
    }

    public void AddListeners(UnityAction call, bool increase)
    {
        if (increase)
        {
            increaseBtn.onClick.AddListener(call);
        }
        else
        {
            decreaseBtn.onClick.AddListener(call);
        }
    }
}
