using UnityEngine;

public class SharedFunc {

    public static void HideGameObj(GameObject obj)
    {
        // Skip objects that are missing or inactive. Otherwise every child renderer, including
        // inactive ones, is switched.
        if (obj == null || !obj.activeInHierarchy)
        {
            return;
        }
        var rends = obj.GetComponentsInChildren<Renderer>(true);
        for (var i = 0; i < rends.Length; i++)
        {
            rends[i].enabled = false;
        }
    }

    public static void ShowGameObj(GameObject obj)
    {
        if (obj == null || !obj.activeInHierarchy)
        {
            return;
        }
        var rends = obj.GetComponentsInChildren<Renderer>(true);
        for (var i = 0; i < rends.Length; i++)
        {
            rends[i].enabled = true;
        }
    }
}
