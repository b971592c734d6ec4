/*
 * Controls the hero model on the main menu. Awake places and turns it, builds its costume body and
 * fills one 24-entry stage position table for each of four themes. The position methods start
 * coroutines that park the model at a far position, wait in half-second steps, move it to a table
 * spot or the menu spot and spawn teleport effects. A shared process flag keeps a new move from
 * starting until the running one clears it, and currentHeroPosition remembers the last spot so a
 * repeat request only plays the sound. SetCostume swaps the body when the worn costume changes,
 * and SetAnnColor tints it.
 */
using UnityEngine;
using System.Collections;

public class HeroInMainMenu : MonoBehaviour 
{
	
	/// <summary>
	/// The key transform is found lazily under myTrans, so myTrans must be set by Awake before the
	/// first read. The teleport effects spawn at this transform's position.
	/// </summary>
	private Transform _kp;
	private Transform annKeyPoint
	{
		
		get
		{
			if(_kp == null)
			{
				_kp = this.myTrans.Find("ann_ani/ann_key_grp/ann_key_base");
			}
			return _kp;
		}
	}

	private HeroCostume costume = HeroCostume.DEFAULT;
	/// <summary>
	/// The body is rebuilt only when the worn costume differs from the last one built, or always on
	/// the first call from Awake.
	/// </summary>
	public void SetCostume(bool isFirstCall=false)
	{
		GameContext gc = GameContext.GetInstance;
		if(!isFirstCall && this.costume == gc.WearsCostume) {
			return;
		}

		this.costume = gc.WearsCostume;
		// DestroyImmediate removes the old groups at once, so the ann.Find calls below find the
		// new ann_grp and ann_key_grp. A plain Destroy only acts at the end of the frame, so Find
		// could still return the old groups.
		if(this.annRenderNode != null) {
			DestroyImmediate(this.annRenderNode.gameObject);
		}

		if(this.annAniKeyNode != null) {
			DestroyImmediate(this.annAniKeyNode.gameObject);
		}

		var factory = GameObject.Find("ObjectFactory").GetComponent<ObjectFactory>();
		var anneNode = factory.CreateCostumeShopHeroBody(this.costume);

		Transform anneTransform = anneNode.transform;
		// The new body takes this object's scale and sits at ann's origin with no rotation.
		anneTransform.localScale    = this.myTrans.localScale;
		anneTransform.parent        = this.ann;			 
		anneTransform.localPosition = Vector3.zero;
		anneTransform.localRotation = Quaternion.identity;
		// Reparenting a child removes it from anneTransform, so taking child 0 until none remain
		// moves every child under ann.
		while(anneTransform.GetChildCount() != 0) {
			anneTransform.GetChild(0).parent = this.ann;
		}
		
		this.annRenderNode  = this.ann.Find("ann_grp");
		this.annAniKeyNode  = this.ann.Find("ann_key_grp");

		// GetComponentsInChildren includes the render group itself, so it and every transform
		// under it go on the character layer.
		var renderTransforms = this.annRenderNode.GetComponentsInChildren<Transform>();
		foreach(var t in renderTransforms)
		{
			t.gameObject.layer = LayerMask.NameToLayer("character");
		}
		// By now the factory node is empty, because all of its children were moved under ann.
		Object.Destroy(anneNode);
	}
	
	
	public void SetAnnColor(Color color)
	{
		// The render group is looked up on each call, and _Color is set on every renderer under
		// it, so the tint covers the current costume.
		Transform renderTransform = this.myTrans.Find("ann_ani/ann_grp");
		Renderer[] renderers = renderTransform.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers)
		{
			r.material.SetColor("_Color", color);
		}

	}
	
	public void SetAnnColor(float color_r, float color_g, float color_b)
	{
		// The alpha is always 1.
		SetAnnColor(new Color(color_r, color_g, color_b, 1f));
	}

	
	
	//------------------------------------------------------------
	private Vector3[] T1AnnPos  = new Vector3[24];
	private Vector3[] T2AnnPos  = new Vector3[24];
	private Vector3[] T3AnnPos  = new Vector3[24];	
	private Vector3[] T4AnnPos  = new Vector3[24];
	
	private Vector3 awayPosition = new Vector3(0f, 0f, 999f);
	private Vector3 annPosition = new Vector3(0.0f, -87.21205f, 230.6409f);

	/// <summary>
	/// This stays true while a position coroutine runs, and each coroutine clears it when it ends.
	/// </summary>
	private bool process = false;
	
	public bool GetAnimationProcess()
	{
		return this.process;
	}
	
	public void SetAnnePosition(int themeLevel, int stageLevel)
	{
		// A call made while another move runs is dropped, not queued.
		if(!process)
		{
			process = true;
			
			StartCoroutine(SetPosition(themeLevel, stageLevel));
		}
	}

	public void SetInitAnnePosition(int themeLevel, int stageLevel)
	{
		if(!process)
		{
			process = true;
			
			StartCoroutine(SetInitPosition(themeLevel, stageLevel));
		}
	}
	
	public void ResetAnnePosition()
	{
		if(!process)
		{
			process = true;
			StartCoroutine(ResetPosition());
		}
		else
		{
			// Reset takes priority: it stops every coroutine on this component, including a move
			// halfway through, and starts over. The process flag stays true until ResetPosition
			// clears it.
			this.StopAllCoroutines();
			StartCoroutine(ResetPosition());
		}
	}
	
	IEnumerator ResetPosition()
	{
		// Forgetting the last spot makes the next SetPosition teleport even if it asks for the
		// same stage.
		currentHeroPosition = -1;
		myTrans.position = awayPosition;
		yield return new WaitForSeconds(0.5f);
		myTrans.position = annPosition;
		yield return new WaitForSeconds(0.5f);
		
		process = false;
	}
	
	IEnumerator SetPosition(int themeLevel, int stageLevel)
	{
		GameContext gc = GameContext.GetInstance;
		
		// Spots are keyed as theme*100+stage, so theme 2 stage 5 is 205. Asking for the spot
		// already recorded only replays the sound and clears the flag.
		if(currentHeroPosition != themeLevel * 100 + stageLevel)
		{
			// The vanish effect spawns before the model leaves, so it appears at the old key
			// point. The arrival effect spawns after the move, at the new one.
			Object.Instantiate(fxFactory.MainMenuUIEffects[0], annKeyPoint.position, Quaternion.identity);
			
			myTrans.position = awayPosition;
			yield return new WaitForSeconds(0.5f);
			
			myTrans.position = ReturnAnnPosition(themeLevel, stageLevel);
			
			Object.Instantiate(fxFactory.MainMenuUIEffects[1], annKeyPoint.position, Quaternion.identity);
			
			gc.Audio.PlaySound("snd_UI_levelSelect_AnneTeleport");
			yield return new WaitForSeconds(0.5f);
			
			process = false;
		}
		else
		{
			gc.Audio.PlaySound("snd_UI_levelSelect_AnneTeleport");
			process = false;
			yield return 0;
		}
	}
	
	/// <summary>
	/// Unlike SetPosition, this stays away for a full second, always moves the model and plays no
	/// sound.
	/// </summary>
	IEnumerator SetInitPosition(int themeLevel, int stageLevel)
	{
		myTrans.position = awayPosition;
		yield return new WaitForSeconds(0.5f);
		
		yield return new WaitForSeconds(0.5f);
		
		myTrans.position = ReturnAnnPosition(themeLevel, stageLevel);
		
		Object.Instantiate(fxFactory.MainMenuUIEffects[1], annKeyPoint.position, Quaternion.identity);
		
		yield return new WaitForSeconds(0.5f);
		
		process = false;
	}
	
	private Vector3 ReturnAnnPosition(int theme, int stage)
	{
		Vector3 temp = Vector3.zero;
	
		// Stage is 1-based: theme 3 stage 12 reads T3AnnPos[11], which is (-13.42, -75.10, 40),
		// and records 312. A stage outside 1 to 24 throws an index error. A theme outside 1 to 4
		// returns Vector3.zero but still records its key.
		switch(theme)
		{
			case 1:
				temp = T1AnnPos[stage-1];
				break;
			case 2:
				temp = T2AnnPos[stage-1];
				break;
			case 3:
				temp = T3AnnPos[stage-1];
				break;
			case 4:
				temp = T4AnnPos[stage-1];
				break;
		}
		
		currentHeroPosition = theme * 100 + stage;
		return temp;
	}
	
	/// <summary>
	/// All entries share z = 40. Indices 0 to 9 with 20 and 21 form one set, and indices 10 to 19
	/// with 22 and 23 form another. In theme 4 the second set repeats the values of the first.
	/// </summary>
	private void InitAnnStageSelectPosition()
	{
		for(int i = 0; i < 24; i++)
		{
			T1AnnPos[i] = Vector3.zero;
			T2AnnPos[i] = Vector3.zero;
			T3AnnPos[i] = Vector3.zero;
			T4AnnPos[i] = Vector3.zero;
		}
		
		T1AnnPos[0] = new Vector3(-70.00f ,  -78.81f, 40);
		T1AnnPos[1] = new Vector3(-12.46f ,  -78.81f, 40);
		T1AnnPos[2] = new Vector3( 50.15f ,  -78.81f, 40);
		T1AnnPos[3] = new Vector3(-48.94f ,  -32.25f, 40);
		T1AnnPos[4] = new Vector3(  9.36f ,  -32.25f, 40);
		T1AnnPos[5] = new Vector3(-72.23f ,   13.69f, 40);
		T1AnnPos[6] = new Vector3( -8.35f ,   13.69f, 40);
		T1AnnPos[7] = new Vector3( 50.37f ,   13.69f, 40);
		T1AnnPos[8] = new Vector3(-50.42f ,   60.19f, 40);
		T1AnnPos[9] = new Vector3(  9.47f ,   60.19f, 40);
		T1AnnPos[20] = new Vector3(70.11f ,  -32.25f, 40);
		T1AnnPos[21] = new Vector3(70.54f ,   60.19f, 40);
		
		T1AnnPos[10] = new Vector3(-70.91f ,  -80.56f, 40);
		T1AnnPos[11] = new Vector3( -9.73f ,  -80.56f, 40);
		T1AnnPos[12] = new Vector3( 50.69f ,  -80.56f, 40);
		T1AnnPos[13] = new Vector3(-50.70f ,  -33.35f, 40);
		T1AnnPos[14] = new Vector3(  9.97f ,  -33.35f, 40);
		T1AnnPos[15] = new Vector3(-72.69f ,   13.58f, 40);
		T1AnnPos[16] = new Vector3( -8.49f ,   13.58f, 40);
		T1AnnPos[17] = new Vector3( 49.66f ,   13.58f, 40);
		T1AnnPos[18] = new Vector3(-51.58f ,   60.19f, 40);
		T1AnnPos[19] = new Vector3(  8.20f ,   60.19f, 40);
		T1AnnPos[22] = new Vector3(70.14f  ,  -33.35f, 40);
		T1AnnPos[23] = new Vector3(70.11f  ,   60.19f, 40);
		
		//Theme 2
		
		T2AnnPos[0] = new Vector3(-70.62f ,  -74.88f, 40);
		T2AnnPos[1] = new Vector3(-11.44f ,  -74.88f, 40);
		T2AnnPos[2] = new Vector3( 47.21f ,  -74.88f, 40);
		T2AnnPos[3] = new Vector3(-50.11f ,  -28.63f, 40);
		T2AnnPos[4] = new Vector3( 13.59f ,  -28.63f, 40);
		T2AnnPos[5] = new Vector3(-73.62f ,   17.02f, 40);
		T2AnnPos[6] = new Vector3( -6.87f ,   17.02f, 40);
		T2AnnPos[7] = new Vector3( 48.00f ,   17.02f, 40);
		T2AnnPos[8] = new Vector3(-48.81f ,   63.71f, 40);
		T2AnnPos[9] = new Vector3( 13.62f ,   63.71f, 40);
		T2AnnPos[20] = new Vector3(74.85f ,  -28.63f, 40);
		T2AnnPos[21] = new Vector3(71.32f ,   61.93f, 40);
		
		T2AnnPos[10] = new Vector3(-71.99f ,  -74.55f, 40);
		T2AnnPos[11] = new Vector3( -9.55f ,  -74.55f, 40);
		T2AnnPos[12] = new Vector3( 49.60f ,  -74.55f, 40);
		T2AnnPos[13] = new Vector3(-48.76f ,  -29.56f, 40);
		T2AnnPos[14] = new Vector3( 15.47f ,  -29.56f, 40);
		T2AnnPos[15] = new Vector3(-73.28f ,   17.02f, 40);
		T2AnnPos[16] = new Vector3( -9.83f ,   17.02f, 40);
		T2AnnPos[17] = new Vector3( 49.06f ,   17.02f, 40);
		T2AnnPos[18] = new Vector3(-49.42f ,   63.71f, 40);
		T2AnnPos[19] = new Vector3( 13.91f ,   63.71f, 40);
		T2AnnPos[22] = new Vector3(70.87f  ,  -29.56f, 40);
		T2AnnPos[23] = new Vector3(75.20f  ,   63.71f, 40);
		
		//Theme 3
		
		T3AnnPos[0] = new Vector3(-71.44f ,  -76.70f, 40);
		T3AnnPos[1] = new Vector3(-13.31f ,  -76.70f, 40);
		T3AnnPos[2] = new Vector3( 59.84f ,  -76.70f, 40);
		T3AnnPos[3] = new Vector3(-55.29f ,  -30.57f, 40);
		T3AnnPos[4] = new Vector3( 11.15f ,  -30.57f, 40);
		T3AnnPos[5] = new Vector3(-63.95f ,   16.56f, 40);
		T3AnnPos[6] = new Vector3( -8.18f ,   16.56f, 40);
		T3AnnPos[7] = new Vector3( 51.13f ,   16.56f, 40);
		T3AnnPos[8] = new Vector3(-43.75f ,   62.85f, 40);
		T3AnnPos[9] = new Vector3(  4.09f ,   62.85f, 40);
		T3AnnPos[20] = new Vector3(74.03f ,  -30.57f, 40);
		T3AnnPos[21] = new Vector3(49.97f ,   62.85f, 40);
		
		T3AnnPos[10] = new Vector3(-71.97f ,  -75.10f, 40);
		T3AnnPos[11] = new Vector3(-13.42f ,  -75.10f, 40);
		T3AnnPos[12] = new Vector3( 60.53f ,  -75.10f, 40);
		T3AnnPos[13] = new Vector3(-54.93f ,  -30.20f, 40);
		T3AnnPos[14] = new Vector3( 11.50f ,  -30.20f, 40);
		T3AnnPos[15] = new Vector3(-62.52f ,   15.93f, 40);
		T3AnnPos[16] = new Vector3( -7.15f ,   15.93f, 40);
		T3AnnPos[17] = new Vector3( 52.16f ,   15.93f, 40);
		T3AnnPos[18] = new Vector3(-43.67f ,   63.07f, 40);
		T3AnnPos[19] = new Vector3(  3.78f ,   63.07f, 40);
		T3AnnPos[22] = new Vector3(73.20f  ,  -30.20f, 40);
		T3AnnPos[23] = new Vector3(49.66f  ,   63.07f, 40);
		
		//Theme 4
		
		T4AnnPos[0] = new Vector3(-56.38f ,  -75.80f, 40);
		T4AnnPos[1] = new Vector3( -4.56f ,  -75.80f, 40);
		T4AnnPos[2] = new Vector3( 55.22f ,  -75.80f, 40);
		T4AnnPos[3] = new Vector3(-39.10f ,  -35.00f, 40);
		T4AnnPos[4] = new Vector3( 14.92f ,  -35.00f, 40);
		T4AnnPos[5] = new Vector3(-65.68f ,    5.30f, 40);
		T4AnnPos[6] = new Vector3(-11.65f ,    5.30f, 40);
		T4AnnPos[7] = new Vector3( 44.14f ,    5.30f, 40);
		T4AnnPos[8] = new Vector3(-42.20f ,   46.50f, 40);
		T4AnnPos[9] = new Vector3( 16.69f ,   46.50f, 40);
		T4AnnPos[20] = new Vector3(72.04f ,  -35.00f, 40);
		T4AnnPos[21] = new Vector3(65.85f ,   46.50f, 40);
		
		T4AnnPos[10] = new Vector3(-56.38f ,  -75.80f, 40);
		T4AnnPos[11] = new Vector3( -4.56f ,  -75.80f, 40);
		T4AnnPos[12] = new Vector3( 55.22f ,  -75.80f, 40);
		T4AnnPos[13] = new Vector3(-39.10f ,  -35.00f, 40);
		T4AnnPos[14] = new Vector3( 14.92f ,  -35.00f, 40);
		T4AnnPos[15] = new Vector3(-65.68f ,    5.30f, 40);
		T4AnnPos[16] = new Vector3(-11.65f ,    5.30f, 40);
		T4AnnPos[17] = new Vector3( 44.14f ,    5.30f, 40);
		T4AnnPos[18] = new Vector3(-42.20f ,   46.50f, 40);
		T4AnnPos[19] = new Vector3( 16.69f ,   46.50f, 40);
		T4AnnPos[22] = new Vector3(72.04f  ,  -35.00f, 40);
		T4AnnPos[23] = new Vector3(65.85f  ,   46.50f, 40);
		
	}
	
	//-------------------------------------
	
	private void Awake()
	{
		myTrans = transform;
		myTrans.position = annPosition;
		// Turns the model half a turn about the y axis.
		myTrans.Rotate(new Vector3(0, 180, 0));
		ann = myTrans.Find("ann_ani");
		
		SetCostume(isFirstCall:true);

		ann.animation.Play("idle_main");
		
		InitAnnStageSelectPosition();
	}


	
	private Transform myTrans  = null;
	private Transform ann = null;
	private Transform annRenderNode = null;
	private Transform annAniKeyNode = null;
	
	/// <summary>
	/// -1 matches no key built from theme 1 to 4 and stage 1 to 24, so the first SetPosition always
	/// teleports.
	/// </summary>
	private int currentHeroPosition = -1;
	
	private FXFactory _fx;
	/// <summary>
	/// The FXFactory is found by object name on first use. Its MainMenuUIEffects must hold at least
	/// two entries for the teleport coroutines.
	/// </summary>
	private FXFactory fxFactory
	{
		get
		{
			if(this._fx == null)
			{
				this._fx = GameObject.Find("FXFactory").GetComponent<FXFactory>();
			}
			return this._fx;
		}
	}
}
