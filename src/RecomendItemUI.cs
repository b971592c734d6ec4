/*
 * Lays out up to two recommended item buttons, hiding whichever is unused and centring a single
 * item in the Item1 slot.
 */
using UnityEngine;

public class RecomendItemUI : MonoBehaviour
{
	private Transform myTrans;

	private RecomendItemTypeUI Item1;

	private RecomendItemTypeUI Item2;

	private Vector3 item1Pos = Vector3.zero;

	private Vector3 item2Pos = Vector3.zero;

	/// <summary>
	/// If both items are NoItem, both slots are hidden. A single item always goes in Item1 at local
	/// zero; for example, (NoItem, Bomb) shows Bomb in Item1 and hides Item2. Two items go to their
	/// saved world positions.
	/// </summary>
	public void SetRecomendItem(IAPItem item1, IAPItem item2)
	{
		Item1.gameObject.SetActive(true);
		Item2.gameObject.SetActive(true);
		if (item1 == IAPItem.NoItem && item2 == IAPItem.NoItem)
		{
			Item1.gameObject.SetActive(false);
			Item2.gameObject.SetActive(false);
		}
		else
		{
			bool hasItem1 = false;
			if (item1 != IAPItem.NoItem)
			{
				hasItem1 = true;
				Item1.SetItem(item1);
				Item1.transform.position = item1Pos;
			}
			if (item2 != IAPItem.NoItem)
			{
				if (hasItem1)
				{
					Item2.SetItem(item2);
					Item2.transform.position = item2Pos;
				}
				else
				{
					Item1.SetItem(item2);
					Item2.gameObject.SetActive(false);
					Item1.transform.localPosition = Vector3.zero;
				}
			}
			else
			{
				Item2.gameObject.SetActive(false);
				Item1.transform.localPosition = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Both slots get SetElements before any SetItem can reach them.
	/// </summary>
	private void Awake()
	{
		myTrans = base.transform;
		Item1 = myTrans.Find("Item1").GetComponent<RecomendItemTypeUI>();
		Item1.SetElements();
		Item2 = myTrans.Find("Item2").GetComponent<RecomendItemTypeUI>();
		Item2.SetElements();
		// In scenes named MainMenu, the slot positions are saved once here; in other scenes
		// OnEnable saves them on every enable.
		if (Application.loadedLevelName.StartsWith("MainMenu"))
		{
			this.item1Pos = Item1.transform.position;
			this.item2Pos = Item2.transform.position;
		}
	}

	private void OnEnable()
	{
		if (!Application.loadedLevelName.StartsWith("MainMenu"))
		{
			this.item1Pos = Item1.transform.position;
			this.item2Pos = Item2.transform.position;
		}
	}
}
