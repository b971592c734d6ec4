/*
 * Sizes and places a second orthographic camera using four background walls and the shared zoom
 * state. Awake caches the walls; each Update refits the size while tracking is on, then moves the
 * camera. fixedSize is the base size for following, and normalZoomSize, taken when tracking ends,
 * is where the half and no-zoom animations return.
 */
using UnityEngine;
using System.Collections;

public class DepthCamera : MonoBehaviour {

	Transform myTrans;
	Camera myCamera;
	float normalZoomSize;
	float fullZoomSize = 25f;
	float fixedSize = 40f;
	
	Transform BGWall_D;
	Transform BGWall_L;
	Transform BGWall_R;
	Transform BGWall_U;

	bool cameraWork = false;
	
	void Awake() {
		Initialization();
	}
	
	void Start() {
		// The LOD cap is left alone only when zoomed with a cap above 0; every other case starts
		// at 1, the level the half-zoom animation also sets.
		if((GameContext.GetInstance.Zoom == ZoomState.NoZoom) ||
			QualitySettings.maximumLODLevel == 0) {
			QualitySettings.maximumLODLevel = 1;
		}
	}
	
	void Update() {

		if(cameraWork) {
			CameraSizeChanges();
		}
		FollowDepthCameraToMainCamera();
	}

	void Initialization() {
		myTrans = transform;
		myCamera = camera;
		
		BGWall_D = GameObject.Find ("BackGround/BGWalls1/BGWall_D").transform;
		BGWall_R = GameObject.Find ("BackGround/BGWalls1/BGWall_R").transform;
		BGWall_L = GameObject.Find ("BackGround/BGWalls1/BGWall_L").transform;
		BGWall_U = GameObject.Find ("BackGround/BGWalls1/BGWall_U").transform;
	}
	
	void CameraSizeChanges() {
		// The larger ratio wins so both spans fit: walls 50 apart vertically give 20, walls 60
		// apart horizontally give 15, so the size becomes 20.
		float ySize = Mathf.Abs(BGWall_D.position.y - BGWall_U.position.y) / 2.5f;
		float xSize = Mathf.Abs(BGWall_L.position.x - BGWall_R.position.x) / 4f;
		
		if(ySize > xSize) {
			myCamera.orthographicSize = ySize;
		}
		else {
			myCamera.orthographicSize = xSize;
		}
		
		fixedSize = myCamera.orthographicSize;
	}
	
	void FollowDepthCameraToMainCamera() {
		GameContext gcInst = GameContext.GetInstance;
		if(gcInst.Zoom != ZoomState.NoZoom) {
			Vector3 tempPos = Camera.main.transform.position;
			tempPos.z = myTrans.position.z;
			myTrans.position = tempPos;
			
			// While zoomed, the camera tracks the main camera in x and y but keeps its own depth,
			// with a size 20% above the base.
			myCamera.orthographicSize = fixedSize * 1.2f;
		}
		else {
			if(myCamera.orthographicSize != fixedSize) {
				myCamera.orthographicSize = fixedSize;
			}
			myTrans.position = new Vector3(0, 0, myTrans.position.z);
		}
	}
	
	//#### P U B L I C ####
	public void DepthCameraSizeChangeByZoom(ZoomState state) {
		StartCoroutine(CameraSizeChange(state));
	}
	
	public void StartDepthCamera() {
		StartCoroutine(CameraEnable(true));
	}
	
	public void EndDepthCamera() {
		StartCoroutine(CameraEnable(false));
	}
	
	IEnumerator CameraEnable(bool onoff) {
		if(onoff == true) {
			cameraWork = true;
			yield return 0;
		}
		else {
			// Switching off waits one second, then freezes tracking; the size at that moment
			// becomes the target for later half and no-zoom animations.
			yield return new WaitForSeconds(1f);
			cameraWork = false;
			normalZoomSize = myCamera.orthographicSize;
		}
	}
	
	IEnumerator CameraSizeChange(ZoomState state) {
		switch(state) {
		case ZoomState.FullZoom:
			// Shrinks in ten equal steps, one per frame; from 40 each step is 1.5. The final
			// assignment snaps to exactly 25, and the loop is skipped if the size is already 25 or
			// less.
			float fullVal = Mathf.Abs(myCamera.orthographicSize - fullZoomSize) / 10f;
			float fullCur = myCamera.orthographicSize;
			while(fullCur > fullZoomSize) {
				fullCur -= fullVal;
				myCamera.orthographicSize = fullCur;
				yield return new WaitForEndOfFrame();
			}
			QualitySettings.maximumLODLevel = 0;
			myCamera.orthographicSize = fullZoomSize;
			break;
		case ZoomState.NoZoom:
			// NoZoom Code == HalfZoom Code
		case ZoomState.HalfZoom:
			float val = Mathf.Abs(myCamera.orthographicSize - normalZoomSize) / 10f;
			// If the size is already at or above the target, no frames pass and the size just
			// snaps to it.
			while(myCamera.orthographicSize < normalZoomSize) {
				myCamera.orthographicSize += val;
				yield return new WaitForEndOfFrame();
			}
			QualitySettings.maximumLODLevel = 1;
			myCamera.orthographicSize = normalZoomSize;
			break;
		}
		
		yield return 0;
	}
}
