using System.Collections;
using System.Collections.Generic;
using Gridv2;
using UnityEngine;

/// <summary>
/// The play session: each frame it drives the grid and the falling blocks, spawns the pieces the
/// player steers and slams, keeps the score and the pressure, feeds the conditions and the gizmos,
/// and checks for the end of the level after each move. It lives from start-up on (view
/// Scene/Spawner) and plays while the "Game" state is on; the level sets the statics below.
/// </summary>
public class Spawner : MonoBehaviour
{
    public static Spawner Instance;

    public static Conditions GameConditions = new Conditions(null, null);
    public static int Score;
    /// <summary>
    /// -1 is free play, 1000 and above a challenge.
    /// </summary>
    public static int LoadedLevel;
    public static bool IsFreeMode;
    public static int[] StarsScores = new int[0];
    public static bool IgnoreLoseCondition;
    /// <summary>
    /// Matches of these colours earn the SpecificMatches bonus.
    /// </summary>
    public static BlockType ObjectiveMatchFlags;
    public static GameState GameOverStage = GameState.Play;
    /// <summary>
    /// The end-of-level "jiggle party": leftover moves are being spent and the specials set off.
    /// </summary>
    public static bool IsJigglin;
    public static IDictionary EndGameStats;

    /// <summary>
    /// A piece has landed (or is due) and the next one enters once the board is ready.
    /// </summary>
    public static bool WantToSpawn;
    public static bool AllowQueueToShow = true;
    /// <summary>
    /// Set by the screen buttons; the grid starts (and resumes after a pause) only after a tap,
    /// unless IgnoreTTS lets it resume without one.
    /// </summary>
    public static bool PlayerTapped;
    public static bool IgnoreTTS;
    public static List<Block> Fallers = new List<Block>();

    public static List<string> ActiveGizmos = new List<string>();
    public static float RainbowChanceMult = 1;
    public static float MarshmallowChanceMult = 1;
    public static int currentSeed;
    public static ICondition currentCond;
    public static string PlayingForFriend = string.Empty;
    public static string PFFInboxID = string.Empty;
    public static bool dcComplete;
    public static List<GameObject> GoldenWattStuff = new List<GameObject>();
    public static int tutorialID;
    /// <summary>
    /// Objects the level puts up around the board; Clear removes them.
    /// </summary>
    public static List<GameObject> Enviroment = new List<GameObject>();
    public static GameObject spawnCountParticle;

    /// <summary>
    /// The rocks an Inky (ColorSucker) can take over.
    /// </summary>
    public static List<Block> InkyList = new List<Block>();
    /// <summary>
    /// 1 loops the sucking, 2 goes on to the roar and the infection, 0 stops it.
    /// </summary>
    public static int InkyType = 2;
    public static bool FreezeInky;
    public static int CSCount;
    /// <summary>
    /// Set when an Inky is gone; a new one comes after InkyRespawnTime while rocks are left.
    /// </summary>
    public static bool SetCSTimer;

    public static List<string> wattSounds = new List<string>();
    public static List<string> marshmallowSounds = new List<string>();
    public static List<string> jellySounds = new List<string>();
    public static List<string> slamSounds = new List<string>();
    public static List<string> jarSounds = new List<string>();

    /// <summary>
    /// The new piece waits this long at the top before it descends.
    /// </summary>
    const float SpawnHold = 0.5f;
    /// <summary>
    /// Seconds between an Inky's end and the next.
    /// </summary>
    const float InkyRespawnTime = 10f;
    /// <summary>
    /// Share of the gap that the shown score closes per second.
    /// </summary>
    const float ScoreCountRate = 4f;

    static GameObject _Prefab;
    static bool Started;
    static float SpawnWait;
    static float InkyWait;
    static int LastChanceCalls;

    public Block Current;
    /// <summary>
    /// The column the steered piece is heading for.
    /// </summary>
    public int newX;
    public List<GameObject> Spawned = new List<GameObject>();
    public bool DebugSpawn;
    public int cachedScore;
    /// <summary>
    /// Shown by LabelDisplay ("gc", "tb"); nothing in the game adds to them.
    /// </summary>
    public int GameCoins, Bonus;
    /// <summary>
    /// Rises by one a piece in free play; at PressureMax it is released and the game speeds up.
    /// </summary>
    public float currentPressure;
    public AnimationCurve JigglePartyRankCurve, JigglePartyPopulateCurve;
    public List<string> WattSounds, MarshmallowSounds, JellySounds, SlamSounds, JarSounds;

    List<Block> Queue = new List<Block>();

    /// <summary>
    /// The block every piece is made from (view Defaults/Block).
    /// </summary>
    public static GameObject Prefab
    {
        get
        {
            if (!_Prefab)
            {
                _Prefab = Resources.Load("Defaults/Block") as GameObject;
            }
            return _Prefab;
        }
    }

    public static bool GameOver
    {
        get
        {
            return GameOverStage != GameState.Play || IsJigglin;
        }
    }

    public static bool WaitingForTap
    {
        get
        {
            return !PlayerTapped;
        }
    }

    /// <summary>
    /// The queued piece, shown above the board while AllowQueueToShow.
    /// </summary>
    public Block NextCurrent
    {
        get
        {
            return Queue.Count > 0 ? Queue[0] : null;
        }
    }

    void Awake()
    {
        Instance = this;
        wattSounds = WattSounds;
        marshmallowSounds = MarshmallowSounds;
        jellySounds = JellySounds;
        slamSounds = SlamSounds;
        jarSounds = JarSounds;
    }

    void Update()
    {
        if (ScreenManager.currentState != "Game")
        {
            return;
        }
        Grid.Update();
        foreach (Block b in Fallers.ToArray())
        {
            b.UpdateFall();
        }
        cachedScore += Mathf.CeilToInt((Score - cachedScore) * Mathf.Min(1f, Time.deltaTime * ScoreCountRate));
        if (Grid.IsPaused)
        {
            if (GameOverStage == GameState.Play && (PlayerTapped || IgnoreTTS) && ScreenManager.TopScreenName == "GameView")
            {
                IgnoreTTS = false;
                Grid.Play();
            }
            return;
        }
        if (IsJigglin || GameOverStage == GameState.FillGrid)
        {
            RunEndOfLevel();
            return;
        }
        if (GameOver)
        {
            return;
        }
        if (!Started)
        {
            if (!Grid.RunningEvent && !Grid.IsDirty && Grid.DirtyBlocks.Count == 0)
            {
                StartLevel();
            }
            return;
        }
        Grid.CurrentVars.TimePlayed += Time.deltaTime;
        Gizmo.RunEvent(GizmoEvent.Update);
        if (Current)
        {
            Steer(Current);
        }
        if (WantToSpawn && Grid.ReadyToSpawn && (SpawnWait -= Time.deltaTime) <= 0)
        {
            AfterMove();
        }
        if (SetCSTimer)
        {
            SetCSTimer = false;
            InkyWait = InkyRespawnTime;
        }
        if (InkyWait > 0 && (InkyWait -= Time.deltaTime) <= 0 && InkyList.Count > 0)
        {
            new GameObject("ColorSucker").AddComponent<ColorSucker>().Init();
        }
    }

    /// <summary>
    /// Once the board has settled after the first tap: the gizmos start, an Inky comes where the
    /// level has rocks, and the first piece enters after the gizmos' start time.
    /// </summary>
    void StartLevel()
    {
        Started = true;
        Gizmo.RunEvent(GizmoEvent.GameInit);
        Gizmo.RunEvent(GizmoEvent.NewGizmo);
        if (InkyList.Count > 0)
        {
            new GameObject("ColorSucker").AddComponent<ColorSucker>().Init();
        }
        SpawnWait = Gizmo.MaxTimeInit;
        if (Queue.Count == 0)
        {
            InsertIntoQueue(CreateBlock(BlockState.UserControlled));
        }
        ActivateQueue();
        SpawnNew();
    }

    /// <summary>
    /// While a piece is in play the timer runs. The steered piece moves one column a frame toward
    /// newX while the column beside it is free at its height, and comes down at the game speed
    /// after its hold; its cell follows it, so it is found where it is.
    /// </summary>
    void Steer(Block piece)
    {
        ICondition timer = GameConditions.GetOfType<Condition.Timed>();
        if (timer != null)
        {
            timer.Update(ConditionType.ControlNewBlock, null);
        }
        if (piece.State == BlockState.UserControlled && Grid.AllowBlockMovement)
        {
            Vector3 pos = piece.transform.position;
            int col = Mathf.RoundToInt(pos.x);
            int next = col + (int)Mathf.Sign(newX - col);
            if (newX != col)
            {
                if (Grid.GetBlockBase(next, Mathf.FloorToInt(pos.y)) == null && Grid.GetBlockBase(next, Mathf.CeilToInt(pos.y)) == null)
                {
                    piece.transform.position = new Vector3(next, pos.y, pos.z);
                }
                else
                {
                    newX = col;
                }
            }
            if (piece.fallDelay > 0)
            {
                piece.fallDelay -= Time.deltaTime;
            }
            else
            {
                CollisionCheck(Grid.GameSpeed, piece.gameObject);
            }
        }
        if (Current == piece)
        {
            piece.Pos_X = Mathf.RoundToInt(piece.transform.position.x);
            piece.Pos_Y = Mathf.RoundToInt(piece.transform.position.y);
        }
    }

    /// <summary>
    /// After each move, before the next piece: the win first (with a timed loss both come true
    /// together), then the loss, which a full spawn column also brings.
    /// </summary>
    static void AfterMove()
    {
        if (!IsFreeMode && GameConditions.CheckForWin())
        {
            IsJigglin = true;
            // A loss played on from (LastChance) left its stats; the win's are filled after the party.
            EndGameStats = null;
            Grid.AddEvent(new Gridv2.GridEvents.SpendLeftOverLC());
        }
        else if (GameConditions.CheckForLoss() || Grid.GetBlockBase(Grid.SpawnX, Grid.GRID_HEIGHT - 1) != null)
        {
            GameOverStage = GameState.GameOver;
            Grid.Pause();
            FillStats(false);
            ScreenManager.AddScreen(IsFreeMode ? "LastChanceFP" : "LastChance", new Hashtable() { { "CallsThisLevel", LastChanceCalls++ }, { "IsTut", LevelParser.IsTutorialLevel } });
        }
        else
        {
            InternalSpawn();
        }
    }

    /// <summary>
    /// The won level's party: specials and multipliers go off until none are left, the board is
    /// filled (and stays so, unmatched), then the banner opens.
    /// </summary>
    static void RunEndOfLevel()
    {
        if (Grid.RunningEvent || (IsJigglin && (Grid.IsDirty || Grid.DirtyBlocks.Count > 0)))
        {
            return;
        }
        if (GameOverStage == GameState.FillGrid)
        {
            if (EndGameStats == null)
            {
                FillStats(true);
                ScreenManager.AddScreen("EndGameBanner", EndGameStats);
            }
        }
        else if (!Grid.JiggleRush())
        {
            IsJigglin = false;
            GameOverStage = GameState.FillGrid;
            Grid.FillGrid();
        }
    }

    /// <summary>
    /// The end screens' arguments; a won quest level saves its score.
    /// </summary>
    static void FillStats(bool won)
    {
        int high = Defines.GetHighScore(LoadedLevel);
        EndGameStats = new Hashtable()
        {
            { "Win", won },
            { "Level", LoadedLevel },
            { "PFF", PlayingForFriend },
            { "NS", Score > high },
            { "FS", high <= 0 },
            { "UnlockBoost", (won || IsFreeMode) && high <= 0 && VisualStuff.PowerUpUnlock.ContainsKey(LoadedLevel) },
        };
        if (won && !IsFreeMode)
        {
            Defines.SetLevelScore(LoadedLevel, Score);
        }
    }

    /// <summary>
    /// Asks for the next piece; it enters once the board is ready and the level goes on.
    /// </summary>
    public static void SpawnNew()
    {
        WantToSpawn = true;
    }

    /// <summary>
    /// Brings the queued piece in at the spawn column now and queues the next.
    /// </summary>
    public static void InternalSpawn()
    {
        Spawner s = Instance;
        WantToSpawn = false;
        if (s.Queue.Count == 0)
        {
            s.Queue.Add(CreateBlock(BlockState.UserControlled));
        }
        Block b = s.Queue[0];
        s.Queue.RemoveAt(0);
        b.gameObject.SetActive(true);
        b.transform.position = new Vector3(Grid.SpawnX, Grid.GRID_HEIGHT - 1, 0);
        b.fallDelay = SpawnHold;
        b.SetAnimationState("FallControl");
        s.newX = Grid.SpawnX;
        s.Current = b;
        if (s.Queue.Count == 0)
        {
            InsertIntoQueue(CreateBlock(BlockState.UserControlled));
        }
        s.ActivateQueue();
        GameConditions.Update(ConditionType.ControlNewBlock, null);
        Grid.LookForTrackingThisIter = true;
        if (IsFreeMode && ++s.currentPressure >= Grid.CurrentVars.PressureMax)
        {
            s.currentPressure = 0;
            Grid.CurrentVars.PressureReleased++;
        }
    }

    /// <summary>
    /// A block from the pool; BlockType.None draws the colour from the level's "BD" generator.
    /// special is passed on to AttachDecoration.
    /// </summary>
    public static Block CreateBlock(BlockState state, BlockType type = BlockType.None, Decoration decoration = null, bool special = true)
    {
        Block b = OPManager.Pool[Prefab].Instantiate<GameObject>().GetComponent<Block>();
        b.Reset();
        b.OverrideType(type == BlockType.None ? NextType() : type);
        b.CheckForSpecialState(true);
        b.SetAnimationState("Waiting");
        b.SetState(state);
        if (decoration != null)
        {
            b.AttachDecoration(decoration, special);
        }
        Instance.Spawned.Add(b.gameObject);
        return b;
    }

    /// <summary>
    /// The rainbow and marshmallow odds follow the gizmos' multipliers of their level weights.
    /// </summary>
    static BlockType NextType()
    {
        Generator<BlockDefinition> gen = GeneratorEngine.Get<BlockDefinition>("BD");
        Weigh(gen, BlockType.Rainbow, RainbowChanceMult);
        Weigh(gen, BlockType.Black, MarshmallowChanceMult);
        return gen.GetNextValue().Type;
    }

    static void Weigh(Generator<BlockDefinition> gen, BlockType type, float mult)
    {
        Fuel<BlockDefinition> f = gen.Get(new BlockDefinition() { Type = type });
        if (f != null)
        {
            gen.Set((BlockDefinition)f.Value, f.Value.Weight * mult);
        }
    }

    /// <summary>
    /// Puts the block first in the queue, shown in the queue's place; the rest wait hidden.
    /// </summary>
    public static void InsertIntoQueue(Block b)
    {
        if (Instance.NextCurrent)
        {
            Instance.NextCurrent.gameObject.SetActive(false);
        }
        Instance.Queue.Insert(0, b);
        b.transform.position = new Vector3(Grid.SpawnX, Grid.GRID_HEIGHT, 0);
        b.gameObject.SetActive(AllowQueueToShow);
    }

    /// <summary>
    /// Empties the queue; the shown piece is handed back for its exit, the others go at once.
    /// </summary>
    public static Block ClearQueue()
    {
        Block shown = Instance.NextCurrent;
        foreach (Block b in Instance.Queue)
        {
            if (b != shown)
            {
                b.DestroyImmediate();
            }
        }
        Instance.Queue.Clear();
        return shown;
    }

    /// <summary>
    /// Shows the queued piece, if the queue may show, and tells its decoration.
    /// </summary>
    public void ActivateQueue()
    {
        Block next = NextCurrent;
        if (!next)
        {
            return;
        }
        next.transform.position = new Vector3(Grid.SpawnX, Grid.GRID_HEIGHT, 0);
        next.gameObject.SetActive(AllowQueueToShow);
        if (AllowQueueToShow && next.Decoration != null)
        {
            next.Decoration.InvokeOnQueueActivate();
        }
    }

    /// <summary>
    /// Moves a falling block down by velocity (rows a second) for this frame and lands it on the
    /// block below or the floor: it takes its cell, bounces, and a landed piece asks for the next.
    /// </summary>
    public static void CollisionCheck(float velocity, GameObject go)
    {
        Block b = go.GetComponent<Block>();
        Vector3 p = go.transform.position;
        int x = Mathf.RoundToInt(p.x);
        int row = Mathf.Max(Mathf.FloorToInt(p.y), 0);
        while (row < Grid.GRID_HEIGHT - 1 && Grid.GetBlockBase(x, row) != null && Grid.GetBlockBase(x, row) != b)
        {
            row++;
        }
        while (row > 0 && Grid.GetBlockBase(x, row - 1) == null)
        {
            row--;
        }
        float y = p.y - velocity * Time.deltaTime * Grid.AnimationSpeed;
        if (y > row)
        {
            go.transform.position = new Vector3(p.x, y, p.z);
            return;
        }
        bool piece = Instance.Current == b;
        go.transform.position = new Vector3(x, row, 0);
        b.fallingVelocity = 0;
        Grid.AddBlock(b);
        Grid.CauseBounce(x, row);
        if (b.isSlammed)
        {
            b.isSlammed = false;
            AudioLibrary.CreateAudio(slamSounds[Random.Range(0, slamSounds.Count)]);
            TimedObject.Create(4, MuckBuddieParticles.GetParticle("WattImpact", b, go.transform.localPosition));
        }
        if (Instance.Current == b)
        {
            Instance.Current = null;
            SpawnNew();
        }
        else if (piece)
        {
            // A tutorial piece placed wrong was taken away by its checker: it comes again.
            PositionTutorialChecker.ReInsert();
        }
    }

    /// <summary>
    /// Adds the type's points times the worths (and the score gizmo's multiplier) at pos. info is
    /// not read; its callers pass null.
    /// </summary>
    public static void AddScore(ScoreType type, Vector3 pos, float delay, Color32 color, bool show = true, float[] worths = null, object info = null)
    {
        float worth = 1;
        if (worths != null)
        {
            foreach (float w in worths)
            {
                worth *= w;
            }
        }
        AddScore(ScoreLookup.GetScore(type), worth, pos, delay, color, show);
    }

    /// <summary>
    /// Adds amount times worth; show floats the points up from pos after delay.
    /// </summary>
    public static void AddScore(int amount, float worth, Vector2 pos, float delay, Color32 color, bool show)
    {
        int points = (int)(amount * worth * Grid.CurrentVars.ScoreMult);
        Score += points;
        if (show)
        {
            DynamicScore.Add(points.ToString("N0"), 1f, pos, delay, color);
        }
    }

    public static void RemovePressure(float amount)
    {
        Instance.currentPressure = Mathf.Max(0, Instance.currentPressure - amount);
    }

    public void IncrementMatchCount()
    {
        Grid.CurrentGame.MatchMatches++;
    }

    /// <summary>
    /// The first star's score is reached (always, without stars).
    /// </summary>
    public static bool MinimumScoreSet()
    {
        return StarsScores == null || StarsScores.Length == 0 || Score >= StarsScores[0];
    }

    /// <summary>
    /// Ends the session: the pieces, the queue, the Inky and the level's objects go, and the
    /// score, pressure, flags and gizmo effects start over; all also resets the grid. The level,
    /// its conditions and the challenge picks stay, as their callers set them around this.
    /// </summary>
    public static void Clear(bool all)
    {
        if (all)
        {
            Grid.ResetGrid();
        }
        if (Instance)
        {
            foreach (GameObject g in Instance.Spawned)
            {
                Block b = g ? g.GetComponent<Block>() : null;
                if (b && !b.Disposed)
                {
                    b.DestroyImmediate();
                }
            }
            Instance.Spawned.Clear();
            Instance.Queue.Clear();
            Instance.Current = null;
            Instance.cachedScore = Instance.GameCoins = Instance.Bonus = 0;
            Instance.currentPressure = 0;
        }
        foreach (GameObject g in Enviroment)
        {
            Destroy(g);
        }
        Enviroment.Clear();
        Destroy(spawnCountParticle);
        if (ColorSucker.CurrentSucker)
        {
            Destroy(ColorSucker.CurrentSucker.gameObject);
        }
        Fallers.Clear();
        InkyList.Clear();
        ActiveGizmos.Clear();
        Score = CSCount = LastChanceCalls = 0;
        InkyType = 2;
        RainbowChanceMult = MarshmallowChanceMult = 1;
        SpawnWait = InkyWait = 0;
        GameOverStage = GameState.Play;
        EndGameStats = null;
        Started = WantToSpawn = IsJigglin = PlayerTapped = IgnoreTTS = IgnoreLoseCondition = false;
        FreezeInky = SetCSTimer = dcComplete = false;
        AllowQueueToShow = InputPlane.AllowSwipe = InputPlane.allowSlams = true;
    }
}
