// Stand-in for Unity's UI components (UnityEngine.UI) that the scripts call; nothing is drawn.
namespace UnityEngine.UI {

public class Selectable : Behaviour { public bool interactable = true; }
public class Image : Behaviour { public float fillAmount = 1; }
public class Text : Behaviour { public string text = ""; }
}
