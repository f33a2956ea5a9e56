/// <summary>
/// Holds compile-time settings for each store platform (iOS, Android, Amazon, Windows): app IDs, ad
/// unit keys, house ad links and analytics IDs, plus the static table of in-app purchases. Each
/// purchase entry ties one bike to its product ID on every store and to an OnBought callback that
/// unlocks that bike in GameDataCache. Store-specific code reads the ID field for its own platform.
/// </summary>
public class AVAppConstants
{
    public const string appReferralName = "rexracer";

    public const string iOSAppId = "YOUR_IOS_APP_ID";
    public const string iOSAdMobKey = "YOUR_IOS_ADMOB_BANNER_UNIT_ID";
    public const string iOSAdMobInterstitialKey = "YOUR_IOS_ADMOB_INTERSTITIAL_UNIT_ID";
    public const string iOSHouseAdLink = "http://torriro.example/a/ad/853121342";
	public const string iOSGoogleAnalyticsId = "YOUR_IOS_GOOGLE_ANALYTICS_ID";
    public const string iOSGooglePlusClientId = "YOUR_IOS_GOOGLE_PLUS_CLIENT_ID";

    public const string AndroidPackageName = "com.torriro.rexracer";
    /// <summary>
    /// Built at compile time from the same three segments as AndroidPackageName, joined by slashes
    /// and ending in a slash, giving a path form of the package.
    /// </summary>
    public const string AndroidPackageId = "com/" + "torriro" + "/" + "rexracer" + "/";
    public const string AndroidAdMobKey = "YOUR_ANDROID_ADMOB_BANNER_UNIT_ID";
    public const string AndroidAdMobInterstitialKey = "YOUR_ANDROID_ADMOB_INTERSTITIAL_UNIT_ID";
    public const string AndroidHouseAdLink = "http://torriro.example/a/ad/18";
	public const string AndroidGoogleAnalyticsId = "YOUR_ANDROID_GOOGLE_ANALYTICS_ID";

    public const string AmazonAdMobKey = "YOUR_AMAZON_ADMOB_BANNER_UNIT_ID";
    public const string AmazonAdMobInterstitialKey = "YOUR_AMAZON_ADMOB_INTERSTITIAL_UNIT_ID";
    public const string AmazonHouseAdLink = "http://torriro.example/a/ad/22";
	public const string AmazonGoogleAnalyticsId = "YOUR_AMAZON_GOOGLE_ANALYTICS_ID";
    /// <summary>
    /// Being const, any branch on this flag is settled when the code is compiled, not at run time.
    /// </summary>
    public const bool CompileForAmazonAppStore = false;

    public const string WindowsHouseAdLink = "http://torriro.example/a/ad/24";
    public const string WP8HouseAdLink = "http://torriro.example/a/ad/23";
    public const string WindowsAdUnitKey = "YOUR_WINDOWS_ADMOB_UNIT_ID";
    public const bool UseAdMobForWindowsAds = false;
    public const string WindowsRTAppId = "YOUR_WINDOWS_RT_APP_ID";
    public const string WP8AppId = "YOUR_WP8_APP_ID";

	/// <summary>
	/// Static initializers run when AVAppConstants is first used, so
	/// GameDataCache.BikeReferenceNames must already hold at least five entries then. Only bikes 1
	/// to 4 are sold; bike 0 has no entry.
	/// </summary>
	public static AVInAppID[] InAppPurchases = 
	{
 		new AVInAppID() {
			// Name, Display and the UnlockBike argument all use the same index, so a purchase
			// unlocks the bike it is shown as. Display adds " Bike" to the name. The OnBought
			// lambda reads GameDataCache.Instance only when a purchase completes, not while this
			// table is built.
			Name = GameDataCache.BikeReferenceNames[1],
			AndroidID = "rexracerbike1",
			iOSID = "com.torriro.rexracer.bike1",
			AmazonID = "rexracerbike1",
			WindowsPhoneID = "rexracerbike1",
			Display = GameDataCache.BikeReferenceNames[1] + " Bike",
			OnBought = () => {GameDataCache.Instance.UnlockBike(1);}
		},
		new AVInAppID() {
			Name = GameDataCache.BikeReferenceNames[2],
			AndroidID = "rexracerbike2",
			iOSID = "com.torriro.rexracer.bike2",
			AmazonID = "rexracerbike2",
			WindowsPhoneID = "rexracerbike2",
			Display = GameDataCache.BikeReferenceNames[2] + " Bike",
			OnBought = () => {GameDataCache.Instance.UnlockBike(2);}
		},
		new AVInAppID() {
			Name = GameDataCache.BikeReferenceNames[3],
			AndroidID = "rexracerbike3",
			iOSID = "com.torriro.rexracer.bike3",
			AmazonID = "rexracerbike3",
			WindowsPhoneID = "rexracerbike3",
			Display = GameDataCache.BikeReferenceNames[3] + " Bike",
			OnBought = () => {GameDataCache.Instance.UnlockBike(3);}
		},
		new AVInAppID() {
			Name = GameDataCache.BikeReferenceNames[4],
			AndroidID = "rexracerbike4",
			iOSID = "com.torriro.rexracer.bike4",
			AmazonID = "rexracerbike4",
			WindowsPhoneID = "rexracerbike4",
			Display = GameDataCache.BikeReferenceNames[4] + " Bike",
			OnBought = () => {GameDataCache.Instance.UnlockBike(4);}
		}
	};
		
    public const string AndroidIapEncodedKey = "YOUR_ANDROID_IAP_PUBLIC_KEY";
}
