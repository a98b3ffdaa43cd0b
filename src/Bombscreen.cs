/*
 * Runs a bomb-targeting screen. OnFocus clears old markers, starts the targeting effect and raises
 * Reload. The next OnUpdate puts a marker over each grid cell that holds a game block or bonus,
 * then calls Clicked on the marker nearest the grid centre. Accept plays the lock animation and
 * starts LockTimer. When OnUpdate counts LockTimer down to zero, the screen is removed and the
 * removal callback launches the bomber at CurrentTarget and spends one Static_Discharge. Close and
 * the back button remove the screen without spending anything.
 */
using UnityEngine;

public class Bombscreen : ScreenComponent
{
	public GameObject PrefabChild;

	private static Camera _uiCamera;

	/// <summary>
	/// Fetched lazily and cached. Unity's bool test on a destroyed Camera is false, so a destroyed
	/// camera is fetched again.
	/// </summary>
	public static Camera uiCamera
	{
		get
		{
			if (!_uiCamera)
			{
				_uiCamera = ScreenManager.MainUICamera.GetComponent<Camera>();
			}
			return _uiCamera;
		}
	}

	private static Bombscreen _instance;

	public static Bombscreen Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// Set by OnFocus and cleared by the first OnUpdate after it, so markers are rebuilt once per
	/// focus.
	/// </summary>
	private bool Reload;

	public GameObject Targeting;

	public GameObject Close;

	public GameObject Accept;

	public ParticleSystem TargetingPS;

	/// <summary>
	/// Seconds left of the lock animation; a value of zero or less means no launch is pending.
	/// </summary>
	private float LockTimer;

	/// <summary>
	/// Markers created by OnUpdate; destroyed again on focus and on Accept.
	/// </summary>
	private System.Collections.Generic.List<GameObject> Spawned = new System.Collections.Generic.List<GameObject>();

	private ParticleSystem[] ps = new ParticleSystem[0];

	private void Start()
	{
		PrefabChild.SetActive(false);
		_instance = this;
		// GetComponentsInChildren includes TargetingPS itself, so the root system also gets the
		// sorting layer.
		ps = TargetingPS.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "GameParticles";
		}
		if (Close)
		{
			NotifyEvents.Create(Close, "ShortButton").OnClickEvent = delegate
			{
				TargetingPS.enableEmission = false;
				Targeting.GetComponent<Animation>().Play("BombTargeting_Exit");
				ScreenManager.RemoveScreen(gameObject, null, true);
			};
		}
		if (Accept)
		{
			NotifyEvents.Create(Accept, "ShortButton").OnClickEvent = delegate
			{
				TargetingPS.enableEmission = false;
				Targeting.GetComponent<Animation>().Play("BombTargeting_Lock");
				for (int j = 0; j < Spawned.Count; j++)
				{
					Object.Destroy(Spawned[j]);
				}
				Spawned.Clear();
				// OnUpdate waits exactly this animation length before it removes the screen and
				// launches.
				LockTimer = Targeting.GetComponent<Animation>()["BombTargeting_Lock"].length;
			};
		}
	}

	private void OnBackButton()
	{
		TargetingPS.enableEmission = false;
		Targeting.GetComponent<Animation>().Play("BombTargeting_Exit");
		ScreenManager.RemoveScreen(gameObject, null, true);
	}

	/// <summary>
	/// Projects through the game camera to screen space, then back out through the UI camera. The
	/// screen z (depth from the game camera) is used as the UI depth, which is why callers
	/// overwrite z.
	/// </summary>
	public static Vector3 WorldToUI(Vector3 world)
	{
		return uiCamera.ScreenToWorldPoint(Initalizer.MainGameCamera.WorldToScreenPoint(world));
	}

	public static Vector3 UIToWorld(Vector3 world)
	{
		return Initalizer.MainGameCamera.ScreenToWorldPoint(uiCamera.WorldToScreenPoint(world));
	}

	public override void OnFocus(System.Collections.IDictionary args)
	{
		for (int i = 0; i < Spawned.Count; i++)
		{
			Object.Destroy(Spawned[i]);
		}
		Spawned.Clear();
		LockTimer = 0f;
		TargetingPS.enableEmission = true;
		Targeting.GetComponent<Animation>().CrossFade("BombTargeting_Enter");
		Targeting.GetComponent<Animation>().CrossFadeQueued("BombTargeting_Idle");
		Reload = true;
		base.OnFocus(args);
	}

	private Vector3 CurrentTarget = Vector3.zero;

	public void SetTarget(Vector3 target)
	{
		CurrentTarget = target;
		Targeting.transform.position = CurrentTarget;
	}

	public override void OnUpdate()
	{
		if (Reload)
		{
			Reload = false;
			Block block = null;
			GameObject marker = null;
			System.Collections.Generic.Dictionary<Vector2, GameObject> markers = new System.Collections.Generic.Dictionary<Vector2, GameObject>();
			Vector3 position;
			// Cell indices (i, j) are used directly as world coordinates.
			for (int i = 0; i < Gridv2.Grid.GRID_WIDTH; i++)
			{
				for (int j = 0; j < Gridv2.Grid.GRID_HEIGHT; j++)
				{
					block = Gridv2.Grid.GetBlock(i, j, Gridv2.Grid.BlockReturn.GameBlock);
					if (!(block == null) || !(GridBonus.Get(i, j) == null))
					{
						marker = NGUITools.AddChild(gameObject, PrefabChild);
						marker.SetActive(true);
						position = WorldToUI(new Vector3(i, j));
						markers.Add(new Vector2(i, j), marker);
						// Keeps the marker's own z so it stays at its UI depth; only x and y come
						// from the grid.
						position.z = marker.transform.position.z;
						marker.transform.position = position;
						Spawned.Add(marker);
					}
				}
			}
			if (Spawned.Count > 0)
			{
				// Starting at 100 means cells 100 or more units from the centre never win. A
				// strictly smaller distance is needed to replace the current best, so on ties the
				// earlier enumerated cell stays.
				float nearestDistance = 100f;
				float distance = 0f;
				GameObject nearest = null;
				Vector2 centre = new Vector2(Gridv2.Grid.GRID_WIDTH / 2, (Gridv2.Grid.GRID_HEIGHT - 1) / 2);
				foreach (System.Collections.Generic.KeyValuePair<Vector2, GameObject> cell in markers)
				{
					distance = Vector2.Distance(cell.Key, centre);
					if (!(distance >= nearestDistance))
					{
						nearestDistance = distance;
						nearest = cell.Value;
					}
				}
				if (nearest)
				{
					nearest.GetComponent<Button_BombSelection>().Clicked();
				}
			}
		}
		// Returns early unless an Accept countdown is running.
		if (!(LockTimer > 0f))
		{
			return;
		}
		LockTimer -= Time.deltaTime;
		Debug.Log(LockTimer);
		if (!(LockTimer <= 0f))
		{
			return;
		}
		Targeting.GetComponent<Animation>().Play("BombTargeting_Exit");
		// Removes the root object of this screen, not gameObject itself. The launch runs only once
		// removal completes.
		ScreenManager.RemoveScreen(base.transform.root.gameObject, delegate
		{
			Gridv2.Grid.AddEvent(new Gridv2.GridEvents.FlyingBiscuitBomber(CurrentTarget));
			Gridv2.TimedObject.Create(2f, ParticleCatalog.GetParticle("BombSelection", CurrentTarget));
			Gridv2.Grid.Play();
			// Spends one charge and saves the change locally before the power-up buttons refresh.
			Defines.Static_Discharge--;
			string store = NameLookup.Store.StoreIdentifiers.StaticDischarge;
			string increment = NameLookup.Store.AnalyticNames.StaticDischarge;
			CloudAndPrefs.SaveToLocal();
			Button_Powerup.Used();
		}, true);
	}
}
