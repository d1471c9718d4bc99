// Stand-in for the NGUI package, which no registry serves: only the members that the game scripts call.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour { public float value; }

public class UILabel : MonoBehaviour { public string text; }

public class EventDelegate {
	public delegate void Callback();
	Callback callback;
	public bool oneShot;

	// Adds the callback unless the list holds it already; a one-shot callback leaves the list when it runs.
	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot) {
		if (!list.Exists(d => d.callback.Equals(callback))) list.Add(new EventDelegate { callback = callback, oneShot = oneShot });
	}

	public void Execute() { callback(); }
}

// Runs tweenFactor from 0 to 1 (forward) or back to 0 over duration seconds of the host's frames, then calls
// onFinished.
public class UITweener : MonoBehaviour {
	public float duration = 1;
	public float tweenFactor;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	bool playing, forward;

	public void Play(bool forward) {
		this.forward = forward;
		playing = true;
	}

	void Update() {
		if (!playing) return;
		float end = forward ? 1 : 0;
		tweenFactor = Mathf.Clamp(tweenFactor + (forward ? 1 : -1) * Time.unscaledDeltaTime / duration, 0, 1);
		if (tweenFactor == end) {
			playing = false;
			foreach (EventDelegate d in onFinished.ToArray()) {
				if (d.oneShot) onFinished.Remove(d);
				d.Execute();
			}
		}
	}
}
