/*
 * Loads marker content from an asset bundle and holds one on-screen prefab object and one AR
 * object for the marker that asked for them. SetPrefabObj starts a bundle load and then a
 * coroutine. For a new marker, the coroutine clears the old prefab object, disables the GPS camera
 * and builds both objects. For the current marker, it only rebuilds the AR object. The bundle is
 * unloaded after each request, and DestroyPrefabObj resets the marker so the next request takes
 * the full path.
 */
using UnityEngine;
using System;
using System.Collections;

public class ARSceneControl : SingletonMonoBehaviour<ARSceneControl> {

    [SerializeField]
    GameObject pfObj;
    [SerializeField]
    GameObject arObj;
    [SerializeField]
    GameObject CloseBtn;
    [SerializeField]
    int layer;
    [SerializeField]
    GPSCamera gpsCam;
    /// <summary>
    /// Marker whose content is current. It is MarkerName.NONE after DestroyPrefabObj, so any later
    /// request counts as a new marker.
    /// </summary>
    MarkerName marker;

    public void SetPrefabObj(MarkerName m, string pfobjname, string arobjname, Action<GameObject> childCallback) {
        StartCoroutine(AssetBundleLoader.LoadGameObjectFromAssetBundle(asset => {
            StartCoroutine(SetPrefabObj(m, asset, pfobjname, arobjname, childCallback));
        }));
    }

    IEnumerator SetPrefabObj(MarkerName m, AssetBundle asset, string pfobj, string arobj, Action<GameObject>childCallback) {
        if (m == marker) {
            if (arobj != null) {
                if (arObj != null) {
                    Destroy(arObj);
                }
                // Names get a language prefix: an arobj of "Item" loads "Ja_Item" when
                // NativeMethods.IsJapanese() is true and "En_Item" otherwise.
                AssetBundleRequest request = asset.LoadAsync((NativeMethods.IsJapanese() ? "Ja_":"En_") + arobj, typeof(GameObject));
                // Polls the async load once per yielded frame until it completes.
                while(!request.isDone){
                    yield return new WaitForSeconds(0f);
                }
                arObj = Instantiate(request.asset) as GameObject;
                if (childCallback != null) {
                    childCallback(arObj);
                }
            }
            // Unload(false) drops the bundle but leaves objects already instantiated from it in
            // place.
            asset.Unload(false);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        } else {
            DestroyPrefabObj();

            gpsCam.camera.enabled = false;
            
            marker = m;
            if (pfobj != null) {
                AssetBundleRequest request = asset.LoadAsync((NativeMethods.IsJapanese() ? "Ja_":"En_") + pfobj, typeof(GameObject));
                while(!request.isDone){
                    yield return new WaitForSeconds(0f);
                }
                pfObj = Instantiate(request.asset) as GameObject;
                pfObj.layer = layer;
                pfObj.transform.SetParent(transform, false);
                CloseBtn.SetActive(true);
            }
            
            if (arobj != null) {
                AssetBundleRequest request = asset.LoadAsync((NativeMethods.IsJapanese() ? "Ja_":"En_") + arobj, typeof(GameObject));
                while(!request.isDone){
                    yield return new WaitForSeconds(0f);
                }

                arObj = Instantiate(request.asset) as GameObject;
                if (childCallback != null) {
                    childCallback(arObj);
                }
            }
            asset.Unload(false);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    public void DestroyPrefabObj() {
        if (pfObj != null) {
            Destroy(pfObj);
            pfObj = null;
        }
        marker = MarkerName.NONE;
        CloseBtn.SetActive(false);
        Resources.UnloadUnusedAssets();
    }
    public void DestroyARObj() {
        if (arObj != null) {
            Destroy(arObj);
            arObj = null;
        }
    }


    public void OnClickLogBtn(string str) {
        Debug.Log(str);
    }

    public void OnClickCloseARItem() {
        DestroyPrefabObj();
    }
}
