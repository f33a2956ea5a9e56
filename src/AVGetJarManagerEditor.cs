/*
 * Simulates a GetJar purchase in the editor: it shows the chosen index in a message box, then
 * reports that product's ID as bought straight away.
 */
using System.Xml.Serialization;
using UnityEngine;

public class AVGetJarManagerEditor : AVGetJarManager
{
    public override void MakePurchase(int index)
    {
        AVMsgBox.Show("GetJar", "Made purchase of index: " + index);
        this.onRecieveResult(ProductList[index].ProductID);
    }
}
