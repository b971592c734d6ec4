/*
 * Shows one recommended item as an image button whose sprites are named after the item.
 */
using UnityEngine;

public class RecomendItemTypeUI : MonoBehaviour
{
	private UIImageButton button;

	private UISprite sprite;

	private IAPItem item = IAPItem.NoItem;

	public IAPItem RecomendItem
	{
		get
		{
			return this.item;
		}
	}

	/// <summary>
	/// For Bomb, the normal sprite is item_inGreen_bomb and the hover and pressed sprites are
	/// item_inYellow_bomb. SetElements must have run first so that button and sprite are set.
	/// </summary>
	public void SetItem(IAPItem setItem)
	{
		this.item = setItem;
		sprite.spriteName = (button.normalSprite = "item_inGreen_" + GetSpriteName(setItem));
		button.hoverSprite = "item_inYellow_" + GetSpriteName(setItem);
		button.pressedSprite = "item_inYellow_" + GetSpriteName(setItem);
	}

	/// <summary>
	/// NoItem and any unlisted value return an empty suffix.
	/// </summary>
	private string GetSpriteName(IAPItem item)
	{
		string result = string.Empty;
		switch (item)
		{
		case IAPItem.Remover:
			result = "remover";
			break;
		case IAPItem.RemoteGear:
			result = "remote";
			break;
		case IAPItem.Masterkey:
			result = "key";
			break;
		case IAPItem.Compass:
			result = "compass";
			break;
		case IAPItem.Bless:
			result = "bless";
			break;
		case IAPItem.Bomb:
			result = "bomb";
			break;
		case IAPItem.Magnetic:
			result = "magnetic";
			break;
		case IAPItem.Phone:
			result = "phone";
			break;
		default:
			return result;
		}
		return result;
	}

	/// <summary>
	/// Looks up the components only while button is null, so later calls do nothing.
	/// </summary>
	public void SetElements()
	{
		if (button == null)
		{
			this.button = base.GetComponent<UIImageButton>();
			this.sprite = base.transform.Find("ItemSprite").GetComponent<UISprite>();
		}
	}
}
