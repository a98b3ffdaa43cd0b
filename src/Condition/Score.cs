using UnityEngine;

namespace Condition
{
    /// <summary>
    /// Win once Spawner.Score reaches the target; Update does nothing because the score is read
    /// live.
    /// </summary>
    public class Score : ICondition
    {
        //Internal variable, has to be found anyway so just save it
        public float score;

        //If you need to know anything more than the initialisation, you can deal with your condition parameters however you want
        public Score(int score)
        {
            TooltipId = 150;
            this.score = score;
            //when widget wants a visual image of itself, it calls objective visual in conditions, which might ask for some Get we defined below (derived from ICondition)
            Parser.Add("{m}", () => score.ToString("N0"));
            // Current score capped at the target, so the shown value never goes over it.
            Parser.Add("{c}", () => Mathf.Clamp(Spawner.Score, 0, this.score).ToString());
            // Points still needed, kept between 0 and the target; for example a target of 5000
            // with 3200 scored shows 1,800.
            Parser.Add("{d}", () => Mathf.Clamp( score - Spawner.Score, 0, score).ToString("N0"));
        }

        public override string AnalyticName
        {
            get { return "Score";}   
        }

        public override string INT_GetVisualStatus(ConditionStatus s)
        {
            switch (s)
            {
                case ConditionStatus.Gizmos:
                    return NameLookup.Challenges.Generic.Unknown;
                case ConditionStatus.Pause:
                    return NameLookup.Challenges.PauseMenu.Score;
                case ConditionStatus.Gameview:
                    return NameLookup.Challenges.GameViewStatus.Score;
                case ConditionStatus.Objective:
                    return NameLookup.Challenges.ObjectivePopup.Score;
                case ConditionStatus.TallyLose:
                    return NameLookup.Challenges.TallyLose.Score;
                case ConditionStatus.TallyWin:
                    return NameLookup.Challenges.TallyWin.Score;
                case ConditionStatus.Paywall:
                    return NameLookup.Challenges.Generic.Unknown;
                case ConditionStatus.DailyChallenge:
                    return NameLookup.Challenges.DailyChallengeLookup.Score;
                default:
                    return string.Empty;
            }
        }
        
        //process you data after user input (if you are in the challenge manager)
        public override void Update(ConditionType t, object o)
        {
        }

        //return if you meet the condition (if you are in the challenge/ achievement manager)
        public override bool RunCondition()
        {
            return Spawner.Score >= score;
        }
     
        public override float GP()
        {
            // Can go above 1 or below 0; GetProgress clamps it.
            return Spawner.Score / (float)score;
        }

        public override string IconName
        {
            get
            {
                return "ObjectiveScore";
            }
        }
    }
}
