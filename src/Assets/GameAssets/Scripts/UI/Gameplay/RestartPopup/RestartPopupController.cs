/*
 * Restart confirmation popup with no behaviour beyond BasePopup.
 */
namespace Gameplay
{
    public class RestartPopupController : BasePopup
    {
    }
}
