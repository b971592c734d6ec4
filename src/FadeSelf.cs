/*
 * Fades the _Color alpha of this object's material out or in by 0.1 per frame. It turns the
 * renderer off once the fade out ends and back on before a fade in starts.
 */
using UnityEngine;
using System.Collections;

public class FadeSelf : MonoBehaviour 
{
	private Material 	myMaterial;
	private Renderer	myRenderer;

	/// <summary>
	/// Caches the renderer and its material once, so every fade step reads and writes the same
	/// material.
	/// </summary>
	private void Awake()
	{
		myRenderer = renderer;
		myMaterial = renderer.material;
	}
	
	public void Fade(bool onoff)
	{
		StartCoroutine(FadeStep(onoff));
	}
	IEnumerator FadeStep(bool onoff)
	{
		// True means fade out; starting fully opaque, the alpha reaches zero after about ten
		// frames.
		if(onoff) //fade out
		{
			while(myMaterial.GetColor("_Color").a > 0)
			{
				Color temp = myMaterial.GetColor("_Color"); 
				temp.a -= 0.1f; 
				myMaterial.SetColor("_Color", temp);
				
				yield return 0;
			}
			
			yield return 0;
			
			//if fade out complete, set to do not render
			{ 
				// Steps of 0.1 can stop just below zero, so the alpha is pinned to exactly 0
				// before the renderer is disabled.
				var endColor = myMaterial.GetColor("_Color");
				endColor.a = 0f;
				myMaterial.SetColor("_Color", endColor); 
				myRenderer.enabled = false;
			}
		}
		else //fade in
		{
			// The renderer is enabled first so the object is drawn while its alpha climbs.
			myRenderer.enabled = true;

			while(myMaterial.GetColor("_Color").a < 1)
			{
				Color temp = myMaterial.GetColor("_Color"); 
				temp.a += 0.1f; 
				myMaterial.SetColor("_Color", temp);
				
				yield return 0;
			}

			yield return 0;

			//if fade in complete, set to alpha 1
			{ 
				var endColor = myMaterial.GetColor("_Color"); 
				endColor.a = 1f; 
				myMaterial.SetColor("_Color", endColor); 
			}
		}


		yield return 0;
	}
}
