/*
 * Reports a history row click to UIManager, using the row GameObject's name as the item id.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHistoryItem : MonoBehaviour
{
    public void selectButton()
    {
        string itemId = transform.name;

        UIManager.Instance.GameHistoryItemClicked(itemId);
    }
}
