/*
 * Boot screen that checks the app version against a server before opening the game scene. Start
 * shows the loader background and runs LoadALevel. LoadALevel waits on a WWW request and parses
 * the JSON reply into VersionObject. If the version differs it opens the update panel; otherwise
 * it pauses one second and then loads the scene asynchronously. Update reads the stored
 * AsyncOperation every frame to move the progress slider. Downloading fetches a fixed series of
 * asset bundles one after another through AssetLoader, updating a percentage text between them,
 * and then runs the same version check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;

public class Loader : MonoBehaviour
{
    /// <summary>
    /// This stays null until the scene load starts, which keeps Update from touching the slider
    /// earlier.
    /// </summary>
    private AsyncOperation async;
    public Slider slider;
    public GameObject initialLoaderBg;
    public GameObject downloadingBG;
    public Text downloadText;
    public UpdateDialog updatePanel;
    public AlertDialog alertDialog;

    private void Awake()
    {
    }

     void Start()
    {
        initialLoaderBg.SetActive(true);
        alertDialog.gameObject.SetActive(false);
        StartCoroutine(LoadALevel("wheel"));
    }

    IEnumerator Downloading() {
        downloadingBG.SetActive(true);
        Debug.Log("downloading asset 1");
        downloadText.text = "Downloading Update : 0 %";
        // Each yield waits for the nested download coroutine to finish. The bundles are therefore
        // fetched strictly in this order, and the percentage only advances after the previous
        // bundle completes.
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("stw1", "GameS2WPrint", true));
        Debug.Log("downloading asset 2");
        downloadText.text = "Downloading Update : 16 %";
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("stw2", "GameS2W2Print", true));
        Debug.Log("downloading asset 3");
        downloadText.text = "Downloading Update : 32 %";
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("tc1", "Game90", true));
        Debug.Log("downloading asset 4");
        downloadText.text = "Downloading Update : 48 %";
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("dc1", "GameDC", true));
        Debug.Log("downloading asset 5");
        downloadText.text = "Downloading Update : 64 %";
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("jj1", "GameJJ_PS", true));
        Debug.Log("downloading asset 6");
        downloadText.text = "Downloading Update : 80 %";
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("rt1", "GameR", true));
        downloadText.text = "Downloading Update : 90 %";
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("ab1", "GameAB", true));

        downloadText.text = "Downloading Update : 100 %";
        Debug.Log("downloading complete");
        StartCoroutine(LoadALevel("wheel"));
    }

    string jsonData(WWW www)
    {
        // LoadALevel calls this only after polling isDone, so it receives the response text there.
        if (www.isDone)
        {
            return www.text;
        }
        else
        {
            return "not loaded";
        }
    }

    private IEnumerator LoadALevel(string levelName)
    { //load a level passed in
        string data = string.Empty;
        string versionUrl = "https://versions.example/api/getVersion.php";
        WWW www = new WWW(versionUrl);
        // The loop polls once per frame instead of yielding the WWW itself, and it ends on success
        // and on failure alike.
        while (!www.isDone)
        {
            yield return null;
        }
        // Any non-empty error shows the alert and ends the coroutine, leaving the loader
        // background visible and no scene loading.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            data = jsonData(www);
        }
        else {
            alertDialog.gameObject.SetActive(true);
            alertDialog.SetText("Error Connecting to server");
            Debug.Log("Error Connecting to server");
            yield break;
        }

        // LitJson fills the P, D and M properties by matching JSON key names.
        VersionObject version = JsonMapper.ToObject<VersionObject>(data);

        // This is a plain string comparison. Any difference, including a missing P that maps to
        // null, sends the user to the update panel, and no scene is loaded from here.
        if (version.P != Application.version)
        {
            updatePanel.gameObject.SetActive(true);
            updatePanel.Upgrade();
        }
        else
        {
            downloadingBG.SetActive(false);
            yield return new WaitForSeconds(1f);
            initialLoaderBg.SetActive(false);
            // The AsyncOperation is kept in a field so Update can report its progress.
            async = SceneManager.LoadSceneAsync(levelName); //start loading the Scene async
            yield return async; //returns a asyncOperation
        }
    }

    void Update()
    {
        if (async != null)
        {
            // Unity's async load progress stops at 0.9 until the scene activates, so dividing by
            // 0.9 fills the bar at that point. For example, 0.45 becomes 0.5, and 1.0 divided by
            // 0.9 is clamped to 1.
            slider.value = Mathf.Clamp(async.progress / 0.9f, 0f, 1f);
        }
    }
}

public class VersionObject
{
    public string P { get; set; }
    public string D { get; set; }
    public string M { get; set; }
}
