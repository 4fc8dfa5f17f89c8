/*
 * Shows a one-button Android message popup: Create spawns a GameObject holding this component,
 * fills its texts and sends them to the native proxy. The button callback reports CLOSED, runs
 * OnComplete and destroys the object.
 */
using UnityEngine;
using System;

public class AndroidMessage : BaseAndroidPopup {

	public string ok;

	
	static Action tn;
	

	/// <summary>
	/// Starts as an empty delegate so OnComplete() can be invoked without a null check.
	/// </summary>
	public Action OnComplete = delegate {};


	public static AndroidMessage Create(string title, string message) {
		return Create(title, message, "Ok");
	}
	
	public static AndroidMessage Create(string title, string message, string ok) {
		AndroidMessage diag = new GameObject("AndroidPopUp").AddComponent<AndroidMessage>();
		diag.title = title;
		diag.message = message;
		diag.ok = ok;
		diag.init ();
		
		return diag;
	}

	public void init() {
		AN_PoupsProxy.showMessage(this.title, this.message, this.ok);
	}

	public void onPopUpCallBack(string buttonIndex) {
		DispatchAction(AndroidDialogResult.CLOSED);
		OnComplete();
		Destroy(gameObject);
	}
}
