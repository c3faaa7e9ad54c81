// The host's part of the scenes that are not in the project: builds the objects that level 0 (the top
// scene) and level 1 (AR_SCENE) hold, with their serialized fields, and the Collections prefab.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
    /// <summary>
    /// Each name gets a button entry in the Collections prefab, with an image object named after
    /// it. The third is also the name of the movie target in AR.
    /// </summary>
    public static readonly string[] Movies = { "141008_01", "141008_02", "141008_03" };

    // Registers the levels and resources, makes the BackKeyControl object once and loads level 0.
    public static void Start() {
        Engine.AddLevel("TOP_SCENE", Top);
        Engine.AddLevel("AR_SCENE", AR);
        // One prefab object serves both language paths, so Resources.Load gives the same template
        // for JP and EN.
        GameObject collections = Collections();
        Engine.AddResource("UI/JP/Collections", collections);
        Engine.AddResource("UI/EN/Collections", collections);
        Obj("BackKeyControl").AddComponent<BackKeyControl>();
        // LoadLevel only records a pending level in the stub Application, so this frame is what
        // builds the top scene before the first command is read.
        Application.LoadLevel(0);
        Engine.Frame();
    }

    static GameObject Obj(string name, GameObject parent = null) {
        var go = new GameObject(name);
        // With worldPositionStays false, the child keeps its local position of zero and starts at
        // its parent's origin.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Top() {
        GameObject loader = Obj("AssetBundleLoader");
        Image progress = Obj("Progress", loader).AddComponent<Image>();
        progress.fillAmount = 0;
        GameObject error = Obj("Error", loader);
        // While Error is inactive, its children ExitButton and ErrorMsg are not activeInHierarchy,
        // so Program's click cannot reach ExitButton.
        error.SetActive(false);
        Obj("ExitButton", error).AddComponent<Selectable>();
        loader.AddComponent<AssetBundleLoader>()
            .Set("progress", progress)
            .Set("percent", Obj("Percent", loader).AddComponent<Text>())
            .Set("errorObj", error)
            .Set("errorMsg", Obj("ErrorMsg", error).AddComponent<Text>())
            .Set("errorJP", "ダウンロードに失敗しました。\nネットワークの状態を確認して、アプリを再起動してください。")
            .Set("errorEN", "The download failed.\nCheck the network and restart the app.");
        GameObject top = Obj("TopSceneManager");
        top.AddComponent<TopSceneManager>();
        top.AddComponent<Selectable>();
        Obj("TopUnitySendMessageReciever").AddComponent<TopUnitySendMessageReciever>();
        Obj("WebViewHolder").AddComponent<WebViewHolder>();
    }

    static GameObject Collections() {
        GameObject root = Engine.Prefab(Obj("Collections"));
        Obj("Panel", root).AddComponent<Animator>();
        var buttons = Movies.Select(m => new CollectionsUIScript.Buttons { moviename = m, images = Obj(m + "_image", root) }).ToArray();
        root.AddComponent<CollectionsUIScript>().Set("btns", buttons);
        root.AddComponent<Selectable>();
        return root;
    }

    static void AR() {
        GameObject arCamera = Obj("ARCamera");
        // The MainCamera tag on an enabled Camera makes this Camera.main. At z -10, its screen
        // rays start in front of content at z 0 and run along +z through it.
        arCamera.tag = "MainCamera";
        arCamera.transform.position = new Vector3(0, 0, -10);
        Camera camera = arCamera.AddComponent<Camera>();

        GameObject gui = Obj("GUIAR_Main");
        // A clip played with PlayOneShot prints its name, so this one would show as sound:
        // shutter.
        gui.AddComponent<AudioSource>().clip = new AudioClip { name = "shutter" };
        gui.AddComponent<GUIAR_Main>().Set("uiCanvas", Obj("UICanvas", gui).AddComponent<Canvas>());
        gui.AddComponent<Selectable>();

        GameObject close = Obj("CloseButton");
        close.AddComponent<Selectable>();
        // CloseButton is handed to ARSceneControl as CloseBtn but starts inactive, so click finds
        // it only once it is shown.
        close.SetActive(false);
        GameObject gps = Obj("GPSCamera");
        gps.AddComponent<Camera>();
        Obj("ARSceneControl").AddComponent<ARSceneControl>()
            .Set("CloseBtn", close).Set("gpsCam", gps.AddComponent<GPSCamera>()).Set("layer", 10);
        Obj("WebViewHolder").AddComponent<WebViewHolder>();
        Obj("DebugGUI").AddComponent<DebugGUI>();

        // Each target is a root object at the origin, so its content's local position is also its
        // world position.
        GameObject plain = Target("default_target");
        plain.AddComponent<DefaultTrackableEventHandler>();
        Content("Cube", plain, 0);

        var skin = new GUISkin { name = "ARSkin" };
        GameObject airtag = Target("airtag_target");
        Buttons(airtag.AddComponent<MelnerexAirtagSwitchTrackableEventHandler>(), skin)
            .Set("castleOn", Image("castle_on")).Set("castleOff", Image("castle_off"))
            .Set("arroundViewOn", Image("around_view_on")).Set("aroundViewOff", Image("around_view_off"))
            .Set("mModelObj", Content("TownModel", airtag, 0)).Set("mDir", "EAST")
            .Set("AirtagPrefabJa", Tags("Airtag_Ja")).Set("AirtagPrefabEn", Tags("Airtag_En"))
            .Set("airTagCamera", camera);

        GameObject custom = Target("airtag_custom_target");
        Buttons(custom.AddComponent<MelnerexAirtagSwitchTrackableEventHandlerCustom>(), skin)
            .Set("mModelObj", Content("CustomModel", custom, 0)).Set("mAirtagObj", Content("CustomAirtag", custom, 8));

        GameObject movie = Target("141008_03");
        movie.AddComponent<MelnerexMovTrackableEventHandler>().Set("targetTrackableName", "141008_03");
        // The target and its MovieScreen's TestButton both get 141008_03 as targetTrackableName.
        // MovieScreen is on layer 9.
        Content("MovieScreen", movie, 9).AddComponent<TestButton>().Set("targetTrackableName", "141008_03");

        // The three prefab targets differ in type: Both gets gyro and child prefab names, Gyro
        // only the gyro one, and Child only the child one.
        Target("prefab_both").AddComponent<PrefabMakeTrackableEventHandler>()
            .Set("marker", "MARKER_01").Set("type", "Both").Set("gyroPrefabName", "Guide01").Set("childPrefabName", "Card01");
        Target("prefab_gyro").AddComponent<PrefabMakeTrackableEventHandler>()
            .Set("marker", "MARKER_02").Set("type", "Gyro").Set("gyroPrefabName", "Guide02");
        Target("prefab_child").AddComponent<PrefabMakeTrackableEventHandler>()
            .Set("marker", "MARKER_03").Set("type", "Child").Set("childPrefabName", "Card03");
    }

    static GameObject Target(string name) {
        GameObject target = Obj(name);
        // Program's found and lost commands match on TrackableName, and each target gets its own
        // object name here.
        target.AddComponent<TrackableBehaviour>().Set("mTrackableName", name);
        return target;
    }

    // Content in the middle of the screen, hidden until its target is found (as the tracker leaves it).
    static GameObject Content(string name, GameObject parent, int layer, bool shown = false) {
        GameObject content = Obj(name, parent);
        content.layer = layer;
        // 320, 568 is half of the stub Screen's 640 by 1136. The 200 by 200 box around it spans x
        // 220 to 420 and y 468 to 668.
        content.transform.localPosition = new Vector3(320, 568, 0);
        // Renderer and collider switch together, so hidden content is neither drawn nor hit by
        // Physics.Raycast, which skips disabled colliders.
        content.AddComponent<Renderer>().enabled = shown;
        Collider collider = content.AddComponent<Collider>();
        collider.size = new Vector3(200, 200, 1);
        collider.enabled = shown;
        return content;
    }

    static GameObject Tags(string name) {
        GameObject tags = Engine.Prefab(Obj(name));
        // The tag content is built already shown, so copies made from this prefab are visible and
        // hittable at once.
        Content("Tag", tags, 8, true);
        return tags;
    }

    static Texture2D Image(string name) { return new Texture2D(1, 1) { name = name }; }

    // The two view buttons sit in the bottom band, where a touch is not a tap.
    static T Buttons<T>(T handler, GUISkin skin) {
        // The rects are in GUI coordinates, with y from the top. A tap at screen x 100, y 40
        // becomes GUI y 1136 - 40 = 1096 in GUI.Button. That lies inside overDefRect, which spans
        // x 40 to 300 and y 1060 to 1130.
        return handler.Set("skin", skin)
            .Set("overDefRect", new Rect(40, 1060, 260, 70)).Set("walkDefRect", new Rect(340, 1060, 260, 70))
            .Set("overDefRectLand", new Rect(100, 596, 400, 40)).Set("walkDefRectLand", new Rect(636, 596, 400, 40));
    }
}
