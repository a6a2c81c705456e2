/// <summary>
/// Contract for a panel that can be hidden through its close button.
/// </summary>
public interface HideParentPanel
{
	void HideByCloseButton();
}
