/*
 * Drives the front-end canvas. It shows or hides the login, lobby, loader and dialog panels, keeps
 * the login and the three print flags in PlayerPrefs, and loads each game as an additive scene.
 * Once a game is loaded, its root object is held in game and its GameCentre component in
 * gameInterface. Nearly every other method forwards to one of them, picking the component type by
 * switching on gameType, so these three values must always describe the same game. A game starts
 * with SwitchGame, whose coroutine loads the scene, binds and initialises the interface, shows the
 * game tab and asks GameController to register listeners and send the spawn request. Server
 * replies then arrive through the Update*Response methods, and other code reaches this object
 * through the static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using Aptitude;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using UnityEngine.SceneManagement;
using System.Runtime.InteropServices;
using PrinterComponents;
using UnityEngine.Experimental.PlayerLoop;
using GameUtil;
using LC12;


/// <summary>
/// Scene-wide UI hub. The getters that switch on gameType return null for any type their switch
/// does not list, so callers must handle null when the active game is of another kind.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Interface of the active game. AssignInterface sets it after each load and UnloadGameScene
    /// clears it. The forwarding methods without a null check assume a game is bound.
    /// </summary>
    GameUtil.GameCentre gameInterface;
    #region Attributes

    public bool calculateReportFromGameHistory = false;
    /// <summary>
    /// Set back to true each time WaitForSceneLoad finishes its search of a freshly loaded game
    /// scene.
    /// </summary>
    public bool firstRun = true;
    /// <summary>
    /// Cache behind Instance, filled on first access by searching the scene.
    /// </summary>
    private static UIManager uiManager;

    /* UI Section Game Object (No Overlap)*/

    // Login and Lobby Section
    public GameObject frontPanel;
    public Header header;
    public GameObject login;
    public GameObject lobby;

    // Game Load Section
    public GameObject gameLoader;
    public GameObject stwLoader;

    // Password Section
    public GameObject passwordDialog;

    public GameObject lobbyTab;
    public Text lobbyText;
    public GameObject tripleChanceTab;
    public Text GameNameTxt;

    /// <summary>
    /// Sprite pair shared by the lobby tab and the game tab: the enabled sprite marks the tab in
    /// front and the disabled one the tab behind it (see SwapLobbyTabSprite and SwapTCTabSprite).
    /// </summary>
    public Sprite tabEnableSprite;
    public Sprite tabDisableSprite;

    /// <summary>
    /// Sprites for the key button, chosen by EnablePasswordButton together with the button's
    /// interactable state.
    /// </summary>
    public Sprite pwdDisable;
    public Sprite pwdEnable;

    public GameObject keyBtn;

    public GameObject retryConPanel;

    public GameObject networkErrorPanel;

    public GameObject signupPanel;

    /// <summary>
    /// Prefab that Init copies three times, one copy per bet section, for PlayWinPS to move and
    /// replay.
    /// </summary>
    public GameObject winParticlePrefab;

    /// <summary>
    /// Copy for section 1. It stays inactive until PlayWinPS is called with index 1, which moves it
    /// onto the target and plays it.
    /// </summary>
    [HideInInspector]
    public GameObject section1WinPS;

    [HideInInspector]
    public GameObject section2WinPS;

    [HideInInspector]
    public GameObject section3WinPS;

    public Texture2D cursor;

    /// <summary>
    /// Root object of the loaded game. Every dispatcher reads the component on it that matches
    /// gameType, so this and gameType must change together.
    /// </summary>
    [HideInInspector]
    public GameObject game;

    /* UI Section Game Object (No Overlap)*/

    public GameObject bulletinBoard;
    public GameObject updateDialog;

    /// <summary>
    /// Mirror of the login toggle. RememberToggle flips it, and SaveUser writes it as the last
    /// field of the saved login string.
    /// </summary>
    public bool rememberMe;
    /// <summary>
    /// Full path of Data.json inside the application's data folder, built in Awake.
    /// </summary>
    private string dataPath;

    /// <summary>
    /// Print flags read from PlayerPrefs by LoadGameDetails: a stored 0 means false and any other
    /// value means true.
    /// </summary>
    public bool cancelPrint, claimPrint;

    /// <summary>
    /// Set from the server by UpdateInitResponse and set to the inverse of the checkbox by
    /// AutoClaimT. SendAutoClaimRequest sends its negation.
    /// </summary>
    public bool AutoClaim;

    // Game List and version
    public PrinterComponents.PrinterJob printJob;
    

    /// <summary>
    /// Labels that UpdateGameVersion blanks on Start.
    /// </summary>
    public Text[] gameVersion;
    /// <summary>
    /// Remember-me toggle on the login form, which LoadUser sets to match the saved flag.
    /// </summary>
    public Toggle rememberMeT;

    /// <summary>
    /// Win32 import that reports the id of the process owning a window handle; the id comes back
    /// through the out parameter.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern int GetWindowThreadProcessId(HandleRef handle, out int processId);

    /// <summary>
    /// Win32 import that calls the callback once for each top-level window until the callback
    /// returns false.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "EnumWindows", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr extraData);

    /// <summary>
    /// Win32 import that changes a window's show state; OnMinimizeButtonClick uses it to minimise.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    private static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

    /// <summary>
    /// Win32 import that returns the handle of the calling thread's active window.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
    private static extern IntPtr GetActiveWindow();

    /// <summary>
    /// Callback shape for EnumWindows. It receives a window handle and the extra data given to
    /// EnumWindows, and returns true to keep enumerating.
    /// </summary>
    private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    /// <summary>
    /// Resolved from the active game's component on every read. Only JEETO and DOUBLE_CHANCE_P
    /// provide one, so any other type, or a missing game, gives null.
    /// </summary>
    public GameObject insuffBalanceBox
    {
        get
        {
            GameObject insObj = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { insObj = game.GetComponent<Game>().insuffBalanceBox; break; }
                    case GameType.DOUBLE_CHANCE_P: { insObj = game.GetComponent<GameDC>().insuffBalanceBox; break; }
                }
            }
            return insObj;
        }
    }

    public InputType inputType;

    private AsyncOperation sceneLoadAsync;

    public GameObject alertDialog;

    /// <summary>
    /// Panel shown by ShowMsgPopUp. Its first child must hold a Text for the message.
    /// </summary>
    public GameObject popUpMsg;
    /// <summary>
    /// Broadest of the per-game getters: only NO_GAME and TEZ1 have no branch and fall through to
    /// null, as does a missing game.
    /// </summary>
    public GameObject infoPanel
    {
        get
        {
            GameObject insObj = null;
            if (game)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { insObj = game.GetComponent<Game>().infoPanel; break; }
                    case GameType.GameS2W2_P:
                    case GameType.GameS2W_P: { insObj = game.GetComponent<GameSpinPrint>().infoPanel; break; }
                    case GameType.DOUBLE_CHANCE_P: { insObj = game.GetComponent<GameDC>().infoPanel; break; }
                    case GameType.GameJJ: { insObj = game.GetComponent<GameJoker>().infoPanel; break; }
                    case GameType.SC1: { insObj = game.GetComponent<GameJoker16C>().infoPanel; break; }
                    case GameType.FC1: { insObj = game.GetComponent<Game52C>().infoPanel; break; }
                    case GameType.RT1: { insObj = game.GetComponent<GameR>().infoPanel; break; }
                    case GameType.AB1: { insObj = game.GetComponent<GameAB>().infoPanel; break; }
                    // GameLC12 exposes infoPanel as a component rather than an object, so its
                    // gameObject is taken to return the same type as the other branches.
                    case GameType.LC12_1: { insObj = game.GetComponent<LC12.GameLC12>().infoPanel.gameObject; break; }
                }
            }
            return insObj;
        }
    }

    private bool GameActive = false;

    /// <summary>
    /// Whether tickets are printed. LoadGameDetails seeds it, and printToggle flips and persists
    /// it.
    /// </summary>
    public bool printTicket = true;

    /// <summary>
    /// Kind of game in play. The switches in this class map each value to a component type, a scene
    /// name and an asset bundle name.
    /// </summary>
    public enum GameType
    {
        /// <summary>
        /// Zero value, so gameType reads NO_GAME until SwitchGame first sets it. Most switches in
        /// this class have no branch for it.
        /// </summary>
        NO_GAME,
        RT1,
        JEETO,
        GameJJ,//joker
        GameS2W2_P,
        GameS2W_P,
        DOUBLE_CHANCE_P,
        AB1,//aab baraabar
        TEZ1,
        LC12_1,
        FC1, //52 card game
        SC1,//16c single joker
    }

    /// <summary>
    /// Numbered from 1, so SINGLE is 1, DOUBLE is 2 and TRIPLE is 3.
    /// </summary>
    public enum PayslipType
    {
        SINGLE = 1,
        DOUBLE,
        TRIPLE
    }
    #endregion

    /// <summary>
    /// Same lookup as insuffBalanceBox, reading the R variant from the same two game types.
    /// </summary>
    public GameObject insuffBalanceBoxR
    {
        get
        {
            GameObject insObj = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { insObj = game.GetComponent<Game>().insuffBalanceBoxR; break; }
                    case GameType.DOUBLE_CHANCE_P: { insObj = game.GetComponent<GameDC>().insuffBalanceBoxR; break; }
                }
            }
            return insObj;
        }
    }

    /// <summary>
    /// Bet-slot info panel of a JEETO or DOUBLE_CHANCE_P game; null for every other type.
    /// </summary>
    public GameObject betSlotInfoUI
    {
        get
        {
            GameObject insObj = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { insObj = game.GetComponent<Game>().betSlotInfoUI; break; }
                    case GameType.DOUBLE_CHANCE_P: { insObj = game.GetComponent<GameDC>().betSlotInfoUI; break; }
                }
            }
            return insObj;
        }
    }

    public GameObject betSlotInfoRUI
    {
        get
        {
            GameObject insObj = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { insObj = game.GetComponent<Game>().betSlotInfoRUI; break; }
                    case GameType.DOUBLE_CHANCE_P: { insObj = game.GetComponent<GameDC>().betSlotInfoRUI; break; }
                }
            }
            return insObj;
        }
    }

    /// <summary>
    /// The four sprite getters below share one pattern: they return the colour sprite from Game or
    /// GameDC, and null when no game of those two types is loaded.
    /// </summary>
    public Sprite redImg
    {
        get
        {
            Sprite redImg = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { redImg = game.GetComponent<Game>().redImg; break; }
                    case GameType.DOUBLE_CHANCE_P: { redImg = game.GetComponent<GameDC>().redImg; break; }
                }
            }
            return redImg;
        }
    }

    public Sprite greenImg
    {
        get
        {
            Sprite greenImg = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { greenImg = game.GetComponent<Game>().greenImg; break; }
                    case GameType.DOUBLE_CHANCE_P: { greenImg = game.GetComponent<GameDC>().greenImg; break; }
                }
            }
            return greenImg;
        }
    }

    public Sprite redSelectedImg
    {
        get
        {
            Sprite redSelectedImg = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { redSelectedImg = game.GetComponent<Game>().redSelectedImg; break; }
                    case GameType.DOUBLE_CHANCE_P: { redSelectedImg = game.GetComponent<GameDC>().redSelectedImg; break; }
                }
            }
            return redSelectedImg;
        }
    }


    public Sprite greenSelectedImg
    {
        get
        {
            Sprite greenSelectedImg = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { greenSelectedImg = game.GetComponent<Game>().greenSelectedImg; break; }
                    case GameType.DOUBLE_CHANCE_P: { greenSelectedImg = game.GetComponent<GameDC>().greenSelectedImg; break; }
                }
            }
            return greenSelectedImg;
        }
    }

    /// <summary>
    /// Also covers AB1, unlike the bet-slot getters above.
    /// </summary>
    public GameObject totalPlayInfoUI
    {
        get
        {
            GameObject insObj = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { insObj = game.GetComponent<Game>().totalPlayInfoUI; break; }
                    case GameType.DOUBLE_CHANCE_P: { insObj = game.GetComponent<GameDC>().totalPlayInfoUI; break; }
                    case GameType.AB1: { insObj = game.GetComponent<GameAB>().totalPlayInfoUI; break; }
                }
            }
            return insObj;
        }
    }

    public GameObject totalPlayInfoRUI
    {
        get
        {
            GameObject insObj = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { insObj = game.GetComponent<Game>().totalPlayInfoRUI; break; }
                    case GameType.DOUBLE_CHANCE_P: { insObj = game.GetComponent<GameDC>().totalPlayInfoRUI; break; }
                    case GameType.AB1: { insObj = game.GetComponent<GameAB>().totalPlayInfoRUI; break; }
                }
            }
            return insObj;
        }
    }
    /// <summary>
    /// This getter and those down to winMarker read GameR with no type or null check, so they
    /// assume an RT1 game is loaded.
    /// </summary>
    public GameObject betChipPrefab
    {
        get
        {
            return game.GetComponent<GameR>().betChipPrefab;
        }
    }
    public Transform buttonContainer
    {
        get
        {
            return game.GetComponent<GameR>().buttonContainer;
        }
    }
    public Transform leftButtonContainer
    {
        get
        {
            return game.GetComponent<GameR>().leftButtonContainer;
        }
    }
    public Transform midButtonContainer
    {
        get
        {
            return game.GetComponent<GameR>().midButtonContainer;
        }
    }
    public Transform rightButtonContainer
    {
        get
        {
            return game.GetComponent<GameR>().rightButtonContainer;
        }
    }
    public GameObject winMarker
    {
        get
        {
            return game.GetComponent<GameR>().winMarker;
        }
    }
    
    /// <summary>
    /// Forwards only when a game exists, but still expects that game to carry a GameR.
    /// </summary>
    public void SplitIndicatorTxtUpdate(string split)
    {
        if (game)
        {
            game.GetComponent<GameR>().SplitIndicatorTxtUpdate(split);
        }
    }
    /// <summary>
    /// Highlight object used by ResetHighlight. RT1, LC12_1, SC1 and FC1 have no branch, so it is
    /// null for them.
    /// </summary>
    public GameObject highlight
    {
        get
        {
            GameObject highlight = null;
            if (game != null)
            {
                switch (gameType)
                {
                    case GameType.JEETO: { highlight = game.GetComponent<Game>().highlight; break; }
                    case GameType.GameS2W2_P:
                    case GameType.GameS2W_P: { highlight = game.GetComponent<GameSpinPrint>().highlight; break; }
                    case GameType.DOUBLE_CHANCE_P: { highlight = game.GetComponent<GameDC>().highlight; break; }
                    case GameType.GameJJ: { highlight = game.GetComponent<GameJoker>().highlight; break; }
                    case GameType.AB1: { highlight = game.GetComponent<GameAB>().highlight; break; }
                }
            }
            return highlight;
        }
    }

    public void OnMinimizeButtonClick()
    {
        
        // Minimises whichever window is active for this thread, using the Win32 show-minimised
        // command.
        ShowWindow(GetActiveWindow(), 2);
    
    }

    #region SingletonController
    /// <summary>
    /// Lazily found singleton. Unity's overloaded truth test treats a destroyed instance as
    /// missing, so it is looked up again. It stays null while no UIManager is in the scene.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (!uiManager)
                uiManager = FindObjectOfType(typeof(UIManager)) as UIManager;

            return uiManager;
        }
    }
    #endregion

    /// <summary>
    /// Set by SwitchGame and again by WaitForSceneLoad. Every dispatcher switches on it, so it must
    /// match the component on game.
    /// </summary>
    [HideInInspector]
    public GameType gameType { get; set; }

    void Awake()
    {
        // Built in Awake, so it is set before any Start method runs.
        dataPath = Application.dataPath + "/Data.json";
        Init();
    }

    /// <summary>
    /// Puts the front panels into a known state, restores the saved login and then reads the print
    /// flags. LoadGameDetails must stay after LoadUser, because LoadUser may wipe every PlayerPrefs
    /// key and LoadGameDetails then re-seeds the missing flags as on.
    /// </summary>
    public void Init()
    {
        header.EnableHeader(false);
        passwordDialog.SetActive(false);
        gameLoader.SetActive(false);
        stwLoader.SetActive(false);
        signupPanel.GetComponent<Signup>().Init();
        updateDialog.SetActive(false);
        // The login toggle and the rememberMe field both start off; LoadUser then sets rememberMeT
        // from the saved flag.
        login.GetComponent<Login>().rememberMe.isOn = false;
        rememberMe = false;
        LoadUser();

        // create these win particles at the begining and then use this via pool mechanism
        section1WinPS = Instantiate(winParticlePrefab);
        // All three copies come from the same prefab, so they differ only in where PlayWinPS
        // places them.
        section2WinPS = Instantiate(winParticlePrefab);
        section3WinPS = Instantiate(winParticlePrefab);

        section1WinPS.SetActive(false);
        section2WinPS.SetActive(false);
        section3WinPS.SetActive(false);
        LoadGameDetails();
    }

    /// <summary>
    /// Reads the claim, cancel and print flags, each from its own PlayerPrefs key. A missing key is
    /// written as 1, so on a first run or after a wipe all three flags are true.
    /// </summary>
    public void LoadGameDetails()
    {
        #pragma warning disable CS0618
        if (PlayerPrefs.HasKey("PJPGDcl"))
        {
            // Only 0 turns a flag off; a stored 2 or -1 still reads as true.
            if (PlayerPrefs.GetInt("PJPGDcl") == 0)
            {
                claimPrint = false;
            }
            else
            {
                claimPrint = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("PJPGDcl", 1);
            claimPrint = true;
        }
        if (PlayerPrefs.HasKey("PJPGDccl"))
        {
            if (PlayerPrefs.GetInt("PJPGDccl") == 0)
            {
                cancelPrint = false;
            }
            else
            {
                cancelPrint = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("PJPGDccl", 1);
            cancelPrint = true;
        }

        // printToggle writes this same key, so the choice survives restarts.
        if (PlayerPrefs.HasKey("PJPGDP"))
        {
            if (PlayerPrefs.GetInt("PJPGDP") == 0)
            {
                printTicket = false;
            }
            else
            {
                printTicket = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("PJPGDP", 1);
            printTicket = true;
        }
        #pragma warning restore CS0618
    }

    /// <summary>
    /// Clears every label in gameVersion rather than writing a version into it.
    /// </summary>
    private void UpdateGameVersion()
    {
        foreach (Text gv in gameVersion)
        {
            gv.text = string.Empty;
        }
    }

    void Start()
    {
        UpdateGameVersion();
    }

    /// <summary>
    /// Only the header is updated here. Response methods that carry a balance also pass it to the
    /// game interface.
    /// </summary>
    public void UpdateBalance(int bal)
    {
        header.UpdateBalance(bal);
    }

    /// <summary>
    /// Joins the name, the encrypted password and the remember flag into one comma-separated
    /// string. For example, name "player1" with remember on gives "player1,&lt;Base64&gt;,1". The
    /// password is stored even when remember-me is off, and LoadUser discards it in that case.
    /// </summary>
    public void SaveUser()
    {
        LoginController loginController = GameObject.Find("Main Camera").GetComponent<LoginController>();
        // The password is kept encrypted for this user of the machine (Base64, so it holds no comma).
        string pass = Convert.ToBase64String(System.Security.Cryptography.ProtectedData.Protect(System.Text.Encoding.UTF8.GetBytes(loginController.passInput.text), null, System.Security.Cryptography.DataProtectionScope.CurrentUser));
        string saveString = loginController.nameInput.text + "," + pass + "," + (rememberMe ? "1" : "0");
        Debug.Log("Saving Data : " + loginController.nameInput.text);

        // The key is the app identifier followed by the version, so each new version starts
        // without a saved login.
        PlayerPrefs.SetString(Application.identifier + string.Empty + Application.version, saveString);
    }

    /// <summary>
    /// Restores the login fields from the string SaveUser wrote, or clears them. When a save exists
    /// it needs a Main Camera carrying a LoginController.
    /// </summary>
    public void LoadUser()
    {
        // With no saved entry for this version, the else branch wipes every PlayerPrefs key,
        // including the print flags that LoadGameDetails then restores to their defaults.
        if (PlayerPrefs.HasKey(Application.identifier + string.Empty + Application.version))
        {
            LoginController loginController = GameObject.Find("Main Camera").GetComponent<LoginController>();
            string loadString = PlayerPrefs.GetString(Application.identifier + string.Empty + Application.version);
            Debug.Log("Loading saved user");
            // The name is rebuilt from every field before the last two. For example, "a,b,QUJD,1"
            // splits into four parts: the flag is "1", the password field is "QUJD" and the name
            // is "a,b".
            string[] split = loadString.Split(',');

            // The name may hold commas; the password and the flag are the last two fields.
            bool remembered = (split[split.Length - 1] == "1");

            if (remembered)
            {
                loginController.nameInput.text = string.Join(",", split, 0, split.Length - 2);
                try
                {
                    loginController.passInput.text = System.Text.Encoding.UTF8.GetString(System.Security.Cryptography.ProtectedData.Unprotect(Convert.FromBase64String(split[split.Length - 2]), null, System.Security.Cryptography.DataProtectionScope.CurrentUser));
                }
                catch (Exception)
                {
                    // Saved before the password was encrypted.
                    loginController.passInput.text = split[split.Length - 2];
                }
                // Syncs only the visible toggle; the rememberMe field keeps the value Init gave
                // it.
                rememberMeT.isOn = true;
            }
            else
            {
                // A save whose flag is not "1" empties both inputs.
                loginController.nameInput.text = string.Empty;
                loginController.passInput.text = string.Empty;
                rememberMeT.isOn = false;
            }
        }
        else
        {
            rememberMeT.isOn = false;
            PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// Flips rememberMe and the Login component's toggle together, so the two stay in step as long
    /// as nothing else changes one of them.
    /// </summary>
    public void RememberToggle()
    {
        if (rememberMe)
        {
            login.GetComponent<Login>().rememberMe.isOn = false;
            rememberMe = false;

        }
        else
        {
            login.GetComponent<Login>().rememberMe.isOn = true;
            rememberMe = true;
        }
    }
    public void UpdateNextSpinTxt(string nextSpin)
    {
        if (game)
        {
            switch (gameType)
            {
                // Any type without its own branch, JEETO included, falls to default and reaches
                // Game.
                default:
                    game.GetComponent<Game>().UpdateNextSpinTxt(nextSpin);
                    break;
                case GameType.GameS2W2_P:
                case GameType.GameS2W_P:
                    game.GetComponent<GameSpinPrint>().UpdateNextSpinTxt(nextSpin);
                    break;
                case GameType.DOUBLE_CHANCE_P:
                    game.GetComponent<GameDC>().UpdateNextSpinTxt(nextSpin);
                    break;
                case GameType.GameJJ:
                    game.GetComponent<GameJoker>().UpdateNextSpinTxt(nextSpin);
                    break;
                case GameType.RT1:
                    game.GetComponent<GameR>().UpdateNextSpinTxt(nextSpin);
                    break;
            }
        }
    }


    /// <summary>
    /// Flips printTicket, mirrors it on the active game's print checkbox and stores 0 or 1 under
    /// the key LoadGameDetails reads. printCheckBox comes from gameInterface, so a game must be
    /// bound.
    /// </summary>
    public void printToggle()
    {
        if (printTicket)
        {
            printCheckBox.isOn = false;
            printTicket = false;
            PlayerPrefs.SetInt("PJPGDP", 0);
        }
        else
        {
            printCheckBox.isOn = true;
            printTicket = true;
            PlayerPrefs.SetInt("PJPGDP", 1);
        }
    }

    void Update()
    {
        // Holding C and L together deletes the per-version key built from "PJP" and
        // Application.version, once on each frame both keys stay down.
        if (Input.GetKey(KeyCode.C) && Input.GetKey(KeyCode.L))
        {
            PlayerPrefs.DeleteKey("PJP" + Application.version);
        }
        if (sceneLoadAsync != null && !sceneLoadAsync.isDone)
        {
            float progress = Mathf.Clamp(sceneLoadAsync.progress / 0.9f, 0, 1);
        }
    }

    /// <summary>
    /// Rebuilds slot info only for JEETO and DOUBLE_CHANCE_P.
    /// </summary>
    private void InitSlotInfo()
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.JEETO: { game.GetComponent<Game>().InitSlotInfo(); break; }
                case GameType.DOUBLE_CHANCE_P: { game.GetComponent<GameDC>().InitSlotInfo(); break; }
            }
        }
    }

    /// <summary>
    /// Wires each random-bet button to bet its matching chip in the given section. secRandBetChips
    /// must have at least as many entries as randButtons.
    /// </summary>
    internal void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int i = 0; i < randButtons.Length; i++)
        {
            // Copied into loop locals so each listener keeps its own chip and button. Capturing i
            // instead would leave every listener reading the index after the loop ends.
            int randomChip = secRandBetChips[i];
            Button randButton = randButtons[i];
            // AddListener adds to any earlier listeners, so calling this twice for the same
            // buttons makes each click bet twice.
            randButtons[i].onClick.AddListener(() =>
            {
                RandBet(section, randomChip, randButton);
            });
        }
    }

    /// <summary>
    /// Runs when a button is clicked, so the gameType current at that moment decides which game
    /// receives the bet.
    /// </summary>
    private void RandBet(int section, int randomChip, Button button)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.JEETO: { game.GetComponent<Game>().RandBet(section, randomChip, button); break; }
                case GameType.GameS2W2_P:
                case GameType.GameS2W_P: { game.GetComponent<GameSpinPrint>().RandBet(section, randomChip, button); break; }
                case GameType.DOUBLE_CHANCE_P: { game.GetComponent<GameDC>().RandBet(section, randomChip, button); break; }
            }
        }
    }

    /// <summary>
    /// Clears the left-side random bets. Unlike OnClearRightRandom, the spin games and GameJJ also
    /// take this call.
    /// </summary>
    public void OnClearLeftRandom()
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.JEETO: { game.GetComponent<Game>().OnClearLeftRandom(); break; }
                case GameType.DOUBLE_CHANCE_P: { game.GetComponent<GameDC>().OnClearLeftRandom(); break; }
                case GameType.GameS2W2_P:
                case GameType.GameS2W_P: { game.GetComponent<GameSpinPrint>().OnClearLeftRandom(); break; }
                case GameType.GameJJ: { game.GetComponent<GameJoker>().OnClearLeftRandom(); break; }
            }
        }
    }

    public void OnClearRightRandom()
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.JEETO: { game.GetComponent<Game>().OnClearRightRandom(); break; }
                case GameType.DOUBLE_CHANCE_P: { game.GetComponent<GameDC>().OnClearRightRandom(); break; }
            }
        }
    }

    /// <summary>
    /// Shows or hides login and lobby independently. The bulletin board stays visible while either
    /// is shown, and the login button-holder background is always turned off.
    /// </summary>
    public void ResetLoginAndLobby(bool enableLogin, bool enableLobby = false)
    {
        EnableLogin(enableLogin);
        EnableLobby(enableLobby);
        login.GetComponent<Login>().EnableBtnHolderBg(false);
        if (enableLobby || enableLogin)
        {
            bulletinBoard.SetActive(true);
        }
        else
        {
            bulletinBoard.SetActive(false);
        }
    }

    public void EnableLogin(bool enable)
    {
        login.SetActive(enable);

    }

    public void EnableLobby(bool enable)
    {
        lobby.SetActive(enable);
    }
    public void EnableHeader(bool enable)
    {
        header.EnableHeader(enable);
    }


    /// <summary>
    /// Title shown in the game tab; a type with no branch gives an empty string.
    /// </summary>
    string GameName()
    {
        string gName = string.Empty;
        switch (gameType)
        {
            case GameType.GameS2W2_P:
            case GameType.GameS2W_P: { gName = "SPIN2WIN PRO TIMER"; break; }
            case GameType.JEETO: { gName = "TRIPLE CHANCE PRO TIMER"; break; }
            case GameType.DOUBLE_CHANCE_P: { gName = "DOUBLE CHANCE TIMER"; break; }
            case GameType.GameJJ: { gName = "JEETO JOKER TIMER"; break; }
            case GameType.RT1: { gName = "JEETO VIP 36 TIMER"; break; }
            case GameType.AB1: { gName = "DOUBLE CHANCE PRO TIMER"; break; }
            case GameType.LC12_1: { gName = "DAS KA DUM TIMER"; break; }
        }
        return gName;
    }

    /// <summary>
    /// With lobby true, the lobby tab comes to the front and the key button is enabled. With lobby
    /// false, the game tab comes to the front, titled by GameName, and the header switches to
    /// gameType. The branches for each game family differ only in which header children and labels
    /// they toggle.
    /// </summary>
    public void SwitchTab(bool lobby)
    {
        switch (gameType)
        {
            // Default covers JEETO and every type not named below.
            default:
                {
                    if (lobby)
                    {
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                        SwapLobbyTabSprite(true);
                        SwapTCTabSprite(false);
                        lobbyTab.SetActive(true);
                        header.ToggleLobbyFontOpacity(false);
                        EnableWinLabel(false);
                        // Lobby mode sets the label to this darker brown; game mode uses the
                        // colour set in the else branch.
                        lobbyText.color = new Color32(73, 29, 1, 255);
                        EnablePasswordButton(true);
                    }
                    else
                    {
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                        // In game mode the lobby tab stays visible but cannot be clicked.
                        lobbyTab.GetComponent<Button>().interactable = false;
                        lobbyText.color = new Color32(68, 48, 11, 255);
                        SwapLobbyTabSprite(false);
                        SwapTCTabSprite(true);
                        lobbyTab.SetActive(true);
                        tripleChanceTab.SetActive(true);
                        header.ToggleLobbyFontOpacity(true);
                        GameNameTxt.text = GameName();
                        EnablePasswordButton(false);
                        header.SwitchGame(gameType);
                    }
                    break;
                }
            case GameType.GameS2W2_P:
            case GameType.GameS2W_P:
                {
                    if (lobby)
                    {
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                        SwapLobbyTabSprite(true);
                        SwapTCTabSprite(false);
                        // The spin games show only header child 0 in the lobby, and both children
                        // 0 and 1 in game mode.
                        header.transform.GetChild(0).gameObject.SetActive(true);
                        header.transform.GetChild(1).gameObject.SetActive(false);
                        EnableWinLabel(false);
                        lobbyText.gameObject.SetActive(true);

                        lobbyText.gameObject.SetActive(false);
                        header.ToggleLobbyFontOpacity(false);
                        lobbyText.color = new Color32(73, 29, 1, 255);

                        EnablePasswordButton(true);
                    }
                    else
                    {
                        lobbyText.color = new Color32(68, 48, 11, 255);
                        header.ToggleLobbyFontOpacity(true);
                        // Clears the last result before the spin game is shown.
                        game.GetComponent<GameSpinPrint>().Result.text = string.Empty;
                        header.transform.GetChild(0).gameObject.SetActive(true);
                        header.transform.GetChild(1).gameObject.SetActive(true);
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                        lobbyTab.GetComponent<Button>().interactable = false;
                        lobbyText.gameObject.SetActive(false);
                        lobbyText.gameObject.SetActive(true);

                        SwapLobbyTabSprite(false);
                        SwapTCTabSprite(true);
                        lobbyTab.SetActive(true);
                        tripleChanceTab.SetActive(true);
                        GameNameTxt.text = GameName();
                        EnablePasswordButton(false);
                        header.SwitchGame(gameType);
                    }
                    break;
                }
            // DOUBLE_CHANCE_P and AB1 share one layout.
            case GameType.DOUBLE_CHANCE_P:
            case GameType.AB1:
                {
                    if (lobby)
                    {
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                        SwapLobbyTabSprite(true);
                        SwapTCTabSprite(false);
                        lobbyTab.SetActive(true);
                        EnableWinLabel(false);
                        lobbyText.gameObject.SetActive(false);
                        header.ToggleLobbyFontOpacity(false);
                        lobbyText.color = new Color32(73, 29, 1, 255);
                        EnablePasswordButton(true);
                    }
                    else
                    {
                        lobbyText.color = new Color32(68, 48, 11, 255);
                        header.ToggleLobbyFontOpacity(true);
                        bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                        lobbyTab.GetComponent<Button>().interactable = false;
                        lobbyText.gameObject.SetActive(true);
                        SwapLobbyTabSprite(false);
                        SwapTCTabSprite(true);
                        lobbyTab.SetActive(true);
                        tripleChanceTab.SetActive(true);
                        GameNameTxt.text = GameName();
                        EnablePasswordButton(false);
                        header.SwitchGame(gameType);
                    }
                    break;
                }
            // In lobby mode this branch leaves the bulletin board and the lobby tab object as they
            // are.
            case GameType.GameJJ:
                {
                    if (lobby)
                    {

                        SwapLobbyTabSprite(true);
                        SwapTCTabSprite(false);
                        EnableWinLabel(false);
                        EnableWinLabel(false);
                        EnablePasswordButton(true);
                        header.ToggleLobbyFontOpacity(false);
                        lobbyText.color = new Color32(73, 29, 1, 255);
                    }
                    else
                    {
                        lobbyText.color = new Color32(68, 48, 11, 255);
                        header.ToggleLobbyFontOpacity(true);

                        EnablePasswordButton(false);

                        bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                        lobbyTab.GetComponent<Button>().interactable = false;


                        SwapLobbyTabSprite(false);
                        SwapTCTabSprite(true);
                        lobbyTab.SetActive(true);
                        tripleChanceTab.SetActive(true);
                        GameNameTxt.text = GameName();
                        header.SwitchGame(gameType);
                    }
                    break;
                }
            // RT1 and LC12_1 keep lobbyText active in both modes.
            case GameType.RT1:
            case GameType.LC12_1:
                {
                    if (lobby)
                    {

                        SwapLobbyTabSprite(true);
                        SwapTCTabSprite(false);
                        EnableWinLabel(false);
                        lobbyText.gameObject.SetActive(true);
                        EnablePasswordButton(true);
                        header.ToggleLobbyFontOpacity(false);
                        lobbyText.color = new Color32(73, 29, 1, 255);
                    }
                    else
                    {
                        lobbyText.color = new Color32(68, 48, 11, 255);
                        header.ToggleLobbyFontOpacity(true);

                        EnablePasswordButton(false);

                        bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                        lobbyTab.GetComponent<Button>().interactable = false;
                        lobbyText.gameObject.SetActive(true);
                        SwapLobbyTabSprite(false);
                        SwapTCTabSprite(true);
                        lobbyTab.SetActive(true);
                        tripleChanceTab.SetActive(true);
                        GameNameTxt.text = GameName();
                        header.SwitchGame(gameType);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// The lobby tab gets the enabled sprite when it is the tab in front.
    /// </summary>
    public void SwapLobbyTabSprite(bool enable)
    {
        if (enable)
        {
            lobbyTab.GetComponent<Image>().sprite = tabEnableSprite;
        }
        else
        {
            lobbyTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }

    public void SwapTCTabSprite(bool enable)
    {
        if (enable)
        {
            tripleChanceTab.GetComponent<Image>().sprite = tabEnableSprite;
        }
        else
        {
            tripleChanceTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }

    /// <summary>
    /// Seat lookup for JEETO and DOUBLE_CHANCE_P only; null otherwise.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        GameObject obj = null;

        if (game != null)
        {
            switch (gameType)
            {
                case GameType.JEETO: { obj = game.GetComponent<Game>().GetSeatBySeatNo(seatNo); break; }
                case GameType.DOUBLE_CHANCE_P: { obj = game.GetComponent<GameDC>().GetSeatBySeatNo(seatNo); break; }
            }
        }

        return obj;
    }

    /// <summary>
    /// Shows the message in the first child's Text and hides the panel two seconds later.
    /// </summary>
    public void ShowMsgPopUp(string data)
    {
        popUpMsg.SetActive(true);
        popUpMsg.transform.GetChild(0).GetComponent<Text>().text = data;
        // Invoke finds the method by its name, so renaming hideMsgPopUp stops the hide. A second
        // popup shown within two seconds is hidden by the first call's timer.
        Invoke("hideMsgPopUp", 2);
    }

    private void hideMsgPopUp()
    {
        popUpMsg.SetActive(false);
    }

    public void PopulatePaySlip(ISFSArray betPaySlips, int section)
    {
    }


    /// <summary>
    /// s, d and t are passed on only to the JEETO and RT1 games; the other branches take just the
    /// number and the total.
    /// </summary>
    public void HighlightWonNumber(string number, int totalWon, int s, int d, int t)
    {
        if (game != null)
        {
            switch (gameType)
            {
                // Game receives the counts as t, d, s, the reverse of this method's parameter
                // order, while GameR below receives s, d, t.
                case GameType.JEETO:
                    { game.GetComponent<Game>().HighlightWonNumber(number, totalWon, t, d, s); break; }
                case GameType.GameS2W2_P:
                case GameType.GameS2W_P:
                    { game.GetComponent<GameSpinPrint>().HighlightWonNumber(number, totalWon); break; }
                case GameType.DOUBLE_CHANCE_P:
                    { game.GetComponent<GameDC>().HighlightWonNumber(number, totalWon); break; }
                case GameType.GameJJ:
                    { game.GetComponent<GameJoker>().HighlightWonNumber(number, totalWon); break; }
                case GameType.RT1:
                    { game.GetComponent<GameR>().HighlightWonNumber(number, totalWon, s, d, t); break; }
            }
        }
    }

    /// <summary>
    /// Sets the key button's sprite and interactable state together. It reads
    /// GameController.Instance, so a GameController must exist.
    /// </summary>
    public void EnablePasswordButton(bool enable)
    {
        GameController controller = GameController.Instance;
        if (controller.balance <= 0)
        {
        }

        if (enable)
        {
            keyBtn.GetComponent<Image>().sprite = pwdEnable;
        }
        else
        {
            keyBtn.GetComponent<Image>().sprite = pwdDisable;
        }

        keyBtn.GetComponent<Button>().interactable = enable;
    }
    /// <summary>
    /// Forwards to the active game's play button; LC12_1, SC1 and FC1 have no branch.
    /// </summary>
    public void EnablePlayButton(ButtonType buttonType, bool enable)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.JEETO: { game.GetComponent<Game>().EnablePlayButton(buttonType, enable); break; }
                case GameType.GameS2W2_P:
                case GameType.GameS2W_P: { game.GetComponent<GameSpinPrint>().EnablePlayButton(buttonType, enable); break; }
                case GameType.DOUBLE_CHANCE_P: { game.GetComponent<GameDC>().EnablePlayButton(buttonType, enable); break; }
                case GameType.GameJJ: { game.GetComponent<GameJoker>().EnablePlayButton(buttonType, enable); break; }
                case GameType.RT1: { game.GetComponent<GameR>().EnablePlayButton(buttonType, enable); break; }
                case GameType.AB1: { game.GetComponent<GameAB>().EnablePlayButton(buttonType, enable); break; }
            }
        }
    }
    /// <summary>
    /// Only JEETO and GameJJ have a double button.
    /// </summary>
    public void SwitchDouble(bool enable)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.JEETO: { game.GetComponent<Game>().SwitchDoubleBtn(enable); break; }
                case GameType.GameJJ: { game.GetComponent<GameJoker>().SwitchDoubleBtn(enable); break; }
            }
        }
    }
    public void EnableInfoAnimation(bool enable)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.JEETO: { game.GetComponent<Game>().EnableInfoAnimation(enable); break; }
                case GameType.DOUBLE_CHANCE_P: { game.GetComponent<GameDC>().EnableInfoAnimation(enable); break; }
            }
        }
    }

    /// <summary>
    /// SwitchTab calls this in lobby mode, so it must do nothing when no game is loaded.
    /// </summary>
    public void EnableWinLabel(bool enable)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.JEETO: { game.GetComponent<Game>().EnableWinLabel(enable); break; }
                case GameType.GameS2W2_P:
                case GameType.GameS2W_P: { game.GetComponent<GameSpinPrint>().EnableWinLabel(enable); break; }
                case GameType.DOUBLE_CHANCE_P: { game.GetComponent<GameDC>().EnableWinLabel(enable); break; }
                case GameType.GameJJ: { game.GetComponent<GameJoker>().EnableWinLabel(enable); break; }
                case GameType.RT1: { game.GetComponent<GameR>().EnableWinLabel(enable); break; }
                case GameType.AB1: { game.GetComponent<GameAB>().EnableWinLabel(enable); break; }

            }
        }
    }

    /// <summary>
    /// Starts loading a game: shows the loader, destroys the current game object, records the new
    /// type and hands over to WaitForSceneLoad. The room id reaches the game's Init once the scene
    /// is ready.
    /// </summary>
    public void SwitchGame(GameType gameType, string rID)
    {
        gameLoader.SetActive(true);
        // The loader shows a fixed 0.45 progress; nothing here updates it while the scene loads.
        gameLoader.GetComponent<GenericLoader>().SetProgress(0.45f);
        if (game != null)
        {
            // Unity carries out Destroy at the end of the frame. The game field is not cleared
            // here; WaitForSceneLoad replaces it once the new scene loads.
            Destroy(game);
        }
        this.gameType = gameType;
        switch (gameType)
        {
            case GameType.GameS2W_P:
            case GameType.GameS2W2_P:
                {
                     stwLoader.SetActive(false);
                    break;
                }
        }

        // Passing gameType as an argument fixes the type for this coroutine, even if this.gameType
        // changes while the scene loads.
        StartCoroutine(WaitForSceneLoad(gameType, rID));
    }

    /// <summary>
    /// Binds a game object handed in from outside the scene loader. If the Game90 scene is loaded,
    /// the object is taken from that scene's canvas roots instead. The game is then moved under the
    /// main Canvas, stretched to fill it, initialised with an empty room id and started like a
    /// scene-loaded game.
    /// </summary>
    public void OnDownloadSuccess(GameObject game)
    {
        Debug.Log("OnDownloadSuccess: " + game);
        this.game = game;

        Scene scene = SceneManager.GetSceneByName("Game90");
        if (scene.isLoaded)
        {
            GameObject[] rootObjs = scene.GetRootGameObjects();
            foreach (GameObject rootObj in rootObjs)
            {
                Canvas canvas = rootObj.GetComponent<Canvas>();
                // Later matches overwrite earlier ones, so with several canvas roots the first
                // child of the last one with children wins.
                if (canvas != null && rootObj.transform.childCount > 0)
                {
                    this.game = rootObj.transform.GetChild(0).gameObject;
                }
            }
        }

        // Needs a root object named Canvas. Zero offsets stretch the game over its parent's rect.
        this.game.transform.SetParent(GameObject.Find("Canvas").transform);
        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().position = Vector3.zero;
        this.game.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        // Setting the position above shifts both offsets, so they are zeroed again to keep the
        // game stretched over the Canvas.
        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        // AssignInterface must run before InitGame, which calls through gameInterface.
        AssignInterface();
        InitGame(string.Empty);

        gameLoader.SetActive(false);
        stwLoader.SetActive(false);
        frontPanel.SetActive(false);
        this.game.SetActive(true);
        this.game.transform.SetAsFirstSibling();
        ResetHighlight();
        // Looks up GameController on Main Camera, whereas WaitForSceneLoad uses
        // GameController.Instance. Both register listeners and then send the spawn request.
        Aptitude.GameController controller = GameObject.Find("Main Camera").GetComponent<Aptitude.GameController>();
        SwitchTab(false);
        controller.AddListener();
        controller.SendSpawnRequest();
    }
    /// <summary>
    /// Requires gameInterface to be set for the current gameType.
    /// </summary>
    void InitGame(string rID)
    {
        gameInterface.Init(rID);
    }
    /// <summary>
    /// Picks the GameCentre implementation on game for gameType. NO_GAME and TEZ1 have no branch
    /// and leave the previous interface in place.
    /// </summary>
    void AssignInterface()
    {
        switch (gameType)
        {
            case GameType.JEETO:
                {
                    gameInterface = this.game.GetComponent<Game>();
                    break;
                }
            case GameType.GameS2W2_P:
            case GameType.GameS2W_P:
                {
                    gameInterface = this.game.GetComponent<GameSpinPrint>();
                    break;
                }
            case GameType.DOUBLE_CHANCE_P:
                {
                    gameInterface = this.game.GetComponent<GameDC>();
                    break;
                }
            case GameType.GameJJ:
                {
                    gameInterface = this.game.GetComponent<GameJoker>();
                    break;
                }
            case GameType.RT1:
                {
                    gameInterface = this.game.GetComponent<GameR>();
                    break;
                }
            case GameType.AB1:
                {
                    gameInterface = this.game.GetComponent<GameAB>();
                    break;
                }
            case GameType.LC12_1:
                {
                    gameInterface = this.game.GetComponent<LC12.GameLC12>();
                    break;
                }
            case GameType.SC1:
                {
                    gameInterface = this.game.GetComponent<GameJoker16C>();
                    break;
                }
            case GameType.FC1:
                {
                    gameInterface = this.game.GetComponent<Game52C>();
                    break;
                }
        }
    }
    /// <summary>
    /// Only types with a branch are reset; for the others nothing happens. JEETO, the spin games
    /// and DOUBLE_CHANCE_P share the Highlight component.
    /// </summary>
    public void ResetHighlight()
    {
        switch (gameType)
        {
            case GameType.JEETO:
            case GameType.GameS2W2_P:
            case GameType.GameS2W_P:
            case GameType.DOUBLE_CHANCE_P:
                highlight.GetComponent<Highlight>().Reset();
                break;
            case GameType.GameJJ:
                highlight.GetComponent<HighLightJJ>().Reset();
                break;
                    case GameType.AB1: highlight.GetComponent<HighlightAB>().Reset();
                break;
        }
    }

    /// <summary>
    /// Maps the type to a scene name and a bundle name, sets the wheel sound, then loads the scene
    /// additively and waits for it. Next it looks under every canvas root for the child named like
    /// the scene. It then runs the same start sequence as OnDownloadSuccess, leaving the loader and
    /// the front panel hidden.
    /// </summary>
    IEnumerator WaitForSceneLoad(GameType gameType, string currentRoomID)
    {
        string sceneName = string.Empty;
        string assetBundleName = string.Empty;
        // Every branch also sets the wheel clip and turns looping off. A type with no branch
        // leaves both names empty.
        switch (gameType)
        {
            case GameType.GameJJ:
                {
                    assetBundleName = "jj1";
                    sceneName = "GameJJ_PS";
                    AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSoundClipJJ;
                    AudioManager.Instance.wheelSpinSound.loop = false;
                    break;
                }
            case GameType.AB1:
                {
                    assetBundleName = "ab1";
                    sceneName = "GameAB";
                    AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSoundClipAB;
                    AudioManager.Instance.wheelSpinSound.loop = false;
                    break;
                }
            case GameType.SC1:
                {
                    assetBundleName = "sc1";
                    sceneName = "Game16C";
                    AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSoundClipJJ;
                    AudioManager.Instance.wheelSpinSound.loop = false;
                    break;
                }
            case GameType.FC1:
                {
                    assetBundleName = "fc1";
                    sceneName = "Game52C";
                    AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSoundClipAB;
                    AudioManager.Instance.wheelSpinSound.loop = false;
                    break;
                }
            case GameType.GameS2W_P:
                {
                    assetBundleName = "stw1";
                    sceneName = "GameS2WPrint";
                    AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinSTW;
                    AudioManager.Instance.wheelSpinSound.loop = false;
                    break;
                }
            case GameType.GameS2W2_P:
                {
                    assetBundleName = "stw2";
                    sceneName = "GameS2W2Print";
                    AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinSTW;
                    AudioManager.Instance.wheelSpinSound.loop = false;
                    break;
                }
            case GameType.JEETO:
                {
                    assetBundleName = "tc1";
                    sceneName = "Game90";
                    AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSoundClipTC;
                    AudioManager.Instance.wheelSpinSound.loop = false;
                    break;
                }
            case GameType.DOUBLE_CHANCE_P:
                {
                    assetBundleName = "dc1";
                    AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSoundClipTC;
                    sceneName = "GameDC";
                    AudioManager.Instance.wheelSpinSound.loop = false;
                    break;
                }
            case GameType.RT1:
                {
                    assetBundleName = "rt1";
                    sceneName = "GameR";
                    AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelR;
                    AudioManager.Instance.wheelSpinSound.loop = false;
                    break;
                }
            case GameType.LC12_1:
                {
                    assetBundleName = "lc12_1";
                    sceneName = "GameLC12";
                    AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSoundClipAB;
                    AudioManager.Instance.wheelSpinSound.loop = false;
                    break;
                    }
        }
        // Reassigned from the coroutine's own argument, so the bound game matches the type this
        // load was started for.
        this.gameType = gameType;
        // Additive, so the front-end scene holding this manager stays loaded beside the game.
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        // Yielding the operation resumes the coroutine once the load has finished.
        yield return asyncOperation;
        Scene scene = SceneManager.GetSceneByName(sceneName);
        GameObject[] rootObjs = scene.GetRootGameObjects();

        Debug.Log(assetBundleName);
        foreach (GameObject rootObj in rootObjs)
        {
            Canvas canvas = rootObj.GetComponent<Canvas>();
            // Every root with a Canvas is searched, so the game object must sit directly under a
            // canvas root and carry the scene's name.
            if (canvas != null)
            {
                game = rootObj.transform.Find(sceneName).gameObject;
                if (game != null)
                {
                    AssignInterface();
                    InitGame(currentRoomID);
                    game.SetActive(true);
                    game.transform.SetAsFirstSibling();
                    gameLoader.SetActive(false);
                    stwLoader.SetActive(false);
                    frontPanel.SetActive(false);
                    ResetHighlight();
                    SwitchTab(false);
                    // As in OnDownloadSuccess, listeners are registered and the spawn request sent
                    // only after the tab has switched to the game.
                    GameController.Instance.AddListener();
                    GameController.Instance.SendSpawnRequest();
                }
            }
        }
        // Set after the search loop, whether or not a game object was found.
        firstRun = true;
    }
    /// <summary>
    /// This member and the three below read straight through gameInterface, so they throw when no
    /// game is bound.
    /// </summary>
    internal Toggle autoClaimCheckBox
    {
        get
        {
            return gameInterface.autoClaimT;
        }
    }
    internal Toggle printCheckBox
    {
        get
        {
            return gameInterface.printT;
        }
    }
    /// <summary>
    /// Writes go straight to the game's own chip value.
    /// </summary>
    internal int curChip
    {
        get
        {
            return gameInterface.curChip;
        }
        set
        {
            gameInterface.curChip = value;
        }
    }
    internal Dictionary<string, int> seatBetDict
    {
        get
        {
            return gameInterface.seatBetDict;
        }
    }

    /// <summary>
    /// Moves the game back under the scene's canvas so it is destroyed with the scene, starts the
    /// unload, and clears game and gameInterface. A game moved under the main Canvas by
    /// OnDownloadSuccess would otherwise outlive the unload. Nothing happens when the named scene
    /// is not loaded.
    /// </summary>
    public void UnloadGameScene(string sceneName)
    {
        Scene scene = SceneManager.GetSceneByName(sceneName);
        if (scene.isLoaded)
        {
            GameObject[] rootObjs = scene.GetRootGameObjects();
            foreach (GameObject rootObj in rootObjs)
            {
                Canvas canvas = rootObj.GetComponent<Canvas>();
                if (canvas != null)
                {
                    // Requires game to be set; with several canvas roots, the last one wins.
                    game.transform.SetParent(canvas.transform);
                }
            }
            // The unload is asynchronous, but game and gameInterface are cleared at once, so the
            // null-checked forwards stop straight away.
            SceneManager.UnloadSceneAsync(scene);
            this.game = null;
            this.gameInterface = null;
        }
    }
    //Auto Claim checkbox
    public void AutoClaimT()
    {
        Debug.Log("autoclim");

        // AutoClaim becomes the opposite of the checkbox state read here, and SendAutoClaimRequest
        // negates it again, so the server receives that same state. For example, isOn true gives
        // AutoClaim false and sends true.
        if (autoClaimCheckBox.isOn)
        {
            AutoClaim = false;
        }
        else
        {
            AutoClaim = true;
        }
        // avoid multiple click and freezing of checkbox
        autoClaimCheckBox.interactable = false;
        SendAutoClaimRequest();
    }
    /// <summary>
    /// Sends the negation of AutoClaim with the command name through the PRINTER_AUTO_CLAIM
    /// extension.
    /// </summary>
    public void SendAutoClaimRequest()
    {

        Debug.Log("SendAutoClaimRequest: ");

        SFSObject obj = new SFSObject();
        obj.PutBool("auto_claim", !AutoClaim);
        obj.PutUtfString("cmd", "auto_claim");

        SFSConnect.Instance.SendExtensionRequest("PRINTER_AUTO_CLAIM", obj);

        Debug.Log("end: ");
    }

    /// <summary>
    /// Null-checked, so messages can be posted before a game is bound.
    /// </summary>
    public void UpdateStatusMsg(string msg)
    {
        if (gameInterface != null)
        {
            gameInterface.UpdateStatusMsg(msg);
        }
    }
    /// <summary>
    /// Types without a branch, JEETO and GameJJ among them, read Game's Result. game must be set.
    /// </summary>
    public Text GetResultTxt()
    {
        Text resultTxt = null;
        switch (gameType)
        { 
            default: { resultTxt = game.GetComponent<Game>().Result; break; }
            case GameType.GameS2W2_P:
            case GameType.GameS2W_P: { resultTxt = game.GetComponent<GameSpinPrint>().Result; break; }
            case GameType.DOUBLE_CHANCE_P: { resultTxt = game.GetComponent<GameDC>().Result; break; }
            case GameType.RT1: { resultTxt = game.GetComponent<GameR>().Result; break; }
            case GameType.AB1: { resultTxt = game.GetComponent<GameAB>().Result; break; }
        }
        return resultTxt;
    }

    public void ShowAlertDialog(string message)
    {
        alertDialog.GetComponent<AlertDialog>().SetText(message);
        alertDialog.SetActive(true);
    }

    /// <summary>
    /// Accepts only text that parses as a long. For example, "00125" becomes 125, while "12A" or an
    /// empty string is rejected with INVALID_CLAIM.
    /// </summary>
    public void ClaimTicket(string data)
    {
        long ticketId;
        if (long.TryParse(data, out ticketId))
        {
            // The claim button stays disabled until UpdateClaimTicketResponse turns it back on.
            header.claimBtn.interactable = false;
            Debug.Log("Ticket claim request sent");
            SFSObject obj = new SFSObject();
            obj.PutLong("ticket_id", ticketId);
            obj.PutUtfString("cmd", "claim_ticket");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", obj);
        }
        else
        {
            UpdateStatusMsg(Constants.INVALID_CLAIM);
        }
    }

    #region Responses
    /// <summary>
    /// The handlers in this region forward to gameInterface without a null check, so a game must be
    /// bound when a reply arrives.
    /// </summary>
    internal void UpdateAdjustPointsResponse(int aPoint)
    {
        gameInterface.UpdateAdjustPointResponse(aPoint);
    }
    internal void UpdateTransferPointsResponse(int tPoint)
    {

        gameInterface.UpdateTransferPointResponse(tPoint);
    }
    /// <summary>
    /// Updates the header first, then copies the auto-claim setting and hands the remaining values
    /// to the game.
    /// </summary>
    internal void UpdateInitResponse(string uName, int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<GameUtil.SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
    {
        UpdateBalance(balance);
        header.UpdateUserName(uName);
        // A balance of 0 or less locks the key button.
        if (balance <= 0)
        {
            EnablePasswordButton(false);
        }
        // The close button is enabled only with at least 5 seconds of game time: 4 disables it, 5
        // enables it.
        if (gameTime < 5)
        {
            header.EnableCloseGameBtn(false);
        }
        else
        {
            header.EnableCloseGameBtn(true);
        }
        // Only clears the checkbox when auto-claim is off; a true value leaves the checkbox as it
        // was.
        AutoClaim = autoClaim;
        if (!AutoClaim)
        {
            autoClaimCheckBox.isOn = false;
        }
        gameInterface.UpdateInitResponse(balance, inplay, roomID, gameTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, spinID, nextSpin);
    }
    internal void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinAmount, List<GameUtil.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        gameInterface.UpdateLuckyResponse(luckyNumber, hasWin, winAmount, totalWinAmount, spinHistory, bal, gID, powerSpinM, powerSpinV);
    }
    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateCheckNetworkResponse(cmd, obj);
    }
    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        gameInterface.UpdateBettingResponse(dt, bal, betInplay);
    }

    internal void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubleArr)
    {
        gameInterface.UpdateDoubleResponse(bal, betInplay, seatsChipsDoubleArr);
    }

    public void UpdateClearResponse(int bal, int betInplay)
    {
        gameInterface.UpdateClearResponse(bal, betInplay);
    }
    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateStopResponse(cmd, obj);
    }
    public void UpdateBonusResponse( bool powerMode, int powerValue)
    {
        gameInterface.UpdateBonusResponse(powerMode, powerValue);
    }
    /// <summary>
    /// Re-enables the close button that UpdateInitResponse may have disabled for a short game time.
    /// </summary>
    public void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
    {
        header.EnableCloseGameBtn(true);
        gameInterface.UpdateResetResponse(rData, spinID);
    }
    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateHistoryResponse(cmd, obj);
    }
    public void UpdateBetSavedResponse(GameHistory tickData, int balance, string ticketID, string nextSpinHis)
    {
        gameInterface.UpdateBetSavedResponse(tickData, balance, ticketID, nextSpinHis);
    }
    /// <summary>
    /// Re-enables the button that ClaimTicket disabled, before the game handles the reply.
    /// </summary>
    public void UpdateClaimTicketResponse(string ticketID, int bal)
    {
        header.claimBtn.interactable = true;
        gameInterface.UpdateClaimTicketResponse(ticketID, bal);
    }
    public void UpdateAutoClaimResponse(bool autoC)
    {
        gameInterface.UpdateAutoClaimResponse(autoC);
    }
    internal void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        gameInterface.UpdateClrMbResponse(undobets, bal, betInplay);
    }
    public void UpdateClaimTodayTicketResponse(string tid, int balance)
    {
        gameInterface.UpdateClaimTodayTicketResponse(tid, balance);
    }
    public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdateNotClaimedResponse(cmd, obj);
    }
    public void UpdateDeleteResponse(string tid, int balance)
    {
        gameInterface.UpdateDeleteResponse(tid, balance);
    }
    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        gameInterface.UpdateRebetResponse(seatsChipsArr, bal, betInplay);
    }
    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        gameInterface.UpdateClrSbResponse(bal, seatNo, lastBet, betInplay);
    }
    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        gameInterface.UpdateBetArrResponse(bets, betInplay, bal);
    }
    public void UpdateRandomBetResponse(ISFSArray betsArray, int bal, int betInplay)
    {
        gameInterface.UpdateRandomBetResponse(betsArray, bal, betInplay);
    }
    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
        gameInterface.UpdatePaySlipResponse(cmd, obj);
    }
    public void UpdateBetResponse(int bal, int betInplay)
    {
        gameInterface.UpdateBetResponse(bal, betInplay);
    }
    public void UpdateStopBettingResponse()
    {
        gameInterface.UpdateStopBettingResponse();
    }
    #endregion

    /// <summary>
    /// latePing defaults to true. The call is skipped when no game is bound.
    /// </summary>
    internal void UpdateGameTimer(int seconds, bool latePing = true)
    {
        if (gameInterface != null)
        {
            gameInterface.UpdateGameTimer(seconds, latePing);
        }
    }
    /// <summary>
    /// Remaining time from the game, or 0 when no game is bound.
    /// </summary>
    public int gameTimeR
    {
        get
        {
            if (gameInterface != null)
            {
                return gameInterface.gameTimeR;
            }
            return 0;
        }
    }
    /// <summary>
    /// StopGame and ClearGame both skip silently when no game is bound.
    /// </summary>
    internal void StopGame()
    {
        if (gameInterface != null)
        {
            gameInterface.StopGame();
        }
    }

    internal void ClearGame()
    {
        if (gameInterface != null)
        {
            gameInterface.ClearGame();
        }
    }

    /// <summary>
    /// index picks one of the three pooled particle copies; values other than 1, 2 and 3 do
    /// nothing. The chosen copy is activated, moved to parent's world position and restarted.
    /// </summary>
    public void PlayWinPS(Transform parent, int index)
    {
        switch (index)
        {
            case 1:
                {
                    section1WinPS.SetActive(true);
                    section1WinPS.transform.position = parent.position;
                    section1WinPS.GetComponent<ParticleSystem>().Play();
                    break;
                }
            case 2:
                {
                    section2WinPS.SetActive(true);
                    section2WinPS.transform.position = parent.position;
                    section2WinPS.GetComponent<ParticleSystem>().Play();
                    break;
                }
            case 3:
                {
                    section3WinPS.SetActive(true);
                    section3WinPS.transform.position = parent.position;
                    section3WinPS.GetComponent<ParticleSystem>().Play();
                    break;
                }
        }
    }

    /// <summary>
    /// Always uses Game, whatever gameType is.
    /// </summary>
    public void ShowWinDialog()
    {
        if (game != null)
        {
            game.GetComponent<Game>().ShowWinDialog();
        }
    }

    /// <summary>
    /// Only JEETO, the spin games and DOUBLE_CHANCE_P close a dialog here.
    /// </summary>
    public void CloseWinDialog()
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.JEETO: { game.GetComponent<Game>().CloseWinDialog(); break; }
                case GameType.GameS2W2_P:
                case GameType.GameS2W_P: { game.GetComponent<GameSpinPrint>().CloseWinDialog(); break; }
                case GameType.DOUBLE_CHANCE_P: { game.GetComponent<GameDC>().CloseWinDialog(); break; }
            }
        }
    }

    /// <summary>
    /// DOUBLE_CHANCE_P uses GameDC's history panel; every other type uses Game's, so that component
    /// must be present.
    /// </summary>
    public void ShowPreviousGameHistory(string time, int betAmt, int winAmt, string spin)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameType.DOUBLE_CHANCE_P:
                    {
                        game.GetComponent<GameDC>().lastGameHistory.GetComponent<LastGameHistory>().SetData(time, betAmt, winAmt, spin);
                        game.GetComponent<GameDC>().lastGameHistory.SetActive(true);
                        break;
                    }
                default:
                    {
                        game.GetComponent<Game>().lastGameHistory.GetComponent<LastGameHistory>().SetData(time, betAmt, winAmt, spin);
                        game.GetComponent<Game>().lastGameHistory.SetActive(true);
                        break;
                    }
            }
        }
    }

    public void ShowUpdateDialog()
    {
        updateDialog.SetActive(true);
    }

    /// <summary>
    /// Forwards without a null check, so a game must be bound.
    /// </summary>
    internal void GameHistoryItemClicked(string itemId)
    {
        gameInterface.GameHistoryItemClicked(itemId);
    }
}
