using UnityEngine;

/// <summary>
/// Sits on the root of the Defaults/Spreader prefab, which holds one look per sweep.
/// </summary>
public class SpreaderInfo : MonoBehaviour
{
    /// <summary>
    /// Indexed by the sweep's id: 0 the four-row sweep, 1 the boost's two-row sweep, 2 the two-row
    /// sweep.
    /// </summary>
    public GameObject[] Looks = new GameObject[0];

    /// <summary>
    /// Shows only the look of sweep id.
    /// </summary>
    public void Set(int id)
    {
        for (int i = 0; i < Looks.Length; i++)
        {
            Looks[i].SetActive(i == id);
        }
    }
}
