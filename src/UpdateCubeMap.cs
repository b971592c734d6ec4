using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the cubemap refreshes in the editor without entering play mode.
/// </summary>
[ExecuteInEditMode()]
public class UpdateCubeMap : MonoBehaviour {
	
	public Cubemap cubemap;
	
	public Camera cam;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		cam.RenderToCubemap(cubemap, 63); // update all 6 faces, mask "63" = "00111111" in binary
	}
}
