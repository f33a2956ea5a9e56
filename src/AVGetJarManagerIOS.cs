/*
 * GetJar purchasing on iOS: MakePurchase does nothing and never reports a result.
 */
using System.Xml.Serialization;
using UnityEngine;

public class AVGetJarManagerIOS : AVGetJarManager
{
    public override void MakePurchase(int index)
    {
    }
}
