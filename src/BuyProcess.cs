using UnityEngine;

/// <summary>
/// The answer of the buy-confirm notice (CheckBuyNotice, PopupMessage.PopupCheckBuy), kept in
/// GameContext.ItemBuyProcess. The shops wait while it is BUY_UNPROCESSED, buy on BUY_OK and
/// take any other answer as a cancel.
/// </summary>
public enum BuyProcess
{
	BUY_UNPROCESSED,
	BUY_OK,
	BUY_CANCEL,
}
