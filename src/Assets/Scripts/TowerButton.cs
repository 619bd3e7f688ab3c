/*
 * Drives one action button in the tower option menu. Each frame, Update compares the cost with the
 * current gold and swaps in the not-enough sprite (locked and sell buttons are skipped). OnPressed
 * needs two presses: the first selects the action, the second performs it.
 * TowerOption.isMainAction chooses between the main and regular calls. A locked button opens the
 * tower shop for main actions and shows a lock notice otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerButton : MonoBehaviour
{
	public bool isLock;
	public bool isConfirm;
	public Image icon;
	public Text cost;
	public Sprite lockImageIcon;
	public Sprite lockImage;
	public Sprite mLockImage;
	public Sprite confirmImage;
	public Sprite mainConfirmImage;
	public Sprite OriginImage;
	public Sprite notEnoughImage;
	public Button myButton;
	public TowerOption.ButtonAction myAction;
	public GameObject costBoard;
	public Gameplay.ShopPopupController shop;
	private bool notEnough = false;
	private int iCost;

	void Update()
	{
		// Sell buttons never cost gold, so they are never marked as unaffordable.
		if(!isLock && myAction != TowerOption.ButtonAction.SELL)
		{
			if(iCost > Gameplay.GameData.Instance.Gold)
			{
				// The sprite changes only when the affordable state flips, so a confirm sprite is
				// not overwritten every frame.
				if(!notEnough)
				{
					icon.sprite = notEnoughImage;
				}
				notEnough = true;
			}
			else
			{
				if(notEnough)
				{
					icon.sprite = OriginImage;
				}
				notEnough = false;
			}
		}
	}
	public void SetLockImageIcon(bool isMain)
	{
		// Must run before OnEnable, because the lock sprite is applied only there.
		if(isMain)
		{
			lockImageIcon = mLockImage;
		}
		else
		{
			lockImageIcon = lockImage;
		}
	}
	void OnEnable()
	{
		isConfirm = false;
		if(isLock)
		{
			icon.sprite = lockImageIcon;
			costBoard.SetActive(false);

		}
		else
		{
			// Clears the flag so the next Update re-checks the cost against gold.
			notEnough = false;
			icon.sprite = OriginImage;
			costBoard.SetActive(true);
		}
	}
	public void OnPressed()

	{
		if(!isLock)
		{
			if(notEnough)
			{
				// An unaffordable action only shows the notice and never enters confirm.
				TowerOption.instance.ShowNotEnoughGoldNotification();
			}
			else
			{
				//Display action
				if(!isConfirm)
				{
					if(TowerOption.instance.isMainAction)
					{
						icon.sprite = mainConfirmImage;
					}
					else
					{
						icon.sprite = confirmImage;
					}
					isConfirm = true;
					if(TowerOption.instance.isMainAction)
					{
						TowerOption.instance.SelectMainAction(myAction);
					}
					else
					{
						TowerOption.instance.SelectAction(myAction);
					}
				}
				//Make Action
				else
				{
					if(TowerOption.instance.isMainAction)
					{
						TowerOption.instance.MakeMainAction(myAction);
					}
					else
					{
						TowerOption.instance.MakeAction(myAction);
					}
					// Returns the button to the first-press state after acting.
					isConfirm = false;
				}
			}
		}
		else
		{
			//Show the shop popup to buy more
			if(TowerOption.instance.isMainAction)
			{
				shop.currentShop = Gameplay.ShopPopupController.SHOP.TOWER;
				shop.Show(true);
			}
			else
			{
				TowerOption.instance.ShowLockNotification();
			}
		}
	}
	public void SetCost(int price)
	{
		iCost = price;
		// Concatenating with an empty string turns the price into its text.
		cost.text = "" + price;
	}
}
