/*
 * Routes events to listeners by name: eventMaps maps each name to an inner Hashtable keyed and
 * valued by the same delegate, so a delegate is held once per name. AddListener fills the inner
 * table, the removal methods prune it, and DispatchEvent finds it by the event's Type, returning
 * false when no listener exists. GlobalDispatcher lazily creates one shared instance, and any
 * other instance keeps its own separate map.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace EventDispatch
{
	
	public class EventDispatcher : IEventDispatcher
	{
		//event name - delegate(key - value)
		private Hashtable eventMaps = new Hashtable();

		private static IEventDispatcher globalDispatcher;
		public static IEventDispatcher GlobalDispatcher()
		{
			if(globalDispatcher == null)
			{
				globalDispatcher = new EventDispatcher();
			}

			return globalDispatcher;
		}

		public bool AddListener(string eventName, EventDelegate aDelegate)
		{
			Hashtable hashDelegate = null;
			if(!eventMaps.ContainsKey(eventName))
			{
				hashDelegate = new Hashtable();
				eventMaps.Add(eventName, hashDelegate);
			}else
			{
				hashDelegate = eventMaps[eventName] as Hashtable;
			}

			// Delegate equality compares target and method, so registering the same method on the
			// same object twice keeps a single entry.
			if(!hashDelegate.ContainsKey(aDelegate))
			{
				hashDelegate.Add(aDelegate, aDelegate);
			}

			return true;
		}	
		
		public bool DispatchEvent(IEvent aEvent)
		{
			string eventName = aEvent.Type;
			if(!eventMaps.ContainsKey(eventName))
			{
				return false;
			}
			
			Hashtable currentEventHash = eventMaps[eventName] as Hashtable;
			if(currentEventHash.Count == 0)
			{
				return false;
			}

            // Keys are copied first so listeners may add or remove listeners mid-dispatch; the
            // ContainsKey check skips any removed earlier in this pass.
            List<object> keys = currentEventHash.Keys.Cast<object>().ToList();
			for(int i = 0; i < keys.Count; i++)
			{
				object key = keys[i];
				if(currentEventHash.ContainsKey(key))
				{
					(currentEventHash[key] as EventDelegate)(aEvent);
				}
			}
			
			return true;	
		}
		
		public void RemoveEventListener(string eventName, EventDelegate aDelegate) 
		{
			if(!eventMaps.ContainsKey(eventName))
			{
				return;
			}
			
			Hashtable currentEventHash = eventMaps[eventName] as Hashtable;
			object key = aDelegate;
			if(currentEventHash.ContainsKey(key))
			{
				currentEventHash.Remove(key);
			}		
		}
		
		public void RemoveEventListenerAll(string eventName)
		{
			if(eventMaps.ContainsKey(eventName))
			{
				eventMaps.Remove(eventName);
			}
		}
	}

}
