/*
 * Toggles between a model and an air-tag object under a tracked target using two on-screen
 * buttons. Both objects are fixed serialized references switched with SetActive in SetShowType, so
 * both must be assigned. Tracking callbacks enable or disable every child renderer and collider
 * and show or hide the buttons, but never change the view, so the last chosen one reappears on the
 * next detection. Button rectangles are scaled from the 640×1136 design layout by GetNewRect and
 * cached lazily.
 */
using UnityEngine;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class MelnerexAirtagSwitchTrackableEventHandlerCustom : MonoBehaviour, ITrackableEventHandler
{

    /// <summary>
    /// Only Model and Airtag are chosen by the buttons and Start; None and All are handled by
    /// SetShowType but not requested here.
    /// </summary>
    enum ShowType
    {
        None,			// 何も表示しない
        Model,			// モデルだけ表示する
        Airtag,			// エアタグだけ表示する
        All				// 全部表示する
    }

    /// <summary>
    /// Portrait design size the serialized rects use; landscape rects are compared against it
    /// swapped.
    /// </summary>
    private const float baseW = 640;
    private const float baseH = 1136;

    #region Private members
    private TrackableBehaviour mTrackableBehaviour;
    #endregion // Private members
    #region Public members

    // ターゲットモデル
    [SerializeField]
    GameObject mModelObj;
    // エアタグ
    [SerializeField]
    GameObject mAirtagObj;
	// GUI表示中か
	public bool isShowGUI = false;
    // 表示中の種類
    ShowType currentType;

    #region GUI
    // GUIスキン
    [SerializeField]
    GUISkin skin;
    // 帰る用
    [SerializeField]
    Rect overDefRect;
    /// <summary>
    /// Caches of the screen-scaled rects; a zero width means not yet computed.
    /// </summary>
    Rect overRect;
    [SerializeField]
    Rect overDefRectLand;
    Rect overRectLand;
    // NFCで探し用
    [SerializeField]
    Rect walkDefRect;
    Rect walkRect;
    [SerializeField]
    Rect walkDefRectLand;
    Rect walkRectLand;


    /// <summary>
    /// Computed from the screen size on first use and then kept. The shorter side is always passed
    /// as width, so this rect matches a portrait layout whatever the current orientation.
    /// </summary>
    Rect OverRect
    {
        get
        {
            if (overRect.width == 0)
            {
                int x = Screen.width;
                int y = Screen.height;
				if(x<y)
				{
                overRect = GetNewRect(overDefRect, x, y, baseW, baseH);
				}else
				{
				overRect = GetNewRect(overDefRect, y, x, baseW, baseH);
				}
            }
            return overRect;
        }
    }
    /// <summary>
    /// Landscape counterpart: the longer side is the width, compared against 1136×640.
    /// </summary>
    Rect OverRectLand
    {
        get
        {
            if (overRectLand.width == 0)
            {
                int x = Screen.width;
                int y = Screen.height;
				if(x<y)
				{
                overRectLand = GetNewRect(overDefRectLand, y, x, baseH, baseW);
				}else
				{
				overRectLand = GetNewRect(overDefRectLand, x, y, baseH, baseW);
				}
            }
            return overRectLand;
        }
    }
    Rect WalkRect
    {
        get
        {
            if (walkRect.width == 0)
            {
                int x = Screen.width;
                int y = Screen.height;
				if(x<y)
				{
                walkRect = GetNewRect(walkDefRect, x, y, baseW, baseH);
				}else
				{
				walkRect = GetNewRect(walkDefRect, y, x, baseW, baseH);
				}
            }
            return walkRect;
        }
    }
    Rect WalkRectLand
    {
        get
        {
            if (walkRectLand.width == 0)
            {
                int x = Screen.width;
                int y = Screen.height;
				if(x<y)
				{
                walkRectLand = GetNewRect(walkDefRectLand, y, x, baseH, baseW);
				}else
				{
				walkRectLand = GetNewRect(walkDefRectLand, x, y, baseH, baseW);
				}
            }
            return walkRectLand;
        }
    }
    #endregion

    #endregion // Public members
    #region UNITY_MONOBEHAVIOUR_METHODS

    /// <summary>
    /// Without a TrackableBehaviour here no callbacks are registered, and the buttons stay hidden
    /// unless isShowGUI is set elsewhere.
    /// </summary>
    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }

		// Activates the model, deactivates the air tag and stores Model as the current view.
		SetShowType(ShowType.Model,true);
    }

    void OnGUI()
    {
		if (isShowGUI)
		{
			// Square screens take the landscape branch. The logs run on every OnGUI call while the
			// buttons show, often several times per frame.
			if (Screen.height > Screen.width)
			{
                Debug.Log("Orientation:Portrait!");

				// The Over rectangle carries the around-view style and selects Airtag, while the
				// Walk rectangle carries the castle style and selects Model.
				if (GUI.Button(OverRect, string.Empty, skin.GetStyle("ArroundView")))
				{
					 SetShowType(ShowType.Airtag);
						
				}
				if (GUI.Button(WalkRect, string.Empty, skin.GetStyle("CastleTownView")))
				{
					 SetShowType(ShowType.Model);
						
				}
			}
			else
			{
                Debug.Log("Orientation:Landscape");
				if (GUI.Button(OverRectLand, string.Empty, skin.GetStyle("ArroundView")))
				{
						SetShowType(ShowType.Airtag);
						
				}
				
				if (GUI.Button(WalkRectLand, string.Empty, skin.GetStyle("CastleTownView")))
				{
					SetShowType(ShowType.Model);
				}
            }
		}
	}



    Rect GetNewRect(Rect org, float destW, float destH, float baseW, float baseH)
    {
		// Example in landscape: dest 1920×1080 against 1136×640 gives rateW ≈1.690 and rateH
		// 1.6875, so size scales by 1.6875 while each position offset uses its own axis ratio.
		float rateW = destW / baseW;
		float rateH = destH / baseH;
		
		float newRectScaleRate;
		// 小さい方を採用（ボタンが画面外にはみでない用に）
		if(rateW > rateH){
			newRectScaleRate =  rateH;
		}else{
			newRectScaleRate =  rateW;
		}
		
		
		float w = org.width*newRectScaleRate;
		float h = org.height*newRectScaleRate;

		// (中心+Offset)*伸び率 - 移動分
		float newX = destW/2 + ((org.x + (org.width/2)) - (baseW/2))*rateW -w/2;
		float newY = destH/2 + ((org.y + (org.height)/2) - (baseH/2))*rateH -h/2;

        return  new Rect(newX, newY, w, h);
    }
    #endregion // UNITY_MONOBEHAVIOUR_METHODS

    /// <summary>
    /// Every view sets the active flags of both objects.
    /// </summary>
    private void SetShowType(ShowType type, bool isUpdateCurrent = true)
    {
        if (isUpdateCurrent)
        {
            currentType = type;
        }

        switch (type)
        {
            case ShowType.Model:
                mModelObj.SetActive(true);
                mAirtagObj.SetActive(false);
                break;
            case ShowType.Airtag:
                mModelObj.SetActive(false);
                mAirtagObj.SetActive(true);
                break;
            case ShowType.None:
                mModelObj.SetActive(false);
                mAirtagObj.SetActive(false);
                break;
            case ShowType.All:
                mModelObj.SetActive(true);
                mAirtagObj.SetActive(true);
                break;
        }
    }

    #region PUBLIC_METHODS

    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
									TrackableBehaviour.Status previousStatus,
									TrackableBehaviour.Status newStatus)
    {
        // DETECTED, TRACKED and EXTENDED_TRACKED count as found; every other status counts as
        // lost.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    #endregion // PUBLIC_METHODS




    #region PRIVATE_METHODS

    /// <summary>
    /// Inactive children are included, yet their SetActive state from SetShowType is untouched, so
    /// only the chosen view appears.
    /// </summary>
    private void OnTrackingFound()
    {
		isShowGUI = true;
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }
		
		Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");

    }


    /// <summary>
    /// Neither currentType nor the active flags change here, so the next detection brings back the
    /// same view.
    /// </summary>
    private void OnTrackingLost()
    {
		isShowGUI = false;
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }

    #endregion // PRIVATE_METHODS
}
