/*
 * Adds a hover effect to a UI image and reports clicks. On hover it scales the image to 1.1 and
 * swaps in highlightSprite. On exit it restores scale 1 and normalSprite. A click calls onClick
 * with gameName and index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ImageHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
    /// <summary>
    /// Receives gameName and index; with no subscriber, a click does nothing.
    /// </summary>
    public System.Action<string, int> onClick;
    public string gameName;
    public int index;
    public Sprite highlightSprite;
    public Sprite normalSprite;

    private void Awake() {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Shows the normal sprite again when the image is re-enabled, even if it was disabled while
    /// highlighted.
    /// </summary>
    public void OnEnable() {
        if (normalSprite != null) {
            GetComponent<UnityEngine.UI.Image>().sprite = normalSprite;
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
        transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        if (highlightSprite != null) {
            GetComponent<UnityEngine.UI.Image>().sprite = highlightSprite;
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        transform.localScale = new Vector3(1f, 1f, 1f);
        if (normalSprite != null) {
            GetComponent<UnityEngine.UI.Image>().sprite = normalSprite;
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        onClick?.Invoke(gameName, index);
    }
}
