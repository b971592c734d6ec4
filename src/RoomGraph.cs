/*
 * Models rooms as nodes keyed by room id, each with one link per RoomLink direction, and answers
 * whether two rooms are connected. Calls must follow this order: SetRoomList, then a derived
 * BuildGraph to fill the links, then IsConnectionRooms, which runs a depth-first search that marks
 * nodes through visitFlag.
 */
using System.Collections.ObjectModel;

public abstract class RoomGraph
{
    public class NodeRoom
    {
        public readonly int roomID;
        public bool visitFlag = false;
        public NodeRoom[] linkRoom = new NodeRoom[(int)RoomLink.LINK_MAX];

        public NodeRoom(int id)
        {
            roomID = id;
        }

        ///<summary>
        ///リンク情報をクリアする
        ///ルームのリンクを再構成する場合はこの関数を呼んでからBuildが必要
        ///</summary>
        public void ClearLink()
        {
            for (int i = 0; i < linkRoom.Length; i++)
            {
                linkRoom[i] = null;
            }
        }
    }

    /// <summary>
    /// Keying by roomID makes roomList[id] a lookup by room id, and adding a second node with the
    /// same id throws.
    /// </summary>
    public class SimpeNodeRoom : KeyedCollection<int, NodeRoom>
    {
        protected override int GetKeyForItem(NodeRoom room)
        {
            return room.roomID;
        }
    }

    ///<summary>
    ///派生クラスで各ルームのリンク情報を生成する
    ///</summary>
    public abstract void BuildGraph();

    protected SimpeNodeRoom roomList = new SimpeNodeRoom();

    protected RoomGraph() {}

    /// <summary>
    /// Rebuilding discards every node and its links, so BuildGraph has to run again afterwards.
    /// </summary>
    public void SetRoomList()
    {
        roomList.Clear();

        RoomManager roomManager = RoomManager.GetInstance;
        foreach (Room room in roomManager._pool.Values )
        {
            roomList.Add(new NodeRoom(room.id));
        }
    }

    public bool IsConnectionRooms(int roomA, int roomB)
    {
        //フラグをクリア
        foreach (NodeRoom nr in roomList)nr.visitFlag = false;

        NodeRoom start = roomList[roomA];

        if (VisitNode(start, roomB)) return true;

        return false;
    }

    //再帰関数
    protected bool VisitNode(NodeRoom nodeRoom, int destinationNode)
    {
        if (nodeRoom == null) return false;

        // Marking a node before recursing stops cycles between linked rooms from looping; when
        // both ids are equal the start node matches at once.
        if(!(nodeRoom.visitFlag))
        {
            if (nodeRoom.roomID == destinationNode) return true;

            nodeRoom.visitFlag = true;

            for (int i = 0; i < (int)RoomLink.LINK_MAX; i++)
            {
                if (VisitNode(nodeRoom.linkRoom[i], destinationNode))return true;
            } // for(i)
        }// if(visitFlag)
        return false;        
    }

}
