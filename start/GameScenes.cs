/*
 * Builds each game scene in code. Register stores one factory per scene name, and each factory
 * first calls Scene to make what every game needs: the root canvas, the prefab holder, texts,
 * chips, play buttons, toggles and the info panel. It then hands the typed game to a per-game
 * builder that adds sections, highlights, dialogs and extras. The builders rely on that order:
 * they extend the playButtons Scene made and find the Prefabs holder as a sibling of the game
 * object.
 */
using System;
using LC12;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The ten game scenes: each a root with a Canvas and a child named after the scene that holds
/// the game class, its board, chips, buttons, texts and info panel.
/// </summary>
static class GameScenes
{
    /// <summary>
    /// The chip denominations, one chip button each, in this order.
    /// </summary>
    static readonly int[] chipValues = { 10, 20, 50, 100, 500, 1000 };

    public static void Register()
    {
        // Each entry stores a lambda, so a scene's objects are built only when that lambda is
        // invoked. Both Spin 2 Win names share SpinToWin and the GameSpinPrint class.
        SceneManager.RegisterScene("Game90", () => Digits(Scene<Game>("Game90"), "Singles", "Doubles", "Triples"));
        SceneManager.RegisterScene("GameDC", () => DoubleChance(Scene<GameDC>("GameDC")));
        SceneManager.RegisterScene("GameS2WPrint", () => SpinToWin(Scene<GameSpinPrint>("GameS2WPrint")));
        SceneManager.RegisterScene("GameS2W2Print", () => SpinToWin(Scene<GameSpinPrint>("GameS2W2Print")));
        SceneManager.RegisterScene("GameJJ_PS", () => JeetoJoker(Scene<GameJoker>("GameJJ_PS")));
        SceneManager.RegisterScene("Game16C", () => Cards(Scene<GameJoker16C>("Game16C")));
        SceneManager.RegisterScene("Game52C", () => Cards(Scene<Game52C>("Game52C")));
        SceneManager.RegisterScene("GameR", () => Roulette(Scene<GameR>("GameR")));
        SceneManager.RegisterScene("GameAB", () => AndarBahar(Scene<GameAB>("GameAB")));
        SceneManager.RegisterScene("GameLC12", () => DasKaDum(Scene<GameLC12>("GameLC12")));
    }

    /// <summary>The root, the game object and what every game has.</summary>
    static T Scene<T>(string sceneName) where T : GameBase
    {
        // The root has no parent, so it sits at the scene's top level and holds the game and the
        // Prefabs holder side by side.
        GameObject root = Go("GameCanvas", null);
        root.AddComponent<Canvas>();
        T game = Add<T>(sceneName, root.transform);
        Transform g = game.transform;

        // Built inactive so the seat template under it is not shown; DoubleChance and Roulette
        // later find this holder by name through the game's parent to add their own prefabs.
        GameObject prefabs = Go("Prefabs", root.transform, false);
        game.seatPrefab = Btn("Seat", prefabs.transform).gameObject;
        Txt("ChipTxt", game.seatPrefab.transform);

        game.balanceTxt = Txt("Balance", g);
        game.inPlayTxt = Txt("InPlay", g);
        game.roundTxt = Txt("Round", g);
        game.timerTxt = Txt("Timer", g);
        game.nextDrawTxt = Txt("NextDraw", g);
        game.statusTxt = Txt("Status", g);
        game.lastResultsTxt = Txt("LastResults", g);
        game.Result = Txt("Result", g);
        game.winLabel = Go("WinLabel", g, false);
        game.winTxt = Txt("WinAmount", game.winLabel.transform);
        // rulesTxt must be set here, before InfoScenes.Build, which moves its RulesBox into the
        // info panel.
        game.rulesTxt = Txt("Rules", Go("RulesBox", g, false).transform);

        GameObject chips = Go("Chips", g);
        // A chip sets the game's chip (HoverButton does so only for some game types) and is highlighted by HoverButton.
        foreach (int value in chipValues)
        {
            // Each foreach pass has its own value variable, so every lambda sets curChip to its
            // own chip; an x equal to the value lays the chips out in rising order.
            HoverButton chip = Btn("Chip" + value, chips.transform, () => game.curChip = value).gameObject.AddComponent<HoverButton>();
            chip.chips = value;
            chip.transform.localPosition = new Vector3(value, 0, 0);
        }

        // Scene's four buttons come first; the per-game builders append to this array, so index 0
        // stays Double.
        game.playButtons = new[]
        {
            Btn("Double", g, game.OnDouble), Btn("Clear", g, game.OnClear), Btn("Rebet", g, game.OnRebet),
            Btn("Save", g, game.OnSaveTicket),
        };
        game.removeButton = Btn("Remove", g, game.OnRemove);
        // Built on: the init turns it off when auto claim is off.
        game.autoClaimToggle = Tgl("AutoClaim", g, UIManager.Instance.AutoClaimT, true);
        // The toggle starts at UIManager's printTicket value, and its changes go to
        // UIManager.printToggle.
        game.printToggle = Tgl("Print", g, UIManager.Instance.printToggle, UIManager.Instance.printTicket);

        // The game's transform is passed so the info panel becomes its child and can take the
        // rules box from it.
        InfoPanel info = InfoScenes.Build(g);
        game.infoPanel = info.gameObject;
        // The pay check reads seats as numbers whose length is the section: only the number games show it.
        info.payBtn.gameObject.SetActive(game is Game || game is GameDC || game is GameSpinPrint);
        Btn("Info", g, info.OnInfoPressed);
        return game;
    }

    /// <summary>Section containers for the seats the game builds from its slots.</summary>
    static Transform[] Sections(GameBase game, params string[] names)
    {
        // Makes one child per name under the game, in the order given; the same array is stored
        // and returned, so Roulette can take its Numbers container as element 0.
        game.sectionConts = Array.ConvertAll(names, name => Go(name, game.transform).transform);
        return game.sectionConts;
    }

    /// <summary>Triple Chance's board, random bets and dialogs.</summary>
    static void Digits(Game game, params string[] sections)
    {
        Transform g = game.transform;
        Sections(game, sections);
        // randomChips pairs with the two random buttons on each side: 5 and 10 here, matching
        // their names.
        game.randomChips = new[] { 5, 10 };
        game.leftRandomSection = 2;
        game.rightRandomSection = 3;
        game.leftRandomButtons = new[] { Btn("RandomLeft5", g), Btn("RandomLeft10", g) };
        game.rightRandomButtons = new[] { Btn("RandomRight5", g), Btn("RandomRight10", g) };
        Btn("ClearLeftRandom", g, UIManager.Instance.OnClearLeftRandom);
        Btn("ClearRightRandom", g, UIManager.Instance.OnClearRightRandom);
        // playButtons[0] is the Double button Scene made; doubleButton keeps a separate reference
        // to it.
        game.doubleButton = game.playButtons[0];
        // Both bets pass the digits as one comma-separated string: the even bet gets 0,2,4,6,8 and
        // the odd bet gets 1,3,5,7,9.
        Button even = Btn("EvenSingles", g, () => game.BetArr("0,2,4,6,8"));
        Button odd = Btn("OddSingles", g, () => game.BetArr("1,3,5,7,9"));
        // The result has ten buttons: Double, Clear, Rebet, Save, the two left and two right
        // random buttons, then even and odd.
        game.playButtons = Concat(game.playButtons, game.leftRandomButtons, game.rightRandomButtons, new[] { even, odd });

        game.betSlotInfoUI = Txt("SlotInfo", g).gameObject;
        game.betSlotInfoRUI = Txt("SlotInfoR", g).gameObject;
        game.infoTextMsg = Txt("InfoMsg", g);
        game.powerSpinTxt = Txt("PowerSpin", g);
        // Starts hidden; Highlight.Mark shows it and Highlight.Reset hides it again.
        game.highlight = Go("Highlight", g, false);
        game.highlight.AddComponent<Highlight>();
        game.winDialog = Go("WinDialog", g, false);
        game.winDialogTxt = Txt("WinDialogTxt", game.winDialog.transform);
        Btn("CloseWin", game.winDialog.transform, game.CloseWinDialog);
        // Both boxes start hidden, and their OK buttons hide them again.
        game.insuffBalanceBox = OkBox("InsufficientBalance", g, "INSUFFICIENT BALANCE");
        game.insuffBalanceBoxR = OkBox("BetLimitReached", g, "BET LIMIT REACHED");
        // LastGame also adds the button that opens this summary through OnPreviousGame.
        game.lastGameHistory = LastGame(game);
    }

    /// <summary>Double Chance: singles and doubles, random bets, the wheel and its dialogs.</summary>
    static void DoubleChance(GameDC game)
    {
        Transform g = game.transform;
        Sections(game, "Singles", "Doubles");
        // true adds the right-hand random buttons as well as the left ones.
        RandomBets(game, true);
        game.betSlotInfoUI = Txt("SlotInfo", g).gameObject;
        game.betSlotInfoRUI = Txt("SlotInfoR", g).gameObject;
        game.infoTextMsg = Txt("InfoMsg", g);
        game.highlight = Go("Highlight", g, false);
        game.highlight.AddComponent<Highlight>();
        game.chipHighLight = Go("ChipHighlight", g, false);
        game.winDialog = Go("WinDialog", g, false);
        game.winDialogTxt = Txt("WinDialogTxt", game.winDialog.transform);
        Btn("CloseWin", game.winDialog.transform, game.CloseWinDialog);
        game.insuffBalanceBox = OkBox("InsufficientBalance", g, "INSUFFICIENT BALANCE");
        game.insuffBalanceBoxR = OkBox("BetLimitReached", g, "BET LIMIT REACHED");
        game.lastGameHistory = LastGame(game);

        WheelDC wheel = Add<WheelDC>("Wheel", g);
        game.wheel = wheel;
        wheel.centerWheel = Go("CenterWheel", wheel.transform);
        // The Spin clip event for OnXAnimComplete is attached to the centre wheel, which also
        // holds InnerWheelDC; SpinToWin attaches it to a separate inner wheel instead.
        wheel.centerWheel.AddComponent<Animator>().AddClipEvent("Spin", 1f, "OnXAnimComplete");
        wheel.centerWheel.AddComponent<InnerWheelDC>();
        Add<Image>("PowerModeResult", wheel.centerWheel.transform);
        // game.transform.parent is the root from Scene, so Find reaches the inactive Prefabs
        // holder and the coin particle system is kept there as a prefab.
        wheel.coinPSPrefab = Add<ParticleSystem>("CoinPS", game.transform.parent.Find("Prefabs")).gameObject;
        wheel.powerSpinImg = Add<Image>("PowerSpin", wheel.transform, false);
        // Three placeholder sprites, PowerValue1 to PowerValue3.
        wheel.powerValSprite = Sprites("PowerValue", 3);
    }

    /// <summary>Spin 2 Win: ten singles, random bets, the wheel, its win dialog and a popup.</summary>
    static void SpinToWin(GameSpinPrint game)
    {
        Transform g = game.transform;
        Sections(game, "Singles");
        // false: Spin 2 Win gets only the left random buttons.
        RandomBets(game, false);
        game.highlight = Go("Highlight", g, false);
        game.highlight.AddComponent<Highlight>();
        game.chipHighLight = Go("ChipHighlight", g, false);

        WheelSTW wheel = Add<WheelSTW>("Wheel", g);
        game.wheel = wheel;
        wheel.centerWheel = Go("CenterWheel", wheel.transform);
        wheel.centerWheel.AddComponent<Animator>();
        GameObject inner = Go("InnerWheel", wheel.centerWheel.transform);
        // The clip event and InnerWheelSTW sit on InnerWheel, a child of the centre wheel, so the
        // two wheels have separate Animators.
        inner.AddComponent<Animator>().AddClipEvent("Spin", 1f, "OnXAnimComplete");
        inner.AddComponent<InnerWheelSTW>();
        inner.AddComponent<Image>();
        wheel.powerSpinImg = Add<Image>("PowerSpin", wheel.transform, false);
        wheel.powerValSprite = Sprites("PowerValue", 3);

        // The win dialog has two faces: Normal, shown at first, and PowerSpin, built hidden with
        // the win, the total win and a power spin image.
        WindialogSTW win = Add<WindialogSTW>("WinDialog", g, false);
        game.winDialog = win;
        win.winDialog1 = Go("Normal", win.transform);
        win.winTxt = Txt("WinTxt", win.winDialog1.transform);
        win.winDialog2 = Go("PowerSpin", win.transform, false);
        win.winAmout = Txt("WinAmount", win.winDialog2.transform);
        win.totalWinAmout = Txt("TotalWinAmount", win.winDialog2.transform);
        win.powerSpinImage = Add<Image>("PowerSpinImage", win.winDialog2.transform);
        win.powerSpinImages = Sprites("PowerSpinImage", 3);
        Btn("CloseWin", win.transform, win.DisableDia);

        PopupSTW popup = Add<PopupSTW>("Popup", g, false);
        game.popup = popup;
        popup.popUp = Go("PopUpBox", popup.transform);
        popup.msgTxt = Txt("Msg", popup.popUp.transform);
        popup.closeBtn = Btn("ClosePopup", popup.popUp.transform);
    }

    static void RandomBets(GameBase game, bool right)
    {
        Transform g = game.transform;
        // The two random chips match the button names, 2 and 5.
        game.randomChips = new[] { 2, 5 };
        game.leftRandomButtons = new[] { Btn("RandomLeft2", g), Btn("RandomLeft5", g) };
        Btn("ClearLeftRandom", g, UIManager.Instance.OnClearLeftRandom);
        // These are appended after Scene's four, so playButtons ends with six buttons, or eight
        // when right is true.
        game.playButtons = Concat(game.playButtons, game.leftRandomButtons);
        if (right)
        {
            game.rightRandomButtons = new[] { Btn("RandomRight2", g), Btn("RandomRight5", g) };
            Btn("ClearRightRandom", g, UIManager.Instance.OnClearRightRandom);
            game.playButtons = Concat(game.playButtons, game.rightRandomButtons);
        }
    }

    /// <summary>Jeeto Joker: twelve cards and the group buttons of the three ranks and four suits.</summary>
    static void JeetoJoker(GameJoker game)
    {
        // Cards runs first: it makes the Cards section and, because the game is a GameJoker, a
        // HighLightJJ highlight.
        Cards(game);
        game.doubleButton = game.playButtons[0];
        game.groupCont = Go("Groups", game.transform).transform;
        string[] labels = { "J", "Q", "K", "H", "S", "D", "C" };
        // The first three labels are ranks and the last four are suits; a seat is a two-digit code
        // of rank index then suit index.
        for (int i = 0; i < labels.Length; i++)
        {
            GroupButtonJJ group = Btn("Group" + labels[i], game.groupCont).gameObject.AddComponent<GroupButtonJJ>();
            group.seat = labels[i];
            // A rank button covers its rank in each of four suits, and a suit button covers its
            // suit in each of three ranks: "K" (i 2) gets 20, 21, 22, 23 and "D" (i 5) gets 02,
            // 12, 22.
            group.ConnectButtons = i < 3
                ? new[] { i + "0", i + "1", i + "2", i + "3" }
                : new[] { "0" + (i - 3), "1" + (i - 3), "2" + (i - 3) };
            Txt("ChipTxt", group.transform);
        }
    }

    /// <summary>A card game: the cards the game builds from its slots and a highlight.</summary>
    static void Cards(GameBase game)
    {
        Sections(game, "Cards");
        game.highlight = Go("Highlight", game.transform, false);
        // Jeeto Joker games get HighLightJJ and other card games the plain Highlight; both derive
        // from Highlight, so GetComponent<Highlight> finds either one.
        game.highlight.AddComponent(game is GameJoker ? typeof(HighLightJJ) : typeof(Highlight));
    }

    /// <summary>
    /// Roulette: the numbers, the dozens (C1..C3), the rows (R1..R3) and the outside bets, a
    /// split field, the win marker and the chip highlight.
    /// </summary>
    static void Roulette(GameR game)
    {
        Transform g = game.transform;
        // Sections returns its array, so element 0 is the Numbers container, kept both as a
        // section and as buttonContainer.
        game.buttonContainer = Sections(game, "Numbers")[0];
        game.leftButtonContainer = Go("Dozens", g).transform;
        for (int i = 0; i < 3; i++)
        {
            // Connecter applies covers at once, before the loop moves on, so each lambda sees its
            // own i: C1 covers 1 to 12, C2 covers 13 to 24 and C3 covers 25 to 36.
            Connecter("C" + (i + 1), game.leftButtonContainer, n => n > 12 * i && n <= 12 * (i + 1));
        }
        game.midButtonContainer = Go("Rows", g).transform;
        for (int i = 0; i < 3; i++)
        {
            // (3 - i) % 3 gives the remainders 0, 2 and 1: R1 covers 3, 6 .. 36, R2 covers 2, 5 ..
            // 35 and R3 covers 1, 4 .. 34.
            Connecter("R" + (i + 1), game.midButtonContainer, n => n % 3 == (3 - i) % 3);
        }
        game.rightButtonContainer = Go("Outside", g).transform;
        // The red numbers; R_GRPB takes every other number from 1 to 36.
        int[] red = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };
        Connecter("R_GRP1-18", game.rightButtonContainer, n => n <= 18);
        Connecter("R_GRP19-36", game.rightButtonContainer, n => n >= 19);
        Connecter("R_GRPR", game.rightButtonContainer, n => Array.IndexOf(red, n) >= 0);
        Connecter("R_GRPB", game.rightButtonContainer, n => Array.IndexOf(red, n) < 0);
        Connecter("R_GRPO", game.rightButtonContainer, n => n % 2 == 1);
        Connecter("R_GRPE", game.rightButtonContainer, n => n % 2 == 0);
        game.splitInput = Field("SplitNumbers", g);
        game.splitIndicatorTxt = Txt("SplitIndicator", g);
        // The split bet button joins playButtons after Scene's four.
        game.playButtons = Concat(game.playButtons, new[] { Btn("SplitBet", g, game.OnSplitBet) });
        game.winMarker = Go("WinMarker", g, false);
        game.chipHighlight = Go("ChipHighlight", g, false).transform;
        // The bet chip prefab is a Text placed in the root's inactive Prefabs holder.
        game.betChipPrefab = Txt("BetChip", game.transform.parent.Find("Prefabs")).gameObject;
    }

    /// <summary>A roulette button betting on the numbers 1..36 that match.</summary>
    static void Connecter(string name, Transform parent, Func<int, bool> covers)
    {
        ButtonConnecter connecter = Btn(name, parent).gameObject.AddComponent<ButtonConnecter>();
        // Only 1 to 36 are tested, so no group includes zero; matches become strings, such as "13"
        // to "24" for C2.
        connecter.ConnectButtons = Array.ConvertAll(Array.FindAll(Numbers(), n => covers(n)), n => n.ToString());
    }

    static int[] Numbers()
    {
        int[] numbers = new int[36];
        for (int i = 0; i < 36; i++)
        {
            // Index i holds i + 1, so the array runs from 1 to 36.
            numbers[i] = i + 1;
        }
        return numbers;
    }

    /// <summary>AB1: andar, bahar and double seats, a highlight and a win dialog.</summary>
    static void AndarBahar(GameAB game)
    {
        Transform g = game.transform;
        Sections(game, "Andar", "Bahar", "Doubles");
        game.highlight = Go("Highlight", g, false);
        // HighlightAB adds nothing to Highlight, so marking and reset work the same way.
        game.highlight.AddComponent<HighlightAB>();
        game.winDialog = Go("WinDialog", g, false);
        game.winDialogTxt = Txt("WinDialogTxt", game.winDialog.transform);
    }

    /// <summary>Das ka Dum: twelve numbers with their icons.</summary>
    static void DasKaDum(GameLC12 game)
    {
        Sections(game, "Numbers");
        // Twelve placeholders, NumberIcon1 to NumberIcon12, in the order GameLC12 indexes them by
        // number minus one.
        game.numberIcons = Sprites("NumberIcon", 12);
        // The result icon starts hidden; GameLC12 shows it on a result and hides it on reset.
        game.resultIcon = Add<Image>("ResultIcon", game.transform, false);
        game.highlight = Go("Highlight", game.transform, false);
        game.highlight.AddComponent<Highlight>();
    }

    /// <summary>Blank placeholders for a sprite sheet, named name1, name2, ...</summary>
    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = new Sprite();
            sprites[i].name = name + (i + 1);
        }
        return sprites;
    }

    /// <summary>The last round's summary and the button that opens it.</summary>
    static GameObject LastGame(GameBase game)
    {
        Btn("LastGame", game.transform, game.OnPreviousGame);
        LastGameHistory last = Add<LastGameHistory>("LastGameHistory", game.transform, false);
        last.timeTxt = Txt("Time", last.transform);
        last.betAmtTxt = Txt("Bet", last.transform);
        last.winAmtTxt = Txt("Win", last.transform);
        last.spinTxt = Txt("Spin", last.transform);
        // The Popup component is added to the summary's own object, and Close calls its OnClose.
        Btn("Close", last.transform, last.gameObject.AddComponent<Popup>().OnClose);
        return last.gameObject;
    }

    /// <summary>A message box that its OK button hides.</summary>
    static GameObject OkBox(string name, Transform parent, string text)
    {
        GameObject box = Box(name, parent, text);
        // The lambda holds this box, so each OK button hides only its own box.
        Btn("OK", box.transform, () => box.SetActive(false));
        return box;
    }

    static Button[] Concat(params Button[][] arrays)
    {
        // Starts empty and grows by each array in turn, copying it onto the end, so order is kept:
        // in Digits 4 + 2 + 2 + 2 buttons give 10.
        Button[] all = new Button[0];
        foreach (Button[] array in arrays)
        {
            int n = all.Length;
            Array.Resize(ref all, n + array.Length);
            array.CopyTo(all, n);
        }
        return all;
    }
}
