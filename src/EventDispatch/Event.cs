/*
 * Plain mutable event record in which Type names the event the dispatcher routes on, and Value
 * carries an optional string payload that is null when omitted.
 */
using System;

namespace EventDispatch
{
	public class Event : IEvent 
	{
		private string _eventName = null;
		private string _eventValue = null;
		
		public Event(string eventName, string eventValue = null)
		{
			_eventName = eventName;
			_eventValue = eventValue;
		}

		public string Type
		{
			get{return _eventName;}
			set{_eventName = value;}
		}
		public string Value
		{
			get{return _eventValue;}
			set{_eventValue = value;}
		}
	}
}
