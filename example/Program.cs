// Plays the engine's part: builds the start menu scene and a level from the real scripts, sets the
// fields wired in the editor, steps frames with Host.Step, sends the trigger messages where objects
// meet, and prints what each step shows.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Ten steps of this length make one second; each Host.Step first runs Start on behaviours that
// have not started, then FixedUpdate, Update and LateUpdate, then any due waiting routines.
const float frame = 0.1f;

// The start menu scene.
var menus = new GameObject("Menus").AddComponent<StartMenusController>();
menus.mainMenu = new GameObject("Main menu");
menus.menuInstructions = new GameObject("Instructions");
menus.menuCredits = new GameObject("Credits");
menus.menuBeforeStart = new GameObject("Level selector");
// Button i stands for level i + 2; all start locked so the printout shows which ones the level
// selector unlocks.
var levels = new Button[4];
for (int i = 0; i < levels.Length; i++)
{
    levels[i] = new GameObject("Level " + (i + 2)).AddComponent<Button>();
    levels[i].interactable = false;
}
menus.buttonlvl2 = levels[0];
menus.buttonlvl3 = levels[1];
menus.buttonlvl4 = levels[2];
menus.buttonlvl5 = levels[3];
var transitions = new GameObject("Transitions").AddComponent<TransitionsController>();
transitions.transition = new GameObject("Overlay").AddComponent<Image>();
transitions.audio = new GameObject("Music").AddComponent<AudioSource>();
transitions.audio.Play();
transitions.scenes = new[] { "Level1", "Level2", "Level3", "Level4", "Level5" };

// One second of frames, after which the transitions test expects the overlay's alpha to be 0.
for (int i = 0; i < 10; i++)
{
    Host.Step(frame);
}
Console.WriteLine($"Menu scene: overlay alpha {transitions.transition.alpha:0.00}, cursor visible {Cursor.visible}, " +
    $"submenus shown {menus.menuInstructions.activeSelf} {menus.menuCredits.activeSelf} {menus.menuBeforeStart.activeSelf}");
// Back is the same method called again: the menu test expects each submenu call to toggle, the
// second one hiding the submenu and showing the main menu.
foreach (var (click, label) in new (Action, string)[] { (menus.MenuIntructions, "Instructions"), (menus.MenuIntructions, "Back"),
    (menus.MenuCredits, "Credits"), (menus.MenuCredits, "Back"), (menus.MenuBeforeStart, "Play") })
{
    click();
    Console.WriteLine($"{label} clicked: main menu {menus.mainMenu.activeSelf}, instructions {menus.menuInstructions.activeSelf}, " +
        $"credits {menus.menuCredits.activeSelf}, level selector {menus.menuBeforeStart.activeSelf}");
}
Console.WriteLine("Unlocked levels: " + string.Join(", ", Array.ConvertAll(levels, b => $"{b.gameObject.name} {b.interactable}")));
// The argument indexes scenes, so 0 means Level1; the transitions test expects the load one second
// after FadeOut, so four quarter-second steps are printed.
transitions.FadeOut(0);
while (SceneManager.GetActiveScene().name != "Level1")
{
    Console.WriteLine($"Fading out: overlay alpha {transitions.transition.alpha:0.00}, music playing {transitions.audio.isPlaying}");
    Host.Step(0.25f);
}
// LoadScene dropped every behaviour and waiting routine, so the menu scripts get no more calls;
// the level scripts built below start in the first Show step.
Console.WriteLine($"Scene loaded: {SceneManager.GetActiveScene().name}, music playing {transitions.audio.isPlaying}");

// The level.
var player = new GameObject("Ninja") { tag = "Player" };
var playerBody = player.AddComponent<Rigidbody2D>();
var playerCollider = player.AddComponent<BoxCollider2D>();
var ninja = player.AddComponent<NinjaControlerScript>();
var feet = new GameObject("Feet") { tag = "fallingAttack" };
// The stub keeps a child's offset from its parent, here zero, so the feet follow the player
// wherever it is placed.
feet.transform.parent = player.transform;
var feetCollider = feet.AddComponent<BoxCollider2D>();
var camera = new GameObject("Camera");
camera.transform.position = new Vector3(0, 3, -10);
camera.AddComponent<CameraController>().player = player;
var platform = new GameObject("Platform").AddComponent<PlatformController>();
platform.transform.position = new Vector3(14, 1, 0);
platform.speedH = 2;
platform.maxDistanceH = 4;
platform.maxDistanceV = 1;
platform.sleeping = true;
var zombie = new GameObject("Zombie");
zombie.transform.position = new Vector3(5, 0, 0);
zombie.AddComponent<Rigidbody2D>();
var zombieAnimator = zombie.AddComponent<Animator>();
zombie.AddComponent<BoxCollider2D>();
var zombieScript = zombie.AddComponent<ZombieController>();
zombieScript.player = player;
zombieScript.attack = zombie.AddComponent<AudioSource>();
zombieScript.dead = zombie.AddComponent<AudioSource>();
var doors = new GameObject("Doors").AddComponent<DoorsController>();
doors.gameObject.AddComponent<Animator>();
doors.sounds = new[] { doors.gameObject.AddComponent<AudioSource>(), doors.gameObject.AddComponent<AudioSource>() };

// Steps one frame before printing, so each line shows the scripts' response to the last move or
// message.
void Show(string what)
{
    Host.Step(frame);
    Console.WriteLine($"{what}: player {player.transform.position}, camera {camera.transform.position}, platform " +
        $"{platform.transform.position} sleeping {platform.sleeping}, zombie speed {zombieAnimator.GetFloat("Speed")} dead " +
        $"{zombieScript.zombieIsDead} facing {zombie.transform.localScale.x}, collider {zombie.GetComponent<BoxCollider2D>() != null}");
}

// This step also runs Start on every level script, which gives NinjaControlerScript the
// Rigidbody2D that Rebound changes.
Show("Level start, zombie in reach");
player.transform.position = new Vector3(7, 0, 0);
Show("Player jumps over the zombie");
player.transform.position = new Vector3(5, 1, 0);
// The feet collider's fallingAttack tag is what the zombie test treats as a stomp.
zombie.SendMessage("OnTriggerEnter2D", feetCollider);
Console.WriteLine($"Player lands on the zombie: player rising at {playerBody.velocity.y}, player dead {ninja.isPlayerDead()}");
Show("Stomped");
// The zombie test expects the collider gone 0.2 s after a stomp, so this second 0.1 s step should
// first print false.
Show("0.2 s later");
player.transform.position = new Vector3(10, 0, 0);
Show("Player walks on");
player.transform.position = new Vector3(14, 1.5f, 0);
// One stay message is enough: the platform test expects it to carry the player on later frames
// until the exit message.
platform.gameObject.SendMessage("OnTriggerStay2D", playerCollider);
for (int i = 0; i < 3; i++)
{
    Show("Riding the platform");
}
platform.gameObject.SendMessage("OnTriggerExit2D", playerCollider);
Show("Player jumps off");
player.transform.position = new Vector3(20, 10, 0);
Show("Player climbs up");
doors.gameObject.SendMessage("OnTriggerEnter2D", playerCollider);
Console.WriteLine($"Player at the doors: entered {doors.a.GetBool("entered")}, sounds playing {doors.sounds[0].isPlaying} {doors.sounds[1].isPlaying}");
SaveLoadLevelState.Save(2);
Console.WriteLine($"Level 2 reached, saved in {Application.persistentDataPath}/savedState.gd");
