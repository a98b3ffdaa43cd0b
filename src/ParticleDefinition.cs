using System.Collections;
using UnityEngine;

/// <summary>
/// One entry of Particles/Definitions: the event name and the prefab under Resources/Particles.
/// System holds the loaded prefab.
/// </summary>
public class ParticleDefinition
{
    public string EventName = string.Empty;
    public string ResourcesPath = string.Empty;
    public GameObject System;

    /// <summary>
    /// Keys as AudioEntry's: "E" the event name, "R" the path below "Particles/".
    /// </summary>
    public void Deserialize(IDictionary dict)
    {
        if (dict.Contains("E"))
            EventName = (string)dict["E"];
        if (dict.Contains("R"))
            ResourcesPath = "Particles/" + (string)dict["R"];
    }
}
