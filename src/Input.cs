/*
 * Stands in for UnityEngine.Input under the same class name. It passes gyro, location and compass
 * straight through and adds tap and touch-position helpers that read only the first touch.
 */
using UnityEngine;

public class Input {

    public static Gyroscope gyro {
        get {
            return UnityEngine.Input.gyro;
        }
    }

    public static LocationService location {
        get {
            return UnityEngine.Input.location;
        }
    }

    public static Compass compass {
        get {
            return UnityEngine.Input.compass;
        }
    }

	public void aaa () {
	}

    public static bool isTap(TouchPhase phase)
    {
        if (UnityEngine.Input.touchCount > 0)
        {
            // Ignores touches in a bottom strip sized 88/1136 of the screen height, using integer
            // division: a 1920-high screen gives 168960/1136 = 148.
            if (touchPos.y > UnityEngine.Screen.height * 88/1136) {
                return phase == UnityEngine.Input.GetTouch(0).phase;
            }
        }
        return false;
    }

    public static Vector3 touchPos
    {
        get
        {
            if (UnityEngine.Input.touchCount > 0)
            {
                return UnityEngine.Input.GetTouch(0).position;
            }
            return Vector3.zero;
        }
    }
}
