/*
 * Gives each MonoBehaviour subclass a lazily found single instance. Instance searches the scene on
 * first use and, when none exists, logs an error and returns null.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {

    private static T instance;
    public static T Instance {
        get {
            if(instance == null) {
                instance = (T) FindObjectOfType(typeof(T));
                if (instance == null) {
                    Debug.LogError(typeof(T) + "in nothing");
                }
            }
            return instance;
        }
    }


    protected void Awake() {
        CheckInstance();
    }

    protected bool CheckInstance() {
        if (this == Instance) {
            return true;
        }
        // Removes only this duplicate component, not its GameObject.
        Destroy(this);
        return false;
    }
}
