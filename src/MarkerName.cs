/// <summary>
/// The markers that PrefabMake targets stand for; NONE is no marker shown.
/// </summary>
public enum MarkerName {
	NONE,
	MARKER_01,
	MARKER_02,
	MARKER_03,
}
