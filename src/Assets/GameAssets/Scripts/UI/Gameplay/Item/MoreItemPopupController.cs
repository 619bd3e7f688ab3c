/*
 * Item popup that keeps the first two item buttons mutually exclusive and refreshes every button's
 * lock state and stock label on Reload.
 */
namespace Gameplay
{
    using UnityEngine.UI;

    public class MoreItemPopupController : BasePopup
    {
        public ItemButton[] itemBtn = new ItemButton[5];
        
		private void Start()
        {
            this.itemBtn[0].GetComponent<Button>().onClick.AddListener(this.OnClickItem0);
            this.itemBtn[1].GetComponent<Button>().onClick.AddListener(this.OnClickItem1);
        }

        private void OnClickItem0()
        {
            itemBtn[1].Deselect();
        }

        private void OnClickItem1()
        {
            itemBtn[0].Deselect();
        }

        public void Reload()
        {
            for(int i = 0; i < itemBtn.Length; i++)
            {
                itemBtn[i].Init();
                // Button i shows stock for item id i, so array order must match item ids.
                itemBtn[i].quantity.text = Singleton<UserData>.Instance.UserItemData.quantityOfItem[i].ToString();
            }
    }
    }
}
