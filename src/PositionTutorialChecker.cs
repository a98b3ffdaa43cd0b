/*
 * A tutorial decoration that accepts its block only on one of a list of expected cells. Each
 * Vector3 holds an arrow flag in x and a grid cell in y and z. On attach it places arrow
 * particles, and a checker with a non-zero ID.x registers itself and hides its arrows until
 * another checker's activation shows them through RunTurnOn. On registration, a correct cell
 * bursts the square, may show a tutorial and clears the arrows. A wrong cell saves the setup in
 * static fields, flashes the screen, destroys the block and gives back a spawn, so that ReInsert
 * can queue a copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PositionTutorialChecker : Decoration
{
    private List<Vector3> ExpectedPositions;
    private bool Reset;
    /// <summary>
    /// x is this checker's own lookup key, and y is the key of the checker whose arrows are shown
    /// when this block is activated; 0 means none.
    /// </summary>
    private Vector2 ID;
    private List<GameObject> Arrows = new List<GameObject>();
    private int TutorialOnActivate = -1;
    private int number = -1;
    /// <summary>
    /// The setup of the last misplaced block, kept so that ReInsert can rebuild it.
    /// </summary>
    static BlockType LastType;
    static List<Vector3> LastPos;
    static List<GameObject> LastArrows;
    static int LastNumber;
    static Vector2 LastID;
    public PositionTutorialChecker(List<Vector3> Pos, int TutorialOnActivate, int number, Vector2 ID, bool reset = false, List<GameObject> Arrows = null)
    {
        // A null list becomes an empty one, which tells Attach to build the arrows itself.
        if (Arrows == null)
            Arrows = new List<GameObject>();
        this.Arrows = Arrows;
        Console.Log("OK :" + TutorialOnActivate);
        this.TutorialOnActivate = TutorialOnActivate;
        ExpectedPositions = Pos;
        Reset = reset;
        this.number = number;
        this.ID = ID;
		
        OnRegister += OnReg;
        OnAttach += Attach;
        OnQueueActivate += Activate;
        OnDestory += () =>
        {
			foreach(GameObject g in Arrows)
				g.GetComponent<TutSquareEvent>().DestroySquare();
			Console.Log("K2");
        };
        OnRemove += () =>
        {
        };
    }

    void Activate()
    {
        Console.Log("Activate: " + TutorialOnActivate + " ; " + Arrows.Count);
        Console.Log(AttachedTo, AttachedTo);
        if (TutorialOnActivate != -1)
        {
				ScreenManager.AddScreen("Tutorial", new System.Collections.Hashtable() { { "TTID", TutorialOnActivate } });

            Spawner.tutorialID = TutorialOnActivate;
        }
        Console.Log(ID + ":" + Reset + ":" + MiniJSON.Json.Serialize(IdLookup));
        if (!Reset && ID.y != 0)
        {
            RunTurnOn((int)ID.y);
        }
    }

    void Attach(Block b)
    {
        AttachedTo = b;
        // Arrows are built only when no list came in, so a reinserted checker keeps the arrows it
        // already had.
        if(Arrows.Count == 0)
        {
            foreach(Vector3 v in ExpectedPositions)
            {
                int c = (int)v.x;
                // A zero x places no arrow for that cell; a reset checker places none at all.
                if(c != 0 && Reset == false)
                {
                    Arrows.Add(MuckBuddieParticles.GetParticle("Arrow", Color.white, new Vector2(v.y, v.z), -1));
                    Console.Log("Creating Arrow " + v);
                    TutSquareAnim tsa = Arrows[Arrows.Count - 1].GetComponentInChildren<TutSquareAnim>();
                    tsa.SetSprite(v);
                    Spawner.Enviroment.Add(Arrows[Arrows.Count - 1]);
                }
            }
        }

        // Registering under ID.x hides the arrows until RunTurnOn is called with that key.
        if (!Reset && ID.x != 0)
        {
            if (IdLookup.ContainsKey((int)ID.x))
                Console.LogError("Unable to create new id for position checker! Already exists!");
            else
                IdLookup.Add((int)ID.x, this);
            Console.Log("Disable:" + Arrows.Count);
            if (Arrows.Count > 0)
            {
                foreach (GameObject g in Arrows)
                    g.SetActive(false);
            }
        }
        // Reset holds only for the first attach.
        Reset = false;
    }

    public static void Clear()
    {
        IdLookup.Clear();
    }

    public static void RunTurnOn(int id)
    {
        if (IdLookup.ContainsKey(id))
        {
            PositionTutorialChecker ptc = IdLookup[id];
            if (ptc.Arrows.Count > 0)
            {
                foreach (GameObject g in ptc.Arrows)
                    g.SetActive(true);
            }
        }
    }
	
	private void ClearArrows()
	{
		Console.Log("=======================" + ID);
		foreach(GameObject g in Arrows)
			g.GetComponent<TutSquareEvent>().DestroySquare();

		Arrows.Clear();
	}

    bool OnReg()
    {
        bool correct = false;
        // A checker with no expected cells accepts any cell, returning false like a correct
        // placement does.
        if(ExpectedPositions.Count == 0)
        {
            return false;
        }
        foreach (Vector3 v in ExpectedPositions)
        {
            // The block position is cut to ints before the compare, so a block at (2.7, 4.0)
            // matches cell (2, 4).
            correct |= ((int)AttachedTo.transform.position.x == v.y &&
                (int)AttachedTo.transform.position.y == v.z);
            if (correct)
            {
                Gridv2.TimedObject.Create(2f, MuckBuddieParticles.GetParticle("TutSquareExplode", Color.white, new Vector2(v.y, v.z), -1));
                if (number != -1)
				{
					ScreenManager.AddScreen("Tutorial", new System.Collections.Hashtable() { { "TTID", number } });
				}
												
				ClearArrows();
				
                return false;
            }
        }
        // On a wrong cell, this is what ReInsert needs to build the same block again.
        LastType = AttachedTo.Type;
        LastPos = ExpectedPositions;
        LastNumber = number;
        LastArrows = Arrows;
        LastID = ID;
        Gridv2.TimedObject.Create(3f, MuckBuddieParticles.GetParticle("ScreenFlash", Color.white, Vector2.zero, -1));
        Gridv2.Grid.DestroyBlockImmediate(AttachedTo);
        // Under a spawn-count lose condition the misplaced block is given back to the count,
        // unless the lose condition is being ignored.
        if (Spawner.GameConditions.LC != null && Spawner.GameConditions.LC is Condition.SpawnCount
            && !Spawner.IgnoreLoseCondition)
        {
            Condition.SpawnCount sc = Spawner.GameConditions.LC as Condition.SpawnCount;
            sc.Count++;
        }
        Spawner.Instance.Current = null;
        return true;
    }

    public static void ReInsert()
    {
		// Passing reset as true with the saved arrow list means the copy builds no new arrows and
		// skips registering ID.x again, which would log a duplicate. A tutorial of -1 skips the
		// popup.
		Block b = Spawner.CreateBlock(BlockState.UserControlled, LastType, new PositionTutorialChecker(LastPos, -1, LastNumber, LastID, true, LastArrows));
        
        Spawner.InsertIntoQueue(b);
        Spawner.SpawnNew();
    }

    /// <summary>
    /// Entries are only added in Attach and are removed all at once by Clear.
    /// </summary>
    private static Dictionary<int, PositionTutorialChecker> IdLookup = new Dictionary<int, PositionTutorialChecker>();
}
