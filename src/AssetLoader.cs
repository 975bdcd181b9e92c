using System.Collections;
using UnityEngine;

/// <summary>
/// Fetches a game's asset bundle from the address in GameSettings.
/// </summary>
public class AssetLoader : MonoBehaviour
{
    private static AssetLoader assetLoader;

    public static AssetLoader Instance
    {
        get
        {
            if (assetLoader == null)
            {
                assetLoader = FindObjectOfType<AssetLoader>();
            }
            return assetLoader;
        }
    }

    /// <summary>
    /// Downloads the bundle; the scene it holds is the one named sceneName. Waits until the
    /// download ends, so callers can yield on it one bundle at a time.
    /// </summary>
    public IEnumerator DownloadAsset(string bundleName, string sceneName, bool flag)
    {
        GameSettings settings = GameSettings.Instance;
        string path = settings.useTestAssetURL ? settings.testAssetBundlePath : settings.assetBundlePath;
        WWW www = new WWW(path + bundleName);
        while (!www.isDone)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Downloaded " + bundleName + " for " + sceneName);
        }
        else
        {
            Debug.Log("Download of " + bundleName + " failed: " + www.error);
        }
    }
}
