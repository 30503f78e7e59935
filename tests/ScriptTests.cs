/*
 * xUnit tests drive the game scripts through the stub engine: each test builds objects, wires
 * their fields, steps frames with Host.Step, sends trigger messages through SendMessage and
 * asserts on positions, velocities, animator parameters, audio flags, buttons and the save file.
 * Each test class derives from SceneTest, whose constructor and Dispose run around every test
 * because xUnit makes a new instance per test. Frames pass only when a test calls Host.Step, and
 * velocities move nothing, so positions change only where a test or a script sets them.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in engine keeps its state in statics, as the engine does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test saves in a folder of its own, and its scene is unloaded after it.
/// </summary>
public abstract class SceneTest : System.IDisposable
{
    /// <summary>
    /// CreateTempSubdirectory gives a new empty folder, so no test reads another's save file;
    /// levelReached is a static, so it is reset by hand.
    /// </summary>
    protected SceneTest()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        SaveLoadLevelState.levelReached = 0;
    }

    public void Dispose()
    {
        // The stub's LoadScene runs Host.Unload, so this test's behaviours and waiting routines
        // get no calls in later tests.
        SceneManager.LoadScene("Test");
    }

    protected static Collider2D Tagged(string tag) => new GameObject(tag) { tag = tag }.AddComponent<BoxCollider2D>();
}

public class CameraTests : SceneTest
{
    /// <summary>
    /// The camera starts at x 1: players at x 9 or 0 leave that x, players at 10 or 20 are
    /// followed. The z of -6 is the player's 4 minus 10, the camera's z distance from the player in
    /// the first step.
    /// </summary>
    [Theory]
    [InlineData(9, 5, 1, 5)]
    [InlineData(10, 2, 10, 5)]
    [InlineData(20, 9, 20, 7)]
    [InlineData(0, 12, 1, 10)]
    public void PinsXLeftOfTenAndHoldsYBetweenTwoAndNine(float x, float y, float cameraX, float cameraY)
    {
        var player = new GameObject("Ninja");
        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(1, 3, -10);
        camera.AddComponent<CameraController>().player = player;
        Host.Step(0.1f);

        player.transform.position = new Vector3(x, y, 4);
        Host.Step(0.1f);
        Assert.Equal(new Vector3(cameraX, cameraY, -6), camera.transform.position);
    }
}

public class DoorsTests : SceneTest
{
    [Fact]
    public void OnlyTheFirstTriggerEntersButEachOpenDoorsPlaysTheSounds()
    {
        var doors = new GameObject("Doors");
        var animator = doors.AddComponent<Animator>();
        var controller = doors.AddComponent<DoorsController>();
        var sounds = controller.sounds = new[] { doors.AddComponent<AudioSource>(), doors.AddComponent<AudioSource>() };
        Host.Step(0.1f);

        doors.SendMessage("OnTriggerEnter2D", Tagged("Player"));
        Assert.True(animator.GetBool("entered") && sounds[0].isPlaying && sounds[1].isPlaying);
        // Stopping each sound before a call shows whether that call plays it: the second entry
        // must not, each openDoors must.
        sounds[0].Stop();
        doors.SendMessage("OnTriggerEnter2D", Tagged("Player"));
        Assert.False(sounds[0].isPlaying);

        controller.openDoors();
        sounds[0].Stop();
        sounds[1].Stop();
        controller.openDoors();
        Assert.True(animator.GetBool("killed") && sounds[0].isPlaying && sounds[1].isPlaying);
    }
}

public class PlatformTests : SceneTest
{
    private readonly PlatformController platform = new GameObject("Platform").AddComponent<PlatformController>();

    [Fact]
    public void SleepsUntilThePlayerTouchesItAndCarriesItUntilItLeaves()
    {
        platform.speedH = 2;
        platform.maxDistanceH = 10;
        platform.sleeping = true;
        var player = Tagged("Player");
        player.transform.position = new Vector3(0, 1, 0);
        platform.gameObject.SendMessage("OnTriggerStay2D", Tagged("Zombie"));
        Host.Step(0.5f);
        Assert.Equal(0, platform.transform.position.x);

        // At speedH 2, half a second moves the platform and the player 1 unit left, from x 0 to
        // -1; after the exit only the platform goes on, to -2.
        platform.gameObject.SendMessage("OnTriggerStay2D", player);
        Host.Step(0.5f);
        Assert.Equal(new Vector3(-1, 1, 0), player.transform.position);

        platform.gameObject.SendMessage("OnTriggerExit2D", player);
        Host.Step(0.5f);
        Assert.Equal(new Vector3(-1, 1, 0), player.transform.position);
        Assert.Equal(-2, platform.transform.position.x);
    }

    [Fact]
    public void TurnsAfterMaxDistanceFromTheLastTurningPointOnEachAxis()
    {
        platform.speedH = -2;
        platform.directionH = Horitzontal.Right;
        platform.maxDistanceH = 1;
        platform.speedV = 1;
        platform.directionV = Vertical.Down;
        platform.maxDistanceV = 0.5f;
        // Each 0.25 s step moves 0.5 on x and -0.25 on y. x runs to 1, maxDistanceH from the
        // start, turns and runs back to 0, where it turns again; y does the same between 0 and
        // -0.5. So a negative speedH with directionH Right moves towards positive x.
        float[] xs = { 0.5f, 1, 0.5f, 0, 0.5f };
        float[] ys = { -0.25f, -0.5f, -0.25f, 0, -0.25f };

        for (int i = 0; i < xs.Length; i++)
        {
            Host.Step(0.25f);
            Assert.Equal(new Vector3(xs[i], ys[i], 0), platform.transform.position);
        }
    }
}

public class SaveLoadLevelStateTests : SceneTest
{
    private string path => Path.Combine(Application.persistentDataPath, "savedState.gd");

    [Fact]
    public void SaveWritesTheLevelAndLoadReadsItBack()
    {
        SaveLoadLevelState.Save(3);
        Assert.Equal("3", File.ReadAllText(path));
        // Cleared so the assertion can only pass if Load read the file.
        SaveLoadLevelState.levelReached = 0;
        SaveLoadLevelState.Load();
        Assert.Equal(3, SaveLoadLevelState.levelReached);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("level three")]
    public void LoadKeepsTheValueWithoutAReadableFile(string content)
    {
        // A null row writes no file into the fresh folder, the other writes text that is no
        // number; both must keep the constructor's 0.
        if (content != null)
        {
            File.WriteAllText(path, content);
        }
        SaveLoadLevelState.Load();
        Assert.Equal(0, SaveLoadLevelState.levelReached);
    }
}

public class StartMenusTests : SceneTest
{
    private readonly StartMenusController menus = new GameObject("Menus").AddComponent<StartMenusController>();
    private readonly Button[] buttons = new Button[4];

    public StartMenusTests()
    {
        menus.mainMenu = new GameObject("Main");
        menus.menuInstructions = new GameObject("Instructions");
        menus.menuCredits = new GameObject("Credits");
        menus.menuBeforeStart = new GameObject("Levels");
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = new GameObject("Level").AddComponent<Button>();
            buttons[i].interactable = false;
        }
        (menus.buttonlvl2, menus.buttonlvl3, menus.buttonlvl4, menus.buttonlvl5) = (buttons[0], buttons[1], buttons[2], buttons[3]);
        // Hidden so the first test can see Start turn it back on; the step below runs that Start.
        Cursor.visible = false;
        Host.Step(0.1f);
    }

    [Fact]
    public void StartHidesTheSubmenusAndEachOneTogglesWithTheMainMenu()
    {
        Assert.True(Cursor.visible);
        // Each toggle runs twice: first it shows its submenu and hides the main menu, then it
        // undoes both.
        foreach (var (toggle, submenu) in new (System.Action, GameObject)[] {
            (menus.MenuIntructions, menus.menuInstructions), (menus.MenuCredits, menus.menuCredits), (menus.MenuBeforeStart, menus.menuBeforeStart) })
        {
            Assert.False(submenu.activeSelf);
            toggle();
            Assert.True(submenu.activeSelf && !menus.mainMenu.activeSelf);
            toggle();
            Assert.True(!submenu.activeSelf && menus.mainMenu.activeSelf);
        }
        menus.closeGame();
        Assert.True(Application.hasQuit);
    }

    [Theory]
    [InlineData(3, new[] { true, true, false, false })]
    [InlineData(6, new[] { false, false, false, false })]
    public void TheLevelSelectorUnlocksUpToTheSavedLevel(int saved, bool[] unlocked)
    {
        SaveLoadLevelState.Save(saved);
        menus.MenuBeforeStart();
        Assert.Equal(unlocked, System.Array.ConvertAll(buttons, button => button.interactable));
    }
}

public class TransitionsTests : SceneTest
{
    [Fact]
    public void FadesInAtStartAndFadeOutLoadsTheSceneOneSecondLater()
    {
        var transitions = new GameObject("Transitions").AddComponent<TransitionsController>();
        var overlay = transitions.transition = new GameObject("Overlay").AddComponent<Image>();
        var music = transitions.audio = new GameObject("Music").AddComponent<AudioSource>();
        transitions.scenes = new[] { "Level1", "Level2" };
        music.Play();
        Host.Step(1);
        Assert.Equal(0, overlay.alpha);

        // The argument picks scenes[1], Level2. The stub Image interpolates linearly, so half of a
        // one-second fade from 0 to 1 is exactly 0.5 with the scene still unchanged; the second
        // half gives 1, stopped music and Level2.
        transitions.FadeOut(1);
        Host.Step(0.5f);
        Assert.True(overlay.alpha == 0.5f && music.isPlaying && SceneManager.GetActiveScene().name != "Level2");
        Host.Step(0.5f);
        Assert.True(overlay.alpha == 1 && !music.isPlaying && SceneManager.GetActiveScene().name == "Level2");
    }
}

public class ZombieTests : SceneTest
{
    private readonly GameObject player = new GameObject("Ninja") { tag = "Player" };
    private readonly GameObject zombie = new GameObject("Zombie");
    private readonly Rigidbody2D body;
    private readonly Animator animator;
    private readonly ZombieController controller;

    public ZombieTests()
    {
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<NinjaControlerScript>();
        body = zombie.AddComponent<Rigidbody2D>();
        animator = zombie.AddComponent<Animator>();
        zombie.AddComponent<BoxCollider2D>();
        controller = zombie.AddComponent<ZombieController>();
        controller.player = player;
        controller.attack = zombie.AddComponent<AudioSource>();
        controller.dead = zombie.AddComponent<AudioSource>();
        // Runs Start on both scripts; NinjaControlerScript fetches there the Rigidbody2D that
        // Rebound needs in the stomp test.
        Host.Step(0.02f);
    }

    private bool Killed => controller.zombieIsDead && controller.dead.isPlaying;

    [Theory]
    [InlineData(5, 0, 3)]
    [InlineData(-9, 9, -3)]
    [InlineData(1, 0, 0)]
    [InlineData(10, 0, 0)]
    [InlineData(5, -10, 0)]
    public void ChasesAPlayerInReachFacingItAndHoppingWhenBlocked(float x, float y, float move)
    {
        player.transform.position = new Vector3(x, y, 0);
        Host.Step(0.02f);
        Assert.Equal(move, body.velocity.x);
        Assert.Equal(System.Math.Abs(move), animator.GetFloat("Speed"));
        Assert.Equal(move < 0 ? -1 : 1, zombie.transform.localScale.x);
        Host.Step(0.02f);
        Assert.Equal(0, body.velocity.y);

        // Zeroing the velocity makes the zombie look blocked: only one that wants to move should
        // get an upward velocity on the next step.
        body.velocity = new Vector2(0, 0);
        Host.Step(0.02f);
        Assert.Equal(move != 0, body.velocity.y > 0);
    }

    [Fact]
    public void TouchingThePlayerKillsItAndThenStandsStillUntilTheTriggerExits()
    {
        player.transform.position = new Vector3(5, 0, 0);
        zombie.SendMessage("OnTriggerEnter2D", player.AddComponent<BoxCollider2D>());
        Assert.True(player.GetComponent<NinjaControlerScript>().isPlayerDead());
        Assert.True(animator.GetBool("Attack") && controller.attack.isPlaying);
        // The player is at 5, a distance the chase rows follow, yet after the kill the zombie
        // stands still.
        Host.Step(0.02f);
        Assert.True(animator.GetFloat("Speed") == 0 && body.velocity.x == 0);

        // The exit comes from a Ground-tagged collider, not the player, and still clears Attack.
        zombie.SendMessage("OnTriggerExit2D", Tagged("Ground"));
        Assert.False(animator.GetBool("Attack"));
    }

    [Fact]
    public void ASwordKillsItAndRemovesTheColliderAtOnce()
    {
        zombie.SendMessage("OnTriggerEnter2D", Tagged("Sword"));
        Assert.True(Killed && animator.GetBool("Dead"));
        Assert.Null(zombie.GetComponent<BoxCollider2D>());
    }

    [Fact]
    public void AStompKillsItThrowsThePlayerUpAndRemovesTheCollider02SecondsLater()
    {
        var playerBody = player.GetComponent<Rigidbody2D>();
        playerBody.velocity = new Vector2(2, -5);
        zombie.SendMessage("OnTriggerEnter2D", Tagged("fallingAttack"));
        Assert.True(Killed && animator.GetBool("Dead"));
        // x stays 2 while y turns positive, matching Rebound, which keeps x and sets y to 10.
        Assert.True(playerBody.velocity.x == 2 && playerBody.velocity.y > 0);

        // Removal is expected 0.2 s after the stomp: present after the first 0.1 s step, gone
        // after the second.
        Host.Step(0.1f);
        Assert.NotNull(zombie.GetComponent<BoxCollider2D>());
        Host.Step(0.1f);
        Assert.Null(zombie.GetComponent<BoxCollider2D>());
    }

    [Fact]
    public void FallingBelowMinusTwoKillsItWithoutTheDeathAnimation()
    {
        // One step below -2 kills it with its sound, but without the Dead animator flag.
        zombie.transform.position = new Vector3(0, -2.5f, 0);
        Host.Step(0.02f);
        Assert.True(Killed && !animator.GetBool("Dead"));
    }
}
