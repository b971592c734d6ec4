/*
 * Attaches a costume to a character node at zero local offset, moves all its children under that
 * node, then destroys the emptied costume object.
 */
using UnityEngine;

public class CostumeBody : MonoBehaviour {
	
	public Renderer[] RenderBody;
	public Renderer[] RenderEye;
	public Renderer RendFace;

	public GameObject BreathFX;

	void Awake(){
	}
	public void CombineToCharacter(Transform combineNode){
		transform.parent = combineNode;
		transform.localPosition = Vector3.zero;
		// Index 0 is reused because each reparent removes that child from this transform, so the
		// loop ends once all children have moved and survive Destroy.
		while(transform.GetChildCount() != 0){
			transform.GetChild(0).parent = combineNode;
		}
		Destroy(gameObject);
	}
	void CombineToCharacter(GameObject combineNode){
		CombineToCharacter(combineNode.transform);
	}
}
