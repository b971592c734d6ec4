/*
 * Reflects the room counter's step in a set of puzzle gear objects. While the game runs, each
 * frame polls RoomCounter.CountStep. When the step changes to 1 or 2, it hides one gear, spawns an
 * effect at that gear's position and writes a value into GameContext.PuzzleCount. ResetPuzzleCount
 * brings the gears back and makes the next poll re-read the counter.
 */
using UnityEngine;

public class GoldenPuzzle : MonoBehaviour {
	public GameObject userData;

	private FXFactory _fxFactory = null;
	protected FXFactory fxFactory {
		get {
			if (_fxFactory == null) {
				GameObject o = GameObject.Find("FXFactory");
				if (o != null) {
					_fxFactory = o.GetComponent<FXFactory>();
				}
			}
			
			return _fxFactory;
		}
	}

	RoomCounter roomCounter;
	int puzzleCount = 0;
	GameObject[] gears = new GameObject[3];

	// Use this for initialization
	void Start () {
		gears[0] = base.transform.Find("gear01_puzzle_c").gameObject;
		gears[1] = base.transform.Find("gear01_puzzle_b").gameObject;
		gears[2] = base.transform.Find("gear01_puzzle_a").gameObject;

		roomCounter = base.transform.root.GetComponentInChildren<RoomCounter>();
	}
	
	// Update is called once per frame
	void Update () {
		if(GameContext.GetInstance.isGameStart) {
			CheckPuzzlePeace();
		}
	}

	public void ResetPuzzleCount() {
		// A value of -1 never matches a counter step, so the next CheckPuzzlePeace call always
		// re-reads CountStep. Only the first two gears are reactivated, matching the two gears
		// this class hides.
		puzzleCount = -1;
		gears[0].gameObject.SetActive(true);
		gears[1].gameObject.SetActive(true);
	}

	void CheckPuzzlePeace() {
		// Returns when the step is unchanged or once step 2 has been handled, so each gear is
		// hidden at most once between resets.
		if(puzzleCount == roomCounter.CountStep || puzzleCount == 2) return;
		
		puzzleCount = roomCounter.CountStep;
		
		switch(puzzleCount) {
		case 1:
			// The stored value runs opposite to the step: step 1 stores 2 and step 2 stores 1.
			GameContext.GetInstance.PuzzleCount = 2;
			gears[0].gameObject.SetActive(false);
			Instantiate(fxFactory.InGameUIEffects[1], gears[0].transform.position, Quaternion.identity);
			break;
		case 2:
			GameContext.GetInstance.PuzzleCount = 1;
			gears[1].gameObject.SetActive(false);
			Instantiate(fxFactory.InGameUIEffects[1], gears[1].transform.position, Quaternion.identity);
			break;
		case 3:
			break;
		}
	}
}
