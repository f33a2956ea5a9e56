using System.Collections.Generic;
using UnityEngine;

public abstract class AVGetJarManager : MonoBehaviour
{
    public List<GetJarProduct> ProductList = new List<GetJarProduct>();

    public abstract void MakePurchase(int index);

    // An exchange went through: grant the product with that ID.
    public void onRecieveResult(string productId)
    {
        foreach (GetJarProduct product in ProductList)
        {
            if (product.ProductID == productId)
                product.OnBought();
        }
    }
}
