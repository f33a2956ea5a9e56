/*
 * GetJar purchasing on web builds: MakePurchase does nothing and never reports a result.
 */
using System.Xml.Serialization;
using UnityEngine;

public class AVGetJarManagerWeb : AVGetJarManager
{
    public override void MakePurchase(int index)
    {
    }
}
