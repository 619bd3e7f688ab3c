/*
 * Upgrade item button. Init stores its id and level, shows the cost and switches the image to the
 * unlock or done look. Each click queues an upgrade message carrying the id, level and position.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WorldMap
{
	public class ButtonItem : BaseButton
	{
		int id;
		int level = 0;
		public Sprite spriteLock;
		public Sprite spriteUnlock;
		public Sprite spriteDone;
		public Text textCost;
		Image image;

		public override void OnClick ()
		{
			base.OnClick ();
			MessagingSystem.Instance.QueueMessage(new ItemUpgradeMessage(id, level, transform.position));
		}

		void Awake()
		{
			image = GetComponent<Image> ();
			// Starts grey and semi-transparent; only the unlock and done states restore full
			// white.
			image.color = new Color (0.6627451f, 0.6627451f, 0.6627451f, 0.88235295f);
		}

		void Start()
		{
			// Queues one message at start, using the id and level set so far, which are 0 unless
			// Init already ran.
			OnClick();
			GetComponent<Button>().onClick.AddListener(OnClick);
		}

		public void Init(int id, int level, int cost, ButtonItemState state)
		{
			this.id = id;
			this.level = level;
			textCost.text = cost.ToString ();
			// Done also hides the cost text; Unlock keeps it visible, and any other state keeps
			// the grey look.
			if(state == ButtonItemState.Done)
			{
				SetDoneState ();
			}
			else if(state == ButtonItemState.Unlock)
			{
				SetUnlockState ();
			}
		}

		void SetUnlockState()
		{
			SetStatusImage (ButtonItemState.Unlock);
		}

		public void SetDoneState()
		{
			textCost.enabled = false;

			SetStatusImage (ButtonItemState.Done);
		}

		void SetStatusImage(ButtonItemState state)
		{
			if(state == ButtonItemState.Unlock)
			{
				image.sprite = spriteUnlock;
				image.color = new Color (1f, 1f, 1f, 1f);
			}
			else if(state == ButtonItemState.Done)
			{
				image.sprite = spriteDone;
				image.color = new Color (1f, 1f, 1f, 1f);
				// Resizes the button to the done sprite's own pixel size.
				image.SetNativeSize ();
			}
		}
	}
}
