/*
 * Runs a grid sequence as a list of TimedEvent entries kept sorted by start time. A subclass
 * overrides CreateEvents to fill the list through AE, then calls base.CreateEvents last. That base
 * call registers TrackingID with Grid.CurrentVars and sets CreatedEvents. EventList builds the
 * list lazily on its first read, and LastEventTime reports the latest start time, so a trailing
 * plain TimedEvent marks when the sequence ends.
 */
namespace Gridv2
{
	using System.Collections.Generic;
	using Gridv2.GridEvents;
	using UnityEngine;

	public class GridEvent
	{
		/// <summary>
		/// AE keeps this list ordered by ascending StartTime, and LastEventTime depends on that
		/// order.
		/// </summary>
		private LinkedList<TimedEvent> Events = new LinkedList<TimedEvent>();

		/// <summary>
		/// Static, so a single value is shared by every GridEvent instance and subclass.
		/// </summary>
		protected static bool _AllowConcurrentEvents = false;

		public int Priority;

		public bool CreatedEvents;

		public GridEvent()
		{
		}

		/// <summary>
		/// The default of -1 is what base CreateEvents passes to Track.
		/// </summary>
		public virtual int TrackingID
		{
			get
			{
				return -1;
			}
		}

		protected List<int> ClaimedColumns
		{
			get
			{
				return AllColumns;
			}
			set
			{
			}
		}
		/// <summary>
		/// Builds a new list on each read, for example 0 through 6 when GRID_WIDTH is 7.
		/// </summary>
		protected static List<int> AllColumns
		{
			get
			{
				List<int> ret = new List<int> ();
				for (int i = 0; i < Grid.GRID_WIDTH; i++)
					ret.Add (i);
				return ret;
			}
		}
		public virtual string DebugValues()
		{
			return "------------------";
		}

		public bool AllowConcurrentEvents
		{
			get
			{
				return _AllowConcurrentEvents;
			}
		}
			
		/// <summary>
		/// The list is sorted, so Last holds the greatest start time. Returns 0 when the list is
		/// empty.
		/// </summary>
		public float LastEventTime
		{
			get
			{
				return Events.Count == 0 ? 0f : Events.Last.Value.StartTime;
			}
		}

		/// <summary>
		/// The first read builds the sequence. Later reads return the same list because base
		/// CreateEvents sets CreatedEvents.
		/// </summary>
		public LinkedList<TimedEvent> EventList
		{
			get
			{
				if (!CreatedEvents)
					CreateEvents ();
				return Events;
			}
		}

		public virtual bool IsValid()
		{
			return true;
		}

		/// <summary>
		/// Subclasses call this after adding their own events. Setting the flag stops EventList and
		/// AddEvent from building the sequence again.
		/// </summary>
		public virtual void CreateEvents()
		{
			Track (TrackingID);
			CreatedEvents = true;
		}

		public void Track(int id)
		{
			Grid.CurrentVars.AddTrackingGridEvent (id);
		}

		public virtual bool AllowRun()
		{
			return true;
		}

		public virtual void Run()
		{
		}

		/// <summary>
		/// An event with a nonzero start builds the subclass sequence first, so the event is merged
		/// into it. An event at 0 is inserted without building.
		/// </summary>
		public void AddEvent(TimedEvent e)
		{
			if (!CreatedEvents && e.StartTime != 0)
				CreateEvents ();
			AE (e);
		}

		/// <summary>
		/// Unlike the single-event overload, this never triggers CreateEvents. Nodes are inserted
		/// in list order.
		/// </summary>
		public void AddEvent(LinkedList<TimedEvent> events)
		{
			for (var node = events.First; node != null; node = node.Next)
				AE (node.Value);
		}

		/// <summary>
		/// Inserts before the first event whose start time is later, so the list stays sorted
		/// by start time and events with equal times keep the order they were added in.
		/// </summary>
		internal void AE(TimedEvent e)
		{
			// With start times 0, 0.5, 0.5 and 1, inserting 0.5 walks past both 0.5 entries and
			// lands before 1.
			var curr = Events.First;
			while (curr != null && curr.Value.StartTime <= e.StartTime)
				curr = curr.Next;
			var node = new LinkedListNode<TimedEvent> (e);
			if (curr == null)
				Events.AddLast (node);
			else
				Events.AddBefore (curr, node);
		}

		public void MarkAsJiggle()
		{
			ClaimedColumns = AllColumns;
		}
	}
}
