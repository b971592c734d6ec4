/*
 * Times a bomb placed in the focused room. After four seconds it explodes that room, spawns an
 * effect below itself and destroys itself. A static list holds every live bomb from Awake until
 * OnDestroy, so HideOnOff can toggle all of them at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 인앱 폭탄
/// </summary>
public class InappBomb : MonoBehaviour
{
    private FXFactory _fxFactory;

    //Bomb를 씬에서 지우거나나 비활성 시키는 함수
    private static List<InappBomb> bombList = new List<InappBomb>();
    /// <summary>
    /// The value goes straight to SetActive, so true shows the first two children and false hides
    /// them.
    /// </summary>
    public static void HideOnOff(bool value)
    {
        foreach(InappBomb bomb in bombList)
        {
            bomb.Hide(value);
        }
    }
    public void Hide(bool value)
    {
        transform.GetChild(0).gameObject.SetActive(value);
        transform.GetChild(1).gameObject.SetActive(value);
    }
    void Awake()
    {
        bombList.Add(this);
    }

    void Start()
    {
        RoomManager roomManager = RoomManager.GetInstance;
        explodeRoom = roomManager.GetFocusRoom();
        // Parenting the bomb to the room makes it move with that room.
        this.transform.parent = explodeRoom.transform;
    }


    /// <summary>
    /// 폭발 처리
    /// </summary>
    private Room explodeRoom;
    private float explosionTime = 4f;
    private Explosion explsion = new Explosion();
    void Update()
    {
        explosionTime -= Time.deltaTime;
        if (explosionTime <= 0) {
            explsion.Explode(explodeRoom);
            Vector3 fxPos = transform.position;
            // The effect spawns 6 units below the bomb.
            fxPos.y -= 6f;
            Instantiate(fxFactory.RoomEffects[5], fxPos, Quaternion.identity);
            Destroy(gameObject);
        }
    }

    private FXFactory fxFactory {
        get {
            // The factory is looked up by name on first use. If no FXFactory object exists it
            // stays null and is searched for again on the next access.
            if (_fxFactory == null) {
                GameObject fxFactoryInObject = GameObject.Find("FXFactory");
                if (fxFactoryInObject != null) {
                    _fxFactory = fxFactoryInObject.GetComponent<FXFactory>();
                }
            }
            return _fxFactory;
        }
    }

    void OnDestroy()
    {
        bombList.Remove(this);
    }
}
