/*
 * Stack-based screen navigation. Pushing hides the visible screen and shows the new top once the
 * old one reports it has disappeared; dialogs are shown over the current screen without hiding it.
 * Popping hides the top and shows whatever is then on top, through a one-shot disappear handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UINavigationController : MonoBehaviour {

	public UIViewController defaultViewController;


	public UIViewController current {
		get {
			return history.Peek();
		}
	}

	public Stack<UIViewController> history = new Stack<UIViewController>();

	private void Start() {
		if(defaultViewController != null) {
			Push(defaultViewController);
		}
	}

	public void Push(UIViewController viewController) {
		Push(viewController, null);
	}

	public void Push(UIViewController viewController, UIViewController target) {
		// Captured before any popping, so the screen actually on display is the one that gets
		// hidden.
		UIViewController currentViewController = history.Count > 0 ? history.Peek() : null;

		if(target != null) {
			// Pops down to the target so the new view sits directly above it; if the target is
			// absent, the whole stack is cleared.
			while(history.Count > 0) {
				if(history.Peek() != target) {
					history.Pop();
				} else {
					break;
				}
			}
		}

		history.Push(viewController);

		if(currentViewController != null && !viewController.isDialog) {
			currentViewController.viewDidDisappear += ShowCurrentCtrl;
			currentViewController.HideView();
		} else {
			viewController.ShowView();
		}
	}

	public void Pop(UIViewController target) {
		var current = history.Peek();
		// Nothing happens if the target is not in the history or is already on top.
		if(!history.Contains(target) || current == target) {
			return;
		}

		while(true) {
			if(history.Peek() == target) {
				break;
			}
			history.Pop();
		}

		current.viewDidDisappear += ShowCurrentCtrl;
		current.HideView();
	}

	public void Pop() {
		if(history.Count == 0) {
			return;
		}
		var current = history.Pop();
		current.viewDidDisappear += ShowCurrentCtrl;
		current.HideView();
	}

	private void ShowCurrentCtrl(UIViewController ctrl) {
		// Removes itself so each registration serves a single hide.
		ctrl.viewDidDisappear -= ShowCurrentCtrl;
		if(history.Count > 0 && history.Peek() != null) {
			history.Peek().ShowView();
		}
	}

	[ContextMenu("LogScreens")]
	public void LogScreens() {
		var screens = history.ToArray();
		foreach (var screen in screens) {
			Debug.Log(screen.name);
		}
	}
}
