using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 아이템 로드, 구매가능자체 관리
/// </summary>
public class UsableItems
{
	// 테마 수
	private int themeCount;
	// 아이템 인덱스, 해당 테마 인덱스와 맵 인덱스를 연산한 결과인 사용가능 아이템 인덱스
	private SortedDictionary<int, IAPItem[]> data = new SortedDictionary<int, IAPItem[]>();
	// 파일 경로
	private string filePath = "etc/UsableItems.pdt";
	// 한 맵당 사용 가능한 아이템 갯수
	private int itemCount = 8;

	public UsableItems()
	{
		SetData();
	}
	/// <summary>
	/// 추천 아이템 불러오기
	/// </summary>
	/// <param name="theme">해당 테마 인덱스</param>
	/// <param name="stage">해당 맵 인덱스</param>
	/// <returns></returns>
	public IAPItem[] GetRecomendItem(int theme, int stage)
	{
		// This array is discarded: TryGetValue sets temp to null when the key is absent.
		IAPItem[] temp = new IAPItem[itemCount];
		// The key is theme * 100 + stage; for theme 2, stage 5 the key is 205.
		data.TryGetValue(theme * 100 + stage, out temp);
		return temp;
	}
	/// <summary>
	/// data set
	/// </summary>
	private void SetData()
	{
		CSVLoader csvLoader = new CSVLoader(filePath);
		csvLoader.SetLine(2);
		int theme = 0;
		IAPItem[] Uitems = null;

		// Each theme uses itemCount columns after the first one; for 17 columns, (17 - 1) / 8 gives 2
		// themes.
		themeCount = (csvLoader.ValueMaxNum - 1) / itemCount;
		do
		{
			theme = csvLoader.GetInt();
			for (int i = 1; i <= themeCount; i++)
			{
				Uitems = new IAPItem[itemCount];
				// The IDs are offset from 10000 plus the slot index, so slot 3 holding value 20
				// becomes item 10023.
				Uitems[0] = (IAPItem)(10000 + csvLoader.GetInt() * 1);
				Uitems[1] = (IAPItem)(10000 + csvLoader.GetInt() * 1 + 1);
				Uitems[2] = (IAPItem)(10000 + csvLoader.GetInt() * 1 + 2);
				Uitems[3] = (IAPItem)(10000 + csvLoader.GetInt() * 1 + 3);
				Uitems[4] = (IAPItem)(10000 + csvLoader.GetInt() * 1 + 4);
				Uitems[5] = (IAPItem)(10000 + csvLoader.GetInt() * 1 + 5);
				Uitems[6] = (IAPItem)(10000 + csvLoader.GetInt() * 1 + 6);
				Uitems[7] = (IAPItem)(10000 + csvLoader.GetInt() * 1 + 7);
				// Here the key is the row value plus i * 100, so i acts as the theme and the row
				// value as the stage. A duplicate key throws.
				data.Add(theme + i * 100, Uitems);
			}
		}
		while (csvLoader.NextLine());
	}
}
