/// <summary>
/// One GetJar item: its ID, text, coin price and grant action.
/// </summary>
public class GetJarProduct
{
    public string ProductID;
    public string ProductName;
    public string ProductDescription;
    public long ProductCostInGetJarCoins;
    public InAppBoughtFunction OnBought;
}
