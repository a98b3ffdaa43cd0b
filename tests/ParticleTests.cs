/*
 * Covers pooled and animated visuals: OPManager's per-prefab pools, particle lookups by name in
 * MuckBuddieParticles and ParticleCatalog, and Animv2Base piece states. The catalogs are static
 * and are filled once by draining their init coroutines. Piece switches AnimationLoader to the
 * Game sprites and builds an Animv2Base under a parent object. The animation tests check sprite
 * names per colour and state, that parts dropped by one state go inactive and are reused by a
 * later one, and that overrides and speed changes leave the right clip playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ParticleTests : EngineTest
{
    static void Drain(IEnumerator e)
    {
        while (e.MoveNext())
        {
        }
    }

    /// <summary>A piece's animated part as a Block carries it, with the Game sprites loaded.</summary>
    static Animv2Base Piece()
    {
        if (Animv2Def.Lookup.Count == 0)
            Drain(Animv2Def.Init());
        AnimationLoader.SwapState("Game");
        GameObject body = new GameObject("Anim");
        body.transform.parent = new GameObject("Piece").transform;
        return body.AddComponent<Animv2Base>();
    }

    [Fact]
    public void PooledObjectIsReusedAfterDestory()
    {
        GameObject prefab = new GameObject("Thing");
        prefab.SetActive(false);

        // The pool is indexed by the prefab. The instance is active even though the prefab is not,
        // and Exists is true for the instance but, as the last assert shows, false for the prefab.
        GameObject a = OPManager.Pool[prefab].Instantiate<GameObject>();
        Assert.True(a.activeSelf);
        Assert.True(OPManager.Exists(a));
        OPManager.Destory(a);
        OPManager.Pool[a].Destory(a);
        Assert.False(a.activeSelf);

        // The released instance is the next one handed out. A second request, with none free, gets
        // a new object.
        Assert.Same(a, OPManager.Pool[prefab].Instantiate<GameObject>());
        Assert.NotSame(a, OPManager.Pool[prefab].Instantiate<GameObject>());
        Assert.False(OPManager.Exists(prefab));
    }

    [Fact]
    public void NamedParticleAppearsTintedAndGoesAway()
    {
        if (ParticleCatalog.ParticleLookup.Count == 0)
            Drain(ParticleCatalog.Init());

        // Tinted and placed as asked. The call with a fourth argument puts the particle on the
        // GameParticles sorting layer, while the call without it leaves it on Watts.
        GameObject p = MuckBuddieParticles.GetParticle("Match", Color.red, new Vector3(3, 4, -1), 3);
        Assert.Equal("Match", p.name);
        Assert.Equal(new Vector3(3, 4, -1), p.transform.position);
        ParticleSystem ps = p.GetComponent<ParticleSystem>();
        Assert.Equal(Color.red, ps.startColor);
        Assert.Equal("GameParticles", ps.GetComponent<Renderer>().sortingLayerName);
        Assert.Equal("Watts", MuckBuddieParticles.GetParticle("Match", Color.white, Vector3.zero).GetComponent<Renderer>().sortingLayerName);

        // After two seconds the particle is destroyed, which Unity's overloaded == reports as
        // equal to null.
        Gridv2.TimedObject.Create(2, p);
        EngineHost.Run(2.1f);
        Assert.True(p == null);
    }

    [Fact]
    public void ParticleActionRunsOnItsNamedSystemsUntilRemoved()
    {
        if (ParticleCatalog.ParticleLookup.Count == 0)
            Drain(ParticleCatalog.Init());
        int runs = 0;
        System.Action<ParticleSystem> count = ps => runs++;

        // The same delegate instance goes to both AddAction and RemoveAction so the removal can
        // match it. The action runs on the first lookup only, leaving runs at 1.
        ParticleCatalog.AddAction("Match", count);
        ParticleCatalog.GetParticle("Match");
        ParticleCatalog.RemoveAction("Match", count);
        ParticleCatalog.GetParticle("Match");
        Assert.Equal(1, runs);
    }

    [Fact]
    public void PieceStateShowsItsColouredFramesAndPoolsItsParts()
    {
        Animv2Base anim = Piece();

        // The body, eyes and mouth take sprites named after the colour, while the shadow sprite
        // does not depend on it.
        anim.SetState("Default", BlockType.Red);
        Assert.Equal("RedBody", anim.GetChild("Body").Child.Sr.sprite.name);
        Assert.Equal("RedEyeL", anim.GetChild("LeftEye").Child.Sr.sprite.name);
        Assert.Equal("RedMouth", anim.GetChild("Mouth").Child.Sr.sprite.name);
        Assert.Equal("WattShadow", anim.GetChild("Shadow").Child.Sr.sprite.name);
        Animv2Runner part = anim.GetChild("Body");

        // The "Null" state has no Body. The old Body runner is deactivated rather than destroyed,
        // and after "Friend" it is among the children again.
        anim.SetState("Null", BlockType.Red, 1, 1, true);
        Assert.Null(anim.GetChild("Body"));
        Assert.False(part.gameObject.activeSelf);

        anim.SetState("Friend", BlockType.Rainbow, 1, 1, true);
        Assert.Equal("RainbowBody", anim.GetChild("Body").Child.Sr.sprite.name);
        Assert.Equal("FriendMouth", anim.GetChild("Mouth").Child.Sr.sprite.name);
        Assert.Contains(part, anim.GetComponentsInChildren<Animv2Runner>());
    }

    /// <summary>
    /// A part's clip comes back after overrides; the same state at a new speed takes it; a higher
    /// state before the idle effects are due drops them.
    /// </summary>
    [Fact]
    public void PieceStateKeepsItsPartClipsAndSpeedAndDropsIdleEffectsForAHigherState()
    {
        List<string> errors = new List<string>();
        // Exceptions are collected here and the hook is removed in finally, even when an assert
        // fails.
        Debug.Logged = (type, text) => { if (type == LogType.Exception) errors.Add(text); };
        try
        {
            Animv2Base anim = Piece();
            anim.SetState("FallControl", BlockType.Red);
            // The mouth's Animation is fetched once, so later asserts read the same component
            // after the overrides and the state change.
            Animation mouth = anim.GetChild("Mouth").Child.GetComponent<Animation>();
            anim.GetChild("Mouth").OverrideAnim("FailedImpact", 0);
            anim.GetChild("Mouth").OverrideAnim("FailedSquish", 0);
            anim.GetChild("Mouth").RemoveOverride("FailedSquish");
            Assert.True(mouth.IsPlaying("Float"));

            // Setting the same state again with 2 as its third argument shows up as a speed of 2
            // on the running Float clip.
            anim.SetState("FallControl", BlockType.Red, 2, 1, false, true);
            Assert.Equal(2f, mouth["Float"].speed);

            anim.SetState("Bomb", BlockType.Red);
            // The run passes the point where the idle effects would have been due; the only check
            // is that nothing threw meanwhile.
            EngineHost.Run(3.1f);
            Assert.Empty(errors);
        }
        finally
        {
            Debug.Logged = null;
        }
    }
}
