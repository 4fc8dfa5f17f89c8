/*
 * Exercises shared menu parts: BackButton's stack of Escape handlers with GlobalScript, open
 * popups closing through their button, the two-tap cheat, the snapping level scroll, popup fades,
 * star links placed on a grid, the dust flight, and the store button choosing a URL by platform.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PartsTests
{
    /// <summary>The menu's GlobalScript with its BackButton, started after beforeStart has run.</summary>
    static BackButton Back(System.Action beforeStart = null)
    {
        var back = Build.Make<BackButton>("BackButton");
        Build.Make<GlobalScript>("Global", null, g => g.backButton = back);
        // Anything created here is enabled before the frame that starts the BackButton.
        beforeStart?.Invoke();
        Host.Frame();
        return back;
    }

    static void Escape()
    {
        // The key press is read in Update, so a frame must follow it.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
    }

    [Fact]
    public void BackKeyRunsTheNewestHandlerFirstAndStopsAtTheFirstThatHandlesIt()
    {
        Host.Reset();
        var back = Back();
        var calls = new List<string>();
        back.Add(() => { calls.Add("oldest"); return true; });
        back.Add(() => { calls.Add("old"); return true; });
        back.Add(() => { calls.Add("new"); return false; });
        Escape();
        // Handlers run newest first. "new" returns false, so the next runs; "old" returns true and
        // stops the chain before "oldest".
        Assert.Equal(new[] { "new", "old" }, calls);
    }

    [Fact]
    public void OpenPanelClosesThroughItsButtonOrTurnsItselfOff()
    {
        Host.Reset();
        CommonBackButton options = null;
        // The options object registers first, so it sits under the popup in the handler order.
        Back(() => options = Build.Make<CommonBackButton>("Options")); // enabled before the BackButton starts
        var popup = StoryParts.UnlockPopup(null);
        popup.Show();
        Escape();
        // Escape first presses the open popup's own base button.
        Assert.Equal("Pressed", popup.GetComponent<CommonBackButton>().baseButton.GetComponent<ButtonScript>().controller.currentState);
        Host.RunFor(1);
        Assert.False(popup.gameObject.activeSelf);
        Assert.True(options.gameObject.activeSelf);
        Escape();
        // With the popup gone, the next Escape turns off the options.
        Assert.False(options.gameObject.activeSelf);
    }

    [Fact]
    public void CheatTogglesOnTwoTapsWithinHalfASecondAndAThirdStartsANewPair()
    {
        Host.Reset();
        var target = new GameObject("Unlocked");
        var cheat = Build.Make<CheatComponent>("Cheat", null, c => c.objectToEnable = new[] { target });
        // Time is frozen, so the tap timing has to run on unscaled time.
        Time.timeScale = 0;
        Host.RunFor(1);
        // Taps after these waits: too slow for a pair; a pair toggles; a third starts a new pair, which toggles back.
        foreach (var (wait, on) in new[] { (0f, false), (0.6f, false), (0.3f, true), (0.1f, true), (0.1f, false) })
        {
            Host.RunFor(wait);
            cheat.CheatTap();
            Assert.Equal(on, cheat.unlockAll);
            Assert.Equal(on, target.activeSelf);
        }
    }

    [Fact]
    public void ScrollSnapsToTheNearestElementAndASwipeMovesOne()
    {
        Host.Reset();
        var snap = StoryParts.LevelScroll(null);
        var snaps = new List<int>();
        snap.Snap += (snapped, n) => snaps.Add(n);
        // A long slow drag of 560 lands on the nearest element, at 0.25.
        Host.Drag(snap.gameObject, Vector2.zero, new Vector2(-560, 0), 30);
        Host.RunFor(1);
        Assert.Equal(0.25f, snap.scrollRect.horizontalNormalizedPosition, 2);
        // A short quick drag of 100 moves one element, to 0.5.
        Host.Drag(snap.gameObject, Vector2.zero, new Vector2(-100, 0), 6);
        Host.RunFor(1);
        Assert.Equal(0.5f, snap.scrollRect.horizontalNormalizedPosition, 2);
        Host.Drag(snap.gameObject, Vector2.zero, new Vector2(60, 0), 6);
        Host.RunFor(1);
        Assert.Equal(0.25f, snap.scrollRect.horizontalNormalizedPosition, 2);

        // Snapping only below a minimum speed: with inertia off the scroll stops as the drag ends.
        snap.requireMinimalVelocity = true;
        snap.minimumVelocity = 10;
        Host.Drag(snap.gameObject, Vector2.zero, new Vector2(-80, 0), 30);
        Host.RunFor(1);
        Assert.Equal(0.25f, snap.scrollRect.horizontalNormalizedPosition, 2);
        // The fourth snap reports element 1 again, where the scroll already was.
        Assert.Equal(new[] { 1, 2, 1, 1 }, snaps);
    }

    [Fact]
    public void PopupFadesInAndOutWithAGroupAndHidesAtOnceWithout()
    {
        Host.Reset();
        Back();
        var popup = StoryParts.UnlockPopup(null);
        popup.Show();
        // The fade starts from alpha 0 and is complete by 0.8 s.
        Assert.Equal(0, popup.group.alpha);
        Host.RunFor(0.8f);
        Assert.Equal(1, popup.group.alpha);
        popup.Hide();
        Host.RunFor(0.5f);
        // The fade-out is still running at 0.5 s and has ended by 1 s.
        Assert.True(popup.gameObject.activeSelf);
        Host.RunFor(0.5f);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(0, popup.group.alpha);

        var plain = Build.Make<PopupScript>("Plain");
        plain.Hide();
        // Without a canvas group the popup turns off at once.
        Assert.False(plain.gameObject.activeSelf);
    }

    [Fact]
    public void StarLinkSpansTheGridCellsCountingRowsFromTheTop()
    {
        Host.Reset();
        var stars = new GameObject("Stars", typeof(RectTransform));
        GameUtilities.starsContainer = stars;
        _ = StarLink.YFactor; // read before layout sizes the grid
        stars.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 300);
        // The factor follows the grid's size when read and is not held from the first read.
        Assert.Equal(0.5f, StarLink.YFactor);
        var link = StoryParts.Link(stars.transform);

        link.SetPosition(new Vector2(2, 2), new Vector2(3, 1));
        // The link is anchored at the centre of its start cell. Column 2 of 7 gives 2.5 / 7, and
        // row 2 of 3 counted from the top gives 1 − 2.5 / 3 = 1/6.
        Assert.Equal(new Vector2(2.5f / 7, 1 / 6f), link.rect.anchorMin);
        Assert.Equal(link.rect.anchorMin, link.rect.anchorMax);
        var along = link.rect.localRotation * new Vector3(1, 0, 0);
        Assert.Equal(45, Mathf.Atan2(along.y, along.x) * Mathf.Rad2Deg, 3);
        // Cells are 100 wide and 100 high, so a one-column, one-row diagonal is 100√2 ≈ 141.421
        // long. Rows grow downwards, so it points up at 45°.
        Assert.Equal(141.421f, link.rect.sizeDelta.x, 2);

        link.SetPosition(new Vector2(0, 0), new Vector2(0, 2));
        Assert.Equal(5 / 6f, link.rect.anchorMin.y, 5);
        along = link.rect.localRotation * new Vector3(1, 0, 0);
        Assert.Equal(-90, Mathf.Atan2(along.y, along.x) * Mathf.Rad2Deg, 3);
        // Two rows down is 200 long and points at −90°.
        Assert.Equal(200, link.rect.sizeDelta.x, 3);
    }

    [Fact]
    public void DustFlightFreezesWhilePausedAndEndsAtTheCornerForTheAspect()
    {
        Host.Reset();
        var dust = StoryParts.DustFlight();
        dust.Init(new Vector3(1, 0, 5));
        Host.RunFor(0.5f);
        var halfWay = dust.transform.position;
        Time.timeScale = 0;
        Host.RunFor(1);
        // With timeScale 0 the flight does not move.
        Assert.Equal(halfWay, dust.transform.position);
        Time.timeScale = 1;
        Host.RunFor(0.5f);
        // The end x works out to −6 × 16/9 × 3/4 = −8.
        Assert.Equal(-6 * 16 / 9f * 3 / 4, dust.transform.position.x, 4);
        Assert.Equal(4, dust.transform.position.y);
        Assert.False(dust.particles[0].isPlaying);
    }

    [Fact]
    public void StorePageOpensByPlatform()
    {
        Host.Reset();
        var button = Build.Make<ButtonScript>("Button");
        button.PMCFApp();
        Application.platform = RuntimePlatform.Android;
        button.PMCFApp();
        Application.platform = RuntimePlatform.IPhonePlayer;
        button.PMCFApp();
        // The first call, on the default platform, opens nothing, so only the Android and iPhone
        // URLs are recorded.
        Assert.Equal(2, Application.openedUrls.Count);
        Assert.StartsWith("https://play.google.com/", Application.openedUrls[0]);
        Assert.StartsWith("https://apps.apple.com/", Application.openedUrls[1]);
    }
}
