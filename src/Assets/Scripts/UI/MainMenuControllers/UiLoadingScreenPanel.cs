/*
 * A menu panel type that adds nothing to UiMenuPanel.
 */
using Assets.Scripts.UI.MainMenuControllers;

namespace Assets.Scripts.UI.MainMenuControllers
{
	public class UiLoadingScreenPanel : UiMenuPanel
	{
	}
}
