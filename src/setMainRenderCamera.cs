/*
 * Sets up a projected shadow pass. A depth camera renders into a render texture, and the light's
 * view-projection matrix and shadow settings are published as global shader values. Every frame is
 * then blitted through a shadow post-process material. Awake may swap that material's shader based
 * on the GPU name. Start builds the depth target only when the global shader LOD limit is 300, and
 * LateUpdate refreshes the matrix and tunables each frame.
 */
using UnityEngine;

public class setMainRenderCamera : MonoBehaviour
{
	public int depthMapSize = 512;
	public int shadowMapSizeDivider = 1;
	
	public float shadowBlurOffset = 1.5f;
	public float ambientMultiply = 2f;
	public Material shadowPostProcessMaterial;
	public Shader shaderNoBlurAA;
	
	public Camera  depthCam;
	public Shader  depthRenderReplacementShader;
	public RenderTexture depthMap;
	public float shadowIntensity;
	
	private Matrix4x4 lightVPMatrix; 
	private Matrix4x4 texMatrix;

	void Awake(){
		if (SystemInfo.graphicsDeviceName.StartsWith("PowerVR SGX")) {
			shadowPostProcessMaterial.shader = shaderNoBlurAA;
		}
	}

	void Start(){
		Shader.SetGlobalFloat("_AmbientMultiply", ambientMultiply);
		
		if(Shader.globalMaximumLOD == 300){
			// The size follows the screen: a 1024x768 screen with divider 2 gives 512x384, with a
			// 16-bit depth buffer.
			depthMap = new RenderTexture(Screen.width/shadowMapSizeDivider, Screen.height/shadowMapSizeDivider, 16);
			depthCam.targetTexture = depthMap;
			depthCam.SetReplacementShader(depthRenderReplacementShader, string.Empty);
			Shader.SetGlobalTexture("_depthMap", depthMap);
			Shader.SetGlobalVector("_blurOffsets",  new Vector4(shadowBlurOffset, shadowBlurOffset, 0, 0));
			Shader.SetGlobalFloat("_shadowIntensity", shadowIntensity);
			
			// A bias matrix that maps clip space -1..1 to texture space 0..1, so x = -1 becomes 0
			// and x = 1 becomes 1. Multiplying by the projection and then the view matrix means
			// the bias is applied last to a world point.
			texMatrix = Matrix4x4.identity;
			texMatrix[0,0] = 0.5f;
			texMatrix[1,1] = 0.5f;
			texMatrix[2,2] = 0.5f;
			texMatrix[0,3] = 0.5f;
			texMatrix[1,3] = 0.5f;
			texMatrix[2,3] = 0.5f;
			lightVPMatrix = texMatrix;
			lightVPMatrix *= depthCam.projectionMatrix;
			lightVPMatrix *= depthCam.worldToCameraMatrix;
			Shader.SetGlobalMatrix("_LightVPMatrix", lightVPMatrix);
		}else{
			depthCam.enabled = false;
			setMainRenderCamera mainRenderSetup = camera.GetComponent<setMainRenderCamera>();
			mainRenderSetup.enabled = false;
		}
		
		Shader.SetGlobalVector("_lightInfo", new Vector4(0, 0, 0, 16f));
		Shader.SetGlobalColor("_lColor", new Color32(0xff, 0xc0, 0x33, 0xff));
	}
	
	void LateUpdate(){
		Shader.SetGlobalFloat("_AmbientMultiply", ambientMultiply);

		lightVPMatrix = texMatrix;
		lightVPMatrix *= depthCam.projectionMatrix;
		lightVPMatrix *= depthCam.worldToCameraMatrix;
		Shader.SetGlobalMatrix("_LightVPMatrix", lightVPMatrix);
		Shader.SetGlobalVector("_blurOffsets",  new Vector4(shadowBlurOffset, shadowBlurOffset, 0, 0));
		Shader.SetGlobalFloat("_shadowIntensity", shadowIntensity);
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		Graphics.Blit (source, destination, shadowPostProcessMaterial);
	}
}
