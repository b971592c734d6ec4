/*
 * Shows a stage's remaining move count on two rotating digit wheels. InitCounter reads the stage's
 * three move limits, sets the wheels to their sum and resets progress. MinusCount is called per
 * move: it decrements, animates the ones wheel (and the tens wheel when wrapping past a ten), and
 * raises CountStep to 1 and then 2 as used steps pass the first and the first-plus-second limits.
 * At zero, without free-move it opens the map menu or shows a no-more-chance popup and returns
 * true. With free-move, which Awake reads once from save data, the counter switches to an infinity
 * display as it reaches zero and returns false from then on.
 */
using UnityEngine;
using System.Collections;


public class RoomCounter : MonoBehaviour {
	
	public GameObject counter_twoDigit;
	public GameObject counter_oneDigit;
	public GameObject counter_deco;
	public Material[] nomarlMaterial;
	public Material[] moveFreeMaterial;

	
	FXFactory _fx;
	PopupMessage _popup;

	bool _warn = false,
		 freeMove = false;
	/// <summary>
	/// Each digit is one tenth of a turn about X, so ten digits make 360 degrees.
	/// </summary>
	float rotateDegree = 36;
	
	/// <summary>
	/// _wheelNumber is the value shown, _currentStepCount the moves used since InitCounter, and the
	/// two achievement fields are the used-move thresholds for CountStep.
	/// </summary>
	int _wheelNumber = 0,
		_currentStepCount = 0,
		achievementPuzzle3 = 0,
		achievementPuzzle2 = 0,
		_countStep = 0;
	
	Transform fxPlane;
	Transform infinite;

	GameObject fx;

	#region ||---------- Properties ----------||
	public int CountStep {
		get{ return _countStep; }
	}
	#endregion ||------- Properties END -------||

	#region ||---------- Public  Method ----------||
	public void BackOriginalPosition() {
		UIAnimation ui = GetComponent<UIAnimation>();
		this.transform.parent = GameObject.Find("gears").transform;
		ui.BackToOrinalPostion(0.5f, iTween.EaseType.easeOutQuint);
	}
	
	public void  InitCounter()
	{
		// 가이드 기준량 등록.
		GameContext _gc = GameContext.GetInstance;
		// With limits 10, 5 and 5, achievementPuzzle3 is 10, achievementPuzzle2 is 15 and the
		// wheels start at 20.
		achievementPuzzle3 = _gc.stage.GetLimitMoveCount(1);
		achievementPuzzle2 = _gc.stage.GetLimitMoveCount(1) + _gc.stage.GetLimitMoveCount(2);

		SetCounter( _gc.stage.GetLimitMoveCount(1) + _gc.stage.GetLimitMoveCount(2) + _gc.stage.GetLimitMoveCount(3) );
		_countStep = 0;
		_currentStepCount = 0;
		_warn = false;
		
		// Removes the warning effect left by a previous run before reuse.
		if (fx != null) {
			DestroyImmediate (fx);
			fx = null;
		}
		
		counter_oneDigit.renderer.material = nomarlMaterial[0];
		counter_twoDigit.renderer.material = nomarlMaterial[0];
		
		if (infinite != null) {
			infinite.gameObject.SetActive(false);
		}
	}
	
	public void SetCounter(int setCounter)
	{
		// 27 splits into w = 2 and h = 7, turning the tens wheel to 72 degrees and the ones wheel
		// to 252.
		_wheelNumber = setCounter;
		
		// 주어진 숫자를 2자리 1자리로 쪼갠다.
		int w = setCounter / 10;	
		int h = setCounter % 10 ;
		
		// 숫자를 노드에 NGUI SPRITE 형태로 표시하기 위한 노드에 각도 설정 
		counter_twoDigit.transform.rotation = Quaternion.Euler (new Vector3 (rotateDegree * w , 0 , 0));
		counter_oneDigit.transform.rotation = Quaternion.Euler (new Vector3 (rotateDegree * h , 0 , 0));
	}

	public void ShowMovefreeEffect() {
		ParticleSystem[] ps = transform.Find("fx_movefree").GetComponentsInChildren<ParticleSystem>();
		
		foreach ( ParticleSystem p in ps) {
			p.Play();
		}
	}
	
	public bool MinusCount()
	{
		if (freeMove) {
			if (_wheelNumber == 1) {
				StartCoroutine( ShowInfinite() );
			} else if (_wheelNumber == 0){
				return false;
			}
		} else {
			if (_wheelNumber == 0)
			{
				if ( Application.loadedLevelName.StartsWith("Map") ) {
					GameObject.Find("MapTestHandle").GetComponent<MapTestHandle>().MENU_ONOFF = true;
				}
				else { popupMsg.PopupNoMoreChance(); }

				return true; 
			}
		}
		// Reached for any nonzero count; free-move at 1 also falls through, so the infinity
		// display appears as the count reaches 0.
		_wheelNumber--;

		
		// 부분 회전 카운터로 변경
		_currentStepCount++;
		// If the previous half-second rotation is still running, it is removed and only the angle
		// still left to the new digit is turned, so quick moves don't overshoot.
		iTween iT = counter_oneDigit.GetComponent<iTween>();
		float angle = rotateDegree;
		if (iT != null) {
			Destroy(iT);
			int h = _wheelNumber % 10;
			angle = Quaternion.Angle( counter_oneDigit.transform.rotation,
			                          Quaternion.Euler (new Vector3 (rotateDegree * h , 0 , 0))
							 	   );
		}
		iTween.RotateAdd(counter_oneDigit, new Vector3 (-angle, 0 , 0), 0.5f);
		
		// A result ending in 9 means a ten was crossed, e.g. 20 to 19, so the tens wheel turns
		// down one digit.
		if ( _wheelNumber % 10 == 9) {
			iTween.RotateAdd(counter_twoDigit, new Vector3 (-rotateDegree, 0 , 0), 0.5f);
		}

		// 스코어 달성 표시.
		if( _currentStepCount == achievementPuzzle3 + 1 ) {
			// 퍼펙트 영역 진입.
			_countStep = 1;
		} else if (_currentStepCount >= achievementPuzzle2 + 1 && !_warn) {
			// 타겟 돌입.	
			_countStep = 2;
			// With thresholds 10 and 15, step 11 sets CountStep to 1 and step 16 sets it to 2; the
			// warning runs once because Warnning sets _warn, while with free-move _warn stays
			// false and CountStep is set to 2 again on later steps.
			if(!freeMove) {
				Warnning();
			}
		}
		return false;
	}
	#endregion ||------- Public  Method END -------||

	#region ||---------- Private Method ----------||
	/// <summary>
	/// Stops this component's coroutines, caches the effect plane that InfinityCounter also uses,
	/// and spawns the warning effect as its child.
	/// </summary>
	void Warnning() {
		_warn = true;
		StopAllCoroutines();
		fxPlane = this.transform.Find("nemo_plane");
		fx = Instantiate (fxFactory.InGameUIEffects[2], fxPlane.position, Quaternion.identity) as GameObject;
		fx.transform.parent = fxPlane;
	}
	
	public void InfinityCounter() {
		// Depends on fxPlane having been set by Warnning.
		GameObject shine = Instantiate(fxFactory.InGameUIEffects[13], fxPlane.position, Quaternion.identity) as GameObject;
		shine.transform.parent = fxPlane;
		shine.transform.localPosition += new Vector3(0,0,5);
	}
	
	private IEnumerator ShowInfinite() {

		// The wheels switch to the free-move material one second after the count passes 1.
		yield return new WaitForSeconds(1f);
		counter_oneDigit.renderer.material = moveFreeMaterial[0];
		counter_twoDigit.renderer.material = moveFreeMaterial[0];

		infinite.gameObject.SetActive(true);
		yield return 0;
	}
	#endregion ||------- Private Method END -------||

	#region ||---------- MonoBehaviour function ----------||
	void Awake() {

		SaveDataManager gm = SaveDataManager.GetInstance;
		// Free-move is read once here; InitCounter does not reread it.
		freeMove = gm.GetBuyMoveFree();

		infinite = transform.Find("movefree");
		if(infinite != null) {
			infinite.gameObject.SetActive(false);
		}

		if (gm.GetBuyMoveFree()) {
			counter_deco.renderer.material = moveFreeMaterial[1];
		}
	}
	#endregion ||------- MonoBehaviour function END -------||

	#region ||---------- Object Getter ----------||
	/// <summary>
	/// Found by name on first use and cached; a later access searches again only if the cached
	/// reference becomes null.
	/// </summary>
	FXFactory fxFactory {
		get {
			if (_fx == null) {
				_fx = GameObject.Find ("FXFactory").GetComponent<FXFactory> ();
			}
			return _fx;
		}
	}

	PopupMessage popupMsg {
		get {
			if (_popup == null) {
				_popup = GameObject.Find ("PopUpMsgPanel").GetComponent<PopupMessage>();
			}
			return _popup;
		}
	}
	#endregion ||------- Object Getter END -------||
}
