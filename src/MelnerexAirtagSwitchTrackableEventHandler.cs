/*
 * Shows either a 3D model or a language-specific air-tag object over a tracked image target, with
 * two on-screen buttons to switch between them and a tap to hide them. Tracking callbacks drive
 * the flow: detection enables child renderers and colliders and restores the remembered view, and
 * loss hides everything. SetShowType is the one place that shows or hides the model and creates or
 * destroys the air-tag instance. currentType keeps the last view chosen, so hides that pass
 * isUpdateCurrent false do not forget it. Button rectangles are scaled from a 640×1136 design
 * layout by GetNewRect and cached in lazy properties.
 */
using UnityEngine;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class MelnerexAirtagSwitchTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{

    enum ShowType
    {
        None,			// 何も表示しない
        Model,			// モデルだけ表示する
        Airtag,			// エアタグだけ表示する
        All				// 全部表示する
    }
	/// <summary>
	/// 北を0とした方向指定
	/// </summary>
	enum DIR
	{
		/// <summary>
		/// Only used to pick the model's base z rotation in OnTrackingFound; the numeric values
		/// take part in no arithmetic.
		/// </summary>
		NORTH = 0,
		EAST = 1,
		WEST = 2,
		SOUTH = 3
	}


    /// <summary>
    /// Portrait design size that the serialized default rectangles are laid out against; the
    /// landscape properties pass these two values swapped.
    /// </summary>
    private const float baseW = 640;
    private const float baseH = 1136;
    #region Private members
    private TrackableBehaviour mTrackableBehaviour;

    #endregion // Private members

    #region Public members



    #endregion // Public members
    [SerializeField]
    Texture2D castleOn;
    [SerializeField]
    Texture2D castleOff;
    [SerializeField]
    Texture2D arroundViewOn;
    [SerializeField]
    Texture2D aroundViewOff;

    [SerializeField]
    GameObject mModelObj;
    [SerializeField]
    DIR mDir;


    /// <summary>
    /// One of these is picked by NativeMethods.IsJapanese whenever an air-tag instance is created;
    /// mAirtagObj holds that instance.
    /// </summary>
    [SerializeField]
    GameObject AirtagPrefabJa;
	[SerializeField]
	GameObject AirtagPrefabEn;
    [SerializeField]
    GameObject mAirtagObj;
    [HideInInspector]
    public bool isShowGUI = false;

    /// <summary>
    /// Camera whose screen ray decides whether a tap in Airtag mode hit an air tag.
    /// </summary>
    [SerializeField]
    Camera airTagCamera;

    /// <summary>
    /// Set by Start and the buttons; left unchanged by hides that pass isUpdateCurrent false.
    /// </summary>
    ShowType currentType;

    #region GUI

    [SerializeField]
    GUISkin skin;
    /// <summary>
    /// Serialized rectangles are in design pixels; each unserialized partner caches the
    /// screen-scaled result.
    /// </summary>
    [SerializeField]
    Rect overDefRect;
    Rect overRect;
    [SerializeField]
    Rect overDefRectLand;
    Rect overRectLand;
    [SerializeField]
    Rect walkDefRect;
    Rect walkRect;
    [SerializeField]
    Rect walkDefRectLand;
    Rect walkRectLand;


    /// <summary>
    /// A zero width means not yet computed, so the screen size is read on first use and the result
    /// kept. The shorter side is always passed as width, so this rect fits a portrait screen
    /// whatever the current orientation. A serialized rect of zero width is recomputed on every
    /// call.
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
    /// Landscape counterpart: the longer screen side is paired with 1136 as width and the shorter
    /// with 640 as height.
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
    #region UNITY_MONOBEHAVIOUR_METHODS

    /// <summary>
    /// Without a TrackableBehaviour on this object no found or lost events arrive, and nothing
    /// changes after Start.
    /// </summary>
    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
        // Model is stored as the view to restore and the button images are set to match, then
        // everything is hidden without overwriting that choice, so the first detection shows the
        // model.
        currentType = ShowType.Model;
        changeCastleBtnImg();
        SetShowType(ShowType.None,false);
        
        // Airtag(絵馬)はとりあえず中心で
        transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Armed on each detection and cleared by the tap that hides content, so one tap hides at most
    /// once per detection.
    /// </summary>
    bool canVanish = false;
    void Update(){

        // touch すると非表示に
        if (Input.isTap(TouchPhase.Began) && canVanish)
        {
            // Only Model and Airtag react to taps; in None or All a tap does nothing. The hide
            // keeps currentType, so the next detection restores the same view.
            if (currentType == ShowType.Model)
            {
                canVanish = false;
                SetShowType(ShowType.None,false);
            }
            else if (currentType == ShowType.Airtag)
            {
                // A hit on the air-tag layer keeps the view, so tapping an air tag itself does not
                // hide it; only a miss hides.
                Ray cameraRay = airTagCamera.ScreenPointToRay(Input.touchPos);
                if (Physics.Raycast(cameraRay, 10000f, (1 << 8))) // 8 はairtag layer
                {
                }
                else
                {
                    canVanish = false;
                    SetShowType(ShowType.None, false);
                }
            }
        }
    }

    void OnGUI()
    {
        if (isShowGUI)
        {
            // A square screen takes the landscape branch. Each click stores the new view in
            // currentType and then updates both button images.
            if (Screen.height > Screen.width)
            {
                if (GUI.Button(OverRect, string.Empty, skin.GetStyle("CastleTownView")))
                {
                    SetShowType(ShowType.Model);
                    changeCastleBtnImg();
                }
                if (GUI.Button(WalkRect, string.Empty, skin.GetStyle("ArroundView")))
                {
                    SetShowType(ShowType.Airtag);
                    changeCastleBtnImg();
                }
            }
            else
            {
                if (GUI.Button(OverRectLand, string.Empty, skin.GetStyle("CastleTownView")))
                {
                    SetShowType(ShowType.Model);
                    changeCastleBtnImg();
                }

                if (GUI.Button(WalkRectLand, string.Empty, skin.GetStyle("ArroundView")))
                {
                    SetShowType(ShowType.Airtag);
                    changeCastleBtnImg();
                }
            }
        }
    }

    /// <summary>
    /// 表示状態に合わせてお城ボタンのイメージを変える．
    /// </summary>
    void changeCastleBtnImg()
    {
        // The styles are objects held by the skin, so the backgrounds set here are what OnGUI
        // draws under the same style names. Every state but Model, including None and All, shows
        // the around-view button as on.
        GUIStyle btn1 = skin.GetStyle("CastleTownView");
        GUIStyle btn2 = skin.GetStyle("ArroundView");

        if (currentType == ShowType.Model)
        {
            btn1.normal.background = castleOn;
            btn2.normal.background = aroundViewOff;
        }
        else
        {
            btn1.normal.background = castleOff;
            btn2.normal.background = arroundViewOn;
        }
    }


    // 対象画面の大きさから, ベース画面の大きさを見て，Rectのサイズを変更する
    Rect GetNewRect(Rect org, float destW, float destH, float baseW, float baseH)
    {
        // Position offsets from the design centre scale by each axis's own ratio, size by the
        // smaller one. Example: base 640×1136, dest 1080×1920, org (0,0,100,100): rateW 1.6875,
        // rateH ≈1.690, size 168.75; newX = 540 + (50−320)×1.6875 − 84.375 = 0, newY ≈ 960 − 875.5
        // − 84.4 ≈ 0.1, so a top-left button stays in the corner.
        float rateW = destW / baseW;
        float rateH = destH / baseH;

        float newRectScaleRate;
        // 小さい方を採用（ボタンが画面外にはみでない用に）
        if (rateW > rateH)
        {
            newRectScaleRate = rateH;
        }
        else
        {
            newRectScaleRate = rateW;
        }


        float w = org.width * newRectScaleRate;
        float h = org.height * newRectScaleRate;

        // (中心+Offset)*伸び率 - 移動分
        float newX = destW / 2 + ((org.x + (org.width / 2)) - (baseW / 2)) * rateW - w / 2;
        float newY = destH / 2 + ((org.y + (org.height) / 2) - (baseH / 2)) * rateH - h / 2;

        return new Rect(newX, newY, w, h);
    }


    #endregion // UNITY_MONOBEHAVIOUR_METHODS

    /// <summary>
    /// The air-tag object is created from the current language's prefab only when none exists and
    /// destroyed on Model or None, so a language change shows on the next creation.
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
                SharedFunc.ShowGameObj(mModelObj);
                if (mAirtagObj != null)
                {
                    Destroy(mAirtagObj);
                }
                break;
            case ShowType.Airtag:
                SharedFunc.HideGameObj(mModelObj);

                if (mAirtagObj == null)
                {
			if(NativeMethods.IsJapanese()){
                    // Instantiated at the world origin with no parent, so it is not among the
                    // children that the tracking handlers enable or disable.
                    mAirtagObj = (GameObject)Instantiate(AirtagPrefabJa, Vector3.zero, Quaternion.identity);
				}else{
				  mAirtagObj = (GameObject)Instantiate(AirtagPrefabEn, Vector3.zero, Quaternion.identity);
				}
                }
                break;
            case ShowType.None:
                SharedFunc.HideGameObj(mModelObj);
                if (mAirtagObj != null)
                {
                    Destroy(mAirtagObj);
                }
                break;
            case ShowType.All:
                SharedFunc.ShowGameObj(mModelObj);
                if (mAirtagObj == null)
                {
					if(NativeMethods.IsJapanese()){
                    mAirtagObj = (GameObject)Instantiate(AirtagPrefabJa, Vector3.zero, Quaternion.identity);
					}else{
					mAirtagObj = (GameObject)Instantiate(AirtagPrefabEn, Vector3.zero, Quaternion.identity);
					}
                }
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
        // DETECTED, TRACKED and EXTENDED_TRACKED count as found; any other status runs the lost
        // path.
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

    private void OnTrackingFound()
    {
        DebugGUI.msg = mTrackableBehaviour.TrackableName;
        isShowGUI = true;
        canVanish = true;
        // Enable rendering:
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }
        // The loops enable every renderer and collider under this object, inactive ones included;
        // the remembered view is restored after them, so it is what shows.
        SetShowType(currentType);
        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
		// Every direction gets the same 45° about local z: EAST gives 135°, NORTH 225°, WEST −45°,
		// SOUTH 45°, reapplied on each detection.
		float angleOffset = 45.0f;
		switch(mDir)
		{
		case DIR.EAST:
			mModelObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0, 90 + angleOffset));
			break;
		case DIR.NORTH:
			mModelObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0, 180 + angleOffset));
			break;
		case DIR.WEST:
			mModelObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0, -90 + angleOffset));
			break;
		case DIR.SOUTH:
			mModelObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,  0 + angleOffset));
			break;
		}

    }


    private void OnTrackingLost()
    {
        DebugGUI.msg = string.Empty;
        isShowGUI = false;
        // Hiding first with isUpdateCurrent false destroys the air tag but keeps currentType; the
        // loops then disable everything under this object, inactive children included.
        SetShowType(ShowType.None,false);

        // Disable rendering:
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);


        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }

    #endregion // PRIVATE_METHODS
}
