using UnityEngine;

/// <summary>
/// Tests that run frames share the engine stand-in's one scene, so they run one at a time and
/// each starts from an empty scene.
/// </summary>
[Xunit.CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

public abstract class EngineTest
{
    protected EngineTest()
    {
        EngineHost.Reset();
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
    }
}
