using UnityEngine;
using UnityEngine.UI;

public class RetryConnection : MonoBehaviour
{
    /// <summary>
    /// Unity creates components itself, so this constructor must not use Unity objects.
    /// </summary>
    public RetryConnection()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
