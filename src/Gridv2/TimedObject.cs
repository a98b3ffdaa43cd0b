/*
 * Pooled timers that hold a GameObject and end it when their lifetime runs out. Create takes a
 * timer from the OPManager pool keyed by a template built on first use. It tracks the timer in a
 * static list when it is created during play with the grid unpaused, so ClearTimedObjects can end
 * those timers early. End recycles or destroys the held object and returns the timer to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Gridv2
{
    //Used to create particles that don't clear when being GO for level select
    public class TimedObject : MonoBehaviour
    {
        public float Life;
        public GameObject Reference;

        public bool RemoveOnReset;

        private static GameObject _Default;

        private static List<TimedObject> Objects = new List<TimedObject>();
        static int currentID = 0;
        public static GameObject Prefab
        {
            get
            {
                if ( !_Default )
                {
                    // The template stays inactive, so the template itself never runs Update.
                    _Default = new GameObject();
                    _Default.name = "GridAnimationTimerObj";
                    _Default.SetActive(false);                    
                    _Default.AddComponent<TimedObject>();
                }
                return _Default;
            }
        }

        public void Reset(float NewTime, GameObject Ref)
        {
            Reference = Ref;
            Life = NewTime;
        }

        void Update()
        {
            // A timer whose Life is 0 or negative never counts down, so it ends only through End
            // or ClearTimedObjects.
            if ( Life > 0 )
            {
                if (!Spawner.GameOverStage.Equals(GameState.Play) || !Spawner.PlayerTapped)
                {
                    Life -= Time.deltaTime;
                }
                else
                {
                    // During play after the player taps, time is scaled: with AnimationSpeed 2, a
                    // Life of 1 ends after 0.5 seconds.
                    Life -= Grid.AnimationSpeed * Time.deltaTime;
                }
                if (Life <= 0)
                {
                    End();
                }
            }
        }

        public void End()
        {
            if ( Reference )
            {                
                // A SubscribeForPP under the held object is detached first and recycled
                // separately, so it survives the destruction of its parent.
                SubscribeForPP sub = Reference.GetComponentInChildren<SubscribeForPP>();
                if ( sub )
                { 
                    // unparent if needed
                    sub.transform.parent = null;
                    sub.Recycle();

                }
               
                if (OPManager.Exists(Reference))
                    OPManager.Destory(Reference);
                else
                    GameObject.Destroy(Reference);

                Reference = null;
            }

            if( RemoveOnReset )
            {
                Objects.Remove(this);
            }

            // Only a timer with exactly one child removes that child; with more children, none are
            // removed.
            if ( transform.childCount == 1 )
            {
                GameObject.Destroy(this.transform.GetChild(0).gameObject);
            }

            OPManager.Destory(this.gameObject); // recyle this into the pool
        }

        public static GameObject Create( float LifeTime , GameObject ToHold )
        {
            GameObject NewTimer = OPManager.Pool[Prefab].Instantiate<GameObject>();
            TimedObject Timer = NewTimer.GetComponent<TimedObject>();
            Timer.Reset(LifeTime, ToHold);
            // Timers created outside play or while the grid is paused are left out of Objects, so
            // ClearTimedObjects ignores them.
            Timer.RemoveOnReset =  (Spawner.GameOverStage.Equals(GameState.Play) && !Grid.IsPaused);
            if ( Timer.RemoveOnReset )
            {
                Objects.Add(Timer);
            }
            return Timer.gameObject;
        }
        public static void ClearTimedObjects()
        {
            // The list is copied because End removes timers from Objects during the loop.
            List<TimedObject> Objs = new List<TimedObject>(Objects);
            for (int i = 0; i < Objs.Count; i++)
            {
                Objs[i].End();
            }
        }
    }
}
