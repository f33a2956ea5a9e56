/*
 * Displays a house advert image on a quad that opens the advert's link when tapped. Start hides
 * the renderer and collider, picks a slot name and subscribes to the manager's download event.
 * When that event names the slot, or ReloadAdWithSlotId is called, AdvertIsAvailable applies and
 * sizes the image, and shows it if a show is pending. Hide on a rotating ad steps to the next slot
 * and saves the index.
 */
using UnityEngine;

public class DynamicAds : MonoBehaviour {
	
	private MeshRenderer meshRender;
	private BoxCollider boxCollider;
	/// <summary>
	/// Combined with uniqueDynamicAdId to form the PlayerPrefs key for each ad object's own
	/// rotation index.
	/// </summary>
	protected static string AdPrefsPrefix = "avasp";
	
	public string adSlotPrefix;
	public int nextHouseAdIncrement = 1;
	public int uniqueDynamicAdId;
	
	public float scaleAd = 1f;
	public bool loadedAd = false;
	public bool autoIncrementAd = false;
	public bool autoShowAd = true;
	public bool canUseFallback = true;
	public GameObject closeButton;
	public bool isFullScreen = false;
	
	/// <summary>
	/// Pending show request. It is set from autoShowAd or by Show, and cleared once the ad becomes
	/// visible, so an ad requested before its image arrives appears as soon as it loads.
	/// </summary>
	private bool showAd;
	string url = string.Empty;
	Vector3 normalScale;
	Vector3 largeScale;
	
	string slotIdReference;
	
	// Use this for initialization
	void Start () {
		loadedAd = false;
		showAd = autoShowAd;
		
		meshRender = GetComponent<MeshRenderer>();
		boxCollider = GetComponent<BoxCollider>();
		meshRender.enabled = false;
		boxCollider.enabled = false;
		
		
		if(autoIncrementAd) {
			// The saved index falls back to the field's current value when nothing has been saved
			// for this ad.
			nextHouseAdIncrement = PlayerPrefs.GetInt(AdPrefsPrefix + uniqueDynamicAdId.ToString(), nextHouseAdIncrement);
			
			slotIdReference = adSlotPrefix + nextHouseAdIncrement.ToString();
		}
		else {
			slotIdReference = adSlotPrefix;
		}
		AVHouseAdManager.Manager.advertImageDownloaded += AdvertImageDownloaded;
	}
	
	void AdvertImageDownloaded(string slotName)
	{
		if(slotName == slotIdReference)
			AdvertIsAvailable();
	}
	
	void AdvertIsAvailable()
	{
		if(!loadedAd)
		{
			AVHouseAd ha = AVHouseAdManager.Manager.GetAdvertAtSlot(slotIdReference);
			
			if(ha != null)
			{
				// Reset to unit scale so the renderer bounds measured below are those of the
				// unscaled mesh.
				transform.localScale = new Vector3(1f, 1f, 1f);
				meshRender.material.mainTexture = ha.image;
				
				Vector2 d = new Vector2(ha.image.width * 0.9f  , ha.image.height * 0.9f);
				
				float targWidth = d.x;
				float targHeight = d.y;
				
				
				// Sizes the quad at 100 pixels per world unit, at 90% of the image: a 200x100
				// image on a mesh 1 unit square gives scales 1.8 and 0.9 before scaleAd is
				// applied.
				float wScale = targWidth / (100 * meshRender.bounds.size.x);
				float hScale = targHeight / (100 * meshRender.bounds.size.y);
				Vector3 newscale = new Vector3(wScale * scaleAd,hScale * scaleAd,1f);
				transform.localScale = newscale;
				
				normalScale = newscale;
				largeScale = normalScale * 1.1f;
				
				// Dividing the world-space bounds by the scale gives the collider size in local
				// space.
				boxCollider.size = new Vector3(meshRender.bounds.size.x / normalScale.x, meshRender.bounds.size.y / normalScale.y, 0.1f);
				
				url = ha.adURL;
				loadedAd = true;
				
				if(showAd)
				{
					meshRender.enabled = true;
					boxCollider.enabled = true;
					showAd = false;
					
					if(closeButton != null)
					{
						AddCloseButton();
					}
				}
			}
		}
	}
	
	void OnMouseDown()
	{
		// Pressing enlarges the ad to 110%, and OnMouseUp restores normalScale.
		gameObject.transform.localScale = largeScale;
		if(loadedAd && meshRender.enabled)
		{
			// Full-screen ads are hidden before the store opens, which also advances the rotation,
			// so the tapped ad's url and slot are kept first.
			string clickedUrl = url;
			string clickedSlot = slotIdReference;
			if(isFullScreen) {
				Hide();
			}
			
			GoogleAnalytics.Instance.LogEvent("House Ad Clicked",clickedSlot,clickedUrl,0L);
			
			Debug.Log("Advert URL: " + clickedUrl);
			AVHouseAdInterface.OpenHouseAdUrl(clickedUrl,clickedSlot);
		}
	}
	
	void OnMouseUp()
	{
		gameObject.transform.localScale = normalScale;
	}
	
	public void Show()
	{
		showAd = true;
		ShowIfLoaded();
	}
	
	public void ShowIfLoaded()
	{
		if(loadedAd)
		{
			meshRender.enabled = true;
			boxCollider.enabled = true;
			showAd = false;
			
			if(closeButton != null)
			{
				AddCloseButton();
			}
		}
	}
	
	public void Hide()
	{
		meshRender.enabled = false;
		boxCollider.enabled = false;
		showAd = false;
		
		if(closeButton != null)
		{
			closeButton.SetActive(false);
		}
		
		// Advances the rotation, wrapping back to index 1 when the next slot has no advert, so
		// with slots 1 to 3 the sequence runs 1, 2, 3, 1.
		if(autoIncrementAd) {
			nextHouseAdIncrement += 1;
			
			string nextSlot = adSlotPrefix + nextHouseAdIncrement.ToString();
			
			if(AVHouseAdManager.Manager.GetAdvertAtSlot(nextSlot) == null) {
				nextHouseAdIncrement = 1;
				nextSlot = adSlotPrefix + nextHouseAdIncrement.ToString();
			}
			
			ReloadAdWithSlotId(nextSlot);
			
			PlayerPrefs.SetInt(AdPrefsPrefix + uniqueDynamicAdId.ToString(), nextHouseAdIncrement);
			PlayerPrefs.Save();
		}
	}
	
	public void ReloadAdWithSlotId(string slot)
	{
		// Cleared so that AdvertIsAvailable applies the new slot. If that slot has no advert yet,
		// the ad stays unloaded until the download event names it.
		loadedAd = false;
		
		//If there isn't any house ad at that slot, then use the fallback slot
		AVHouseAd ha = AVHouseAdManager.Manager.GetAdvertAtSlot(slot);
		
		bool useThisSlot = ha != null;
		
		if(!useThisSlot) Debug.Log ("Dynamic Ad: Ad slot '" + slot + "' was not found!");
		
		// A slot whose link equals this fixed identifier is rejected, as the log line says it
		// matches this game.
		if(useThisSlot && "com.torriro.rexracer" == ha.adURL)
		{
			useThisSlot = false;
			Debug.Log ("Dynamic Ad: Ad slot '" + slot + "' is using a URL matching this game!");
		}
		
		if(!useThisSlot && canUseFallback)
		{
			Debug.Log ("Dynamic Ad: Unable to use desired ad slot. Using fallback slot.");
			slot = adSlotPrefix + "Fallback";
		}
		
		slotIdReference = slot;
		AdvertIsAvailable();
	}
	
	void AddCloseButton()
	{
		
		closeButton.SetActive (true);
		
		// Places the close button half the rendered width and height up and right of the ad's
		// position, keeping the button's own depth.
		Vector3 offset = new Vector3(meshRender.bounds.size.x / 2, meshRender.bounds.size.y / 2, 0);
		
		Vector3 position = new Vector3(transform.position.x,transform.position.y, closeButton.transform.position.z);
		position = position + offset;
		
		closeButton.transform.position = position;
	}
}
