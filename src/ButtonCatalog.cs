using UnityEngine;

/// <summary>
/// Icons and small parts by name: the view at Resources "UI/Buttons/&lt;name&gt;".
/// </summary>
public static class ButtonCatalog
{
    /// <summary>A copy of the named view under parent, at its origin, named as asked.</summary>
    public static GameObject Get(Transform parent, string name)
    {
        GameObject prefab = Resources.Load("UI/Buttons/" + name) as GameObject;
        if (!prefab)
        {
            Console.LogWarning("No button view for " + name);
            return null;
        }
        GameObject icon = NGUITools.AddChild(parent.gameObject, prefab);
        icon.name = name;
        return icon;
    }
}
