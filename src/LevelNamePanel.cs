/*
 * Shows the current stage's name in a label that slides in, stays and slides back out.
 * ShowLevelName reads the theme and stage levels from GameContext, and NamePanelMove keeps buttons
 * disabled from the slide-in until the slide-out starts, about four seconds later.
 */
using UnityEngine;
using System.Collections;

public class LevelNamePanel : MonoBehaviour 
{
	private Transform myTrans;
	private UILabel  label;
	private UIAnimation myAni;
	private Vector3 showPosition = new Vector3(135,30,10);
	
	/// <summary>
	/// ShowLevelName relies on these cached references, so it must not run before Start.
	/// </summary>
	void Start()
	{
		myTrans = transform;
		label = myTrans.GetComponentInChildren<UILabel>();
		myAni = myTrans.GetComponent<UIAnimation>();
	}
	
	private void SetLevelName(int themeLevel , int stageLevel)
	{
		GameContext gc = GameContext.GetInstance;
		label.text = gc.stageName.GetName(themeLevel , stageLevel);
	}
	
	public void ShowLevelName()
	{ 
		GameContext gc = GameContext.GetInstance;
		SetLevelName(gc.ThemeLevel, gc.stageLevel);
		StartCoroutine(NamePanelMove());
	}
	
	public void HideNamePanel()
	{
		myAni.BackToOrinalPostion(0.1f, iTween.EaseType.easeOutQuint);
	}
	
	IEnumerator NamePanelMove() 
	{
		GameContext gc = GameContext.GetInstance;
		gc.UIButtonController.SetButtonEnabled( false ,false ,1);
		myAni.MoveUI(showPosition, 1, iTween.EaseType.easeInExpo, 1);
		yield return new WaitForSeconds(4);
		myAni.BackToOrinalPostion(1, iTween.EaseType.easeOutQuint);
		gc.UIButtonController.SetButtonEnabled( true ,true ,1.3f);
		yield return 0;
	}
}
