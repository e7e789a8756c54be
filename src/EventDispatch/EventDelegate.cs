/*
 * Contracts for string-keyed events: listeners are EventDelegate callbacks that receive the
 * IEvent, and a dispatcher registers, removes and dispatches them by event name.
 */
using System;
namespace EventDispatch
{
	public delegate void EventDelegate(IEvent iEvent);

	public interface IEvent
	{
		string Type{get;set;}
		string Value{get;set;}
	}
	
	public interface IEventDispatcher
	{
		bool AddListener(string eventName, EventDelegate aDelegate);
		void RemoveEventListener(string eventName, EventDelegate aDelegate);
		void RemoveEventListenerAll(string eventName);
		bool DispatchEvent(IEvent aEvent);
	}
}
