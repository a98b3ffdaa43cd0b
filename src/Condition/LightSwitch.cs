/*
 * Runs a win objective in which a set of marked blocks must each be matched, meaning each one is
 * disposed of or turned special. The constructors mark the blocks with a flicker clip, a particle
 * and closed eyes. Update counts new controlled blocks, and every SpawnCount of them posts a
 * LightSwitch grid event carrying this condition. GetNewDestinations can then move the marks to
 * fresh random cells. RunCondition unmarks matched blocks and shrinks the list, GP turns what is
 * left into progress, and Serialize writes the keys that the hash constructor reads back.
 */
using System.Collections;
using System.Collections.Generic;
using Gridv2;
using UnityEngine;

namespace Condition
{
    public class LightSwitch : ICondition
    {
        // the random spots to match this round
        List<Block> Blocks;

        // how many new blocks have to be placed before the lights switch
        int Count;
        /// <summary>
        /// Count is reset to SpawnCount after each switch. total is the starting number of marked
        /// blocks; it stays fixed when blocks are matched or moved and is the denominator for
        /// progress.
        /// </summary>
        int SpawnCount;
        int total;

        /// <summary>
        /// The caller's list object is stored as Blocks, so later removals also change that list.
        /// Count starts at a full SpawnCount.
        /// </summary>
        public LightSwitch(List<Block> Blocks, int SpawnCount)
        {
            for (int i = 0; i < Blocks.Count; i++)
            {
                AddAnimStuff(Blocks[i]);
            }
            Count = this.SpawnCount = SpawnCount;
            
            this.Blocks = Blocks;
            TooltipId = 151;
            total = Blocks.Count;
            
            //when widget wants a visual image of itself, it calls objective visual in conditions, which might ask for some Get we defined below (derived from ICondition)
            Parser.Add("{m}", () => total.ToString("N0"));
            // The lambdas read this.Blocks rather than the parameter, so they follow the list
            // after GetNewDestinations replaces it. For example, with total 5 and 2 blocks left,
            // {c} gives 3 and {d} gives 2.
            Parser.Add("{c}", () => (total - this.Blocks.Count).ToString("N0"));
            Parser.Add("{d}", () => Mathf.Clamp(this.Blocks.Count, 0, total).ToString("N0"));
        }

        public LightSwitch(IDictionary hash)
        {
            List<object> vals = (List<object>)hash["WC-Pos"];
            // Count is restored as saved, so a countdown that was partway through resumes instead
            // of restarting.
            Count = (int)hash["WC-Switch"];
            SpawnCount = (int) hash["WC-SC"];
            List<Block> Blocks = new List<Block>();
            for (int i = 0; i < vals.Count; i++)
            {
                IDictionary coord = (IDictionary)vals[i];
                // Each saved coordinate is looked up on the grid in GameBlock mode to rebuild the
                // marked list.
                Blocks.Add(Gridv2.Grid.GetBlock((int)coord["x"],(int)coord["y"],Gridv2.Grid.BlockReturn.GameBlock));
            }
            for (int i = 0; i < Blocks.Count; i++)
            {
                AddAnimStuff(Blocks[i]);
            }
            this.Blocks = Blocks;
            // total comes from the save rather than from vals.Count, because the saved list may
            // already be shorter after matches.
            total = (int)hash["WC-Total"];
            Parser.Add("{m}", () => total.ToString("N0"));
            Parser.Add("{c}", () => (total - this.Blocks.Count).ToString("N0"));
            Parser.Add("{d}", () => Mathf.Clamp(this.Blocks.Count, 0, total).ToString("N0"));
        }
        
        public override string AnalyticName
        {
            get { return "Flicker";}   
        }

        public override string INT_GetVisualStatus(ConditionStatus s)
        {
            switch (s)
            {
                case ConditionStatus.Gizmos:
                    return NameLookup.Challenges.Generic.Unknown;
                case ConditionStatus.Pause:
                    return NameLookup.Challenges.PauseMenu.Flicker;
                case ConditionStatus.Gameview:
                    return NameLookup.Challenges.GameViewStatus.Flicker;
                case ConditionStatus.Objective:
                    return NameLookup.Challenges.ObjectivePopup.Flicker;
                case ConditionStatus.TallyLose:
                    return NameLookup.Challenges.TallyLose.Flicker;
                case ConditionStatus.TallyWin:
                    return NameLookup.Challenges.TallyWin.Flicker;
                case ConditionStatus.Paywall:
                    return NameLookup.Challenges.Generic.Unknown;
                case ConditionStatus.DailyChallenge:
                    return NameLookup.Challenges.DailyChallengeLookup.Flicker;
                default:
                    return string.Empty;
            }
        }
        
        //process you data after user input (if you are in the challenge manager)
        public override void Update(ConditionType t, object o)
        {
            // Only ControlNewBlock moves the countdown, but the zero check below runs on every
            // update.
            if (t == ConditionType.ControlNewBlock)
            {
                Count--;
            }

            // With SpawnCount 4, the fourth new block brings Count to 0. The event is then posted
            // and Count goes back to 4.
            if (Count <= 0)
            {
                Count = SpawnCount;
                Gridv2.Grid.AddEvent(new Gridv2.GridEvents.LightSwitch(Blocks, this));
            }
        }
        
        
        /// <summary>
        /// Collects every valid cell, draws one random cell per marked block, and makes the result
        /// the new Blocks. It needs at least as many valid cells as there are marked blocks.
        /// </summary>
        public List<Block> GetNewDestinations()
        {
            List<Block> ret = new List<Block>();
            List<Vector2> spots = new List<Vector2>();
            for (int i = 0; i < Gridv2.Grid.GRID_WIDTH; i++)
            {
                for (int j = 0; j < Gridv2.Grid.GRID_HEIGHT; j++)
                {
                    if (IsValidSpot(Gridv2.Grid.GetBlock(i, j)))
                    {
                        spots.Add(new Vector2(i,j));
                    }
                }
            }

            for (int k = 0; k < Blocks.Count; k++)
            {
                Vector2 spot = spots[Random.Range(0, spots.Count)];
                ret.Add(Gridv2.Grid.GetBlock((int)spot.x, (int)spot.y));
                // Removing the drawn cell stops two marks from landing on the same block.
                spots.Remove(spot);
            }
            Blocks = ret;
            return ret;
        }
        
        /// <summary>
        /// Blocks still holds the old marks while this runs, so no new cell can repeat a currently
        /// marked one. Rocks, blockers, blocks with more than one life, specials, bombs and blocks
        /// with a multiplier other than 1 are all refused.
        /// </summary>
        bool IsValidSpot(Block b)
        {
            if (b == null)
            {
                return false;
            }
            if (b.IsRock || b.IsBlocker)
            {
                return false;
            }
            if (b.Lives > 1)
            {
                return false;
            }
            if (Blocks.Contains(b))
            {
                return false;
            }

            if (b.IsSpecial)
            {
                return false;
            }

            if (b.IsBomb)
            {
                return false;
            }

            if (b.Multiplier != 1f)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This overload takes the block as the first element of an argument array.
        /// </summary>
        public void AddAnimStuff(object[] args)
        {
            AddAnimStuff(args[0] as Block);
        }
        
        /// <summary>
        /// Sets the objective score type and flag, then adds a Flicker child that waits the length
        /// of the Tff clip. It parents the flicker particle at the block's centre, hides the normal
        /// eyes and adds a closed-eyes child. IsFlicker marks the block, and ColorSucker's Victory
        /// targeting skips blocks with that mark.
        /// </summary>
        private void AddAnimStuff(Block b)
        {
            b.scoreType = ScoreType.LightBulb;
            b.IsObjective = true;
            
            b.anim.SetState("Default",b.Type);
            b.anim.AddChild("Flicker", new Animv2Clip()
            {
                Depth = 1,
                Anim = "Tff",
                Start_Frame = "flare1",
                OffSet = new Vector3(0,0.1998475f,0),
                Delay = b.anim.GetComponent<Animation>()["Tff"].length
            },b.Type);
            
            var Flick = MuckBuddieParticles.GetParticle("FlickerParticle",b,b.transform.position);
            Flick.transform.parent = b.transform;
            Flick.transform.localPosition = Vector2.zero;
            b.SetParticle(Flick,"Flicker");
            
            b.anim.GetChild("LeftEye").gameObject.SetActive(false);
            b.anim.GetChild("RightEye").gameObject.SetActive(false);
            b.anim.AddChild("Eyes", new Animv2Clip()
            {
                Depth = -1,
                Anim = "Color_EyesClosed",
                Start_Frame = "Color_EyesClosed",
                OffSet = new Vector3(0,-0.01453261f,0),
                Delay = b.anim.GetComponent<Animation>()["Tff"].length
            },b.Type);    
            
            b.IsFlicker = true;
        }
        
        public void RemoveAnimStuff(object[] args)
        {
            RemoveAnimStuff(args[0] as Block);
        }
        
        /// <summary>
        /// Undoes AddAnimStuff and resets the score type to IndividualPlus. Each eye is re-enabled
        /// only if its child exists.
        /// </summary>
        private void RemoveAnimStuff(Block b)
        {
            b.scoreType = ScoreType.IndividualPlus;
            b.IsObjective = false;
            b.SetParticle(null,"Flicker");
            b.anim.RemoveChild("Flicker");
            b.anim.RemoveChild("Eyes");
            if (b.anim.GetChild("LeftEye"))
            {
                b.anim.GetChild("LeftEye").gameObject.SetActive(true);
            }

            if (b.anim.GetChild("RightEye"))
            {
                b.anim.GetChild("RightEye").gameObject.SetActive(true);
            }
            b.IsFlicker = false;
        }

        //return if you meet the condition (if you are in the challenge/ achievement manager)
        public override bool RunCondition()
        {
            // Matches are gathered first so that Blocks is not shrunk while it is being indexed.
            // The list is created only when at least one match is found.
            List<Block> matched = null;

            for (int i = 0; i < Blocks.Count; i++)
            {
                if (Blocks[i].Disposed || Blocks[i].IsSpecial)
                {
                    if (matched ==  null)
                    {
                        matched = new List<Block>();
                    }
                    matched.Add(Blocks[i]);
                }
            }

            if (matched != null)
            {
                for (int i = 0; i < matched.Count; i++)
                {
                    RemoveAnimStuff(matched[i]);
                    Blocks.Remove(matched[i]);
                    // Each matched block plays one randomly chosen sound.
                    RandomMatchSound();
                }
            }
            
            // The condition is met once every marked block has been matched.
            return Blocks.Count == 0;
        }

        private void RandomMatchSound()
        {
            // The integer form of Random.Range excludes its upper bound, so rand is 0 or 1.
            int rand = UnityEngine.Random.Range(0, 2);

            switch (rand)
            {
                case 0:
                    AudioLibrary.CreateAudio("FlickerMatch1");
                    break;
                case 1:
                    AudioLibrary.CreateAudio("FlickerMatch2");
                    break;
            }
            
           
        }
        
        public override float GP()
        {
            // With total 5 and 2 blocks left, progress is 1 - 2/5 = 0.6.
            return 1 - (float)Blocks.Count / (float)total;
        }

        public override string IconName
        {
            get
            {
                return "ObjectiveFlicker";
            }
        }

        /// <summary>
        /// Saved keys must match what the IDictionary constructor reads: WC-Pos, WC-Switch, WC-SC
        /// and WC-Total.
        /// </summary>
        public override void Serialize(ref IDictionary hash)
        {
            List<IDictionary> coords = new List<IDictionary>();
            for(int i=0;i<Blocks.Count;i++)
            {
                // The current positions are saved, so after a switch the moved cells are the ones
                // stored.
                coords.Add(new Hashtable{{"x",Blocks[i].Pos_X},{"y",Blocks[i].Pos_Y}});
            }
            hash.Add("WC-Pos",coords);
            hash.Add("WC-Switch",Count);
            hash.Add("WC-SC",SpawnCount);
            hash.Add("WC-Total",total);
            base.Serialize(ref hash);
        }
    }
}
