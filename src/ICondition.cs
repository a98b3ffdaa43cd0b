using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for win, loss and constraint conditions; subclasses fill Parser with tag-to-value getters
/// used for the display text.
/// </summary>
public class ICondition
{    // Each challenge could have a parser for both achievements and challenges so they can display dynamically. Condition parameters can ask for the parser
    public Dictionary<string,GetConditionStringValue> Parser=new Dictionary<string,GetConditionStringValue>();

    // Update should process whatever they need. Currently being called after every move
    public virtual void Update(ConditionType t,object o){}

    //If true, you have won or satisfied the challenge. Being called after every move, except from an achievement which is only called when everything is fine
    public virtual bool RunCondition(){return false;}

    //Lets you decide what is to be displayed on each object given their states
    public virtual string INT_GetVisualStatus(ConditionStatus s){return string.Empty;}

    // Condition Variables

    //For objectives in the gameview, we need to also keep track of the objective icon associated the id
    public virtual int TooltipId { get; internal set; }
    public virtual string IconName { get; private set; }

    // Visualization
    public virtual string AnalyticName { get; private set; }

    //decides what to data to show on the fly depending on the object conditionstatus wants / {} are the tags used
    public string GetVisualStatus(ConditionStatus s){
        // A template that already holds tags is used as it is; otherwise the string is treated as
        // a localization key and looked up first.
        string ret = INT_GetVisualStatus(s);
        if (ret.Contains("{"))
        {
            return Parse(ret);
        }
        return Parse(LocalizationImporter.Get(INT_GetVisualStatus(s)));
    }

    //mesh value, badge value, whatever
    public string Gizmos {get{return Parse("{m}");}}

    // value in the counter on top in game
    public string Status{ get{ return GetVisualStatus(ConditionStatus.Gameview);}}
    
    // value in the objective in game
        
    public string ObjectiveValue(){ return GetVisualStatus(ConditionStatus.Objective);}
    
    //completion percentage
    public float GetProgress(){return Mathf.Clamp(GP(),0,1);}
    /// <summary>
    /// Raw progress; callers should use GetProgress, which clamps it to 0..1.
    /// </summary>
    public virtual float GP(){ return 0;}

    public virtual void LastChance(){}

    // process the gets and the variables we setup in the custom derived classes
    public string Parse(string text){
        // Replaces every key in Parser's order; keys that never appear in the text leave it
        // unchanged.
        foreach (KeyValuePair<string, GetConditionStringValue> entry in Parser) {
            text=text.Replace(entry.Key,entry.Value());
        }
        return text;
    }
    
    //returns the data the condition has to serialize for the save load
    public virtual void Serialize(ref IDictionary hash){}
}
