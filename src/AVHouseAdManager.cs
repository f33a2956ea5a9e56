using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

// Fetches the house-ad feed, e.g.
// <adverts><advert slot="EndLevel1" image="http://..." url="com.torriro.dinodash"/></adverts>,
// and downloads each advert's image.
public class AVHouseAdManager : MonoBehaviour
{
    const string FeedPrefsKey = "AVHouseAdFeed";

    static AVHouseAdManager manager;

    public static AVHouseAdManager Manager
    {
        get
        {
            if (manager == null)
                manager = new GameObject("AVHouseAdManager").AddComponent<AVHouseAdManager>();
            return manager;
        }
    }

    // Raised with the slot name as each advert's image arrives.
    public event System.Action<string> advertImageDownloaded;

    Dictionary<string, AVHouseAd> adverts = new Dictionary<string, AVHouseAd>();

    // purge drops the feed kept from an earlier run.
    public void GetXMLFromServer(bool purge)
    {
        if (purge)
            PlayerPrefs.DeleteKey(FeedPrefsKey);
        StartCoroutine(DownloadAdverts());
    }

    public AVHouseAd GetAdvertAtSlot(string slot)
    {
        AVHouseAd advert;
        adverts.TryGetValue(slot, out advert);
        return advert;
    }

    IEnumerator DownloadAdverts()
    {
        WWW feed = new WWW(AVAppConstants.CompileForAmazonAppStore ? AVAppConstants.AmazonHouseAdLink : AVAppConstants.AndroidHouseAdLink);
        yield return feed;

        // Offline, the feed kept from the last fetch is used.
        string xml;
        if (string.IsNullOrEmpty(feed.error))
        {
            xml = feed.text;
            PlayerPrefs.SetString(FeedPrefsKey, xml);
            PlayerPrefs.Save();
        }
        else
            xml = PlayerPrefs.GetString(FeedPrefsKey);

        if (string.IsNullOrEmpty(xml))
            yield break;

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        foreach (XmlElement element in doc.GetElementsByTagName("advert"))
        {
            WWW image = new WWW(element.GetAttribute("image"));
            yield return image;
            if (!string.IsNullOrEmpty(image.error))
                continue;

            string slot = element.GetAttribute("slot");
            adverts[slot] = new AVHouseAd { image = image.texture, adURL = element.GetAttribute("url") };
            if (advertImageDownloaded != null)
                advertImageDownloaded(slot);
        }
    }
}
