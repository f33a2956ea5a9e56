/// <summary>
/// Plain data holder for one in-app product: a name, a price string that starts empty, per-platform
/// IDs, flags and an InAppBoughtFunction callback.
/// </summary>
public class AVInAppID
{
	public string Name;

    public string Price = string.Empty;
	
	public string iOSID;
	
	public string MacID;
	
	public string AndroidID;
	
	public string AmazonID;
	
	public string WindowsPhoneID;
	
	public bool Managed;

	public InAppBoughtFunction OnBought;

    public string Display;

    public bool isConsumable;
}
