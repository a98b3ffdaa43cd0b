using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the engine's part: creates the one object that starts the game (Initalizer), runs frames
/// and passes the commands read from standard input on as input, one a line ("#" starts a
/// comment). Each command's output follows a line "> command"; the game's log goes to standard
/// error. Settings: --prefs FILE (the PlayerPrefs file), --seed N (the random seed),
/// --map PREFIX=REPLACEMENT (a URL prefix mapped to this machine; may be given more than once).
/// </summary>
static class Program
{
    const float FrameTime = 1f / 30f;

    static TextWriter Out;

    static int Main(string[] args)
    {
        PlayerPrefs.FilePath = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        for (int i = 0; i < args.Length; i += 2)
        {
            string value = i + 1 < args.Length ? args[i + 1] : string.Empty;
            switch (args[i])
            {
                case "--prefs":
                    PlayerPrefs.FilePath = value;
                    break;
                case "--seed":
                    UnityEngine.Random.InitState(int.Parse(value, CultureInfo.InvariantCulture));
                    break;
                case "--map":
                    int eq = value.IndexOf('=');
                    if (eq <= 0)
                    {
                        return Usage(args[i] + " " + value);
                    }
                    WWW.UrlMap.Add(new KeyValuePair<string, string>(value.Substring(0, eq), value.Substring(eq + 1)));
                    break;
                default:
                    return Usage(args[i]);
            }
        }
        Out = System.Console.Out;
        System.Console.SetOut(System.Console.Error);

        new GameObject("Initalizer").AddComponent<Initalizer>();
        string line;
        while (!EngineHost.HasQuit && (line = System.Console.In.ReadLine()) != null)
        {
            int hash = line.IndexOf('#');
            line = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Out.WriteLine("> " + line);
            try
            {
                Run(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Out.WriteLine("bad command: " + e.Message);
            }
            Out.Flush();
        }
        EngineHost.Quit();
        return 0;
    }

    /// <summary>Writes the usage to standard error; the exit code for wrong settings.</summary>
    static int Usage(string bad)
    {
        System.Console.Error.WriteLine("bad setting: " + bad);
        System.Console.Error.WriteLine("usage: dotnet run --project example -- [--prefs FILE] [--seed N] [--map PREFIX=REPLACEMENT]...");
        return 2;
    }

    static void Run(string[] c)
    {
        switch (c[0])
        {
            case "wait":
                EngineHost.Run(float.Parse(c[1], CultureInfo.InvariantCulture));
                return;
            case "click":
                string name = string.Join(" ", c, 1, c.Length - 1);
                Input(EngineHost.Click(Find(name)), "cannot click " + name);
                return;
            case "press":
                Input(EngineHost.Press(Find(c[1]), c[2] == "down"), "cannot press " + c[1]);
                return;
            case "drag":
                float dy = c.Length > 2 ? float.Parse(c[2], CultureInfo.InvariantCulture) : 0f;
                Vector2 delta = new Vector2(float.Parse(c[1], CultureInfo.InvariantCulture), dy);
                if (c.Length > 3)
                {
                    Input(EngineHost.DragObject(Find(c[3]), delta), "cannot drag " + c[3]);
                    return;
                }
                Input(EngineHost.Drag(delta) > 0, "nothing takes a drag");
                return;
            case "swipe":
                Input(EngineHost.Swipe(c[1]) > 0, "nothing takes a swipe");
                return;
            case "key":
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), c[1], true));
                Input(true, null);
                return;
            case "screens":
                foreach (GameObject screen in Screens())
                {
                    Out.WriteLine(screen.name);
                }
                return;
            case "show":
                GameObject top = c.Length > 1 ? Find(c[1]) : ScreenManager.TopScreen;
                if (top)
                {
                    Show(top, 0);
                }
                else
                {
                    Out.WriteLine("nothing named " + (c.Length > 1 ? c[1] : "(no screen)"));
                }
                return;
            case "board":
                Board();
                return;
            case "sounds":
                foreach (GameObject go in EngineHost.AllObjects)
                {
                    AudioSource source = go.GetComponent<AudioSource>();
                    if (source && source.isPlaying)
                    {
                        Out.WriteLine(go.name + ": " + source.clip.name + ", volume " + source.volume.ToString(CultureInfo.InvariantCulture));
                    }
                }
                return;
            case "quit":
                EngineHost.Quit();
                return;
        }
        Out.WriteLine("unknown command: " + c[0]);
    }

    /// <summary>Input reaches the game within a frame: one frame runs after it.</summary>
    static void Input(bool taken, string otherwise)
    {
        if (!taken)
        {
            Out.WriteLine(otherwise);
        }
        EngineHost.Step(FrameTime);
    }

    /// <summary>The screens on ScreenManager's stack, bottom to top (it keeps the stack private; read as a debugger would).</summary>
    static List<GameObject> Screens()
    {
        FieldInfo stack = typeof(ScreenManager).GetField("ActiveScreens", BindingFlags.NonPublic | BindingFlags.Static);
        return new List<GameObject>((List<GameObject>)stack.GetValue(null));
    }

    /// <summary>
    /// The active object called name, or at the path name (from a root, or from any object),
    /// looked for in the screens from the top, then in the other roots; a clickable one first.
    /// </summary>
    static GameObject Find(string name)
    {
        List<GameObject> roots = Screens();
        roots.Reverse();
        foreach (GameObject root in EngineHost.AllRoots)
        {
            if (!roots.Contains(root))
            {
                roots.Add(root);
            }
        }
        GameObject first = null;
        foreach (GameObject root in roots)
        {
            foreach (GameObject go in Active(root))
            {
                string path = PathOf(go);
                if (go.name == name || path == name || path.EndsWith("/" + name, StringComparison.Ordinal))
                {
                    if (EngineHost.IsClickable(go))
                    {
                        return go;
                    }
                    first = first ?? go;
                }
            }
        }
        return first;
    }

    static IEnumerable<GameObject> Active(GameObject go)
    {
        if (!go.activeInHierarchy)
        {
            yield break;
        }
        yield return go;
        foreach (Transform child in go.transform)
        {
            foreach (GameObject below in Active(child.gameObject))
            {
                yield return below;
            }
        }
    }

    static string PathOf(GameObject go)
    {
        return go.transform.parent ? PathOf(go.transform.parent.gameObject) + "/" + go.name : go.name;
    }

    /// <summary>A line for go and each active object under it: its name, [click] if the UI camera
    /// could hit it, its label's text, its sprite's name and how far a scrolled list is scrolled.</summary>
    static void Show(GameObject go, int depth)
    {
        string line = new string(' ', depth * 2) + go.name;
        if (EngineHost.IsClickable(go))
        {
            line += " [click]";
        }
        UILabel label = go.GetComponent<UILabel>();
        if (label && label.enabled && !string.IsNullOrEmpty(label.text))
        {
            line += " \"" + label.text.Replace("\n", "\\n") + "\"";
        }
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
        {
            line += " <" + sprite.spriteName + ">";
        }
        KineticScrolling scroll = go.GetComponent<KineticScrolling>();
        if (scroll)
        {
            line += " scrolled " + scroll.sliding;
        }
        SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
        if (renderer && renderer.enabled && renderer.sprite)
        {
            line += " <" + renderer.sprite.name + ">";
        }
        Out.WriteLine(line);
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf)
            {
                Show(child.gameObject, depth + 1);
            }
        }
    }

    /// <summary>
    /// The grid from the top row down, a letter a cell (the falling piece in lower case, "." for
    /// empty), then the score and the moves or seconds left.
    /// </summary>
    static void Board()
    {
        Block[,] cells = Gridv2.Grid.BlockLookUp;
        if (cells.Length == 0 || ScreenManager.currentState != "Game")
        {
            Out.WriteLine("no grid");
            return;
        }
        Block falling = Spawner.Instance ? Spawner.Instance.Current : null;
        for (int y = cells.GetLength(1) - 1; y >= 0; y--)
        {
            char[] row = new char[cells.GetLength(0)];
            for (int x = 0; x < row.Length; x++)
            {
                bool isFalling = falling && falling.Pos_X == x && falling.Pos_Y == y;
                row[x] = isFalling ? char.ToLowerInvariant(Letter(falling)) : Letter(cells[x, y]);
            }
            Out.WriteLine(new string(row));
        }
        Out.WriteLine("score " + Spawner.Score);
        ICondition loss = Spawner.GameConditions == null ? null : Spawner.GameConditions.LC;
        if (loss != null)
        {
            Out.WriteLine((loss is Condition.Timed ? "time left " : "moves left ") + loss.Status);
        }
    }

    static readonly Dictionary<BlockType, char> Letters = new Dictionary<BlockType, char>
    {
        { BlockType.Blue, 'B' }, { BlockType.Red, 'R' }, { BlockType.Yellow, 'Y' }, { BlockType.Green, 'G' },
        { BlockType.Cyan, 'C' }, { BlockType.Orange, 'O' }, { BlockType.Pink, 'P' }, { BlockType.Rainbow, 'W' },
        { BlockType.Black, 'K' }, { BlockType.GridBlocker, 'X' }, { BlockType.Solid, 'S' }, { BlockType.Quest, 'Q' },
    };

    static char Letter(Block b)
    {
        char letter;
        return !b ? '.' : Letters.TryGetValue(b.Type, out letter) ? letter : '?';
    }
}
