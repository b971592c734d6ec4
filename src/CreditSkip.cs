/*
 * Shows a skip button for the credits after a mouse release and hides it again after five seconds.
 * Start hides the collider and the renderer, and Update shows both again on release. Pressing the
 * button, through OnMouseUp or SkipCredits, turns this component off and asks the root object to
 * run PlaySkipAnimation. GOTOMainMenu pans the main camera right until x reaches 75, then loads
 * the main-menu scene asynchronously.
 */
using UnityEngine;
using System.Collections;


public class CreditSkip : MonoBehaviour {

    private Collider myCollider;
    private Renderer myRenderer;
    private float touchTime = 0.0f;

	// Use this for initialization
	void Start () {
	    myCollider = collider;
        myRenderer = GetComponentInChildren<Renderer>();

        myCollider.enabled = false;
        myRenderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonUp(0))
        {
            myCollider.enabled = true;
            myRenderer.enabled = true;
        }

        if(myCollider.enabled)
        {
            touchTime += Time.deltaTime;
            // touchTime only grows while the button is visible and resets when the button hides,
            // so each showing lasts about five seconds; extra clicks during that time do not
            // restart the count.
            if(touchTime > 5.0f)
            {
                touchTime = 0.0f;
                myCollider.enabled = false;
                myRenderer.enabled = false;
            }
        }
	}

    void OnMouseUp()
    {
        this.enabled = false;
        myCollider.enabled = false;
        myRenderer.enabled = false;
        transform.root.SendMessage("PlaySkipAnimation");
    }

    public void SkipCredits()
    {
        GameContext gameContext = GameContext.GetInstance;

        if (gameContext.UIButtonController.ButtonEnabled == false)
        {
            return;
        }

        gameContext.UIButtonController.SetButtonEnabled(false, false, 1.0f);

        this.enabled = false;
        myCollider.enabled = false;
        myRenderer.enabled = false;
        transform.root.SendMessage("PlaySkipAnimation");

        gameContext.UIButtonController.SetButtonEnabled(true, true, 1.0f);
    }

    IEnumerator GOTOMainMenu()
    {
        while(Camera.mainCamera.transform.position.x < 75)
        {
            Camera.mainCamera.transform.position += new Vector3(10.0f * Time.deltaTime, 0.0f, 0.0f);
            yield return 0;
        }
        AsyncOperation ao = Application.LoadLevelAsync("MainMenu_working");
        while(ao.isDone == false)
        {
            yield return ao.progress;
        }

        yield return 0;
    }
}
