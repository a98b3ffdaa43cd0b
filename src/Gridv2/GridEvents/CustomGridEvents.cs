/*
 * Defines grid events that each build a timeline in CreateEvents by adding TimedEvent and
 * TimedEventCall entries through AE, with start times in seconds, and then call base.CreateEvents.
 * A TimedEventCall's callback receives its extra constructor arguments as an object array in the
 * order they were passed, so the casts inside each callback must match those positions. The events
 * act on shared static state in Grid, Spawner and Initalizer, and several of them change block
 * lives right away while only the visuals and destruction are deferred. Constructors set Priority,
 * ClaimedColumns and concurrency, which GridEvent uses to schedule the event against others.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Gridv2.GridEvents
{
    public class SpecialMatch_5 : GridEvent
    {
        private Block one;
        private Block two;
        private Vector2 OneStart;
        private Vector2 TwoStart;

        /// <summary>
        /// Start positions are stored only for blocks that exist (Unity's bool conversion), and as
        /// Vector2 so that z is ignored; IsValid compares against these.
        /// </summary>
        public SpecialMatch_5(Block one, Block two)
        {
            this.two = two;
            if (two) TwoStart = two.transform.position;
            _AllowConcurrentEvents = false;
            Priority = 105;
            this.one = one;
            if (one) OneStart = one.transform.position;
            ClaimedColumns = AllColumns;
        }

        public override int TrackingID
        {
            get { return 4; }
        }

        public override bool IsValid()
        {
            // The event becomes invalid only when both blocks have left their start positions; if
            // only one moved, it is still valid unless either block was destroyed by another
            // event.
            if ((Vector2)one.transform.position != OneStart && (Vector2)two.transform.position != TwoStart)
                return false;
            if (one.DestroyedByEvent || two.DestroyedByEvent)
                return false;
            return true;
        }

        public override void CreateEvents()
        {
            Grid.RunSPComboCount();
            Track(3); Track(3);
            if (one)
                AE(new TimedEventCall(0f, TimedEventCall.DefaultCreateParticle, 2f, "SpecialMatch", one));
            // KingsLanding must run before the score call below, because that call reads
            // LastEventTime after KingsLanding has added its per-block calls.
            KingsLanding(0f);
            AE(new TimedEventCall(LastEventTime + .1f, TimedEventCall.DefaultScoreAddType, ScoreType.P3P3,
                                    (Vector2)one.transform.position, Block.TypeToColor[one.Type], new[] { one.Multiplier }));
            AE(new TimedEventCall(0f, TimedEventCall.DefaultCreateAudio, "SpecialMatch5"));
            // The new piece spawns one second after that point, and a bare TimedEvent 0.01 s later
            // follows the spawn call.
            float endTime = LastEventTime + 1.0f;
            AE(new TimedEventCall(endTime, (args) => Spawner.SpawnNew()));
            AE(new TimedEvent(endTime + 0.01f));
            base.CreateEvents();
        }


        /// <summary>
        /// Removes the spawner's current piece and collects every occupied cell of BlockLookUp
        /// except the two matched blocks. It then shuffles them and spreads their start times
        /// evenly over one second: with 20 blocks, moveVal is 0.05 and the last block starts at
        /// 0.95 s. For each block it queues a zapper from one's position at time t, an end particle
        /// at t+0.15 and the match plus its particle at t+0.25.
        /// </summary>
        private void KingsLanding(float startTime)
        {
            if (Spawner.Instance.Current)
            {
                // The piece is removed from Spawned before it is destroyed, and Current is
                // cleared, so later code does not touch the destroyed object.
                Spawner.Instance.Spawned.Remove(Spawner.Instance.Current.gameObject);
                Spawner.Instance.Current.ImmediateDestory();
                Spawner.Instance.Current = null;
            }

            List<Block> Blocks = new List<Block>();
            for (int x = 0; x < Grid.BlockLookUp.GetLength(0); x++)
            {
                for (int y = 0; y < Grid.BlockLookUp.GetLength(1); y++)
                {
                    if (Grid.BlockLookUp[x, y])
                    {
                        Blocks.Add(Grid.BlockLookUp[x, y]);
                    }
                }
            }

            // The two matched blocks are excluded so they are not zapped.
            Blocks.Remove(one);
            Blocks.Remove(two);

            // Swaps each index with a random index from the whole list (Random.Range with ints
            // excludes the max) to randomize the zap order.
            for (int i = 0; i < Blocks.Count; i++)
            {
                int swapi = UnityEngine.Random.Range(0, Blocks.Count);
                Block swap = Blocks[swapi];
                Blocks[swapi] = Blocks[i];
                Blocks[i] = swap;
            }

            float BlockMod = 1f;
            float time = startTime;
            // With no other blocks this float division gives infinity, which is harmless because
            // the loop below then never runs.
            float moveVal = BlockMod / Blocks.Count;
            foreach (Block b in Blocks)
            {
                if (b == Spawner.Instance.Current)
                    continue;

                // Lives are removed at once, while the match itself is delayed, so other code
                // already sees these blocks with no lives left.
                b.AttachDecoration();
                b.DecrementLife(b.Lives);

                // one.transform.position is read now, so every zapper starts from where that block
                // was when the events were built.
                AE(new TimedEventCall(time, SendOutZappers, b, one.transform.position));
                AE(new TimedEventCall(time + 0.15f, TimedEventCall.DefaultCreateParticle, 2f, "LightningEnd", b));
                AE(new TimedEventCall(time + 0.25f, MatchEvent.MatchBlock, b, b.Type, true));
                AE(new TimedEventCall(time + 0.25f, TimedEventCall.DefaultCreateParticle, 2f, "Match", b));
                time += moveVal;
            }
        }

        /// <summary>
        /// args[0] is the target block and args[1] the origin; the origin is cast back to Vector3
        /// and passed first, followed by the block's position at call time.
        /// </summary>
        public static void SendOutZappers(object[] args)
        {
            Zapper.Create(0.15f, 0.75f, (Vector3)args[1], ((Block)args[0]).transform.position);
        }
    }

    public class MMMToasty : GridEvent
    {
        public override int TrackingID
        {
            get { return 0; }
        }

        /// <summary>
        /// The hide call is timed from the clip length read while the events are built, so the
        /// object is deactivated as the animation ends.
        /// </summary>
        public override void CreateEvents()
        {
            float time = 0f;

            AE(new TimedEventCall(time, (args) =>
            {
                Initalizer.Toasty.SetActive(true);
                Initalizer.Toasty.GetComponent<ToastyController>().Reset();
                Initalizer.Toasty.GetComponent<Animation>().Play();

            }));
            time += Initalizer.Toasty.GetComponent<Animation>().clip.length;
            AE(new TimedEventCall(time, (args) => Initalizer.Toasty.SetActive(false)));

            base.CreateEvents();
        }
    }

    public class Bomb : GridEvent
    {
        private Block Attach;
        private string ParticleName;
        private bool fromUI;

        public Bomb(Block b, string Particle, bool FromUI = false)
        {
            ParticleName = Particle;
            Attach = b;
            fromUI = FromUI;
        }

        /// <summary>
        /// Calls queued at the same time 0 follow the order in which they were added.
        /// </summary>
        public override void CreateEvents()
        {
            //Nuke particle
            AE(new TimedEventCall(0f, TimedEventCall.DefaultCreateParticle, 2, ParticleName, Attach));
            if (fromUI)
            {
                // A UI bomb goes through P2_Event.EventExplode with a rainbow bonus instead of
                // BombExplode.
                P2_Event.EventExplode(this, Attach.Pos_X, Attach.Pos_Y, 0f, BlockType.Rainbow);
            }
            else
            {
                AE(new TimedEventCall(0f, BombExplode, Attach.Pos_X, Attach.Pos_Y, Attach.Type, Attach.Multiplier));
                AE(new TimedEventCall(0f, (args) =>
                {
                    // BombExplode also clears the centre cell, which is this block's own position,
                    // so this only acts if the block still has lives when it runs.
                    if (Attach.Lives >= 1)
                    {
                        Attach.DecrementLife();
                        Grid.DestoryBlock(Attach);
                    }
                }));
            }
            base.CreateEvents();
        }
        /// <summary>
        /// Expects args as (x, y, BlockType, float multiplier) and moves x and y to the lower-left
        /// corner of a 3x3 area. For a bomb at (4,6), the corner is (3,5), the ring covers columns
        /// 3–5 and rows 5–7, and the centre is (4,6). A Black bonus is turned into Rainbow.
        /// </summary>
        public static void BombExplode(object[] args)
        {
            int x = (int)args[0] - 1;
            int y = (int)args[1] - 1;
            BlockType Bonus = (BlockType)args[2];
            float multiplier = (float)args[3];
            if (Bonus == BlockType.Black)
            {
                Bonus = BlockType.Rainbow;
            }

            // The bomb centre is the point that ring blocks are flung away from.
            Vector2 origPoint = new Vector2((int)args[0], (int)args[1]);

            Grid.MarkColumnForDirtyAtPosition(x, y);
            Grid.MarkColumnForDirtyAtPosition(x + 1, y);
            Grid.MarkColumnForDirtyAtPosition(x + 2, y);

            List<Vector2> points = new List<Vector2>();
            // Walks the eight cells around the centre: up the left column, across the top, down
            // the right column, then the bottom middle.
            points.Add(new Vector2(x, y));
            points.Add(new Vector2(x, y + 1));
            points.Add(new Vector2(x, y + 2));
            points.Add(new Vector2(x + 1, y + 2));
            points.Add(new Vector2(x + 2, y + 2));
            points.Add(new Vector2(x + 2, y + 1));
            points.Add(new Vector2(x + 2, y));
            points.Add(new Vector2(x + 1, y));
            points.AddRange(points);

            float Base = 0.45f;
            float FlightTime = 0.55f;

            Block block;

            for (int i = 0; i < 8; i++)
            {
                block = Grid.GetBlock((int)points[i].x, (int)points[i].y, Grid.BlockReturn.GameBlock);
                // Ring cells always search with Rainbow whenever any bonus is set; only the centre
                // uses the actual bonus type.
                if (Bonus != BlockType.None)
                    GridBonus.SearchAndUse((int)points[i].x, (int)points[i].y, BlockType.Rainbow, Base, false);

                if (block != null && block.Lives >= 1)
                {
                    block.DecrementLife(block.Lives);
                    List<Vector3> Path = new List<Vector3>();

                    // Only undecorated blocks get the override animation and a two-point flight
                    // path. Decorated blocks get an empty path and zero flight time.
                    if (block.Decoration == null)
                    {
                        block.anim.Override("BombDestroy");

                        // The target lies 10 to 14 units (int Random.Range) from the centre along
                        // the block's direction. A block at (5,6) with centre (4,6) and a roll of
                        // 12 flies to (16,6).
                        Path = new List<Vector3> { block.transform.position, (((Vector2)block.transform.position - origPoint).normalized * UnityEngine.Random.Range(10, 15) + origPoint) };
                    }

                    Grid.DestoryBlock(block, false, Path, Path.Count > 0 ? FlightTime : 0f);

                    // With the default AchieveMult[9] of 1, each ring block scores 35; a zero
                    // multiplier suppresses the popup. The popup delay is 0.45+0.55+0.5 = 1.5 s.
                    int individualScore = (int)(35 * Grid.CurrentVars.AchieveMult[9]);
                    if (individualScore != 0)
                    {
                        Color c = Color.white;
                        if (Block.TypeToColor.ContainsKey(block.Type))
                            c = Block.TypeToColor[block.Type];
                        Spawner.AddScore(ScoreType.Individual, new Vector3(block.Pos_X, block.Pos_Y, -4f), Base + FlightTime + 0.5f, c, true, new float[] { Grid.CurrentVars.AchieveMult[9], block.Multiplier });
                    }
                }
            }
            // The centre block is destroyed without a flight path, after the ring.
            block = Grid.GetBlock(x + 1, y + 1, Grid.BlockReturn.GameBlock);
            if (block != null && block.Lives >= 1)
            {
                block.DecrementLife(block.Lives);
                Grid.DestoryBlock(block);
            }

            if (Bonus != BlockType.None)
                GridBonus.SearchAndUse(x + 1, y + 1, Bonus, Base, false);

            Spawner.AddScore(ScoreType.Bombs, new Vector3(x, y, -4f), Base + FlightTime + 0.5f, Color.white, true, new float[] { Grid.CurrentVars.AchieveMult[9], multiplier });
        }

    }

    public class ForkZapper : GridEvent
    {
        public enum FType
        {
            Top2Gizmo,
            Top2,
            Top4
        }

        /// <summary>
        /// A lazily created template, instantiated from Resources and kept inactive; Unity's null
        /// check recreates it if it was destroyed. SpawnJellyObj clones it and activates each
        /// clone.
        /// </summary>
        private static GameObject _SpreaderRef;

        public static GameObject SpreaderRef
        {
            get
            {
                if (!_SpreaderRef)
                {
                    _SpreaderRef = UnityEngine.Object.Instantiate(Resources.Load("Defaults/Spreader")) as GameObject;
                    _SpreaderRef.name = "_SpreaderRef";
                    _SpreaderRef.SetActive(false);
                }
                return _SpreaderRef;
            }
        }

        private FType Type;
        public ForkZapper(FType type)
        {
            Type = type;
            ClaimedColumns = AllColumns;
        }
        public override void CreateEvents()
        {
            // Top2Gizmo takes the same path as Top4. When validation fails, only a 0.5 s
            // TimedEvent is queued.
            switch (Type)
            {
                case FType.Top4:
                    if (Validate(4))
                        TopFour();
                    else
                        AE(new TimedEvent(0.5f));
                    break;
                case FType.Top2:
                    if (Validate(2))
                        TopTwo();
                    else
                        AE(new TimedEvent(0.5f));
                    break;
                case FType.Top2Gizmo:
                    if (Validate(4))
                        TopFour();
                    else
                        AE(new TimedEvent(0.5f));
                    break;
            }
            base.CreateEvents();
        }

        /// <summary>
        /// Scans amount rows downward starting at GRID_HEIGHT-2 and returns true on the first game
        /// block found. With GRID_HEIGHT 12 and amount 4, it checks rows 10, 9, 8 and 7.
        /// </summary>
        private bool Validate(int amount)
        {
            for (int i = Grid.GRID_HEIGHT - 2; i > Grid.GRID_HEIGHT - 2 - amount; i--)
            {
                for (int j = 0; j < Grid.GRID_WIDTH; j++)
                {
                    if (Grid.GetBlock(j, i, Grid.BlockReturn.GameBlock))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the block in the top row at the centre column, (GRID_WIDTH+1)/2-1 with integer
        /// division (width 5 or 6 gives column 2). It clears that grid cell and returns the block
        /// to the spawner queue as user-controlled.
        /// </summary>
        public void CheckForLastBlock()
        {
            int CenterX = (Grid.GRID_WIDTH + 1) / 2 - 1;
            int CenterY = Grid.GRID_HEIGHT - 1;

            Block block = Grid.GetBlock(CenterX, CenterY, Grid.BlockReturn.GameBlock);
            if (block)
            {
                Grid.BlockLookUp[CenterX, CenterY] = null;
                block.SetState(BlockState.UserControlled);
                Spawner.InsertIntoQueue(block);
                Spawner.Instance.ActivateQueue();
            }
        }

        public void TopTwoGiz()
        {
            float height = 3;

            Vector3 start = new Vector3(-0.5f, Grid.GRID_HEIGHT - height, -2);
            Vector3 end = new Vector3(Grid.GRID_WIDTH - 0.5f, Grid.GRID_HEIGHT - height, -2);

            CheckForLastBlock();

            // The right-edge point is passed as S and the left-edge point as E.
            SpawnJellyObj(SpreaderRef, end, start, 1);

            // The loop visits five row indices, GRID_HEIGHT down to GRID_HEIGHT-4; TopFour visits
            // six.
            for (int i = Grid.GRID_HEIGHT; i >= Grid.GRID_HEIGHT - 4; i--)
                AddRowEvents(i);

            // The 5 s hold matches the 5 s lifetime given to the spreader object in SpawnJellyObj.
            AE(new TimedEvent(5));
        }
        public void TopTwo()
        {
            float height = 3;

            Vector3 start = new Vector3(-0.5f, Grid.GRID_HEIGHT - height, -2);
            Vector3 end = new Vector3(Grid.GRID_WIDTH - 0.5f, Grid.GRID_HEIGHT - height, -2);

            CheckForLastBlock();

            SpawnJellyObj(SpreaderRef, end, start, 2);

            for (int i = Grid.GRID_HEIGHT; i >= Grid.GRID_HEIGHT - 4; i--)
                AddRowEvents(i);

            AE(new TimedEvent(5));
        }

        public void TopFour()
        {
            float height = 3.5f;

            Vector3 start = new Vector3(-0.5f, Grid.GRID_HEIGHT - height, -2);
            Vector3 end = new Vector3(Grid.GRID_WIDTH - 0.5f, Grid.GRID_HEIGHT - height, -2);

            CheckForLastBlock();

            SpawnJellyObj(SpreaderRef, end, start, 0);

            for (int i = Grid.GRID_HEIGHT; i >= Grid.GRID_HEIGHT - 5; i--)
                AddRowEvents(i);

            AE(new TimedEvent(5));
        }

        /// <summary>
        /// Processes columns right to left, each 0.05 s after the previous one, starting at 2 s;
        /// with width 5, x=4 runs at 2.00 s and x=0 at 2.20 s. The indexer advances before the skip
        /// check, so skipped blocks still use up their time slot. Empty cells get a rainbow splat
        /// search instead.
        /// </summary>
        public void AddRowEvents(int y)
        {
            int indexer = 0;
            float Stagger = 0.05f;
            float Base = 2f;

            for (int x = Grid.GRID_WIDTH - 1; x >= 0; x--)
            {
                Block b = Grid.GetBlock(x, y, Grid.BlockReturn.GameBlock);
                float myTime = Stagger * indexer + Base;
                indexer++;

                if (b == null)
                    AE(new TimedEventCall(myTime, TimedEventCall.DefaultFindSplat, x, y, BlockType.Rainbow));
                else
                {
                    if (b.DestroyedByEvent)
                        continue;
                    // A life is taken now, and DestroyedByEvent is set once none remain, so later
                    // rows and events skip the block.
                    if (b.Lives > 0)
                    {
                        b.DecrementLife();
                        if (b.Lives < 1)
                        {
                            b.DestroyedByEvent = true;
                        }

                        AE(new TimedEventCall(myTime, MatchBlockImmediate, b, b.Type, true));

                        List<Block> rocks = Grid.FindRocks(b.Pos_X, b.Pos_Y);
                        foreach (Block r in rocks)
                        {
                            // ready records whether the rock had any life before this hit; the
                            // delayed call destroys the rock only in that case.
                            bool ready = false;
                            if (r.Lives > 0)
                                ready = true;
                            r.DecrementLife();
                            AE(new TimedEventCall(myTime, (args) =>
                            {
                                Block t = (Block)args[0];
                                if ((bool)args[1])
                                    Grid.DestoryBlock(t, true);
                            }, r, ready));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Args are (Block, optional BlockType override, …, optional combo at index 3).
        /// AddRowEvents passes only three args, so Combo is 0 there. A bonus search runs only when
        /// the block has no lives left; the block is then destroyed immediately and scored with its
        /// own multiplier.
        /// </summary>
        public void MatchBlockImmediate(object[] Args)
        {
            Block block = (Block)Args[0];
            BlockType T = block.Type;
            if (Args[1] is BlockType)
                T = (BlockType)Args[1];

            int Combo = 0;
            if (Args.Length > 3)
                Combo = (int)Args[3];

            block.OnMatch(T);
            if (Combo > 0)
            {
                if (block.Lives < 1)
                    GridBonus.SearchAndUse(block.Pos_X, block.Pos_Y, T, 0, Combo > Grid.MINIMUM_COMBO);
            }
            else
            {
                if (block.Lives < 1)
                    GridBonus.SearchAndUse(block.Pos_X, block.Pos_Y, T, 0f);
            }

            Grid.DestroyBlockImmediate(block);
            Spawner.AddScore(block.scoreType, block.transform.position, 0f, block.BaseColor, true, new float[] { block.Multiplier });
        }

        /// <summary>
        /// Clones the inactive template and activates the clone, sets its id and queues the
        /// spreader sound. It moves every child renderer to SortingIds[2], schedules removal after
        /// 5 s, and starts every LocationInterp from S to E.
        /// </summary>
        public void SpawnJellyObj(GameObject Prefab, Vector3 S, Vector3 E, int id)
        {
            GameObject g = UnityEngine.Object.Instantiate(Prefab);
            g.SetActive(true);
            g.GetComponent<SpreaderInfo>().Set(id);
            AE(new TimedEventCall(0f, TimedEventCall.DefaultCreateAudio, "Spreader"));
            Renderer[] R = g.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in R)
            {
                r.sortingLayerName = ParticleCatalog.SortingIds[2];
            }
            TimedObject.Create(5f, g);

            LocationInterp[] interp = g.GetComponentsInChildren<LocationInterp>();
            for (int i = 0; i < interp.Length; i++)
            {
                interp[i].Init(S, E);
            }
        }
    }

    public class JigglePartyPopup : GridEvent
    {
        public JigglePartyPopup()
        {
            Priority = 200;
            ClaimedColumns = AllColumns;
        }

        /// <summary>
        /// The animation runs at 0, and the 2 s TimedEvent keeps the event alive past the 1.717 s
        /// particle lifetime.
        /// </summary>
        public override void CreateEvents()
        {
            AE(new TimedEventCall(0f, RunAnimation));
            AE(new TimedEvent(2f));
            base.CreateEvents();
        }

        private void RunAnimation(object[] args)
        {
            Grid.BlockGlowHelper(BlockType.None);
            // Both particles are centred on the grid: with width 5 and height 10 that is (2, 5).
            // They are scaled by the last zoom so they match the camera.
            GameObject g = MuckBuddieParticles.GetParticle("JiggleParty", Color.white, new Vector3((Grid.GRID_WIDTH - 1) / 2f, Grid.GRID_HEIGHT / 2f, -4.5f), 2);
            g.transform.localScale *= Initalizer.LastZoom;

            Renderer[] R = g.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in R)
            {
                r.GetComponent<Renderer>().sortingOrder = 2;
            }
            TimedObject.Create(1.717f, g);

            GameObject part = MuckBuddieParticles.GetParticle("JellyJamboPS", Color.white, new Vector3((Grid.GRID_WIDTH - 1) / 2f, Grid.GRID_HEIGHT / 2f, -4.5f), 2);
            part.transform.localScale *= Initalizer.LastZoom;
            TimedObject.Create(1.717f, part);

            AudioLibrary.CreateAudio("JigglePartyBG");
        }
    }


    public class FillBottomRow : GridEvent
    {
        private Block Caller;
        private int current;
        public FillBottomRow(Block Caller)
        {
            this.Caller = Caller;
        }
        /// <summary>
        /// At 0.5 s the caller block is destroyed and the queue is shown. Thirteen blocks are then
        /// placed 0.05 s apart: rows 0 and 1 across columns 0–4, then (3,2), (4,2) and (3,3). The
        /// last block lands at 1.10 s, TimeSet ends at 1.15, and the final spawn runs at 2.15 s.
        /// </summary>
        public override void CreateEvents()
        {
            float TimeSet = 0.5f;

            AE(new TimedEventCall(TimeSet, (args) =>
            {
                Spawner.AllowQueueToShow = true;
                Spawner.Instance.ActivateQueue();
            }));

            AE(new TimedEventCall(TimeSet, TimedEventCall.DefaultCreateParticle, 2f, "Match", Caller));
            AE(new TimedEventCall(TimeSet, (args) => { ((Block)args[0]).DestroyImmediate(); }, Caller));

            AddBlockEvent(ref TimeSet, 0, 0, BlockType.Green);
            AddBlockEvent(ref TimeSet, 1, 0, BlockType.Blue);
            AddBlockEvent(ref TimeSet, 2, 0, BlockType.Red);
            AddBlockEvent(ref TimeSet, 3, 0, BlockType.Green);
            AddBlockEvent(ref TimeSet, 4, 0, BlockType.Red);

            AddBlockEvent(ref TimeSet, 0, 1, BlockType.Blue);
            AddBlockEvent(ref TimeSet, 1, 1, BlockType.Red);
            AddBlockEvent(ref TimeSet, 2, 1, BlockType.Green);
            AddBlockEvent(ref TimeSet, 3, 1, BlockType.Blue);
            AddBlockEvent(ref TimeSet, 4, 1, BlockType.Green);

            AddBlockEvent(ref TimeSet, 3, 2, BlockType.Blue);
            AddBlockEvent(ref TimeSet, 4, 2, BlockType.Red);

            AddBlockEvent(ref TimeSet, 3, 3, BlockType.Red);

            AE(new TimedEventCall(TimeSet + 1, (args) =>
            {
                Spawner.AllowQueueToShow = true;
                Spawner.InternalSpawn();
            }));

            base.CreateEvents();
        }

        /// <summary>
        /// Base is passed by ref so that every call advances the shared clock by 0.05 s.
        /// </summary>
        private void AddBlockEvent(ref float Base, int x, int y, BlockType b)
        {
            AE(new TimedEventCall(Base, AddBlock, x, y, b));
            Base += 0.05f;
        }

        private void AddBlock(object[] args)
        {
            int x = (int)args[0];
            int y = (int)args[1];

            // The block is created at rest and positioned directly at its grid cell before
            // Grid.AddBlock registers it.
            Block sp = Spawner.CreateBlock(BlockState.AtRest, (BlockType)args[2], null, false);

            sp.transform.position = new Vector3(x, y, 0);
            sp.SetAnimationState("Default");
            sp.anim.Override("JiggleParty");
            Grid.AddBlock(sp);
        }
    }



}
