using UnityEngine;

/// <summary>
/// The root of the Credit scene. CreditSkip's skip button sends PlaySkipAnimation here, which
/// starts the skip button's GOTOMainMenu: the camera's slide to the main menu.
/// </summary>
public class CreditRoot : MonoBehaviour {
	void PlaySkipAnimation () {
		GetComponentInChildren<CreditSkip>().StartCoroutine("GOTOMainMenu");
	}
}
