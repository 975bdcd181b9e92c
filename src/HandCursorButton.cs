using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The handlers fire only with an EventSystem in the scene and a raycast target on this object.
/// </summary>
public class HandCursorButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Vector2 hotSpot;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
    }
}
