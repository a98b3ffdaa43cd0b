using System.Collections.Generic;
using Gridv2;
using UnityEngine;

/// <summary>
/// Drives a single board-wide sucker through timed states; Update counts stateTimer down and
/// EndState picks the next state when it reaches zero, so most states do their work on exit.
/// </summary>
public class ColorSucker : MonoBehaviour
{
    public enum SuckerState
    {
        Change,
        Roar,
        Birth,
        Sucking,
        Infect,
        Dead,
        TakeOver,
        Waiting,
        Victory,
        Loop,
        Frozen,
        Defrost
    }

    /// <summary>
    /// Static so the freeze event and other code can reach the live sucker; with only one set of
    /// statics, a second instance shares this state.
    /// </summary>
    static public SuckerState State = SuckerState.Change;
    private Block b;// The Block which the inky has attached itself to
    private BlockType Target; // The Block's blocktype, before it took IT over
    static public float stateTimer;// The time we need to wait before moving onto the next stat
    private int CurrentSpit;        // Current step out of 3 spits in a run
    private GameObject infection; //infection being sent out
    private bool needRoarSpit;
    private bool needBirthTrans;
    private bool LookForReturn;
    const float TimeToBirth = 0.1f;  //We don't want it to perform Birth logic IMMEDIATELY. It needs to exist for one or two frames before we claim a black as the target
    // Happens immediately upon existance
    const float TimeToTakeOver = 0.65f; // We need to destroy all the blocks/cookies at the inkies postion before the next phase. 30 frames
    // Happens immediately upon existance
    const float TimeToChange = 0.45f; // We need to destroy all the blocks/cookies at the inkies postion before the next phase. 30 frames
    // Happens when birth animation ends
    const float TimeToRoar = 1.06f;  //We want the inky to stare for a bit, eyes have just been opened
    // Happens after Wink anim ends
    const float TimeToWait = 2f; //Inkys time after sucking black/unlocking
    // Happens after Pulsing animation starts. This time specifically includes the farty fart at the end
    const float TimeToSuck = 15f; // The time spent per cycle of sucking and spitting. Equates to roughly 3 spits over the course of the run
    const float TimeToInfect = 0.05f;//We don't want it to perform Infect logic IMMEDIATELY. It needs to exist for one or two frames before we kill it AND spawn a infection
    const float TimeToLoop = 2f; //only for loop --- Losing it
    const float TimeForFreeze = 20f; // Time it stands frozen before melting
    const float TimeToRun = 0.1f;    //We don't want it to perform Infect logic IMMEDIATELY. It needs to exist for one or two frames before we kill it
    const float TimeToDie = 0.1f; // We need to destroy this game object 1 frame after killing it
    const float DefrostTime = 0.65f; // Exact same animation as TakeOver but backwards with diff particle
    const int numberOfSpits = 3;
    const float SpitInterval = 6.5f;
    /// <summary>
    /// The block currently taken over; cleared by Init and set when Birth succeeds, so it is null
    /// until then.
    /// </summary>
    static public Block TBlock = null;
    static public ColorSucker CurrentSucker = null;
    static public GameObject ColorSuckerSplat = null; //No sucker at creation
    /// <summary>
    /// Resets the shared statics and hands them to this instance; any previous sucker component and
    /// splat are destroyed first so two never drive the same state.
    /// </summary>
    public void Init() //Game Manager Reset()
    {
        TBlock = null;
        State = SuckerState.Birth;
        stateTimer = TimeToBirth;
        if (CurrentSucker)
        {
            Destroy(CurrentSucker);
        }

        CurrentSucker = this;
        if (ColorSuckerSplat)
        {
            Destroy(ColorSuckerSplat, 0);
            ColorSuckerSplat = null;
        }
    }

    private void Update()
    {
        // Runs before the pause check so a matched or special-converted host block is noticed even
        // while paused; the Dead guard keeps InkyDestroyed from counting twice.
        if (TBlock != null && (TBlock.Disposed || TBlock.IsSpecial))
        {
            if (State != SuckerState.Dead)
            {
                Gridv2.Grid.CurrentVars.InkyDestroyed++;
                stateTimer = 0;
                State = SuckerState.Dead;
            }
        }

        if (Gridv2.Grid.IsPaused)
        {
            return;
        }

        // Only Sucking runs at grid speed, so the spit cycle keeps pace with play while the other
        // states follow animation speed.
        if (State == SuckerState.Sucking)
        {
            stateTimer -= Time.deltaTime * (Gridv2.Grid.GridSpeed);
        }
        else
        {
            stateTimer -= Time.deltaTime * (Gridv2.Grid.AnimationSpeed);
        }

        // EndState sets the next state and timer, and UpdateState then runs for that new state in
        // the same frame.
        if (stateTimer <= 0)
        {
            EndState();
        }

        UpdateState();
    }

    /// <summary>
    /// The block, if one is taken over yet, is turned back into a plain black rock; InkyDestroyed is
    /// counted here, not in Update.
    /// </summary>
    public void Kill()
    {
        stateTimer = 0;
        State = SuckerState.Dead;
        
        Gridv2.Grid.CurrentVars.InkyDestroyed++; // set inky destroyed to be true, this will trigger the challenge instead of spawning the inky again
        if (!TBlock)
            return;
        TBlock.anim.Reset();
        TBlock.Type = BlockType.Black;
        TBlock.BaseColor = Color.white;
        TBlock.ControlledBySucker = false;
        TBlock.SetAnimationState("HeavyRock");
        Destroy(ColorSuckerSplat, 0);
        ColorSuckerSplat = null;
        
    }
    
    private void UpdateState()
    {
        switch (State)
        {
            case SuckerState.Birth:
                break;
            case SuckerState.TakeOver:
                // t falls from 1 to 0 over the takeover, so the transition particle fires once in
                // roughly the last 20% (about 0.13 s of 0.65 s).
                float t = stateTimer / TimeToTakeOver;
                if (t < 0.2f && needBirthTrans)
                {
                    needBirthTrans = false;
                    Gridv2.TimedObject.Create(2.0f, MuckBuddieParticles.GetParticle("SmoreTrans",
                        Color.white, new Vector3(TBlock.transform.position.x,
                        TBlock.transform.position.y, -4)));
                }
                break;
            case SuckerState.Change:
                break;
            case SuckerState.Waiting:
                break;
            case SuckerState.Sucking:
                transform.position = TBlock.transform.position + Vector3.back;
                // Elapsed time in this cycle; spit n fires once elapsed passes (n-1)*6.5 s, so
                // spits land near 0, 6.5 and 13 s of the 15 s run.
                float OverallTime = TimeToSuck - stateTimer;
                if (CurrentSpit * SpitInterval < OverallTime)
                {
                    CurrentSpit++;
                    LookForReturn = true;
                    TBlock.SetAnimationState("InkySpit");
                    CameraShake.Shake();
                }
                else if (CurrentSpit > 0 && (CurrentSpit - 1) * SpitInterval + 1.08f < OverallTime && LookForReturn)
                {
                    LookForReturn = false;
                    AudioLibrary.CreateAudio("SmoreIdle");
                    TBlock.SetAnimationState("InkyIdle");
                }
                break;
            case SuckerState.Victory:
                if (TBlock)
                {
                    transform.position = TBlock.transform.position + Vector3.back;
                }
                break;
            case SuckerState.Infect:
                transform.localScale = new Vector3(1, 1, 1);
                break;
            case SuckerState.Dead:
                transform.localScale = new Vector3(1, 1, 1);
                break;
        }
 
    }
    /// <summary>
    /// Called when stateTimer runs out; each case chooses the following state and its timer.
    /// </summary>
    private void EndState()
    {
        switch (State)
        {
            case SuckerState.Dead:
                // Effects and sound only play during live gameplay, but score, count and the
                // respawn timer are always applied before the object is destroyed.
                if (ScreenManager.currentState == "Game" && Spawner.GameOverStage == GameState.Play)
                {
                    if (Spawner.FreezeInky && TBlock)
                    {
                        Gridv2.TimedObject.Create(1.7f, MuckBuddieParticles.GetParticle("InkyIceBreak",
                            Color.white, TBlock.transform.position));
                    }

                    AudioLibrary.CreateAudio("SmoreExplode");
                }
                Spawner.AddScore(ScoreType.Inky, transform.position, 0, Color.white);
                Spawner.CSCount++;
                Spawner.SetCSTimer = true;
                Destroy(this.gameObject);
                break;
            
            case SuckerState.Infect:
                Spawner.SetCSTimer = true;
                Destroy(this.gameObject);
                break;
            
            case SuckerState.Frozen:
                Gridv2.TimedObject.Create(1.7f, MuckBuddieParticles.GetParticle("InkyIceMelt",
                    Color.white, TBlock.transform.position));
                State = SuckerState.Defrost;
                stateTimer = DefrostTime;
                break;
            // Defrost reuses DefrostTime for the TakeOver that follows, not TimeToTakeOver, and
            // clears FreezeInky so Change will not freeze again.
            case SuckerState.Defrost:
                TBlock.SetAnimationState("InkyIdle");
                State = SuckerState.TakeOver;
                stateTimer = DefrostTime;
                Spawner.FreezeInky = false;
                break;
            
            //2 State to this. First State just Sets a a few extra targets. Second one does the infection
            case SuckerState.Victory:
                State = SuckerState.Infect;
                stateTimer = TimeToRun;
                if (TBlock)
                {
                    TBlock.SetAnimationState("InkyInfectSpit");
                    // Grid coordinates come from the block's world position cut to int, so this
                    // depends on blocks sitting on whole-number positions.
                    int tPosX = (int) TBlock.transform.position.x;
                    int tPosY = (int) TBlock.transform.position.y;
                    for (int i = tPosX - 1; i <= tPosX + 1; i++)
                    {
                        for (int j = tPosY - 1; j <= tPosY + 1; j++)
                        {
                            if (i == tPosX && j == tPosY)
                            {
                                continue;
                            }

                            Block TempBlock = Gridv2.Grid.GetBlock(i, j);

                            // Any free, non-flicker neighbour in the 3x3 ring can be infected;
                            // black neighbours are listed separately and get picked first.
                            if (TempBlock != null && TempBlock.Decoration == null && TempBlock.IsFlicker == false)
                            {
                                Positions.Add(new Vector2(i, j));
                            }

                            if (TempBlock != null && TempBlock.Type == BlockType.Black)
                            {
                                MarshmallowBlocks.Add(new Vector2(i, j));
                                Console.Log("Added to List? Count = " + MarshmallowBlocks.Count);
                            }
                        }
                    }
                }

                // Up to 3 infections; black neighbours are taken first and also removed from
                // Positions so no cell is chosen twice.
                for (int shotsLeft = 3; shotsLeft > 0 && Positions.Count > 0; shotsLeft--)
                {
                    Vector2 vect;
                    if (MarshmallowBlocks.Count > 0)
                    {
                        vect = MarshmallowBlocks[UnityEngine.Random.Range(0, MarshmallowBlocks.Count)];
                        MarshmallowBlocks.Remove(vect);
                        Positions.Remove(vect);
                    }
                    else
                    {
                        vect = Positions[UnityEngine.Random.Range(0, Positions.Count)];
                        Positions.Remove(vect);
                    }

                    int tPosX = (int) vect.x;
                    int tPosY = (int) vect.y;

                    Block TempBlock = Gridv2.Grid.GetBlock(tPosX, tPosY);

                    // A decorated black block is skipped and shotsLeft is raised, so it does not use up
                    // one of the three shots.
                    if (TempBlock != null && TempBlock.Decoration != null && TempBlock.Type == BlockType.Black)
                    {
                        shotsLeft += 1;
                    }
                    else
                    {
                        infection = Instantiate(Resources.Load("Defaults/Infection")) as GameObject;
                        Vector3 pos = new Vector3(TBlock.transform.position.x, TBlock.transform.position.y, -4);
                        infection.transform.position = pos;
                        Infection script = infection.GetComponent<Infection>();
                        script.endPos = new Vector3(vect.x, vect.y - 0.4f, -4);
                        script.pos = vect;
                        
                        Gridv2.TimedObject.Create(5f, infection);
                    }
                }

                // With at least one infection sent, the fart particle follows it; with none, the
                // host block is turned back into a black rock here.
                if (infection != null)
                {
                    GameObject fart =  MuckBuddieParticles.GetParticle("SmoreFart", Color.white, new Vector3(TBlock.transform.position.x,
                        TBlock.transform.position.y, -4));
                    Gridv2.TimedObject.Create(2.0f, fart);
                    fart.transform.parent = infection.transform;
                }
                else
                {
                    Gridv2.TimedObject.Create(2.0f, MuckBuddieParticles.GetParticle("SmoreFart",Color.white, new Vector3(TBlock.transform.position.x,
                        TBlock.transform.position.y, -4)));
                    TBlock.anim.Reset();
                    TBlock.Type = BlockType.Black;
                    TBlock.BaseColor = Color.white;
                    TBlock.ControlledBySucker = false;
                    TBlock.SetAnimationState("HeavyRock");
                }
            
                break;
            case SuckerState.Sucking:
                // InkyType 1 loops straight back into sucking; 2 goes to Waiting, which leads to
                // the roar once three spits are done; any other value leaves the state in Sucking
                // with the timer below zero.
                if (Spawner.InkyType == 1)
                {
                    State = SuckerState.Loop;
                    stateTimer = TimeToLoop;
                }
                else if (Spawner.InkyType == 2)
                {
                    State = SuckerState.Waiting;
                    stateTimer = TimeToLoop;
                }
                break;
            //Here for debugging purposes only. After 3 spits we go back to sucking
            case SuckerState.Loop:
                State = SuckerState.Sucking;
                stateTimer = TimeToSuck;
                CurrentSpit = 0;
                break;
            case SuckerState.TakeOver:
                TBlock.SetAnimationState("InkyBirth");
                AudioLibrary.CreateAudio("SmoreBirth");
                needRoarSpit = true;
                State = SuckerState.Change;
                stateTimer = TimeToChange;
                break;
            case SuckerState.Birth:
               // An empty InkyList means nothing can be taken over, so the sucker dies right away.
               if (Spawner.InkyList.Count == 0)
               {
                   State = SuckerState.Dead;
                   stateTimer = TimeToDie;
               }
               else
               {
                  Block randomBlockAwesome = null;
                  if (Spawner.IsFreeMode)
                  {
                    randomBlockAwesome = Spawner.InkyList[UnityEngine.Random.Range(0,Spawner.InkyList.Count)];
                  }
                  else
                  {
                    randomBlockAwesome = Spawner.InkyList[0];
                  }
                   // A null entry retries Birth after TimeToBirth and does not give up.
                   if (randomBlockAwesome == null)
                   {
                       State = SuckerState.Birth;
                       stateTimer = TimeToBirth;
                   }
                   else if (Spawner.InkyList.Count == 0)
                   {
                       State = SuckerState.Dead;
                       stateTimer = TimeToDie;
                   }
                   else
                   {
                       TBlock = randomBlockAwesome;
                       TBlock.SetLives(1);
                       TBlock.ControlledBySucker = true;
                       TBlock.SetAnimationState("InkyTakeOver");
                       needBirthTrans = true;
                       State = SuckerState.TakeOver;
                       stateTimer = TimeToTakeOver;
                       AudioLibrary.CreateAudio("SmoreChange");
                   }
               }
                break;
            
            case SuckerState.Change:
                if (Spawner.FreezeInky)
                {
                    FMHOD();
                }
                else
                {
                    TBlock.SetAnimationState("InkyIdle");
                    State = SuckerState.Waiting;
                    stateTimer = TimeToWait;
                    AudioLibrary.CreateAudio("SmoreIdle");
                }
                break;
            
            case SuckerState.Roar:
                // Three spits finish the run and lead into the infection; otherwise it goes back
                // to waiting.
                if (CurrentSpit == 3)
                {
                    State = SuckerState.Victory;
                    stateTimer = TimeToInfect;
                }
                else
                {
                    TBlock.SetAnimationState("InkyIdle");
                    State = SuckerState.Waiting;
                    stateTimer = TimeToWait;
                }
                 break;

            case SuckerState.Waiting:
                if (CurrentSpit == 3)
                {
                    TBlock.SetAnimationState("InkyRoar");
                    AudioLibrary.CreateAudio("SmoreFart");
                    State = SuckerState.Roar;
                    stateTimer = TimeToRoar;

                    Gridv2.TimedObject.Create(2.0f, MuckBuddieParticles.GetParticle("SmoreRoar",Color.white, 
                        new Vector3(TBlock.transform.position.x, TBlock.transform.position.y, -4)));
                    CameraShake.Shake();
                }
                else
                {
                    State = SuckerState.Sucking;
                    stateTimer = TimeToSuck;
                }
                
                break;
        }
    }

    /// <summary>
    /// Static so the freeze can be applied from outside the instance; it needs TBlock to be set.
    /// </summary>
    public static void FMHOD()
    {
        Gridv2.Grid.AddEvent(new Gridv2.GridEvents.FMHOD(TBlock.transform.position));
        TBlock.SetAnimationState("InkyIdle");
        State = SuckerState.Frozen;
        stateTimer = TimeForFreeze;
    }

    public static bool changeToIdle = false;
    
    public List<Vector2> Positions = new List<Vector2>();
    public List<Vector2> MarshmallowBlocks =new  List<Vector2>();
}
