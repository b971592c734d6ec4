/*
 * Lets the user drag an object with the mouse along its own right axis, stopping the drag when it
 * touches a trigger tagged Wall. On press it records the object's position and the cursor's point
 * on a plane facing the camera; each drag frame projects the cursor's offset onto transform.right
 * and places the object that far from the recorded start.
 */
using UnityEngine;

public class MouseMoveObject : MonoBehaviour {
		
	private bool isMove;
	private Vector3 lastPosition;
	private Vector3 lastPositionPicking = new Vector3();
	void OnTriggerEnter(Collider other) {
		// Once stopped, the object stays at its last placed position until the next press.
		if (other.tag == "Wall") {
			isMove = false;
		}
	}
	void OnMouseDown(){
		lastPosition = this.transform.position;
		GetPositionOnPlaneTranslate (out lastPositionPicking);
		isMove = true;
	}	
	void OnMouseDrag(){
		if(isMove){
			Vector3 v3PosPickingTranslate = new Vector3();
			GetPositionOnPlaneTranslate (out v3PosPickingTranslate);

			Vector3 vectorPostoPos = v3PosPickingTranslate - lastPositionPicking;
			Vector3 vectorProject;

			Vector3 transformRight = gameObject.transform.right;
			vectorProject = Vector3.Project (vectorPostoPos, transformRight);
			float projectLen = vectorProject.magnitude;

			// The projection's magnitude loses direction, so the dot product's sign restores it.
			float dot = Vector3.Dot(transformRight, vectorProject);
			float directionWeight = 1f;

			if (dot < 0f) {
				directionWeight = -1f;
			}
			this.transform.position = lastPosition + projectLen * transformRight * directionWeight;
		}
	}


	private void GetPositionOnPlane(Plane planeTranslate, Ray rayPicking, 
	                                out Vector3 v3PosPickingTranslate)
	{
		float fDistance = 0;
		
		//! 레이캐스트로 충돌 포인트 구하기 
		planeTranslate.Raycast(rayPicking, out fDistance);
		v3PosPickingTranslate = rayPicking.GetPoint(fDistance);
	}	
	
	/// <summary>
	/// 마우스 마이픽의 월드 좌표 구하기 
	/// </summary>
	/// <param name="v3PosPickingTranslate">
	/// A <see cref="Vector3"/>
	/// </param>
	private void GetPositionOnPlaneTranslate(out Vector3 v3PosPickingTranslate)
	{
		Camera cam = Camera.main;
		// 광선 투영해서..
		Ray rayPicking = cam.ScreenPointToRay (Input.mousePosition);
		
		// 이동할 오브젝트의 위치
		Vector3 v3Pos = this.transform.position;
		// A plane through the object facing back along the ray keeps the picked point at the
		// object's depth.
		Vector3 PlaneNomalTranslate = rayPicking.direction * -1.0f;;

		// 평면을 만들어 이동 시키기 
		this.GetPositionOnPlane(new Plane(PlaneNomalTranslate, v3Pos), rayPicking, out v3PosPickingTranslate);
	}
}
