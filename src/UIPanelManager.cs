/*
 * Base MonoBehaviour for a panel root. Awake registers each direct child by name, and the
 * activation methods switch those panels on or off by that name. Update forwards the Escape key to
 * the virtual Escape, which is empty here for subclasses to override. Opening FailedPanel or
 * PauseMenuPanel also resets its scale or position when the screen ratio rounds to the same value
 * as 4:3.
 */
using System.Collections.Generic;

using UnityEngine;

public class UIPanelManager : MonoBehaviour, IQuitAction 
{
	protected Transform myTrans;
    /// <summary>
    /// Keyed by child name; only direct children of this transform are registered.
    /// </summary>
    protected Dictionary<string, Transform> uiPanels = new Dictionary<string, Transform>();

	public virtual void Escape()
	{

	}

	// The Android back key goes to the scene's handler.
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) Escape();
	}

    public void ActivateUiPanel(string panelName, bool setRecursive)
    {
        ActivateUiPanel(panelName, setRecursive, false);
    }

    /// <summary>
    /// With isOnlyAcitve, every registered panel is visited, and those named panelName are turned
    /// on while all others are turned off. Otherwise only the named panel is turned on through
    /// SetActiveUiPanel, and the rest keep their state.
    /// </summary>
    public void ActivateUiPanel(string panelName, bool setRecursive, bool isOnlyAcitve)
    {
        Transform trans = null;

        if (isOnlyAcitve)
        {
            foreach (Transform child in uiPanels.Values)
            {
                if (child.name == panelName)
                {
                    if (setRecursive)
                    {
                        child.gameObject.SetActiveRecursively(true);
                        // In the exclusive branch, only the recursive path picks up these two
                        // panels for the adjustment below.
                        if (panelName.Equals("FailedPanel") || panelName.Equals("PauseMenuPanel"))
                        {
                            trans = child;
                        }
                    }
                    else
                    {
                        child.gameObject.SetActive(true);
                    }
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            SetActiveUiPanel(panelName, true, setRecursive);
            if (panelName.Equals("FailedPanel"))
            {
                // GameObject.Find returns only active objects, so this lookup has to come after
                // the activation above.
                trans = GameObject.Find("FailedPanel").transform;
            }
            else if (panelName.Equals("PauseMenuPanel"))
            {
                trans = GameObject.Find("PauseMenuPanel").transform;
            }             
        }

        // Both ratios are rounded to one decimal through text. For example, 1024x768 gives 1.333,
        // which becomes 1.3, the same as 4/3, so they match; 16:9 gives 1.777, which becomes 1.8,
        // so nothing is adjusted.
        float currentRaitoFloat = (float)Screen.width / (float)Screen.height;
        currentRaitoFloat = float.Parse(currentRaitoFloat.ToString(".#"));
        float cameradefaultRatioFloat = (float)4 / (float)3;
        cameradefaultRatioFloat = float.Parse(cameradefaultRatioFloat.ToString(".#"));

        if (trans != null && currentRaitoFloat == cameradefaultRatioFloat)
        { 	
            if (trans.name.StartsWith("Failed"))
            {
                trans.localScale = Vector3.one;
            }
            else if (trans.name.StartsWith("Pause"))
            {
                trans.transform.localPosition = new Vector3( -20f, 0f, 0f);
            }  
        }
    }

    /// <summary>
    /// Deactivation always goes through the recursive path.
    /// </summary>
    public void DeactivateUiPanel(string panelName)
    {
        SetActiveUiPanel(panelName, false, true);
    }

    public void SetActiveUiPanel(string panelName, bool state)
    {
        SetActiveUiPanel(panelName, state, false);
    }

    public void SetActiveUiPanel(string panelName, bool state, bool setRecursive)
    {
        Transform panel = null;

        // An unknown name only logs an error; nothing is thrown.
        if (uiPanels.TryGetValue(panelName, out panel) == true)
        {
            if (setRecursive == true)   
                panel.gameObject.SetActiveRecursively(state);
            else
                panel.gameObject.SetActive(state);
        }
        else
        {
            Debug.LogError(panelName + "is not exist Panel");
        }
    }

    protected virtual void Awake()
    {
        myTrans = transform;

        // Dictionary.Add throws on a duplicate key, so direct children must have distinct names.
        for (int i = 0; i < myTrans.childCount; i++)
        {
            Transform trans = myTrans.GetChild(i);
            uiPanels.Add(trans.name, trans);
        }
    }
}
