/*
 * Shows a challenge condition with its icon and tooltip. In banner mode the condition comes from
 * Spawner.currentCond, the condition attached to the game in play, and its localized tooltip text
 * fills the description label. Otherwise DailyChallengeMAnager.AllowDailyChallenge() chooses
 * between today's condition and the next one, toggling the currentChallenge and nextChallenge
 * groups to match. OnFocus builds the display. Update rebuilds it whenever
 * DailyChallengeMAnager.Seed differs from the last seed it drew, and the optional swap button
 * clears the challenge and redraws through OnFocus. Every rebuild destroys the previous icon
 * first, so repeated refreshes do not stack icons under IconPosition.
 */
using UnityEngine;
using System.Collections;

public class FPGizmo_DailyChallenge : ScreenComponent
{
	public Transform IconPosition;
	/// <summary>
	/// Icon instance spawned by ButtonCatalog under IconPosition; it is kept so the next rebuild
	/// can destroy it.
	/// </summary>
	private GameObject Icon;
	public ToolTip TP;

	public GameObject currentChallenge;
	public GameObject nextChallenge;

	public GameObject ChallengeHolder;


	public GameObject SwapDCButton;
	
	public UILabel description;

	/// <summary>
	/// True reads the condition being played from Spawner; false asks DailyChallengeMAnager for the
	/// current or next daily challenge.
	/// </summary>
	public bool isBanner;

	void Start()
	{
		if (SwapDCButton)
		{
			// The click handler is attached only if the button is active here at Start, so
			// AllowSwap becoming true later leaves the button without a handler.
			SwapDCButton.SetActive(DailyChallengeMAnager.AllowSwap);

			if (SwapDCButton.activeSelf)
			{
				NotifyEvents.Create(SwapDCButton).OnClickEvent += () =>
				{
					DailyChallengeMAnager.ClearDC();
					// Redraw after clearing; OnFocus never reads its args, so passing null is
					// fine.
					OnFocus(null);
				};
			}

		}
	}

	public override void OnFocus(IDictionary args)
	{
		if (Icon)
		{
			Destroy(Icon);
		}

		//if Daily Challenge or Survival/Free play 
		if (isBanner)
		{
			//Daily Challenge Banner

			var SendCond = Spawner.currentCond;

            //we need to hide the banner if there is no condition
			if (ChallengeHolder)
			{
                ChallengeHolder.SetActive(SendCond != null);
			}
			
			if (SendCond != null)
			{

				if (TP)
				{
					TP.TooltipID = SendCond.TooltipId;
                    TP.condition = SendCond;
				}
				if (description)
				{
					if (ChallengeHolder)
					{
						ChallengeHolder.SetActive(true);
					}


						// The condition's TooltipId selects the tooltip entry, its Content key is
						// localized, and Parse fills in the condition's own values.
						var toolTip = VisualStuff.HoldToolTips[SendCond.TooltipId];
					var des = LocalizationImporter.Get(toolTip.Content);

						des = SendCond.Parse(des);

					description.text = des;

				}
				if (IconPosition)
				{
					Icon = ButtonCatalog.Get(IconPosition, SendCond.IconName);
					Icon.transform.localEulerAngles = Vector3.zero;
				}
			}
		}
		else
		{

			Console.Log("AllowDailyChallenge?" + DailyChallengeMAnager.AllowDailyChallenge());
			// When no daily challenge is allowed, the else branch hides the holder but still shows
			// the upcoming condition's tooltip and icon.
			if (DailyChallengeMAnager.AllowDailyChallenge())
			{
				//Get Daily Challenge CURRENT
				var SendCond = DailyChallengeMAnager.GetTempCondition(true);
				
				if (ChallengeHolder)
				{
					ChallengeHolder.SetActive(true);
				}

				if (TP)
				{
					TP.TooltipID = SendCond.TooltipId;
                    TP.condition = SendCond;
				}
				if (IconPosition)
				{
					Icon = ButtonCatalog.Get(IconPosition, SendCond.IconName);
					Icon.transform.localEulerAngles = Vector3.zero;
				}

				if (currentChallenge)
				{
					currentChallenge.SetActive(true);
				}
				if (nextChallenge)
				{
					nextChallenge.SetActive(false);
				}

			}
			else
			{

				if(ChallengeHolder)
				{
					ChallengeHolder.SetActive(false);
				}

				var SendCond = DailyChallengeMAnager.GetTempNextCondition();

				if (TP)
				{
					TP.TooltipID = SendCond.TooltipId;
                    TP.condition = SendCond;
				}

				if (IconPosition)
				{
					Icon = ButtonCatalog.Get(IconPosition, SendCond.IconName);
				}

				if (currentChallenge)
				{
					currentChallenge.SetActive(false);
				}
				if (nextChallenge)
				{
					nextChallenge.SetActive(true);
				}

			}
		}

	}

	/// <summary>
	/// Seed drawn by the last Update rebuild; it starts at the int default 0, so the first Update
	/// rebuilds unless Seed is also 0.
	/// </summary>
	int currentSeed;
	
	void Update()
	{
		//DC is counted on seeds
		//So if the game has changed seeds and it's on launch

		if (currentSeed != DailyChallengeMAnager.Seed)
		{
			// A seed change means a different daily challenge, so the display is rebuilt along the
			// same lines as OnFocus.
			if (Icon)
			{
				Destroy(Icon);
			}

			if (isBanner)
			{
				//Daily Challenge Banner
				var SendCond = Spawner.currentCond;
				
				if (SendCond != null)
				{
					if (TP)
					{
						TP.TooltipID = SendCond.TooltipId;
						TP.condition = SendCond;
					}
					if (description)
					{
						if (ChallengeHolder)
						{
							ChallengeHolder.SetActive(true);
						}

						var toolTip = VisualStuff.HoldToolTips[SendCond.TooltipId];
						var des = LocalizationImporter.Get(toolTip.Content);

							des = SendCond.Parse(des);

						description.text = des;

					}
					if (IconPosition)
					{
						Icon = ButtonCatalog.Get(IconPosition, SendCond.IconName);
						Icon.transform.localEulerAngles = Vector3.zero;
					}
				}


				// The banner shows the condition in play, so the current-challenge group.
				if (currentChallenge)
				{
					currentChallenge.SetActive(true);
				}
				if (nextChallenge)
				{
					nextChallenge.SetActive(false);
				}


			}
			else
			{


				if (DailyChallengeMAnager.AllowDailyChallenge())
				{



					//Get Daily Challenge CURRENT
					var SendCond = DailyChallengeMAnager.GetTempCondition(true);
					if (ChallengeHolder)
					{
						ChallengeHolder.SetActive(true);
					}
					if (TP)
					{
						TP.TooltipID = SendCond.TooltipId;
                        TP.condition = SendCond;
					}
					if (IconPosition)
					{
						Icon = ButtonCatalog.Get(IconPosition, SendCond.IconName);
					}

					if (currentChallenge)
					{
						currentChallenge.SetActive(true);
					}
					if (nextChallenge)
					{
						nextChallenge.SetActive(false);
					}

				}
				else
				{
					var SendCond = DailyChallengeMAnager.GetTempNextCondition();

					if (TP)
					{
						TP.TooltipID = SendCond.TooltipId;
                        TP.condition = SendCond;
					}

					if (IconPosition)
					{
						Icon = ButtonCatalog.Get(IconPosition, SendCond.IconName);
					}

					if (currentChallenge)
					{
						currentChallenge.SetActive(false);
					}
					if (nextChallenge)
					{
						nextChallenge.SetActive(true);
					}

				}

			}

			// Recorded only after redrawing, so later frames skip the rebuild until the seed
			// changes again.
			currentSeed = DailyChallengeMAnager.Seed;
		}

	}

}
