using UnityEngine;

public class MapDesignGuideWall : MonoBehaviour {
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
	
	/// <summary>
	/// While guide-wall checking is on, each time the Ann clone enters, the wall's tint alpha rises
	/// by 0.2.
	/// </summary>
	void OnTriggerEnter(Collider c) {
		if (!MapTestHandle.checkGuideWallHit) { return; }
		
		switch (c.name) {			
			case "Ann(Clone)": {
				Color _color = renderer.material.GetColor("_TintColor");
				renderer.material.SetColor("_TintColor", new Color(_color.r, _color.g, _color.b, _color.a + 0.2f));
				break;
			}
			
			case "puppet" : {
				break;
			}
		}
	}
}
