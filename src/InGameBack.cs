/*
 * Routes a back action by sending a no-receiver-required "InGameBack" message. Before SetClearBack
 * it goes to the gear object; after it, the clear menu is activated and then messaged.
 * UnsetClearBack switches back; MoveIn and MoveOut do nothing.
 */
using UnityEngine;

public class InGameBack : MonoBehaviour {
	public GameObject scriptPauseMenu;
	public GameObject scriptGear;
	public GameObject scriptClearMenu;
	
	bool clearBack;
	UIAnimation backButton;
	
	public void MoveIn(){
	}
	
	public void MoveOut(){
	}
	
	public void BackPauseMenu(){
		MoveOut();
		if(!clearBack){
			scriptGear.SendMessage("InGameBack", SendMessageOptions.DontRequireReceiver);
		}
		else{
			scriptClearMenu.SetActive(true);
			scriptClearMenu.SendMessage("InGameBack", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SetClearBack(){
		clearBack = true;
	}
	
	public void UnsetClearBack(){
		clearBack = false;
	}
	
	void Awake () {
		backButton = GetComponent<UIAnimation>();
	}
}
