// The host's part that Unity plays: builds the scene as its scene file would wire it, wakes and
// starts the scripts, runs the frames and sends the input, collisions and the menu button.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the objects the host drives directly. Collisions go to the ball, the menu's activeSelf is
/// reported, Resume goes to the pause button and triggers go to the jumper, and State prints the
/// four texts.
/// </summary>
public class Scene
{
    public GameObject ball, menu, pauseBtn, jumper;
    public Text score, level, best, winner;

    // Empties the scene, builds it anew, then sends Awake and Start to every script
    public static Scene Load()
    {
        // The scene list is static, so without clearing it a second Load would leave the old
        // objects alive. FindGameObjectsWithTag and Count would then see both sets.
        GameObject.scene.Clear();
        Scene s = new Scene { score = NewText("Score"), level = NewText("Level"), best = NewText("Best"), winner = NewText("Winner") };
        // Objects join the scene list in creation order, which is the order Send delivers Awake,
        // Start and Update. Reordering these lines reorders the scripts' messages.
        s.ball = new GameObject("Ball") { tag = "Player" };
        s.ball.transform.position = new Vector3(-1.6f, -0.46f, -1.5f);
        s.ball.AddComponent<Collider>();
        s.ball.AddComponent<Rigidbody>();
        Mover mover = s.ball.AddComponent<Mover>();
        s.menu = new GameObject("PauseMenuCanvas");
        // Not kept on Scene. Mover reaches it through pauseImage, and so do the tests to get
        // PauseMenu.
        GameObject pauseImage = new GameObject("PauseImage");
        PauseMenu pauseMenu = pauseImage.AddComponent<PauseMenu>();
        s.pauseBtn = new GameObject("PauseBtn");
        PauseBtn btn = s.pauseBtn.AddComponent<PauseBtn>();
        GameObject saver = new GameObject("Saver");
        saver.AddComponent<Saver>().player = s.ball;
        new GameObject("AdController").AddComponent<AdController>();
        for (int i = 0; i < 5; i++)
        {
            new GameObject("Floor" + i) { tag = "Floor" }.AddComponent<Renderer>();
        }
        s.jumper = new GameObject("Jumper");
        s.jumper.AddComponent<Collider>();
        s.jumper.AddComponent<Jumper>();
        // Each marker's tag matches its name, so Hit can find it. It has no scripts, so only the
        // ball's scripts see the collision.
        foreach (string tag in new[] { "nextLevel", "GameOver", "Out" })
        {
            new GameObject(tag) { tag = tag };
        }

        // Chained assignment gives every script the same Text instance, so State shows whichever
        // script wrote last.
        mover.txt = pauseMenu.txt = btn.txt = s.score;
        mover.levelTxt = pauseMenu.levelTxt = btn.levelTxt = s.level;
        mover.BestTxt = pauseMenu.bestTxt = btn.bestTxt = s.best;
        mover.winnerTxt = btn.winnerTxt = s.winner;
        mover.pauseMenuUI = pauseMenu.pauseMenuCanvas = btn.pauseMenuCanvas = s.menu;
        mover.pauseImage = pauseImage;
        mover.PauseBtnMenu = s.pauseBtn;
        mover.save = mover.load = pauseMenu.save = btn.save = btn.load = saver;
        pauseMenu.bollSpeed = btn.bollSpeed = s.ball;
        // Made with inScene false, so these templates are never counted as live. Only their
        // Instantiate copies, named "(Clone)" with the same tag, are live.
        btn.obstacle = Enumerable.Range(1, 4).Select(i => new GameObject("Obstacle" + i, false) { tag = "GrowingObstacle" }).ToArray();
        btn.coin = new GameObject("Coin", false) { tag = "Scores" };
        btn.skyMaterials = Enumerable.Range(0, 4).Select(i => new Material { name = "Sky" + i }).ToArray();
        btn.floorMaterials = Enumerable.Range(0, 4).Select(i => new Material { name = "Floor" + i }).ToArray();

        // Awake reaches every object before any Start. Fields set in Awake, such as
        // AdController.instance, are therefore in place when Start runs.
        Send("Awake");
        Send("Start");
        return s;
    }

    static Text NewText(string name) => new GameObject(name).AddComponent<Text>();

    static void Send(string message)
    {
        // ToArray takes a snapshot, because scripts may Instantiate or Destroy during a message.
        // Changing the live list mid-loop would throw. Objects created during the send miss this
        // message, and destroyed ones still get it.
        foreach (GameObject go in GameObject.scene.ToArray())
        {
            go.SendMessage(message);
        }
    }

    public void Frames(int n)
    {
        // One Update to every object per frame, with no time step passed. An n of zero or less
        // runs nothing.
        for (int i = 0; i < n; i++)
        {
            Send("Update");
        }
    }

    public void Click()
    {
        // Input is static. The flag is true for exactly one Update and cleared afterwards, so
        // GetMouseButtonDown sees a single press.
        Input.mouseButton0Down = true;
        Frames(1);
        Input.mouseButton0Down = false;
    }

    public void Swipe(float dx, float dy)
    {
        // One touch for one frame. Resetting to an empty array brings touchCount back to 0.
        Input.touches = new[] { new Touch { deltaPosition = new Vector2(dx, dy) } };
        Frames(1);
        Input.touches = new Touch[0];
    }

    // The ball collides with a live object of the tag; false when there is none
    public bool Hit(string tag)
    {
        // Takes the first active match in scene order. Inactive objects and templates are never
        // found.
        GameObject target = GameObject.FindGameObjectsWithTag(tag).FirstOrDefault();
        if (target == null)
        {
            return false;
        }
        ball.SendMessage("OnCollisionEnter", new Collision { gameObject = target });
        return true;
    }

    /// <summary>
    /// SendMessage passes the ball's Collider to OnTriggerEnter because that method takes a
    /// parameter.
    /// </summary>
    public void Jump() => jumper.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());

    /// <summary>
    /// Called directly, as the menu button would do.
    /// </summary>
    public void Resume() => pauseBtn.GetComponent<PauseBtn>().Resume();

    public static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    public string State()
    {
        Mover mover = ball.GetComponent<Mover>();
        // Vector3 prints with invariant culture and two decimals, for example (-1.60, -0.46,
        // -1.50).
        return $"ball {ball.transform.position} speed {mover.speed} level {mover.level} | {score.text} | {level.text} | {best.text} | winner: {winner.text} | menu {(menu.activeSelf ? "open" : "closed")}"
            + $" | jump {(mover.jump ? "on from z " + mover.startZPos : "off")} gravity {(ball.GetComponent<Rigidbody>().useGravity ? "on" : "off")} | coins {Count("Scores")} obstacles {Count("GrowingObstacle")}";
    }
}

public static class Program
{
    public static void Main()
    {
        Scene scene = Scene.Load();
        Console.WriteLine(scene.State());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Dropping empty entries lets repeated spaces pass. An empty line leaves no words, so
            // FirstOrDefault gives null and the usage line is printed.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                // If a guard fails, such as "frames x" or a wrong word count, the case falls
                // through to default.
                case "frames" when words.Length == 2 && int.TryParse(words[1], out int n):
                    scene.Frames(n);
                    break;
                case "click" when words.Length == 1:
                    scene.Click();
                    break;
                // Invariant culture makes "0.5" parse the same on any machine locale.
                case "swipe" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                                                   && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy):
                    scene.Swipe(dx, dy);
                    break;
                case "hit" when words.Length == 2:
                    if (!scene.Hit(words[1]))
                    {
                        Console.WriteLine("no live " + words[1] + " in the scene");
                        // continue skips the State line, since nothing changed.
                        continue;
                    }
                    break;
                case "jump" when words.Length == 1:
                    scene.Jump();
                    break;
                case "resume" when words.Length == 1:
                    scene.Resume();
                    break;
                default:
                    Console.WriteLine("usage: frames N | click | swipe DX DY | hit TAG | jump | resume");
                    continue;
            }
            // Printed once after each accepted command.
            Console.WriteLine(scene.State());
        }
    }
}
