/// <summary>
/// Holds shared game settings: in-app purchase and currency names, store and social links, loading
/// tips, the episode size and screen numbers. Everything except selectedLevel and Tips is const, so
/// its value is compiled into each caller and needs a rebuild to change; those two are static
/// fields that any code may change at run time.
/// </summary>
public class Constants {	
	public const string INAPP_KEY = "";

	public const string INAPP_CURRENCY = "USD";
	public const string CURRENCY_TYPE = "Coin";
	
	public const string CURRENCY_TYPE_COIN = "COINS";
	public const string CURRENCY_TYPE_GEMS = "GEMS";
	
	public const string PACKAGE_1 = "android.test.purchased";

    public const string GAME_BUNDLE_ID ="com.solmezo.offroad.racing.fever";

    public const string FACEBOOK_LINK ="https://www.facebook.com/ExampleStudio/";
	public const string TWITTER_LINK ="https://twitter.com/ExampleStudio";
	public const string MoreGames_LINK ="";
	
	public const string AMAZON_RATEUS_LINK = "amzn://apps/android?p=com.solmezo.offroad.racing.fever";
	public const string iOS7AppStoreURLFormat = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID?at=YOUR_AFFILIATE_TOKEN";
	public const string iOSAppStoreURLFormat =  "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_ID";

	public const string ANDROID_RATEUS_LINK = "market://details?id=com.solmezo.offroad.racing.fever";
	
	/// <summary>
	/// Starts at 0 and, being static rather than const, keeps whatever value is written to it for
	/// as long as the program runs.
	/// </summary>
	public static int selectedLevel = 0;

    public static string[] Tips = {
		                    "[Tips]:Collect gems to unlock stuff and revive your game.",
		                    "[Tips]:Get speed booster to speed up your snow mobile.",
		                    "[Tips]:Get shield booster to become invincible.", 
	                        "[Tips]:Upgrade your snow mobile to get better speed and booster timing."
  	                       };
	
	public const int levelsPerEpisode = 20;

	/// <summary>
	/// These four values run from 0 to 3 in order, one per screen, so code that compares or indexes
	/// by them depends on this numbering.
	/// </summary>
	public const int Intro = 0;
	public const int MainMenu = 1;
	public const int GamePlay = 2;
	public const int GamePlay2 = 3;

}
