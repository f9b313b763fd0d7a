/*
 * Sets the renderer's shared material to the one assigned for Red, Blue, Green or Purple, and any
 * other colour leaves the material unchanged. The renderer is cached in Awake, so ChangeBodyColor
 * must run after it.
 */
using UnityEngine;

public class Enemy_MeshColorer : MonoBehaviour {

    public Material RedMat;
    public Material BlueMat;
    public Material GreenMat;
    public Material PurpleMat;

    private Renderer thisRenderer;

    void Awake()
    {
        thisRenderer = renderer;
    }

    public void ChangeBodyColor(CColor _newColor)
    {
        if (_newColor == CColor.Red)
        {
            thisRenderer.sharedMaterial = RedMat;
        }
        else if (_newColor == CColor.Blue)
        {
            thisRenderer.sharedMaterial = BlueMat;
        }
        else if (_newColor == CColor.Green)
        {
            thisRenderer.sharedMaterial = GreenMat;
        }
        else if (_newColor == CColor.Purple)
        {
            thisRenderer.sharedMaterial = PurpleMat;
        }
    }
}
