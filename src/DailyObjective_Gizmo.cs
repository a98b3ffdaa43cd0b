/*
 * Component whose Start and Update methods are empty.
 */
using UnityEngine;

public class DailyObjective_Gizmo : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
