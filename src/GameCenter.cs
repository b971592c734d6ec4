/*
 * Both methods are empty, so the component adds no behaviour.
 */
using UnityEngine;


public class GameCenter :	MonoBehaviour{
	void Start () {
	}
	
	void ConnectGameCenter () {
	}
}
