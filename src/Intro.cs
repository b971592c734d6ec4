/*
 * Runs the boot sequence as a per-frame state machine. It plays the publisher logo movie and waits
 * until Scaleform has no movies left, then shows the developer logo, which a press can skip during
 * its first 9 seconds. It then waits for the user login. A first run plays the opening movie and
 * fades the BGM up, and later runs flagged by the SkipIntro pref skip it. Either path spawns the
 * hub manager, which loads the Loading scene on its login event.
 */
using UnityEngine;
using Scaleform;
using Galrarex.Garleria.Android.Freefull.BAA.Freefull;

public class Intro : MonoBehaviour 
{
	/// <summary>
	/// Current BGM volume during the opening fade, raised by 0.1 per frame in VolumeFadeUP.
	/// </summary>
	float	introVolume;
	enum IntroStep
	{
		NONE,			//< 최초
		GALRAREX,			//< 퍼블리셔 로고
		JALSAVEL,			//< 개발사 로고
		SETOPPENTING,	//< 시작처리
		OPENNING,		//< 오프닝
		NEXTSCENE,		//< 다음씬으로
		END,			//< 아예 끝
	};

	float jalsavelLogoPlayTime;
	/// <summary>
	/// Presses count only before this time, so between 9.0 and 12.1 seconds the logo cannot be
	/// skipped.
	/// </summary>
	float jalsavelLogoSkipTime = 9.0f;
	float jalsavelLogoEndTime = 12.1f;


	GameObject jalsavelLogo; 

	ScaleformCamera scaleCam;

	IntroStep introStep = IntroStep.NONE;

	void Awake()
	{		
		GameObject scaleformCameraObject = GameObject.Find("ScaleformCamera");
		scaleCam = scaleformCameraObject.GetComponent<ScaleformCamera>();
		jalsavelLogo = transform.Find("LogoJalsavel").gameObject;
	}

	void Start()
	{
		jalsavelLogo.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(introStep)
		{
		case IntroStep.NONE:
		{
			// The movie object is not kept; the next step only watches the manager's movie list.
			GalrarexMovie seq = new GalrarexMovie(scaleCam.GetSFManager(), 
						scaleCam.CreateMovieCreationParams("galrarexLogo.swf"));
			
			introStep = IntroStep.GALRAREX;
			break;
		}
		case IntroStep.GALRAREX:
		{
			var mgrList = scaleCam.GetSFManager().SFMovieList;
			if (mgrList.Count == 0)
			{
				GameContext gameContext = GameContext.GetInstance;
				gameContext.Audio.PlayBGM("Openning", true); 

				jalsavelLogo.SetActive(true);
				introStep++;
			}
			break;
		}
		case IntroStep.JALSAVEL:
		{	
			jalsavelLogoPlayTime += Time.deltaTime;
			if(jalsavelLogoPlayTime < jalsavelLogoSkipTime) 
			{
				if(Input.GetMouseButton(0))
				{
					GalrarexWrapper.Init();

					jalsavelLogo.SetActive(false);
					introStep++;	//< SETOPPENTING 으로
				}
			}
			else if((jalsavelLogoPlayTime + Time.deltaTime) >= jalsavelLogoEndTime)
			{
				GalrarexWrapper.Init();
				jalsavelLogo.SetActive(false);
				introStep++;	//< SETOPPENTING 으로
			}

			break;
		}
		case IntroStep.SETOPPENTING:
		{
		
			print("Intro SETOPPENTING");
			
			GameContext gameContext = GameContext.GetInstance;
			// Stays in this step and checks again every frame until the login completes.
			if(GalrarexWrapper.ActiveUserComplete == true)	// Logged in				
			{
				if(PlayerPrefs.HasKey("SkipIntro") && PlayerPrefs.GetInt("SkipIntro") == 1)
				{					
					GameObject c2sManager = (GameObject) GameObject.Instantiate(Resources.Load("C2S_HUB_Mgr"));
					
					Debug.Log("------------- IntroStep.SKIP.GALRAREX_HUB_LOGIN");	
					// Subscribes SceneLoading so the Loading scene opens once the hub reports a
					// login.
					c2sManager.GetComponent<HubManager>().OnLoggedInEvent += SceneLoading;
					introStep++;
				}
				else
				{
					//< Intro 로고 재생끝난후 메뉴로
					OpeningMovie seq = new OpeningMovie(scaleCam.GetSFManager(), 
									scaleCam.CreateMovieCreationParams("Openning.swf"));												
					// Saved before the movie plays, so later launches take the skip branch even if
					// this one is cut short.
					PlayerPrefs.SetInt("SkipIntro", 1);
					PlayerPrefs.Save();
					seq.OnEndMovieEvent += delegate {
						// 로그인 체크
						GameObject c2sManager = (GameObject) GameObject.Instantiate(Resources.Load("C2S_HUB_Mgr"));
						Debug.Log("------------- IntroStep.GALRAREX_HUB_LOGIN");						
						c2sManager.GetComponent<HubManager>().OnLoggedInEvent += SceneLoading;
					};
					
					if(gameContext.Audio.MuteBGM == false)
					{
						// Jumps past the first 12.1 seconds of the BGM, matching
						// jalsavelLogoEndTime, and starts silent so VolumeFadeUP can raise it.
						gameContext.Audio.JumpBGMPlayTime(jalsavelLogoEndTime);
						introVolume = 0.0f;
						gameContext.Audio.SetBGMVolume(introVolume);
					}
					introStep++;
				}
			}
			break;
		}
		case	IntroStep.OPENNING:
		{						
			// This step is left only when SceneLoading replaces the scene. Until then the volume
			// rises 0.1 each frame, so it reaches 1.0 after ten frames.
			VolumeFadeUP();
		
			break;
		}
		case IntroStep.END:
		{
			GameContext gameContext = GameContext.GetInstance;
			if(gameContext.Audio.MuteBGM == false)
			{
				gameContext.Audio.OffBGM(0.0f);
			}
			break;
		}
		}
	}

	void SceneLoading()
	{
		GameContext.GetInstance.SetRankingData();		
		Application.LoadLevel("Loading");	
	}

	void OnDestroy()
	{
	}

	void VolumeFadeUP()
	{
		GameContext gameContext = GameContext.GetInstance;
		if(gameContext.Audio.MuteBGM == false)
		{
			introVolume += 0.1f;
			gameContext.Audio.SetBGMVolume(introVolume);
		}
	}

}
