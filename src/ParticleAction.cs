using UnityEngine;

/// <summary>
/// A callback that ParticleCatalog runs on each spawned particle system whose name has a part
/// starting with NameContains.
/// </summary>
public class ParticleAction
{
    public string NameContains;
    public System.Action<ParticleSystem> Action;
}
