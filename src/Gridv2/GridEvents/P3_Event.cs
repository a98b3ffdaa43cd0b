/*
 * Handles a type-3 special: every grid block whose type fits the match colour is zapped and
 * destroyed, then a full cross clear fires from the special. It claims all columns and, like
 * P2_Event, is valid only while the block stays where it was and is not disposed. Each hit block's
 * timeline is zapper at 0.45, lightning end at 0.6, and kill at 0.7. The cross clear starts at
 * 1.35 when anything was hit and at 0 otherwise.
 */
using UnityEngine;

namespace Gridv2{
namespace GridEvents
{
    public class P3_Event : GridEvent
    {
        Block Special;
        Vector2 CachedPos;
        BlockType MatchColor;
        public P3_Event(Block special, BlockType MatchColor)
        {
            Special = special;
            this.MatchColor = MatchColor;
            CachedPos = special.transform.position;
            ClaimedColumns = AllColumns;
        }
        public override int TrackingID{get{return 3;}}
        public override bool IsValid()
        {
            return (Vector2)Special.transform.position == CachedPos && !Special.Disposed;
        }

        public override void CreateEvents()
        {
            AE(new TimedEventCall(0.0f, TimedEventCall.DefaultCreateParticle, 2.0f, "SpecialMatch", Special));
            AE(new TimedEventCall(0.45f, TimedEventCall.DefaultCreateParticle, 1.0f, "LightningRodney", Special));
            bool MatchesFound = false;
            for(int x = 0; x < Grid.GRID_WIDTH; x++)
            {
                for(int y = 0; y < Grid.GRID_HEIGHT; y++)
                {
                    Block b = Grid.GetBlock(x, y, Grid.BlockReturn.GameBlock);
                    if(b == null) 
                        continue;
                    // Treats types as bit flags: a block qualifies when every bit of its type is
                    // also set in MatchColor.
                    if((b.Type & MatchColor) == b.Type)
                    {
                        // Lives are decremented now, while the kill itself waits until 0.7.
                        b.DecrementLife();
                        AE(new TimedEventCall(0.45f, SendOutZappers, b, Special.transform.position));
                        AE(new TimedEventCall(0.6f, TimedEventCall.DefaultCreateParticle, 2.0f, "LightningEnd", b));
                        AE(new TimedEventCall(0.7f, MatchEvent.MatchBlock, b, b.Type, true));
                        AE(new TimedEventCall(0.7f, TimedEventCall.DefaultCreateParticle, 2.0f, "Match", b));
                        MatchesFound = true;
                    }
                }
            }
            if(MatchesFound)
            {
                AE(new TimedEventCall(0.45f, TimedEventCall.DefaultCreateAudio, "Special3MatchLightning"));
                AE(new TimedEventCall(0.7f, TimedEventCall.DefaultCreateAudio, "WattMatch"));
            }
            else
                AE(new TimedEventCall(0.0f, TimedEventCall.DefaultCreateAudio, "Special3Match"));
            // Delays the cross clear until after the lightning kills, or starts it at once when
            // none were found.
            float Base = MatchesFound ? 1.35f : 0.0f;
            AE(new TimedEventCall(Base, TimedEventCall.DefaultCreateParticleWithColor, 2, "SpecialMatch_0", (Color)Block.TypeToColor[BlockType.Rainbow], Special.transform.position));
            AddEvent(P1_Event.Vert(Special, Base));
            AddEvent(P1_Event.Horz(Special, Base));
            AE(new TimedEventCall(LastEventTime + 0.1f, TimedEventCall.DefaultScoreAddType, ScoreType.P3, (Vector2)Special.transform.position, Block.TypeToColor[MatchColor], new float[]{Special.Multiplier}));
            base.CreateEvents();
        }
        public static void SendOutZappers(object[] args)
        {
            // The zapper runs from the special's position, captured when scheduled, to the target
            // block's current position.
            Zapper.Create(0.15f, 0.75f, (Vector3)args[1], ((Block)args[0]).transform.position);
        }
    }
}
}
