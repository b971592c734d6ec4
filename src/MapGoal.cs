/*
 * Shows the chosen background on a plane that is sized and UV-cropped to a sub-rectangle of a 6 by
 * 4 grid. Awake records the full-grid scale and the scale of one cell. SetTextureScale and
 * SetTextureOffset then pick the cells, and ResetMaterial restores the full view.
 */
using UnityEngine;

public class MapGoal : MonoBehaviour {
	private Vector3 defaultScale = Vector3.zero;
	
	private Material myMaterial;
	
	private float rate_x;
	private float rate_y;

    public bool Active 
	{
        set 
		{
			gameObject.SetActive(value);
		}
    }
	
	public void SetImage(Texture texture)
	{
		MyMaterial.mainTexture = texture;
	}
	
	public void SetTextureScale(int width, int height)
	{
		float scaleX = 0;
		float scaleZ = 0;
		
		// Per-cell scaling: a default x of 12 gives rate_x 2, so width 3 yields 6 and a UV scale
		// of 3/6 = 0.5; a full width of 6 keeps the default scale.
		if (width < 6) scaleX = rate_x * width;
		else scaleX = defaultScale.x;
		
		if (height < 4) scaleZ = rate_y * height;
		else scaleZ = defaultScale.z;
		
		transform.localScale = new Vector3(scaleX, 1, scaleZ);
		MyMaterial.SetTextureScale("_MainTex", new Vector2(width / 6f, height / 4f));;
	}
	
	public void SetTextureOffset(int x, int y)
	{
		MyMaterial.SetTextureOffset("_MainTex", new Vector2((1/6.0f)*x, (1/4.0f)*y));
	}
	
	public void ResetMaterial()
	{
		transform.localScale = defaultScale;
		MyMaterial.SetTextureScale("_MainTex", new Vector2(1, 1));
		MyMaterial.SetTextureOffset("_MainTex", new Vector2(0, 0));
	}
	
	void Awake()
	{
		defaultScale = transform.localScale;
		rate_x = transform.localScale.x * 1 / 6f;
		rate_y = transform.localScale.z * 1 / 4f;
	}
	
	Material MyMaterial
	{
		get {
			if(myMaterial == null)
				myMaterial = GetComponent<MeshRenderer>().material;
			return myMaterial;
		}
	}
}
