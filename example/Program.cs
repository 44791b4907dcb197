using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: lays out what the level's scene would hold, starts Level1, and
/// runs frames of 1/60 s with the keys typed on standard input as lines "FRAMES [KEY ...]".
/// </summary>
public static class Program
{
    private static int frame;

    public static void Main()
    {
        Level1 level1 = Build();
        level1.gameObject.SendMessage("OnDrawGizmos", null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            KeyCode[] keys = new KeyCode[words.Length - 1];
            bool read = int.TryParse(words[0], out int count);
            for (int i = 1; read && i < words.Length; i++)
            {
                read = Enum.TryParse(words[i], out keys[i - 1]) && Enum.IsDefined(keys[i - 1]);
            }
            if (read)
            {
                Frames(level1, count, keys);
            }
            else
            {
                Console.WriteLine($"can't read \"{line}\": give FRAMES [KEY ...], the keys being {string.Join(", ", Enum.GetNames<KeyCode>())}");
            }
        }
    }

    /// <summary>
    /// Lays out the level in a new scene, sets Level1's serialized fields as the engine's loader
    /// does, and calls Awake and then Start.
    /// </summary>
    public static Level1 Build()
    {
        GameObject.scene.Clear();
        frame = 0;
        Box("upper floor", 6, -5f, -1f, 30f, 1f);
        Box("right wall", 6, 10.5f, 4f, 1f, 10f);
        Box("hazard", 7, 5f, 0f, 1f, 1f);
        Box("fake goal", 9, -15f, 0f, 1f, 1f);
        Box("lower floor", 6, -60f, -29f, 80f, 1f);
        Box("left wall", 6, -100.5f, -20f, 1f, 20f);
        GameObject goal = Box("goal", 8, -94.62f, -28f, 1f, 1f);
        GameObject ball = Box("ball", 0, -5f, 0f, 1f, 1f);
        ball.AddComponent<Rigidbody2D>().gravityScale = 3f;

        Level1 level1 = ball.AddComponent<Level1>();
        Set(level1, "groundCheck", ball.transform);
        Set(level1, "wallCheck", ball.transform);
        Set(level1, "deadCheck", ball.transform);
        Set(level1, "groundCheckDistance", 0.6f);
        Set(level1, "wallCheckDistance", 0.6f);
        Set(level1, "deadCheckDimension", new Vector2(1.2f, 1.2f));
        Set(level1, "whatIsGround", (LayerMask)(1 << 6));
        Set(level1, "whatIsDeadPlat", (LayerMask)(1 << 7));
        Set(level1, "whatIsGoal", (LayerMask)(1 << 8));
        Set(level1, "whatIsFakeGoal", (LayerMask)(1 << 9));
        level1.victoryEffectPrefab = new GameObject("victory effect").AddComponent<ParticleSystem>();
        level1.victoryMusic = AddMusic(goal, "victory");
        level1.trolledMusic = AddMusic(new GameObject("trolled music"), "trolled");

        ball.SendMessage("Awake", null);
        ball.SendMessage("Start", null);
        return level1;
    }

    /// <summary>
    /// Sets one of Level1's serialized fields, which are protected.
    /// </summary>
    public static void Set(Level1 level1, string field, object value)
    {
        typeof(Level1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(level1, value);
    }

    /// <summary>
    /// Runs frames with the keys held: the physics step, then Update, and a line for each frame.
    /// </summary>
    public static void Frames(Level1 level1, int count, params KeyCode[] keys)
    {
        Input.heldKeys.Clear();
        Input.heldKeys.UnionWith(keys);
        Time.deltaTime = 1f / 60f;
        for (int i = 0; i < count; i++)
        {
            Physics2D.Simulate(Time.deltaTime);
            level1.gameObject.SendMessage("Update", null);
            Transform ball = level1.transform;
            Console.WriteLine(FormattableString.Invariant($"{++frame} position {level1.rb.position} velocity {level1.rb.linearVelocity} scale {ball.localScale.x:F2} turn {ball.rotation.eulerAngles.z:F0}"));
        }
    }

    private static GameObject Box(string name, int layer, float x, float y, float width, float height)
    {
        GameObject box = new GameObject(name);
        box.layer = layer;
        box.transform.position = new Vector2(x, y);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    private static Music AddMusic(GameObject owner, string clip)
    {
        Music music = owner.AddComponent<Music>();
        music.myAudioSource = owner.AddComponent<AudioSource>();
        music.myClip = new AudioClip { name = clip };
        return music;
    }
}
