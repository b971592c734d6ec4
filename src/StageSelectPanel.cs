/*
 * Slides the stage-select layer arrows and the two bottom layer markers on and off screen, and
 * switches the current theme between its layer 1 and layer 2 stage pages. Initialization runs on
 * every enable but looks up the scene objects only once, and every other method relies on those
 * references. MoveIn, MoveOut and the by-name variants only animate, using GameContext.LayerLevel
 * to pick which arrow belongs on screen. ClickNextLayer and ClickPrevLayer do the switch: they
 * swap the stage pages, update LayerLevel, swap the arrows, notify the parent ControlUIPanel and
 * swap the marker sprites through SelectedImageChange.
 */
using UnityEngine;

public class StageSelectPanel : MonoBehaviour {
	/// <summary>
	/// Targets handed to MoveUI when sliding in; sliding out uses each element's recorded original
	/// position instead of these.
	/// </summary>
	private Vector3 pos_NextLayer = new Vector3(-25f, 0f, 50f);
	private Vector3 pos_PrevLayer = new Vector3(25f, 0f, 50f);	
	private Vector3 pos_BotNextLayer = new Vector3(20f, 21f, 50f);
	private Vector3 pos_BotPrevLayer = new Vector3(-20f, 21f, 50f);
		
	private readonly int firstThemeLevel = 1;
	private readonly int lastThemeLevel = 4;

	/// <summary>
	/// Filled by Initialization on the first OnEnable, so the public Move methods must not run
	/// before this panel has been enabled once.
	/// </summary>
	private UIAnimation ani_NextLayer;
	private UIAnimation ani_PrevLayer;
	private UIAnimation ani_BotNextLayer;
	private UIAnimation ani_BotPrevLayer;

	private StageSelectNew		stageSelectNew;
	private ControlUIPanel		cUIPanel;
	private UISprite			spr_BotNextLayer;
	private UISprite			spr_BotPrevLayer;
	private UIImageButton		imgBtn_BotNextLayer;
	private UIImageButton		imgBtn_BotPrevLayer;
	
	private void OnEnable () {
		Initialization();
	}

	/// <summary>
	/// Only one arrow comes in, chosen by LayerLevel: layer 1 shows the next arrow and layer 2 the
	/// previous one; any other value shows neither, while both bottom markers always slide in over
	/// 1 second with no delay.
	/// </summary>
	public void MoveIn () {
		GameContext context = GameContext.GetInstance;
		if(context.LayerLevel == 1) {
			ani_NextLayer.MoveUI(pos_NextLayer, 1f, iTween.EaseType.easeInExpo, 0f);
		} else if(context.LayerLevel == 2) {
			ani_PrevLayer.MoveUI(pos_PrevLayer, 1f, iTween.EaseType.easeInExpo, 0f);
		}
		ani_BotNextLayer.MoveUI(pos_BotNextLayer, 1f, iTween.EaseType.easeInExpo, 0f);
		ani_BotPrevLayer.MoveUI(pos_BotPrevLayer, 1f, iTween.EaseType.easeInExpo, 0f);
	}

	/// <summary>
	/// Retracts all four elements whatever the layer, so it also covers whichever arrow MoveIn left
	/// out.
	/// </summary>
	public void MoveOut () {
		ani_NextLayer.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		ani_PrevLayer.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		ani_BotNextLayer.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
		ani_BotPrevLayer.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
	}

	/// <summary>
	/// Names must match the case labels exactly; any other string does nothing. Only the two arrows
	/// get a bounce after sliding in, each toward its own side.
	/// </summary>
	public void MoveInByName (string name) {
		switch(name)
		{
			case "NextLayer":
				ani_NextLayer.MoveUI(pos_NextLayer, 1f, iTween.EaseType.easeInExpo, 0f);
				ani_NextLayer.BounceUI(UIAnimation.Direction.RIGHT, 5f, 0.1f);
				break;
			case "PrevLayer":
				ani_PrevLayer.MoveUI(pos_PrevLayer, 1f, iTween.EaseType.easeInExpo, 0f);
				ani_PrevLayer.BounceUI(UIAnimation.Direction.LEFT, 5f, 0.1f);
				break;
			case "BotNextLayer":
				ani_BotNextLayer.MoveUI(pos_BotNextLayer, 1f, iTween.EaseType.easeInExpo, 0f);
				break;
			case "BotPrevLayer":
				ani_BotPrevLayer.MoveUI(pos_BotPrevLayer, 1f, iTween.EaseType.easeInExpo, 0f);
				break;	
		}
	}

	public void MoveOutByName (string name) {
		switch(name)
		{
			case "NextLayer":
				ani_NextLayer.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
				break;
			case "PrevLayer":
				ani_PrevLayer.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
				break;
			case "BotNextLayer":
				ani_BotNextLayer.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
				break;
			case "BotPrevLayer":
				ani_BotPrevLayer.BackToOrinalPostion(1f, iTween.EaseType.easeOutQuint);
				break;		
		}
	}

	/// <summary>
	/// The default of 1 sets the markers to their layer 1 state.
	/// </summary>
	public void InitSelectedLayerImage (int layerNum = 1) {
		SelectedImageChange(layerNum);
	}
	 
	private void ClickNextLayer () {
		GameContext context = GameContext.GetInstance;
		// Clicks are ignored while the stage-start notice is up or while the shared button
		// controller is locked.
		if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE || !context.UIButtonController.ButtonEnabled)
		{
			return;
		}		
		
		// Buttons stay locked while the pages, arrows and markers change and are unlocked only at
		// the end of the method.
		context.UIButtonController.SetButtonEnabled(false, false, 1f);
		
		// Shows layer 2's stages for the current theme and drops layer 1's. LayerLevel is set
		// before SetLayerChange so that call receives the new value 2.
		stageSelectNew.PopuiSelectStage(context.ThemeLevel, 2);
		stageSelectNew.DropDownSelectStage(1);
		context.LayerLevel = 2;
		
		// On layer 2 only the previous arrow belongs on screen, matching the choice MoveIn makes.
		MoveInByName("PrevLayer");
		MoveOutByName("NextLayer");
		
		cUIPanel.SetLayerChange(context.ThemeLevel, context.LayerLevel);
		SelectedImageChange(2);
		
		context.Audio.PlaySound("snd_UI_levelSelect_AnneWalk");
		
		context.UIButtonController.SetButtonEnabled(true, false, 1f);
	}
	
	private void ClickPrevLayer () {
		GameContext context = GameContext.GetInstance;
		if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE || !context.UIButtonController.ButtonEnabled)
		{
			return;
		}
		
		context.UIButtonController.SetButtonEnabled(false, false, 1f);
		
		// Mirror of ClickNextLayer: shows layer 1, drops layer 2, and sets LayerLevel to 1 before
		// notifying the parent panel.
		stageSelectNew.PopuiSelectStage(context.ThemeLevel, 1);
		stageSelectNew.DropDownSelectStage(2);
		context.LayerLevel = 1;
		
		MoveInByName("NextLayer");
		MoveOutByName("PrevLayer");
		
		cUIPanel.SetLayerChange(context.ThemeLevel, context.LayerLevel);
		SelectedImageChange(1);
		
		context.Audio.PlaySound("snd_UI_levelSelect_AnneWalk");
		
		context.UIButtonController.SetButtonEnabled(true, false, 1f);
	}
	
	/// <summary>
	/// Layer 1 gives the next marker "marker" and the previous marker "marker_touch"; layer 2
	/// reverses them; any other value changes nothing. The button's normalSprite is set together
	/// with the sprite so its idle state keeps the new image.
	/// </summary>
	private void SelectedImageChange (int layer) {
		if(layer == 1) {
			spr_BotNextLayer.spriteName = "marker";
			spr_BotPrevLayer.spriteName = "marker_touch";
			imgBtn_BotNextLayer.normalSprite = "marker";
			imgBtn_BotPrevLayer.normalSprite = "marker_touch";
		} else if(layer == 2) {
			spr_BotNextLayer.spriteName = "marker_touch";
			spr_BotPrevLayer.spriteName = "marker";
			imgBtn_BotNextLayer.normalSprite = "marker_touch";
			imgBtn_BotPrevLayer.normalSprite = "marker";
		}
	}
	
	private void Initialization () {
		// ani_NextLayer serves as the "already looked up" flag, so the scene searches run only on
		// the first enable.
		if(ani_NextLayer == null) {
			ani_NextLayer = GameObject.Find("NextLayer").GetComponent<UIAnimation>();
			ani_PrevLayer = GameObject.Find("PrevLayer").GetComponent<UIAnimation>();
			ani_BotNextLayer = GameObject.Find("BottomNextLayer").GetComponent<UIAnimation>();
			// The sprite comes from the marker or one of its children, and the image button from
			// the marker object itself.
			spr_BotNextLayer = ani_BotNextLayer.transform.GetComponentInChildren<UISprite>();
			imgBtn_BotNextLayer = ani_BotNextLayer.transform.GetComponent<UIImageButton>();
			ani_BotPrevLayer = GameObject.Find("BottomPrevLayer").GetComponent<UIAnimation>();
			spr_BotPrevLayer = ani_BotPrevLayer.transform.GetComponentInChildren<UISprite>();
			imgBtn_BotPrevLayer = ani_BotPrevLayer.transform.GetComponent<UIImageButton>();
			
			stageSelectNew = GameObject.Find("Stages").GetComponent<StageSelectNew>();
			// The ControlUIPanel is read from the direct parent, so this panel must stay an
			// immediate child of that object.
			cUIPanel = transform.parent.GetComponent<ControlUIPanel>();
		}
	}
}
