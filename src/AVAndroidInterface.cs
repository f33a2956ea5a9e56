/*
 * Calls Java methods on the running Android activity through raw JNI, so game code can reach
 * native services through plain static calls. Every public method, in the outer class and in its
 * nested groups, names a Java method and its JNI type descriptor, boxes any arguments into an
 * object array (or passes null) and hands them to one of four private Call* helpers chosen by
 * return type. Each helper attaches the thread, loads the activity object and class handles into
 * the shared static fields, invokes the method, then releases those handles through
 * DeleteLocalRefs. The Java side must define each named method with exactly the descriptor given
 * here, on the class built from packageID and activityID.
 */
using System;
using UnityEngine;

public class AVAndroidInterface : MonoBehaviour
{

	#region Android Bridge

	/// <summary>
	/// UnityPlayer's class handle. Each Call* helper refills it and DeleteLocalRefs releases it.
	/// Afterwards the field still holds the released handle, so its value only means something
	/// inside a single helper call.
	/// </summary>
	private static IntPtr m_CLSActivity = IntPtr.Zero;
	
	/// <summary>
	/// Field ID of UnityPlayer.currentActivity. A JNI field ID is not a reference, so
	/// DeleteLocalRefs does not release it.
	/// </summary>
	private static IntPtr m_FIDActivity = IntPtr.Zero;
	/// <summary>
	/// The running activity object. Every Java method in this class is invoked on this object.
	/// </summary>
	private static IntPtr m_Activity = IntPtr.Zero;
		
	/// <summary>
	/// Class handle for packageID + activityID, used only to resolve method IDs. The object in
	/// m_Activity must be an instance of this class or a subclass, or the resolved IDs do not apply
	/// to it.
	/// </summary>
	private static IntPtr m_ActivityClass = IntPtr.Zero;
	
	/// <summary>
	/// JNI class names use slashes, not dots, and this must keep its trailing slash: packageID +
	/// activityID gives "com/torriro/rexracer/AVUnityActivity".
	/// </summary>
	public static string packageID = "com/torriro/rexracer/";
	/// <summary>
	/// Appended to packageID to form the class name. It must name the Java activity class that
	/// defines every method called below.
	/// </summary>
	public static string activityID = "AVUnityActivity";

    //Checks network activity on the device is online.
    public static bool isOnline()
    {
        string functionName = "isOnline";
        // "()Z" is the JNI descriptor for a method with no parameters that returns boolean. With
        // no arguments, null goes to the helper and the argument conversion is skipped.
        string sig = "()Z";

        bool retValue = CallBoolFunction(functionName, sig, null);

        return retValue;
    }

    /// <summary>
    /// The two strings go in declared order. The descriptor lists two java.lang.String parameters
    /// and a V (void) return, and args must match it in count and order.
    /// </summary>
    public static void RateGame(string name, string package)
    {
        string functionName = "showRateQuestion";
        string sig = "(Ljava/lang/String;Ljava/lang/String;)V";

        object[] args = { name, package };
        CallVoidFunction(functionName, sig, args);
    }

    /// <summary>
    /// Takes the same no-argument boolean path as isOnline. The result comes straight from the Java
    /// method with nothing cached on this side.
    /// </summary>
    public static bool IsAndroid4p3()
    {
        string functionName = "isAndroidFourPointThree";
        string sig = "()Z";

        bool retValue = CallBoolFunction(functionName, sig, null);

        return retValue;
    }

    /// <summary>
    /// Runs one void Java method on the activity. The steps must stay in this order: attach the
    /// thread, read UnityPlayer.currentActivity, find the custom class, resolve the method ID by
    /// name and descriptor, make the call, then release the handles.
    /// </summary>
    private static void CallVoidFunction(string function, string sig, object[] args)
    {
        // Attaches the calling thread to the Java VM. JNI lookups from a thread the VM has not
        // attached cannot run.
        AndroidJNI.AttachCurrentThread();
        // UnityPlayer keeps the running activity in its static currentActivity field, which the
        // next two lines read.
        m_CLSActivity = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        m_FIDActivity = AndroidJNI.GetStaticFieldID(m_CLSActivity, "currentActivity", "Landroid/app/Activity;");
        m_Activity = AndroidJNI.GetStaticObjectField(m_CLSActivity, m_FIDActivity);
        // This handle is only for method lookup. The call itself goes to m_Activity.
        m_ActivityClass = AndroidJNI.FindClass(packageID + activityID);

        // A null array and an empty array both take the branch that needs no argument conversion.
        if (args != null && args.Length > 0)
        {
            IntPtr methodID = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);
            // Converts each boxed value to a jvalue by its C# type: bool to boolean, int to int,
            // long to long, float to float. Strings become new Java strings, which is why
            // DeleteJNIArgArray must follow the call.
            jvalue[] jniArgs = AndroidJNIHelper.CreateJNIArgArray(args);
            AndroidJNI.CallVoidMethod(m_Activity, methodID, jniArgs);
            // Frees the Java strings created for args. It runs before DeleteLocalRefs, but the two
            // are independent.
            AndroidJNIHelper.DeleteJNIArgArray(args, jniArgs);
        }
        else
        {
            IntPtr methodID = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);
            AndroidJNI.CallVoidMethod(m_Activity, methodID, new jvalue[1]);
        }
        // Must come after the call, because the call uses m_Activity.
        DeleteLocalRefs();
    }

    /// <summary>
    /// Follows the same lookup sequence as CallVoidFunction but returns the Java boolean. Both
    /// exits release handles before returning, so any new return path must also call
    /// DeleteLocalRefs.
    /// </summary>
    private static bool CallBoolFunction(string function, string sig, object[] args)
    {
        AndroidJNI.AttachCurrentThread();
        m_CLSActivity = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        m_FIDActivity = AndroidJNI.GetStaticFieldID(m_CLSActivity, "currentActivity", "Landroid/app/Activity;");
        m_Activity = AndroidJNI.GetStaticObjectField(m_CLSActivity, m_FIDActivity);
        m_ActivityClass = AndroidJNI.FindClass(packageID + activityID);

        if (args != null && args.Length > 0)
        {
            IntPtr methodID = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);
            jvalue[] jniArgs = AndroidJNIHelper.CreateJNIArgArray(args);
            // The result is read into a local first, because the argument strings and the activity
            // handle are freed before the method returns.
            bool retValue = AndroidJNI.CallBooleanMethod(m_Activity, methodID, jniArgs);
            AndroidJNIHelper.DeleteJNIArgArray(args, jniArgs);
            DeleteLocalRefs();
            return retValue;
        }

        IntPtr methodId = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);
        bool result = AndroidJNI.CallBooleanMethod(m_Activity, methodId, new jvalue[1]);
        DeleteLocalRefs();
        return result;
    }

    /// <summary>
    /// Int-returning twin of CallBoolFunction. Its only caller is AdMob.GetAdHeight, with
    /// descriptor "()I".
    /// </summary>
    private static int CallIntFunction(string function, string sig, object[] args)
    {
        AndroidJNI.AttachCurrentThread();
        m_CLSActivity = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        m_FIDActivity = AndroidJNI.GetStaticFieldID(m_CLSActivity, "currentActivity", "Landroid/app/Activity;");
        m_Activity = AndroidJNI.GetStaticObjectField(m_CLSActivity, m_FIDActivity);
        m_ActivityClass = AndroidJNI.FindClass(packageID + activityID);

        if (args != null && args.Length > 0)
        {
            IntPtr methodID = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);
            jvalue[] jniArgs = AndroidJNIHelper.CreateJNIArgArray(args);
            // The Java int arrives as a C# int with no conversion, so its range and units are
            // whatever the Java method returns.
            int retValue = AndroidJNI.CallIntMethod(m_Activity, methodID, jniArgs);
            AndroidJNIHelper.DeleteJNIArgArray(args, jniArgs);
            DeleteLocalRefs();
            return retValue;
        }
        IntPtr methodId = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);
        int result = AndroidJNI.CallIntMethod(m_Activity, methodId, new jvalue[1]);
        DeleteLocalRefs();
        return result;
    }

    /// <summary>
    /// Returns the Java string as a C# string. Its only caller is Facebook.User.GetUserID, with
    /// descriptor "()Ljava/lang/String;".
    /// </summary>
    private static string CallStringFunction(string function, string sig, object[] args)
    {
        AndroidJNI.AttachCurrentThread();
        m_CLSActivity = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        m_FIDActivity = AndroidJNI.GetStaticFieldID(m_CLSActivity, "currentActivity", "Landroid/app/Activity;");
        m_Activity = AndroidJNI.GetStaticObjectField(m_CLSActivity, m_FIDActivity);
        m_ActivityClass = AndroidJNI.FindClass(packageID + activityID);

        if (args != null && args.Length > 0)
        {
            IntPtr methodID = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);
            jvalue[] jniArgs = AndroidJNIHelper.CreateJNIArgArray(args);
            string retValue = AndroidJNI.CallStringMethod(m_Activity, methodID, jniArgs);
            AndroidJNIHelper.DeleteJNIArgArray(args, jniArgs);
            DeleteLocalRefs();
            return retValue;
        }

        IntPtr methodId = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);
        string result = AndroidJNI.CallStringMethod(m_Activity, methodId, new jvalue[1]);
        DeleteLocalRefs();
        return result;
    }

    /// <summary>
    /// Releases the class and activity references a Call* helper took. Calls from the game thread
    /// never return to Java to have them freed, so each call releases its own.
    /// </summary>
    private static void DeleteLocalRefs()
    {
        // Releases the handles in reverse lookup order: the custom class, then the activity, then
        // UnityPlayer's class. m_FIDActivity is left alone because it is not a reference.
        AndroidJNI.DeleteLocalRef(m_ActivityClass);
        AndroidJNI.DeleteLocalRef(m_Activity);
        AndroidJNI.DeleteLocalRef(m_CLSActivity);
    }

    /// <summary>
    /// Joins the arguments' ToString values with commas; for example, { "a", 3 } gives "a,3". A
    /// null array gives an empty string, and a null element throws when ToString is called on it.
    /// </summary>
    private static string MakePrintableArgs(object[] args)
    {
        if (args != null)
        {
            string userData = string.Empty;
            for (int i = 0; i < args.Length; i++)
            {
                userData += args[i].ToString();

                // Adds a comma after every element except the last, so a one-element array such as
                // { "x" } yields just "x".
                if (i < args.Length - 1)
                {
                    userData += ",";
                }
            }

            return userData;
        }

        return string.Empty;
    }

    #endregion


    #region Twitter Bridge
    /// <summary>
    /// Nested classes like this one hold no state. They reach the activity only through the outer
    /// class's private static Call* helpers, which C# lets nested types call.
    /// </summary>
    public class Twitter
    {
        //login to your account

        public static void Login()
        {
            string functionName = "twitterLogin";
            // "()V" means no parameters and a void return, so nothing comes back to C# from this
            // call.
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }

        public static void PostMessage(String msg)
        {
            string functionName = "twitterPostMessage";
            string sig = "(Ljava/lang/String;)V";

            // args holds one element, matching the single String parameter in the descriptor.
            object[] args = { msg };
            CallVoidFunction(functionName, sig, args);

        }

        public static bool IsLoggedIn()
        {
            string functionName = "twitterIsLoggedIn";
            string sig = "()Z";

            // Each call asks the Java method afresh, because no login state is kept in C#.
            bool retValue = CallBoolFunction(functionName, sig, null);

            return retValue;
        }
    }

    #endregion

    #region BradsInHouseAds Bridge
    /// <summary>
    /// Three void calls, each passing one value to the Java activity.
    /// </summary>
    public class BradsInHouseAds
    {
        public static void ShowAd(String adToShow)
        {
            string functionName = "showBigAdvert";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { adToShow };
            CallVoidFunction(functionName, sig, args);
        }

        public static void SetupWithUrl(String URL)
        {
            string functionName = "SetupDynamicAdsWithUrl";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { URL };
            // The URL is passed through unchanged as a Java string.
            CallVoidFunction(functionName, sig, args);
        }

        public static void SetUsingAmazonAds(bool flag)
        {
            string functionName = "SetUsingAmazonAds";
            string sig = "(Z)V";

            // The boxed bool becomes a Java boolean in CreateJNIArgArray, matching the Z in the
            // descriptor.
            object[] args = { flag };
            CallVoidFunction(functionName, sig, args);
        }
		
    }
    #endregion

    #region AndroidUI Bridge
    /// <summary>
    /// Shows or hides the system UI through the Java methods showSystemUI and hideSystemUI. Both
    /// are void calls with no arguments.
    /// </summary>
    public class AndroidUI
    {
        public static void ShowNagivationBar()
        {
            string functionName = "showSystemUI";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }

        public static void HideNagivationBar()
        {
            string functionName = "hideSystemUI";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }
    }
    #endregion

    #region HouseAds Bridge
    public class HouseAds
    {
        public static void ShowMoreGamesInMarketPlace()
        {
            string functionName = "ShowMoreGamesInMarketPlace";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }

        /// <summary>
        /// The three strings must follow the descriptor's order. All three parameters are Strings,
        /// so swapping entries in args would still match the descriptor and send values to the
        /// wrong Java parameters without any error.
        /// </summary>
        public static void ShowAppLinkInMarketPlaceWithReferral(string packageName, string referralAppName, string adSlotName)
        {
            string functionName = "ShowAppLinkInMarketPlaceWithReferral";
            string sig = "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";

            object[] args = { packageName, referralAppName, adSlotName };
            CallVoidFunction(functionName, sig, args);
        }

        public static void ShowAppLinkInMarketPlace(string packageName)
        {
            string functionName = "ShowAppLinkInMarketPlace";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { packageName };
            CallVoidFunction(functionName, sig, args);
        }

        public static void ShowAmazonMoreGames()
        {
            string functionName = "ShowMoreGamesInMarketPlace";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }

        public static void ShowAmazonAppLink(string packageName)
        {
            string functionName = "ShowAmazonAppLink";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { packageName };
            CallVoidFunction(functionName, sig, args);
        }
    }
    #endregion
   
    #region AdMob Bridge
    /// <summary>
    /// Banner and interstitial calls. Only GetAdHeight and IsAdMobInterstitialReady return values,
    /// through CallIntFunction and CallBoolFunction respectively.
    /// </summary>
    public class AdMob
    {
        public static void SetKey(String key)
        {
            string functionName = "SetupAdvertsWithKey";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { key };
            CallVoidFunction(functionName, sig, args);
        }

        public static void LoadNewAdvert()
        {
            string functionName = "DisplayAdmobAd";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }

        public static int GetAdHeight()
        {
            string functionName = "GetAdmobAdHeight";
            // "()I" means no parameters and an int return, which is why this goes through
            // CallIntFunction rather than CallVoidFunction.
            string sig = "()I";

            int height = CallIntFunction(functionName, sig, null);
            return height;
        }

        public static void SetBannerAdConfiguration(int config)
        {
            string functionName = "SetBannerAdConfiguration";
            string sig = "(I)V";

            object[] args = { config };

            CallVoidFunction(functionName, sig, args);
        }
		
		
        public static void HideAdvert()
        {
            string functionName = "HideAdmobAd";
            string sig = "()V";
            CallVoidFunction(functionName, sig, null);
        }

        public static void CreateAdMobInterstitialsWithKey(string key)
        {
            string functionName = "CreateInterstitialWithKey";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { key };
            CallVoidFunction(functionName, sig, args);
        }

        public static bool IsAdMobInterstitialReady()
        {
            string functionName = "IsInterstitialReady";
            string sig = "()Z";

            // Polls the Java side on every call, with no result cached here.
            bool ready = CallBoolFunction(functionName, sig, null);
            return ready;
        }

        public static void ShowAbMobIntersitial()
        {
            string functionName = "ShowIntersitial";
            string sig = "()V";
            CallVoidFunction(functionName, sig, null);
        }
    }
    #endregion
	
	
	/// <summary>
	/// The store calls that take arguments pass a package ID and an isAmazon flag as (String,
	/// boolean), matching the descriptor "(Ljava/lang/String;Z)V".
	/// </summary>
	public class CustomAppStore
	{
		public static void PreloadAppStore(string packageId, bool isAmazon)
		{
			string functionName = "PreloadCustomAppStore";
			string sig = "(Ljava/lang/String;Z)V";
			
			// The order must stay packageId then isAmazon, because the descriptor puts the String
			// before the boolean.
			object[] args = {packageId, isAmazon};
			
			CallVoidFunction(functionName, sig, args);
		}

		public static void ShowMoreGamesAppStore(string packageId, bool isAmazon)
		{
			string functionName = "ShowMoreGamesAppStore";
			string sig = "(Ljava/lang/String;Z)V";
			
			object[] args = {packageId, isAmazon};
			
			CallVoidFunction(functionName, sig, args);
		}

		public static void ShowQuitAppStore(string packageId, bool isAmazon)
		{
			// ShowQuitAppStore calls the Java method ShowBackButtonAppStore, so the C# and Java
			// names differ here.
			string functionName = "ShowBackButtonAppStore";
			string sig = "(Ljava/lang/String;Z)V";
			
			object[] args = {packageId, isAmazon};
			
			CallVoidFunction(functionName, sig, args);

		}

		public static void HideAppStore()
		{
			string functionName = "HideCustomAppStore";
			string sig = "()V";
			
			CallVoidFunction(functionName, sig, null);
		}

        public static void EndGameActivity()
        {
            // Calls the Java method StopActivity with no arguments.
            string functionName = "StopActivity";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }

		
	}

    #region GoogleAnalytics Bridge
    public class GoogleAnalytics
    {
        public static void SendCurrentScreenName(String screenName)
        {
            string functionName = "GoogleAnalyticsSendScreen";
            string sig = "(Ljava/lang/String;)V";
            object[] args = { screenName };
            CallVoidFunction(functionName, sig, args);
        }

        public static void SendEvent(String category, String action, String label, long value)
        {
            string functionName = "GoogleAnalyticsTrackEvent";
            // J is the JNI code for long. value is declared long so that its boxed type converts
            // to the jvalue long field the descriptor expects.
            string sig = "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;J)V";

            // The order is category, action, label, value: three Strings, then the long, matching
            // the descriptor.
            object[] args = { category, action, label, value };
            CallVoidFunction(functionName, sig, args);
        }

        public static void DispatchTracker()
        {
            string functionName = "GoogleAnalyticsDispatch";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }
    }
    #endregion

    #region Notifications Bridge 
    /// <summary>
    /// Push registration and local notification calls. Both are void and pass their arguments in
    /// descriptor order.
    /// </summary>
    public class Notifications
    {
        public static void RegisterForPushNotications(String sender_id, String serverUrl)
        {
            string functionName = "RegisterPushNotificationWithSenderId";
            string sig = "(Ljava/lang/String;Ljava/lang/String;)V";

            object[] args = { sender_id, serverUrl };
            CallVoidFunction(functionName, sig, args);
        }

        public static void CreateLocalNotification(String title, String message, long millisecondsDelay, int identifier)
        {
            string functionName = "CreateLocalNotification";
            // The descriptor takes two Strings, a long (J) and an int (I). These are matched in
            // order by title, message, millisecondsDelay and identifier, so changing a C#
            // parameter type would break the match.
            string sig = "(Ljava/lang/String;Ljava/lang/String;JI)V";

            object[] args = { title, message, millisecondsDelay, identifier };

            CallVoidFunction(functionName, sig, args);
        }
    }
    #endregion

    #region GooglePlay Services Bridge
    public class GooglePlay
    {
        /// <summary>
        /// Returns the Java boolean directly, with no local copy.
        /// </summary>
        public static bool IsAvailable()
        {
            string functionName = "GooglePlayIsAvailable";
            string sig = "()Z";

            return CallBoolFunction(functionName, sig, null);
        }

        //Sign in to an users google account
        public static void SignIn()
        {
            string functionName = "GooglePlaySignIn";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }

        //Sign out of the current users google account
        public static void SignOut()
        {
            string functionName = "GooglePlaySignOut";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }

        //Shows all the available achievements
        public static void ShowAchievements()
        {
            string functionName = "GooglePlayShowAchievements";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }

        //Show all the available leaderboards
        public static void ShowLeaderboards()
        {
            string functionName = "GooglePlayShowLeaderboards";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }

        //Unlock an achievement against a users progress
        public static void UnlockAchievement(string achId)
        {
            string functionName = "GooglePlayUnlockAchievement";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { achId };
            CallVoidFunction(functionName, sig, args);
        }

        public static void UpdateLeaderboard(string achId, float score)
        {
            string functionName = "GooglePlayUpdateLeaderboard";
            // F is the JNI code for float and matches the boxed float score. The achId string
            // fills the String slot ahead of it.
            string sig = "(Ljava/lang/String;F)V";

            object[] args = { achId, score };
            CallVoidFunction(functionName, sig, args);
        }


        //Show leaderboard with given id
        public static void ShowLeaderboard(string id)
        {
            string functionName = "GooglePlayShowLeaderboard";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { id };
            CallVoidFunction(functionName, sig, args);
        }

        //Check the logged-in status of the current user
        public static bool IsSignedIn()
        {
            string functionName = "GooglePlayIsSignedIn";
            string sig = "()Z";

            bool result = CallBoolFunction(functionName, sig, null);

            return result;
        }
    }
    #endregion

    #region Flurry Bridge
    /// <summary>
    /// The three LogEvent overloads call different Java methods depending on the argument count:
    /// one, three or five strings.
    /// </summary>
    public class Flurry
    {
        public static void LogEvent(string eventName)
        {
            string functionName = "FlurryLogEvent";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { eventName };
            CallVoidFunction(functionName, sig, args);
        }

        public static void LogEvent(string eventName, string valueA, string nameA)
        {
            string functionName = "FlurryTrackEventOneParam";
            string sig = "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";

            object[] args = { eventName, valueA, nameA };
            CallVoidFunction(functionName, sig, args);
        }

        public static void LogEvent(string eventName, string valueA, string nameA, string valueB, string nameB)
        {
            string functionName = "FlurryTrackEventTwoParam";
            string sig = "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";

            // The strings are sent as eventName, valueA, nameA, valueB, nameB, which is the order
            // the five String parameters receive them.
            object[] args = { eventName, valueA, nameA, valueB, nameB };
            CallVoidFunction(functionName, sig, args);
        }

        public static void LogTimedEvent(string eventName)
        {
            string functionName = "FlurryStartTimedEvent";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { eventName };
            CallVoidFunction(functionName, sig, args);
        }

        public static void EndTimedEvent(string eventName)
        {
            string functionName = "FlurryEndTimedEvent";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { eventName };
            CallVoidFunction(functionName, sig, args);
        }
    }
    #endregion

    #region Facebook Bridge
    /// <summary>
    /// Nested groups split the Java calls by area. All of them use the outer class's helpers, so
    /// the extra nesting adds no state.
    /// </summary>
    public class Facebook
    {
        #region User
        public class User
        {
            //Login to your account
            public static void Login()
            {
                string functionName = "facebookLogin";
                string sig = "()V";

                CallVoidFunction(functionName, sig, null);

            }

            //Check if User is logged in
            public static bool IsLoggedIn()
            {
                string functionName = "facebookIsLoggedIn";
                string sig = "()Z";

                return CallBoolFunction(functionName, sig, null);
            }

            /// <summary>
            /// The only String-returning call in the file. "()Ljava/lang/String;" means no
            /// parameters and a java.lang.String return.
            /// </summary>
            public static string GetUserID()
            {
                string functionName = "facebookGetUserID";
                string sig = "()Ljava/lang/String;";

                return CallStringFunction(functionName, sig, null);
            }
        }
        #endregion

        #region Feed
        public class Feed
        {
            //Post a message to your users wall
            public static void Post(string msg)
            {
                string functionName = "facebookPostMessage";
                string sig = "(Ljava/lang/String;)V";

                object[] args = { msg };
                CallVoidFunction(functionName, sig, args);
            }
        }
        #endregion

        #region Scores
        public class Scores
        {
            //Post the users score to the facebook cloud.
            public static void Send(int score)
            {
                string functionName = "facebookPostScore";
                string sig = "(I)V";

                object[] args = { score };
                CallVoidFunction(functionName, sig, args);
            }

            //Get your users friends scores from the facebook servers.
            public static void Get()
            {
                string functionName = "facebookGetScores";
                string sig = "()V";

                // Void, so this call returns no scores to C#.
                CallVoidFunction(functionName, sig, null);
            }
        }
        #endregion

        #region	CustomActions
        public class CustomActions
        {
            public static void MissionComplete(int index)
            {
                string functionName = "facebookRequestMissionCompletedAction";
                string sig = "(I)V";

                object[] args = { index };
                CallVoidFunction(functionName, sig, args);
            }
        }
        #endregion

        #region	Achievements
        public class Achievements
        {
            public static void Add(string achievementFileName)
            {
                string functionName = "facebookAddAchievement";
                string sig = "(Ljava/lang/String;)V";

                object[] args = { achievementFileName };
                CallVoidFunction(functionName, sig, args);
            }

            public static void SendBatch()
            {
                string functionName = "facebookSendAchievementBatch";
                string sig = "()V";

                CallVoidFunction(functionName, sig, null);
            }
        }
        #endregion

        #region Permissions
        public class Permissions
        {

            public static bool HasPublishPermissions()
            {
                string functionName = "facebookHasPublishPermissions";
                string sig = "()Z";

                return CallBoolFunction(functionName, sig, null);
            }

            public static void RequestPublishPermissions()
            {
                string functionName = "facebookRequestPublishPermissions";
                string sig = "()V";

                CallVoidFunction(functionName, sig, null);
            }
        }
        #endregion
    }
    #endregion

    #region InAppBilling Bridge
    /// <summary>
    /// Purchase calls. Each Amazon-prefixed method calls a separate Java method with the same
    /// descriptor as its counterpart.
    /// </summary>
    public class InAppBilling
    {
        public static void SetEncodedPublicKey(string key)
        {
            string functionName = "SetEncodedPublicKey";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { key };
            CallVoidFunction(functionName, sig, args);
        }

        public static void AddSkuKey(string SKU, bool isConsumable)
        {
            string functionName = "AddSkuKey";
            string sig = "(Ljava/lang/String;Z)V";

            // Each SKU goes over with its consumable flag as (String, boolean), in that order.
            object[] args = { SKU, isConsumable };
            CallVoidFunction(functionName, sig, args);
        }

        public static void RequestPurchase(string SKU)
        {
            string functionName = "requestPurchase";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { SKU };
            // Void, so this call does not return the purchase outcome.
            CallVoidFunction(functionName, sig, args);
        }

        public static void RestorePurchases()
        {
            string functionName = "restorePurchases";
            string sig = "()V";

            CallVoidFunction(functionName, sig, null);
        }
		
		public static void RequestPurchasePrices()
		{
			string functionName = "requestPurchasePrices";
			string sig = "()V";
			
			CallVoidFunction (functionName, sig, null);
		}

        public static void AmazonAddSkuKey(string SKU, bool isConsumable)
        {
            string functionName = "AddAmazonSkuKey";
            string sig = "(Ljava/lang/String;Z)V";

            object[] args = { SKU, isConsumable };
            CallVoidFunction(functionName, sig, args);
        }

        public static void AmazonRequestPurchase(string sku)
        {
            string functionName = "RequestAmazonInAppPurchase";
            string sig = "(Ljava/lang/String;)V";

            object[] args = { sku };
            CallVoidFunction(functionName, sig, args);
        }
		
		public static void AmazonRequestPurchasePrices()
		{
			string functionName = "RequestAmazonInAppPurchasePrices";
			string sig = "()V";
			
			CallVoidFunction(functionName, sig, null);
		}
    }

    #endregion
}
