using System.Collections;
using System.Collections.Generic;
using Condition;
using UnityEngine;

/// <summary>
/// Groups one win condition, one loss condition and extra constraints for a challenge.
/// </summary>
public class Conditions
{
    //WC = WinCondition
    //LC = LossCondition
    //Containts = Any possible constraints in your challenge
    public ICondition WC,LC;
    public int TargetScore;
    
    List<ICondition> Constraints=new List<ICondition>();

    // Each challenge takes a Win, a Loss condition, and a list of condition constraints
    public Conditions(ICondition Win,ICondition Loss,params ICondition[] Constrains){
        WC=Win;
        LC=Loss;
        Constraints.AddRange(Constrains);
    }
    
    public void setTargetScore(int tar)
    {
        TargetScore = tar;
    }

    //Used by editor to translate the objective found in each condition through a Get
    public string GenerateObjective()
    {
        // Needs WC to be set; unlike the other members it does not check for null.
        return WC.ObjectiveValue();
    }

    //Update every condition (except for the ones in Achievements) to contain all the updated data such as numbers of times everything has been popped
    public void Update(ConditionType t,object o){
        if(WC!=null)WC.Update(t,o);
        if(LC!=null)LC.Update(t,o);
        for (int i = 0; i < Constraints.Count; i++) {
            Constraints[i].Update(t,o);
        }
    }
    
    //After each move Check if you passed the WC (told the achievement manager everything is still good)
    public bool CheckForWin(){
        bool TimeCheck = true;
        // With a timed loss condition, a win also needs the time to run out and spawning to still
        // be wanted, so reaching the target early does not end the game.
        if (LC != null && LC is Condition.Timed)
        {
            TimeCheck = (LC as Condition.Timed).TimeRemaining <= 0.0f && Spawner.WantToSpawn;
        }
        return WC != null && (WC.RunCondition() && TimeCheck);
    }
    
    //After each move Check if you failed the LC
    public bool CheckForLoss(){
        return LC!=null?LC.RunCondition():false;
    }

    public static void TempAction(int i)
    {
        ScreenManager.AddScreen("MainMenu");
    }

    /// <summary>
    /// Search order is WC, then LC, then constraints; the first match is returned, or null.
    /// </summary>
    internal ICondition GetOfType<T>() where T:ICondition
    {
        if (WC is T)
        {
            return WC;
        }
        
        if (LC is T)
        {
            return LC;
        }

        for (int i = 0; i < Constraints.Count; i++)
        {
            if (Constraints[i] is T)
            {
                return Constraints[i];
            }
        }

        return null;
    }

    public void LastChance()
    {
        if(WC!=null)WC.LastChance();
        if(LC!=null)LC.LastChance();
        for (int i = 0; i < Constraints.Count; i++) {
            Constraints[i].LastChance();
        }

    }
    
    /// <summary>
    /// Only WC and LC are saved; constraints do not write into the save.
    /// </summary>
    public IDictionary Serialize()
    {
        IDictionary ret = new Hashtable();
        if(WC!=null)WC.Serialize(ref ret);
        if(LC!=null)LC.Serialize(ref ret);
        return ret;
    }
}
