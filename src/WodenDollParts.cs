/*
 * Base component for one doll part. It records its room id and grid cell through Init and
 * remembers its starting local position in Start. ResetPostion reattaches the parent under the
 * room's root and restores that position; WodenDollBody extends this class.
 */
using UnityEngine;

public class WodenDollParts : MonoBehaviour
{
	public enum PartsType
	{
		Head = 1,
		Body = 2,
		ArmLeft = 3,
		ArmRight = 4,
		LegLeft = 5,
		LegRight = 6
	}

	public PartsType type;

	protected int positionX;
	protected int positionY;
	protected int roomID;
	protected Transform myTrans;
	protected Vector3 prefabLocalPosition = Vector3.zero;

	public void SetCoordinate(int x, int y)
	{
		positionX = x;
		positionY = y;
	}

	public void Init(int id, int x, int y)
	{
		roomID = id;
		SetCoordinate(x, y);
	}

	public virtual void ResetPostion()
	{
		Room room = RoomManager.GetInstance[roomID];
		myTrans.parent.parent = room.transform.root;
		myTrans.localPosition = prefabLocalPosition;
	}

	private void Awake()
	{
		// Requires a GameObject named ObjectFactory, and runs before Start, passing this part's
		// GameObject to RemoveLightParts.
		ObjectFactory objectFactory = GameObject.Find("ObjectFactory").GetComponent<ObjectFactory>();
		objectFactory.RemoveLightParts(gameObject);
	}

	protected virtual void Start()
	{
		// myTrans and prefabLocalPosition are set only here, so ResetPostion needs Start to have
		// run first.
		myTrans = transform;
		prefabLocalPosition = myTrans.localPosition;
	}

	protected virtual void Update()
	{
	}
}
