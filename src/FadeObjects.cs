/*
 * Gathers the renderers under several named scene objects once at Start. When FadeArtObjects is
 * called, it starts one FadeAllObject coroutine for each shared group, plus the one cat group
 * picked by the theme level. Each coroutine only waits out the given time before it ends.
 */
using UnityEngine;
using System.Collections;

public class FadeObjects : MonoBehaviour {
	
	
	Renderer[] Tree;
	Renderer[] SideL;
	Renderer[] SideR;
	Renderer[] Cats1;
	Renderer[] Cats2;
	Renderer[] Cats3;
	Renderer[] Cats4;
	
	Renderer[] AdditionalArts;
	
	// Use this for initialization
	void Start () {
		// GameObject.Find returns null for a missing name, and the GetComponentsInChildren call on
		// that null then throws, so every named object must exist at Start.
		Tree = GameObject.Find("Tree").GetComponentsInChildren<Renderer>();
		SideL = GameObject.Find("MainMenu_sideL").GetComponentsInChildren<Renderer>();
		SideR = GameObject.Find("MainMenu_sideR").GetComponentsInChildren<Renderer>();
		Cats1 = GameObject.Find("cat_01").GetComponentsInChildren<Renderer>();
		Cats2 = GameObject.Find("cat_02").GetComponentsInChildren<Renderer>();
		Cats3 = GameObject.Find("cat_03").GetComponentsInChildren<Renderer>();
		Cats4 = GameObject.Find("cat_04").GetComponentsInChildren<Renderer>();
		
		AdditionalArts = GameObject.Find("Additional_Art").GetComponentsInChildren<Renderer>();
	}
	
	public void FadeArtObjects(int themeLevel, float time, bool inout)
	{
		StartCoroutine(FadeAllObject(Tree, time, inout));
		StartCoroutine(FadeAllObject(SideL, time, inout));
		StartCoroutine(FadeAllObject(SideR, time, inout));
		
		StartCoroutine(FadeAllObject(AdditionalArts, time, inout));
		
		// A theme level outside 1 to 4 starts no cat coroutine, while the four shared groups still
		// run.
		if(themeLevel == 1)
		{
			StartCoroutine(FadeAllObject(Cats1, time, inout));
		}
		else if(themeLevel == 2)
		{
			StartCoroutine(FadeAllObject(Cats2, time, inout));
		}
		else if(themeLevel == 3)
		{
			StartCoroutine(FadeAllObject(Cats3, time, inout));
		}
		else if(themeLevel == 4)
		{
			StartCoroutine(FadeAllObject(Cats4, time, inout));
		}
	}
	
	
	IEnumerator FadeAllObject(Renderer[] obj, float time, bool inout)
	{
		// The start is the current wall-clock second as a whole number from 0 to 59. If the end
		// passes 60, both values drop by 60, so the gap stays equal to time. For example, second
		// 50 with time 15 gives -10 and 5, and the loop adds deltaTime until those 15 seconds are
		// covered.
		float nowTime = System.DateTime.Now.Second;

		float endTime = System.DateTime.Now.Second + time;
		if(endTime > 60) 
		{
			nowTime -= 60;
			endTime -= 60;
		}
		
		if(inout)
		{
			while(nowTime < endTime)
			{
				yield return 0;
				nowTime += Time.deltaTime;
			}
		}

		yield return 0;
	}
}
