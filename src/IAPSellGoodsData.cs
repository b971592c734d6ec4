using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 인앱 상품의 가격이 스테이지 데이터 폴더에 들어있는 csv 파일에 저장되어 있다.
/// (ClientTable/StageData)
/// </summary>
public class IAPSellGoodsData
{
    private SortedDictionary<int, int>  goodsList = new SortedDictionary<int, int>();

    public IAPSellGoodsData()
    {
        ReadData();
    }

    public int GetIAPGoodsPrice(IAPGoods goods)
    {
        // Throws KeyNotFoundException if the goods ID is not in the price file.
        return goodsList[(int)goods];
    }

    private void ReadData()
    {
        string fileName = "etc/GoodsPrice.pdt";
        CSVLoader loader = new CSVLoader(fileName);
        for(int lineNum = 0; lineNum < loader.LineMaxNum; lineNum++) {
            // Each line holds two integers: the goods ID, then its price. A duplicate ID throws on
            // Add.
            goodsList.Add(loader.GetInt(), loader.GetInt());
            loader.NextLine();
        }
    }
}
