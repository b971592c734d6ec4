/*
 * At shader LOD 300 the camera renders into its target texture, shrunk to 1024x1024 on large
 * screens. Otherwise the camera is disabled and image takes the texture of the themeBackground
 * child.
 */
using UnityEngine;

public class RenderCamera : MonoBehaviour 
{
	public	Texture	image;
	// Use this for initialization
	
	void Awake()
	{
		Camera renderCamera = GetComponent<Camera>();		
		if(Shader.globalMaximumLOD == 300)
		{
			if(Screen.width >= 1280 || Screen.height > 800)
			{
				renderCamera.targetTexture.width = 1024;
				renderCamera.targetTexture.height = 1024;
				Debug.Log("Screen Size width:" + Screen.width + " height: " + Screen.height);
			}
			image = renderCamera.targetTexture;
		}
		else
		{			
			renderCamera.enabled = false;
			image = transform.Find("themeBackground").renderer.material.mainTexture;
		}
	}
}
