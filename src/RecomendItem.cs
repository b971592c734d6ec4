/*
 * Loads recommended IAP items from a CSV file into a sorted map keyed by theme * 100 + stage,
 * where each entry is a pair of items.
 */
using UnityEngine;


using System.Collections.Generic;

public class RecomendItem {
	
	private int themeCount;
	private SortedDictionary<int, IAPItem[]> data = new SortedDictionary<int, IAPItem[]>();
	
	private string filePath = "etc/RecommendedItem.pdt";
	
	public RecomendItem( )
	{
		SetData();
	}
	
	public IAPItem[] GetRecomendItem(int theme, int stage)
	{
		IAPItem[] itemArray=new IAPItem[2];
		// TryGetValue sets its out argument to null when the key is missing, so the preset array
		// is dropped and null is returned.
		data.TryGetValue(theme * 100 + stage, out itemArray);
		return itemArray;
	}

	private void SetData()
	{
		CSVLoader loader = new CSVLoader(filePath);

		loader.SetLine(2);
		
		int stageNumber=0;
		IAPItem[] itemArray = null;
		// Each row holds a stage number and then two ints per theme, so the theme count is
		// (ValueMaxNum - 1) / 2, e.g. 7 values gives 3 themes.
		themeCount = (loader.ValueMaxNum-1)/2;
		do
		{
			//stage number 
			stageNumber = loader.GetInt();
			//order가 낮은 순서대로 삽입.
			for (int ii = 1; ii <= themeCount; ii++ )
			{
				itemArray = new IAPItem[2];
				itemArray[0]=(IAPItem)loader.GetInt( );
				itemArray[1]=(IAPItem)loader.GetInt( );
				// Theme 2, stage 5 gives key 205; Dictionary-style Add throws on a repeated key,
				// so each theme and stage pair must appear once.
				data.Add(stageNumber+(ii*100),itemArray);
			}
		}
		while (loader.NextLine());
	}
}
