/*
 * Pairs an animator state name with a callback, optionally dropped after its first call.
 */
using UnityEngine;

public class AnimEvent {
	public string name;
	public Func method;
	public bool destroyOnCall;

	public AnimEvent(string name, Func method, bool destroyOnCall) {
        this.name = name;
		this.method = method;
		this.destroyOnCall= destroyOnCall;
    }
}
