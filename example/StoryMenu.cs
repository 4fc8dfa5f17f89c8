using System;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

// The story's menu scene: the level panels, the lock pop-up, the shop's full version, the cheat, Arabic, then level 1.
public static class StoryMenu
{
    /// <summary>The game's server stand-in, kept running for the rest of the story.</summary>
    public static Servers.GameServer Server;

    public static void Run()
    {
        // Seeding Unity's generator with a fixed value makes the random picks the same on every
        // run.
        UnityEngine.Random.InitState(1);
        // The platform is set before anything is built, so every platform check made by the
        // objects below sees Android.
        Application.platform = RuntimePlatform.Android;
        // The server has to be running before its Url is printed and before any game code reads
        // lihServerMain.
        StartServer();
        Console.WriteLine("== Menu (game server at " + Server.Url + ")");

        // A saved game: levels 1 to 4 played, level 5 reached.
        PlayerPrefs.SetInt("lastUnlockedLevel", 5);
        // Best normal scores for levels 1 to 4 go under keys built from the level number, so for i
        // = 0 the key is "level_isaoL1_scoreNormal" with the value 12345.
        int[] best = { 12345, 8200, 30010, 1500 };
        for (int i = 0; i < best.Length; i++) PlayerPrefs.SetInt("level_isaoL" + (i + 1) + "_scoreNormal", best[i]);
        // Only level 1 gets a hard score.
        PlayerPrefs.SetInt("level_isaoL1_scoreHard", 9870);

        // Six level buttons, one for each panel built below.
        var global = BuildGlobal(6);
        Host.Frame(); // BackButton.Start makes its list of back handlers.
        // Each clip is 4410 samples, mono, at 44100 Hz, so it lasts 0.1 s.
        Build.Make<MenuSounds>("MenuSounds", null, s =>
        {
            s.source = s.gameObject.AddComponent<AudioSource>();
            s.validClip = AudioClip.Create("valid", 4410, 1, 44100, false);
            s.cancelClip = AudioClip.Create("cancel", 4410, 1, 44100, false);
        });
        // The price goes under the same id that BuildShop gives the full-version product, so the
        // shop can find a price for it.
        UnityEngine.Purchasing.UnityPurchasing.prices["lih_premium"] = "2,99 €";
        var iap = BuildShop();
        var menu = BuildAdventure();
        // The panels are named Level1 to Level6 and share one KaitoAdventure; the frame that
        // follows runs before any of them is read.
        var panels = Enumerable.Range(1, 6).Select(n => BuildPanel("Level" + n, menu)).ToArray();
        Host.Frame();

        Console.WriteLine("-- The level panels");
        for (int i = 0; i < panels.Length; i++)
        {
            // Panel i shows level i + 1, so panels[4] is level 5, the level saved as reached.
            panels[i].RetrieveLevelData(i + 1);
            Print(panels[i]);
        }

        Console.WriteLine("-- Normal on level 5 (past the free levels)");
        PressNormal(panels[4], menu);

        Console.WriteLine("-- The shop button: the full version at " + iap.GetProductInfo("lih_premium") +
            " (in the store: " + iap.ProductExists("lih_premium") + "; an unknown product: " + iap.ProductExists("lih_unknown") + ")");
        var shop = Build.Make<Button>("ShopButton");
        // BuyFullVersion runs as a coroutine on the IAPManager, so its work spreads over frames;
        // that is why the preloader is printed before and after one frame.
        shop.onClick.AddListener(() => iap.StartCoroutine(iap.BuyFullVersion()));
        shop.onClick.Invoke();
        Console.WriteLine("preloader on: " + global.preloader.activeSelf);
        Host.Frame();
        Console.WriteLine("preloader on: " + global.preloader.activeSelf + ", full version: " + SaveUtilities.HasFullVersion);
        // The newest open native pop-up gets "0" through SendMessage, as when the phone reports a
        // button tap. Normal on level 5 is then pressed again to show the state after the
        // purchase.
        BaseAndroidPopup.open.Last().gameObject.SendMessage("onPopUpCallBack", "0");
        PressNormal(panels[4], menu);

        Console.WriteLine("-- The double-tap cheat");
        DoubleTap(menu.cheat);
        // Level 6 is read again after the cheat so that the panel shows the cheat's effect.
        panels[5].RetrieveLevelData(6);
        Print(panels[5]);
        PressNormal(panels[5], menu);
        // A second double tap shows the cheat's state once more.
        DoubleTap(menu.cheat);

        Console.WriteLine("-- Arabic");
        // The language changes before the Arabic panel and its ArabicFix are built.
        LocalizationManager.CurrentLanguage = "Arabic";
        var arabic = BuildPanel("ArabicLevel", menu);
        // ArabicFix targets the name and number texts. BuildPanel set them to MiddleLeft and
        // UpperCenter, so the alignments printed later can be compared with those.
        var fix = Build.Make<ArabicFix>("ArabicFix", arabic.transform, f => f.targets = new[] { arabic.levelName, arabic.levelNumber });
        Host.Frame();
        arabic.RetrieveLevelData(1);
        Print(arabic);
        Console.WriteLine("name aligned " + arabic.levelName.alignment + ", number aligned " + arabic.levelNumber.alignment);
        // The Arabic panel is removed and English restored before level 1 is played, so the later
        // prints are in English.
        UnityEngine.Object.Destroy(arabic.gameObject);
        LocalizationManager.CurrentLanguage = "English";
        Host.Frame();

        Console.WriteLine("-- Normal on level 1");
        // After half a second, the data that LoadSceneHelper holds for the next scene (difficulty,
        // level, uid) is printed with the requested scene.
        panels[0].SwitchInfo();
        Print(panels[0]);
        panels[0].PlayNormal();
        Host.RunFor(0.5f);
        var helper = LoadSceneHelper.Instance;
        Console.WriteLine("difficulty " + helper.GetData("difficulty", null) + ", level " + helper.GetData("level", null) + ", uid " +
            helper.GetData("uid", null) + "; scene asked: " + Host.SceneRequest + "; level info alpha " + menu.levelInfo.alpha);
    }

    /// <summary>GlobalScript with its BackButton first, the preloader, and the level buttons of LevelUnlock.</summary>
    public static GlobalScript BuildGlobal(int levels)
    {
        var back = Build.Make<BackButton>("BackButton");
        // The preloader starts inactive, so the prints around the purchase show when the shop
        // turns it on.
        var preloader = new GameObject("Preloader");
        preloader.SetActive(false);
        // Buttons are numbered from 1 to levels; each one's all-stars objects start hidden.
        var buttons = Enumerable.Range(1, levels).Select(n => Build.Make<LevelButton>("LevelButton" + n, null, b =>
        {
            b.allStarsNormal = new GameObject("AllStarsNormal");
            b.allStarsHard = new GameObject("AllStarsHard");
            b.allStarsNormal.SetActive(false);
            b.allStarsHard.SetActive(false);
        })).ToArray();
        var unlock = Build.Make<LevelUnlock>("LevelUnlock", null, u => u.levels = buttons);
        return Build.Make<GlobalScript>("Global", null, g =>
        {
            g.backButton = back;
            g.levelUnlock = unlock;
            g.preloader = preloader;
        });
    }

    /// <summary>The IAPManager with the game's products: the full version, two customizations, the special character.</summary>
    public static IAPManager BuildShop()
    {
        return Build.Make<IAPManager>("IAPManager", null, m => m.iapProducts = new[]
        {
            Product("lih_premium", null),
            Product("customization_unlock", "custoNormal"),
            Product("customization_special", "custoSpecial"),
            Product("character_special", null),
        });
    }

    static IAPManager.InAppProduct Product(string id, string custoName)
    {
        // One id serves as the product id and the Apple and Google names. custo is true only when
        // a customization name is given: "customization_unlock" gets custo true with
        // "custoNormal", while "lih_premium" gets false.
        return new IAPManager.InAppProduct { productIdName = id, productNameApple = id, productNameGoogle = id, custo = custoName != null, custoName = custoName };
    }

    /// <summary>KaitoAdventure with its cheat (and what the cheat shows), lock pop-up and level-info group.</summary>
    public static KaitoAdventure BuildAdventure()
    {
        var cheatInfo = new GameObject("CheatInfo");
        // The cheat enables a single CheatInfo object, which DoubleTap reports by name and active
        // state.
        var cheat = Build.Make<CheatComponent>("Cheat", null, c => c.objectToEnable = new[] { cheatInfo });
        // The lock pop-up's CanvasGroup supplies the alpha that PressNormal prints. The pop-up
        // starts inactive, so activeSelf shows whether pressing Normal opened it.
        var lockPopup = Build.Make<PopupScript>("LockPopUp", null, p => p.group = p.gameObject.AddComponent<CanvasGroup>());
        lockPopup.gameObject.SetActive(false);
        var levelInfo = Build.Make<CanvasGroup>("LevelInfo");
        return Build.Make<KaitoAdventure>("KaitoAdventure", null, k =>
        {
            k.cheat = cheat;
            k.lockPopup = lockPopup;
            k.levelInfo = levelInfo;
        });
    }

    /// <summary>
    /// Adds four texts under the panel; the number starts UpperCenter and the name MiddleLeft.
    /// </summary>
    public static LevelPanel BuildPanel(string name, KaitoAdventure menu)
    {
        return Build.Make<LevelPanel>(name, null, p =>
        {
            p.menu = menu;
            p.levelNumber = Build.Make<Text>("Number", p.transform, t => t.alignment = TextAnchor.UpperCenter);
            p.levelName = Build.Make<Text>("Name", p.transform, t => t.alignment = TextAnchor.MiddleLeft);
            p.normalScore = Build.Make<Text>("NormalScore", p.transform);
            p.hardScore = Build.Make<Text>("HardScore", p.transform);
        });
    }

    /// <summary>
    /// Prints one line per panel: number, name, best normal score, hard score.
    /// </summary>
    static void Print(LevelPanel p)
    {
        Console.WriteLine(p.levelNumber.text + ": " + p.levelName.text + " | best " + p.normalScore.text + " | hard " + p.hardScore.text);
    }

    /// <summary>Presses Normal; a lock pop-up that opens is shown, then closed.</summary>
    static void PressNormal(LevelPanel panel, KaitoAdventure menu)
    {
        Console.WriteLine("> Normal");
        panel.PlayNormal();
        // One second passes before the check, so a pop-up opened by PlayNormal is already active.
        Host.RunFor(1);
        // With no pop-up open, nothing more is printed for this press.
        if (!menu.lockPopup.gameObject.activeSelf) return;
        Console.WriteLine("lock pop-up shown, alpha " + menu.lockPopup.group.alpha + "; scene asked: " + (Host.SceneRequest ?? "none"));
        menu.lockPopup.Hide();
        // Another second lets the pop-up finish hiding before the next step.
        Host.RunFor(1);
    }

    static void DoubleTap(CheatComponent cheat)
    {
        // The two taps are 0.2 s apart, and one second then passes before the cheat's state is
        // printed.
        cheat.CheatTap();
        Host.RunFor(0.2f);
        cheat.CheatTap();
        Host.RunFor(1);
        Console.WriteLine("cheat: unlockAll " + cheat.unlockAll + ", " + cheat.objectToEnable[0].name + " shown " + cheat.objectToEnable[0].activeSelf);
    }

    /// <summary>Starts the game's server stand-in on a free port and points the game at it.</summary>
    public static Servers.GameServer StartServer()
    {
        Server = Servers.GameServer.Start(Build.FreePort());
        LihServerCommunication.lihServerMain = Server.Url;
        return Server;
    }
}
