/*
 * Shows or hides this target's child content as tracking is found or lost, and lets a tap that
 * misses layer 9 hide it while tracking continues. canVanish is armed by each detection and
 * cleared by the hiding tap, so one tap hides at most once per detection. markerFound records
 * whether the configured target has been seen.
 */
using UnityEngine;
 
/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class MelnerexMovTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	#region PRIVATE_MEMBER_VARIABLES
 
	private TrackableBehaviour mTrackableBehaviour;

	//[play btn skin member variable]//
	
	public GUIStyle playBtnStyle;

	/// <summary>
	/// False from Awake, set true when the tracked name equals targetTrackableName.
	/// </summary>
	private bool markerFound;





    #region ターゲット外収縮用


    [SerializeField]
    string targetTrackableName; // このターゲットの名前
    /// <summary>
    /// Armed in OnTrackingFound.
    /// </summary>
    bool canVanish=false; // タップ検出

    #endregion
	#endregion // PRIVATE_MEMBER_VARIABLES

    #region UNITY_MONOBEHAVIOUR_METHODS
	
	void Awake () {
		
		
		//no hide flg! Has Just been started!!
		markerFound = false;
	 
	}
 
    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    /// <summary>
    /// The ray comes from Camera.main. Hiding here only disables renderers and colliders; the next
    /// found callback enables them again.
    /// </summary>
    void Update()
    {
        // タップされたら収縮
        if (Input.isTap(TouchPhase.Began) && canVanish)
        {
            // もし自分のターゲットのゲームオブジェクトに突き当たったら収縮せず素通り
            Ray cameraRay = Camera.main.ScreenPointToRay(Input.touchPos);
            if (Physics.Raycast(cameraRay, 10000f, (1 << 9))) // 9 はobject layer
            {
            }
            else
            {
                canVanish = false;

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
            }
            
        }
    }
 
	#endregion // UNITY_MONOBEHAVIOUR_METHODS
 
 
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
 
    private void OnTrackingFound()
    {
		// Shows this trackable's name through DebugGUI while tracked; it is cleared on loss.
		DebugGUI.msg = mTrackableBehaviour.TrackableName;


        canVanish = true;

        // The true argument includes inactive children.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
 
        // Enable rendering:
        foreach (Renderer component in rendererComponents)
            component.enabled = true;
            
 
        // Enable colliders:
        foreach (Collider component in colliderComponents)
            component.enabled = true;
		
		
             


		//[this is needed to check if tracking found]//		
		if (this.mTrackableBehaviour.TrackableName == this.targetTrackableName){

			// Reached only when this trackable's name matches the serialized targetTrackableName;
			// otherwise markerFound keeps its value.
			MyDebug.LogV(this, this.targetTrackableName + " found!!!x!");
            this.markerFound = true;
        }



        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }
 
 
    private void OnTrackingLost()
    {
		DebugGUI.msg = string.Empty;
    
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
        



        //[this is needed to check if tracking found]//		
        if (this.mTrackableBehaviour.TrackableName == "141008_03"){
            
            // markerFound is cleared only when the lost trackable's name is this literal,
            // independent of targetTrackableName.
            MyDebug.LogV(this, "141008_03 found!!!x!");
            
            
            this.markerFound = false;

        }
 
        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }
	
    #endregion // PRIVATE_METHODS
}
