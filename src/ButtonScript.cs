/*
 * Button handlers for Unity UI events: a press animation, menu sounds that are skipped when no
 * MenuSounds instance exists, opening web pages or a store page by platform, and showing
 * Everyplay.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {
	public Animator controller;
	public void Press() {
		controller.Play("Pressed");
	}

	public void ValidSound(){
		if (MenuSounds.Instance != null)
			MenuSounds.Instance.ValidSound();
	}
	public void CancelSound(){
		if (MenuSounds.Instance != null)
			MenuSounds.Instance.CancelSound();
	}
	public void OpenWebPage(string url){
		Application.OpenURL(url);
	}
	public void OpenWebPageLoc(string loc_url){
		// Opens the term's translation, or this fixed address when the translation is empty.
		OpenWebPage(I2.Loc.ScriptLocalization.GetOrTerm(loc_url, "http://game.example"));
	} 
	public void PMCFApp(){
		// Platforms other than Android and iPhone do nothing here.
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.selfie");
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSNativeUtility.RedirectToAppStoreRatingPage("APP_STORE_ID");
		}
	}
	public void ShowEveryPlay(){
		Everyplay.Show ();
	}
}
