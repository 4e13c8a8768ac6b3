using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Calls the listeners of an event's type when it is triggered.
/// </summary>
public class EventManager : Inutil.Singleton<EventManager> {
	Dictionary<System.Type, System.Action<GameEvent>> delegates = new Dictionary<System.Type, System.Action<GameEvent>>();

	// The wrapper that was added for each listener, so that it can be removed again.
	Dictionary<System.Delegate, System.Action<GameEvent>> lookup = new Dictionary<System.Delegate, System.Action<GameEvent>>();

	public void AddListener<T>(System.Action<T> listener) where T : GameEvent {
		if (lookup.ContainsKey(listener)) {
			return;
		}
		System.Action<GameEvent> wrapper = gameEvent => listener((T)gameEvent);
		lookup[listener] = wrapper;
		System.Action<GameEvent> current;
		delegates.TryGetValue(typeof(T), out current);
		delegates[typeof(T)] = current + wrapper;
	}

	public void RemoveListener<T>(System.Action<T> listener) where T : GameEvent {
		System.Action<GameEvent> wrapper;
		if (lookup.TryGetValue(listener, out wrapper)) {
			lookup.Remove(listener);
			delegates[typeof(T)] -= wrapper;
		}
	}

	public void TriggerEvent(GameEvent gameEvent) {
		System.Action<GameEvent> listeners;
		if (delegates.TryGetValue(gameEvent.GetType(), out listeners) && listeners != null) {
			listeners(gameEvent);
		}
	}
}
