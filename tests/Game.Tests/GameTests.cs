/*
 * Plays races through Session's command player and checks game state, UI fields and the printed
 * sound and dialog lines against the race rules. Every race test starts with Race, which empties
 * the shared placed list, plays car 0 until the race runs, then makes one Quiet step. Place puts
 * items on the road and records them in placed, so Quiet removes only items the test did not put
 * there, along with the active cars, in 0.25-second steps. Crash puts a car just ahead of the
 * player, and Over uses it twice to reach ST_OVER. The static placed list is shared by all tests,
 * which relies on Session turning off parallel test runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Reads the car's position again on each access, so a test copies it into a local (as x and z
    /// below) to compare a value from before a step with one from after it.
    /// </summary>
    static Vector3 MyCar { get { return Game.mycar_transform.position; } }

    /// <summary>
    /// Items placed by the current test. Quiet spares these, and Race clears the list, so placed[0]
    /// is the first item the test placed.
    /// </summary>
    static readonly List<Item> placed = new List<Item>();

    static void Place(int type, Vector3 position)
    {
        placed.Add(new Item(type, position));
        // The list gets the same object that was recorded in placed, which is what lets Quiet's
        // Contains check recognise it and leave it on the road.
        GameScene.Instance.list_items.Add(placed[placed.Count - 1]);
    }

    // Runs the race with the road kept clear of the traffic and items that the test did not place.
    static void Quiet(Session s, float seconds)
    {
        // One step per 0.25 seconds of race time: 3 seconds gives 12 steps, and 3.5 gives 14 (t =
        // 0 through 3.25). A value below 0.25 still gives one step.
        for (float t = 0; t < seconds; t += 0.25f)
        {
            var road = GameScene.Instance.list_items;
            // ToList takes a snapshot of the filtered items first, because removing from road
            // while the Where query is still enumerating it would change the list under the
            // enumeration.
            foreach (Item item in road.Where(i => !placed.Contains(i)).ToList())
            {
                item.Dispose();
                road.Remove(item);
            }
            Car.ClearActiveCars();
            s.Do("wait 0.25");
        }
    }

    // A stopped car right in front of the player's car.
    static string Crash(Session s)
    {
        // Placed 2 units ahead in the player's own lane, so the 0.1-second wait is enough for a
        // collision to show up in the returned output.
        new NpcCar(MyCar + new Vector3(0, 0, 2), 0);
        return s.Do("wait 0.1");
    }

    static Session Race()
    {
        // Clearing placed before the new session stops an earlier test's items from being spared
        // or counted as this test's own.
        placed.Clear();
        var s = Session.Race();
        // One step clears the traffic and items that spawned while the race was starting.
        Quiet(s, 0.25f);
        return s;
    }

    static string Shader()
    {
        // The God test compares this name with the solid and alpha-blend shader names to see
        // whether the car is drawn see-through.
        return Game.mycar_transform.GetComponent<MeshRenderer>().sharedMaterials[0].shader.name;
    }

    [Fact]
    public void CountdownStartsOnATapThenTheRaceRuns()
    {
        var s = new Session();
        Assert.Contains("dialogs: CountDownShow\n", s.Do("click play", "click playBtn", "wait 1", "show"));
        // Either state is accepted here, because no tap has been made yet.
        Assert.Contains(Game.Instance.state, new[] { Game.ST_COUNTDOWN, Game.ST_DEMO });
        Assert.True(MyCar.z > Camera.main.transform.position.z);
        Assert.Contains("[sound] start", s.Do("tap", "wait 1"));
        // One second after the tap the countdown is still running; after three more seconds the
        // race runs and the looping background music has started.
        Assert.NotEqual(Game.ST_RUN, Game.Instance.state);
        Assert.Contains("[sound] bgm (loop)", s.Do("wait 3"));
        Assert.Equal(Game.ST_RUN, Game.Instance.state);
        Assert.Contains("dialogs: \n", s.Do("show"));
    }

    [Fact]
    public void DrivingSteersSpeedsUpAndCounts()
    {
        var s = Race();
        s.Do("tilt 0.2", "wait 0.3", "tilt 0");
        Assert.True(MyCar.x > 1);
        // Steering turns the child object by its z rotation.
        Assert.NotEqual(0, Game.mycar_transform.FindChild("fangxiangpan").localEulerAngles.z);
        float x = MyCar.x;
        s.Do("hold a 0.3");
        Assert.True(MyCar.x < x - 1);
        s.Do("press");
        Quiet(s, 3);
        // Three seconds of holding press is enough to reach car 0's top speed, which the UI shows
        // as 90.
        Assert.Equal(Global.MAX_CAR_SPEED[0], Game.moveSpeed.z);
        Assert.Contains("SpeedTxt: 90\n", s.Do("show"));
        // scoreTimes is 5 at top speed and goes back to 1 once the car has slowed to its start
        // speed.
        Assert.Equal(5, GameUI.instance.scoreTimes);
        Assert.NotEqual(0, Game.mycar_transform.FindChild("wheel0").localEulerAngles.z);
        int score = GameUI.instance.score, distance = GameUI.instance.distance;
        Assert.Contains("[sound] stop run", s.Do("release"));
        Quiet(s, 3);
        Assert.Equal(Global.START_CAR_SPEED.z, Game.moveSpeed.z);
        Assert.Equal(1, GameUI.instance.scoreTimes);
        Assert.True(GameUI.instance.score > score && GameUI.instance.distance > distance);
        // The race clock has passed seven seconds but not eight after the steps above.
        Assert.StartsWith("00:07.", GameUI.instance.timeStr);
    }

    [Fact]
    public void BrakeSlowsTheCarAndRestsFiveSeconds()
    {
        var s = Race();
        s.Do("click BtnBrake");
        Quiet(s, 1);
        Assert.True(Game.moveSpeed.z < 20);
        // Straight after braking, the brake button is gone. After a total of 5.5 seconds it can be
        // clicked again.
        Assert.Contains("nothing to click: BtnBrake", s.Do("click BtnBrake"));
        Quiet(s, 4.5f);
        Assert.DoesNotContain("nothing to click", s.Do("click BtnBrake"));
        Quiet(s, 2);
        // A second brake, followed by 2 seconds, leaves the car under 30% of its start speed.
        // Pressing for 4 seconds then brings it above the start speed.
        Assert.True(Game.moveSpeed.z < Global.START_CAR_SPEED.z * 0.3f);
        s.Do("press");
        Quiet(s, 4);
        Assert.True(Game.moveSpeed.z > Global.START_CAR_SPEED.z);
    }

    [Fact]
    public void TrafficAppearsAheadAndThePoliceChasesBehind()
    {
        var s = Race();
        s.Do("wait 1");
        // Traffic is found by the clone name among the active scene objects. Each car must sit on
        // a lane x and ahead of the player.
        var cars = Engine.SceneObjects().Where(g => g.active && g.name == "NpcCar(Clone)").ToList();
        Assert.InRange(cars.Count, 1, Global.maxNpcCarNum);
        Assert.All(cars, c => Assert.Contains(c.transform.position.x, GameScene.LANES));
        Assert.All(cars, c => Assert.True(c.transform.position.z > MyCar.z));
        // The police car trails the player by at least CHASE_DISTANCE and by at most 8 units more.
        Assert.InRange(Game.Instance.policeCar.position.z, MyCar.z - PoliceCar.CHASE_DISTANCE - 8, MyCar.z - PoliceCar.CHASE_DISTANCE);
    }

    [Fact]
    public void HittingACarCostsALifeAndTheRaceRunsOn()
    {
        var s = Race();
        // The coin is placed 30 units ahead so that it is still on the road when the collision
        // happens.
        Place(Item.COIN, MyCar + new Vector3(0, 0, 30));
        Assert.Contains("[sound] collision", Crash(s));
        // A race starts with 2 lives, so a single hit leaves 1. The life bar's x scale is then
        // expected to be 50.
        Assert.Equal(1, GameUI.instance.life);
        Assert.Equal(50f, GameObject.Find("Life").transform.localScale.x);
        Assert.DoesNotContain(placed, i => i.HitTest(new Bounds(i.transform.position, Vector3.one)));
        Quiet(s, 3.5f);
        Assert.Equal(Game.ST_RUN, Game.Instance.state);
        // After 3.5 seconds the race is still running and the car is back in the middle lane, at x
        // 0.
        Assert.Equal(0, MyCar.x);
    }

    [Fact]
    public void TheRoadsEdgeShowsBloodThenCrashes()
    {
        var s = Race();
        // Holding d for 1.1 seconds brings the car to the edge, between x 6 and 8, where the blood
        // effect shows. Another 0.5 seconds causes a crash that costs a life.
        s.Do("hold d 1.1");
        Assert.InRange(MyCar.x, 6, 8);
        Assert.True(Session.Active("BloodEffect"));
        Assert.Contains("[sound] collision", s.Do("hold d 0.5"));
        Assert.Equal(1, GameUI.instance.life);
    }

    [Fact]
    public void CoinsAreCountedSavedAndFlyOff()
    {
        var s = Race();
        Place(Item.COIN, MyCar + new Vector3(0, 0, 3));
        Assert.Contains("[sound] coins", s.Do("wait 0.1"));
        // Each coin adds 5 gold. The collected coin is moved under the camera and stays active for
        // less than 0.5 seconds.
        Assert.Equal(5, LocalDB.gold);
        Assert.Equal(Camera.main.transform, placed[0].transform.parent);
        Assert.True(placed[0].transform.gameObject.active);
        Quiet(s, 0.5f);
        Assert.False(placed[0].transform.gameObject.active);
        // A session that keeps the prefs file reads the gold back, which shows the count was
        // saved.
        new Session(keepPrefs: true);
        Assert.Equal(5, LocalDB.gold);
    }

    [Fact]
    public void MagnetPullsNearCoinsForAWhile()
    {
        var s = Race();
        Place(Item.MANGET, MyCar + new Vector3(0, 0, 3));
        Quiet(s, 0.25f);
        Assert.True(Global.isShowMagnet && Session.Active("IconMagnet"));
        // This coin lies off to the side, 25 units ahead. It counts within 0.5 seconds only while
        // the magnet is on, since after the magnet's time runs out the same placement adds no
        // gold.
        Place(Item.COIN, MyCar + new Vector3(4.5f, 1, 25));
        Quiet(s, 0.5f);
        Assert.Equal(5, LocalDB.gold);
        Quiet(s, 16);
        Assert.False(Global.isShowMagnet);
        Place(Item.COIN, MyCar + new Vector3(4.5f, 1, 25));
        Quiet(s, 0.5f);
        Assert.Equal(5, LocalDB.gold);
    }

    [Fact]
    public void GodMakesTheCarSeeThroughAndProofAgainstTraffic()
    {
        var s = Race();
        Assert.Equal("iPhone/SolidTexture", Shader());
        Place(Item.GOD, MyCar + new Vector3(0, 0, 3));
        s.Do("wait 0.1");
        // Within 0.1 seconds of the pickup the car switches to the alpha-blend shader. While it
        // has it, a crash prints no collision and costs no life.
        Assert.Equal("iPhone/AlphaBlend_Color", Shader());
        Assert.DoesNotContain("collision", Crash(s));
        Assert.Equal(2, GameUI.instance.life);
        // 10.5 seconds later the effect has ended, the solid shader is back and crashes count
        // again.
        Quiet(s, 10.5f);
        Assert.Equal("iPhone/SolidTexture", Shader());
        Assert.Contains("collision", Crash(s));
    }

    [Fact]
    public void LifeAddsOneUpToTheCarsLives()
    {
        var s = Race();
        Crash(s);
        // The wait lets the car recover from the crash before the pickup.
        Quiet(s, 3.5f);
        Place(Item.LIFE, MyCar + new Vector3(0, 0, 3));
        s.Do("wait 0.1");
        Assert.Equal(2, GameUI.instance.life);
        Place(Item.LIFE, MyCar + new Vector3(0, 0, 3));
        s.Do("wait 0.1");
        // After the second pickup, life must equal car 0's entry in CAR_LIFE, which is where the
        // count stops.
        Assert.Equal(Global.CAR_LIFE[0], GameUI.instance.life);
    }

    // Crashes until the last life is lost and the over dialog is up.
    static void Over(Session s)
    {
        // The first crash leaves 1 life. The 3.5-second wait is needed for the car to recover
        // before the second crash, and the extra second lets the over state set in.
        Crash(s);
        Quiet(s, 3.5f);
        Crash(s);
        s.Do("wait 1");
        Assert.Equal(Game.ST_OVER, Game.Instance.state);
    }

    [Fact]
    public void PauseContinuesRestartsAndGoesBackToTheMenu()
    {
        var s = Race();
        Assert.Contains("dialogs: PauseDlg\n", s.Do("key escape", "wait 0.5", "show"));
        float z = MyCar.z;
        s.Do("wait 1");
        // While the pause dialog is open, the car does not move at all.
        Assert.Equal(z, MyCar.z);
        s.Do("click Continue", "wait 0.5");
        Assert.True(MyCar.z > z && Game.Instance.state == Game.ST_RUN);
        // Two PAUSE_GAME notifications sent straight through the facade must leave no dialog open.
        IceEngine.Patterns.Facade.Instance.SendNotification(Notifications.PAUSE_GAME);
        IceEngine.Patterns.Facade.Instance.SendNotification(Notifications.PAUSE_GAME);
        Assert.Contains("dialogs: \n", s.Do("wait 0.5", "show"));

        Crash(s);
        s.Do("key escape", "click Restart", "wait 0.5");
        Assert.Equal(Game.ST_COUNTDOWN, Game.Instance.state);
        // Restarting from the pause menu after a crash brings lives back to 2 and starts the
        // countdown again.
        Assert.Equal(2, GameUI.instance.life);
        Assert.Contains("dialogs: CountDownShow\n", s.Do("show"));

        // Losing window focus stops the car in the same way pausing does, and getting focus back
        // resumes the race.
        s.Do("tap", "wait 4", "focus off");
        z = MyCar.z;
        s.Do("wait 1");
        Assert.Equal(z, MyCar.z);
        s.Do("focus on", "wait 0.5");
        Assert.True(MyCar.z > z);

        Assert.Contains("dialogs: MainMenu\n", s.Do("key escape", "click Menu", "wait 0.5", "show"));
        // Leaves a race 0.5 seconds after the tap, before it runs. The next race must still run
        // normally and pass speed 50 after 1 second of press.
        s.Do("click play", "click playBtn", "wait 1", "tap", "wait 0.5", "key escape", "click Menu", "wait 0.5");
        s.Do("click play", "click playBtn", "wait 1", "tap", "wait 4", "press", "wait 1");
        Assert.Equal(Game.ST_RUN, Game.Instance.state);
        Assert.True(Game.moveSpeed.z > 50);
    }

    [Fact]
    public void LosingTheLastLifeShowsTheOverDialog()
    {
        var s = Race();
        Over(s);
        string over = s.Do("show");
        Assert.Contains("dialogs: OverDlg\n", over);
        // The over dialog shows the same distance, score and time as GameUI. Gold is 0 because no
        // coin was collected.
        Assert.Contains("Distance: " + GameUI.instance.distance + "\nScore: " + GameUI.instance.score + "\nTime: " + GameUI.instance.timeStr + "\nGold: 0\n", over);
        s.Do("click Restart", "wait 0.5");
        Assert.Equal(Game.ST_COUNTDOWN, Game.Instance.state);
        Assert.Equal(2, GameUI.instance.life);
        s.Do("tap", "wait 4");
        Over(s);
        Assert.Contains("dialogs: MainMenu\n", s.Do("click Menu", "wait 0.5", "show"));
    }

    [Fact]
    public void SubmittedScoresReachTheRankList()
    {
        var s = Race();
        Over(s);
        // The first submit has a typed name and is confirmed. The second is confirmed without
        // typing and is stored as Player1. The third is answered No and adds no entry.
        s.Do("click Submit", "wait 0.5", "type Ann", "click Yes", "wait 0.5");
        int score = GameUI.instance.score;
        s.Do("click Submit", "wait 0.5", "click Yes", "wait 0.5", "click Submit", "wait 0.5", "click No", "wait 0.5");
        Assert.Equal(new[] { "Ann", "Player1" }, LocalDB.rankList.Select(r => r.name));
        // The rank dialog lists the typed name first, with the score it was submitted with.
        Assert.Contains("idx: 1\nnamefield: Ann\nscore: " + score + "\n", s.Do("click Menu", "wait 0.5", "click rank", "show"));
    }

    [Fact]
    public void TheSoundButtonSilencesTheGameAndTheSiren()
    {
        var s = Race();
        // Turning sound off in the pause dialog stops both the background music and the siren.
        string off = s.Do("key escape", "wait 0.5", "click SoundOn");
        Assert.Contains("[sound] stop bgm", off);
        Assert.Contains("[sound] stop siren", off);
        s.Do("click Continue", "wait 0.5");
        Place(Item.COIN, MyCar + new Vector3(0, 0, 3));
        // With sound off, the press, the coin pickup and the crash print no sound lines, and the
        // choice is stored in LocalDB. A new race started from the menu stays silent too.
        Assert.DoesNotContain("[sound]", s.Do("press", "wait 1") + Crash(s));
        Assert.True(LocalDB.soundOff);
        Assert.DoesNotContain("[sound]", s.Do("key escape", "click Menu", "wait 0.5", "click play", "click playBtn", "wait 1", "tap", "wait 4"));
    }
}
