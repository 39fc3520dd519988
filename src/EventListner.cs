using System;
using System.Collections.Generic;

/// <summary>
/// Named events: listeners register a handler under a name and TriggerEvent calls every handler
/// registered under that name with the arguments given (missing arguments are null).
/// </summary>
public class EventListner : Singleton<EventListner>
{
	private Dictionary<string, List<Delegate>> events = new Dictionary<string, List<Delegate>>();

	public void RegisterListner(string eventName, Action<object> listner)
	{
		Add(eventName, listner);
	}

	public void RegisterListner(string eventName, Action<object, object> listner)
	{
		Add(eventName, listner);
	}

	public void RemoveEvent(string eventName, Action<object> listner)
	{
		List<Delegate> list;
		if (events.TryGetValue(eventName, out list))
		{
			list.Remove(listner);
		}
	}

	// Removes the handler from every event it is registered under.
	public void RemoveEvent(Action<object> listner)
	{
		foreach (List<Delegate> list in events.Values)
		{
			list.RemoveAll(d => d.Equals(listner));
		}
	}

	public void TriggerEvent(string eventName)
	{
		TriggerEvent(eventName, null, null);
	}

	public void TriggerEvent(string eventName, object arg)
	{
		TriggerEvent(eventName, arg, null);
	}

	public void TriggerEvent(string eventName, object arg1, object arg2)
	{
		List<Delegate> list;
		if (!events.TryGetValue(eventName, out list))
		{
			return;
		}

		// A handler may register or remove listeners while it runs.
		foreach (Delegate listner in list.ToArray())
		{
			if (listner is Action<object, object>)
			{
				((Action<object, object>)listner)(arg1, arg2);
			}
			else
			{
				((Action<object>)listner)(arg1);
			}
		}
	}

	private void Add(string eventName, Delegate listner)
	{
		List<Delegate> list;
		if (!events.TryGetValue(eventName, out list))
		{
			list = new List<Delegate>();
			events.Add(eventName, list);
		}
		list.Add(listner);
	}
}
