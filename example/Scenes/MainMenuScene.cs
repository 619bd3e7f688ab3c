/*
 * Builds the main menu scene from code: a canvas that parents the widgets, the shared managers,
 * the menu and game-services managers, the logo, the title buttons, and the credit and quit popups
 * that the UIManager holds. Each popup's text and buttons are made as its children, so they follow
 * its active state.
 */
using MainMenu;
using UnityEngine;

// The MainMenu scene: title buttons, the credit and quit popups, and the managers.
public static class MainMenuScene
{
	public static void Build()
	{
		Transform ui = Host.Canvas();
		Host.Managers();
		Host.Add<MainMenuManager>(Host.Go("MainMenuManager"));
		GameServicesManager services = Host.Add<GameServicesManager>(Host.Go("GameServicesManager"));
		// Each counter gets four ascending thresholds. They are set right after the services
		// component is added, before the scene runs.
		services.threeStarRequired = new[] { 1, 5, 10, 14 };
		services.countStarRequired = new[] { 3, 15, 30, 42 };
		services.countEnemyRequired = new[] { 10, 100, 1000, 5000 };
		services.meteorUsedRequired = new[] { 1, 10, 50, 100 };
		services.blizzardUsedRequired = new[] { 1, 10, 50, 100 };
		services.videoWatchedRequired = new[] { 1, 5, 10, 20 };

		Logo logo = Host.Add<Logo>(Host.Ui("Logo", ui, 0, 3, 6, 2));
		logo.delayTime = 3f;
		Host.Add<Animator>(logo.gameObject);
		ButtonStartController start = Host.Button<ButtonStartController>("Start", ui, 0, 0);
		// The click animation's event, once the button has bounced.
		Host.Add<Animator>(start.gameObject).AddEvent("click", 0.3f, "LoadWorldMap");
		Host.Button<ButtonInfoController>("Info", ui, -7, -4);
		Host.Button<ButtonFacebookController>("Facebook", ui, 5, -4);
		Host.Button<ButtonRateController>("Rate", ui, 7, -4);

		UIManager manager = Host.Add<UIManager>(Host.Go("UIManager"));
		// The popups go into the UIManager's fields so it can reach them later.
		manager.credit = Host.Popup<CreditController>("Credit", ui);
		Host.Text("CreditText", manager.credit.transform, "Kingdom Wars: Tower Defense");
		Host.Button<MainMenu.Credit.ButtonBackController>("Back", manager.credit.transform, 0, -2);
		manager.quit = Host.Popup<QuitPopupController>("Quit", ui);
		Host.Text("QuitText", manager.quit.transform, "Do you want to quit?");
		Host.Button<ButtonAcceptController>("Accept", manager.quit.transform, -1, -1);
		Host.Button<ButtonCancelController>("Cancel", manager.quit.transform, 1, -1);
	}
}
