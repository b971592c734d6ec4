using UnityEngine;
using System.Collections;

public class HeroEffect : MonoBehaviour {

	// 마스터키 사용
	private GameObject masterkeyEffectActive;
	private GameObject masterkeyEffectUse;

	// 밀가루 사용
	private GameObject blessEffectActive;
	private GameObject blessEffectUse;
	private GameObject blessEffectEnd;

	/// <summary>
	/// 마스터키 효과를 켜거나 끄는 함수
	/// </summary>
	/// <param name="setActive">If set to <c>true</c> set active.</param>
	public void SetMasterkeyEffect(bool setActive = true){
		masterkeyEffectActive.SetActive(setActive);
	}

	/// <summary>
	/// 마스터키 효과를 사용함과 동시에 비활성 이펙트를 끄는 함수
	/// </summary>
	public void UseMasetkeyEffect(){
		masterkeyEffectActive.SetActive(false);
		masterkeyEffectUse.SetActive(true);
		StartCoroutine(OffEffect(masterkeyEffectUse));		// 사용 마스터키는 한 번 사용하면 꺼지기 때문에, 코루틴을 통해서 끈다.
	}

	/// <summary>
	/// 밀가루 버프 효과를 적용하는 함수
	/// </summary>
	public void SetBlessEffect(){
		blessEffectActive.SetActive(true);
	}

	/// <summary>
	/// 밀가루 버프 효과를 활성화하는 동시에 비활성 이펙트를 끄는 함수
	/// </summary>
	public void UseBlessEffect(float playTime = 0f){
		blessEffectActive.SetActive(false);
		blessEffectUse.SetActive(true);
		if(playTime > 0f){
			// Both timers use the same delay, so the use effect turns off and the end effect turns
			// on in the same frame when the time runs out.
			StartCoroutine(PlayTimerEffect(blessEffectUse, playTime));
			StartCoroutine(PlayWaitEffect(blessEffectEnd, playTime));
		}
	}
	/// <summary>
	/// 밀가루 버프 효과를 끝내는 이펙트를 호출하는 함수
	/// </summary>
	public void EndBlessEffect(){
		blessEffectUse.SetActive(false);
		blessEffectEnd.SetActive(true);
		// Unlike UseBlessEffect with a play time, this ends the buff at once and also shuts the
		// end effect off after its particles stop.
		StartCoroutine(OffEffect(blessEffectEnd));			// 마스터키 기능과 유사하다고 판단, 코루틴으로 끈다.
	}

	private IEnumerator PlayTimerEffect(GameObject effectObject, float playTime){
		yield return new WaitForSeconds(playTime);
		effectObject.SetActive(false);
		yield return 0;
	}

	private IEnumerator PlayWaitEffect(GameObject effectObject, float waitTime){
		yield return new WaitForSeconds(waitTime);
		effectObject.SetActive(true);
		yield return 0;
	}

	/// <summary>
	/// Checks once per frame; an effect with no ParticleSystem children, or none playing, still
	/// waits one frame before turning off.
	/// </summary>
	private IEnumerator OffEffect(GameObject effectObject){		// 이펙트가 지속 시간만큼 지나고 꺼진다.
		// 본인의 정도 파티클을 구해온다.
		ParticleSystem[] effects = effectObject.GetComponentsInChildren<ParticleSystem>();
		// 이펙트 끝을를 구분해주는 bool
		bool isEffectEnd = false;
		while(!isEffectEnd){
			isEffectEnd = true;
			// 안에 ParticleSystem 모두 돌면서, 하나라도 재생 중이면 다시 기다린다.
			foreach(ParticleSystem ps in effects){
				if(ps.isPlaying){ isEffectEnd = false; break; }
			}
			yield return 0;
		}
		effectObject.SetActive(false);	// while문 벗어나면, 꺼준다.
		yield return 0;
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		// Each child is found by its exact name; a renamed or missing child makes Find return null
		// and Awake throw.
		masterkeyEffectActive = transform.Find("fx_masterKey_stay").gameObject;
		masterkeyEffectActive.SetActive(false);
		masterkeyEffectUse = transform.Find("fx_masterKey_act").gameObject;
		masterkeyEffectUse.SetActive(false);

		blessEffectActive = transform.Find("fx_Blessing of flour_stay").gameObject;
		blessEffectActive.SetActive(false);
		blessEffectUse = transform.Find("fx_Blessing of flour_act").gameObject;
		blessEffectUse.SetActive(false);
		blessEffectEnd = transform.Find("fx_Blessing of flour_disappear").gameObject;
		blessEffectEnd.SetActive(false);
	}

}
