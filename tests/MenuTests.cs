/*
 * Drives the menu, loading and win screens through Session: choosing a monster, saving and
 * reloading settings, starting a game with only the chosen monster, the victory screen's fireworks
 * and return, and the world record got from a local records server. Several tests set preferences
 * first or keep them across sessions to check what a later start reads back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void NextAndBackStepThroughTheMonstersAndSaveTheChoice()
    {
        Session s = new Session();
        // The order wraps: Zombie, Ghost, Death, then Zombie again, and Back from Zombie goes to
        // Death; the index is saved under Monster.
        Assert.Equal("MONSTER ZOMBIE", s.Text("Monster"));
        s.Do("click Next");
        Assert.Equal("MONSTER GHOST", s.Text("Monster"));
        Assert.Equal("NORMAL", s.Text("Difficulty"));
        Assert.EndsWith("sprite ghost", s.Shown("MonsterImage"));
        Assert.Equal(1, PlayerPrefs.GetInt("Monster"));
        s.Do("click Next", "click Next");
        Assert.Equal("MONSTER ZOMBIE", s.Text("Monster"));
        s.Do("click Back");
        Assert.Equal("MONSTER DEATH", s.Text("Monster"));
        Assert.Equal("HARD", s.Text("Difficulty"));
        // Records are kept per monster index, so RecordPoints2 belongs to Death; 0.1 s lets the
        // menu read it.
        PlayerPrefs.SetInt("RecordPoints2", 4200);
        s.Do("wait 0.1");
        Assert.Equal("4200", s.Text("MyRecord"));
        Assert.Equal("0", s.Text("WorldRecord"));

        // With the settings panel open, Next leaves the monster unchanged.
        s.Do("click Settings", "click Next");
        Assert.Equal("MONSTER DEATH", s.Text("Monster"));
    }

    [Fact]
    public void SettingsAreSavedAndAppliedAtTheNextStart()
    {
        Session s = new Session();
        Assert.Null(s.Shown("Volume"));
        s.Do("click Settings", "set Volume 0.8", "set Sensitivity 2", "set Language 1");
        // Menu music plays at a tenth of the volume setting: 0.8 gives 0.08.
        Assert.Equal("audio playing volume 0.08", s.Shown("MenuMusic"));
        Assert.Equal("ГРОМКОСТЬ", s.Text("VolumeLabel"));
        Assert.Equal("ИГРАТЬ", s.Text("PlayLabel"));
        Assert.Equal("МОНСТР ЗОМБИ", s.Text("Monster"));
        s.Do("key Escape");
        Assert.Null(s.Shown("Volume"));

        // A new session with kept preferences applies them at start: volume and language return
        // without opening settings, and the panel's controls show the saved values.
        s = new Session(keepPrefs: true);
        Assert.Equal("audio playing volume 0.08", s.Shown("MenuMusic"));
        Assert.Equal("ВЫЙТИ ИЗ ИГРЫ", s.Text("QuitLabel"));
        s.Do("click Settings");
        Assert.Equal("slider 0.80", s.Shown("Volume"));
        Assert.Equal("slider 2.00", s.Shown("Sensitivity"));
        Assert.Equal("dropdown 1", s.Shown("Language"));
        s.Do("click Close");
        Assert.Null(s.Shown("Volume"));
        s.Do("click Quit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void PlayShowsTheLoadingScreenThenTheGameWithOnlyTheChosenMonster()
    {
        Session s = new Session();
        // Next chooses Ghost, so the game holds only the Ghost active and Monster stays 1.
        s.Do("click Next", "click Play");
        Assert.Equal("Loading", s.Scene);
        Assert.Equal("100%", s.Text("ProgressText"));
        s.Do("wait 0.1");
        Assert.Equal("Game", s.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("Monster"));
        Assert.True(s.Active("Ghost"));
        Assert.False(s.Active("Zombie"));
        Assert.False(s.Active("Death"));
    }

    [Fact]
    public void VictoryScreenShowsPointsMonsterAndFallingFireworksThenTheMenu()
    {
        Session s = new Session();
        // Preferences are set before loading Win directly: 36500 shows as 36 500, monster 2 shows
        // the Death sprite and language 1 the other text.
        PlayerPrefs.SetInt("Points", 36500);
        PlayerPrefs.SetInt("Monster", 2);
        PlayerPrefs.SetInt("Language", 1);
        Engine.LoadScene("Win");
        Assert.Equal("ПОБЕДА", s.Text("Victory"));
        Assert.Equal("36 500", s.Text("Points"));
        Assert.EndsWith("sprite death", s.Shown("Monster"));
        s.Do("wait 1");
        // Each Firework(Clone) gives one where line; after 1 s there are 9 or 10, spread over more
        // than five x values in −10 to 9.9, the first fallen more than 1.5 below the 5.5 the
        // newest sits at, and they spin.
        string[] clones = s.Do("where Firework(Clone)").Trim().Split('\n');
        Assert.InRange(clones.Length, 9, 10);
        Vector3[] fireworks = clones.Select(c => Session.Numbers(c, "position")).ToArray();
        Assert.True(fireworks.Select(f => f.x).Distinct().Count() > 5);
        Assert.All(fireworks, f => Assert.InRange(f.x, -10, 9.9f));
        Assert.True(fireworks[0].y < 5.5f - 1.5f);
        Assert.Equal(5.5f, fireworks[^1].y, 2);
        Assert.NotEqual(Vector3.zero.ToString(), s.Rotation("Firework(Clone)").ToString());
        // At 6.8 s the Win scene stays; by 7.2 s the menu has loaded.
        s.Do("wait 5.8");
        Assert.Equal("Win", s.Scene);
        s.Do("wait 0.4");
        Assert.Equal("Menu", s.Scene);
    }

    [Fact]
    public void TheMenuShowsTheWorldRecordThatTheRecordsServiceAnswers()
    {
        // The server on port 5055 runs only inside the try, and finally stops it even when an
        // assertion fails.
        RecordsServer server = new RecordsServer(5055);
        try
        {
            PlayerPrefs.DeleteAll();
            // A first player with 1200 for monster 1 gets world number 1; a second, with fresh
            // preferences and 700, gets number 2 and, once Next shows monster 1, the world record
            // 1200.
            PlayerPrefs.SetInt("RecordPoints1", 1200);
            Session s = new Session(keepPrefs: true);
            s.Do("wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("WorldNumber"));

            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("RecordPoints1", 700);
            s = new Session(keepPrefs: true);
            s.Do("click Next", "wait 0.1");
            Assert.Equal("1200", s.Text("WorldRecord"));
            Assert.Equal(2, PlayerPrefs.GetInt("WorldNumber"));
        }
        finally
        {
            server.Stop();
        }
        // With the server down, a new session keeps the second run's preferences, including the
        // Monster choice of 1 saved by Next, and still shows 1200 and number 2.
        Session down = new Session(keepPrefs: true);
        down.Do("wait 0.1");
        Assert.Equal("1200", down.Text("WorldRecord"));
        Assert.Equal(2, PlayerPrefs.GetInt("WorldNumber"));
    }
}
