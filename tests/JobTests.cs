/*
 * Plays the example game through Game.Step and checks positions, health bars, PlayerPrefs and
 * console output after runs of 0.02 s frames. Each test restarts with Game.Start, which empties
 * the object list, but PlayerPrefs, Input and Game's static fields are shared by all tests, so the
 * assembly attribute turns off parallel runs. Level() walks from the menu into the level; the
 * helpers read or set a bar through child 1, compare positions to three decimals and capture the
 * console for one Step.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, each playing the example's scenes through the engine stand-in.
public class JobTests
{
    // From the menu into the level; after its first three frames the enemies are parked far away.
    static GameObject[] Level()
    {
        Game.Start();
        Game.Step("start");
        // The spawner adds one enemy a frame, so all three exist before they are parked.
        Game.Step("3");
        GameObject[] enemies = Engine.objects.Where(o => o.tag == "bot").ToArray();
        foreach (GameObject enemy in enemies) enemy.transform.position = new Vector3(20, -10, 0);
        return enemies;
    }

    static GameObject Player => Game.player.gameObject;

    static GameObject With<T>() => Engine.objects.FirstOrDefault(o => o.scripts.OfType<T>().Any());

    /// <summary>
    /// Child 0 is the empty object made first, so child 1 is the bar.
    /// </summary>
    static float Bar(GameObject owner) => owner.transform.GetChild(1).localScale.x;

    static void SetBar(GameObject owner, float width) => owner.transform.GetChild(1).localScale = new Vector3(width, 1, 1);

    static void At(float x, float y, GameObject obj)
    {
        Assert.Equal(x, obj.transform.position.x, 3);
        Assert.Equal(y, obj.transform.position.y, 3);
    }

    static string[] Log(string line)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { Game.Step(line); }
        finally { Console.SetOut(console); }
        return log.ToString().Split(Environment.NewLine);
    }

    [Fact]
    public void MenuResetsUpgradesLogsTheWidthAndStartsTheFirstLevel()
    {
        Game.Start();
        PlayerPrefs.SetFloat("dame", 50);
        PlayerPrefs.SetFloat("shide", 3);
        PlayerPrefs.SetFloat("heal", 7);
        // The menu's first frame logs the width and resets the three upgrades to 10, 0 and 0.
        Assert.Contains(Screen.width.ToString(), Log("1"));
        Assert.Equal((10f, 0f, 0f), (PlayerPrefs.GetFloat("dame"), PlayerPrefs.GetFloat("shide"), PlayerPrefs.GetFloat("heal")));
        Game.Step("start");
        Assert.Equal(1, Engine.scene);
    }

    [Fact]
    public void LevelStartCopiesTheCountAndSpawnsOneEnemyAFrameAtWholePositions()
    {
        Game.Start();
        Game.Step("start");
        Game.Step("1");
        Assert.Equal(3f, PlayerPrefs.GetFloat("sumbot"));
        Assert.Single(Engine.objects, o => o.tag == "bot");
        Game.Step("5");
        Vector3[] spots = Engine.objects.Where(o => o.tag == "bot").Select(o => o.transform.position).ToArray();
        Assert.Equal(3, spots.Length);
        Assert.All(spots, p => Assert.True(p.x == MathF.Round(p.x) && p.y == MathF.Round(p.y) && p.x >= -25 && p.x <= 24 && p.y >= -14 && p.y <= 19));
    }

    [Fact]
    public void KeysMoveThreeUnitsASecondSpaceDashesTwoAheadAndWallsStopThePlayer()
    {
        Level();
        Player.transform.position = new Vector3(1, 1, 0);
        Game.Step("space");
        At(0, 0, Player);
        // 50 frames are one second: three units a second move the player 3 left and 3 up.
        Game.Step("w a 50");
        At(-3, 3, Player);
        Game.Step("s d 50");
        At(0, 0, Player);
        Game.Step("space");
        At(2, 0, Player);
        // Wall at x 5, half widths 0.5 each: the boxes touch once the gap is under 1, so the
        // player stops near x 4, not 8.
        Game.Step("d 100");
        Assert.InRange(Player.transform.position.x, 4f, 4.1f);
    }

    [Fact]
    public void AClickSwingsAheadAtMostOnceIn02sAndTheSwingFollowsHitsAndVanishes()
    {
        GameObject[] enemies = Level();
        Game.Step("10");
        Game.Step("click");
        GameObject swing = With<hit>();
        Assert.Same(Player.transform, swing.transform.parent);
        At(0, 1, swing);
        Game.Step("d");
        // One d frame moves the player 3 × 0.02 = 0.06, and the swing, its child, moves with it.
        At(0.06f, 1, swing);
        Game.Step("2");
        Assert.Null(With<hit>());
        Game.Step("5");
        // Only 9 frames, 0.18 s, since the first click, so no swing.
        Game.Step("click");
        Assert.Null(With<hit>());
        // One unit along x from the player, now at x 0.06.
        enemies[0].transform.position = new Vector3(1.06f, 0, 0);
        Game.Step("10");
        Assert.Contains("Hitbot", Log("click 2"));
        Assert.Equal("nohit", With<hit>().tag);
    }

    [Fact]
    public void ASwingHurtsOnlyTheFirstEnemyItTouchesAndAKilledEnemyLowersTheCount()
    {
        GameObject[] enemies = Level();
        enemies[0].transform.position = enemies[1].transform.position = new Vector3(0, 1, 0);
        Game.Step("10");
        Game.Step("click 2");
        // A tenth of the full 0.01 bar is gone from the first enemy; the second, on the same spot,
        // kept all of it.
        Assert.Equal(0.009f, Bar(enemies[0]), 6);
        Assert.Equal(0.01f, Bar(enemies[1]), 6);
        SetBar(enemies[0], 0.0005f);
        Game.Step("10");
        // 0.0005 is under one swing's 0.001, so this swing kills and the count drops from 3 to 2.
        Assert.Contains("2", Log("click 2"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("sumbot"));
        Assert.False(enemies[0].activeSelf);
        Assert.True(Game.player.isheal);
    }

    [Fact]
    public void AKillHealsThePlayerButNeverAbove001()
    {
        GameObject[] enemies = Level();
        PlayerPrefs.SetFloat("heal", 10);
        SetBar(Player, 0.005f);
        SetBar(enemies[0], -1);
        Game.Step("3");
        Assert.Equal(0.006f, Bar(Player), 6);
        SetBar(Player, 0.0095f);
        SetBar(enemies[1], -1);
        Game.Step("3");
        // 0.0095 plus the same 0.001 would be 0.0105, but the bar stops at 0.01.
        Assert.Equal(0.01f, Bar(Player), 6);
    }

    [Fact]
    public void ContactCostsLessWithShieldAtMostOnceIn05sAndAnEmptyBarRemovesThePlayer()
    {
        GameObject[] enemies = Level();
        PlayerPrefs.SetFloat("shide", 4);
        enemies[0].transform.position = new Vector3(0, 0.5f, 0);
        Game.Step("31");
        Assert.Equal(0.0094f, Bar(Player), 6);
        // 30 more frames, 0.6 s, lose another 0.0006: 0.0094 − 0.0006 = 0.0088.
        Game.Step("30");
        Assert.Equal(0.0088f, Bar(Player), 6);
        SetBar(Player, 0.0001f);
        Game.Step("30");
        Assert.False(Player.activeSelf);
    }

    [Fact]
    public void ClearingShowsPanelAndDoorOnceAndTheDoorLoadsTheNextScene()
    {
        GameObject[] enemies = Level();
        foreach (GameObject enemy in enemies) SetBar(enemy, -1);
        Game.Step("2");
        Assert.True(Game.player.up.activeSelf && Game.player.door.activeSelf);
        Game.player.up.SetActive(false);
        Game.Step("5");
        Assert.False(Game.player.up.activeSelf);
        move before = Game.player;
        // The door is at y −5; at 0.06 a frame the boxes touch below y −4, after 67 frames, and
        // the reloaded level brings a new player and a count of 3.
        Game.Step("s 70");
        Assert.NotSame(before, Game.player);
        Assert.Equal(3f, PlayerPrefs.GetFloat("sumbot"));
    }

    [Fact]
    public void EachUpgradeButtonRaisesItsValueAndHidesThePanel()
    {
        Level();
        foreach ((string word, float value) in new[] { ("dame", 20f), ("shide", 1f), ("heal", 10f) })
        {
            Game.player.up.SetActive(true);
            Game.Step(word);
            Assert.Equal(value, PlayerPrefs.GetFloat(word));
            Assert.False(Game.player.up.activeSelf);
        }
    }

    [Fact]
    public void TheFireZoneEasesTowardThePlayerOnlyWhileThePlayerIsInside()
    {
        Level();
        GameObject zone = With<firezone>();
        // 95 frames take the player to x −5.7, inside the 4 × 4 zone at x −8, which a 1-wide box
        // touches below x −5.5.
        Game.Step("a 95");
        float gap = Player.transform.position.x - zone.transform.position.x;
        Game.Step("50");
        // The gap keeps 0.98 of itself each frame for 50 frames.
        Assert.Equal(gap * MathF.Pow(0.98f, 50), Player.transform.position.x - zone.transform.position.x, 3);
        Game.Step("d 100");
        Vector3 left = zone.transform.position;
        Game.Step("10");
        Assert.Equal(left, zone.transform.position);
    }

    [Fact]
    public void TheCameraEasesTowardTenUnitsInFrontOfThePlayer()
    {
        Level();
        GameObject camera = With<flowplayer>();
        camera.transform.position = new Vector3(0, 0, 0);
        Game.Step("1");
        // A tenth of the way from z 0 to −10; 5 × 0.02 s is 0.1.
        Assert.Equal(-1, camera.transform.position.z, 3);
        Game.Step("d 50");
        Game.Step("200");
        At(3, 0, camera);
        Assert.Equal(-10, camera.transform.position.z, 3);
    }

    [Fact]
    public void TheBombBlastsWhereThePlayerEnteredAfter2sAndHurtsOnlyFrom04sTo05s()
    {
        Level();
        Game.Step("150");
        // Bomb box 4 × 4 at y 8, player 1 × 1: gap 2.4 is under 2.5, so the player enters.
        Player.transform.position = new Vector3(0, 5.6f, 0);
        Game.Step("1");
        Game.Step("w 5");
        // 1 + 5 + 85 = 91 frames, 1.82 s, counting the entry frame; 10 more reach 2.02 s.
        Game.Step("85");
        Assert.Null(With<popdell>());
        Game.Step("10");
        GameObject blast = With<popdell>();
        // Where the player entered, not where the w frames took it.
        At(0, 5.6f, blast);
        Game.Step("15");
        Assert.Equal(0.01f, Bar(Player), 6);
        Game.Step("15");
        Assert.False(blast.activeSelf);
        Assert.InRange(Bar(Player), 0.0094f, 0.0096f);
        Player.transform.position = new Vector3(0, 0, 0);
        Game.Step("1");
        Player.transform.position = new Vector3(0, 5.6f, 0);
        Game.Step("150");
        Assert.Single(Engine.objects, o => o.scripts.OfType<popdell>().Any());
    }
}
