using UnityEngine;
using System.Collections.Generic;
using System;

public class BackButton : MonoBehaviour {
	// Made with the component, so a panel enabled before this Start can still register.
	private List<Func<bool>> backAction = new List<Func<bool>>();
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) && backAction.Count > 0){
            // Newest handler runs first; one returning true stops the rest, so older screens never
            // see that press.
            for (int i = backAction.Count - 1; i >= 0; i--) if (backAction[i]()) break;
        }
	}
    public void Add(Func<bool> func){
        backAction.Add(func);
    }
    public bool Remove(Func<bool> func){
        backAction.Remove(func);
        return true;
    }
    public void Clear(){
        backAction.Clear();
    }
}
