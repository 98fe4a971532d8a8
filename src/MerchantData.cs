/// <summary>
/// Saved restock timing for a merchant.
/// </summary>
[System.Serializable]
public class MerchantData
{
    //This is what controls the quantity of items the merchant should re-stock.
    //The longer the interval the more items it will stock
    public long turnsPassedForLastRestock = 0;
    //Optimization wise we only update the merchats stock every X turns (~100)
    //So if you pass from one room to the other you wont wait for the resupply. 
    public long turnsSinceLastCheckRestockCheck = 0;

    public MerchantData()
    {
        
    }
}
