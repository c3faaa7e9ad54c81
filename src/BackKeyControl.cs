/*
 * Global stack of undo actions for the Android back key. Screens push a closing action when they
 * open, and Escape runs the newest one. When the stack is empty, Escape quits the app.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BackKeyControl : SingletonMonoBehaviour<BackKeyControl> {
	
	Stack<Action> stacks;
	
	void Awake(){
		// Kept across scene loads so that actions pushed in one scene still run after LoadLevel.
		DontDestroyOnLoad (this.gameObject);
		stacks = new Stack<Action>();
	}
	
	public void AddStack(Action act){
		stacks.Push(act);
	}
	
	void Update(){
		if (UnityEngine.Input.GetKeyDown (KeyCode.Escape)) {
			InvokePop();
		}
	}
	
	public void InvokePop(){
		if (stacks.Count > 0) {
			stacks.Pop().Invoke();
		} else {
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Drops the newest action without running it. Stack.Pop throws if nothing was pushed.
	/// </summary>
	public void RemoveLastPush(){
		stacks.Pop();
	}
}
