/*
 * Plays the game through the text commands of Program.Command (start, wait, key, aim, fire, name,
 * close, mute, quit) and checks the text screen each one returns, which lists objects by name with
 * their position, colour, volume or text. Every test starts from a fresh Program.Load and shares
 * the static state of Host, Time, Input and PlayerPrefs, which is why tests run one at a time. The
 * helpers run command lines in order, pick out live enemies and named components from
 * Host.Objects, and turn an enemy's position into the key and aim that target it. The last tests
 * call OctopusGame, ScoreManager, Player and Tentacle directly to check rules the commands rest
 * on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene for the process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game offers a player, played with the start's own commands on the
/// scene "Main", then the rules they rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test.
    /// </summary>
    public GameTests()
    {
        // Each test plays as a new run of the program would, so no freeze is left from the one before.
        Time.timeScale = 1f;
        Program.Load();
    }

    private static string Type(params string[] lines)
    {
        // With no lines given, the empty starting screen is returned.
        string screen = "";
        foreach (string line in lines)
        {
            // Only the screen after the last line is kept; earlier screens are dropped.
            screen = Program.Command(line);
        }
        return screen;
    }

    private static List<GameObject> Enemies()
    {
        // Inactive objects are left out even when they carry an Enemy.
        return Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Enemy>() != null).ToList();
    }

    private static T Find<T>(string name) where T : Component
    {
        // First throws when no object has the name, so a test that expects a missing object checks
        // Host.Objects instead.
        return Host.Objects.First(o => o.name == name).GetComponent<T>();
    }

    /// <summary>
    /// Chooses the tentacle level with the enemy, aims at it and fires.
    /// </summary>
    private static void Fire(GameObject enemy)
    {
        Vector3 p = enemy.transform.position;
        // Tentacle levels sit one unit apart from y 1.5 down, so y 0.5 gives round(1.0) = 1 and
        // key 2, while y 1.5 gives key 1; Math.Round rounds halves to even, so y 1.0 gives key 1.
        // The aim maps one world unit to 100 pixels about (800, 500), so x 7 becomes 1500, and
        // invariant culture keeps the decimal point whatever the machine's locale.
        Type("key " + (Math.Clamp((int)Math.Round(1.5f - p.y), 0, 3) + 1),
            string.Format(CultureInfo.InvariantCulture, "aim {0} {1}", 800 + p.x * 100, 500 + p.y * 100), "fire");
    }

    [Fact]
    public void PlayStartsFromTheMenu()
    {
        Assert.Contains("Menu at", Program.Screen());
        // No start command is given; three seconds alone leave the menu.
        string screen = Type("wait 3");
        Assert.DoesNotContain("Menu at", screen);
        Assert.Contains("\"Score: 0\"", screen);
        Assert.Contains("\"Level: 1\"", screen);
    }

    [Fact]
    public void EnemiesComeInAWaveThenOneAtATimeAndSwimLeft()
    {
        Type("start", "wait 0.1");
        List<GameObject> wave = Enemies();
        Assert.Equal(3, wave.Count);
        Assert.All(wave, e => Assert.InRange(e.transform.position.x, 6f, 10f));
        float x = wave[0].transform.position.x;
        Type("wait 1");
        // Enemies move 0.8 units left per second, checked to three decimals.
        Assert.Equal(x - 0.8f, wave[0].transform.position.x, 3);
        Type("wait 3.5");
        // About 4.6 seconds after start, a fourth enemy has joined the wave of three.
        Assert.Equal(4, Enemies().Count);
    }

    [Fact]
    public void KeysChooseATentacleThatAimsAndFires()
    {
        string screen = Type("start", "key 2");
        Assert.Contains("Tentacle1 at -6.0 1.5: colour 0.4 0 0.2 1", screen);
        Assert.Contains("Tentacle2 at -6.0 0.5: colour 0.9 0.5 0.7 1", screen);
        Assert.Contains("Aim2 at", screen);
        Assert.DoesNotContain("Aim1 at", screen);
        Transform arm = Find<Tentacle>("Tentacle2").transform;
        Type("aim 300 1000");
        // The angle of the arm's right axis, in degrees from the x axis.
        Assert.Equal(60.0, Math.Atan2(arm.right.y, arm.right.x) * 180 / Math.PI, 3);
        Type("fire", "wait 0.2");
        Transform missile = Find<Missile>("Missile").transform;
        Assert.True(missile.position.y > 3f);
        // While in flight the missile sits exactly on the tip of the chosen tentacle.
        Assert.Equal(missile.position, Find<TentacleIK>("Tip2").transform.position);
        Type("wait 1.3");
        Assert.DoesNotContain(Host.Objects, o => o.name == "Missile");
    }

    [Fact]
    public void AHitKillsScoresAndFreesTheTentacle()
    {
        Type("start", "wait 0.1");
        GameObject fish = Enemies().First(e => e.name == "Fish");
        Fire(fish);
        // Waits in 0.05 s steps until the fish object tests false, for at most 60 steps, three
        // seconds in all.
        for (int i = 0; i < 60 && fish; i++)
        {
            Type("wait 0.05");
        }
        string screen = Program.Screen();
        // A fish kill scores 12.
        Assert.Contains("\"Score: 12\"", screen);
        Assert.Contains("Bubble at", screen);
        screen = Type("wait 1.5");
        Assert.DoesNotContain("Bubble at", screen);
        Assert.True(Find<Tentacle>("Tentacle1").enabled);
        Assert.Contains("Tentacle1 at -6.0 1.5: colour 0.9 0.5 0.7 1", screen);
    }

    [Fact]
    public void AMissFadesTheTentacleUntilItsCooldownEnds()
    {
        string screen = Type("start", "aim 300 1000", "fire", "wait 1.5");
        Tentacle arm = Find<Tentacle>("Tentacle1");
        Assert.False(arm.enabled);
        Assert.Contains("Tentacle1 at -6.0 1.5: colour 0.9 0.5 0.7 0.5", screen);
        Type("fire");
        Assert.DoesNotContain(Host.Objects, o => o.name == "Missile");
        screen = Type("wait 2");
        Assert.True(arm.enabled);
        Assert.Contains("Tentacle1 at -6.0 1.5: colour 0.9 0.5 0.7 1", screen);
    }

    [Fact]
    public void KillsRaiseTheLevelUntilTheGameIsWon()
    {
        Type("start", "wait 0.1");
        // Fires at the leftmost enemy, the nearest to the octopus, every half second, for at most
        // 200 rounds, until the level passes 3.
        for (int i = 0; i < 200 && Find<OctopusGame>("Octopus").Level < 4; i++)
        {
            GameObject target = Enemies().OrderBy(e => e.transform.position.x).FirstOrDefault();
            if (target != null)
            {
                Fire(target);
            }
            Type("wait 0.5");
        }
        string screen = Type("close");
        Assert.Contains("GameWon at 0.0 2.0: \"Level: 4", screen);
        Assert.Contains("Victory at", screen);
    }

    [Fact]
    public void AnEnemyReachingTheOctopusLosesTheGame()
    {
        ScoreManager table = Host.Find<ScoreManager>();
        for (int i = 0; i < 10; i++)
        {
            // Ten records of 1000 fill the table, so a score of 0 is no record and the game goes
            // straight to its end screen.
            table.SetNewRecord("Top", 1000, 0);
        }
        string screen = Type("start", "wait 20");
        Assert.Contains("GameOver at 0.0 2.0: \"Level: 1  Score: 0\"", screen);
        Assert.Contains("Defeat at", screen);
        Assert.Empty(Enemies());
    }

    [Fact]
    public void ARecordScoreGoesOnTheLeaderboard()
    {
        // With the table holding no records, a score of 0 counts as a record and the leaderboard
        // opens.
        Assert.Contains("Leaderboard at", Type("start", "wait 20"));
        string screen = Type("name Ann");
        Assert.Contains("Name1 at -2.0 3.0: \"Name: Ann\"", screen);
        Assert.Contains("Points1 at 2.0 3.0: \"Score: 0\"", screen);
        // Rows without a saved record show the name AAA.
        Assert.Contains("Name10 at -2.0 -3.3: \"Name: AAA\"", screen);
        Assert.Equal("Ann", PlayerPrefs.GetString("P0Name"));
        Assert.Contains("GameOver at", Type("close"));
    }

    [Fact]
    public void StartOnTheEndScreenPlaysAfresh()
    {
        Type("start", "wait 0.1");
        Fire(Enemies().First(e => e.name == "Fish"));
        Assert.Contains("GameOver at 0.0 2.0: \"Level: 1  Score: 12\"", Type("wait 20", "close"));
        // The first start on the end screen only returns to the menu; the second begins play.
        Assert.Contains("Menu at", Type("start"));
        string screen = Type("start");
        Assert.Contains("\"Score: 0\"", screen);
        Assert.Contains("\"Level: 1\"", screen);
    }

    [Fact]
    public void TheMusicButtonMutesAndUnmutes()
    {
        string screen = Type("mute");
        Assert.Contains("Music1 at 0.0 -4.5: volume 0", screen);
        Assert.Contains("Music2 at 0.0 -4.5: volume 0", screen);
        Assert.Contains("Music2 at 0.0 -4.5: volume 1", Type("mute"));
    }

    [Fact]
    public void TheQuitButtonEndsTheProgram()
    {
        bool quit = false;
        // The delegate is kept so that this same handler can be removed, leaving the static event
        // clean for later tests.
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        Type("quit");
        Application.quitting -= quitting;
        Assert.True(quit);
    }

    [Fact]
    public void KilledScoresAndCountsTowardExtrasLevelsAndTheWin()
    {
        Type("start", "wait 0.1");
        OctopusGame game = Find<OctopusGame>("Octopus");
        int enemies = Enemies().Count;
        // Worked numbers: a kill worth 10 with last argument 0 adds 12; worth 20 with last
        // argument 1 adds 24 and two enemies; the third kill raises the level to 2 with three more
        // enemies; eleven kills reach level 3, and the twelfth ends the game.
        game.Killed(10, Vector3.zero, 0);
        Assert.Equal(12, game.Score);
        Assert.Equal(enemies, Enemies().Count);
        game.Killed(20, Vector3.zero, 1);
        Assert.Equal(12 + 20 + 4, game.Score);
        Assert.Equal(enemies + 2, Enemies().Count);
        game.Killed(10, Vector3.zero, 0);
        Assert.Equal(2, game.Level);
        Assert.Equal(enemies + 5, Enemies().Count);
        for (int i = 0; i < 8; i++)
        {
            game.Killed(10, Vector3.zero, 0);
        }
        Assert.Equal(3, game.Level);
        Assert.Contains("\"Level: 3\"", Program.Screen());
        game.Killed(10, Vector3.zero, 0);
        Assert.Contains("Leaderboard at", Type("wait 0.1"));
    }

    [Fact]
    public void ARecordTakesItsPlaceAndMovesTheRestDown()
    {
        ScoreManager table = Host.Find<ScoreManager>();
        for (int i = 0; i < 10; i++)
        {
            table.SetNewRecord("P" + i, 100 - 10 * i, i);
        }
        // The table holds 100, 90 down to 10, so 75 belongs at place 3 after 80, and 5 is below
        // every entry.
        Assert.Equal(3, table.IsRecordScore(75));
        Assert.Equal(-1, table.IsRecordScore(5));
        table.SetNewRecord("New", 75, 3);
        Assert.Equal("New", PlayerPrefs.GetString("P3Name"));
        Assert.Equal("P3", PlayerPrefs.GetString("P4Name"));
        // Inserting pushes the old last entry, 10, out, leaving 20 in place 9.
        Assert.Equal(20, PlayerPrefs.GetInt("P9Points"));
    }

    [Fact]
    public void ATentacleWithItsMissileOutCanNeitherBeChosenNorFireAgain()
    {
        // Tentacle 1 fires first, so pressing key 1 after key 2 must fail to choose it.
        Type("start", "aim 300 1000", "fire", "key 2", "key 1");
        Tentacle first = Find<Tentacle>("Tentacle1");
        Assert.False(Host.Find<Player>().IsTentacleSelected(first));
        // Firing directly while its missile is out must not make a second one.
        first.Fire();
        Assert.Single(Host.Objects, o => o.name == "Missile");
    }

    [Fact]
    public void ACrabTakesTwoHits()
    {
        Type("start", "wait 0.1");
        GameObject crab = Enemies().First(e => e.name == "Crab");
        Fire(crab);
        Type("wait 1.5");
        // After one hit the crab object still tests true; only the second hit removes it.
        Assert.True(crab);
        Fire(crab);
        Type("wait 1.5");
        Assert.False(crab);
    }
}
