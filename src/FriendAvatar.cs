/*
 * Start enables the friend picture, then calls AddFriendsToList and OnChange;
 * OnFacebookStateChange calls OnChange again whenever the login state changes.
 */
using UnityEngine;

public class FriendAvatar : MonoBehaviour
{

	public Texture defaultTexture;
	public UITexture FB_FriendPic;

	int r;

	bool randomFriend;

	void Start ()
	{
		FB_FriendPic.enabled = true;

		AddFriendsToList();

		OnChange ();
		
		
	}
	void OnFacebookStateChange(bool logged)
	{
		{
			OnChange ();;
		}
	}
	public void AddFriendsToList()
	{

	}
	
	public void OnChange()
	{
		

	}
	


	
}
