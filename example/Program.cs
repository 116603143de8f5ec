// The engine's part, as Unity would play it: builds each level in code as its scene holds it, runs the
// loop through the stand-in in stubs/ and hands the game's scripts their input and collisions.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

// As the settings screen would: half music volume, joystick controls.
PlayerPrefs.SetFloat("Music", 0.5f);
PlayerPrefs.SetInt("Joystick", 1);
// A record from an earlier run of level 2.
PlayerPrefs.SetInt("HighScore2", 5000);

Play(1, new Level<GameFinish>(60f, 30, 2));
Play(2, new Level<GameFinish2>(40f, 15, 1));

static void Play<TFinish>(int number, Level<TFinish> level) where TFinish : MonoBehaviour, new()
{
    Console.WriteLine($"== Level {number}");
    Engine.Step();
    Console.WriteLine($"Joystick shown: {level.Camera.JoyStickControl.activeSelf}, music playing: {level.Music.isPlaying} at volume {level.Music.volume}");
    var enemyStart = level.Enemy.transform.position;
    for (int step = 1; step <= 100; step++)
    {
        // The ball rolls along x, through the coins; the turn stick is held right, then left.
        level.Roll(new Vector3(step * 0.3f, 0f, 0f));
        Devices.Set(Level<TFinish>.CameraAxis, step <= 60 ? 1f : -0.5f);
        Engine.Step();
    }
    Devices.Set(Level<TFinish>.CameraAxis, 0f);
    Console.WriteLine($"Camera at {level.Camera.transform.position}, turned {level.CameraTurn:F1} degrees");
    Devices.Press(Level<TFinish>.DefcamButton);
    Console.WriteLine($"After Defcam: turned {level.CameraTurn:F1} degrees");
    Console.WriteLine($"Enemy chased the ball from {enemyStart} to {level.Enemy.transform.position}");

    level.Race(1);

    foreach (var field in typeof(TFinish).GetFields().Where(f => f.FieldType == typeof(TextMeshProUGUI)))
    {
        Console.WriteLine($"{field.Name}: {((TextMeshProUGUI)field.GetValue(level.Finish)).text}");
    }
    Console.WriteLine($"NewRecord shown: {((dynamic)level.Finish).NewRecord.activeSelf}, music playing: {level.Music.isPlaying}, selected: {EventSystem.current.currentSelectedGameObject.name}");
    Console.WriteLine();
}

/// <summary>A level as its scene holds it, each field set as the scene sets it.</summary>
public class Level<TFinish> where TFinish : MonoBehaviour, new()
{
    // The bindings of the game's PlayerInput.
    public const string CameraAxis = "<Gamepad>/rightStick/x", DefcamButton = "<Gamepad>/rightStickPress";

    public readonly AudioManager Audio;
    public readonly Collider BallCollider;
    public readonly TimerController Timer;
    public readonly CameraMovement Camera;
    public readonly EnemyController Enemy;
    public readonly GameObject[] Coins;
    public readonly Collider[] Dummies;
    public readonly TFinish Finish;

    public Level(float timeLimit, int coins, int dummies)
    {
        Engine.Clear();
        Audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        Audio.sounds = new[] { NewSound("BGMusic", true), NewSound("CoinHit", false), NewSound("GameFinished", false) };

        var ball = new GameObject("Ball") { tag = "Player" };
        ball.AddComponent<PlayerMovement>();
        BallCollider = ball.AddComponent<Collider>();

        Timer = new GameObject("Timer").AddComponent<TimerController>();
        Timer.TimeLimit = timeLimit;

        Camera = new GameObject("Camera").AddComponent<CameraMovement>();
        Camera.transform.position = new Vector3(0f, 5f, -10f);
        Camera.playerObject = ball.transform;
        Camera.JoyStickControl = new GameObject("JoyStickControl");
        Camera.ButtonControls = new GameObject("ButtonControls");

        // One coin a metre along the ball's path, worth 10, 20 and 30 in turn.
        var particle = new GameObject("GoldParticle");
        var tags = new[] { "TenPoints", "TwentyPoints", "ThirtyPoints" };
        Coins = Enumerable.Range(0, coins).Select(i => new GameObject("Coin") { tag = tags[i % 3] }).ToArray();
        for (int i = 0; i < coins; i++)
        {
            Coins[i].transform.position = new Vector3(i + 1, 0f, 0f);
            Coins[i].AddComponent<CoinRotate>().GoldParticle = particle;
        }

        Enemy = new GameObject("Enemy").AddComponent<EnemyController>();
        Enemy.transform.position = new Vector3(15f, 0f, 3f);
        Enemy.player = ball.transform;
        Enemy.EnemyRigidbody = Enemy.gameObject.AddComponent<Rigidbody>();

        Dummies = Enumerable.Range(0, dummies).Select(i => new GameObject("Dummy") { tag = "DummyPlayer" }.AddComponent<Collider>()).ToArray();

        // The finish's manager and timer, and a UI object or text for each of its other fields; the
        // results screen and its new-record badge start hidden.
        Finish = new GameObject("Finish").AddComponent<TFinish>();
        foreach (var field in typeof(TFinish).GetFields())
        {
            field.SetValue(Finish, field.FieldType == typeof(AudioManager) ? Audio
                : field.FieldType == typeof(TimerController) ? Timer : NewUI(field.Name, field.FieldType));
        }
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    public AudioSource Music => Audio.sounds[0].source;

    /// <summary>The camera's turn about y in degrees.</summary>
    public double CameraTurn => 2 * Math.Atan2(Camera.transform.rotation.y, Camera.transform.rotation.w) * 180 / Math.PI;

    /// <summary>Moves the ball, handing each coin it reaches its trigger.</summary>
    public void Roll(Vector3 position)
    {
        BallCollider.transform.position = position;
        foreach (var coin in Coins.Where(c => Engine.Objects.Contains(c) && Vector3.Distance(c.transform.position, position) < 0.5f))
        {
            coin.SendMessage("OnTriggerEnter", BallCollider);
        }
    }

    /// <summary>The dummies reach the finish and the first few leave again, then the ball arrives.</summary>
    public void Race(int leaving)
    {
        foreach (var dummy in Dummies)
        {
            Touch(dummy, "OnCollisionEnter");
        }
        foreach (var dummy in Dummies.Take(leaving))
        {
            Touch(dummy, "OnCollisionExit");
        }
        Touch(BallCollider, "OnCollisionEnter");
    }

    public void Touch(Collider other, string message) => Finish.gameObject.SendMessage(message, new Collision(other));

    private static object NewUI(string name, Type type)
    {
        var ui = new GameObject(name);
        ui.SetActive(name != "GameFinished" && name != "NewRecord");
        return type == typeof(TextMeshProUGUI) ? ui.AddComponent<TextMeshProUGUI>() : ui;
    }

    private static Sound NewSound(string name, bool isMusic)
    {
        return new Sound { name = name, clip = new AudioClip(), volume = 1f, pitch = 1f, loop = isMusic, isMusic = isMusic };
    }
}
