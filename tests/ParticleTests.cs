using System.Collections;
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

    [Fact]
    public void PooledObjectIsReusedAfterDestory()
    {
        GameObject prefab = new GameObject("Thing");
        prefab.SetActive(false);

        GameObject a = OPManager.Pool[prefab].Instantiate<GameObject>();
        Assert.True(a.activeSelf);
        Assert.True(OPManager.Exists(a));
        OPManager.Destory(a);
        OPManager.Pool[a].Destory(a);
        Assert.False(a.activeSelf);

        Assert.Same(a, OPManager.Pool[prefab].Instantiate<GameObject>());
        Assert.NotSame(a, OPManager.Pool[prefab].Instantiate<GameObject>());
        Assert.False(OPManager.Exists(prefab));
    }

    [Fact]
    public void NamedParticleAppearsTintedAndGoesAway()
    {
        if (ParticleCatalog.ParticleLookup.Count == 0)
            Drain(ParticleCatalog.Init());

        GameObject p = MuckBuddieParticles.GetParticle("Match", Color.red, new Vector3(3, 4, -1), 3);
        Assert.Equal("Match", p.name);
        Assert.Equal(new Vector3(3, 4, -1), p.transform.position);
        ParticleSystem ps = p.GetComponent<ParticleSystem>();
        Assert.Equal(Color.red, ps.startColor);
        Assert.Equal("GameParticles", ps.GetComponent<Renderer>().sortingLayerName);
        Assert.Equal("Watts", MuckBuddieParticles.GetParticle("Match", Color.white, Vector3.zero).GetComponent<Renderer>().sortingLayerName);

        Gridv2.TimedObject.Create(2, p);
        EngineHost.Run(2.1f);
        Assert.True(p == null);
    }

    [Fact]
    public void PieceStateShowsItsColouredFramesAndPoolsItsParts()
    {
        if (Animv2Def.Lookup.Count == 0)
            Drain(Animv2Def.Init());
        AnimationLoader.SwapState("Game");
        GameObject piece = new GameObject("Piece");
        GameObject body = new GameObject("Anim");
        body.transform.parent = piece.transform;
        Animv2Base anim = body.AddComponent<Animv2Base>();

        anim.SetState("Default", BlockType.Red);
        Assert.Equal("RedBody", anim.GetChild("Body").Child.Sr.sprite.name);
        Assert.Equal("RedEyeL", anim.GetChild("LeftEye").Child.Sr.sprite.name);
        Assert.Equal("RedMouth", anim.GetChild("Mouth").Child.Sr.sprite.name);
        Assert.Equal("WattShadow", anim.GetChild("Shadow").Child.Sr.sprite.name);
        Animv2Runner part = anim.GetChild("Body");

        anim.SetState("Null", BlockType.Red, 1, 1, true);
        Assert.Null(anim.GetChild("Body"));
        Assert.False(part.gameObject.activeSelf);

        anim.SetState("Friend", BlockType.Rainbow, 1, 1, true);
        Assert.Equal("RainbowBody", anim.GetChild("Body").Child.Sr.sprite.name);
        Assert.Equal("FriendMouth", anim.GetChild("Mouth").Child.Sr.sprite.name);
        Assert.Contains(part, anim.GetComponentsInChildren<Animv2Runner>());
    }
}
