/*
 * Exercises the small UI and gameplay parts on their own. Menu builds a RectTransform parent and
 * reuses or creates a MenuSounds, then runs the pop-up and back-key steps, the buttons, the
 * snapping scroll and a native error message. Gameplay depends on GameUtilities.engine and
 * starsContainer having been set by the gameplay story; it shows a grade badge, star links, the
 * dust flight, a heart and the ritual flare. The public builders (UnlockPopup, LevelScroll, Link,
 * DustFlight) only create and wire objects, and each private step drives one of them through Host
 * frames and prints what it sees. F formats every printed number.
 */
using System;
using System.Globalization;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

// The screens' small parts: in the menu after StoryMenu.Run(), in the gameplay scene after StoryGameplay.Run().
public static class StoryParts
{
    public static void Menu()
    {
        Console.WriteLine("\n== The menu's small parts");
        // The parent has a RectTransform so that UI children built under it have one to lay out
        // in.
        var ui = new GameObject("Parts", typeof(RectTransform)).transform;
        // An existing MenuSounds from the menu story is reused; the prints read the name of its
        // source's last one-shot clip.
        if (!MenuSounds.Instance)
            Build.Make<MenuSounds>("MenuSounds", ui, m =>
            {
                m.source = m.gameObject.AddComponent<AudioSource>();
                m.validClip = AudioClip.Create("valid", 4410, 1, 44100, false);
                m.cancelClip = AudioClip.Create("cancel", 4410, 1, 44100, false);
            });
        Panels(ui);
        Buttons(ui);
        Scroll(ui);

        // The store's error message, as IAPManager shows it; the phone calls back when OK is tapped.
        var message = AndroidMessage.Create(ScriptLocalization.GetOrTerm("EDITOR_ERROR", "Error"), "The store is not available.");
        Console.WriteLine("Native pop-ups open: " + BaseAndroidPopup.open.Count);
        message.gameObject.SendMessage("onPopUpCallBack", "0");
        Host.Frame();
        // Once a Unity object is destroyed it compares equal to null, so this prints true when the
        // pop-up's object has been removed.
        Console.WriteLine("After the tap: " + BaseAndroidPopup.open.Count + " open, its object removed: " + (message == null));
    }

    /// <summary>An options panel and the shop's unlock pop-up over it; the back key closes the newest first.</summary>
    static void Panels(Transform ui)
    {
        // Options has no baseButton set, so the second back key acts on it without a button to
        // press.
        var options = Build.Make<CommonBackButton>("Options", ui);
        var popup = UnlockPopup(ui);

        // The preview sprite's name is printed below as a check that Init passed the item's sprite
        // to the pop-up.
        popup.Init(new CustomizationItem { uid = "jacket", shopSprite = new Sprite { name = "JacketIcon" } });
        popup.Show();
        Console.WriteLine("Pop-up shown: \"" + popup.titleText.text + "\" / \"" + popup.mainText.text + "\", " +
            popup.itemPreview.sprite.name + ", alpha " + F(popup.group.alpha));
        // 0.8 s gives the pop-up time to fade in.
        Host.RunFor(0.8f);
        Console.WriteLine("Faded in: alpha " + F(popup.group.alpha));

        // The back key reaches the pop-up's own CommonBackButton, which works through the close
        // button; options is printed to show it was left open.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        var closeLook = popup.GetComponent<CommonBackButton>().baseButton.GetComponent<ButtonScript>();
        Console.WriteLine("Back key: the pop-up's close button " + closeLook.controller.currentState + " (sound " +
            MenuSounds.Instance.source.lastOneShot.name + "), options still open: " + options.gameObject.activeSelf);
        // 0.9 s gives the fade-out time to finish.
        Host.RunFor(0.9f);
        Console.WriteLine("Pop-up faded out: alpha " + F(popup.group.alpha) + ", shown: " + popup.gameObject.activeSelf);
        // With the pop-up hidden, the next back key reaches options.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Console.WriteLine("Back key again: options (no button) turned itself off: " + !options.gameObject.activeSelf);
    }

    /// <summary>The shop's unlock pop-up, hidden; its close button (also the back key's) hides it with a cancel sound.</summary>
    public static PopupItemScript UnlockPopup(Transform ui)
    {
        var popup = Build.Make<PopupItemScript>("UnlockPopup", ui, p =>
        {
            p.group = p.gameObject.AddComponent<CanvasGroup>();
            p.titleText = Build.Make<Text>("Title", p.transform);
            p.mainText = Build.Make<Text>("Text", p.transform);
            p.itemPreview = Build.Make<Image>("Preview", p.transform);
            var close = Build.Make<Button>("Close", p.transform);
            var look = PressLook(close.gameObject);
            // The listeners run in the order added: the press animation, the cancel sound, then
            // Hide.
            close.onClick.AddListener(look.Press);
            close.onClick.AddListener(look.CancelSound);
            close.onClick.AddListener(p.Hide);
            // The back key uses the same close button, so it plays the same animation and sound
            // and hides the same way.
            p.gameObject.AddComponent<CommonBackButton>().baseButton = close;
        });
        // Deactivated after building, so the pop-up starts hidden until Show.
        popup.gameObject.SetActive(false);
        return popup;
    }

    /// <summary>The press animation and sounds of a menu button.</summary>
    static ButtonScript PressLook(GameObject button)
    {
        var look = button.AddComponent<ButtonScript>();
        // The Animator knows only "Pressed", the state printed after Press.
        look.controller = button.AddComponent<Animator>();
        look.controller.states = new[] { "Pressed" };
        return look;
    }

    static void Buttons(Transform ui)
    {
        var button = PressLook(Build.Make<Button>("LinksButton", ui).gameObject);
        button.Press();
        button.ValidSound();
        Console.WriteLine("Button: " + button.controller.currentState + ", sound " + MenuSounds.Instance.source.lastOneShot.name);
        button.OpenWebPage("https://game.example/news");
        // Both page addresses are given as localization keys, not as URLs.
        button.OpenWebPageLoc("URL_WEBSITE");
        button.OpenWebPageLoc("URL_FORUM");
        // The platform is saved and restored around the loop, so the store page is asked for on
        // Android and iPhone while later code still sees the original platform.
        var platform = Application.platform;
        foreach (var p in new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer })
        {
            Application.platform = p;
            Console.WriteLine("Store page on " + p + ":");
            button.PMCFApp();
        }
        Application.platform = platform;
        button.ShowEveryPlay();
    }

    /// <summary>Five level pages, one 400 px viewport wide each; the drag isn't carried on by inertia.</summary>
    public static ScrollRectSnap LevelScroll(Transform ui) => Build.Make<ScrollRectSnap>("LevelScroll", ui, s =>
    {
        s.scrollRect = s.GetComponent<ScrollRect>();
        s.scrollRect.inertia = false;
        ((RectTransform)s.transform).sizeDelta = new Vector2(400, 300);
        var content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
        content.SetParent(s.transform, false);
        content.sizeDelta = new Vector2(2000, 300);
        s.scrollRect.content = content;
        s.numberOfElements = 5;
        s.snapPower = 10;
        s.minimumDistance = 0.001f;
    });

    /// <summary>Snapping while the game is paused: a slow drag, then a swipe.</summary>
    static void Scroll(Transform ui)
    {
        var snap = LevelScroll(ui);
        // The handlers are attached before ShowElement, so any snap it causes is printed too.
        snap.Snap += (snapped, n) => Console.WriteLine("Snap event: element " + n + " (from 0)");
        snap.Unsnap += (snapped, n) => Console.WriteLine("Unsnap event");
        snap.ShowElement(1);
        // With time scale 0, the drag and the second of running below show how snapping behaves
        // while the game is paused.
        Time.timeScale = 0;
        Console.WriteLine("Paused. Slow drag 560 px left from page 1:");
        // 560 px in 30 steps is a slow drag of 1.4 pages, starting at the view's centre (300,
        // 150).
        Host.Drag(snap.gameObject, new Vector2(300, 150), new Vector2(-560, 0), 30);
        Console.WriteLine("Released at " + F(snap.scrollRect.horizontalNormalizedPosition));
        Host.RunFor(1);
        Console.WriteLine("Snapped to " + F(snap.scrollRect.horizontalNormalizedPosition) + ". Quick swipe 100 px left:");
        // 100 px in 6 steps is a quick swipe of a quarter page.
        Host.Drag(snap.gameObject, new Vector2(300, 150), new Vector2(-100, 0), 6);
        Host.RunFor(1);
        Console.Write("Moved one page: " + F(snap.scrollRect.horizontalNormalizedPosition));
        // Normal time returns before ShowElement(5) is checked.
        Time.timeScale = 1;
        snap.ShowElement(5);
        Console.WriteLine("; ShowElement(5): " + F(snap.scrollRect.horizontalNormalizedPosition));
    }

    public static void Gameplay()
    {
        Console.WriteLine("\n== The gameplay scene's small parts");
        var engine = GameUtilities.engine;
        // Three default grade sprites are set only when the engine has none, so a badge always has
        // a sprite name to print.
        if (engine.scoreGrade == null || engine.scoreGrade.Length == 0)
            engine.scoreGrade = new[] { new Sprite { name = "GradeGood" }, new Sprite { name = "GradeGreat" }, new Sprite { name = "GradePerfect" } };
        var stars = GameUtilities.starsContainer.transform;

        var star = new GameObject("Star").AddComponent<StarScript>();
        // The star sits in world space; the printed badge position shows where the badge was
        // placed for it.
        star.transform.position = new Vector3(1.5f, 1, 8);
        var badge = Build.Make<StarText>("StarText", null, t =>
        {
            t.gameObject.AddComponent<Image>();
            t.rect = (RectTransform)t.transform;
        });
        badge.Init(ScoreGrade.Perfect, star);
        Console.WriteLine("Grade badge " + badge.GetComponent<Image>().sprite.name + " under " + badge.transform.parent.name +
            " at " + badge.transform.position);
        // 2.1 s is just past the two seconds, enough for the badge to be gone.
        Host.RunFor(2.1f);
        Console.WriteLine("Badge gone after two seconds: " + (badge == null));

        Links(stars);
        Dust();

        var heart = Build.Make<HeartScript>("Heart", null, h =>
        {
            h.fullHeart = new Sprite { name = "HeartFull" };
            h.emptyHeart = new Sprite { name = "HeartEmpty" };
            h.gameObject.AddComponent<Image>().sprite = h.fullHeart;
        });
        var image = heart.GetComponent<Image>();
        // Turning the status off and back on prints the sprite used for each state.
        heart.Status = false;
        var lost = image.sprite.name;
        heart.Status = true;
        Console.WriteLine("Heart: lost " + lost + ", back " + image.sprite.name);

        var flare = Build.Make<RitualFlare>("RitualFlare", null, f =>
        {
            f.flare = f.gameObject.AddComponent<LensFlare>();
            f.brightness = 2;
        });
        Console.Write("Ritual flare, brightness 2 × factor:");
        // One frame passes for each factor, so the flare can update before its brightness is
        // printed.
        foreach (var factor in new[] { 0f, 0.5f, 1f })
        {
            flare.factor = factor;
            Host.Frame();
            Console.Write(" " + F(flare.flare.brightness));
        }
        Console.WriteLine();
    }

    public static StarLink Link(Transform stars) => Build.Make<StarLink>("StarLink", stars, l =>
    {
        l.group = l.gameObject.AddComponent<CanvasGroup>();
        l.image = l.gameObject.AddComponent<Image>();
        l.rect = (RectTransform)l.transform;
        l.anim = l.gameObject.AddComponent<Animator>();
        // The animator knows only "LinkDouble", the state printed for the double link.
        l.anim.states = new[] { "LinkDouble" };
        l.baseColor = Color.white;
        // The combo and multi colours differ from white, so the printed comparisons tell which
        // colour the link took.
        l.comboColor = new Color(1, 0.8f, 0, 1);
        l.multiColor = new Color(0, 0.8f, 1, 1);
    });

    /// <summary>Links between stars on the 7 × 3 grid: one filling and emptying, one double.</summary>
    static void Links(Transform stars)
    {
        var box = stars.GetComponent<RectTransform>();
        var link = Link(stars);
        // The link runs between the grid cells (2, 2) and (3, 1); its angle is taken from its
        // rotation applied to the x axis, and Atan2 turns that into degrees.
        link.SetPosition(new Vector2(2, 2), new Vector2(3, 1));
        var along = link.rect.localRotation * new Vector3(1, 0, 0);
        Console.WriteLine("Link from star (2, 2) to (3, 1) on a " + box.rect.width + " × " + box.rect.height + " grid: anchor (" +
            F(link.rect.anchorMin.x) + ", " + F(link.rect.anchorMin.y) + "), " + F(Mathf.Atan2(along.y, along.x) * Mathf.Rad2Deg) + "°, " + F(link.rect.sizeDelta.x) + " long");
        // The timing follows starOffset (1 s unless changed): half of it in combo colour, the
        // other half plus half of minTime after the combo ends, then the rest of minTime with 0.05
        // s to spare.
        link.StartLink(GameUtilities.starOffset);
        link.ComboMessage(true);
        Host.RunFor(GameUtilities.starOffset / 2);
        Console.Write("Filling in combo colour " + (link.image.color == link.comboColor) + ": " + F(link.image.fillAmount));
        link.ComboMessage(false);
        Host.RunFor(GameUtilities.starOffset / 2 + link.minTime / 2);
        Console.Write(" → emptying from the far end (origin " + link.image.fillOrigin + "): " + F(link.image.fillAmount));
        Host.RunFor(link.minTime / 2 + 0.05f);
        Console.WriteLine(" → gone: " + (link == null));

        var multi = Link(stars);
        multi.StartCoroutine(multi.SetMulti());
        // Alpha is printed before and after one frame of SetMulti.
        Console.Write("Double link: alpha " + F(multi.group.alpha));
        Host.Frame();
        Console.WriteLine(" then " + F(multi.group.alpha) + ", " + multi.anim.currentState + " at speed " + F(multi.anim.speed) +
            ", multi colour " + (multi.image.color == multi.multiColor) + ", height " + F(multi.rect.sizeDelta.y));
        multi.Kill();
        // Destroy takes effect at the end of the frame, so a frame passes before the null check.
        Host.Frame();
        Console.WriteLine("Killed: " + (multi == null));
    }

    /// <summary>The collected-dust flight to the top left corner (authored for 4:3), half a second long.</summary>
    public static DustUI DustFlight() => Build.Make<DustUI>("DustUI", null, d =>
    {
        // The flight aims at (-6, 4, 0) and takes 0.5 s.
        d.endPos = new Vector3(-6, 4, 0);
        d.fxTime = 0.5f;
        d.particles = new[] { d.gameObject.AddComponent<ParticleSystem>() };
    });

    /// <summary>The flight, paused half way.</summary>
    static void Dust()
    {
        var dust = DustFlight();
        dust.Init(new Vector3(1, 0, 5));
        Host.RunFor(0.2f);
        Console.Write("Dust flight: waits at " + dust.transform.position + " (particles " + dust.particles[0].isPlaying + ")");
        Host.RunFor(0.3f);
        Console.Write(", half way " + dust.transform.position);
        // Stopping time for 0.5 s shows whether the position changes during a pause; normal time
        // then lets the flight end.
        Time.timeScale = 0;
        Host.RunFor(0.5f);
        Console.Write(", paused " + dust.transform.position);
        Time.timeScale = 1;
        Host.RunFor(0.5f);
        Console.WriteLine(", ends at " + dust.transform.position + " (" + Screen.width + " × " + Screen.height +
            ") and stops: particles " + dust.particles[0].isPlaying);
    }

    /// <summary>
    /// Prints at most two decimals with a dot in every culture: 0.25 becomes "0.25", 1 becomes "1"
    /// and 0.333 becomes "0.33".
    /// </summary>
    static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
}
