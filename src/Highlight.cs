using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks the won seats of a digit game with the selected seat sprite until the next round.
/// </summary>
public class Highlight : MonoBehaviour
{
    private List<GameObject> marked = new List<GameObject>();

    public void Mark(GameObject seat, Sprite sprite)
    {
        gameObject.SetActive(true);
        if (sprite != null)
        {
            seat.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
        }
        seat.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        marked.Add(seat);
    }

    public void Reset()
    {
        foreach (GameObject seat in marked)
        {
            if (seat != null)
            {
                seat.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        marked.Clear();
        gameObject.SetActive(false);
    }
}
