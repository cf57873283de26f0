// Stand-in for NGUI's EventDelegate: a callback kept in a widget's notify list (onClick, onChange, onSubmit).
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	// Runs every delegate of the list in order (a copy, so a callback may change the list).
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}

	// A callback already in the list is not added twice.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
		{
			if (del != null && del.mCallback == callback) return del;
		}
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null || list.Contains(ev)) return;
		list.Add(ev);
	}

	// Replaces the whole list with this one callback.
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate ed = new EventDelegate(callback);
		list.Clear();
		list.Add(ed);
		return ed;
	}
}
