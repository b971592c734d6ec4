using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Object = System.Object;

#region Null Oper
#if UNITY_EDITOR
[CSharpImplicitConvert.CanBeImplictlyConverted]
#endif
public class Nullable
{
	public Nullable(){}
	
	public static implicit operator bool( Nullable o )
	{
		return !(o == null);
	}
}
#endregion

public class MapTemplate
{
	public static readonly string m_Ext = ".map";
	public static readonly string m_Forder = "map/";
	
	private string mFilepath;
	
	public MapTemplate()
	{
	}
	
	public MapTemplate(int themeLevel, int stageLevel, int mapType = 1)
	{
		SetMapFilepath(themeLevel, stageLevel, mapType);
	}
	
	public string FileName { get { return mFilepath.Remove(0,4);} }
	
	#region Path
	public void SetMapFilepath(int themeLevel,int stageLevel, int mapType = 1)
	{
		var filename = m_Forder + "theme" + themeLevel.ToString()
									+ "stage" + stageLevel.ToString("00");
		
		filename += "_" + mapType.ToString();	
		
		mFilepath = filename + m_Ext;
	}
	#endregion
	
	#region MapSize
	private int width = 1;
	private int height = 1;
	
	public int Width { get { return width; } }
	public int Height { get { return height; } }
	public void SetMapSize(int width, int height)
	{
		InitData();
		
		this.width = width;
		this.height = height;
	}
	
	private POINT mapBGPoint = POINT.zero;
	
	public void SetMapBG_StartPoint(int x, int y){
		mapBGPoint.x = x;
		mapBGPoint.y = y;
	}
	public void SetMapBG_StartPoint(POINT point){
		mapBGPoint.x = point.x;
		mapBGPoint.y = point.y;
	}
	public POINT GetMapBG_StartPoint(){
		return mapBGPoint;
	}
	#endregion
	
	#region RoomInfo
	private List<DataRoom> rooms = new List<DataRoom>();
	
	public void AddRoom(DataRoom room)
	{
		rooms.Add(room);
	}
	
	public void ClearRooms()
	{
		rooms.Clear();
	}
	
	public DataRoom[] GetRooms()
	{
		DataRoom[] roomList = new DataRoom[rooms.Count];
		if(rooms.Count > 0)
			rooms.CopyTo(roomList,0);
		return roomList;
	}
	#endregion
	
	#region Init Data
	public int exitRoomId = 0;
	public int startRoomId = 0;
	public int backGrooundImageID = 0;
	public int getPuzzleCondtionCount1 = 0;
	public int getPuzzleCondtionCount2 = 0;
	public int getPuzzleCondtionCount3 = 0;
	public int minRoomMove = 0;
	public int minObjectUse = 0;
	public int minHeroMove = 0;
	public void InitData()
	{    
		exitRoomId = 0;
		startRoomId = 0;
		width = 1;
		height = 1;
		backGrooundImageID = 0;
		mapBGPoint = POINT.zero;
		
		getPuzzleCondtionCount1 = 0;
		getPuzzleCondtionCount2 = 0;
		getPuzzleCondtionCount3 = 0;
		
		ClearRooms();
	}

	#endregion
	
	#region Create Map
	public bool CreateStage()
	{
		if( mFilepath == null ) return false;
		
		CFileManager cFileManager = CFileManager.GetInstance;

		CFileManager.CreateDirectory( cFileManager.ParentDirectory()+ "/" + m_Forder);
		
		var ms = new MemoryStream();
		var bw = new BinaryWriter(ms);
		
		WriteStage(bw);
		
		cFileManager.SaveFile( mFilepath, ms );
		
		ms.Close();
		

		return true;
	}
	
	public bool CreateStage(int themeLevel, int stageLevel, int mapType = 0)
	{
		SetMapFilepath(themeLevel,stageLevel, mapType);		
		return CreateStage();
	}
	#endregion
	
	#region Write
	private void WriteForm(BinaryWriter bw,string key, params int[] values)
	{
		char tag = '<';
		bw.Write(tag);

		bw.Write(key);
		foreach(int value in values){
			bw.Write(value);
		}
	}
	
	private void WriteStage(BinaryWriter bw)
	{		
		if( bw == null ) {
			Debug.LogError ("Not exist BinaryWriter");
		}
		
		WriteForm (bw, "size", width, height);
		WriteForm (bw, "startRoom", startRoomId);
		WriteForm (bw, "exitRoom", exitRoomId);
		WriteForm (bw, "backGrooundImage", backGrooundImageID);
		WriteForm (bw, "mapBGPoint", mapBGPoint.x , mapBGPoint.y);
		WriteForm (bw, "puzzleConditon1", getPuzzleCondtionCount1);
		WriteForm (bw, "puzzleConditon2", getPuzzleCondtionCount2);
		WriteForm (bw, "puzzleConditon3", getPuzzleCondtionCount3);
		WriteForm (bw, "minRoomMove", minRoomMove);
		WriteForm (bw, "minObjectUse", minObjectUse);
		WriteForm (bw, "minHeroMove", minHeroMove);
		WriteForm (bw, "roomInfo", rooms.Count);
		
		foreach(DataRoom room in rooms)
		{
			room.Write2(bw);
		}
		
		char tag = '>';
		bw.Write(tag);
	}

	#endregion
	
	#region Read
	public bool LoadStage()
	{
		if( mFilepath == null ) return false;
		
		InitData();
		
		CFileManager CFileManager = CFileManager.GetInstance;
		
		Stream InputMapFile = CFileManager.LoadFile( mFilepath );
		
		if( InputMapFile == null ) {
			return false;
		}

		ReadStage(new BinaryReader( InputMapFile ));
		
		InputMapFile.Seek(0L, SeekOrigin.Begin);
		
		return true;
	}
	
	public bool LoadStage(int themeLevel, int stageLevel, int mapType = 0)
	{		
		SetMapFilepath(themeLevel,stageLevel,mapType);
		return LoadStage();
	}
	
	private void ReadStage(BinaryReader br)
	{
		char tag = '>';
		char readTag;
		
		while( tag != (readTag = br.ReadChar()) )
		{
			if( readTag == '<' ){
				string key = br.ReadString();
				switch(key)
				{
				case "size":
					width = br.ReadInt32();
					height = br.ReadInt32();
					break;
				case "startRoom":
					startRoomId = br.ReadInt32();
					break;
				case "exitRoom":
					exitRoomId = br.ReadInt32();
					break;
				case "backGrooundImage":
					backGrooundImageID = br.ReadInt32();
					break;
				case "mapBGPoint":
					mapBGPoint.x = br.ReadInt32();
					mapBGPoint.y = br.ReadInt32();
					break;
				case "puzzleConditon1":
					getPuzzleCondtionCount1 = br.ReadInt32();
					break;
				case "puzzleConditon2":
					getPuzzleCondtionCount2 = br.ReadInt32();
					break;
				case "puzzleConditon3":
					getPuzzleCondtionCount3 = br.ReadInt32();
					break;
				case "minRoomMove":
					minRoomMove = br.ReadInt32();
					break;
				case "minObjectUse":
					minObjectUse = br.ReadInt32();
					break;
				case "minHeroMove":
					minHeroMove = br.ReadInt32();
					break;
				case "roomInfo":
					int roomCount = br.ReadInt32();
					for(int i=0;i<roomCount;i++){
						DataRoom room = new DataRoom();
						room.Read2(br);
						rooms.Add(room);
					}
					break;
				}
				
			}
		}
	}
	#endregion
}

public class DataRoom
{
	public enum ROOM_ATTRIBUTE
	{
		DEFAULT,
		BETIED,

	}
	
	//Wall
	private int[] wall = new int[4];
	
	//General Object
	private List<DataObject> objectList = new List<DataObject>();
	
	//Doll Part	
	private List<int> partsOfDollList = new List<int>();
	public int[] PartsnumbersOfDoll { 
		get {
			
			int[] numbers = new int[partsOfDollList.Count];
			partsOfDollList.CopyTo(numbers);
			return numbers;
		}
	}


		
	//startPoint & goalPoint
	private POINT startPoint = POINT.zero;
	private POINT goalPoint = POINT.zero;
	
	//attribute
	private ROOM_ATTRIBUTE attribute;
	
	//IAP Phone
	private float iapPhonePosition;

	//Special Objects
	private int eventRoomID;
	
	public DataRoom(){
	
	}
	
	public DataRoom( int x, int y){
		SetStartPoint(x,y);
	}

	
	//WALL
	public void SetArrondWalls(int upWall, int rightWall,int downWall, int leftWall){
		wall[0] = upWall;
		wall[1] = rightWall;
		wall[2] = downWall;
		wall[3] = leftWall;
	}
	
	public void SetWall(int dir, int type){
		wall[dir] = type;
	}
	
	public int[] GetWall(){
		
		int[] ret = new int[4];
		wall.CopyTo(ret,0);
		
		return ret;
	}
	
	public void SetGeneralObject(DataObject generalObj){
		objectList.Add(generalObj);
	}
	
	public void SetGeneralObject(int type, float postion_x){
		DataObject generalObj = new DataObject();
		generalObj.SetObject(type, postion_x);
		SetGeneralObject(generalObj);
	}
	
	public DataObject[] GetGeneralObject(){
		DataObject[] objs = new DataObject[objectList.Count];
		objectList.CopyTo(objs,0);
		return objs;
		
	}
	
	public void SetIAP_PhonePostion(float postion_x){
		iapPhonePosition = postion_x;
	}
	
	public float GetIAP_PhonePostion(){
		return iapPhonePosition;
	}
	
	public void AddPartsOfDoll(int number){
		partsOfDollList.Add(number);
	}
	
	public void SetStartPoint(int x, int y){
		startPoint.x = x;
		startPoint.y = y;
	}
	
	public void SetStartPoint(POINT point){
		SetStartPoint(point.x, point.y);
	}
	
	public POINT GetStartPoint(){
		return startPoint;
	}
	
	
	public void SetGoalPoint(int x, int y){
		goalPoint.x = x;
		goalPoint.y = y;
	}
	
	public void SetGoalPoint(POINT point){
		SetGoalPoint(point.x, point.y);
	}
	
	public POINT GetGoalPoint(){
		return goalPoint;
	}
	
	public void SetAttribute(ROOM_ATTRIBUTE setAttribute){
		attribute = setAttribute;
	}
	
	public ROOM_ATTRIBUTE GetAttribute(){
		return attribute;
	}
	
	public void SetEventRoomID(int id){
		eventRoomID = id;
		Debug.Log("SetEvent Room ID : " + eventRoomID);
	}
	
	public int GetEventRoomID(){
		return eventRoomID;
	}	
		
	public void Release(){
		wall[0]=0; wall[1]=0;
		wall[2]=0; wall[3]=0;
		objectList.Clear();
		partsOfDollList.Clear();
		startPoint = Vector2.zero;
		goalPoint = Vector2.zero;
	}
	
	public void ClearGeneralObjectList(){
		objectList.Clear ();
	}
	
	//old
	public void write(BinaryWriter bw){
		for(int i = 0; i < 4; i++)
		{ 
			bw.Write (wall[i]); 
		}
		
		bw.Write(objectList.Count);
		foreach(DataObject obj in objectList)
		{
			bw.Write(obj.ID);
			bw.Write(obj.PositionX);
		}
		
		bw.Write(partsOfDollList.Count);
		foreach(int number in partsOfDollList)
		{
			bw.Write(number);
		}
		
		bw.Write(startPoint.x);
		bw.Write(startPoint.y);
		bw.Write(goalPoint.x);
		bw.Write(goalPoint.y);
		
		bw.Write((int)attribute);
		bw.Write(eventRoomID);
		
	}
	
	public void Write2(BinaryWriter bw){
		
		bw.Write('[');
		bw.Write("wallInfo");
		for(int i = 0; i < 4; i++)
		{ 
			bw.Write (wall[i]); 
		}

		bw.Write('[');
		bw.Write("objectList");
		bw.Write(objectList.Count);
		foreach(DataObject obj in objectList)
		{
			bw.Write(obj.ID);
			bw.Write(obj.PositionX);
		}
		
		bw.Write('[');
		bw.Write("dollPartsCount");
		bw.Write(partsOfDollList.Count);
		foreach(int number in partsOfDollList)
		{
			bw.Write(number);
		}
		
		bw.Write('[');
		bw.Write("start");
		bw.Write(startPoint.x);
		bw.Write(startPoint.y);
		
		bw.Write('[');
		bw.Write("goal");
		bw.Write(goalPoint.x);
		bw.Write(goalPoint.y);
		
		bw.Write('[');
		bw.Write("attribute");
		bw.Write((int)attribute);
		
		bw.Write('[');
		bw.Write("IAP_PhonePositon");
		bw.Write(iapPhonePosition);
		
		bw.Write('[');
		bw.Write("eventRoomID");
		bw.Write(eventRoomID);
		
		bw.Write("]");
	}
	
	public void Read2(BinaryReader br){
		char tag = ']';
		char readTag;
		while( tag != (readTag = br.ReadChar()) )
		{
			if( readTag == '[' ){
				string key = br.ReadString();
				switch(key)
				{
				case "wallInfo":
					for(int i = 0;i < 4;i++)
						wall[i] = br.ReadInt32();
					break;
				case "objectList":
					int count = br.ReadInt32();
					for(int i = 0;i < count;i ++)
					{
						DataObject obj = new DataObject(); 
						obj.SetObject(br.ReadInt32(),br.ReadSingle());
						objectList.Add(obj);
					}
					break;
				case "dollPartsCount":
					count = br.ReadInt32();
					for(int i = 0;i<count;i++)
					{
						partsOfDollList.Add(br.ReadInt32());
					}
					break;
				case "start":
						startPoint.x = br.ReadInt32();
						startPoint.y = br.ReadInt32();
					break;
				case "goal":
						goalPoint.x = br.ReadInt32();
						goalPoint.y = br.ReadInt32();
					break;
				case "attribute":
					attribute = (ROOM_ATTRIBUTE)br.ReadInt32();
					break;
				case "IAP_PhonePositon":
					iapPhonePosition = br.ReadSingle();
					break;
				case "eventRoomID":
					eventRoomID = br.ReadInt32();
					break;
				}
			}
		}
	}
	
	public void read(BinaryReader br){
	
		Debug.Log("Read Map : ");
		for(int i = 0; i < 4; i++){ 
			wall[i] = br.ReadInt32(); 
		}
		
		int _count = br.ReadInt32() ;
		for(int i = 0 ; i < _count ; i ++)
		{
			DataObject _obj = new DataObject(); _obj.SetObject(br.ReadInt32(),br.ReadSingle());
			objectList.Add(_obj);
		}
		
		_count = br.ReadInt32() ;

		for(int i = 0 ; i < _count ; i ++)
		{
			partsOfDollList.Add(br.ReadInt32());	
		}
		
		startPoint.x = br.ReadInt32();
		startPoint.y = br.ReadInt32();
			
		goalPoint.x = br.ReadInt32();
		goalPoint.y = br.ReadInt32();
		
		attribute = (ROOM_ATTRIBUTE)br.ReadInt32();
		
		eventRoomID = br.ReadInt32();
		Debug.Log("Read : " + eventRoomID);
	}
	
	public void RoomInformation(){
		Debug.Log("wall:"+wall[0]+" "+wall[1]+" "+wall[2]+" "+wall[3]);
		foreach(DataObject obj in objectList)
		{
			Debug.Log("object"+obj.ID+" "+obj.PositionX);
		}
		
		foreach(int number in partsOfDollList)
		{
			Debug.Log("doll:"+number);
		}
		
		Debug.Log ("start:" + startPoint.x+ " "+ startPoint.y);
		Debug.Log ("goal:" + goalPoint.x + " "+ goalPoint.y);
		Debug.Log ("attribute:" + attribute.ToString ());
		Debug.Log ("event room ID : " + eventRoomID);
	}
}
#region Object

public class DataObject
{
	
	private int _id;
	private float _x;
	public DataObject()
	{

	}
	public void SetObject(int id, float positon_x)
	{
		_id = id;
		_x = positon_x;
	}
	public void SetObject(int id)
	{
		SetObject(id, 0.0f);
	}
	public int ID
	{
		get {return _id;}
	}
	public float PositionX
	{
		get {return _x;}
	}
}
#endregion
#region Point

#if UNITY_EDITOR
[CSharpImplicitConvert.CanBeImplictlyConverted]
#endif
[System.Serializable]

public struct POINT
{
	public int x;
	public int y;

	public POINT(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	public  static POINT zero
	{
		get{ return new POINT(0,0);}
	}
	
	public override string ToString ()
	{
		return x.ToString () + " " + y.ToString ();
	}
	
	public static implicit operator POINT(Vector2 v)
	{
		return new POINT((int)v.x,(int)v.y);
	}
	
	///POINT Operator
	public static POINT operator +(POINT point1, POINT point2)
	{
		return new POINT(point1.x + point2.x, point1.y + point2.y);
	}
	
	public static POINT operator -(POINT point1, POINT point2)
	{
		return new POINT(point1.x - point2.x, point1.y - point2.y);
	}
	
	public static bool operator == (POINT point1, POINT point2)
	{
		if(point1.x != point2.x) return false;
		if(point1.y != point2.y) return false;
		
		return true;
	}
	
	public static bool operator != (POINT point1, POINT point2)
	{
		return !(point1 == point2);
	}
}
#endregion

public static class ObjectIDInSaveLoadData
{
	private const int rate = 100;
	private const int unbrokenObj = 1;
	private const int brokenObj = 2;
	
	public static int ConvertTypeToDataID(RoomObject roomOjbect)
	{
		RoomObject.ObjectType type = roomOjbect.GetObjectType();
		int dataID = (int)type * rate;
		switch(type)
		{
		case (RoomObject.ObjectType.Phone):
			
			Phone phone = roomOjbect as Phone;
			dataID += phone.phoneType * 10;
			break;
		case (RoomObject.ObjectType.Closet):
			
			var closet = roomOjbect as Closet;
			dataID += closet.closetType * 10;
			
			break;
		case (RoomObject.ObjectType.Mirror):
			
			var mirror = roomOjbect as Mirror;
			dataID += mirror.mirrorType * 10;
			
			break;
		case (RoomObject.ObjectType.Compass):
			
			var compass = roomOjbect as Compass;
			dataID += compass.compassType * 10;
			
			break;
			
		case (RoomObject.ObjectType.Key):
		
			var key = roomOjbect as Key;
			dataID += key.KeyType;
		
			break;

		case (RoomObject.ObjectType.Ventilator):
			
			var ventilator = roomOjbect as Ventilator;
			dataID += ventilator.ventilatorType * 10;
			
			if(ventilator.IsExistGas)
				dataID++;
			
			break;
			
		
		case (RoomObject.ObjectType.VentilatorSwitch):
			
			var ventilatorSwitch = roomOjbect as VentilatorSwitch;
			dataID += ventilatorSwitch.ventilatorType * 10;
			
			break;

		}
		
		
		return dataID;
	}
	
	public static RoomObject.ObjectType  ConvertDataIDToType(int dataID)
	{
		return (RoomObject.ObjectType)(dataID / rate);	
	}
	public static RoomObject.ObjectType  ConvertDataIDToType(int dataID,out int extraType)
	{
		extraType = dataID % rate;
		return ConvertDataIDToType(dataID);	
	}

}
