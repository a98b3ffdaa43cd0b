/*
 * Its public one-string methods spawn a named white particle at this object's position, put the
 * particle on this object's layer and pass it to TimedObject with 2 seconds, play a named sound,
 * or call ColorScreen.Instance.SetNewBlock.
 */
using Gridv2;
using UnityEngine;

public class AnimationSpawnParticle : MonoBehaviour
{
	public void SpawnParticle(string ParticleName)
	{
		GameObject particle = MuckBuddieParticles.GetParticle(ParticleName, Color.white, transform.position, -1);
		SetLayerOnAll(particle, gameObject.layer);
		TimedObject.Create(2f, particle);
	}

	private static void SetLayerOnAll(GameObject root, int layer)
	{
		Transform[] children = root.GetComponentsInChildren<Transform>(true);
		foreach (Transform child in children)
		{
			child.gameObject.layer = layer;
		}
	}

	public void SoundEffect(string SoundName)
	{
		AudioLibrary.CreateAudio(SoundName);
	}

	public void ColorSwap(string s)
	{
		ColorScreen.Instance.SetNewBlock();
	}
}
