/*
 * On Android and iPhone, shows a speech bubble that follows its parent object on screen. It grows
 * in when enabled, shrinks out through DisableBubble, and displays one child sprite chosen by the
 * type and subtype of a touched RoomObject. On any other platform Awake deactivates the object,
 * and OnEnable, Update and Disable skip their work. On mobile, Awake must run first, since it sets
 * the transform, camera and sprite container the other methods use.
 */
using UnityEngine;
using System.Collections;

public class SpeechBubble : MonoBehaviour {

    private GameObject uiCamera;
    private Transform clickedObject;
    private Transform myTrans;
    /// <summary>
    /// Used only as the distance along the camera's forward axis at which the bubble is placed, not
    /// as a velocity.
    /// </summary>
    private float speed = 80f;

    public void ShowSelectedRoomObject(RoomObject stayTouched, bool onoff)
    {
        GameObject target = null;

        // Every child sprite is hidden first, so at most one is visible after this call.
        for (int i = 0; i < clickedObject.GetChildCount(); i++)
        {
            target = clickedObject.GetChild(i).gameObject;
            if (target.renderer.enabled)
            {
                target.renderer.enabled = false;
            }
        }
        target = null;

        // Each case maps a type to a child by name, and for closets, phones and switches it also
        // uses a subtype from 0 to 2. Any other combination leaves target null.
        switch (stayTouched.GetObjectType())
        {
            case RoomObject.ObjectType.Bomb:
                target = clickedObject.Find("2d_box").gameObject;                
                break;
            case RoomObject.ObjectType.Closet:
                Closet closet = stayTouched.GetComponent<Closet>();
                switch (closet.closetType)
                {
                    case 0:
                        target = clickedObject.Find("2d_closet01").gameObject;
                        break;
                    case 1:
                        target = clickedObject.Find("2d_closet02").gameObject;
                        break;
                    case 2:
                        target = clickedObject.Find("2d_closet03").gameObject;
                        break;
                }
                break;
            case RoomObject.ObjectType.Magnetic:
                target = clickedObject.Find("2d_mag").gameObject;
                break;
            case RoomObject.ObjectType.Phone:
                Phone phone = stayTouched.GetComponent<Phone>();
                switch(phone.phoneType)
                {
                    case 0:
                        target = clickedObject.Find("2d_phone01").gameObject;
                        break;
                    case 1:
                        target = clickedObject.Find("2d_phone02").gameObject;
                        break;
                    case 2:
                        target = clickedObject.Find("2d_phone03").gameObject;
                        break;

                }
                break;
            case RoomObject.ObjectType.VentilatorSwitch:
                VentilatorSwitch switchs = stayTouched.GetComponent<VentilatorSwitch>();
                switch(switchs.ventilatorType)
                {
                    case 0:
                        target = clickedObject.Find("2d_switch01").gameObject;
                        break;
                    case 1:
                        target = clickedObject.Find("2d_switch02").gameObject;
                        break;
                    case 2:
                        target = clickedObject.Find("2d_switch03").gameObject;
                        break;
                }
                break;
            default:
                break;
        }
        // Reading target's renderer throws NullReferenceException unless a case above set it. With
        // onoff false, all sprites end up hidden.
        if (onoff)
        {
            target.renderer.enabled = true;
        }
        else
        {
            target.renderer.enabled = false;
        }
        
    }

    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            myTrans = this.transform;
            uiCamera = GameObject.Find("Main Camera");
            // Sets the size of the speech bubble
            this.transform.localScale = new Vector3(0.3f, 0.3f, 1f);

            clickedObject = myTrans.Find("2D_Object");
        }
        else
        {
            this.gameObject.SetActiveRecursively(false);
        }
    }

    void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Starts from zero scale each time the object is enabled, replacing the scale Awake
            // set. It then grows to the same 0.3 size over half a second.
            this.transform.localScale = Vector3.zero;
            iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.3f, 0.3f, 1f),
                                                        "time", 0.5f));
        }
    }

    public void DisableBubble()
    {
        StartCoroutine(Disable());
    }

    IEnumerator Disable()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.zero,
                                                    "time", 0.5f));
            // Waits out the tween's 0.5 seconds so the shrink finishes before the object is
            // deactivated.
            yield return new WaitForSeconds(0.5f);
            this.gameObject.SetActiveRecursively(false);
        }
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SetSpeechBubblePosition();
        }
    }

    void SetSpeechBubblePosition()
    {
        Transform cameraTransform = uiCamera.camera.transform;
        Vector3 direction = myTrans.parent.transform.position - cameraTransform.position;
        Vector3 cameraForward = cameraTransform.forward;
        // Dividing the camera-to-parent vector by its length along the camera's forward axis gives
        // a point one unit deep on that ray, and scaling by speed puts it 80 units deep. Example:
        // a parent 160 units straight ahead gives dot 160, projection = forward, so newPos =
        // camera position + forward × 80.
        float dot = Vector3.Dot(direction, cameraForward);
        Vector3 projection = direction / dot;
        Vector3 newPos = cameraTransform.position + projection * speed;
        iTween.RotateTo(this.gameObject, Vector3.zero, 0);

        // The projected depth is then replaced by a fixed z of -35, and the bubble is moved 3
        // along x and 12 along y in world units.
        newPos.z = -35f;
        newPos.x += 3;
        newPos.y += 12;
        myTrans.position = newPos;
        // Facing along the camera's forward direction keeps the bubble parallel to the view plane.
        myTrans.forward = cameraForward;
    }
}
