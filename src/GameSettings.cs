/*
 * Holds server, asset and REST settings for live and test builds in one asset, loaded lazily from
 * Resources.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameSettings", menuName = "ScriptableObjects/Settings", order = 1)]
public class GameSettings : ScriptableObject
{

    private static GameSettings instance;

    public static GameSettings Instance{
         get{
             if (instance == null){
                // Loaded on first access and then cached; a missing asset or one of another type
                // yields null, so the next access tries again.
                instance = Resources.Load("GameAssets/GameSettings") as GameSettings;
             }
             return instance;
         }
     }

    public string buildName;
    public string host;
    public int port;
    public string zone;
    public string testHost;
    public int testPort;
    public string testZone;

    public string buildPath;
    public string assetBundlePath;
    public string testAssetBundlePath;

    public string restUrl;

    public bool useTestServer;

    public bool useTestAssetURL;

}
