/*
 * Drives the Main scene through Session and checks the menu's screens, the values LocalDB keeps,
 * car browsing and buying, loading and the back key. UI is the path prefix that Session.Active
 * uses to find buttons and dialog parts. Persistence tests write through LocalDB or the UI and
 * then build a Session with keepPrefs, so the prefs file is read back instead of deleted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    const string UI = "/UIRoot/Camera/Anchor/MainUI/";

    [Fact]
    public void StartShowsTheMenuThenTheBanner()
    {
        var s = new Session();
        Assert.Contains("dialogs: MainMenu\n", s.Do("show"));
        foreach (string b in new[] { "play", "help", "more", "rate", "rank" }) Assert.True(Session.Active(UI + "MainMenu/" + b));
        // The banner ad is requested only after just over two seconds on the menu.
        Assert.Contains("[ad] ShowAd BANNER_AD MAIN_BANNER", s.Do("wait 2.1"));
    }

    [Fact]
    public void HelpShowsTheGoldAndGoesBack()
    {
        var s = new Session();
        LocalDB.gold = 120;
        // Gold set before the help screen opens is shown in it.
        Assert.Contains("dialogs: HelpDlg\ngold: 120\n", s.Do("click help", "show"));
        Assert.Contains("dialogs: MainMenu\n", s.Do("click backBtn", "show"));
    }

    [Fact]
    public void RankShowsSavedScoresBestFirst()
    {
        var s = new Session();
        // Scores are added in ascending order, yet after the prefs are reloaded the higher score
        // is listed first, in exactly two rows.
        LocalDB.addScore("Ann", 100);
        LocalDB.addScore("Bob", 300);
        s = new Session(keepPrefs: true);
        string shown = s.Do("click rank", "show");
        Assert.Contains("dialogs: RankDlg\nidx: 1\nnamefield: Bob\nscore: 300\nidx: 2\nnamefield: Ann\nscore: 100\n", shown);
        Assert.Equal(2, shown.Split('\n').Count(l => l.StartsWith("idx:")));
        Assert.Contains("dialogs: MainMenu\n", s.Do("click backBtn", "show"));
    }

    [Fact]
    public void RateOpensTheStorePageAndCloses()
    {
        var s = new Session();
        Assert.Contains("dialogs: MainMenu, RateDlg\n", s.Do("click rate", "wait 0.5", "show"));
        // Confirming opens the vote URL from the config. Cancelling closes the dialog after its
        // 0.5-second close.
        Assert.Contains("OpenURL: " + TaltetixConf.voteUrl, s.Do("click confirmBtn"));
        Assert.Contains("dialogs: MainMenu\n", s.Do("click cancelBtn", "wait 0.5", "show"));
    }

    [Fact]
    public void MoreAsksTheSdkForMoreGames()
    {
        Assert.Contains("[ad] ShowMoreGame True", new Session().Do("click more"));
    }

    [Fact]
    public void SoundChoiceIsKeptAndSilencesTheMenu()
    {
        var s = new Session();
        Assert.Contains("[sound] click", s.Do("click help", "click backBtn"));
        s.Do("click SoundOn");
        Assert.DoesNotContain("[sound]", s.Do("click help", "click backBtn"));
        s = new Session(keepPrefs: true);
        // After a reload the SoundOff button shows in place of SoundOn, and the menu stays silent
        // until SoundOff is clicked.
        Assert.True(Session.Active(UI + "MainMenu/SoundBtn/SoundOff"));
        Assert.False(Session.Active(UI + "MainMenu/SoundBtn/SoundOn"));
        Assert.DoesNotContain("[sound]", s.Do("click help"));
        s.Do("click SoundOff");
        Assert.Contains("[sound] click", s.Do("click backBtn"));
    }

    [Fact]
    public void SelectCarBrowsesTheFourCarsAndWraps()
    {
        var s = new Session();
        s.Do("click play");
        string dlg = UI + "SelectCarDlg/";
        // Three RightBtn clicks from car 0 reach car 3, a fourth wraps to car 0, and LeftBtn wraps
        // back to car 3. Only car 0 has no lock mask and no buy button, and just the lifes
        // indicator of the shown car is active.
        foreach (var (button, car) in new[] { ("RightBtn", 1), ("RightBtn", 2), ("RightBtn", 3), ("RightBtn", 0), ("LeftBtn", 3) })
        {
            Assert.Contains("price: $" + Global.CAR_PRICE[car] + "\n", s.Do("click " + button, "show"));
            Assert.Equal(car != 0, Session.Active(dlg + "lockMask"));
            Assert.Equal(car != 0, Session.Active(dlg + "buyBtn"));
            for (int i = 0; i < 4; i++) Assert.Equal(i == car, Session.Active(dlg + "lifes" + i));
        }
        // Browsing alone does not change the selected car.
        Assert.Equal(0, LocalDB.selectCar);
    }

    [Fact]
    public void BuyingUnlocksTheCarWhenTheGoldIsEnough()
    {
        var s = new Session();
        LocalDB.gold = 2500;
        s.Do("click play", "click RightBtn", "click buyBtn");
        // Buying car 1 takes 2000 of the 2500 gold and selects that car. unlockCar becomes 3,
        // marking cars 0 and 1 as owned, and both values survive a reload.
        Assert.Equal(500, LocalDB.gold);
        Assert.Equal(3, LocalDB.unlockCar);
        Assert.Equal(1, LocalDB.selectCar);
        Assert.False(Session.Active(UI + "SelectCarDlg/lockMask"));
        s = new Session(keepPrefs: true);
        Assert.Equal(500, LocalDB.gold);
        Assert.Equal(3, LocalDB.unlockCar);
    }

    [Fact]
    public void PlayStartsTheRaceOnlyWithAnOwnedCar()
    {
        var s = new Session();
        LocalDB.gold = 5000;
        s.Do("click play", "click RightBtn", "click RightBtn", "click buyBtn");
        // Car 1 is not owned, so playBtn leaves the select dialog up. The car 2 that was just
        // bought starts the countdown and is stored as the selected car.
        Assert.Contains("dialogs: SelectCarDlg\n", s.Do("click LeftBtn", "click playBtn", "wait 1", "show"));
        Assert.Contains("dialogs: CountDownShow\n", s.Do("click RightBtn", "click playBtn", "wait 1", "show"));
        Assert.Equal(CarType.THIRD_CAR, LocalDB.selectCar);
    }

    [Fact]
    public void BuyingWithoutGoldOpensNotEnoughGoldOverTheDialog()
    {
        var s = new Session();
        Assert.Contains("dialogs: SelectCarDlg, NotEnoughGoldDlg\n", s.Do("click play", "click RightBtn", "click buyBtn", "wait 0.5", "show"));
        // While the not-enough-gold dialog is open, the select dialog's buttons cannot be clicked.
        // Cancelling and going back to car 0 shows its price of $0.
        Assert.Contains("nothing to click: LeftBtn", s.Do("click LeftBtn"));
        Assert.Equal(0, LocalDB.gold);
        Assert.Contains("price: $0\n", s.Do("click cancelBtn", "wait 0.5", "click LeftBtn", "show"));
        // Confirming the not-enough-gold dialog asks the ad SDK for free coins.
        Assert.Contains("[ad] ShowFreeCoin", s.Do("click RightBtn", "click buyBtn", "click confirmBtn"));
    }

    [Fact]
    public void PlayShowsLoadingAndLoadsTheGame()
    {
        var s = new Session();
        Assert.Contains("dialogs: Loading\nNum: 0%\n", s.Do("click play", "click playBtn", "show"));
        // Loading shows 0% at once and 25% after the smallest wait. After 0.5 seconds the Game
        // level has loaded.
        Assert.Contains("dialogs: Loading\nNum: 25%\n", s.Do("wait 0.01", "show"));
        s.Do("wait 0.5");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.NotNull(Game.Instance);
    }

    [Fact]
    public void BackKeyReturnsClosesAndQuits()
    {
        var s = new Session();
        foreach (string screen in new[] { "help", "rank", "play" })
            Assert.Contains("dialogs: MainMenu\n", s.Do("click " + screen, "key escape", "show"));
        Assert.Contains("dialogs: MainMenu\n", s.Do("click rate", "key escape", "wait 0.5", "show"));
        Assert.False(Engine.Quit);
        // Back on the main menu tells the ad SDK and quits, after which the player rejects further
        // commands.
        Assert.Contains("[ad] OnQuit", s.Do("key escape"));
        Assert.True(Engine.Quit);
        Assert.False(s.Player.Command("wait 1"));
    }

    [Fact]
    public void RankListKeepsTheBestScoresInOrder()
    {
        new Session();
        // Scores follow i * 10 % 70, so i = 6 gives 60 and i = 7 gives 0, and 60 is the best any i
        // can reach. The list keeps only MAX_RANK entries, sorted high to low, and they survive a
        // reload.
        for (int i = 1; i <= LocalDB.MAX_RANK + 2; i++) LocalDB.addScore("P" + i, i * 10 % 70);
        Assert.Equal(LocalDB.MAX_RANK, LocalDB.rankList.Count);
        var scores = LocalDB.rankList.Select(r => r.score).ToList();
        Assert.Equal(scores.OrderByDescending(x => x), scores);
        Assert.Equal(60, scores[0]);
        new Session(keepPrefs: true);
        Assert.Equal(scores, LocalDB.rankList.Select(r => r.score));
    }

    [Fact]
    public void OnlyBoughtCarsAreUnlocked()
    {
        var s = new Session();
        LocalDB.unlockCar = 5;
        s.Do("click play");
        var dlg = Object.FindObjectOfType(typeof(SelectCarDlg)) as SelectCarDlg;
        // With unlockCar set to 5, only cars 0 and 2 count as owned, as the expected isLocked
        // values show.
        Assert.Equal(new[] { false, true, false, true }, Enumerable.Range(0, 4).Select(dlg.isLocked));
    }
}
