/*
 * Lets the user resize the map from 1x1 up to 6x4 rooms with four on-screen buttons, and moves the
 * background walls to frame it. Start captures the base wall offsets from group1 once, before any
 * resize. Every change calls SetBGSize, which rewrites the label and all wall positions from those
 * offsets.
 */
using UnityEngine;

public class MapSizeButton : MonoBehaviour 
{
	public GameObject BackGroundObj;
	public MapTool mapTool;
	private float bgSideY;
	private float bgSideX;
	
	private GUIText mapSizeText;
	public int width = 1;
	public int height = 1;
	private readonly int maxWidth = 6;
	private readonly int maxHeight = 4;
	
	// Use this for initialization
	void Start () 
	{
		mapSizeText = transform.GetComponent<GUIText>();
		Transform t = BackGroundObj.transform.Find("group1");
		Transform temp = t.Find("BGWall_Up");
		bgSideY = temp.localPosition.y;
		temp = t.Find("BGWall_Left");
		// The offsets are read before SetBGSize moves the walls; read later, each resize would add
		// onto a position that had already been shifted.
		bgSideX = temp.localPosition.z;
		
		SetBGSize();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(Screen.width/2f - 70 ,Screen.height - 110, 30, 30), "Up"))
		{
			if (width < maxWidth)
			{
				width++; 
				SetBGSize(); 
			}
		}
		
		if(GUI.Button(new Rect(Screen.width/2f - 70, Screen.height - 75, 30, 30), "Dw"))
		{
			if (1 < width)
			{
				width--; 
				SetBGSize(); 
			}
		}
		
		if(GUI.Button(new Rect(Screen.width/2f + 40 ,Screen.height - 110, 30, 30), "Up"))
		{
			if (height < maxHeight)
			{
				height++; 
				SetBGSize(); 
			}
		}
		
		if(GUI.Button(new Rect(Screen.width/2f + 40,Screen.height - 75, 30, 30), "Dw"))
		{
			if (1 < height)
			{
				height--; 
				SetBGSize(); 
			}
		}
	}	
	
	private void SetBGSize()
	{
		mapSizeText.text = width.ToString() + " X " + height.ToString();
		
		float BGWallHeight = Room.ROOMHEIGHT / 2f;
		float BGWallWidth = Room.ROOMWIDTH / 2f;
		
		// Each of group1 to group5 is moved; for example, height 3 puts BGWall_Up at bgSideY + 1.5
		// × ROOMHEIGHT and BGWall_Down at the mirror position below.
		for(int i = 1; i <= 5; i++)
		{
			Transform t = BackGroundObj.transform.Find("group" + i.ToString());
			
			Transform temp = t.Find("BGWall_Up");
			temp.localPosition = new Vector3(0, bgSideY + BGWallHeight * height, 0);
			
			temp = t.Find("BGWall_Down");
			temp.localPosition = new Vector3(0, -bgSideY - BGWallHeight * height, 0);
			
			temp = t.Find("BGWall_Right");
			temp.localPosition = new Vector3(0, 0, -bgSideX - BGWallWidth * width);
			
			temp = t.Find("BGWall_Left");
			temp.localPosition = new Vector3(0, 0, bgSideX + BGWallWidth * width);
		}
	}
}
