/*
 * Button for one usable item that runs a select, aim and drop flow. Clicking an unlocked item with
 * stock toggles selection, switches the camera to targeting and shows a cover; zero stock opens
 * the item shop instead. Update then spawns the item on a press on the cover and drags it with the
 * pointer. On release it activates the item, spends one from saved stock and reports meteor or
 * blizzard use.
 */
using System.Collections.Generic;
using Gameplay.Spawners;
using Unit.Item;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Gameplay
{
	public class ItemButton : BaseButton 
	{
        public GameObject cover, textBox;

		public Text quantity;

		public Image myImage;

		public BaseItem myItem;

		public Sprite lockImage;

		/// <summary>
		/// locked comes from Init; isSelect and targeting track the select and drag stages.
		/// </summary>
		private bool isSelect, targeting, locked;

		public GraphicRaycaster gr;

        public ShopPopupController shopPopup;

		/// <summary>
		/// Item instance being dragged, taken from ItemSpawner when the cover is pressed.
		/// </summary>
		private BaseItem temp;

		private void Start()
		{
			Init();
		}
        public override void OnClick()
        {
            // Locked buttons ignore clicks entirely.
            if (!locked && Singleton<UserData>.Instance.UserItemData.quantityOfItem[myItem.id] > 0)
            {
                isSelect = !isSelect;

                myImage.sprite = isSelect ? myItem.selectedSprite : myItem.normalSprite;

                if (isSelect)
                {
                    CameraController.Instance.cameraState = CameraController.CAMERA_STATE.TARGET;
                    cover.SetActive(isSelect);
                }
                else
                {
                    CameraController.Instance.cameraState = CameraController.CAMERA_STATE.FREE;
                    cover.SetActive(false);
                }

                UISoundManager.Instance.PlaySFXUIItemSelect();
            }
            else if (!locked && Singleton<UserData>.Instance.UserItemData.quantityOfItem[myItem.id] == 0)
            {
                shopPopup.currentShop = ShopPopupController.SHOP.ITEM;
                shopPopup.Show(true);
            }
        }

		private void Update()
		{
			if (isSelect && Input.GetMouseButtonDown(0))
			{
                PointerEventData data = new PointerEventData(null);
                data.position = Input.mousePosition;

                List<RaycastResult> results = new List<RaycastResult>();
                gr.Raycast(data, results);

                // Only the topmost UI hit counts: cover starts the drag, any other hit returns the
                // camera to free mode but keeps the selection and its sprite. The cover is hidden
                // in every case.
                if (results.Count > 0)
                {
                    if (results[0].gameObject.tag != "cover")
                    {
                        CameraController.Instance.cameraState = CameraController.CAMERA_STATE.FREE;
                    }
                    else
                    {
                        targeting = true;
                        temp = ItemSpawner.Instance.GetItem(myItem.id);
                        temp.Init();
                    }
                }
                cover.SetActive(false);
			}

			// targeting is set in the same frame as the press, so the item is placed under the
			// pointer straight away.
			if (targeting)
			{
				if (Input.GetMouseButton(0))
				{
					Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					temp.transform.position = new Vector3(worldPos.x, worldPos.y, 0);
				} 
				else if (Input.GetMouseButtonUp(0))
				{
                    CameraController.Instance.cameraState = CameraController.CAMERA_STATE.FREE;
					temp.ActiveItem();
					targeting = false;
					isSelect = false;
					myImage.sprite = myItem.normalSprite;
					// Stock is spent only on release and saved at once; a count of 3 becomes 2 and
					// the label shows 2.
					Singleton<UserData>.Instance.UserItemData.quantityOfItem[myItem.id]--;
					quantity.text = Singleton<UserData>.Instance.UserItemData.quantityOfItem[myItem.id].ToString();
					SingletonMonoBehaviour<UserDataManager>.Instance.WriteItemData();
				    if (myItem.id == 0)
				    {
				        Singleton<UserData>.Instance.MeteorUsed++;
				        ApplicationEvent.GameServices.UseMeteor.Invoke();
				    }
				    else if (myItem.id == 1)
				    {
				        Singleton<UserData>.Instance.BlizzardUsed++;
				        ApplicationEvent.GameServices.UseBlizzard.Invoke();
				    }
                }
			}
		}

		public void Deselect()
		{
			isSelect = false;
			myImage.sprite = myItem.normalSprite;
		} 

		public void Init()
		{
			// A button with no item assigned is treated as locked.
			if (!myItem) 
			{
				locked = true;
			} 
			else
			{
				locked = Singleton<GameData>.Instance.itemLock[myItem.id];
			}

			if (locked)
			{
				myImage.sprite = lockImage;
				textBox.SetActive(false);
			}
			else
			{
				myImage.sprite = myItem.normalSprite;
				textBox.SetActive(true);
			}
		}
    }
}
