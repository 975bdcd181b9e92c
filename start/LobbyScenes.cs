/*
 * Builds in code the object trees of two scenes: BuildLoader makes the loader canvas, and
 * BuildWheel makes the camera with the connection, game and login controllers, the audio, the
 * event system and the main canvas with its panels and dialogs. Each builder creates objects
 * through the Build helpers and then stores each created part in a field of the component that
 * uses it. A component is therefore wired only once its builder has returned. Inside BuildWheel
 * the order of steps matters, because later parts hang under or refer to objects that earlier
 * steps store on the UIManager.
 */
using Aptitude;
using PrinterComponents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The first scene (Loader) and "wheel": login, lobby, header and the dialogs around the games.
/// </summary>
static class LobbyScenes
{
    /// <summary>
    /// One lobby button is built for each entry, in this order. Each name becomes both the button
    /// object's name and its ImageHover.gameName, so gameButtons[i] always matches Rooms[i].
    /// </summary>
    public static readonly string[] Rooms = { "TC1", "DC1", "STW1", "STW2", "JJ1", "RT1", "AB1", "SC1", "FC1", "LC12_1" };

    public static void BuildLoader()
    {
        GameObject canvas = Go("LoaderCanvas", null);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<AssetLoader>();
        Loader loader = canvas.AddComponent<Loader>();
        loader.initialLoaderBg = Go("InitialLoaderBg", canvas.transform);
        loader.downloadingBG = Go("DownloadingBG", canvas.transform);
        loader.slider = Add<Slider>("Slider", canvas.transform);
        loader.updatePanel = Add<UpdateDialog>("UpdatePanel", canvas.transform, false);
        loader.updatePanel.msgTxt = Txt("Msg", loader.updatePanel.transform);
        // Built by the same helper as the wheel scene's alert dialog, so both scenes get a dialog
        // with the same message text and OK button.
        loader.alertDialog = Alert(canvas.transform);
    }

    static AlertDialog Alert(Transform parent)
    {
        AlertDialog alert = Add<AlertDialog>("AlertDialog", parent, false);
        alert.msgTxt = Txt("Msg", alert.transform);
        alert.okButton = Btn("OK", alert.transform, alert.OnOk);
        return alert;
    }

    public static void BuildWheel()
    {
        GameObject camera = Go("Main Camera", null);
        camera.AddComponent<SFSConnect>();
        GameController controller = camera.AddComponent<GameController>();
        LoginController loginController = camera.AddComponent<LoginController>();

        AudioManager audio = Add<AudioManager>("Audio", null);
        audio.musicSource = Add<AudioSource>("Music", audio.transform);
        audio.effectsSource = Add<AudioSource>("Effects", audio.transform);
        audio.wheelSpinSound = Add<AudioSource>("WheelSpin", audio.transform);

        Add<EventSystem>("EventSystem", null);

        GameObject canvas = Go("Canvas", null);
        canvas.AddComponent<Canvas>();
        GameManager gameManager = canvas.AddComponent<GameManager>();
        UIManager ui = canvas.AddComponent<UIManager>();
        ui.printJob = canvas.AddComponent<PrinterJob>();
        Transform c = canvas.transform;

        // The front panel must exist before BuildLogin and BuildLobby run, because both parent
        // their objects to ui.frontPanel.
        ui.frontPanel = Go("FrontPanel", c);
        BuildLogin(ui, loginController);
        // This must follow BuildLogin, which sets ui.login. The lambda reads gameManager.AlertBox
        // only when clicked, so it works even though AlertBox is assigned later. Clicking shows
        // the exit box instead of closing directly.
        Btn("CloseApp", ui.login.transform, () => gameManager.AlertBox.SetActive(true));
        Btn("MinimiseApp", ui.login.transform, ui.OnMinimizeButtonClick);
        BuildLobby(ui);
        BuildHeader(ui, gameManager);

        ui.gameLoader = Go("GameLoader", c);
        GenericLoader gameLoader = ui.gameLoader.AddComponent<GenericLoader>();
        gameLoader.slider = Add<Slider>("Slider", ui.gameLoader.transform);
        Txt("LoadingTxt", ui.gameLoader.transform, "LOADING");
        ui.stwLoader = Go("StwLoader", c);

        PasswordDialog password = Add<PasswordDialog>("PasswordDialog", c);
        ui.passwordDialog = password.gameObject;
        password.curPassword = Field("CurPassword", password.transform);
        password.newPassword = Field("NewPassword", password.transform);
        password.confirmPassword = Field("ConfirmPassword", password.transform);
        password.curPassword.selectOnDown = password.newPassword;
        password.newPassword.selectOnDown = password.confirmPassword;
        password.ChangeButton = Btn("Change", password.transform, password.OnChange).gameObject;
        Btn("Cancel", password.transform, password.OnCancel);
        password.errorMsg = Txt("ErrorMsg", password.transform);

        ui.retryConPanel = Go("RetryPanel", c, false);
        // Retry only hides the panel again. Nothing else is hooked to it here.
        Btn("Retry", ui.retryConPanel.transform, () => ui.retryConPanel.SetActive(false));
        Signup signup = Add<Signup>("SignupPanel", c);
        ui.signupPanel = signup.gameObject;
        Btn("CloseSignup", signup.transform, signup.OnClose);
        ui.bulletinBoard = Go("BulletinBoard", c);
        ui.bulletinBoard.AddComponent<BulletinBoard>().ticker = Txt("News", ui.bulletinBoard.transform, "WELCOME").gameObject;
        ui.updateDialog = Go("UpdateDialog", c);
        ui.alertDialog = Alert(c).gameObject;
        ui.popUpMsg = Box("PopUpMsg", c);
        // gameVersion is an array, here with a single text.
        ui.gameVersion = new[] { Txt("GameVersion", c) };

        // AlertBox is set only here, after the CloseApp and header Exit lambdas were created. They
        // work because they read the field when clicked, not when built. Yes asks the game manager
        // to close the game, and No closes only this box.
        gameManager.AlertBox = Box("ExitBox", c, "EXIT?");
        Btn("Yes", gameManager.AlertBox.transform, gameManager.closeGameRequest);
        Btn("No", gameManager.AlertBox.transform, () => gameManager.closeGO(gameManager.AlertBox));

        // Holds the win particle under its own root, passed false like the hidden panels, apart
        // from the canvas.
        GameObject prefabs = Go("Prefabs", null, false);
        ui.winParticlePrefab = Add<ParticleSystem>("WinParticle", prefabs.transform).gameObject;
    }

    static void BuildLogin(UIManager ui, LoginController loginController)
    {
        Login login = Add<Login>("Login", ui.frontPanel.transform);
        ui.login = login.gameObject;
        Transform l = login.transform;
        // The chained assignment gives Login and LoginController the same username field.
        login.usernameField = loginController.nameInput = Field("UserName", l);
        loginController.passInput = Field("Password", l);
        // Moving down from the username field leads to the password field held by LoginController.
        login.usernameField.selectOnDown = loginController.passInput;
        // One toggle is shared by Login and UIManager, and its changes go to ui.RememberToggle.
        login.rememberMe = ui.rememberMeT = Tgl("RememberMe", l, ui.RememberToggle);
        login.loginButton = Btn("LoginButton", l, loginController.OnLoginButtonClick);
        Btn("SignUp", l, login.OnSignUp);
        login.clsBtnHolderBg = Add<Image>("ClsBtnHolderBg", l);
        login.loader = Go("LoaderAnim", l, false);
        login.loader.AddComponent<Animator>();
    }

    static void BuildLobby(UIManager ui)
    {
        LobbyCS lobby = Add<LobbyCS>("Lobby", ui.frontPanel.transform, false);
        ui.lobby = lobby.gameObject;
        lobby.bannerDialog = Go("Banner", lobby.transform);
        // The tab holds the game buttons: showing it hooks their clicks.
        GameObject tab = Go("Tab0", lobby.transform);
        lobby.tabs = new[] { tab };
        lobby.tabTitle = new[] { Txt("TabTitle0", lobby.transform, "GAMES") };
        // Sized from Rooms so that the loop fills every slot.
        lobby.gameButtons = new GameObject[Rooms.Length];
        for (int i = 0; i < Rooms.Length; i++)
        {
            GameObject button = Go(Rooms[i], tab.transform);
            button.AddComponent<Image>();
            ImageHover hover = button.AddComponent<ImageHover>();
            hover.gameName = Rooms[i];
            // Every game button gets the same index value, 18. Only gameName tells them apart.
            hover.index = 18;
            lobby.gameButtons[i] = button;
        }
    }

    static void BuildHeader(UIManager ui, GameManager gameManager)
    {
        // The header is parented to the canvas itself, not to the front panel, so it sits apart
        // from the login and lobby objects.
        Header header = Add<Header>("Header", ui.transform);
        ui.header = header;
        Transform h = header.transform;
        header.lobbyHeader = Go("LobbyHeader", h);
        header.gamesHeader = Go("GamesHeader", h);
        // Each tab is kept twice: as a GameObject on UIManager and as its Button on Header.
        ui.lobbyTab = Go("LobbyTab", h);
        ui.lobbyTab.AddComponent<Image>();
        header.lobbyTab = ui.lobbyTab.AddComponent<Button>();
        ui.lobbyText = Txt("LobbyText", ui.lobbyTab.transform, "LOBBY");
        ui.tripleChanceTab = Go("GameTab", h);
        ui.tripleChanceTab.AddComponent<Image>();
        header.tcTab = ui.tripleChanceTab.AddComponent<Button>();
        ui.GameNameTxt = Txt("GameName", ui.tripleChanceTab.transform);
        header.keyBtn = Btn("Key", h, header.OnPasswordChange);
        ui.keyBtn = header.keyBtn.gameObject;
        // CloseGame calls closeGameRequest directly, while Exit only shows the confirmation box.
        header.closeGameBtn = Btn("CloseGame", h, gameManager.closeGameRequest);
        header.exitBtn = Btn("Exit", h, () => gameManager.AlertBox.SetActive(true));
        header.minBtn = Btn("Minimise", h, ui.OnMinimizeButtonClick);
        // No click handler is given to Mute here.
        header.muteButton = Btn("Mute", h);
        Btn("Logout", header.lobbyHeader.transform, header.CloseLobby);
        header.balance = Go("BalanceBox", h);
        header.balance.AddComponent<Image>();
        // These hold the transforms of the balance box and the key button.
        header.game1BalTrans = header.balance.transform;
        header.game1KeyTrans = header.keyBtn.transform;
        header.usernameTxt = Txt("UserNameTxt", h);
        header.balChipTxt = Txt("BalanceTxt", h);
        header.balChipTxt.gameObject.AddComponent<Shadow>();
        header.amuseTxt = Txt("AmuseTxt", h, "FOR AMUSEMENT ONLY");
        header.headerButtonBlocker = Go("HeaderBlocker", h, false);
        InputField claimField = Field("ClaimTicketId", h);
        // claimField is a local captured by the lambda, so its current text is read and passed to
        // ui.ClaimTicket on each click.
        header.claimBtn = Btn("Claim", h, () => ui.ClaimTicket(claimField.text));
    }
}
