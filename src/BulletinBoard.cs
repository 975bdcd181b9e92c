using UnityEngine;

/// <summary>
/// The news ticker bar of the lobby.
/// </summary>
public class BulletinBoard : MonoBehaviour
{
    public GameObject ticker;

    public void Enable(bool enable)
    {
        ticker.SetActive(enable);
    }
}
