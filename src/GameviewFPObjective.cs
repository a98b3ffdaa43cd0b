/*
 * Runs an in-game objective widget over animated stages: stage 0 while the world challenge is
 * unfinished, a completion step that plays stage 0 out and sets State to 2, and stage 1 while
 * friend data is present. OnUpdate counts StateTimer down and only changes state once it reaches
 * zero, so each animation plus its padding plays out first. OnFocus and Reset restore State -1 and
 * rewind every stage. Instance holds the most recently awakened component.
 */
using UnityEngine;
using System.Collections;

public class GameviewFPObjective : ScreenComponent
{
	public int State = -1;

	public float StateTimer =0;
	public Animation[] Stages;

	string SetMID = "";

	public static GameviewFPObjective Instance;

	public UILabel FriendName;

	public UILabel Score;

	public UITexture ProfilePic;




	public override void OnFocus(IDictionary args)
	{
		Reset();
	}

	public void Reset()
	{

		State = -1;
		atCap = false;
		Wait = false;
		for (var i = 0; i < Stages.Length; i++)
		{
			if (Stages[i])
			{
				Stages[i].Play("ConnectionIn");
				// Play, Sample and Stop pose the stage at the first frame of ConnectionIn without
				// letting it run.
				Stages[i].Sample();
				Stages[i].Stop();
			}
		}
		FriendData = null;
	}



	IDictionary FriendData;

	bool atCap;

	bool Wait;
	int CachedScore;

	public override void OnUpdate()
	{
		if (StateTimer>0)
		{
			StateTimer-=Time.deltaTime;
		}
		if (StateTimer<=0)
		{

			//player has not achevived world challenge yet
			if (Spawner.GameConditions.WC!=null && Spawner.GameConditions.WC.GetProgress () != 1.0f )
			{
				SwapState(0);
			}
			else if (State==0 && Spawner.GameConditions.WC!=null && Spawner.GameConditions.WC.GetProgress ()==1.0f)
			{
				// Completion takes two timer expiries: the first only sets Wait and a 5-second
				// timer, the next plays stage 0 out.
				if (Wait)
				{
					if (Stages[State])
					{
						Stages[State].Play("ConnectionOut");
						StateTimer = Stages[State]["ConnectionOut"].length+2.0f;
					}
					// State 2 has no stage of its own, so SwapState never plays it out.
					State = 2;
				}
				else
				{
					Wait = true;
					StateTimer = 5;
				}

			}
			else if (State==1 && !atCap && CachedScore < Spawner.Score)
			{
				// The friend stage ends once the game score passes CachedScore.
				State = -1;
				if (Stages[1])
				{
					Stages[1].Play("ConnectionOut");
					StateTimer = Stages[1]["ConnectionOut"].length+3.0f;
				}
			}
			else if (FriendData!=null)
			{

				SwapState(1);
			}

		
		}
		base.OnUpdate();
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{

	}



	void OnRecieve (int level, IDictionary Data)
	{
		// Only level -1 clears the cap flag and the friend data; any other level is ignored.
		if (level != -1)
		{
			return;
		}

		atCap = false;
		FriendData = null;
	}

	public void SwapState(int state)
	{
		if (State == state)
		{
			return;
		}
		if (State!=-1)
		{
			if (State != 2 && Stages[State])
			{
				Stages[State].Play("ConnectionOut");
				StateTimer = Stages[State]["ConnectionOut"].length + 3.0f;
			}
		}

		if (Stages[state])
		{
			Stages[state].Play("ConnectionIn");
			StateTimer = Stages[state]["ConnectionIn"].length + 3.0f;
		}
		else
		{
			StateTimer =0;
		}

		State = state;

	}


}
