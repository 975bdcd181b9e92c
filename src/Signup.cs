using UnityEngine;

/// <summary>
/// The sign-up panel: hidden at start, shown by Login.OnSignUp, closed by its own button.
/// </summary>
public class Signup : MonoBehaviour
{
    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
