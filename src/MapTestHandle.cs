/*
 * Drives the map test scene. On Awake it builds a MapTestField from GameContext's theme and stage
 * levels and the map tool's edit type, sets up rooms and the room counter, and leaves the game
 * unstarted. Escape toggles a menu through MENU_ONOFF, which freezes or restores Time.timeScale;
 * the menu offers a return to the MapTool scene or a restart. When the MapToolData bubble test
 * flag is on, OnGUI also shows text fields and buttons to resize the bubbles and switch their
 * fonts. Destroying the object or quitting the application tears down the stage held in
 * GameContext.
 */
using UnityEngine;

public class MapTestHandle : MonoBehaviour
{
	/// <summary>
	/// Shared static flag, cleared in Start and set true three seconds later by
	/// StarCheckingGuideWallHit.
	/// </summary>
	public static bool checkGuideWallHit = false;
	bool bubbleTest;

	/// <summary>
	/// Write-only property; the current state lives in menuUI. Setting it true zeroes
	/// Time.timeScale, which also halts scaled-time waits such as those in MapTestFrame.
	/// </summary>
	public bool MENU_ONOFF
	{
		set
		{
			if (value)
			{
				Time.timeScale = 0.0f;
			}
			else
			{
				Time.timeScale = 1.0f;
			}
			this.menuUI = value;
		}
	}

	BubbleLineTest lampTest;
	BubbleLineTest anneTest;
	RoomCounter roomCounter;

	private void Awake()
	{
		this.roomCounter = GameObject.Find("counter").GetComponent<RoomCounter>();
		this.bubbleTest = GameObject.Find("MapToolData").GetComponent<MapToolData>().bubbleTest;

		GameContext gc = GameContext.GetInstance;
		// The +1 maps the tool's index onto the stage type number, so index 0 becomes type 1.
		gc.stage = new MapTestField(gc.ThemeLevel, gc.stageLevel, (MapTool.editMapTypeIndex + 1));
		MapTestField mapTestField = gc.stage as MapTestField;
		mapTestField.SetRoomsData();
		this.roomCounter.InitCounter();
		gc.isGameStart = false;
	}

	void Start()
	{
		if(this.bubbleTest)
		{
			if (lampTest == null)
			{
				lampTest = GameObject.Find("Lamp_bubble").GetComponentInChildren<BubbleLineTest>();
			}
			
			if(anneTest == null)
			{
				anneTest = GameObject.Find("Anne_bubble").GetComponentInChildren<BubbleLineTest>();
			}
		}
		else
		{
			GameObject.Find("Anne_bubble").SetActive(false);
			GameObject.Find("Lamp_bubble").SetActive(false);
		}
		MapTestHandle.checkGuideWallHit = false;
		// Invoke finds the method by its name string, so renaming StarCheckingGuideWallHit breaks
		// this call without a compile error.
		Invoke("StarCheckingGuideWallHit", 3.0f);
	}
	void StarCheckingGuideWallHit() 
	{
		print("Start checking now");
		checkGuideWallHit = true;
	}
	

	bool menuUI = false;
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Toggling reads menuUI because MENU_ONOFF has no getter.
			this.MENU_ONOFF = !this.menuUI;
		}
	}

	void OnApplicationQuit()
	{
		GameContext context = GameContext.GetInstance;
		if (context.stage != null)
		{
			context.stage.DestoryObjectInStage();
			context.stage = null;
		}
	}
	/// <summary>
	/// OnApplicationQuit and OnDestroy can both run; nulling context.stage after teardown keeps the
	/// second call from destroying stage objects again.
	/// </summary>
	void OnDestroy()
	{
		GameContext context = GameContext.GetInstance;
		if (context.stage != null)
		{
			context.stage.DestoryObjectInStage();
			context.stage = null;
		}
	}

	private bool langState = true;
	private string lang = "Kor";
	public string stringToLamp = string.Empty;
	public string stringToAnne = string.Empty;
	private void OnGUI()
	{
		GameContext context = GameContext.GetInstance;
		if (this.menuUI)
		{
			if (GUI.Button(new Rect((Screen.width / 2) - 100, (Screen.height / 2) + 40, 200, 60), "Go MapTool"))
			{
				Application.LoadLevel("MapTool");
				this.MENU_ONOFF = false;
			}
			// Restart rebuilds the rooms, reinitialises the room counter and unpauses, while
			// isGameStart stays false after RestartStage.
			if (GUI.Button(new Rect((Screen.width / 2) - 100, (Screen.height / 2) - 40, 200, 60), "Restart"))
			{
				MapTestField mapTestField = context.stage as MapTestField;
				mapTestField.RestartStage();
				this.roomCounter.InitCounter();
				this.MENU_ONOFF = false;
			}
		}

		if(this.bubbleTest)
		{
			GUI.Button(new Rect((0.0f), (0.0f), (100.0f), (25.0f)), "Input Lamp :");
			stringToLamp = GUI.TextField(new Rect((100.0f), (0.0f), (400.0f), (25.0f)), stringToLamp);
			GUI.Button(new Rect((0.0f), (25.0f), (100.0f), (25.0f)), "Input Anne :");
			stringToAnne = GUI.TextField(new Rect((100.0f), (25.0f), (400.0f), (25.0f)), stringToAnne);

			if(GUI.Button(new Rect((500.0f), (0.0f), (50.0f), (50.0f)), "Confirm"))
			{
				this.lampTest.ResizeBubble();
				this.anneTest.ResizeBubble();
			}

			// The button label shows the current language: langState true means Kor. Each press
			// flips it and applies the matching font to both bubbles.
			if(GUI.Button(new Rect((560.0f), (0.0f), (50.0f), (50.0f)), lang))
			{
				this.langState = !this.langState;			
				if(langState)
				{
					lang = "Kor";
					this.lampTest.SetKoreanFont();
					this.anneTest.SetKoreanFont();
				}
				else
				{
					lang = "Eng";
					this.lampTest.SetEnglishFont();
					this.anneTest.SetEnglishFont();
				}
			}
		}


		// The item buttons are drawn whether or not the menu is open, and each press calls the
		// matching item method on the stage's main character.
		Character character = context.stage.mainCharacter;	
		if(GUI.Button(new Rect((Screen.width - 150), (50.0f), (80.0f), (40.0f)), "Phone"))
		{
			character.UseInappItemCellPhone();
		}
		if(GUI.Button(new Rect((Screen.width - 150), (100.0f), (80.0f), (40.0f)), "Remote_Gear"))
		{
			character.UseInappItemRemoteGear();
		}
		if(GUI.Button(new Rect((Screen.width - 150), (150.0f), (80.0f), (40.0f)), "Magnet"))
		{
			character.UseInappItemMagnetic();
		}
		if(GUI.Button(new Rect((Screen.width - 150), (200.0f), (80.0f), (40.0f)), "MasterKey"))
		{
			character.UseInappItemMasterkey();
		}
		if(GUI.Button(new Rect((Screen.width - 150), (250.0f), (80.0f), (40.0f)), "Bomb "))
		{
			character.UseInappItemBomb();
		}
		if(GUI.Button(new Rect((Screen.width - 150), (300.0f), (80.0f), (40.0f)), "Blessing "))
		{
			character.UseInappItemBlessing();
		}
		if(GUI.Button(new Rect((Screen.width - 150), (350.0f), (80.0f), (40.0f)), "Compass "))
		{
			character.UseInappItemCompass();
		}
		if(GUI.Button(new Rect((Screen.width - 150), (400.0f), (80.0f), (40.0f)), "Remover "))
		{
			character.UseInappItemRemover();
		}
	}
}
