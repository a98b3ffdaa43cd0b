/*
 * Turns what is left of the lose condition into bonuses once a level ends. It first sorts blocks
 * below the top row into specials and plain basic-colour non-blockers. For a spawn-count limit,
 * the leftover count becomes a number of picks: each pick lowers the count by five and either
 * transforms a basic block into a special (light-switch or score win) or gives it a splat
 * multiplier (splat win). For a timed limit, every special is ranked up. Pick start times are
 * sampled from JigglePartyRankCurve, and unless the lose condition is ignored a flare particle
 * flies to each target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Gridv2;

namespace Gridv2.GridEvents
{
    public class SpendLeftOverLC : GridEvent
    {
		/// <summary>
		/// Maps a decoration type to its rank from 1 to 3 for RankUp. A decoration type not listed
		/// here throws KeyNotFoundException there.
		/// </summary>
		Dictionary<Type, int> Lookup;
        public SpendLeftOverLC()
        {
			Lookup = new Dictionary<Type, int>()
			{
				{ typeof(Decoration_SM_P1), 1},
				{ typeof(Decoration_SM_P2), 2},
				{ typeof(Decoration_SM_P3), 3}
			};
            ClaimedColumns = AllColumns;
        }
        public override void CreateEvents()
        {
	        float StartTime = 0f;
	        List<Block> Specials     = new List<Block>();
	        List<Block> BasicTargets = new List<Block>();

	        for (int i = 0; i < Grid.GRID_WIDTH; i++)
	        {
		        // The top row (GRID_HEIGHT - 1) is left out of both lists.
		        for (int j = 0; j < Grid.GRID_HEIGHT-1; j++)
		        {
			        Block block = Grid.GetBlock(i, j, Grid.BlockReturn.GameBlock);
			        if (block != null)
			        {
				        if (block.IsSpecial)
				        {
					        Specials.Add(block);
				        }
				        else if (Grid.IsBasicColor(block.Type) && !block.IsBlocker)
				        {
					        BasicTargets.Add(block);
				        }
			        }
		        }
	        }

			if (Spawner.GameConditions.LC is Condition.SpawnCount)
	        {
		        Condition.SpawnCount countCondition = (Condition.SpawnCount)Spawner.GameConditions.LC;
				// LeftOver keeps the original count while DecrementAmount later counts Count down
				// toward -1.
				countCondition.LeftOver = countCondition.Count;

				if(Spawner.GameConditions.WC is Condition.LightSwitch || Spawner.GameConditions.WC is Condition.Score)
				{
					// Score wins use special type 1 and light-switch wins use type 2, passed on to
					// GetBlockandTransform.
					int SpecialType = 1;
					if (Spawner.GameConditions.WC is Condition.LightSwitch)
					{
						SpecialType = 2;
					}
	                // Count 12 gives 12 / 5 + 1 = 3 picks; Count 0 still gives 1.
	                int NumCreate = calcAmount((int)countCondition.Count);
		            int count   = NumCreate;
		            int index   = 0;
		            // The loop stops early if basic targets run out before NumCreate picks are
		            // made.
		            for (int i = 0; i < NumCreate && BasicTargets.Count > 0; i++)
		            {
			            float percent = index / (float)count;
			            // percent runs 0, 1/n, ..., (n-1)/n and is scaled by the time of the
			            // curve's last key, so the picks spread across the curve's whole range.
			            // With 3 picks the curve is read at 0, 1/3 and 2/3 of that time.
			            StartTime = Spawner.Instance.JigglePartyRankCurve.Evaluate(percent*Spawner.Instance.JigglePartyRankCurve.keys[Spawner.Instance.JigglePartyRankCurve.keys.Length-1].time);
			            index++;
			            Block target = BasicTargets[UnityEngine.Random.Range(0, BasicTargets.Count)];
			            BasicTargets.Remove(target);

			            // Per pick: flare at +0.5, count decrement at +0.6, transform at +1.1.
			            AE(new TimedEventCall(StartTime + 0.6f, DecrementAmount, countCondition));
		                AE(new TimedEventCall(StartTime + 1.1f, GetBlockandTransform, target, SpecialType));

			            if (!Spawner.IgnoreLoseCondition)
			            {
				            AE(new TimedEventCall(StartTime+0.5f, delegate(object[] a)
				            {
					            GameObject particle = MuckBuddieParticles.GetParticle("JigglePartyFlare", Color.white, new Vector3(-10, 11.9f, 0.2f),-1);
					            particle.GetComponent<JiggleParticle>().target = Bombscreen.WorldToUI(((Block)a[0]).transform.localPosition);
					            TimedObject.Create(2f, particle);
					            AudioLibrary.CreateAudio("JigglePartyFlare");
				            }, target));	
			            }
		            }
		            // The closing wait is set one second past LastEventTime.
		            AE(new TimedEvent(LastEventTime+1f));
				}
				else if (Spawner.GameConditions.WC is Condition.Splats)
				{
					List<Block> SplatTargets = new List<Block>();
					// A copy is used so removals here leave BasicTargets whole for the refill
					// below.
					SplatTargets.AddRange(BasicTargets);
					
	                int NumCreate = calcAmount((int)countCondition.Count);
		            int count   = NumCreate;
		            int index   = 0;
		            //Splat Specials
		            for (int i = 0; i < NumCreate && SplatTargets.Count > 0 && index < 3; i++)
		            {
			            // index < 3 in the loop condition caps this pass at three picks. These get
			            // multiplier 3; later picks get 2.
			            float percent = index / (float)count;
			            StartTime = Spawner.Instance.JigglePartyRankCurve.Evaluate(percent*Spawner.Instance.JigglePartyRankCurve.keys[Spawner.Instance.JigglePartyRankCurve.keys.Length-1].time);
			            index++;
			            Block target = SplatTargets[UnityEngine.Random.Range(0, SplatTargets.Count)];
			            SplatTargets.Remove(target);

			            // Per pick: flare at +0.5, decrement at +0.633, BeGone2 animation at +1.2,
			            // multiplier at +1.333.
			            AE(new TimedEventCall(StartTime + 1.2f, (args => {((Block) args[0]).anim.Override("BeGone2", true); }), target));
			            
			            if (!Spawner.IgnoreLoseCondition)
			            {
				            AE(new TimedEventCall(StartTime+0.5f, delegate(object[] a)
				            {
					            GameObject particle = MuckBuddieParticles.GetParticle("JigglePartyFlare", Color.white, new Vector3(-10, 11.9f, 0.2f),-1);
					            particle.GetComponent<JiggleParticle>().target = Bombscreen.WorldToUI(((Block)a[0]).transform.localPosition);
					            TimedObject.Create(2f, particle);
					            AudioLibrary.CreateAudio("JigglePartyFlare");
				            }, target));	
			            }
	                    AE(new TimedEventCall(StartTime + 1.33333f, SetMult, target, 3));
	                    AE(new TimedEventCall(StartTime + 0.63333f, DecrementAmount, countCondition));
		            }
		            //Splat Basics
		            if (index < NumCreate)
		            {
			            // If the first pass emptied the copy, it is refilled from BasicTargets,
			            // which the first pass never removed from.
			            if (SplatTargets.Count == 0)
			            {
				            SplatTargets.AddRange(BasicTargets); //just in case
			            }
			           
			            // index carries on from the first pass, so the curve keeps advancing. With
			            // NumCreate 5, indices 0 to 2 were used above and 3 to 4 are used here.
			            while (index < NumCreate && SplatTargets.Count > 0)
			            {
				            float percent = index / (float) count;
				            StartTime = Spawner.Instance.JigglePartyRankCurve.Evaluate(percent *
				                                                                        Spawner.Instance.JigglePartyRankCurve
					                                                                        .keys[
						                                                                        Spawner.Instance
							                                                                        .JigglePartyRankCurve
							                                                                        .keys.Length - 1]
					                                                                        .time);
				            index++;
				            Block target = SplatTargets[UnityEngine.Random.Range(0, SplatTargets.Count)];
				            SplatTargets.Remove(target);

				            AE(new TimedEventCall(StartTime + 1.2f,
					            (args => { ((Block) args[0]).anim.Override("BeGone2", true); }), target));

				            if (!Spawner.IgnoreLoseCondition)
				            {
					            AE(new TimedEventCall(StartTime + 0.5f, delegate(object[] a)
					            {
						            GameObject particle = MuckBuddieParticles.GetParticle("JigglePartyFlare",
							            Color.white, new Vector3(-10, 11.9f, 0.2f), -1);
						            particle.GetComponent<JiggleParticle>().target =
							            Bombscreen.WorldToUI(((Block) a[0]).transform.localPosition);
						            TimedObject.Create(2f, particle);
						            AudioLibrary.CreateAudio("JigglePartyFlare");
					            }, target));
				            }

				            AE(new TimedEventCall(StartTime + 1.33333f, SetMult, target, 2));
				            AE(new TimedEventCall(StartTime + 0.63333f, DecrementAmount, countCondition));
			            }
		            }
		            AE(new TimedEvent(LastEventTime+0.5f));

	            }
	        }
			else if (Spawner.GameConditions.LC is Condition.Timed)
			{
				// count is fixed before the loop while Specials shrinks, so every special is
				// picked exactly once in a random order.
				int count = Specials.Count;
				int index = 0;
				while(index < count)
				{
					float percent  = index / (float)count;
					StartTime = Spawner.Instance.JigglePartyRankCurve.Evaluate(percent*Spawner.Instance.JigglePartyRankCurve.keys[Spawner.Instance.JigglePartyRankCurve.keys.Length-1].time);
					index++;
					Block target = Specials[UnityEngine.Random.Range(0, Specials.Count)];
					Specials.Remove(target);
					
					if (!Spawner.IgnoreLoseCondition) //only use graphical elements
					{
						AE(new TimedEventCall(StartTime+0.5f, delegate(object[] a)
						{
							GameObject particle = MuckBuddieParticles.GetParticle("JigglePartyFlare", Color.white, new Vector3(-10, 11.9f, 0.2f),-1);
							particle.GetComponent<JiggleParticle>().target = Bombscreen.WorldToUI(((Block)a[0]).transform.localPosition);
							TimedObject.Create(2f, particle);
							AudioLibrary.CreateAudio("JigglePartyFlare");
						}, target));
					}

					// SpOneUp plays at +0.65 and RankUp follows at +0.933, where the same
					// animation is restarted part way in.
					AE(new TimedEventCall(StartTime + 0.65f, (args => { ((Block) args[0]).anim.Override("SpOneUp", false); }), target));
					AE(new TimedEventCall(StartTime + 0.9333f, RankUp, target));
					
				}
				AE(new TimedEvent(LastEventTime+0.5f));
			}
			
            base.CreateEvents();
        }
	    private int calcAmount(int count)
	    {
		    // Integer division: counts 0 to 4 give 1, and 5 to 9 give 2.
		    return (count / 5) + 1;
	    }
	    /// <summary>
	    /// Lowers the spawn count by five per pick and clamps it at -1. For example, Count 3
	    /// becomes -2 and is then set to -1.
	    /// </summary>
	    void DecrementAmount(object[] args)
	    {
		    var countCondition = (Condition.SpawnCount) args[0];
		    countCondition.Count -= 5;
		    if (countCondition.Count <= -1)
		    {
			    countCondition.Count = -1;
		    }
	    }

	    void SetMult(object[] args)
	    {
		    var block = (Block) args[0];
		    block.SetMult((int) args[1]);
	    }
	    
	    /// <summary>
	    /// Reads the current rank from the decoration type, raises it by one and caps it at 3: a P2
	    /// decoration becomes rank 3, and P3 stays at 3. It then replays SpOneUp from 0.333 s.
	    /// </summary>
	    void RankUp(object[] args)
	    {
		    var block = (Block) args[0];
		    int rank = Lookup[block.Decoration.GetType()];
		    rank++;
		    if (rank > 3) rank = 3;
		    block.AddSpecial(rank, false);
		    block.anim.Override("SpOneUp",false);
		    block.anim.GetComponent<Animation>()["SpOneUp"].time = 0.3333333f;
	    }
		/// <summary>
		/// Logs the block, then passes it with the special type and the "SpecialMake" tag to
		/// SpecialMatch_4.TransformBlock in the object array form that method takes.
		/// </summary>
		public static void GetBlockandTransform(object[] args)
		{
			Console.Log(args[0]);
			Block blockToTransform               = (Block)args[0];
			int type            = (int)args[1];
			SpecialMatch_4.TransformBlock(new object[] { blockToTransform, type, "SpecialMake" });
		}
    }
}
