using System;
using System.Collections;
using System.Collections.Generic;
using Gridv2;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Reads the level files (Resources/Levels/NAME: "1".."96", "-1" free play, chapter * 1000 + 1,
/// + 2, ... the chapter challenges) and starts a level from one: grid, board, conditions, stars,
/// colours, boosts and tutorial pieces. "Last" names the level tapped or loaded last.
/// </summary>
public static class LevelParser
{
    /// <summary>
    /// The level that ScreenManager loads on entering the Game state.
    /// </summary>
    public static string FileToLoad;

    /// <summary>
    /// True while the level being started still has tutorial pieces to show.
    /// </summary>
    public static bool IsTutorialLevel;

    /// <summary>
    /// The level tapped or loaded last, which "Last" names; "-1" is free play.
    /// </summary>
    public static string LastLoadedLevel;

    /// <summary>
    /// Each level's file as read once; null when it is missing or not a level.
    /// </summary>
    static Dictionary<string, IDictionary> Levels = new Dictionary<string, IDictionary>();

    /// <summary>
    /// The "BD" generator that pieces take their colours from.
    /// </summary>
    static Generator<BlockDefinition> Colors;

    /// <summary>
    /// Reads the level's file (once) and returns "" or the error text. Unless quiet, the level
    /// becomes "Last".
    /// </summary>
    public static string LoadLevelInfo(string level, bool quiet = false)
    {
        if (!Levels.ContainsKey(level))
        {
            TextAsset file = Resources.Load("Levels/" + level) as TextAsset;
            Levels.Add(level, file == null ? null : Json.Deserialize(file.text) as IDictionary);
        }
        if (Levels[level] == null)
        {
            return "No level data for level " + level;
        }
        if (!quiet)
        {
            LastLoadedLevel = level;
        }
        return string.Empty;
    }

    /// <summary>
    /// The three ascending star scores, or null.
    /// </summary>
    public static int[] Loaded_ScoreInfo(string level)
    {
        return Ints(Info(level), "Stars");
    }

    /// <summary>
    /// The boost (gizmo) ids the boost screen offers, or null.
    /// </summary>
    public static int[] Loaded_BoostInfo(string level)
    {
        return Ints(Info(level), "Boosts");
    }

    /// <summary>
    /// The colours pieces come in, or null for the default seven.
    /// </summary>
    public static List<BlockType> Loaded_Allowed(string level)
    {
        IDictionary info = Info(level);
        if (info == null || !info.Contains("Colors"))
        {
            return null;
        }
        List<BlockType> allowed = new List<BlockType>();
        foreach (string name in ((IDictionary)info["Colors"]).Keys)
        {
            BlockType type = (BlockType)Enum.Parse(typeof(BlockType), name);
            if (Grid.IsBasicColor(type))
            {
                allowed.Add(type);
            }
        }
        return allowed;
    }

    /// <summary>
    /// The win condition's class name, or null.
    /// </summary>
    public static string Loaded_WC_Type(string level)
    {
        IDictionary info = Info(level);
        return info == null ? null : info["WC"] as string;
    }

    /// <summary>
    /// Builds the level's win condition without a board, for the boost screen's tooltip and
    /// target; returns "" or the error text.
    /// </summary>
    public static string GenerateTempWC(out ICondition wc, string level)
    {
        string error = LoadLevelInfo(level, true);
        wc = error == string.Empty ? MakeWC(Levels[level], false) : null;
        if (error == string.Empty && wc == null)
        {
            return "Level " + level + " has no win condition";
        }
        return error;
    }

    /// <summary>
    /// The level's objective icon under parent, from its win condition's IconName.
    /// </summary>
    public static GameObject ButtonForQuest(Transform parent, string level)
    {
        ICondition wc;
        GenerateTempWC(out wc, level == "Last" ? LastLoadedLevel : level);
        return wc == null ? null : ButtonCatalog.Get(parent, wc.IconName);
    }

    /// <summary>
    /// The objective icon of the level being played; before one is loaded, the level's own.
    /// </summary>
    public static GameObject ButtonForChallenge(Transform parent, string level)
    {
        if (Spawner.GameConditions == null || Spawner.GameConditions.WC == null)
        {
            return ButtonForQuest(parent, level);
        }
        return ButtonCatalog.Get(parent, Spawner.GameConditions.WC.IconName);
    }

    /// <summary>
    /// Changes to the Game state, whose transition loads FileToLoad; a level that can't be read
    /// is refused with its error text.
    /// </summary>
    public static string StartLevelTransition(string level)
    {
        string error = LoadLevelInfo(level);
        if (error != string.Empty)
        {
            return error;
        }
        FileToLoad = level;
        // The game view may draw its star bar before the transition loads the level.
        Spawner.StarsScores = Loaded_ScoreInfo(level);
        IsTutorialLevel = TutorialKey(level) != null;
        // Gizmo_Selector opens its banner only in the Game state; from the map, a level started on
        // a boost screen has it come over the game view once the transition has loaded the level.
        bool fromBoosts = ScreenManager.TopScreen && ScreenManager.TopScreen.GetComponentInChildren<Gizmo_Selector>();
        ScreenManager.AddScreen("GameView");
        if (fromBoosts)
        {
            ScreenManager.AddScreen(level == "-1" ? "FreePlayStart" : "ObjectiveShow");
        }
        return string.Empty;
    }

    /// <summary>
    /// Sets up the level's game: the grid and its blockers and holes, the "BD" colour generator,
    /// the starting board, the conditions, the stars and the tutorial pieces. Returns "" or the
    /// error text, and then nothing is changed.
    /// </summary>
    public static string Load(string level)
    {
        string error = LoadLevelInfo(level);
        if (error != string.Empty)
        {
            return error;
        }
        IDictionary info = Levels[level];

        Spawner.LoadedLevel = int.Parse(level);
        Spawner.IsFreeMode = level == "-1";
        Spawner.StarsScores = Loaded_ScoreInfo(level);
        Grid.SetGridAttributes((int)info["W"], (int)info["H"]);

        if (Colors == null)
        {
            Colors = GeneratorEngine.AddGenerator<BlockDefinition>("BD");
        }
        Colors.Clear();
        foreach (DictionaryEntry e in (IDictionary)info["Colors"])
        {
            float weight = Convert.ToSingle(e.Value);
            Colors.Add(new BlockDefinition() { Type = ParseType(e.Key), Weight = weight });
        }

        foreach (List<object> b in Items(info, "Blockers"))
        {
            Grid.AddBlocker((int)b[0], (int)b[1], (int)b[2]);
        }
        foreach (List<object> h in Items(info, "Holes"))
        {
            AddBlackHole((int)h[0], (int)h[1]);
        }

        GameData game = new GameData();
        foreach (IDictionary b in Items(info, "Blocks"))
        {
            BlockSerialized bs = new BlockSerialized();
            bs.Deserialize(b);
            game.SavedBlocks.Add(bs);
        }
        Grid.CurrentGame = game;
        Grid.LoadFromData();

        ICondition wc = Spawner.IsFreeMode ? Spawner.currentCond : MakeWC(info, true);
        // Free play without a challenge (the slot's was met) counts as met: none is shown.
        Spawner.dcComplete = Spawner.IsFreeMode && wc == null;
        ICondition lc = null;
        if (info["LC"] as string == "SpawnCount")
        {
            lc = new Condition.SpawnCount(ConditionData(info));
        }
        else if (info["LC"] as string == "Timed")
        {
            lc = new Condition.Timed(ConditionData(info));
        }
        Spawner.GameConditions = new Conditions(wc, lc);
        Spawner.GameConditions.setTargetScore(Spawner.StarsScores[0]);
        Spawner.ObjectiveMatchFlags = BlockType.BaseNone;
        if (wc is Condition.Matches)
        {
            Spawner.ObjectiveMatchFlags = ((Condition.Matches)wc).BlockTypes;
        }

        AddTutorialPieces(level);
        if (BecauseChanges.Instance)
        {
            BecauseChanges.Instance.Reset();
        }
        return string.Empty;
    }

    /// <summary>
    /// The level's file; "Last" is the level tapped or loaded last. Null when it can't be read.
    /// </summary>
    static IDictionary Info(string level)
    {
        if (level == "Last")
        {
            level = LastLoadedLevel;
        }
        return LoadLevelInfo(level, true) == string.Empty ? Levels[level] : null;
    }

    /// <summary>
    /// The level's ConditionData, as Conditions.Serialize writes it.
    /// </summary>
    static IDictionary ConditionData(IDictionary info)
    {
        return info.Contains("ConditionData") ? (IDictionary)info["ConditionData"] : new Hashtable();
    }

    static int[] Ints(IDictionary info, string key)
    {
        if (info == null || !info.Contains(key))
        {
            return null;
        }
        return ((List<object>)info[key]).ConvertAll(o => (int)o).ToArray();
    }

    /// <summary>
    /// A list the level may leave out.
    /// </summary>
    static List<object> Items(IDictionary info, string key)
    {
        return info.Contains(key) ? (List<object>)info[key] : new List<object>();
    }

    /// <summary>
    /// A block type by name ("Red") or number.
    /// </summary>
    static BlockType ParseType(object name)
    {
        return (BlockType)Enum.Parse(typeof(BlockType), name.ToString());
    }

    /// <summary>
    /// The win condition named by "WC", from the level's ConditionData as Conditions.Serialize
    /// writes it. A Score level is won at its first star. Without the board (live false), a
    /// LightSwitch has no lights and Splats counts the level's splats.
    /// </summary>
    static ICondition MakeWC(IDictionary info, bool live)
    {
        IDictionary data = ConditionData(info);
        switch (info["WC"] as string)
        {
            case "Score":
                return new Condition.Score(Ints(info, "Stars")[0]);
            case "Matches":
                // Colour names are the AchievementKey keys that Matches counts by.
                Hashtable amounts = new Hashtable();
                BlockType colors = BlockType.BaseNone;
                foreach (DictionaryEntry e in (IDictionary)data["WC-Match"])
                {
                    amounts.Add(Enum.Parse(typeof(AchievementKey), (string)e.Key), e.Value);
                    colors |= ParseType(e.Key);
                }
                return new Condition.Matches(amounts, colors);
            case "LightSwitch":
                List<Block> lights = new List<Block>();
                if (live)
                {
                    foreach (IDictionary p in (List<object>)data["WC-Pos"])
                    {
                        lights.Add(LoadedBlock((int)p["x"], (int)p["y"]));
                    }
                }
                return new Condition.LightSwitch(lights, (int)data["WC-SC"]);
            case "Splats":
                if (live)
                {
                    return new Condition.Splats(data);
                }
                return new Condition.Splats(((List<object>)data["WC_GBData"]).Count);
            default:
                return null;
        }
    }

    /// <summary>
    /// A block of the starting board while it falls into place: LoadFromData drops each one from
    /// 6 rows above the top of the grid.
    /// </summary>
    static Block LoadedBlock(int x, int y)
    {
        int fallY = Grid.GRID_HEIGHT + y + 6;
        return Grid.DirtyBlocks.Find(b => b.Pos_X == x && (int)b.transform.position.y == fallY);
    }

    /// <summary>
    /// A stove that takes in every block landing on its cell, on a grid space piece.
    /// </summary>
    static void AddBlackHole(int x, int y)
    {
        GameObject space = OPManager.Pool[Animv2Base.AnimObjRef].Instantiate<GameObject>();
        space.transform.position = new Vector3(x, y, 0);
        space.GetComponent<Animv2Base>().SetState("gridspace", BlockType.BaseNone);
        Grid.AddGridPiece(space);

        GameObject hole = OPManager.Pool[Animv2Base.AnimObjRef].Instantiate<GameObject>();
        hole.transform.position = new Vector3(x, y, 0);
        hole.GetComponent<Animv2Base>().SetState("BlackHole", BlockType.Black);
        hole.AddComponent<BoxCollider>().isTrigger = true;
        hole.AddComponent<CollisionNotifier>().OnEvent = Grid.PassedBlackHole;
        Grid.BlackHoles[x, y] = hole;
    }

    /// <summary>
    /// The KnownTutorials key of the level's tutorial pieces (VisualStuff.TutorialRedirects), or
    /// null when it has none or they were shown before.
    /// </summary>
    static string TutorialKey(string level)
    {
        string key;
        if (!Levels[level].Contains("Tutorial"))
        {
            return null;
        }
        if (!VisualStuff.TutorialRedirects.TryGetValue(level, out key))
        {
            return null;
        }
        return TutorialScreen.CheckForTut(key) ? key : null;
    }

    /// <summary>
    /// Queues the level's tutorial pieces to come first, in file order, once per player.
    /// </summary>
    static void AddTutorialPieces(string level)
    {
        string key = TutorialKey(level);
        IsTutorialLevel = key != null;
        PositionTutorialChecker.Clear();
        if (key == null)
        {
            return;
        }
        Defines.KnownTutorials.Add(key);
        CloudAndPrefs.MarkForSave = true;

        List<object> pieces = (List<object>)Levels[level]["Tutorial"];
        // Each inserted piece goes first in the queue, so the last goes in first.
        for (int i = pieces.Count - 1; i >= 0; i--)
        {
            IDictionary p = (IDictionary)pieces[i];
            Decoration dec;
            switch ((string)p["Dec"])
            {
                case "FirstEverDec":
                    dec = new FirstEverDec();
                    break;
                case "SecondEverDec":
                    dec = new SecondEverDec();
                    break;
                default:
                    List<Vector3> targets = new List<Vector3>();
                    foreach (List<object> v in Items(p, "Pos"))
                    {
                        targets.Add(new Vector3((int)v[0], (int)v[1], (int)v[2]));
                    }
                    int show = p.Contains("TTID") ? (int)p["TTID"] : -1;
                    int next = p.Contains("Next") ? (int)p["Next"] : -1;
                    dec = new PositionTutorialChecker(targets, show, next, Vector2.zero);
                    break;
            }
            Block piece = Spawner.CreateBlock(BlockState.UserControlled, ParseType(p["Type"]), dec);
            Spawner.InsertIntoQueue(piece);
        }
    }
}
