/*
 * Base screen controller with a visibility lifecycle. ShowView and HideView fire the "will"
 * callbacks, then either toggle the canvas directly or play a Show or Hide animation. Update
 * copies the canvas's enabled flag into IsVisible, and the setter fires the "did" callbacks, so
 * they come on the Update after the canvas changes. With an animator, the view counts as hidden
 * only once something disables the canvas. Escape pops the navigation controller only for the
 * visible controller that is current.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class UIViewController : MonoBehaviour
{
	public UINavigationController navigationController;
	public bool isDialog;

	[Header("Animation")]
	public Animator showAnimationCtrl;

	[Header("Sounds")]
	public AudioSource audioSource;
	public AudioClip appearSFX;
	public AudioClip disappearSFX;

	public Canvas viewCanvas;
	/// <summary>
	/// Falls back to the Canvas on the same object when none was assigned.
	/// </summary>
	public Canvas ViewCanvas {
		get {
			if (viewCanvas == null) {
				viewCanvas = gameObject.GetComponent<Canvas>();
			}
			return viewCanvas;
		}
	}

	private GraphicRaycaster rayCaster;
	public GraphicRaycaster RayCaster {
		get {
			if (rayCaster == null) {
				rayCaster = gameObject.GetComponent<GraphicRaycaster>();
			}
			return rayCaster;
		}
	}

	public Action<UIViewController> viewWillAppear;
	public Action<UIViewController> viewDidAppear;
	public Action<UIViewController> viewWillDisappear;
	public Action<UIViewController> viewDidDisappear;

	private bool isVisible;
	public bool IsVisible	{
		get { return isVisible; }
		set {
			if(value != isVisible) {
				isVisible = value;
				if(isVisible) {
					ViewDidAppear();
				} else {
					ViewDidDisappear();
				}
			}
		}
	}
	
	void Awake(){
		this.isVisible = false;
		// The canvas starts disabled, so every view stays hidden until ShowView.
		this.ViewCanvas.enabled = IsVisible;
	}

	void Update() {
		IsVisible = ViewCanvas.enabled;
		// Every controller reads Escape, but OnEscapeBtn acts only for the visible one that is
		// current.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			OnEscapeBtn();
		}
	}

	public void ShowView() {
		gameObject.SetActive(true);
		// Sound and ViewWillAppear run only when coming from hidden; a repeated ShowView just
		// enables the canvas or replays the animation.
		if(!this.IsVisible) {
			if (this.appearSFX != null && this.audioSource != null) {
				audioSource.PlayOneShot(this.appearSFX);
			}
			this.ViewWillAppear();
		}
		if(this.showAnimationCtrl == null) {
			this.ViewCanvas.enabled = true;
		} else {
			showAnimationCtrl.Play("Show");
		}
	}

	public void HideView() {
		if(this.IsVisible) {
			if (this.disappearSFX != null && this.audioSource != null) {
				audioSource.PlayOneShot(this.disappearSFX);
			}
			this.ViewWillDisappear();
		}
		if(showAnimationCtrl == null) {
			this.ViewCanvas.enabled = false;
		} else {
			showAnimationCtrl.Play("Hide");
		}
	}

	void OnEscapeBtn() {
		if(this.IsVisible && navigationController.current == this) {
			// Back runs at the end of the frame, after every controller's Update has read Escape,
			// so a view made current by Pop cannot react to the same key press.
			StartCoroutine("BackByEscapeBtn");
		}
	}

	IEnumerator BackByEscapeBtn() {
		while (true) {
			yield return new WaitForEndOfFrame();
			this.Back();
			break;
		}
	}

	public virtual void Back()
	{
		// The same check is repeated because Back can also be called directly, not only from
		// Escape.
		if(this.IsVisible && navigationController.current == this) {
			navigationController.Pop();
		}
	}

	public virtual void ViewWillAppear() {
		this.ViewCanvas.enabled = true;
		if(this.viewWillAppear != null ) {
			this.viewWillAppear(this);
		}
	}

	public virtual void ViewDidAppear() {
		// Input is turned on only after the view has appeared.
		this.RayCaster.enabled = true;
		if(this.viewDidAppear != null ) {
			this.viewDidAppear(this);
		}
	}

	public virtual void ViewWillDisappear() {
		// Input is turned off as soon as hiding starts, before any hide animation ends.
		this.RayCaster.enabled = false;
		if(this.viewWillDisappear != null ) {
			this.viewWillDisappear(this);
		}
	}

	public virtual void ViewDidDisappear() {
		this.ViewCanvas.enabled = false;
		if(this.viewDidDisappear != null ) {
			this.viewDidDisappear(this);
		}
	}
}
