/*
 * Shows a renderer, hidden at Awake, as a click highlight or a glow highlight by setting the
 * material's _Click float to 1 or 0.
 */
using UnityEngine;

public class HighlightPlane : MonoBehaviour
{
    private Renderer highlightRender;
    private bool isGlowStatus = false;

    void Awake()
    {
        highlightRender = renderer;
        highlightRender.enabled = false;
    }

    public void SetClickHighlight(bool flag)
    {
        highlightRender.enabled = flag;
        if (flag)
        {
            highlightRender.material.SetFloat("_Click", 1);
        }
    }

    public void SetGlowHighlight(bool flag)
    {
        // A glow call with the same state as before is ignored; click calls are not tracked here.
        if (isGlowStatus == flag)
        {
            return;
        }

        highlightRender.enabled = (isGlowStatus = flag);
        if (flag)
        {
            highlightRender.material.SetFloat("_Click", 0);
        }
    }
}
