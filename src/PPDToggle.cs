/*
 * On Awake, deactivates each non-null object listed in DisableForPPD and destroys each non-null
 * object listed in DestroyForPPD; null entries are skipped.
 */
using UnityEngine;

public class PPDToggle : MonoBehaviour
{
	public GameObject[] DisableForPPD = new GameObject[0];
    public GameObject[] DestroyForPPD = new GameObject[0];

	#region Core Methods

	void Awake()
	{
	    for (int i = 0; i < DisableForPPD.Length; i++)
	    {
	        if (DisableForPPD[i] != null)
	            DisableForPPD[i].SetActive(false);

	    }
        for (int i = 0; i < DestroyForPPD.Length; i++)
        {
            if (DestroyForPPD[i] != null)
                Destroy(DestroyForPPD[i].gameObject);

        }
    }

	#endregion
}
