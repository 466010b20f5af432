/*
 * Drives the game through text commands given to Host.Run, such as clicks, axis inputs with two
 * numbers, Next, Previous, Commit, Escape and waits, then checks what the scene holds through
 * FindObjectOfType. Parallel runs are turned off for the assembly because the tests share static
 * state through Host, Engine and Console. The helpers build on one another: StartGame opens a
 * game, CommitOver picks and places a formation through Move, and Pass waits out an obstacle's
 * rise. Private members are reached through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that the start builds, through the start's own commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so Host.Begin runs before every test.
    /// </summary>
    public GameTests()
    {
        Host.Begin();
    }

    /// <summary>
    /// Returns null when the scene has no such component, which EscapeGoesBackToTheMenu and
    /// RestartStartsAFreshGame rely on.
    /// </summary>
    static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// Throws if no GameMaster is in the scene, so it is read only while a game is running.
    /// </summary>
    static string Score => Find<GameMaster>().playerScoreHUD.text;

    static List<Obstacle> Obstacles() => Engine.Active<Obstacle>();

    /// <summary>
    /// Starts a game and runs its first frame, in which the first obstacle spawns.
    /// </summary>
    static void StartGame()
    {
        Host.Run("click StartGame");
        // Without this wait, callers' Find<Obstacle>() would find no obstacle yet.
        Host.Run("wait 1");
    }

    /// <summary>
    /// Moves the preview a whole unit at a time, letting the move delay run out after each step.
    /// </summary>
    static void Move(string axis, int units)
    {
        // Sends the sign of units with a last argument of 1, once per unit. For example, units =
        // -3 sends "Horizontal -1 1" and "wait 6" three times, and units = 0 sends nothing.
        for (int i = 0; i < Math.Abs(units); i++)
        {
            Host.Run($"{axis} {Math.Sign(units)} 1");
            Host.Run("wait 6");
        }
    }

    /// <summary>
    /// Picks the obstacle's formation, moves the preview over its opening, shifted by shiftX, and
    /// commits.
    /// </summary>
    static void CommitOver(Obstacle obstacle, int shiftX)
    {
        // Next is sent once per index, counting from the formation a new game shows first. If the
        // type is absent, IndexOf gives -1 and no Next is sent.
        int steps = Array.IndexOf(Find<FormationManager>().Formations.formations9, obstacle.myType);
        for (int i = 0; i < steps; i++)
            Host.Run("Next");
        // Positions are cast to int, which truncates, so they must be whole numbers, as the spawn
        // test checks. From a preview at the origin, x = 2 with shiftX = 3 gives five steps right.
        Move("Horizontal", (int)obstacle.transform.position.x + shiftX);
        // The Vertical axis moves the preview along z, as "Vertical -1" giving z = -1 shows in the
        // held-axes test.
        Move("Vertical", (int)obstacle.transform.position.z);
        Host.Run("Commit");
    }

    /// <summary>
    /// Runs until the obstacle has passed the divers' plane and been scored.
    /// </summary>
    static void Pass(Obstacle obstacle)
    {
        // The wait is one more than the depth. An obstacle at y = -600 gets "wait 601" and, rising
        // one unit per wait, ends one unit past y = 0.
        Host.Run($"wait {1 - (int)obstacle.transform.position.y}");
    }

    /// <summary>
    /// A solid first obstacle passes a formation committed three units off its opening.
    /// </summary>
    static void PlayUntilHit()
    {
        StartGame();
        Obstacle obstacle = Find<Obstacle>();
        // A solid obstacle makes the misaligned pass a hit that removes divers.
        obstacle.isSolid = true;
        CommitOver(obstacle, 3);
        Pass(obstacle);
    }

    [Fact]
    public void StartGameBuildsTheGameWithNineDivers()
    {
        StartGame();
        Assert.Equal(9, Find<SkydiverManager>().SkyDiverCount());
        Assert.Equal("Score : 0", Score);
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        TextWriter screen = Console.Out;
        StringWriter output = new StringWriter();
        // Host.Main reads "click Quit" then "look" from standard input, and everything it writes
        // is captured. The test passes if none of it names MainMenu.
        Console.SetIn(new StringReader("click Quit\nlook\n"));
        Console.SetOut(output);
        Host.Main();
        // Restored before asserting, so later output goes back to the real console.
        Console.SetOut(screen);
        Assert.DoesNotContain("MainMenu", output.ToString());
    }

    [Fact]
    public void PreviousAndNextWrapAndKeepWhereThePreviewWasMoved()
    {
        StartGame();
        FormationManager formations = Find<FormationManager>();
        // Previous from the first formation wraps to Circle, and Next wraps back to Diamond. The
        // one-unit move made before Previous carries over to the chosen formation.
        Move("Horizontal", 1);
        Host.Run("Previous");
        Host.Run("Commit");
        Assert.StartsWith("Formation_9_Circle", formations.ActiveFormation.name);
        Assert.Equal(new Vector3(1f, 0f, 0f), formations.ActiveFormation.transform.position);
        Host.Run("Next");
        Host.Run("Commit");
        Assert.StartsWith("Formation_9_Diamond", formations.ActiveFormation.name);
    }

    [Fact]
    public void HeldAxesStepThePreviewOnceADelayAndBothOnADiagonal()
    {
        StartGame();
        Host.Run("Horizontal 1 0");
        Host.Run("Vertical -1 1");
        Host.Run("wait 6");
        Host.Run("Horizontal -1 25");
        Host.Run("Commit");
        // The expected x of -4 is one diagonal step right (with z = -1), then five steps left over
        // 25 held frames at one per 6-frame delay: frames 0, 6, 12, 18 and 24.
        Assert.Equal(new Vector3(-4f, 0f, -1f), Find<FormationManager>().ActiveFormation.transform.position);
    }

    [Fact]
    public void CommittedDiversEaseIntoTheFormationAndStayWhileThePreviewMoves()
    {
        StartGame();
        Host.Run("Commit");
        Host.Run("Horizontal 1 20");
        Host.Run("wait 300");
        Transform formation = Find<FormationManager>().ActiveFormation.transform;
        List<Skydiver> divers = Find<SkydiverManager>().Skydivers;
        // The preview move after Commit leaves ActiveFormation at the origin. Each diver i must
        // end within 0.1 of child i.
        Assert.Equal(Vector3.zero, formation.position);
        for (int i = 0; i < divers.Count; i++)
            Assert.InRange(Vector3.Distance(divers[i].transform.position, formation.GetChild(i).position), 0f, 0.1f);
    }

    [Fact]
    public void ObstaclesSpawnEveryFourSecondsRiseAndShowTheTwoOldestPreviews()
    {
        StartGame();
        ObstacleManager manager = Find<ObstacleManager>();
        Obstacle first = Find<Obstacle>();
        Vector3 start = first.transform.position;
        Assert.Equal(-600f, start.y);
        Assert.Equal(Math.Round(start.x), start.x);
        Assert.Equal(Math.Round(start.z), start.z);
        Host.Run("wait 203");
        // After 203 waits exactly two obstacles exist, and the first has risen 203 units, one per
        // wait.
        Assert.Equal(2, Obstacles().Count);
        Assert.Equal(start + Vector3.up * 203f, first.transform.position);
        Assert.Equal(manager.firstPreviewColor, Tint(first));
        Assert.Equal(manager.secondPreviewColor, Tint(Obstacles()[1]));
        Host.Run("wait 420");
        // 420 more waits bring it to y = 23, past the divers. Unity's overloaded == reports the
        // destroyed object as null.
        Assert.True(first == null);
    }

    static Color Tint(Obstacle obstacle)
    {
        // myPreview is private. The preview must sit straight below the obstacle on the y = 0
        // plane, and its tint is read from the first child Renderer.
        GameObject preview = (GameObject)typeof(Obstacle).GetField("myPreview", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obstacle);
        Vector3 below = obstacle.transform.position;
        Assert.Equal(new Vector3(below.x, 0f, below.z), preview.transform.position);
        return preview.GetComponentInChildren<Renderer>().material.colors["_TintColor"];
    }

    [Fact]
    public void EveryObstacleCanSpawn()
    {
        StartGame();
        MethodInfo spawn = typeof(ObstacleManager).GetMethod("SpawnNewObstacle", BindingFlags.NonPublic | BindingFlags.Instance);
        // The private spawn method is called directly 100 times, so any of the six types that
        // never comes up fails the test.
        for (int i = 0; i < 100; i++)
            spawn.Invoke(Find<ObstacleManager>(), null);
        Assert.Equal(6, Obstacles().Select(o => o.myType).Distinct().Count());
    }

    /// <summary>
    /// Aligned and untouched scores +100; aligned but touched scores -50. Three units off, or with
    /// no commit, scores -100. Obstacles here are never solid, so all nine divers stay.
    /// </summary>
    [Theory]
    [InlineData(true, 0, false, "Score : 100")]
    [InlineData(true, 0, true, "Score : -50")]
    [InlineData(true, 3, false, "Score : -100")]
    [InlineData(false, 0, false, "Score : -100")]
    public void APassScoresByAlignmentAndTouch(bool commit, int shiftX, bool touched, string score)
    {
        StartGame();
        Obstacle obstacle = Find<Obstacle>();
        obstacle.isSolid = false;
        if (commit)
            CommitOver(obstacle, shiftX);
        if (touched)
        {
            // Something other than a diver, in a corner of the wall at the divers' plane.
            GameObject stray = new GameObject("Stray");
            stray.AddComponent<Collider>();
            stray.transform.position = new Vector3(obstacle.transform.position.x + 12f, 0f, obstacle.transform.position.z + 12f);
        }
        Pass(obstacle);
        Assert.Equal(score, Score);
        Assert.Equal(9, Find<SkydiverManager>().SkyDiverCount());
    }

    [Fact]
    public void ASolidHitEndsTheGameAndTheScoreStaysFixed()
    {
        PlayUntilHit();
        Assert.True(Find<SkydiverManager>().SkyDiverCount() < 9);
        // The final score is 0 because the hit came on the first obstacle. Over 400 more waits the
        // HUD stays at 0 and only one obstacle is listed.
        Assert.Equal("Final Score : 0", Find<GameOverUI>().finalScoreText.text);
        Host.Run("wait 400");
        Assert.Equal("Score : 0", Score);
        Assert.Single(Obstacles());
    }

    [Fact]
    public void ADiverBetweenTwoWallCellsIsKnockedAwayOnce()
    {
        StartGame();
        Obstacle obstacle = Find<Obstacle>();
        obstacle.isSolid = true;
        Skydiver diver = Find<SkydiverManager>().Skydivers[0];
        // The half-unit x offset puts the diver on the border between two neighbouring wall cells.
        diver.transform.position = new Vector3(obstacle.transform.position.x + 3.5f, 0f, obstacle.transform.position.z + 3f);
        Pass(obstacle);
        Host.Run("wait 25");
        // One impulse of 20 up lifts it about 9 units in this time; a second would double that.
        Assert.InRange(diver.transform.position.y, 0f, 10f);
    }

    [Fact]
    public void RestartStartsAFreshGame()
    {
        PlayUntilHit();
        Host.Run("click Restart");
        Host.Run("wait 1");
        // One frame after Restart the game-over screen is gone, and a full set of divers and a
        // zero score are back.
        Assert.Null(Find<GameOverUI>());
        Assert.Equal(9, Find<SkydiverManager>().SkyDiverCount());
        Assert.Equal("Score : 0", Score);
    }

    [Fact]
    public void EscapeGoesBackToTheMenu()
    {
        StartGame();
        // No wait follows Escape: the menu and the removal of SkydiverManager must be in place as
        // soon as the command returns.
        Host.Run("Escape");
        Assert.NotNull(Find<MainMenuUI>());
        Assert.Null(Find<SkydiverManager>());
    }

    [Fact]
    public void TheMenuDiverWobblesWithinTenDegrees()
    {
        // No StartGame here, because the scene Host.Begin leaves holds the main menu.
        Transform diver = Find<MainMenuUI>().skydiver.transform;
        Host.Run("wait 1");
        Vector3 before = diver.rotation.eulerAngles;
        Host.Run("wait 50");
        Vector3 after = diver.rotation.eulerAngles;
        Assert.NotEqual(before, after);
        // The range check needs signed angles, since a small negative tilt wrapped into 0 to 360
        // would fail.
        Assert.All(new[] { after.x, after.y, after.z }, angle => Assert.InRange(angle, -10f, 10f));
    }

    [Fact]
    public void MenuCloudsTakeTheirColourAndScrollDown()
    {
        MenuClouds clouds = Find<MenuClouds>();
        Host.Run("wait 50");
        Material material = clouds.GetComponent<Renderer>().material;
        Assert.Equal(clouds.cloudColor, material.colors["_Color"]);
        // After 50 waits the offset is -50 frames × deltaTime × speed, to three decimals, so the
        // texture starts at zero and scrolls downward.
        Assert.Equal(-50 * Time.deltaTime * clouds.speed, material.offsets["_MainTex"].y, 3);
    }

    [Fact]
    public void CloudsSpawnRiseFadeInAndFadeOutBeforeTheyGo()
    {
        StartGame();
        Transform clouds = Find<Clouds>().transform;
        GameObject cloud = clouds.GetChild(0).gameObject;
        Vector3 start = cloud.transform.position;
        Assert.Equal(-600f, start.y);
        Assert.InRange(start.x, -10f, 10f);
        Assert.Equal(Math.Round(start.z), start.z);
        Host.Run("wait 199");
        Assert.True(clouds.childCount > 1);
        // Starting at -600 and rising one unit per wait, the cloud is at -401 after 199 waits,
        // fully faded in to 0.8.
        Assert.Equal(-401f, cloud.transform.position.y);
        Assert.Equal(0.8f, Alpha(cloud), 2);
        Host.Run("wait 380");
        // At y = -21 it is part way faded out. Forty waits later, at y = 19, it has been
        // destroyed.
        Assert.InRange(Alpha(cloud), 0.01f, 0.6f);
        Host.Run("wait 40");
        Assert.True(cloud == null);
    }

    static float Alpha(GameObject cloud) => cloud.GetComponentInChildren<Renderer>().material.colors["_Color"].a;

    [Fact]
    public void TheFanSpinsItsBladesAboutZ()
    {
        StartGame();
        FanUnit fan = Find<FanUnit>();
        Host.Run("wait 49");
        // StartGame's own wait makes 50 frames in all, so the blade's z angle equals 50 ×
        // deltaTime × fanSpeed.
        Assert.Equal(50 * Time.deltaTime * fan.fanSpeed, fan.fanBlades.transform.localRotation.eulerAngles.z, 2);
    }

    [Fact]
    public void AutoTileRepeatsItsTextureAcross()
    {
        StartGame();
        AutoTile tile = Find<AutoTile>();
        // The texture repeats tiling times across x and once along y.
        Assert.Equal(new Vector2(tile.tiling, 1f), tile.GetComponent<Renderer>().material.scales["_MainTex"]);
    }

    [Fact]
    public void DiversWobbleTheirModelsAboutTheirPose()
    {
        StartGame();
        // Child 0 is the diver's model. Its local angles must stay within 10 degrees of (-90,
        // -180, 0) while still changing over 25 waits.
        Transform model = Find<SkydiverManager>().Skydivers[0].transform.GetChild(0);
        Host.Run("wait 1");
        Vector3 before = model.localRotation.eulerAngles;
        Host.Run("wait 25");
        Vector3 after = model.localRotation.eulerAngles;
        Assert.NotEqual(before, after);
        Assert.InRange(after.x, -100f, -80f);
        Assert.InRange(after.y, -190f, -170f);
        Assert.InRange(after.z, -10f, 10f);
    }
}
