using UnityEngine;
using System.Collections;

/// <summary>
/// The shop page of the heroine's costumes (ShopPanel/CostumeShop). A costume's card is named after
/// its HeroCostume ("ENGINEER" ...; "DEFAULT" is always owned). A costume is sold for coins once
/// the stage that brings its free item is open (the stages ComeSoonNotice names); before that the
/// coming-soon notice tells which stage. A bought costume is worn with the same button, and gives
/// one free use of its item in each stage (IAPManager.GetCostumeFreeItem).
/// </summary>
public class CostumeShop : MonoBehaviour {
	/// <summary>
	/// The stage (theme * 100 + stage) whose opening offers each costume, ENGINEER to SPECIALAGENT.
	/// </summary>
	private readonly int[] openStages = { 105, 108, 111, 201, 204, 207, 401, 413 };
	
	private UILabel titleBox;
	private UILabel dialogBox;
	private UILabel priceBox;
	private UILabel buyBox;
	private Transform costumeList;
	private CoinBoard coinBoard;
	private ControlUIPanel cUIPanel;
	
	private HeroCostume selectedCostume = HeroCostume.DEFAULT;
	
	void OnEnable() {
		Initialization();
		SetCostumeFocus(GameContext.GetInstance.WearsCostume);
	}
	
	private void Initialization() {
		if(titleBox == null) {
			titleBox = transform.Find("CostumeShopTitle").GetComponentInChildren<UILabel>();
			dialogBox = transform.Find("CostumeDescription/DescriptionLabel/DialogBox").GetComponent<UILabel>();
			priceBox = transform.Find("CostumeDescription/CostumePrice/DialogBox").GetComponent<UILabel>();
			buyBox = transform.Find("CostumeDescription/CostumeBuy/DialogBox").GetComponent<UILabel>();
			costumeList = transform.Find("CostumeDetails/CostumeList");
			coinBoard = GameObject.Find("CoinBoard").GetComponent<CoinBoard>();
			cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
		}
		GameContext gc = GameContext.GetInstance;
		titleBox.text = gc.UIText.GetText(titleBox.gameObject, UITextData.LIST.MAINMENU, 501);
	}
	
	private bool IsOwned(HeroCostume costume) {
		return costume == HeroCostume.DEFAULT || SaveDataManager.GetInstance.GetBuyCostume(costume);
	}
	
	private bool IsOffered(HeroCostume costume) {
		if(costume == HeroCostume.DEFAULT) return true;
		int stage = openStages[(int)costume - (int)HeroCostume.ENGINEER];
		return SaveDataManager.GetInstance.GetUnLockStage(stage / 100, stage % 100) != 0;
	}
	
	/// <summary>
	/// Lights the costume's card and shows its description, its price while unowned, and the
	/// buy button's word: buy, wear, or worn (COMMON 5, 16, 15).
	/// </summary>
	private void SetCostumeFocus(HeroCostume costume) {
		selectedCostume = costume;
		foreach(Transform card in costumeList) {
			card.Find("SelectedSprite").gameObject.SetActive(card.name == costume.ToString());
		}
		GameContext gc = GameContext.GetInstance;
		dialogBox.text = gc.UIText.GetText(dialogBox.gameObject, UITextData.LIST.MAINMENU, 502 + (int)costume - (int)HeroCostume.DEFAULT);
		if(!IsOwned(costume)) {
			priceBox.text = IAPManager.GetInstance.GetCostumePrice(costume).ToString();
			buyBox.text = gc.UIText.GetText(buyBox.gameObject, UITextData.LIST.COMMON, 5);
		}
		else {
			priceBox.text = string.Empty;
			buyBox.text = gc.UIText.GetText(buyBox.gameObject, UITextData.LIST.COMMON, gc.WearsCostume == costume ? 15 : 16);
		}
	}
	
	/// <summary>
	/// ItemUnlockNotice's Yes: the costume that frees the newly opened item is shown.
	/// </summary>
	public void SetOpenedItem(IAPItem item) {
		if(item == IAPItem.NoItem) return;
		Initialization();
		SetCostumeFocus((HeroCostume)((int)item - (int)IAPItem.NoItem + (int)HeroCostume.DEFAULT));
	}
	
	private bool Blocked() {
		return cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE || !GameContext.GetInstance.UIButtonController.ButtonEnabled;
	}
	
	private void ClickCostume(GameObject btn) {
		if(Blocked()) return;
		SetCostumeFocus((HeroCostume)System.Enum.Parse(typeof(HeroCostume), btn.name));
	}
	
	/// <summary>
	/// Wears an owned costume; otherwise buys it after the buy-confirm notice, or tells when it
	/// comes.
	/// </summary>
	private void ClickCostumeBuy() {
		if(Blocked()) return;
		GameContext gc = GameContext.GetInstance;
		if(IsOwned(selectedCostume)) {
			if(gc.WearsCostume != selectedCostume) {
				SaveDataManager.GetInstance.SetCurrentCostume(selectedCostume);
				gc.WearsCostume = selectedCostume;
				GameObject.Find("hero_dark").GetComponent<HeroInMainMenu>().SetCostume(false);
				SetCostumeFocus(selectedCostume);
			}
		}
		else if(!IsOffered(selectedCostume)) {
			cUIPanel.PopupComeSoon(true);
			cUIPanel.ComeSoonSetDialogBox(selectedCostume);
		}
		else {
			cUIPanel.OpenCheckBuyNotice();
			StartCoroutine(BuyCheckProcess());
		}
	}
	
	private IEnumerator BuyCheckProcess() {
		GameContext gc = GameContext.GetInstance;
		while(gc.ItemBuyProcess == BuyProcess.BUY_UNPROCESSED) {
			yield return null;
		}
		if(gc.ItemBuyProcess == BuyProcess.BUY_OK) {
			if(IAPManager.GetInstance.BuyCostume(selectedCostume)) {
				coinBoard.ResetCoinBoard();
				SetCostumeFocus(selectedCostume);
				cUIPanel.OpenConfirmBuyNotice();
			}
			else {
				cUIPanel.PopupCoinNotice(true);
				cUIPanel.buyCoinNotice.GetComponent<BuyCoinNotice>().CallByShop();
			}
		}
		gc.ItemBuyProcess = BuyProcess.BUY_UNPROCESSED;
	}
}
