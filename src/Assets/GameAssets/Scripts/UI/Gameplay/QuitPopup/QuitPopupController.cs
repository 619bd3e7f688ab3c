/*
 * Quit confirmation popup with no behaviour beyond BasePopup.
 */
namespace Gameplay
{
    public class QuitPopupController : BasePopup
    {
    }
}
