using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The coin bundles of the coin shop, read from etc/CoinPrice.pdt like IAPSellGoodsData reads the
/// goods prices. Each line holds the bundle index, its coins, its name and its store price. Index
/// 0 is the free offer-wall row; 1 to 6 match GalrarexWrapper.PID_LIST COIN_100 to COIN_4200.
/// </summary>
public class CoinPriceData
{
    private SortedDictionary<int, int> coinList = new SortedDictionary<int, int>();
    private SortedDictionary<int, string> nameList = new SortedDictionary<int, string>();
    private SortedDictionary<int, string> priceList = new SortedDictionary<int, string>();

    public CoinPriceData()
    {
        ReadData();
    }

    /// <summary>
    /// The coins a bundle credits. Throws KeyNotFoundException for an index not in the file.
    /// </summary>
    public int GetCoinNumber(int id)
    {
        return coinList[id];
    }

    /// <summary>
    /// The bundle's name as the shop row shows it, and its price text.
    /// </summary>
    public void GetCoinInfo(int id, out string coinName, out string coinPrice)
    {
        coinName = nameList[id];
        coinPrice = priceList[id];
    }

    private void ReadData()
    {
        string fileName = "etc/CoinPrice.pdt";
        CSVLoader loader = new CSVLoader(fileName);
        for(int lineNum = 0; lineNum < loader.LineMaxNum; lineNum++) {
            int id = loader.GetInt();
            coinList.Add(id, loader.GetInt());
            nameList.Add(id, loader.GetString().Trim());
            priceList.Add(id, loader.GetString().Trim());
            loader.NextLine();
        }
    }
}
