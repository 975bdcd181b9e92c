/*
 * Hides the object it is attached to when OnClose runs.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
    public void OnClose() {
        gameObject.SetActive(false);
    }
}
