/// <summary>
/// A button on a marker's content.
/// </summary>
public interface IButton {
	void OnClick();
	void OnDown();
	void OnUp();
	void OnRepeatDown();
}
