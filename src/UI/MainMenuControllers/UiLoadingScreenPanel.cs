/*
 * Menu panel type with no behavior beyond UiMenuPanel.
 */
namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiLoadingScreenPanel : UiMenuPanel
    {
    }
}
