/*
 * Clears the renderer's sprite on Start. Each frame while it is empty, it takes the named sprite
 * from AnimationLoader once the atlas is loaded, and logs at most one error for a missing atlas or
 * sprite.
 */
using UnityEngine;

public class SpriteRezSwap : MonoBehaviour 
{
	public string Atlas = null;
	public string Sprite = null;
	SpriteRenderer Sr;
	bool LoggedError = false;
	// Use this for initialization
	void Start () 
	{
		Sr = GetComponent<SpriteRenderer>();
		// The sprite shown then always comes from an atlas loaded by AnimationLoader.
		Sr.sprite = null;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!Sr.sprite)
		{
			if(AnimationLoader.HasAtlasLoaded(Atlas))
			{
				if(AnimationLoader.Sprites.ContainsKey(Sprite))
				{
					Sr.sprite = AnimationLoader.Sprites[Sprite];
				}else if(!LoggedError)
				{
					// One flag covers both errors, so only the first problem is logged.
					LoggedError = true;
					Debug.LogError("Cannot find sprite! " + Sprite,gameObject);
				}
			}else if(!LoggedError)
			{
				LoggedError = true;
				Debug.LogError("Atlas not loaded for sprite! " + Atlas,gameObject);
			}
		}
	}
}
