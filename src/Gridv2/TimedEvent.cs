/*
 * Defines events that carry a start time. Subclasses of the base type run a callback with a
 * positional argument array, hand a GameObject to a TimedObject timer, or pause grid events until
 * they clear. The static Default methods are ready-made callbacks for TimedEventCall; each casts
 * its args by fixed position, so a wrong order or type throws an InvalidCastException.
 */
using UnityEngine;
namespace Gridv2
{
    //Basic Event used to inform of a timed Event type
    public class TimedEvent
    {
        public float StartTime { get; private set; }

        public TimedEvent(float Time)
        {
            StartTime = Time;
        }
        /// <summary>
        /// Adds this amount of time to the start time.
        /// </summary>
        /// <param name="time"> Amount of time to add </param>
        public void AddBaseTime(float time)
        {
            // Shifts the event later, so a StartTime of 1.5 plus 0.25 becomes 1.75.
            StartTime += time;
        }
        public virtual void Run()
        {
            
        }
        public override string ToString()
        {
            return "Empty, or not supported";
        }
    }
    //Used to communicate an Event we wish to call
    public class TimedEventCall : TimedEvent
    {
        System.Action<object[]> Callback;

        public object[] args;

        public TimedEventCall(float StartTime, System.Action<object[]> Callback, params object[] args) : base(StartTime)
        {
            this.Callback = Callback;
            this.args = args;
        }
        public override void Run()
        {
            // A null callback makes Run do nothing, and ToString reports that case.
            if (Callback != null)
                Callback(args);
        }

        /// <summary>
        /// Args are: [0] lifetime, [1] effect name, [2] the Block whose position is used, and an
        /// optional [3] up vector.
        /// </summary>
        public static void DefaultCreateParticle(object[] args)
        {            
            Block b =  (Block)args[2];
            string effect = (string)args[1];
            float time = 0;

            // An int lifetime such as 3 becomes 3.0; any other type logs the type and falls back
            // to 1 second.
            if (args[0] is float)
                time = (float)args[0];
            else if (args[0] is int)
                time = (int)args[0];
            else
            {
                time = 1;
                Console.Log("Unknown Args cast! " + args[0].GetType());
            }
                

            GameObject particle = MuckBuddieParticles.GetParticle(effect, b, b.transform .position);

            if(args.Length > 3)
                particle.transform.up = (Vector3)args[3];

            TimedObject.Create(time,particle);
        }
        /// <summary>
        /// args: [0] lifetime as float or int, [1] effect name, [2] Color or Color32, [3] position,
        /// optional [4] up direction.
        /// </summary>
        public static void DefaultCreateParticleWithColor(object[] args)
        {
            // Accepts either a Color32 or a Color; a Color32 is implicitly converted to Color.
            Color color = args[2] is Color32 ? (Color32)args[2] : (Color)args[2];
            string effect = (string)args[1];
            float time = 0;

            if (args[0] is float)
                time = (float)args[0];
            else if (args[0] is int)
                time = (int)args[0];
            else
            {
                time = 1;
                Console.Log("Unknown Args cast! " + args[0].GetType());
            }

            Vector3 pos =(Vector3)args[3];

            GameObject particle = MuckBuddieParticles.GetParticle(effect, color, pos);

            // The up direction is applied only when a fifth argument exists.
            if (args.Length > 4)
                particle.transform.up = (Vector3)args[4];

            TimedObject.Create(time, particle);
        }
        public static void DefaultFindSplat(object[] args)
        {
            // Args are: [0] and [1] ints, [2] a BlockType, passed on in order with 0 as the last
            // parameter.
            GridBonus.SearchAndUse((int)args[0], (int)args[1], (BlockType)args[2], 0 );
        }
        public static void DefaultCreateAudio(object[] args)
        {
            AudioLibrary.CreateAudio((string)args[0]);
        }
        /// <summary>
        /// Args are: [0] ScoreType, [1] Vector2 position, [2] a Color32, which must be that exact
        /// type, and an optional [3] float array that defaults to empty.
        /// </summary>
        public static void DefaultScoreAddType(object[] args)
        {
            ScoreType type = (ScoreType)args[0];
            Vector2 pos = (Vector2)args[1];
            Color32 clr = (Color32)args[2];
                        
            float[] worths = new float[0];             
            if (args.Length > 3)
                worths = (float[])args[3];

            Spawner.AddScore(type, pos, 0, clr, true, worths);
        }
        public static void DefaultScoreAddAmount(object[] args)
        {
            // Unwraps args when the whole array arrived as a single element, for example when an
            // object[] was passed as one params item.
            if (args[0] is object[])
                args = (object[])args[0];

            // Here [3] is the int amount, [1] the position, [2] the color, and [0] the float
            // worth.
            int amount = (int)args[3];
            Vector2 pos = (Vector2)args[1];
            Color32 clr = new Color32();
            if (args[2] is Color32)
                clr = (Color32)args[2];
            else
                clr = (Color)args[2];
            

            float worth = (float)args[0];

            Spawner.AddScore( amount, worth, pos , 0, clr, true);
        }
        public static void DefaultPlayAnimation(object[] args)
        {
            Block hit = (Block)args[0];
            string anim = (string)args[1];
            // Rock blocks are skipped and never get the animation override.
            if ( !hit.IsRock)
                hit.anim.Override(anim,false);
        }
        public override string ToString()
        {
            if (Callback == null)
                return "Null callback?";

            // Only the first delegate of a multicast callback is named, for example
            // "Gridv2.TimedEventCall.DefaultCreateAudio".
            System.Delegate[] names = Callback.GetInvocationList();
            return names[0].Method.ReflectedType.FullName + "." + names[0].Method.Name;
        }
    }
    public class TimedObjectEvent : TimedEvent
    {
        GameObject ToHold;
        float LifeTime;

        public TimedObjectEvent(float StartTime, float LifeTime, GameObject ToHold) : base(StartTime)
        {
            this.ToHold = ToHold;
            this.LifeTime = LifeTime;
        }
        public override void Run()
        {
            // Run hands the held object to a new timer, which ends it after LifeTime.
            TimedObject.Create(LifeTime, ToHold);
        }
    }
    public class TimedEventWaitForSleep : TimedEvent
    {
        public TimedEventWaitForSleep(float time) : base(time) { }

        public override void Run()
        {
            Grid.PauseEventsTillClear();
        }
    }
}
