using UnityEngine;

public class AVHouseAd
{
    public Texture2D image;

    // A store package name or a web address.
    public string adURL;
}
