/*
 * Builds the world map scene from code. After the canvas, the shared managers and the parameters,
 * it adds the upgrade reader, the messaging system and the map manager. It then lays out twenty
 * mission buttons, which the Mission component collects in its list. The top-bar buttons follow,
 * each paired with a popup stored on the map's UIManager. Upgrade and Shop build the two larger
 * popups, and Shop is public so the same layout can be reused. Each popup gets its text and
 * buttons as children, so showing or hiding a popup carries them along.
 */
using Gameplay;
using Unit.Item;
using Unit.Tower;
using UnityEngine;
using UnityEngine.UI;
using WorldMap;

// The WorldMap scene: the 20 mission buttons, the top-bar buttons and their popups, and the managers.
public static class WorldMapScene
{
	/// <summary>
	/// This is the number of levels per row in the upgrade grid, so Upgrade makes 4 × 3 = 12 item
	/// buttons. UpgradeController.InitItems recovers the level count as items.Length / 4, so the
	/// two agree only while there are four rows.
	/// </summary>
	public const int UpgradeLevels = 3;

	public static void Build()
	{
		Transform ui = Host.Canvas();
		Host.Managers();
		Host.Parameters();
		// The bought upgrades raise the tower prefabs once, before any mission fills its pools.
		Host.Add<ReadUpgrade>(Host.Go("ReadUpgrade"));
		// The messaging system is created here, ahead of the upgrade popup, whose Awake attaches a
		// listener through MessagingSystem.Instance.
		Host.Add<MessagingSystem>(Host.Go("MessagingSystem"));
		Host.Add<WorldMapManager>(Host.Go("WorldMapManager"));

		Mission mission = Host.Add<Mission>(Host.Go("Mission"));
		mission.flag = Host.Ui("Flag", ui);
		mission.flag.SetActive(false);
		for (int i = 0; i < 20; i++)
		{
			// The buttons form two rows of ten. The x starts at -7.5 and steps by 1.65 on i % 10,
			// and the y is 1 for the first ten and -1.5 after. For example, i = 13 gives x = -7.5
			// + 3 × 1.65 = -2.55 and y = -1.5.
			ButtonMissionController m = Host.Button<ButtonMissionController>("Mission" + i, ui, -7.5f + i % 10 * 1.65f, i < 10 ? 1 : -1.5f);
			m.missionId = i;
			m.star = Host.Add<Image>(Host.Ui("Star", m.transform));
			m.victory = Host.Add<Image>(Host.Ui("Victory", m.transform));
			m.victory.enabled = false;
			// Every fifth mission (ids 4, 9, 14 and 19) gets a Boss child; on the others, boss is
			// left unassigned.
			if (i % 5 == 4)
				m.boss = Host.Ui("Boss", m.transform);
			for (int s = 0; s < 4; s++)
				m.spriteStar[s] = new Sprite { name = "star" + s };
			mission.listMissionButton.Add(m);
		}

		WorldMap.UIManager manager = Host.Add<WorldMap.UIManager>(Host.Go("UIManager"));
		Host.Button<ButtonSettingController>("Setting", ui, 8, 4.3f);
		// The setting popup is made with Ui rather than Popup and is switched off directly. Its
		// Home button is placed at the popup's own offset of 7, 2.5.
		manager.setting = Host.Add<SettingController>(Host.Ui("SettingPopup", ui, 7, 2.5f, 3, 3));
		manager.setting.gameObject.SetActive(false);
		Host.Button<WorldMap.Setting.ButtonHomeController>("Home", manager.setting.transform, 7, 2.5f);

		Host.Button<ButtonEncyclopediaController>("Encyclopedia", ui, 6, 4.3f);
		manager.encyclopedia = Host.Popup<EncyclopediaController>("EncyclopediaPopup", ui);
		Host.Button<WorldMap.Encyclopedia.ButtonBackController>("Back", manager.encyclopedia.transform, -3.5f, 2.5f);

		Host.Button<ButtonShopController>("Shop", ui, 4, 4.3f);
		ButtonGemController gem = Host.Button<ButtonGemController>("Gem", ui, 2, 4.3f);
		gem.gem = Host.Text("GemText", gem.transform);
		manager.shop = Shop(ui);
		Host.Button<WorldMap.Shop.ButtonBackController>("Back", manager.shop.transform, -3.5f, 2.5f);

		Host.Button<ButtonUpgradeController>("Upgrade", ui, 0, 4.3f);
		manager.upgrade = Upgrade(ui);

		Host.Button<ButtonPackageController>("Package", ui, -2, 4.3f);
		manager.package = Host.Popup<PackageController>("PackagePopup", ui);
		// Each entry is count:price. For example, "7:6.99" names the button BuyPackage7 and ends
		// its product id with package_6.99. Because x = -2.5 + i, the six buttons sit one unit
		// apart.
		string[] packages = { "4:3.99", "7:6.99", "8:7.99", "12:11.99", "16:15.99", "25:24.99" };
		for (int i = 0; i < packages.Length; i++)
			Host.Button<WorldMap.Package.ButtonBuy>("BuyPackage" + packages[i].Split(':')[0], manager.package.transform, -2.5f + i, 0).productId = "com.eldarix.kingdomwars.towerdefense.package_" + packages[i].Split(':')[1];
		Host.Button<WorldMap.Package.ButtonBackController>("Back", manager.package.transform, -3.5f, 2.5f);

		Host.Button<ButtonNoAdsController>("NoAds", ui, -4, 4.3f);
		Host.Button<ButtonAchievementController>("Achievement", ui, -6, 4.3f);
		Host.Button<ButtonLeaderboardController>("Leaderboard", ui, -8, 4.3f);

		manager.thank = Host.Popup<ThankPopup>("ThankPopup", ui);
		// This is the gem amount the thank-you popup carries. The text below states the same
		// amount, so change both together.
		manager.thank.gem = 1000;
		Host.Text("ThankText", manager.thank.transform, "Thank you! New missions are here: 1000 gems for you.");
		Host.Button("OK", manager.thank.transform, manager.thank.OnOK, 0, -2);
		manager.video = Host.Popup<VideoAdsPopup>("VideoAdsPopup", ui);
		Host.Text("VideoText", manager.video.transform, "No video available now.");
		Host.Button("OK", manager.video.transform, manager.video.OnClickOK, 0, -2);
		manager.comingsoon = Host.Popup<ComingSoonPopup>("ComingSoonPopup", ui, true);
		Host.Text("ComingSoonText", manager.comingsoon.transform, "Coming soon!");
		Host.Button("OK", manager.comingsoon.transform, manager.comingsoon.OnClickOK, 0, -2);
		// Set after creation, this world position overrides wherever Popup placed the coming-soon
		// popup.
		manager.comingsoon.transform.position = new Vector3(0, 2000, 0);
	}

	/// <summary>
	/// Builds the upgrade popup: a selection marker, name and description texts, a grid of item
	/// buttons each with a cost text, and the Buy and Back buttons. Item i sits in row i / 3 (the
	/// upgrade id) and column i % 3 (the level). For example, i = 5 is Item1_2 at x = -3 + 2 = -1,
	/// y = 1.5 - 1 = 0.5.
	/// </summary>
	static UpgradeController Upgrade(Transform ui)
	{
		UpgradeController upgrade = Host.Popup<UpgradeController>("UpgradePopup", ui);
		Transform t = upgrade.transform;
		upgrade.select = Host.Ui("Select", t).transform;
		upgrade.textName = Host.Text("UpgradeName", t);
		upgrade.textDescription = Host.Text("UpgradeDescription", t);
		upgrade.items = new ButtonItem[4 * UpgradeLevels];
		for (int i = 0; i < upgrade.items.Length; i++)
		{
			// ButtonItem wires its own onClick.
			ButtonItem item = Host.Add<ButtonItem>(Host.Button("Item" + i / UpgradeLevels + "_" + i % UpgradeLevels, t, null, -3 + i % UpgradeLevels, 1.5f - i / UpgradeLevels).gameObject);
			item.textCost = Host.Text("Cost" + i / UpgradeLevels + "_" + i % UpgradeLevels, item.transform);
			upgrade.items[i] = item;
		}
		// Buy acts on whichever item UpgradeController last recorded from an ItemUpgradeMessage.
		Host.Button("Buy", t, upgrade.OnClickBuy, 3, -2.5f);
		Host.Button<WorldMap.Upgrade.ButtonBackController>("Back", t, -3.5f, 2.5f);
		return upgrade;
	}

	// The shop: item, tower and gem tabs. The Gameplay scene's shop is the same popup.
	public static ShopPopupController Shop(Transform ui)
	{
		ShopPopupController shop = Host.Popup<ShopPopupController>("ShopPopup", ui);
		Transform t = shop.transform;
		shop.gemText = Host.Text("ShopGem", t);
		shop.description = Host.Text("Description", t);
		shop.itemBtn = Host.Button("ItemTab", t, shop.OpenItemShop, -2, 2.5f);
		shop.itemText = Host.Text("ItemTabText", shop.itemBtn.transform, "Item");
		shop.towerBtn = Host.Button("TowerTab", t, shop.OpenTowerShop, 0, 2.5f);
		shop.towerText = Host.Text("TowerTabText", shop.towerBtn.transform, "Tower");
		shop.gemBtn = Host.Button("GemTab", t, shop.OpenGemShop, 2, 2.5f);
		shop.gemT = Host.Text("GemTabText", shop.gemBtn.transform, "Gem");
		shop.buyMoreGem = Host.Button("BuyMoreGem", t, shop.OpenGemShop, 3, -2.5f);
		shop.normal = Color.white;
		shop.selected = new Color(1f, 0.8f, 0.2f);

		shop.itemShop = Host.Popup<Gameplay.ItemShop.ItemShopPopupController>("ItemShop", t);
		shop.itemShop.itemDescription = Host.Text("ItemDescription", shop.itemShop.transform);
		System.Collections.Generic.List<Gameplay.ItemShop.ItemSlot> items = new System.Collections.Generic.List<Gameplay.ItemShop.ItemSlot>();
		// The loop probes Item0, Item1 and so on until Resources.Load returns no GameObject, so
		// only consecutive prefabs from zero appear. A gap at Item3 hides Item4 onward, and a
		// missing Item0 leaves the shop with an empty array.
		for (int i = 0; Resources.Load(Constant.PrefabPath.Item(i)) is GameObject prefab; i++)
		{
			Gameplay.ItemShop.ItemSlot slot = Host.Add<Gameplay.ItemShop.ItemSlot>(Host.Ui("ItemSlot" + i, shop.itemShop.transform, -3 + i * 1.5f, 0));
			slot.myManager = shop.itemShop;
			slot.myItem = prefab.GetComponent<BaseItem>();
			slot.itemName = Host.Text("Item" + i + "Name", slot.transform);
			slot.itemImage = Host.Add<Image>(Host.Ui("Image", slot.transform));
			slot.currentQuantity = Host.Text("Item" + i + "Quantity", slot.transform);
			slot.priceText = Host.Text("Item" + i + "Price", slot.transform);
			Host.Button("Item" + i, slot.transform, slot.ShowItemInfo);
			Host.Button("BuyItem" + i, slot.transform, slot.Buy);
			items.Add(slot);
		}
		shop.itemShop.items = items.ToArray();

		shop.towerShop = Host.Popup<Gameplay.TowerShop.TowerShopController>("TowerShop", t);
		// Slot 0 gets an empty product id. This array's length fixes the slot count at four, and
		// the price list below must match it in length and order.
		string[] towerProducts = { "", IAPController.kProductIDNonConsumableTower2, IAPController.kProductIDNonConsumableTower3, IAPController.kProductIDNonConsumableTower4 };
		shop.towerShop.itemSlot = new Gameplay.TowerShop.ItemSlot[towerProducts.Length];
		for (int i = 0; i < towerProducts.Length; i++)
		{
			Gameplay.TowerShop.ItemSlot slot = Host.Add<Gameplay.TowerShop.ItemSlot>(Host.Ui("TowerSlot" + i, shop.towerShop.transform, -3 + i * 2, 0));
			// Each slot shows level 5, branch 1 of its tower; for example, i = 2 loads
			// Prefabs/Tower/Tower2_5_1.
			slot.myTower = Host.Prefab<BaseTower>(Constant.PrefabPath.Tower(i, 5, 1));
			slot.productID = towerProducts[i];
			slot.description = shop.description;
			slot.towerName = Host.Text("Tower" + i + "Name", slot.transform);
			slot.towerImage = Host.Add<Image>(Host.Ui("Image", slot.transform));
			slot.damage = Host.Add<Image>(Host.Ui("Damage", slot.transform));
			slot.speed = Host.Add<Image>(Host.Ui("Speed", slot.transform));
			slot.slow = Host.Add<Image>(Host.Ui("Slow", slot.transform));
			slot.aoe = Host.Add<Image>(Host.Ui("Aoe", slot.transform));
			slot.price = Host.Text("Tower" + i + "Price", slot.transform, "$" + new[] { "0", "1.99", "2.99", "3.99" }[i]);
			Host.Button("Tower" + i, slot.transform, slot.ShowTowerInfo);
			slot.buyButton = Host.Button("BuyTower" + i, slot.transform, slot.OnClickBuy);
			slot.unlocked = Host.Text("Tower" + i + "Owned", slot.transform, "Owned").gameObject;
			shop.towerShop.itemSlot[i] = slot;
		}

		shop.gemShop = Host.Popup<Gameplay.GemShop.GemShopPopupController>("GemShop", t);
		// Each entry is amount:price. "Free:" splits into Free and an empty price, which marks the
		// free slot: it gets no product id, a Watch button wired to OnClickWatch, and a video hint
		// instead of a price. For example, "2500:4.49" gives slot GemSlot2500 with the info "2500
		// gems for $4.49".
		string[] gems = { "1000:1.99", "2500:4.49", "3500:4.99", "8000:9.99", "20000:19.99", "Free:" };
		for (int i = 0; i < gems.Length; i++)
		{
			string[] g = gems[i].Split(':');
			Gameplay.GemShop.ItemSlot slot = Host.Add<Gameplay.GemShop.ItemSlot>(Host.Ui("GemSlot" + g[0], shop.gemShop.transform, -3.5f + i * 1.4f, 0));
			slot.isFree = g[1] == "";
			slot.productID = slot.isFree ? "" : "com.eldarix.kingdomwars.towerdefense.gem_" + g[1];
			slot.description = shop.description;
			slot.info = slot.isFree ? "Watch a video for free gems." : g[0] + " gems for $" + g[1];
			Host.Button("Gem" + g[0], slot.transform, slot.OnClick);
			slot.button = slot.isFree ? Host.Button("Watch", slot.transform, slot.OnClickWatch) : Host.Button("BuyGem" + g[0], slot.transform, slot.OnClickBuy);
		}
		return shop;
	}
}
