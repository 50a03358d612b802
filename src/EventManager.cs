/*
 * A static, string-keyed publish/subscribe hub. Each subscriber is stored as a name and callback
 * pair in a list created on first use. SetEvent calls every matching callback, in subscription
 * order, with the given argument. Subscribe first removes an identical pair, so a callback
 * registered twice under the same name still fires once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManager {
	
	public delegate void dfnObj (object arg);
	static List <EventObj> subscribers;
	
	public static void SetEvent (string name, object arg = null) {
		if (subscribers != null) {
			foreach (EventObj obj in subscribers) {
				if (obj.name == name && obj.cbfn != null) {
					obj.cbfn(arg);
				}
			}
		}
	}
	
	public static void Subscribe (string name, dfnObj cbfn) {
		Unsubscribe(name,cbfn);
		if (subscribers == null) {
			subscribers = new List<EventObj>();
		}
		subscribers.Add(new EventObj(name,cbfn));
	}
	
	public static void Clear () {
		if (subscribers == null) {
			subscribers = new List<EventObj>();
		}
		subscribers.Clear();
	}
	
	public static void Unsubscribe (string name, dfnObj cbfn) {
		if (subscribers != null) {
			// Building a new list instead of removing in place lets a callback unsubscribe during
			// SetEvent: the running loop keeps walking the old list.
			List <EventObj> newSubscribers = new List<EventObj>();
			foreach (EventObj obj in subscribers) {
				// For instance methods, delegate equality compares both the method and the target
				// object, so removing one object's callback leaves another object's identical
				// method subscribed.
				if (!(obj.name == name && obj.cbfn == cbfn)) {
					newSubscribers.Add(obj);
				}
			}
			subscribers = newSubscribers;
		}
	}
}


class EventObj {
	
	public string name;
	public EventManager.dfnObj cbfn;
	public EventObj (string name, EventManager.dfnObj cbfn) {
		this.name = name;
		this.cbfn = cbfn;
	}
}
