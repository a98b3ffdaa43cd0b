/*
 * Keeps the play field as a static grid of blocks and drives everything that happens to it between
 * player moves. Resting blocks live in a cell lookup array, falling blocks in DirtyBlocks, and
 * each changed column's lowest row in DirtyColumns; RegisterBlock puts a landed block into the
 * lookup, while DestoryBlock and ReleaseBlock clear cells and mark columns. Each frame Update
 * first runs timed events that are due from a start-time-sorted list; otherwise it runs one queued
 * grid event and schedules that event's timeline, then calls CheckForClean. Clean drops blocks
 * above dirty columns, and only once nothing is falling does it scan for matches, queue match
 * events and award clear or combo effects. SetGridAttributes must run before blocks are used,
 * since the lookup arrays start with zero size.
 */
using EnumExtensions;
using MiniJSON;
using Gridv2.GridEvents;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Gridv2
{
    /// <summary>
    /// The Grid class holds the crux of the grid logic.  The basic ideal is that you need to message blocks rather then touch them.  This one of a very very few places where you can touch them.
    /// 
    /// 
    /// 
    /// Spawner is a helper for some of the blocks now, the Spawner is controller class that handles input and can update blocks.  It was step in the process of greater encapsulation.
    /// </summary>
    public class Grid
    {
        public const int PRESSURE_MAX = 15;


        /// <summary>
        /// Background objects added through AddGridPiece; ResetGrid returns each to its pool, or
        /// destroys it when no pool holds it, and then empties the list.
        /// </summary>
        public static List<GameObject> GridPieces = new List<GameObject>();


        /// <summary>
        /// Integer cell coordinate. Because the typed Equals below is an overload and the struct
        /// does not implement IEquatable, List.Contains on GridPoints (as in BlockGlowHelper) still
        /// compares x and y, but through the default struct equality.
        /// </summary>
        public struct GridPoint
        {
            public GridPoint(int x, int y) { this.x = x; this.y = y; }
            // This is method is straight from ms to avoid boxing
            // Sadly c# 4.0 wont let us override this :/ - in c# 4.5 you can
            public bool Equals(GridPoint obj) { return x == obj.x && y == obj.y; }

            public override string ToString()
            {
                // The doubled braces are escaped literal braces, so the cell (2,3) prints as
                // "GridPoint {2,3}".
                return string.Format("GridPoint {{{0},{1}}}", x, y);
            }
            public int x;
            public int y;

        }
        /// <summary>
        /// Read by AllowBlockMovement, ReadyToSpawn and AnimationSpeed; Pause and
        /// PauseWithoutCountDown set it, Play clears it.
        /// </summary>
        public static bool IsPaused = false;
        /// <summary>
        /// Parent for grid backing pieces, created on first use by AddGridPiece.
        /// </summary>
        static GameObject GridParent;
        /// <summary>
        /// True only when the board is fully settled: no pending clean, no queued or timed events,
        /// events not held by PauseEventsTillClear, not paused, and no block still falling.
        /// GridSpeed turns this into 1 or 0.
        /// </summary>
        public static bool AllowBlockMovement { get { return !IsDirty && !RunningEvent && !EventsPaused && !IsPaused && DirtyBlocks.Count == 0; } }

        /// <summary>
        /// Looser than AllowBlockMovement: it ignores EventsPaused and falling blocks in
        /// DirtyBlocks, so spawning can be allowed while movement is not.
        /// </summary>
        public static bool ReadyToSpawn
        {
            get
            {
                return !IsDirty && !RunningEvent && !IsPaused;
            }
        }


        public static void Pause()
        {
            IsPaused = true;
        }
        /// <summary>
        /// Same as Pause but also sets Spawner.IgnoreTTS; Play clears only IsPaused and leaves
        /// IgnoreTTS as it is.
        /// </summary>
        public static void PauseWithoutCountDown()
        {
            IsPaused = true;
            Spawner.IgnoreTTS = true;
        }

        public static void Play()
        {
            IsPaused = false;
        }

        /// <summary>
        /// Flood fill that counts the blocks connected orthogonally to (x,y) whose type passes the
        /// Has test for the given type. The caller supplies Explored, sized to the grid, and may
        /// reuse it across calls to skip cells already counted. Off-grid cells come back null from
        /// GetBlock before Explored is indexed. Example: three Red blocks in a row, starting at the
        /// middle one, gives 1 + 1 (left) + 1 (right) = 3.
        /// </summary>
        public static int RecursiveLookCountOnly(int x, int y, BlockType type, ref bool[,] Explored)
        {
            Block b = Grid.GetBlock(x, y, BlockReturn.GameBlock);

            if (b == null)
            {
                return 0;
            }
            if (Explored[x, y])
            {
                return 0;
            }
            // The cell is marked before the Black and type checks, so a neighbour of another type
            // or a Black block is also recorded as explored and is skipped by any later search
            // that reuses the same array.
            Explored[x, y] = true;
            if (b.Type == BlockType.Black)
            {
                return 0;
            }
            if (!b.Type.Has(type))
            {
                return 0;
            }

            int count = 1;
            count += RecursiveLookCountOnly(x - 1, y, type, ref Explored);
            count += RecursiveLookCountOnly(x + 1, y, type, ref Explored);
            count += RecursiveLookCountOnly(x, y + 1, type, ref Explored);
            count += RecursiveLookCountOnly(x, y - 1, type, ref Explored);
            return (count);
        }

        /// <summary>
        /// Builds a GridBlocker from the Spawner.Prefab pool, placed at rest at (x,y) with an
        /// environment sprite chosen by Variation, and registers it into the lookup. GetBlock hides
        /// it unless the GridBlocker filter bit is set, and DestoryBlock ignores it.
        /// </summary>
        public static Block AddBlocker(int x, int y, int Variation)
        {
            GameObject SBO = OPManager.Pool[Spawner.Prefab].Instantiate<GameObject>();


            Block SB = SBO.GetComponent<Block>();
            SB.Reset();
            SB.SpriteVariationID = Variation;
            SB.SetState(BlockState.AtRest);
            SB.Type = BlockType.GridBlocker;
            SB.BaseColor = Color.black;
            // The position has to be set before AddBlock, since RegisterBlock derives Pos_X and
            // Pos_Y by truncating transform.position.
            SB.transform.position = new Vector3(x, y, 0);
            SB.anim.SetState("Env", BlockType.Black, 1, 1, true, false);

            // Variation 100 selects the "Env-Null" frame; any other value is appended to the frame
            // name, so Variation 2 gives "Env-blocker2".
            if (Variation == 100)
            {
                SB.anim.SetFramOnChild("Env-Null");
            }
            else
            {
                SB.anim.SetFramOnChild("Env-blocker" + Variation);
            }
            AddBlock(SB);
            return SB;
        }

        public static void LogRowInfo()
        {
        }
        /// <summary>
        /// Adds the piece to GridPieces and parents it under the "GridBacking" object. Unity's bool
        /// conversion treats a destroyed GameObject as false, so the parent is created again if the
        /// previous one was destroyed.
        /// </summary>
        public static void AddGridPiece(GameObject peice)
        {
            GridPieces.Add(peice);
            if (!GridParent)
            {
                GridParent = new GameObject("GridBacking");
            }
            peice.transform.parent = GridParent.transform;
        }

        //Please use add Block when adding new block during game play as grid loading will use RegisterBlock instead
        public static void AddBlock(Block b)
        {
            // Forwards with SetToRest true, so the block is placed into the lookup at its current
            // transform position and set at rest.
            RegisterBlock(b);
        }

        //Stub
        public static void RegisterParticleSystem(SubscribeForPP pp)
        {

        }

        //Stub
        public static void DeregisterParticleSystem(SubscribeForPP pp)
        {
        }



        /// <summary>
        /// Setting null resets to a fresh GameData and clears GameSet; any other value stores the
        /// result of GameData.Copy and sets GameSet. The getter returns the same object that
        /// LoadFromData and SaveToGridData change through _GameData.
        /// </summary>
        public static GameData CurrentGame
        {
            get
            {
                return _GameData;
            }
            set
            {
                if (value == null)
                {
                    GameSet = false;
                    _GameData = new GameData();
                    return;
                }
                GameSet = true;
                _GameData = GameData.Copy(value);
            }
        }
        public static bool GameSet = false;
        static GameData _GameData = new GameData();
        /// <summary>
        /// True while the board has been seen empty. Clean pays the clear bonus only when this goes
        /// from false to true.
        /// </summary>
        public static bool AllClear = false;
        /// <summary>
        /// Static initializers run in text order, so this runs while GRID_WIDTH and GRID_HEIGHT
        /// still hold 0 and the array starts empty; SetGridAttributes replaces it with one sized to
        /// the grid.
        /// </summary>
        public static GameObject[,] BlackHoles = new GameObject[GRID_WIDTH, GRID_HEIGHT];
        /// <summary>
        /// Starts as an empty lambda so SetGridAttributes can invoke it without a null check.
        /// </summary>
        public static System.Action OnGridSizeChange = () => { };

        /// <summary>
        /// Loads the grid with the data in GameData
        /// </summary>
        public static void LoadFromData()
        {
            // Challenge games discard any saved blocks; only the free-mode generation below can
            // still add any.
            if (CurrentGame.isChallenge)
            {
                _GameData.SavedBlocks.Clear();
            }
            Console.Log(GameSet + ":" + Spawner.IsFreeMode);
            // Free mode fills row 0 completely. Rows 1 to 4 are filled only in the columns chosen
            // by GetRandomRows.
            if (Spawner.IsFreeMode)
            {
                // Each placed block consumes the next value from the "BD" generator, so blocks
                // come out in row order and then column order.
                var gen = GeneratorEngine.Get<BlockDefinition>("BD");

                // Row 0 gets a block in every column.
                for (int i = 0; i < GRID_WIDTH; i++)
                {
                    BlockDefinition BD = gen.GetNextValue();
                    _GameData.SavedBlocks.Add(new BlockSerialized()
                    {
                        Type = (int)BD.Type,
                        X = i,
                        Y = 0
                    }
                    );
                }
                // Unity's integer Random.Range excludes its max unless min equals max, so with a
                // width of 6 or more row 1 gets 3 or 4 blocks.
                var rows = GetRandomRows(3, 5);

                for (int i = 0; i < GRID_WIDTH; i++)
                {
                    if (!rows[i])
                        continue;
                    BlockDefinition BD = gen.GetNextValue();
                    _GameData.SavedBlocks.Add(new BlockSerialized()
                    {
                        Type = (int)BD.Type,
                        X = i,
                        Y = 1
                    });
                }
                // Row 2 gets 1 or 2 blocks, in columns chosen apart from the rows below, so a
                // block may sit above an empty cell. All of them are spawned falling and drop into
                // place.
                rows = GetRandomRows(1, 3);
                for (int i = 0; i < GRID_WIDTH; i++)
                {
                    if (!rows[i])
                        continue;
                    BlockDefinition BD = gen.GetNextValue();
                    _GameData.SavedBlocks.Add(new BlockSerialized()
                    {
                        Type = (int)BD.Type,
                        X = i,
                        Y = 2
                    });
                }
                // With min equal to max the count is fixed, so row 3 gets exactly 4 blocks on a
                // grid at least 5 wide.
                rows = GetRandomRows(4, 4);
                for (int i = 0; i < GRID_WIDTH; i++)
                {
                    if (rows[i])
                    {
                        BlockDefinition BD = gen.GetNextValue();
                        _GameData.SavedBlocks.Add(new BlockSerialized()
                        {
                            Type = (int)BD.Type,
                            X = i,
                            Y = 3
                        });
                    }
                }
                // Row 4 gets exactly 3 blocks.
                rows = GetRandomRows(3, 3);
                for (int i = 0; i < GRID_WIDTH; i++)
                {
                    if (rows[i])
                    {
                        BlockDefinition BD = gen.GetNextValue();
                        _GameData.SavedBlocks.Add(new BlockSerialized()
                        {
                            Type = (int)BD.Type,
                            X = i,
                            Y = 4
                        });
                    }
                }
            }

            // Passive effects are loaded into CurrentVars before any block is spawned.
            Achievements.LoadPassives(ref CurrentVars);
            // Flashing is used when the game already has player history or is a Random game, and
            // never in a challenge.
            var flashBlocks = (_GameData.PlayerInfo.Count != 0 || _GameData.Type == GameType.Random) && !CurrentGame.isChallenge;



            if (flashBlocks)
            {
                // Every saved block's coordinates must lie inside the grid, since they index this
                // array directly. Each cell left free then gets a Type None block with decoration
                // 5, so every cell of the board ends up filled.
                var occupied = new bool[GRID_WIDTH, GRID_HEIGHT];
                foreach (BlockSerialized BS in _GameData.SavedBlocks)
                {
                    occupied[BS.X, BS.Y] = true;
                }
                for (int x = 0; x < GRID_WIDTH; x++)
                {
                    for (int y = 0; y < GRID_HEIGHT; y++)
                    {
                        if (!occupied[x, y])
                        {
                            _GameData.SavedBlocks.Add(new BlockSerialized() { X = x, Y = y, DecorationId = 5, Type = (int)BlockType.None });
                        }
                    }
                }
            }
            foreach (BlockSerialized BS in _GameData.SavedBlocks)
            {
                // Solid and Quest entries become Type None blocks when flashing; otherwise they
                // are skipped and never spawned.
                if (BS.Type == (int)BlockType.Solid || BS.Type == (int)BlockType.Quest)
                {
                    if (flashBlocks)
                    {
                        BS.Type = (int)BlockType.None;
                    }
                    else
                    {
                        continue;
                    }
                }
                // Each block is spawned above the board at GRID_HEIGHT + Y + 6 so the stack keeps
                // its order while falling. With GRID_HEIGHT 9, Y 0 starts at 15 and Y 4 at 19.
                // Registering with SetToRest false puts the block on DirtyBlocks instead of into
                // the lookup; it enters the lookup when it lands.
                Block SB = OPManager.Pool[Spawner.Prefab].Instantiate<GameObject>().GetComponent<Block>();
                Spawner.Instance.Spawned.Add(SB.gameObject);
                SB.LoadFromSerialized(BS);
                SB.SetDecorationId(BS.DecorationId);
                SB.CheckForSpecialState(true);
                SB.SetAnimationState("Waiting");
                SB.transform.position = new Vector3(BS.X, GRID_HEIGHT + BS.Y + 6, 0);
                SB.SetState(BlockState.Falling);
                RegisterBlock(SB, false);
            }
            // Cleared so that a second load does not spawn the same blocks again.
            _GameData.SavedBlocks.Clear();
        }

        //THis function findes X as the number of rows to make and fill with random blocks and randomly makes them occur anywhere within rows 1 to rows - MaxEmptySlots
        public static bool[] GetRandomRows(int min, int max)
        {
            // Both bounds are clamped to GRID_WIDTH - 1, so at least one slot stays false. The
            // count is drawn with Unity's integer Random.Range, whose max is exclusive unless it
            // equals min.
            max = Mathf.Clamp(max, 0, GRID_WIDTH - 1);
            min = Mathf.Clamp(min, 0, GRID_WIDTH - 1);
            int nums = UnityEngine.Random.Range(min, max);
            
            bool[] load = new bool[GRID_WIDTH];
            // The first nums slots are set true, and the loop below scatters them. Example: width
            // 6 and nums 2 start as TTFFFF.
            for (int i = 0; i < nums; i++)
            {
                load[i] = true;
            }
            //this is to seed it with a couple of empty. doing it after filling out with true is a hack since its null based.
            
            for (int i = GRID_WIDTH - 1; i >= 1; i--)
            {
                // Slot i is swapped with a random index from 0 to i - 1, never with itself. Swaps
                // only permute the array, so the number of true slots stays nums.
                int rand = UnityEngine.Random.Range(0, i);
                bool temp = load[i];
                load[i] = load[rand];
                load[rand] =temp;

            }
            return load;
        }




        /// <summary>
        /// Plays BirthStop2 on the block at (x,y) and BirthStop1 on the block directly below it.
        /// Cells that are empty, off-grid or disposed are skipped.
        /// </summary>
        internal static void CauseBounce(int x, int y)
        {
            Block b = GetBlock(x, y, BlockReturn.GameBlock);

            if (b && !b.Disposed)
            {
                b.anim.Override("BirthStop2", false);
            }
            b = GetBlock(x, y - 1, BlockReturn.GameBlock);
            if (b && !b.Disposed)
            {
                b.anim.Override("BirthStop1", false);
            }
        }


        /// <summary>
        /// Collects every visible block whose type passes the same test as IsBasicColor and returns
        /// one picked uniformly. The board must hold at least one such block: with none,
        /// Random.Range(0, 0) gives 0 and indexing the empty list throws.
        /// </summary>
        public static Block getRandomColoredBlock()
        {
            List<Block> choices = new List<Block>();
            for (int x = 0; x < GRID_WIDTH; x++)
            {
                for (int y = 0; y < GRID_HEIGHT; y++)
                {
                    Block b = GetBlock(x, y, BlockReturn.GameBlock);
                    if (b != null )
                    {
                        if (BlockType.Rainbow.Has(b.Type) && b.Type != BlockType.Rainbow)
                        {
                            choices.Add(b); ;
                        }
                    }
                      
                }
            }

            return choices[UnityEngine.Random.Range(0, choices.Count)];

        }
        /// <summary>
        /// Appends a PlayerInfo record with the current score, gizmos, match count and seconds
        /// played, then stores the game type and rebuilds SavedBlocks from the board. Collect games
        /// keep an empty block list.
        /// </summary>
        public static void SaveToGridData(GameType type)
        {
            _GameData.PlayerInfo.Add(new PlayerInfo() { score = Spawner.Score, GizmoIds = Gizmo.GetCurrentlySelectedIds(), MatchCount = _GameData.MatchMatches, SecondsPlayed= (int)CurrentVars.TimePlayed });
            CurrentGame.Type = type;
            _GameData.SavedBlocks.Clear();
           
            if (type == GameType.Collect)
            {
                return;
            }
            {
                for (int x=0; x < GRID_WIDTH; x++)
                {
                    for (int y = 0;  y < GRID_HEIGHT; y++)
                    {
                       // For each cell, a free cell with no bonus is skipped. A free cell with a
                       // bonus saves the bonus type with decoration mult + 4. An occupied cell
                       // with a bonus raises that item's mult, capped at 3, before saving it. An
                       // occupied cell without a bonus saves the block's own type with decoration
                       // 5.
                       GridBonusItem ex = GridBonus.Get( x, y );
                        

                        Block b = GetBlock( x, y, BlockReturn.GameBlock );

                        BlockSerialized newBS;
                        if (b == null)
                        {
                            if (ex == null)
                            {
                                continue;
                            }
                            newBS = new BlockSerialized() { X = x, Y = y, Type = (int)ex.Type, DecorationId = ex.mult + 4 };
                           
                        }
                        else if (ex != null)
                        {
                            // Example: mult 2 becomes 3, giving decoration 7; mult 3 stays at 3,
                            // so decorations from occupied bonus cells are never above 7.
                            ex.mult++;
                            if ( ex.mult > 3)
                            {
                                ex.mult = 3;
                            }
                                newBS = new BlockSerialized() { X = x, Y = y, Type = (int)ex.Type, DecorationId = ex.mult + 4 };
                        }
                        else
                        {
                            newBS = new BlockSerialized() { X = x, Y = y, Type = (int)b.Type, DecorationId = 5 };
                        }

                        _GameData.SavedBlocks.Add( newBS );
                    }
                }
            }

        }

        /// <summary>
        /// Debug listing of the queued grid events in run order, highest priority first, each as
        /// its type name, a tab and "P: " with the priority.
        /// </summary>
        public static List<string> GetEventData()
        {
            var re = new List<string>();

            foreach (var x in Events)
            {
                re.Add(x.GetType().ToString() + "\t"+"P: "+ x.Priority);
            }
            return re;
        }
        /// <summary>
        /// Time elapsed on the current timed-event timeline. Update advances it and resets it to 0
        /// when the list empties.
        /// </summary>
        public static float CurrentEventTime
        {
            get
            {
                return CurrentEventRunTime;
            }
        }

        /// <summary>
        /// Returns a new list holding the queued timed events in start-time order; changing the
        /// returned list does not change the queue.
        /// </summary>
        public static List<TimedEvent> GetObjData()
        {
            var re = new List<TimedEvent>();

            foreach (var obj in TimedEventList)
            {
                re.Add( obj );
            }
            return re;
        }


       /// <summary>
       /// Previews where the held block would match. A seed is an empty cell with a block directly
       /// below it, so empty cells in row 0 never qualify. From each seed a match of type t is
       /// grown, and the largest group that would reach MINIMUM_COMBO once the dropped block is
       /// counted is lit. Blocks that were already glowing stay lit only if they are in that group.
       /// </summary>
       public static void BlockGlowHelper(BlockType t)
        {
            var MatchedSeads = new List<GridPoint>();
            var blocksToNotify = new List<GridPoint>();
            for (int x = 0; x < GRID_WIDTH; x++)
            {
                for (int y = 0; y < GRID_HEIGHT; y++)
                {
                    // BlockReturn.All is used here so that blockers, destroyed blocks and
                    // zero-life blocks still count as occupying a cell and as support for a seed.
                    Block b = GetBlock(x, y, BlockReturn.All);
                    if (b == null)
                    {
                        if (GetBlock(x, y-1, BlockReturn.All) != null)
                        {
                            MatchedSeads.Add(new GridPoint(x, y));
                        }
                        continue;
                    }
                    b = GetBlock(x, y, BlockReturn.GameBlock);
                    if (b == null)
                    {
                        continue;
                    }
                    if (b.IsGlowing)
                    {
                        blocksToNotify.Add( new GridPoint( x, y ) );
                    }
                }
            }

            var useBlocks = new List<Block>();
            var bestBlocks = new List<Block>();
            var outputpoints = new List<GridPoint>();

            // ExploredThisIter is shared with the clean scan, so it is cleared before each seed;
            // otherwise a cell explored from one seed would be hidden from the next.
            for (int i = 0; i<MatchedSeads.Count; i++)
            {
                for (int x = 0; x < GRID_WIDTH; x++)
                {
                    for (int y = 0; y < GRID_HEIGHT; y++)
                    {
                        ExploredThisIter[x, y] = false;
                    }
                }
                 FindMatch(ref useBlocks, MatchedSeads[i].x, MatchedSeads[i].y, t, false);

                // The + 1 counts the block that would land in the seed cell. With MINIMUM_COMBO 3,
                // two connected neighbours qualify. The strict > means ties go to the seed found
                // first in the column-by-column scan.
                if ((useBlocks.Count +1) >= MINIMUM_COMBO)
                {
                    if (useBlocks.Count > bestBlocks.Count)
                    {
                        bestBlocks = new List<Block>(useBlocks);
                    }
                }
                useBlocks.Clear();
            }

            for (int i = 0; i < bestBlocks.Count; i++)
            {
                
                outputpoints.Add(new GridPoint(bestBlocks[i].Pos_X, bestBlocks[i].Pos_Y));
            }

            for (int i = 0; i < outputpoints.Count; i++)
            {
                GetBlock( outputpoints[i] ).SetGlowState(true);
            }
            for (int i = 0; i < blocksToNotify.Count; i++)
            {
                // A block that glowed before is switched off unless it is in the chosen group.
                GetBlock(blocksToNotify[i]).SetGlowState(outputpoints.Contains(blocksToNotify[i]));
            }


      }

       /// <summary>
       /// Serializes spawner state, every block present under the All filter (including blockers,
       /// destroyed and zero-life blocks) and the game conditions into a JSON string. Each block's
       /// multiplier is stored truncated to an int.
       /// </summary>
       public static string SerializeState()
        {
            GridSer data = new GridSer();
            data.Score = Spawner.Score;
            data.Level = Spawner.LoadedLevel;
            data.PlayingForFriend = Spawner.PlayingForFriend;
            data.PFFID = Spawner.PFFInboxID;
            data.GameState = (int)Spawner.GameOverStage;

            for (int x = 0; x < GRID_WIDTH; x++)
            {
                for (int y = 0; y < GRID_HEIGHT; y++)
                {
                    Block b = GetBlockBase(x, y);
                    if (b != null)
                    {
                        BlockSerialized bs = new BlockSerialized();
                        bs.Type = (int)b.Type;
                        bs.DecorationId = b.GetDecorationId();
                        bs.X = b.Pos_X;
                        bs.Y = b.Pos_Y;
                        bs.Mult = (int)b.Multiplier;
                        bs.Lives = b.Lives;
                        data.Blocks.Add(bs);
                    }
                }
            }

            data.ConditionData =Spawner.GameConditions.Serialize();
            return Json.Serialize(data);
        }



        /// <summary>
        /// Returns the orthogonal neighbours of (x,y) that are Black, have no decoration and still
        /// have lives. Off-grid neighbours come back null from GetBlock and are skipped.
        /// </summary>
        public static List<Block> FindRocks(int x, int y)
        {
            var re = new List<Block>();

            Vector2[] Points = new Vector2[4];

            Points[0] = new Vector2(x - 1, y);
            Points[1] = new Vector2(x + 1, y);
            Points[2] = new Vector2(x, y - 1);
            Points[3] = new Vector2(x , y + 1);

          
            foreach (Vector2 v in Points)
            {

                Block b = GetBlock((int)v.x, (int)v.y, BlockReturn.GameBlock);

                if (b == null)
                {
                    continue;
                }
                if (b.Type == BlockType.Black && b.Decoration==null && b.Lives>0 )
                {
                    if (re.Contains(b))
                    {
                        continue;
                    }
                    re.Add(b);
                }
            }

            return re;
        }



        /// <summary>
        /// Collision callback; args must be a Collider, or the cast throws. A player-held block is
        /// dropped from control and a new one is spawned first; a falling or player-held block is
        /// then registered at rest at its current position.
        /// </summary>
        public static void PassedBlackHole(object args)
        {
            Collider other = (Collider)args;
            Block b = other.gameObject.GetComponent<Block>();
           
            if (!b)
            {
                return;
            }
            if (b.State == BlockState.UserControlled)
            {
                Spawner.Instance.Current = null;
                Spawner.SpawnNew();
            }
            if (b.State == BlockState.Falling || b.State == BlockState.UserControlled)
            {
                RegisterBlock(b);
            }
           
        }
        /// <summary>
        /// Default size; SetGridAttributes replaces both values and stores GRID_HEIGHT as the
        /// requested height + 1.
        /// </summary>
        public static int GRID_WIDTH = 6;
        //We always have a +1 slot at the bottom due to attaching shit to ti.
        public static int GRID_HEIGHT = 9;

        /// <summary>
        /// Smallest group that RunSimpleMatch turns into a match event and that BlockGlowHelper
        /// will light.
        /// </summary>
        public static int MINIMUM_COMBO = 3;
        /// <summary>
        /// Number of matches scored through UpdateCombo since the board last settled; Clean reads
        /// it for the cascade effect and then resets it.
        /// </summary>
        static int Combo_Count = 0;
        /// <summary>
        /// Raised by RunSPComboCount; any value of 1 or more makes Clean show the special combo
        /// effect instead of the cascade effect.
        /// </summary>
        static int SP_Combo_Count = 0;
        /// <summary>
        /// The last score UpdateCombo returned, added to the next one from the third match on.
        /// </summary>
        static int Combo_Bonus = 0;
        public static GridInstanceVars CurrentVars = new GridInstanceVars();
        /// <summary>
        /// Maps the seven basic colours to indices 0 to 6 in CurrentVars.BlockCounter and
        /// AchieveMult. Every type that IsBasicColor accepts needs an entry here, because both
        /// DestoryBlock and RunSimpleMatch index this map directly after that test.
        /// </summary>
        public static Dictionary<BlockType, int> BTA = new Dictionary<BlockType, int>()
        {
            { BlockType.Blue, 0 },
            { BlockType.Red, 1 },
            { BlockType.Yellow, 2 },
            { BlockType.Green, 3 },
            { BlockType.Cyan, 4 },
            { BlockType.Orange, 5 },
            { BlockType.Pink, 6 },
        };


        /// <summary>
        /// Queues a FillGrid event, which runs in priority order through Update.
        /// </summary>
        public static void FillGrid()
        {
            AddEvent(new GridEvents.FillGrid());
        }

        static System.Action<object[]> fe;
        static System.Action<object[]> ff;
        /// <summary>
        /// Destroys one random rock. At least one rock must be on the board, since indexing an
        /// empty list throws.
        /// </summary>
        public static void DestroyBlob()
        {
            List<Block> normals = new List<Block>();

            for (int x = 0; x < GRID_WIDTH; x++)
            {
                for (int y = 0; y < GRID_HEIGHT; y++)
                {
                    Block b = GetBlock(x, y, BlockReturn.GameBlock);
                    if (b != null)
                    {
                       if (b.IsRock)
                            normals.Add(b);
                    }
                }
            }

            Block r = normals[UnityEngine.Random.Range(0, normals.Count)];

            // Lives are drained first so that DestoryBlock takes its full-removal path; a rock
            // that still had lives would only spend one and stay.
            r.DecrementLife(r.Lives);
            DestoryBlock(r);
        }

        /// <summary>
        /// Each bit lets one more kind of block through GetBlock: destroyed blocks, grid blockers,
        /// or blocks with zero lives (the LivesGreaterThan0 bit). GetBlock never tests GameBlock,
        /// so that value admits none of these kinds.
        /// </summary>
        [Flags]
        public enum BlockReturn
        {
            LivesGreaterThan0 = 1 << 0,
            GridBlocker = 1 << 1,
            Destoryed = 1 << 2,
            GameBlock = 1 << 3,
            All = (1 << 0) | (1 << 1) | (1 << 2) | (1 << 3),
        }

        /// <summary>
        /// This is the primary interface for grabbing blocks too you sir
        /// </summary>
        public static Block GetBlock(GridPoint p)
        {
            // Uses the GameBlock filter, so blockers, destroyed blocks and zero-life blocks read
            // as empty.
            return GetBlock(p.x, p.y, BlockReturn.GameBlock);
        }

        public static Block GetBlockBase(int x, int y)
        {
            // Returns whatever occupies the cell unless it is disposed.
            return GetBlock(x, y, BlockReturn.All);
        }

        public static Block GetBlock(int x, int y, BlockReturn Filter = BlockReturn.GameBlock)
        {
            // The bounds test comes first, so any coordinates may be passed; y > GRID_HEIGHT - 1
            // is the same test as y >= GRID_HEIGHT.
            if (x < 0 || x >= GRID_WIDTH || y < 0 || y > GRID_HEIGHT - 1)
            {
                return null;
            }

            Block b = BlockLookUp[x, y];
            if (b == null)
            {
                return null;
            }
            // Disposed blocks are hidden whatever the filter.
            if (b.Disposed)
            {
                return null;
            }
            if (b.State == BlockState.Destoryed && !Filter.Has(BlockReturn.Destoryed))
            {
                return null;
            }
            // Example: a GridBlocker at (2,3) makes GetBlock(2,3) return null while
            // GetBlockBase(2,3) returns it.
            if (b.Type == BlockType.GridBlocker && !Filter.Has(BlockReturn.GridBlocker))
            {
                return null;
            } if (b.Lives == 0 && !Filter.Has(BlockReturn.LivesGreaterThan0))
            {
                return null;
            }
            return b;
        }


        /// <summary>
        /// This is the haevest weight part of the destruction logic.  Equip .50 damage armor please!
        /// </summary>
        internal static void DestoryBlock(Block b, bool addscore=false, List<Vector3> Lerps=null, float movetime=0)
        {
            // Defaulting to an empty list means MarkForDestroy always gets a list.
            if (Lerps == null)
            {
                Lerps = new List<Vector3>();
            }
            if (b.IsBlocker )
            {
                return;
            }
            // needsBase is read before SpendLife, so only a block that was already at zero lives
            // or fewer is fully removed on this call. Callers such as DestroyBlob and
            // DestroySpecialCombo drain the lives first to force removal.
            var needsBase = b.Lives <= 0;
            b.SpendLife(0,addscore);
            // A rock that still had lives stops here without marking its column. Other blocks that
            // survive still mark their column, so blocks above are checked again, but they stay in
            // the lookup.
            if (b.IsRock && !needsBase)
            {
                return;
            }
            MarkColumnForDirtyAtPosition(b.Pos_X, b.Pos_Y);
            if (needsBase)
            {
                // A Pos_X of -1 means the block holds no cell, and the lookup is left alone.
                if (b.Pos_X != -1)
                {
                    BlockLookUp[b.Pos_X, b.Pos_Y] = null;
                }
               
                
                // Only basic colours are counted, each under its BTA index.
                if (IsBasicColor(b.Type))
                {
                    CurrentVars.BlockCounter[BTA[b.Type]]++;
                }
                

                b.MarkForDestroy(0, Lerps, movetime);
                RemoveFromGridInfo(b);


            }

        }


        /// <summary>
        /// This should solve all problems if used in the right fashion.  remove, the object, this does full clean away
        /// </summary>
        internal static void DestroyBlockImmediate(Block b)
        {
            // Removes the block from the rock list, from DirtyBlocks and from the lookup, then
            // destroys it at once. ResetGrid uses this for every block it clears.
            if (Spawner.InkyList.Contains(b))
            {
                Spawner.InkyList.Remove( b );
            }
            RemoveFromGridInfo(b);
            b.DestroyImmediate();



        }


        private static void RemoveFromGridInfo(Block b)
        {
            if (DirtyBlocks.Contains(b))
            {
                DirtyBlocks.Remove(b);
            }

            // The bounds test lets blocks with off-grid positions such as -1 through. The cell is
            // cleared only if it still holds this same block, so a block that has since moved does
            // not wipe out another block's cell.
            if (b.Pos_X >= 0 && b.Pos_X < BlockLookUp.GetLength(0) && b.Pos_Y >= 0 && b.Pos_Y < BlockLookUp.GetLength(1))
            {
                MarkColumnForDirtyAtPosition(b.Pos_X, b.Pos_Y);
                if (BlockLookUp[b.Pos_X, b.Pos_Y] == b)
                {
                    BlockLookUp[b.Pos_X, b.Pos_Y] = null;
                }
            }
        }

        /// <summary>
        /// Keeps the lowest dirty row for each column. Example: marking (2,5) then (2,3) stores 3,
        /// and a later (2,7) leaves it at 3. Clean releases blocks from that row upward.
        /// </summary>
        public static void MarkColumnForDirtyAtPosition(int x, int y)
        {
            if (DirtyColumns.ContainsKey(x))
            {
                if (DirtyColumns[x] > y)
                {
                    DirtyColumns[x] = y;
                }
            }
            else
            {
                DirtyColumns.Add(x, y);
            }
        }


        /// <summary>
        /// While set, Update does not run timed events and AllowBlockMovement stays false.
        /// </summary>
        internal static void PauseEventsTillClear()
        {
            EventsPaused = true;
        }

        //This is 100% attempt off of map - safe
        private static void DirtyAbove(int x, int y)
        {
            // Walks up the column from row y. ReleaseBlock returns true for a block that holds its
            // place. After such a block, the blocks stacked directly on it are left alone until an
            // empty cell is seen, and above that gap blocks are released again. Example from row
            // 2: Red at 2 falls, a multi-life rock at 3 stays, Blue at 4 stays on it, row 5 is
            // empty, Green at 6 falls.
            Block b;
            bool wasClear = true;
            for (int py = y; py < GRID_HEIGHT; py++)
            {
                b = Grid.GetBlockBase(x, py);
                if (!wasClear && b == null)
                {
                    wasClear = true;
                    continue;
                }
                if(wasClear && ReleaseBlock(b))
                {
                    wasClear = false;
                    continue;
                }
            }
        }

        private static int ColumnFlag(int i)
        {
            // Returns a single-bit mask for column i; column 3 gives 8.
            return (1 << i);
        }

        /// <summary>
        /// Please be aware this is flawed, the events RECURSE over themselves, this is not good.  we need a better 
        /// solution.
        /// This method takes a block and marks it for falling - puts it on the ball and chain.
        /// </summary>
        public static bool ReleaseBlock(Block SB)
        {
            // Returns true when the block stays put and supports what is above it: blockers, rocks
            // with a multiplier of 1, and blocks with more than one life. Returns false both when
            // there is nothing to release and when the block has been set falling.
            if (!SB)
            {
                return false;
            }
            if (SB.Disposed)
            {
                return false;
            }
            if (SB.IsBlocker || ((SB.IsRock && SB.Multiplier==1)))
            {
                return true;
            }
            if (SB.Lives > 1)
            {
                return true;
            }

            SB.SetState(BlockState.Falling);
            IsDirty = true;
            // The cell is cleared at once so the block does not find itself in the lookup when
            // RegisterBlock puts it back on landing.
            BlockLookUp[SB.Pos_X, SB.Pos_Y] = null;


            // The block joins DirtyBlocks only once; while it is there, Clean and block movement
            // wait for it to land.
            if (!DirtyBlocks.Contains(SB))
            {
                DirtyBlocks.Add(SB);
            }
            return false;
        }



        /// <summary>
        /// Starts true so that the first Update runs a clean pass.
        /// </summary>
        public static bool IsDirty = true;
        /// <summary>
        /// Cells already taken by a match during the current scan. It starts empty and is sized to
        /// the grid by SetGridAttributes; the clean scan and BlockGlowHelper both reset and use it.
        /// </summary>
        static bool[,] ExploredThisIter = new bool[0, 0];
        /// <summary>
        /// The last block passed to RegisterBlock. Special matches and SpecialBlockFindLogic use it
        /// to favour the block the player just placed.
        /// </summary>
        static Block LastAddedBLock = null;
        /// <summary>
        /// Matches that contain a Rainbow block, held back during a clean scan so that
        /// CombineRainbows can merge them.
        /// </summary>
        static List<GridEvents.MatchEventData> RainbowMatches = new List<GridEvents.MatchEventData>();
        /// <summary>
        /// Column index mapped to the lowest dirty row in that column.
        /// </summary>
        static Dictionary<int, int> DirtyColumns = new Dictionary<int, int>();


        public static void AddIterEvent(GridEvent ge)
        {
            LinkedListNode<GridEvent> node = IterEvents.First;

            // Keeps the list ordered by descending priority. The >= puts a new event after all
            // events of equal priority, so ties run first in, first out: inserting 3 into
            // [5,3,3,1] goes after both 3s.
            while (node != null && node.Value.Priority >= ge.Priority)
            {
                node = node.Next;
            }
            LinkedListNode<GridEvent> newNode = new LinkedListNode<GridEvent>(ge);

            if (node == null)
            {
                IterEvents.AddLast(newNode);
                return;
            }
            IterEvents.AddBefore(node, newNode);
        }


        //IF this value is true we know we are cleaning, this happens at the end of everything, all blocks are moved etc etc etc,
        //we are refining matches I.E. combining rainbows
        static bool IsCleaning = false;

        public static void AddEvent(GridEvent ge)
        {
           
            
            // During a clean scan new events go to IterEvents, and CleanAndRunEvent promotes at
            // most one of them afterwards.
            if (IsCleaning)
            {
                AddIterEvent(ge);
                return;
            }

            LinkedListNode<GridEvent> node = Events.First;

            // Unlike AddIterEvent, the strict > puts a new event before events of equal priority,
            // so the newest of equal priority runs first: inserting 3 into [5,3,3,1] goes before
            // the first 3.
            while (node != null && node.Value.Priority > ge.Priority)
            {
                node = node.Next;
            }
            LinkedListNode<GridEvent> newNode = new LinkedListNode<GridEvent>(ge);

            if (node == null)
            {
                Events.AddLast(newNode);
                return;
            }
            Events.AddBefore(node, newNode);
        }

        /// <summary>
        /// When set, the next Update refreshes the tracking animations and the glow preview once,
        /// then clears it.
        /// </summary>
        public static bool LookForTrackingThisIter = false;
        public static List<Block> DirtyBlocks = new List<Block>();
        /// <summary>
        /// Resting blocks by cell, indexed [x, y]. It starts with zero size until SetGridAttributes
        /// allocates it.
        /// </summary>
        public static Block[,] BlockLookUp = new Block[0, 0];
        /// <summary>
        /// Scale on the timed-event clock; 2 would run timelines twice as fast.
        /// </summary>
        public static float EventTime = 1;



        internal static void UpdateTracking()
        {
            // Tracking is set only when the held block's type passes Rainbow.Has. Blocks that pass
            // the tracking test show "Tracking", or "RainbowTracking" when the held block is
            // Rainbow and the target is not special. Other blocks show "Friend" if flagged,
            // otherwise "Waiting".
            BlockType tracking = BlockType.None;
            if (Spawner.Instance.Current)
            {
                if ((BlockType.Rainbow).Has(Spawner.Instance.Current.Type))
                {
                    tracking = Spawner.Instance.Current.Type;
                }
            }
            for (int x = 0; x < GRID_WIDTH; x++)
            {
                for (int y = 0; y < GRID_HEIGHT; y++)
                {

                    Block b = GetBlock(x, y, BlockReturn.GameBlock);
                    if (!b)
                    {
                        continue;
                    }
                    if (tracking.Has(b.Type))
                    {
                        string pattern = "Tracking";
                        if (tracking == BlockType.Rainbow && !b.IsSpecial)
                        {
                            pattern = "Rainbow" + pattern;
                        }

                        b.SetAnimationState(pattern);
                    }
                    else if (b.IsFriend)
                    {
                        b.SetAnimationState("Friend");
                    }
                    else
                    {
                        b.SetAnimationState("Waiting");
                    }
                }
            }
        }
        public static bool Update()
        {
            // Timed phase: the clock advances and every event whose start time has been reached
            // runs, in start order. Returning true here means no grid event or clean runs in the
            // same frame.
            if (!EventsPaused && TimedEventList.Count != 0)
            {
                CurrentEventRunTime += Time.deltaTime*EventTime;
                LinkedListNode<TimedEvent> node = TimedEventList.First;
                while (node != null && node.Value != null && CurrentEventRunTime >= node.Value.StartTime)
                {
                    // The next node is read before RemoveFirst, because a removed LinkedListNode
                    // no longer links to its neighbours.
                    var tempNode = node.Next;
                    TimedEventList.RemoveFirst();
                    node.Value.Run();
                    node = tempNode;
                }
                if (TimedEventList.Count == 0)
                {
                    if (Spawner.Instance.Current != null)
                    {
                        BlockGlowHelper(Spawner.Instance.Current.Type);
                    }
                    // When the timeline finishes the glow preview is refreshed and the clock goes
                    // back to 0, which later timelines are scheduled against.
                    CurrentEventRunTime = 0;
                }
                return true;

            }

            if (Events.Count != 0)
            {
                // This is reached with timed events still queued only when events are paused, and
                // then grid events wait as well.
                if (TimedEventList.Count > 0)
                {
                    return true;
                }
               if (Events.First != null)
                {
                    GridLogger.Log("Event:"+Events.First.Value.GetType());
                    LinkedListNode<GridEvent> node = Events.First;
                    // One grid event runs per frame, highest priority first. Run fills the event's
                    // EventList, which is then scheduled at base time 0 on the timeline, now
                    // empty.
                    node.Value.Run();
                    Events.RemoveFirst();
                    IsDirty = true;


                    AddGridEventTimedEvents(node.Value.EventList, 0);
                    BlockGlowHelper(BlockType.None);
                }
            }
            // Clean is skipped while the game is in the FillGrid stage.
            if (Spawner.GameOverStage != GameState.FillGrid)
            {
                CheckForClean();
            }
            if (LookForTrackingThisIter)
            {
                LookForTrackingThisIter = false;
                UpdateTracking();
                if (Spawner.Instance.Current != null)
                {                 
                    BlockGlowHelper(Spawner.Instance.Current.Type);
                }

            }
            return RunningEvent;
        }

        public static void CheckForClean()
        {

            if (Spawner.Instance.DebugSpawn)
            {
                Console.Log(IsDirty + ":" +  RunningEvent + ":" + DirtyBlocks.Count);
            }

            if (Spawner.Instance.DebugSpawn && DirtyBlocks.Count > 0)
            {
                Console.Log("Dirty Blocks");

                for (int i = 0; i < DirtyBlocks.Count; i++)
                {
                    Console.Log(DirtyBlocks[i].name, DirtyBlocks[i]);
                }
            }
            // Cleaning needs a dirty board, no queued or timed events, and no block still falling.
            if (IsDirty && !RunningEvent && DirtyBlocks.Count == 0)
            {
                Clean();
            }
        }


        /// <summary>
        /// Blocks to be written back into the lookup at their Pos_X and Pos_Y at the start of the
        /// next Clean, with their columns marked dirty.
        /// </summary>
        public static List<Block> ReleasedBlocks = new List<Block>();
        /// <summary>
        /// Scans column by column. The first special block found has its decoration jiggled, and
        /// the method returns true at once without popping anything. Otherwise every block with a
        /// multiplier other than 1 is popped by one queued PopBlocks event. Returns false when
        /// neither kind is on the board.
        /// </summary>
        public static bool JiggleRush()
        {

            List<Block> specials = new List<Block>();
            for (int x = 0; x < GRID_WIDTH; x++)
            {
                for (int y = 0; y < GRID_HEIGHT; y++)
                {
                    Block b = GetBlock(x, y, BlockReturn.GameBlock);

                    if (!b)
                        continue;

                    if (b.IsSpecial)
                    {
                        b.Decoration.InvokeJiggle();
                        return true;
                    }
                    if (b.Multiplier == 1)
                    {

                        continue;
                    }



                    specials.Add(b);

                }
            }
            if (specials.Count > 0)
            {
                AddEvent(new PopBlocks(specials));
                return true;
            }
            return false;
        }




        /// <summary>
        /// Runs in passes over several frames. A pass with dirty columns only releases blocks and
        /// returns; IsDirty stays true, so after they land CheckForClean calls Clean again. A pass
        /// without dirty columns scans for matches, and if that queues an event the board stays
        /// dirty and the cycle repeats after the event. The settled branch runs only when the scan
        /// finds nothing.
        /// </summary>
        public static void Clean()
        {

            if (ReleasedBlocks.Count > 0)
            {
                for (int i = 0; i < ReleasedBlocks.Count; i++)
                {
                    MarkColumnForDirtyAtPosition(ReleasedBlocks[i].Pos_X, ReleasedBlocks[i].Pos_Y);
                    BlockLookUp[ReleasedBlocks[i].Pos_X, ReleasedBlocks[i].Pos_Y] = ReleasedBlocks[i];
                }
                ReleasedBlocks.Clear();
            }
            if (DirtyColumns.Count > 0)
            {
                // ReleaseBlock never touches DirtyColumns, so the dictionary does not change while
                // it is enumerated here.
                foreach (var x in DirtyColumns)
                {
                    DirtyAbove(x.Key, x.Value);
                }
                DirtyColumns.Clear();


                return;

            }

            CleanAndRunEvent();

            LookForTrackingThisIter = false;
            UpdateTracking();


            // If the scan queued an event, IsDirty stays true, and the bonus and reset logic below
            // waits for a later pass.
            IsDirty = RunningEvent;

            if (!IsDirty)
            {
                bool already = false;
                // The objective-complete case in free mode is counted only once per game, until
                // ResetGrid. Setting already suppresses the clear sound and effect and the combo
                // effects for this pass.
                if (Spawner.IsFreeMode && !ShownObjectiveComplete &&Spawner.GameConditions.WC != null && Spawner.GameConditions.WC.GetProgress() == 1)
                {
                   
                    ShownObjectiveComplete = true;
                    already = true;
                }
                if (CheckForClear())
                {
                    if (!AllClear)
                    {
                        AllClear = true;
                        // The bonus is shown at the board centre; with GRID_WIDTH 6 and
                        // GRID_HEIGHT 10 that is (2.5, 4.5, -4).
                        Spawner.AddScore(ScoreType.ClearBonus, new Vector3((GRID_WIDTH / 2.0f) - .5f, ((GRID_HEIGHT - 1) / 2.0f), -4), 1, Color.white, true);
                        CurrentVars.lastClearBonus += 1000;
                        if (!already)
                        {
                            AudioLibrary.CreateAudio("BoardClearQuest");
                            CurrentVars.AddTrackingGridEvent(0);
                            AddEvent(new SpawnParticleAndWait("BoardClear", 1.667f, new Vector3((GRID_WIDTH - 1) / 2.0f, (GRID_HEIGHT) / 2f, -6), true));
                        }
                        already = true;
                    }
                }
                else
                {
                    AllClear = false;
                }

                if (!already)
                {
                    // The special combo effect takes precedence. The cascade effect needs
                    // Combo_Count above 2, so at least three matches scored through UpdateCombo.
                    if (SP_Combo_Count >= 1)
                    {
                        AddEvent(new SpawnParticleAndWait("SPCombo", 1.1f, new Vector3((GRID_WIDTH - 1) / 2.0f, (GRID_HEIGHT) / 2f, -6), true));
                    }
                    else if (Combo_Count > 2)
                    {
                        AddEvent(new SpawnParticleAndWait("Cascade", 1.167f, new Vector3((GRID_WIDTH - 1) / 2.0f, (GRID_HEIGHT) / 2f, -6), true));
                    }
                }
                // Counters reset only once the board is settled, so scores from chained matches in
                // one cascade build on each other in UpdateCombo.
                SP_Combo_Count = 0;
                Combo_Count = 0;
                Combo_Bonus = 0;
                Gizmo.RunEvent(GizmoEvent.AllColumnsClean, null);
            }

        }


        private static void CleanAndRunEvent()
        {
            // The scan order is column by column, bottom to top, so a block lower in an earlier
            // column seeds its group first.
            for (int x = 0; x < GRID_WIDTH; x++)
            {
                for (int y = 0; y < GRID_HEIGHT; y++)
                {
                    ExploredThisIter[x, y] = false;
                }
            }
            // With IsCleaning set, every AddEvent from the scan and from CombineRainbows goes into
            // IterEvents.
            IsCleaning = true;
            RainbowMatches.Clear();
            for (int x = 0; x < GRID_WIDTH; x++)
            {
                for (int y = 0; y < GRID_HEIGHT; y++)
                {
                    CheckForEvent(x, y);
                }
            }

            CombineRainbows();

            IsCleaning = false;
            // Only the highest-priority candidate is promoted, and only if its AllowRun agrees;
            // the rest are dropped. Because the board stays dirty while that event runs, the next
            // clean pass rescans and finds the remaining matches again.
            if (IterEvents.First != null)
            {
                if (IterEvents.First.Value.AllowRun())
                {
                    AddEvent(IterEvents.First.Value);
                }
            }

            IterEvents.Clear();
        }


        private static void CombineRainbows()
        {
            // Collects each distinct Rainbow block that appears in any held-back match.
            List<Block> AllRainbows = new List<Block>();
            for (int i = 0; i < RainbowMatches.Count; i++)
            {

                for (int j = 0; j < RainbowMatches[i].Blocks.Count; j++)
                {
                    if (RainbowMatches[i].Blocks[j].Type == BlockType.Rainbow)
                    {
                        if (!AllRainbows.Contains(RainbowMatches[i].Blocks[j]))
                        {
                            AllRainbows.Add(RainbowMatches[i].Blocks[j]);
                        }
                    }
                }
            }

            // Each pass removes at least the first rainbow from AllRainbows, so the loop always
            // ends. Each pass gathers its own matches into a new MatchEvent.
            while (AllRainbows.Count > 0)
            {
                List<GridEvents.MatchEventData> CurrentMatches = new List<GridEvents.MatchEventData>();
                List<BlockType> CurrentTypes = new List<BlockType>();
                int score = 0;
                CullAndAddRainbow(AllRainbows[0], ref AllRainbows, ref CurrentMatches, ref CurrentTypes, ref score);

                // Each group of matches gathered from one starting rainbow becomes a single
                // MatchEvent.
                AddEvent(new GridEvents.MatchEvent(CurrentMatches));
            }

        }

        private static void CullAndAddRainbow(Block block, ref List<Block> Rainbows, ref List<GridEvents.MatchEventData> CurrentMatches, ref List<BlockType> MatchTypes, ref int Score)
        {
            // Removes this rainbow from the pending list first, so the recursion below cannot come
            // back to it.
            Rainbows.Remove(block);
            List<Block> rainbows = new List<Block>();

            // Gathers every still-pending rainbow that appears in any remaining held-back match,
            // not only in matches containing this block, and recurses into each. Deeper calls
            // therefore take their matches before this one.
            foreach (GridEvents.MatchEventData med in RainbowMatches)
            {
                for (int i = 0; i < med.Blocks.Count; i++)
                {

                    if (med.Blocks[i].Type == BlockType.Rainbow)
                    {


                        if (Rainbows.Contains(med.Blocks[i]))
                        {
                            rainbows.Add(med.Blocks[i]);
                        }
                    }

                }
            }
            foreach (Block b in rainbows)
            {
                if (Rainbows.Contains(b))
                {
                    CullAndAddRainbow(b, ref Rainbows, ref CurrentMatches, ref MatchTypes, ref Score);
                }
            }


            List<GridEvents.MatchEventData> Matches = new List<GridEvents.MatchEventData>();
            foreach (GridEvents.MatchEventData med in RainbowMatches)
            {
                if (med.Blocks.Contains(block))
                {
                    Matches.Add(med);
                }
            }

            // Each match containing this rainbow loses it, joins the current group, adds its
            // scoreinfo[3] to Score and its colour to MatchTypes, and leaves RainbowMatches so no
            // later call takes it again.
            foreach (GridEvents.MatchEventData med in Matches)
            {
                med.Blocks.Remove(block);

                CurrentMatches.Add(med);
                Score += (int)med.scoreinfo[3];
                if (!MatchTypes.Contains(med.MatchColor))
                {
                    MatchTypes.Add(med.MatchColor);
                }

                RainbowMatches.Remove(med);
            }

            // The rainbow is added back once, to the last match collected, so a shared rainbow
            // ends up in only one match list. Example: M1 {Red, Red, Rb} and M2 {Blue, Blue, Rb}
            // become M1 {Red, Red} and M2 {Blue, Blue, Rb}.
            CurrentMatches[CurrentMatches.Count - 1].Blocks.Add(block);
        }


        public static bool RunnigTimedEvents
        {
            get
            {
                return TimedEventList.Count > 0;
            }
        }

        public static bool RunningEvent
        {
            get
            {
                // True while any grid event is queued or any timed event is pending.
                return Events.Count != 0 || TimedEventList.Count > 0;
            }
        }

        public static float LastTimedEventTime
        {
            get
            {
                if (TimedEventList.Count > 0)
                {
                    // The list is sorted by start time, so the last node holds the latest start.
                    return TimedEventList.Last.Value.StartTime;
                }
                return 0;
            }
        }

        public static int SpawnX
        {
            get
            {
                // Integer division: width 7 gives column 3.
                return GRID_WIDTH / 2;
            }
        }



        private static LinkedList<GridEvent> Events = new LinkedList<GridEvent>();
        private static LinkedList <GridEvent> IterEvents = new LinkedList<GridEvent>();
        //These events have a list of TIMED events, this is Running latest
        static float CurrentEventRunTime = 0;
        /// <summary>
        /// Distance comparer shared by SpecialBlockFindLogic, which sets its static MidPoint before
        /// each sort.
        /// </summary>
        static SortBydistance Sorter = new SortBydistance();

        private static void CheckForEvent(int x, int y)
        {
            // Cells already taken by a match in this scan are skipped.
            if (ExploredThisIter[x, y])
            {
                return;
            }

            if (BlockLookUp[x, y] == null)
            {
                return;
            }

            // The lookup is read directly, so this sees blockers and destroyed blocks that
            // GetBlock would hide; IsBlockValidForMatch then filters the start block.
            Block b = BlockLookUp[x, y];
            bool result = false;
            //If the start is special
            if (b.IsSpecial && b.Decoration!=null)
            {
                // A special block next to another special block forms a special pair instead of an
                // ordinary match. If no pair forms, it is checked as an ordinary match below.
                result = FindSpeciaMatch(b);
            }
            if (!result)
            {
                List<Block> CurrentMatchedBlocks = new List<Block>();
                if (IsBlockValidForMatch(b))
                {
                    // The start block goes into the list first, so the count in RunSimpleMatch
                    // includes it.
                    CurrentMatchedBlocks.Add(b);
                }
                else
                {
                    return;
                }
                FindMatch(ref CurrentMatchedBlocks, b.Pos_X, b.Pos_Y, b.Type, b.IsSpecial);
                RunSimpleMatch(ref CurrentMatchedBlocks);

            }
        }

        static bool FindSpeciaMatch(Block b)
        {
            int PX = b.Pos_X;
            int PY = b.Pos_Y;

            GridEvent result = null;
            // Every special neighbour starts its own special combo, so a block with two special
            // neighbours queues two events; result keeps only the last, and any of them makes the
            // method return true.
            Block nb = GetBlock(PX - 1, PY);
            if (IsBlockValidForMatch(nb) && nb.IsSpecial && nb.Decoration != null)
            {
                result = RunSpeciaMatch(b, nb);
            }

            nb = GetBlock(PX + 1, PY);
            if (IsBlockValidForMatch(nb) && nb.IsSpecial && nb.Decoration != null)
            {
                result = RunSpeciaMatch(b, nb);
            }
            nb = GetBlock(PX, PY - 1);
            if (IsBlockValidForMatch(nb) && nb.IsSpecial && nb.Decoration != null)
            {
                result = RunSpeciaMatch(b, nb);
            }

            nb = GetBlock(PX, PY + 1);
            if (IsBlockValidForMatch(nb) && nb.IsSpecial && nb.Decoration != null)
            {
                result = RunSpeciaMatch(b, nb);
            }



            return result != null;
        }

        static void FindMatch(ref List<Block> Found, int x, int y, BlockType type, bool IsSpecial)
        {
            // The start cell is not marked here; LookForMatch marks it if the walk comes back to
            // it through a neighbour.
            if (ExploredThisIter[x, y])
            {
                return;
            }
            //We always have base off x - 1 and up
            LookForMatch(x - 1, y, type, ref Found, IsSpecial);
            LookForMatch(x + 1, y, type, ref Found, IsSpecial);
            LookForMatch(x, y - 1, type, ref Found, IsSpecial);
            LookForMatch(x, y + 1, type, ref Found, IsSpecial);
            return;

        }


        /// <summary>
        /// A null block, a Black block or a block already set for destruction by an event never
        /// takes part in a match.
        /// </summary>
        static bool IsBlockValidForMatch(Block b)
        {
            if (b==null)
            {
                return false;
            }
            if (b.Type == BlockType.Black )
                {
                return false;
            }
            if (b.DestroyedByEvent)
            {
                return false;
            }
            return true;
        }

        static void LookForMatch(int x, int y, BlockType type, ref List<Block> Found, bool lastIsSpecial)
        {
            // Only x is checked here; a y outside the grid gives null from GetBlock and returns
            // before ExploredThisIter is indexed.
            if (x < 0 || x >= GRID_WIDTH)
            {
                return;
            }

            Block b = GetBlock(x, y, BlockReturn.GameBlock);

            if (!IsBlockValidForMatch(b))
            {
                return;
            }

            if (ExploredThisIter[x, y])
            {
                return;
            }
            // When the walk steps from one special block onto another, the pair becomes a special
            // combo and the walk stops at that cell.
            if (lastIsSpecial && b.IsSpecial && b.Decoration!=null)
            {
                FindSpeciaMatch(b);
                return;
            }

            //We allow STARS to go through because they are any color.

            if (!b.Type.Has(type))
            {
                return;
            }


            // Found.Contains stops the walk from looping, because cells are marked explored only
            // after their neighbours have been walked.
            if (Found.Contains(b))
            {
                return;
            }

            Found.Add(b);


            LookForMatch(x - 1, y, type, ref Found, b.IsSpecial);
            LookForMatch(x + 1, y, type, ref Found, b.IsSpecial);
            LookForMatch(x, y - 1, type, ref Found, b.IsSpecial);
            LookForMatch(x, y + 1, type, ref Found, b.IsSpecial);

            // Rainbow cells are never marked, so one rainbow can join matches of several colours
            // in the same scan; those matches are then merged through RainbowMatches.
            if (b.Type != BlockType.Rainbow)
                ExploredThisIter[x, y] = true;
        }

        /// <summary>
        /// Picks one of six combo events from the pair of decoration kinds, which are named P1 to
        /// P3. Whichever block was placed last becomes the anchor, so the event runs from the
        /// player's block when it was part of the pair. For mixed pairs, the order is normalised so
        /// that the lower kind acts as runOn.
        /// </summary>
        static GridEvent RunSpeciaMatch(Block anchor, Block partner)
        {
            // If the partner is the block just placed, the two are swapped, so the new block
            // becomes the anchor.
            if (partner == LastAddedBLock)
            {
                partner = anchor;
                anchor = LastAddedBLock;
            }

            Decoration anchorDecoration = anchor.Decoration;
            Decoration partnerDecoration = partner.Decoration;
            GridEvent ge=null;

            // Both cells are marked so the rest of the scan does not treat them as part of an
            // ordinary match.
            ExploredThisIter[anchor.Pos_X, anchor.Pos_Y] = true;
            ExploredThisIter[partner.Pos_X, partner.Pos_Y] = true;
            if (anchorDecoration is Decoration_SM_P1)
            {
                if (partnerDecoration is Decoration_SM_P1)
                {
                    ge=  RunSpecialMatch(0, anchor, partner);
                }
                else if (partnerDecoration is Decoration_SM_P2)
                {
                    ge=  RunSpecialMatch(1, anchor, partner);
                }
                else if (partnerDecoration is Decoration_SM_P3)
                {
                   ge= RunSpecialMatch(2, anchor, partner);
                }


            }
            else if (anchorDecoration is Decoration_SM_P2)
            {
                if (partnerDecoration is Decoration_SM_P2)
                {
                    ge= RunSpecialMatch(3, anchor, partner);
                }
                else if (partnerDecoration is Decoration_SM_P3)
                {
                   ge= RunSpecialMatch(4, anchor, partner);
                }
                else if (partnerDecoration is Decoration_SM_P1)
                {
                    // Example: anchor P2 with partner P1 runs combo 1 with the P1 block as runOn,
                    // the same as anchor P1 with partner P2.
                    ge=  RunSpecialMatch(1, partner, anchor);
                }

            }
            else if (anchorDecoration is Decoration_SM_P3)
            {
                if (partnerDecoration is Decoration_SM_P1)
                {
                    ge= RunSpecialMatch(2, partner, anchor);
                }
                else if (partnerDecoration is Decoration_SM_P2)
                {
                    ge=  RunSpecialMatch(4, partner, anchor);
                }
                else if (partnerDecoration is Decoration_SM_P3)
                {
                   ge= RunSpecialMatch(5, anchor, partner);
                }

            }
            // This throws when the pairing falls outside the cases above, for example when anchor has
            // a decoration that is not P1 to P3.
            ge.AddEvent(new TimedEventCall(0, DestroySpecialCombo, new object[1] { partner }));
            // Both blocks are set to be destroyed at time 0 of the combo's timeline, the partner
            // first.
            ge.AddEvent(new TimedEventCall(0, DestroySpecialCombo, new object[1] { anchor }));
            return ge;
        }

        /// <summary>
        /// Compares char by char, ordinally and without culture rules. An empty tocheck returns
        /// true, and a null argument throws when its Length is read. Example: ("Env-blocker2",
        /// "Env") is true.
        /// </summary>
        public static bool FastStartsWith(string full, string tocheck)
        {
            if (tocheck.Length > full.Length)
            {
                return false;
            }
            for(int i=0; i < tocheck.Length; i++)
            {
                if (tocheck[i] != full[i])
                {
                    return false;
                }
            }
            return true;
        }
        public static bool FastEndsWith(string full, string tocheck)
        {
            if (tocheck.Length > full.Length)
            {
                return false;
            }
            // Both indices walk back from the ends; the length check above ensures tocheck runs
            // out first. Example: ("Env-blocker2", "2") compares only the last character and
            // returns true.
            for (int i = full.Length-1,j= tocheck.Length-1; j >=0 && i>=0; i--,j--)
            {
                if (tocheck[j] != full[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsBasicColor(BlockType b)
        {
            // A type is basic when it is not Rainbow itself but Rainbow.Has accepts it.
            return b != BlockType.Rainbow && BlockType.Rainbow.Has(b);
        }

        public static void RegisterBlock(Block b, bool SetToRest = true)
        {
            // SetToRest true places a landed block at rest into the lookup at its truncated
            // transform position. SetToRest false records only Pos_X, leaves Pos_Y as it is, and
            // puts the block on DirtyBlocks without entering the lookup.
            if (SetToRest && DirtyBlocks.Contains(b))
            {
                DirtyBlocks.Remove(b);
            }
            // A decoration whose InvokeRegister returns true takes over the landing, and the block
            // is neither positioned nor placed in the lookup.
            if (b.Decoration != null && SetToRest && b.Decoration.InvokeRegister())
            {
                return;
            }
            Vector2 pos = b.transform.position;
            // The int cast truncates, so x 2.9 gives column 2; the position is expected to lie
            // inside the grid, as it indexes BlackHoles and BlockLookUp.
            b.Pos_X = (int)pos.x;
            if (SetToRest)
            {
                b.Pos_Y = (int)pos.y;
                // A block landing on a black hole is handed to a BlackHole event and not placed in
                // the lookup.
                if (CheckForBlackHole(b))
                {
                    return;
                }
            }
            if (b.IsRock && !Spawner.InkyList.Contains(b))
            {
                Spawner.InkyList.Add(b);
            }
            IsDirty = true;
            if (SetToRest)
            {
                b.SetState(BlockState.AtRest);
                b.anim.SetState("Waiting", b.Type, 1, 1, true, false);
                Block existing = BlockLookUp[b.Pos_X, b.Pos_Y];
                // The cell should be empty. If it is not, the occupant is logged, drained of lives
                // and fully destroyed, which also clears the cell before the new block is stored.
                if (existing != null)
                {
                    Console.Log(b.transform.position);
                    Console.LogError("this is an ERROR!");
                    Console.Log("This is the Current Block", b);
                    Console.Log("This is the Block Currently In the spot", existing);
                    existing.DecrementLife(existing.Lives);
                    DestoryBlock(existing);
                }
                BlockLookUp[b.Pos_X, b.Pos_Y] = b;
            }
            // Set on every path that gets this far, including the SetToRest false path used while
            // loading.
            LastAddedBLock = b;
            if (!SetToRest && !DirtyBlocks.Contains(b))
            {
                DirtyBlocks.Add(b);
            }
            else if (SetToRest && DirtyBlocks.Contains(b))
            {
                DirtyBlocks.Remove(b);
            }
        }

        private static bool CheckForBlackHole(Block b)
        {
            // Unity's bool conversion treats a missing or destroyed hole object as false.
            if (BlackHoles[b.Pos_X, b.Pos_Y])
            {
                DirtyBlocks.Remove(b);
                b.SetState(BlockState.AtRest);
                AddEvent(new BlackHole(b));
            }
            return BlackHoles[b.Pos_X, b.Pos_Y];
        }

        static void DestroySpecialCombo( object[] args)
        {
            // args[0] must be a Block. Its lives are drained so that DestoryBlock removes it
            // fully, and DestroyedByEvent keeps it out of any later match.
            var block = args[0] as Block;
            block.DecrementLife( block.Lives );
            block.DestroyedByEvent = true;
            block.AttachDecoration( null, false );
            DestoryBlock( block );

        }
        static GridEvent RunSpecialMatch(int type, Block runOn, Block other)
        {
            GridEvent newE = null;
            // Indices 0 to 5 select the combo classes; any other value creates nothing, queues
            // nothing and returns null.
            switch (type)
            {
                case 0:
                    newE = new SpecialMatch_0(runOn, other);
                    break;
                case 1:
                    newE = new SpecialMatch_1(runOn, other);
                    break;
                case 2:
                    newE = new SpecialMatch_2(runOn, other);
                    break;
                case 3:
                    newE = new SpecialMatch_3(runOn, other);
                    break;
                case 4:
                    newE = new SpecialMatch_4(runOn, other);
                    break;
                case 5:
                    newE = new SpecialMatch_5(runOn, other);
                    break;
                default:
                    break;
            }
            if (newE != null)
            {
                // Goes straight into IterEvents whether or not a clean scan is running, so it
                // waits for CleanAndRunEvent to promote it.
                AddIterEvent(newE);
            }
            return newE;

        }

        
        static void RunSimpleMatch(ref List<Block> Found)
        {
            // The count is taken before nulls are removed, and the minimum test and the score tier
            // both use that count.
            int originialCount = Found.Count;
            while (Found.Contains(null))
            {
                Found.Remove(null);
            }

            //We aren't enough to start the events.
            if (originialCount < MINIMUM_COMBO)
            {
                // Groups too small to match still flag their blocks as friends when they hold more
                // than one block; a lone block has the flag cleared. Example: two adjacent Reds
                // both become friends.
                for (int i = 0; i < Found.Count; i++)
                {
                    Found[i].IsFriend = (Found.Count > 1);
                }
                return;
            }


            // The match type is the last non-Rainbow type in the list, or Rainbow when every block
            // is Rainbow.
            BlockType type = BlockType.Rainbow;

            bool hasRainbow = false;
            for (int i = 0; i < Found.Count; i++)
            {
                if (Found[i].Type != BlockType.Rainbow)
                    type = Found[i].Type;
                else
                {
                    hasRainbow = true;
                }
            }

            int score = ScoreLookup.GetScore(ScoreLookup.MatchType(originialCount));

            
            // The objective bonus applies when every bit of the match type is set in
            // ObjectiveMatchFlags.
            if ((Spawner.ObjectiveMatchFlags & type) == type)
            {
                score += ScoreLookup.GetScore(ScoreType.SpecificMatches);
            }

            if (IsBasicColor(type))
            {
                score = (int)(score + CurrentVars.AchieveMult[BTA[type]]);
                
            }

            float mult = 1;
            for (int i = 0; i < Found.Count; i++)
            {
                // Multipliers multiply together: blocks with 1, 2 and 3 give 6.
                mult *= Found[i].Multiplier;
            }
            
            // The event is positioned at the middle element of Found in discovery order, not at
            // the spatial centre; five blocks use the one at index 2.
            GridEvents.MatchEventData data = new GridEvents.MatchEventData(Found, type, mult, (Vector2)Found[Found.Count / 2].transform.position, Block.TypeToColor[type], score);

            if (hasRainbow)
            {
                // Rainbow matches are held back for CombineRainbows instead of being queued at
                // once.
                RainbowMatches.Add(data);
                return;
            }

            AddEvent(new GridEvents.MatchEvent(data));
        }



       /// <summary>
       /// The first match since the board settled scores as given, the second is tripled, and each
       /// later one adds the previous returned score. Example with 100 each time: 100, then 300,
       /// then 400, then 500. The Combo condition updates from the second match on.
       /// </summary>
       public static int UpdateCombo( int score)
        {
            if (Combo_Count > 0)
            {
                Spawner.GameConditions.Update(ConditionType.Combo, null);
                if (Combo_Count == 1)
                {
                    score*= 3;
                }
                else if (Combo_Count > 1)
                {
                    score+= Combo_Bonus;

                }
            }
            Combo_Count++;
            Combo_Bonus = score;
            return score;
        }

        public static void RunSPComboCount()
        {

            SP_Combo_Count++;

        }

        private static bool CheckForClear()
        {
            // Only blocks visible under the GameBlock filter count, so a board holding only
            // blockers, destroyed blocks or zero-life blocks counts as clear.
            for (int x = 0; x < GRID_WIDTH; x++)
            {
                for (int y = 0; y < GRID_HEIGHT; y++)
                {
                    Block b = GetBlock(x, y, BlockReturn.GameBlock);

                    if (b)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static void ResetGrid()
        {
            // Clears all board state for a new game: released and placed blocks, black holes,
            // events, timers, bonuses, backing pieces, combo counters and CurrentVars. It also
            // pauses the grid and resets the base speed.
            for (int i = 0; i < ReleasedBlocks.Count; i++)
            {
                if (ReleasedBlocks[i])
                {
                    DestroyBlockImmediate(ReleasedBlocks[i]);
                }
            }
            ReleasedBlocks.Clear();
            TimedObject.ClearTimedObjects();
            TimedEventList.Clear();
            Events.Clear();
            CurrentEventRunTime = 0;
            ShownObjectiveComplete = false;
            if (Spawner.IsFreeMode)
            {
                _GameSpeed = VisualStuff.Default_Game_Speed;
            }
            else
            {
                // Modes other than free mode start 0.25 slower than the default speed.
                _GameSpeed = VisualStuff.Default_Game_Speed - .25f;
            }
            GridBonus.Clear();
            for (int i = 0; i < GridPieces.Count; i++)
            {
                if (OPManager.Exists(GridPieces[i]))
                {
                    OPManager.Pool[GridPieces[i]].Destory(GridPieces[i]);
                }
                else
                {
                    UnityEngine.Object.Destroy(GridPieces[i]);
                }
            }
            GridPieces.Clear();
            Pause();
            // A board that starts empty pays no clear bonus until blocks have landed on it.
            AllClear = true;
            SP_Combo_Count = 0;
            Combo_Count = 0;
            Combo_Bonus = 0;
            // BlockLookUp's sizes bound the loop, and BlackHoles is indexed with them too;
            // SetGridAttributes always allocates both at the same size.
            for (int x = 0; x < BlockLookUp.GetLength(0); x++)
            {
                for (int y = 0; y < BlockLookUp.GetLength(1); y++)
                {
                    if (BlackHoles[x, y])
                    {
                        GameObject hole = BlackHoles[x, y];
                        UnityEngine.Object.Destroy(hole.GetComponent<Collider>());
                        UnityEngine.Object.Destroy(hole.GetComponent<CollisionNotifier>());
                        OPManager.Pool[hole].Destory(hole);
                        BlackHoles[x, y] = null;
                    }
                    if (BlockLookUp[x, y] != null)
                    {
                        DestroyBlockImmediate(BlockLookUp[x, y]);
                    }
                }
            }
            // DestroyBlockImmediate removes each block from DirtyBlocks, so the loop runs
            // backwards to keep the remaining indices valid.
            for (int i = DirtyBlocks.Count - 1; i >= 0; i--)
            {
                DestroyBlockImmediate(DirtyBlocks[i]);
            }
            DirtyColumns.Clear();
            CurrentVars = new GridInstanceVars();
        }

        public static void SetGridAttributes(int width, int height)
        {
            // The reset runs while the old arrays still match the blocks on the board; the arrays
            // are replaced only afterwards.
            ResetGrid();
            GRID_WIDTH = width;
            // One extra row is stored above the requested height. Example: width 6, height 8 gives
            // GRID_HEIGHT 9 and a centre of (3, 4.5, -10); the x uses integer division, so width 7
            // also gives 3.
            GRID_HEIGHT = height + 1;
            BlackHoles = new GameObject[GRID_WIDTH, GRID_HEIGHT];
            BlockLookUp = new Block[GRID_WIDTH, GRID_HEIGHT];
            ExploredThisIter = new bool[GRID_WIDTH, GRID_HEIGHT];
            Vector3 center = new Vector3(GRID_WIDTH / 2, height / 2f + .5f, -10);
            Initalizer.MainGameCamera.transform.position = center;
            Initalizer.MovingGroup.transform.position = center;
            Mesh gridMesh = Initalizer.GridObj.GetComponent<MeshFilter>().mesh;
            // Half a texture repeat per cell, so a width of 6 gives a u of 3. The mesh must have
            // at least four vertices, and the backing is scaled to the requested size, without the
            // extra row.
            float uvWidth = width * .5f;
            float uvHeight = height * .5f;
            Vector2[] uvs = gridMesh.uv;
            uvs[0] = new Vector2(0, 0);
            uvs[1] = new Vector2(uvWidth, uvHeight);
            uvs[2] = new Vector2(uvWidth, 0);
            uvs[3] = new Vector2(0, uvHeight);
            gridMesh.uv = uvs;
            Initalizer.GridObj.transform.localScale = new Vector3(width, height, 1);
            OnGridSizeChange();
        }

        /// <summary>
        /// Pending timed events, sorted by ascending StartTime on the CurrentEventRunTime clock.
        /// </summary>
        static LinkedList<TimedEvent> TimedEventList = new LinkedList<TimedEvent>();


        static bool EventsPaused = false;
        public static float _GameSpeed = VisualStuff.Default_Game_Speed;
        private static void AddTimedEvent(TimedEvent e, float BaseStart)
        {
            // The event's start is shifted by BaseStart before insertion. The <= puts it after
            // every event with the same start, so ties keep their insertion order: 0.5 inserted
            // into [0, 0.5, 1] lands after the existing 0.5.
            e.AddBaseTime(BaseStart);
            LinkedListNode<TimedEvent> node = TimedEventList.First;

            while (node != null && node.Value.StartTime <= e.StartTime)
            {
                node = node.Next;
            }
            LinkedListNode<TimedEvent> newNode = new LinkedListNode<TimedEvent>(e);

            if (node == null)
            {
                TimedEventList.AddLast(newNode);
                return ;
            }
            TimedEventList.AddBefore(node, newNode);
        }


        public static float AnimationSpeed
        {
            get
            {
                // Animation stops only while paused after the player has tapped.
                return IsPaused && Spawner.PlayerTapped ? 0 : 1;
            }
        }
        public static float GridSpeed
        {
            get
            {
                return AllowBlockMovement ? 1 : 0;
            }
        }

        public static float GameSpeed
        {
            get
            {
                // The speed comes from the finger-down value or _GameSpeed, plus 0.25 for each
                // released pressure step and 0.25 more at zero. Example: _GameSpeed 1 with
                // PressureReleased 2 gives 1 + 0.75 = 1.75.
                return (InputPlane.IsFingerDown ? VisualStuff.Game_Speed_While_Finger_Is_Down : _GameSpeed) + (.25f*(CurrentVars.PressureReleased+1));
            }
        }

        static void AddGridEventTimedEvents(LinkedList<TimedEvent> List, float BaseTime)
        {
            for (LinkedListNode<TimedEvent> node = List.First; node != null; node = node.Next)
            {
                AddTimedEvent(node.Value, BaseTime);
            }
        }

        public static void AddTimedEvents(GridEvent e)
        {
            // The event runs at once to fill its EventList, and its timeline is scheduled without
            // going through the priority queue.
            e.Run();
            AddTimedEvents_Internal(e.EventList);
        }
        private static void AddTimedEvents_Internal(LinkedList<TimedEvent> List)
        {
            float BaseStart = 0;
            // If a timeline is already running, the new events start relative to its current
            // clock; otherwise the clock has been reset to 0. Example: clock 1.2 and an event
            // offset of 0.3 start it at 1.5.
            if (TimedEventList.Count > 0)
            {
                BaseStart = CurrentEventRunTime;
            }
            AddGridEventTimedEvents(List, BaseStart);
        }
        public static Block SpecialBlockFindLogic(List<Block> Blocks)
        {
            // The block the player just placed wins whenever it is part of the combo.
            if (Blocks.Contains(LastAddedBLock))
            {
                //This isn't a list of blocks in players, this is the actual list of each block in the combo, this seem reduntent.
                return LastAddedBLock;
            }
            //We need to find some midpoints!
            Vector3 mid = Vector2.zero;
            foreach (Block b in Blocks)
            {
                mid.x += b.Pos_X;
                mid.y += b.Pos_Y;
            }
            // The centroid of the block positions; blocks at (0,0), (1,0) and (2,0) give (1,0).
            // The list must not be empty.
            mid /= Blocks.Count;
            List<Block> BlocksCopy = new List<Block>();

            BlocksCopy.AddRange(Blocks);
            SortBydistance.MidPoint = mid;

            // The copy is sorted by distance from the centroid, so the original list keeps its
            // order; the closest block with exactly one life is returned, or null if none has
            // exactly one.
            BlocksCopy.Sort(Sorter);

            Block found = null;

            foreach (Block b in BlocksCopy)
            {
                if (b.Lives == 1)
                {
                    found = b;
                    break;
                }
            }
            return found;
        }
        /// <summary>
        /// Set once the free-mode objective has been shown by Clean, and cleared by ResetGrid.
        /// </summary>
        static bool ShownObjectiveComplete = false;
    }

}
