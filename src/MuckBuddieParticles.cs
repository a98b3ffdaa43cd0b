using UnityEngine;

/// <summary>
/// The game's way to spawn a named particle: ParticleCatalog's copy at a position, tinted with a
/// colour and, when asked, put on another sorting layer.
/// </summary>
public class MuckBuddieParticles
{
    /// <summary>
    /// The colour multiplies each system's start colour (white leaves it). SortingLayer is a key of
    /// ParticleCatalog.SortingIds; -1 keeps the catalogue's layer. An unknown name gives null.
    /// </summary>
    public static GameObject GetParticle(string name, Color color, Vector3 position, int SortingLayer)
    {
        GameObject particle = ParticleCatalog.GetParticle(name, position);
        if (particle == null)
            return null;
        foreach (ParticleSystem ps in particle.GetComponentsInChildren<ParticleSystem>())
        {
            ps.startColor *= color;
            if (SortingLayer != -1)
                ps.GetComponent<Renderer>().sortingLayerName = ParticleCatalog.SortingIds[SortingLayer];
        }
        return particle;
    }

    public static GameObject GetParticle(string name, Color color, Vector3 position)
    {
        return GetParticle(name, color, position, -1);
    }

    /// <summary>
    /// Tinted with the block's colour.
    /// </summary>
    public static GameObject GetParticle(string name, Block block, Vector3 position)
    {
        return GetParticle(name, block.BaseColor, position, -1);
    }
}
