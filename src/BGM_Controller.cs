/*
 * Keeps this object alive across scene loads via DontDestroyOnLoad.
 */
using UnityEngine;

public class BGM_Controller : MonoBehaviour 
{
	void Start()
	{
		DontDestroyOnLoad(this);
	}
}
