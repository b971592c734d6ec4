using UnityEngine;

/// <summary>
/// One bonus-item badge of the coin shop's promotion (CoinShop.coinEvent1/coinEvent2): the item's
/// picture in "Sprite" and its count in "DialogBox" (the children CoinShop looks up). A badge with no item is hidden.
/// </summary>
public class CoinEvent : MonoBehaviour {
	private UISprite itemSprite;
	private UILabel itemCount;
	
	public void SetUI(IAPItem item, int count) {
		if(itemSprite == null) {
			itemSprite = transform.Find("Sprite").GetComponent<UISprite>();
			itemCount = transform.Find("DialogBox").GetComponent<UILabel>();
		}
		if(item == IAPItem.NoItem || count <= 0) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		itemSprite.spriteName = "item_inGreen_" + GetSpriteName(item);
		itemCount.text = "x" + count.ToString();
	}
	
	/// <summary>
	/// The same item suffixes as RecomendItemTypeUI uses.
	/// </summary>
	private string GetSpriteName(IAPItem item) {
		switch(item) {
			case IAPItem.Remover: return "remover";
			case IAPItem.RemoteGear: return "remote";
			case IAPItem.Masterkey: return "key";
			case IAPItem.Compass: return "compass";
			case IAPItem.Bless: return "bless";
			case IAPItem.Bomb: return "bomb";
			case IAPItem.Magnetic: return "magnetic";
			case IAPItem.Phone: return "phone";
		}
		return string.Empty;
	}
}
