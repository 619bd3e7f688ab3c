/*
 * Gem shop tab panel; adds nothing to BasePopup behaviour.
 */
namespace Gameplay.GemShop
{
    public class GemShopPopupController : BasePopup
    {
    }
}
