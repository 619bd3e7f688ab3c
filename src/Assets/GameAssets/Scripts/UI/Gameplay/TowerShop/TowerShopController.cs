/*
 * Tower shop tab whose Reload refreshes every slot's owned state.
 */
namespace Gameplay.TowerShop
{
    public class TowerShopController : BasePopup
    {
        public ItemSlot[] itemSlot;
        public void Reload()
        {
            for (int i = 0; i < itemSlot.Length; i++)
                itemSlot[i].Reload();
        }
    }
}
