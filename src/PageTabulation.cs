/*
 * Runs a tabbed page. Each Transform in TabsTest sits under a tab GameObject, and the tab is
 * identified by that parent's name. Start, and OnFocus unless playingChallenge is set, activate
 * only the startingTab. The static activeTab and targetTab hold the current and requested tab
 * names. TabAnimation plays "ChangeTab" only when they differ; ShowTab switches tabs before
 * playing the named clip on the new active tab, and HideTab plays a clip on the current one.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PageTabulation : ScreenComponent {
	
	public List<Transform> TabsTest = new List<Transform>();
	public GameObject holder;

	public static string targetTab;
	public string startingTab = string.Empty;

	public static string activeTab = null;

	public static bool playingChallenge;

	static PageTabulation _instance;
	public static PageTabulation Instance{get{return _instance;}}
	public PaywallStartTab tab;
	void Start () {		
		// Whichever instance ran Start last is the one Instance returns.
		_instance = this;
		foreach(Transform page in TabsTest)
		{
			if(!page) continue;
			if(page.transform.parent.name == startingTab)
			{
				page.transform.parent.gameObject.SetActive(true);
				activeTab = page.transform.parent.name;
			}
			else{
				page.transform.parent.gameObject.SetActive(false);
			}
		}

	}
	public override void OnFocus (IDictionary args)
	{
		if(!playingChallenge)
		{
			foreach(Transform page in TabsTest)
			{
				if(!page) continue;
				if(page.transform.parent.name == startingTab)
				{
					page.transform.parent.gameObject.SetActive(true);
					activeTab = page.transform.parent.name;
				}
				else{
					page.transform.parent.gameObject.SetActive(false);
				}
			}
			tab.SetDefaultScale();
		}
		// Cleared after every focus, so a set flag skips the reset for one focus only.
		playingChallenge = false;
		holder.GetComponent<Animation>().Play("Become");	
		Console.Log("Enter");	
	}
	public void TabAnimation()
	{
		Console.Log(targetTab + " ; " + activeTab );
		if(targetTab != activeTab)
		{
		GetComponent<Animation>().Play("ChangeTab");
		}
		else
		{
		return;
		}
	}
	public void HideTab(string animName)
	{
		foreach(Transform page in TabsTest)
		{
			if(!page) continue;
			if(page.transform.parent.name == activeTab)
			{
				page.transform.parent.GetComponent<Animation>().Play(animName);
			}
		}
	}
	public void SwitchTabs()
	{
		foreach(Transform page in TabsTest)
		{
			if(!page) continue;
			if(targetTab == page.transform.parent.name)
			{
				page.transform.parent.gameObject.SetActive(true);
				// Every UIWidget in the newly shown tab has Update called directly after the tab
				// is activated.
				var AllWidgetsInOurActiveTab = page.transform.parent.gameObject.GetComponentsInChildren<UIWidget>();
				foreach(var widget in AllWidgetsInOurActiveTab)
				{
				widget.Update();
				}
				activeTab = page.transform.parent.name;
			}
			else
			{
				page.transform.parent.gameObject.SetActive(false);
			}
		}
	}
	public void ShowTab(string animName)
	{
		SwitchTabs();
		foreach(Transform page in TabsTest)
		{
			if(!page) continue;
			if(page.transform.parent.name == activeTab)
			{
				page.transform.parent.GetComponent<Animation>().Play(animName);
			}
		}	
	}
	public void PlayPageAnimations()
	{
		foreach(Transform page in TabsTest)
		{
			if(!page) continue;
			if(page.transform.parent.name == activeTab)
			{
				// Plays on the page itself, not its parent, a clip named after the tab; for
				// example tab "Shop" plays "ShopAnim", and HidePageItems plays "ShopHide".
				page.GetComponent<Animation>().Play(activeTab + "Anim");
			}
		}	
	}
	public void HidePageItems()
	{
		foreach(Transform page in TabsTest)
		{
			if(!page) continue;
			if(page.transform.parent.name == activeTab)
			{
				page.GetComponent<Animation>().Play(activeTab + "Hide");
			}
		}	
	}
}
