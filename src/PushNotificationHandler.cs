/*
 * Registers the device for push notifications once, then uploads the token to a server, retrying
 * the upload on later starts until a response reports success. Two saved preferences hold the
 * state: the token itself, and a flag set to 1 only after a successful upload. Each time the app
 * pauses or quits, three local reminder notifications are scheduled.
 */
using UnityEngine;
using System.Collections;

public class PushNotificationHandler : MonoBehaviour
{
	private const string GCMID_KEY = "GCMID_KEY";
	private const string GCMID_ADD_SUCCESS = "GCMID_ADDED";
	
	// Use this for initialization
	void Start()
	{
		string key = PlayerPrefs.GetString(GCMID_KEY); 
		
		// A saved token means registration already happened, so only the upload may still be
		// needed.
		if((key != null) & key != string.Empty)
		{
			//Check if we registered sucessfully in the past
			int addSuccessful = PlayerPrefs.GetInt(GCMID_ADD_SUCCESS);
			
			if(addSuccessful != 1)
			{
				Debug.Log("GCM Using existing gcmid to add to server");
				StartCoroutine(AddPushTokenToServer(key));	
			}
			else
			{
				Debug.Log ("GCM already added to server");
			}
		}
		else
		{
			Debug.Log ("GCM Registration");
			AVAndroidInterface.Notifications.RegisterForPushNotications("YOUR_GCM_SENDER_ID", "http://push.studio.example/api");
		}
	}
	
	/// <summary>
	/// Saves the new token before uploading, so a failed upload can be retried on the next start.
	/// </summary>
	private void GcmidRegistered(string gcmid)
	{
		Debug.Log ("GCM Registed Unity: " + gcmid);
		PlayerPrefs.SetString(GCMID_KEY, gcmid);
		PlayerPrefs.Save();
		StartCoroutine(AddPushTokenToServer(gcmid));	
	}
	
	IEnumerator AddPushTokenToServer(string gcmid)	
	{	
		//Setup form
		WWWForm form = new WWWForm();
		form.AddField("_f", "token/add");
		form.AddField("a", "1");
		form.AddField("t", gcmid);
		form.AddField("p", "D");
		form.AddField("u", "0");
		
		WWW link = new WWW("http://push.studio.example/api", form);
		yield return link;
		
		// A network error leaves the success flag unset, so the next start uploads again.
		if(link.error != null)
		{
			Debug.Log("GCM Database: Error uploading: " + link.error);
		}
		else
		{
			Debug.Log("GCM Database: Finished uploading data");
			Debug.Log("GCM Response: " + link.text);
			
			//Check for success in response
			bool success = link.text.Contains("success");
			
			if(success)
			{
				Debug.Log ("GCM response SUCCESS!!");
				PlayerPrefs.SetInt(GCMID_ADD_SUCCESS, 1);
				PlayerPrefs.Save();
			}
		}
	}
	
	void OnApplicationPause()
	{
		CreateLocalNotifications();
	}
	
	void OnApplicationQuit()
	{
		CreateLocalNotifications();
	}
	
	void CreateLocalNotifications()
	{
		AVAndroidInterface.Notifications.CreateLocalNotification("Rex Racer", "Come back and help Rex complete some races!", 86400000, 1);
		AVAndroidInterface.Notifications.CreateLocalNotification("Rex Racer", "Come back and help Rex complete some races!", 172800000, 2);
		AVAndroidInterface.Notifications.CreateLocalNotification("Rex Racer", "Come back and help Rex complete some races!", 259200000, 3);
	}
}
