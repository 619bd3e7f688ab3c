/*
 * At Start, configures Google Play Games with saved games enabled, activates it as the social
 * platform and signs the local user in.
 */
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class LoginToGooglePlay : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
		SignIn();
	}

	void SignIn ()
	{
		// The callback ignores success. It prints the user's name and id and opens the
		// achievements UI either way.
		Social.localUser.Authenticate((bool success) =>
		{
			string name = Social.localUser.userName;
			string id = Social.localUser.id;
			Texture2D picture = Social.localUser.image;
			print (name + ": " + id);
			Social.ShowAchievementsUI();
		});
	}
}
