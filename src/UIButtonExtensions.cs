/*
 * Helpers for observer callbacks. Each returns true only when the notifying subject is this same
 * UIButton and args holds the matching UIButton.Events value. The && skips the args cast when the
 * subject differs, but a matching subject with args of another type makes the cast throw.
 */
using UnityEngine;

//Targets the UIButton class, since we don't define the Events.
public static class UIButtonExtensions {

	public static bool IsFired(this UIButton self, ISubject subject, object args) {
		return (subject as UIButton) == self && (UIButton.Events)args == UIButton.Events.Fire;
	}
	
	public static bool IsDown(this UIButton self, ISubject subject, object args) {
		return (subject as UIButton) == self && (UIButton.Events)args == UIButton.Events.Down;
	}

	public static bool IsUp(this UIButton self, ISubject subject, object args) {
		return (subject as UIButton) == self && (UIButton.Events)args == UIButton.Events.Up;
	}

	public static bool IsCanceled(this UIButton self, ISubject subject, object args) {
		return (subject as UIButton) == self && (UIButton.Events)args == UIButton.Events.Canceled;
	}
}
