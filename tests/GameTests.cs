/*
 * Plays whole runs of the game through Session: each test starts a fresh session, drives it with
 * command lines such as wait, key, look, mouse, click, touch and stick, and then checks what the
 * screen prints, where objects stand, which material they show and what preferences hold. Timings
 * and distances in the assertions are the game's own numbers, checked after simulated seconds
 * pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Reads the name of the clip the monster's Animation component reports as current, such as
    /// Walk or Run.
    /// </summary>
    static string Animation(string monster) => Session.Component<Animation>(monster).current;

    [Fact]
    public void ABrokenSwitchRaisesFearUntilAimAndClickTurnItBackOn()
    {
        Session s = new Session();
        s.StartGame();
        // Eighteen seconds in, exactly one of the five switches must show a red lever, with the
        // lights-off sign up.
        s.Do("wait 18");
        string broken = Assert.Single(s.BrokenSwitches());
        Assert.NotNull(s.Shown("LightsOff"));
        float fear = s.Field("FearBar", "fill");
        s.Do("wait 3");
        // Fear must climb 1/150 per second with the lights off: 3 s add 0.02, compared to two
        // decimals.
        Assert.Equal(fear + 3 / 150f, s.Field("FearBar", "fill"), 2);

        // Aim turns the player to the switch; the cursor text and the click icon at full alpha
        // show the switch is pointed at.
        s.Aim(broken);
        Assert.Equal("CLICK TO TURN ON", s.Text("Cursor"));
        Assert.Equal("sprite alpha 1.00", s.Shown("ObjectClick"));
        // A click plus 0.6 s turns the lever green and clears the lights-off sign; fear then has
        // to fall over the next 5 s.
        s.Do("mouse", "wait 0.6");
        Assert.Equal("green", s.Material(broken + "Lever"));
        Assert.Null(s.Shown("LightsOff"));
        fear = s.Field("FearBar", "fill");
        s.Do("wait 5");
        Assert.True(s.Field("FearBar", "fill") < fear);
    }

    [Fact]
    public void TheClockCountsPointsAndTimeUntilVictoryAtSixMinutes()
    {
        Session s = new Session();
        s.StartGame();
        s.Do("wait 1.5");
        Assert.Equal("00:01", s.Text("Time"));
        Assert.Equal("05:59", s.Text("TimeLeft"));
        Assert.Equal(100, s.Points);
        // Up to 40 rounds of 10 s (400 s) outlast the six minutes; relighting each round keeps
        // fear from ending the run first, and the loop leaves once the Win scene loads.
        for (int i = 0; i < 40 && s.Scene == "Game"; i++)
        {
            s.Do("wait 10");
            s.TurnOnLights();
        }
        Assert.Equal("Win", s.Scene);
        // At 100 points per elapsed second, as the 100 at 00:01 shows, 360 s give the lower bound
        // of 36000.
        Assert.InRange(PlayerPrefs.GetInt("Points"), 36000, 36100);
    }

    [Fact]
    public void TheHudCountsUpShowsEachGainAndTogglesTheFpsWidget()
    {
        Session s = new Session();
        s.StartGame();
        Assert.Equal("v 1.0", s.Text("Version"));
        Assert.EndsWith(" FPS", s.Text("FPS"));
        // F3 toggles the counter, whose text is empty while hidden.
        s.Do("key F3");
        Assert.Equal("", s.Text("FPS"));
        s.Do("key F3");
        Assert.EndsWith(" FPS", s.Text("FPS"));

        s.Do("wait 1.5");
        s.TakeBooster(s.Booster);
        // The pop-up spells the gain with a space as thousands separator.
        Assert.Equal("+ 1 000", s.Text("AddPoints(Clone)"));
        float shown = s.Points, y = s.Position("AddPoints(Clone)").y;
        s.Do("wait 0.1");
        // The shown total counts toward the gain rather than jumping: 0.1 s must add 40 to 60, in
        // whole tens, while the pop-up rises and fades.
        Assert.InRange(s.Points - shown, 40, 60);
        Assert.Equal(0, s.Points % 10);
        Assert.True(s.Position("AddPoints(Clone)").y > y);
        Assert.True(Session.Component<UnityEngine.UI.Text>("AddPoints(Clone)").color.a < 1);
        s.Do("wait 2.5");
        // After 2.6 s in all the pop-up is gone and the shown total is within 100 of the saved
        // points.
        Assert.Null(s.Shown("AddPoints(Clone)"));
        Assert.InRange(PlayerPrefs.GetInt("Points") - s.Points, 0, 100);
    }

    [Fact]
    public void PauseStopsTimeAndItsPanelSetsVolumeSensitivityAndLanguage()
    {
        Session s = new Session();
        s.StartGame();
        // Escape at 2 s pauses; the ambience reports paused at the default volume 0.50.
        s.Do("wait 2", "key Escape");
        string time = s.Text("Time");
        Assert.Equal("audio paused volume 0.50", s.Shown("Ambience"));
        // Three seconds of pause must leave the clock untouched; the sliders apply at once to the
        // audio and to preferences, and language index 1 swaps the labels.
        s.Do("wait 3", "set Volume 0.3", "set Sensitivity 2", "set Language 1");
        Assert.Equal(time, s.Text("Time"));
        Assert.Equal("audio paused volume 0.30", s.Shown("Ambience"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Volume"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("Sensitivity"));
        Assert.Equal("СТРАХ", s.Text("FearLabel"));
        Assert.Equal("ЧУВСТВИТЕЛЬНОСТЬ", s.Text("SensitivityLabel"));
        Assert.Equal("ВЫЙТИ В МЕНЮ", s.Text("BackToMenuLabel"));
        Assert.Equal("ВЕРНУТЬСЯ К ИГРЕ", s.Text("BackToGameLabel"));

        // Escape resumes, so the clock moves again; with sensitivity 2 a 10-unit mouse turn gives
        // 10 × 2 = 20 degrees.
        s.Do("key Escape", "wait 1.1", "look 10 0");
        Assert.NotEqual(time, s.Text("Time"));
        Assert.Equal(20, s.Rotation("Player").y, 1);
        // The on-screen Pause button pauses like Escape, and BackToGame resumes the ambience at
        // the chosen volume.
        s.Do("click Pause");
        Assert.Equal("audio paused volume 0.30", s.Shown("Ambience"));
        s.Do("click BackToGame");
        Assert.Equal("audio playing volume 0.30", s.Shown("Ambience"));
        s.Do("click Pause", "click BackToMenu");
        Assert.Equal("Menu", s.Scene);
    }

    [Fact]
    public void FullFearEndsTheGameAndTheMenuShowsThePointsAsTheRecord()
    {
        Session s = new Session();
        s.StartGame();
        // One-second steps, at most 200, until the game-over text appears.
        for (int i = 0; i < 200 && s.Shown("GameOver") == null; i++) s.Do("wait 1");
        Assert.Equal("GAME OVER", s.Text("GameOver"));
        string points = s.Text("GameOverPoints");
        // "#,0" under the invariant culture turns 36500 into 36,500, and the comma becomes a
        // space: 36 500.
        Assert.Equal(PlayerPrefs.GetInt("Points").ToString("#,0").Replace(",", " "), points);
        Vector3 at = s.Position("Player");
        // Movement keys no longer move the player after game over, while the panel fades in over
        // that second.
        s.Do("key W 1");
        Assert.Equal(at.ToString(), s.Position("Player").ToString());
        Assert.InRange(s.Field("GameOverPanel", "alpha"), 0.2f, 0.5f);
        // 1.5 s more return to the menu, where the record shows the same points without spaces.
        s.Do("wait 1.5");
        Assert.Equal("Menu", s.Scene);
        Assert.Equal(points.Replace(" ", ""), s.Text("MyRecord"));
    }

    [Fact]
    public void KeysMoveThePlayerAndTheMouseTurnsAndTiltsTheView()
    {
        Session s = new Session();
        s.StartGame();
        // One second forward reaches z 3, and the camera then sits more than 0.01 off the player's
        // vertical axis.
        s.Do("key W 1");
        Assert.Equal(3, s.Position("Player").z, 1);
        Assert.True(Session.Flat(s.Position("PlayerCamera"), s.Position("Player")) > 0.01f);
        s.Do("key S 1", "key W+LeftShift 1");
        Assert.Equal(1, s.Position("Player").z, 1);
        s.Do("key D 1");
        Assert.Equal(3, s.Position("Player").x, 1);
        // After turning 180 degrees forward is −z, so LeftControl+W for one second ends at z −5.
        s.Do("key A 1", "look 180 0", "key LeftControl+W 1");
        Assert.Equal(180, s.Rotation("Player").y, 1);
        Assert.Equal(-5, s.Position("Player").z, 1);
        // Mouse up by 30 tilts the camera to −30 degrees, which Euler angles report as 330; a
        // further 500 down would reach 470 but is held at 90.
        s.Do("look 0 30");
        Assert.Equal(330, s.Rotation("PlayerCamera").x, 1);
        s.Do("look 0 -500");
        Assert.Equal(90, s.Rotation("PlayerCamera").x, 1);

        // Holding C narrows the field of view to 20 and, over one idle second, the heading still
        // changes by 5 to 12 degrees; releasing C restores 60 within 0.1 s.
        Input.Hold(KeyCode.C);
        s.Do("look 10 0");
        Assert.Equal(20, Session.Component<Camera>("PlayerCamera").fieldOfView);
        float heading = s.Rotation("Player").y;
        s.Do("wait 1");
        Assert.InRange(s.Rotation("Player").y - heading, 5, 12);
        Input.Release(KeyCode.C);
        s.Do("wait 0.1");
        Assert.Equal(60, Session.Component<Camera>("PlayerCamera").fieldOfView);
    }

    [Fact]
    public void ADrawerSlidesOutByTwiceItsSpeedAndBack()
    {
        Session s = new Session();
        s.StartGame();
        Vector3 booster = s.Position(s.Booster + "(Clone)");
        // Picks the first drawer more than 1 unit, measured flat, from the booster, so opening it
        // does not involve the booster.
        string drawer = Enumerable.Range(1, 8).Select(i => "Drawer" + i).First(d => Session.Flat(s.Position(d), booster) > 1);
        Vector3 closed = s.Position(drawer);
        s.Aim(drawer);
        Assert.Equal("CLICK TO OPEN", s.Text("Cursor"));
        s.Do("mouse", "wait 0.2");
        // 0.2 s into opening the drawer is 0.2 to 0.8 out; by 0.6 s it has stopped 1 unit out, 4
        // from the player, and the cursor offers to close.
        Assert.InRange(Session.Flat(s.Position(drawer), closed), 0.2f, 0.8f);
        s.Do("wait 0.4");
        Assert.Equal(1, Session.Flat(s.Position(drawer), closed), 2);
        Assert.Equal(4, Session.Flat(s.Position(drawer), s.Position("Player")), 2);
        Assert.Equal("CLICK TO CLOSE", s.Text("Cursor"));
        // A second click and 0.6 s bring it back exactly to the closed position.
        s.Do("mouse", "wait 0.6");
        Assert.Equal(closed.ToString(), s.Position(drawer).ToString());
    }

    [Theory]
    [InlineData(1, "Chocolate")]
    [InlineData(2, "Tracker")]
    [InlineData(3, "Transformator")]
    public void ABoosterInAnOpenDrawerGivesItsEffectAndAThousandPoints(int seed, string booster)
    {
        // The seed fixes which booster spawns: 1, 2 and 3 give Chocolate, Tracker and
        // Transformator.
        Session s = new Session(seed: seed);
        s.StartGame();
        Assert.Equal(booster, s.Booster);
        s.Do("wait 45");
        // After 45 s a second booster has spawned.
        string[] boosters = s.BoostersShown;
        Assert.Equal(2, boosters.Length);
        // Each line is cut between " active" and " rotation", leaving the position text, so the
        // two must stand at different places.
        Assert.NotEqual(boosters[0].Split(" rotation")[0].Split(" active")[1], boosters[1].Split(" rotation")[0].Split(" active")[1]);
        s.TurnOnLights();
        float fear = s.Field("FearBar", "fill");
        s.TakeBooster(booster);
        // Taking one leaves a single booster shown, and with the box aimed at the cursor reads
        // CLICK TO TAKE.
        Assert.Single(s.BoostersShown);
        s.Aim("Box");
        Assert.Equal("CLICK TO TAKE", s.Text("Cursor"));
        Assert.Equal("+ 1 000", s.Text("AddPoints(Clone)"));
        // Chocolate lowers fear by 0.2 but not below 0: from 0.15 it gives 0.
        if (booster == "Chocolate")
            Assert.Equal(Mathf.Max(0, fear - 0.2f), s.Field("FearBar", "fill"), 2);
        if (booster == "Tracker")
        {
            // Tracker paints the monster body with the tracker material; 12 s later it shows the
            // plain material, 0.5 s after that the tracker again, and 3 s later plain again.
            Assert.Equal("tracker", s.Material("ZombieBody"));
            s.Do("wait 12");
            Assert.Equal("zombie", s.Material("ZombieBody"));
            s.Do("wait 0.5");
            Assert.Equal("tracker", s.Material("ZombieBody"));
            s.Do("wait 3");
            Assert.Equal("zombie", s.Material("ZombieBody"));
        }
        if (booster == "Transformator")
        {
            // Transformator shows its icon at half alpha; the same moves that make the monster run
            // in the patrol test leave it walking until the icon clears 4.5 s later and it runs.
            Assert.Equal(0.5f, s.Field("TransformatorIcon", "alpha"));
            s.Turn(0);
            s.Do("key D 3", "key W 3");
            Assert.Equal("Walk", Animation("Zombie"));
            s.Do("wait 4.5");
            Assert.Equal(0, s.Field("TransformatorIcon", "alpha"));
            Assert.Equal("Run", Animation("Zombie"));
        }
    }

    [Fact]
    public void ATakenRubbishThrownAtTheMonsterSlowsItAndGivesAHundredPoints()
    {
        Session s = new Session();
        s.StartGame();
        s.Aim("Box");
        Assert.Equal("CLICK TO TAKE", s.Text("Cursor"));
        // Two clicks half a second apart leave the box held in the hand material at y 4.3; E drops
        // it to the floor at y 0.25 within 2 s.
        s.Do("mouse", "wait 0.5", "mouse", "wait 1");
        Assert.Equal("hand", s.Material("Box"));
        Assert.Equal(4.3f, s.Position("Box").y, 2);
        s.Do("key E", "wait 2");
        Assert.Equal("box", s.Material("Box"));
        Assert.Equal(0.25f, s.Position("Box").y, 1);

        s.Aim("Rubbish");
        s.Do("mouse", "wait 0.5");
        Assert.Equal("hand", s.Material("Rubbish"));
        s.Turn(0);
        s.Do("key D 3", "key W 3");
        // Waits in 0.1 s steps, at most 20 s, for the monster to come within 14 units flat before
        // aiming and throwing.
        for (int i = 0; i < 200 && Session.Flat(s.Position("Zombie"), s.Position("Player")) > 14; i++) s.Do("wait 0.1");
        s.Aim("Zombie");
        s.Do("mouse");
        bool red = false;
        // Frames of zero wait, at most 60, until the hit turns the body red; the monster then
        // stays exactly still for 0.3 s.
        for (int i = 0; i < 60 && !red; i++)
        {
            s.Do("wait 0");
            red = s.Material("ZombieBody") == "red";
        }
        Assert.True(red);
        Assert.Equal("+ 100", s.Text("AddPoints(Clone)"));
        Vector3 hit = s.Position("Zombie");
        s.Do("wait 0.3");
        Assert.Equal(hit.ToString(), s.Position("Zombie").ToString());
    }

    [Fact]
    public void TheMonsterPatrolsRunsAtASeenPlayerLosesThemAndCatchesThem()
    {
        Session s = new Session();
        s.StartGame();
        Vector3 start = s.Position("Zombie");
        // Patrolling, the monster covers 2 units in its first second, walking.
        s.Do("wait 1");
        Assert.Equal(2, Session.Flat(s.Position("Zombie"), start), 1);
        Assert.Equal("Walk", Animation("Zombie"));

        // Three seconds right then three forward bring the player into sight and the monster runs;
        // backing off 2.5 s lets it lose the player and walk again within 30 s, with no game over.
        s.Do("key D 3", "key W 3");
        Assert.Equal("Run", Animation("Zombie"));
        s.Do("key S 2.5");
        for (int i = 0; i < 300 && Animation("Zombie") == "Run"; i++) s.Do("wait 0.1");
        Assert.Equal("Walk", Animation("Zombie"));
        Assert.Null(s.Shown("GameOver"));

        // Walking back in lets it catch the player, ending the game within 4.5 units flat.
        s.Do("key W 2.5");
        for (int i = 0; i < 300 && s.Shown("GameOver") == null; i++) s.Do("wait 0.1");
        Assert.Equal("GAME OVER", s.Text("GameOver"));
        Assert.True(Session.Flat(s.Position("Zombie"), s.Position("Player")) < 4.5f);
    }

    [Fact]
    public void SecurityCamerasShowTheMonsterWhileThePlayerIsInTheOffice()
    {
        // Each row is a camera's x range then z range; camera i must be active exactly when the
        // monster stands inside its rectangle.
        float[,] areas = { { -28, 9, 36, 54 }, { -28, 9, 12, 37 }, { -12, 11, 19, 50 }, { 8.5f, 28, 11, 47 }, { 12, 28, 28, 54 } };
        Session s = new Session();
        s.StartGame();
        s.Do("wait 3");
        Vector3 monster = s.Position("Zombie");
        for (int i = 0; i < 5; i++)
        {
            bool inside = monster.x > areas[i, 0] && monster.x < areas[i, 1] && monster.z > areas[i, 2] && monster.z < areas[i, 3];
            Assert.Equal(inside, s.Active("Cam" + (i + 1)));
        }
        // After 2.2 s forward, the five cameras' where lines must read the same 8 s later.
        s.Do("key W 2.2");
        string shown = string.Concat(Enumerable.Range(1, 5).Select(i => s.Where("Cam" + i)));
        s.Do("wait 8");
        Assert.Equal(shown, string.Concat(Enumerable.Range(1, 5).Select(i => s.Where("Cam" + i))));
    }

    [Fact]
    public void TheCupboardHidesThePlayerFromTheMonster()
    {
        Session s = new Session();
        s.StartGame();
        Vector3 cupboard = s.Position("Cupboard"), door1 = s.Position("Door1"), door2 = s.Position("Door2");
        // The opening click and 0.5 s place the player 1 unit toward −z from the cupboard's centre
        // at height 2.72, facing 180, with Door1 swung toward it.
        s.Do("mouse", "key W 0.2", "wait 0.3");
        Assert.Equal(new Vector3(cupboard.x, 2.72f, cupboard.z - 1).ToString(), s.Position("Player").ToString());
        Assert.Equal(180, s.Rotation("Player").y, 1);
        Assert.True(Session.Flat(s.Position("Door1"), cupboard) < 2.5f);
        Assert.NotEqual(door1.ToString(), s.Position("Door1").ToString());
        // 40 s inside bring no game over; another click steps out to z 4.5 and both doors return
        // exactly to where they started.
        s.Do("wait 40");
        Assert.Null(s.Shown("GameOver"));
        s.Do("mouse", "wait 0.5");
        Assert.Equal(4.5f, s.Position("Player").z, 2);
        Assert.Equal(door1.ToString(), s.Position("Door1").ToString());
        Assert.Equal(door2.ToString(), s.Position("Door2").ToString());
    }

    [Fact]
    public void PhoneControlsMoveTurnRunAndClick()
    {
        Session s = new Session(android: true);
        s.StartGame();
        // Dragging 235 px on the right of the screen turns by 0.2 degrees per pixel: 235 × 0.2 =
        // 47; the later 665 px drag gives 47 + 133 = 180.
        s.Do("touch 1500 500 235 0", "wait 0.1");
        Assert.Equal(47, s.Rotation("Player").y, 1);
        s.Do("click GameButton", "wait 0.6");
        Assert.Equal("CLICK TO CLOSE", s.Text("Cursor"));
        // A horizontal drag on the left half leaves the heading at 47, and a vertical drag on the
        // right tilts the camera to 300.
        s.Do("touch 500 500 100 0 0.5", "touch 1500 500 0 10 0.5");
        Assert.Equal(47, s.Rotation("Player").y, 1);
        Assert.Equal(300, s.Rotation("PlayerCamera").x, 1);
        s.Do("touch 1500 500 0 -10 0.5", "touch 1500 500 665 0");
        Assert.Equal(180, s.Rotation("Player").y, 1);
        // Full forward stick for 1 s, facing −z, reaches z −3.6; holding the run button a further
        // second reaches −11.4.
        s.Do("stick 0 1 1");
        Assert.Equal(-3.6f, s.Position("Player").z, 1);
        s.Do("press RunButton 1");
        Assert.Equal(-11.4f, s.Position("Player").z, 1);

        JoystickButton runButton = Session.Component<JoystickButton>("RunButton");
        UnityEngine.UI.Button button = Session.Component<UnityEngine.UI.Button>("RunButton");
        // Press and Release of the UI button pass pointer enter, down, up and exit to the
        // JoystickButton on the same object.
        button.Press();
        Assert.True(runButton.isPressed && runButton.isMouseOn);
        button.Release();
        Assert.False(runButton.isPressed || runButton.isMouseOn);
        runButton.Deactivate();
        Assert.False(s.Active("RunButton"));
    }
}
