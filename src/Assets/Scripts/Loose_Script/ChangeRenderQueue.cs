using UnityEngine;

public class ChangeRenderQueue : MonoBehaviour
{
    public int iRenderQueue = 3000;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (this.renderer != null && this.renderer.sharedMaterial != null)
        {
            this.renderer.sharedMaterial.renderQueue = iRenderQueue;
        }
        // Runs for one frame only. A sharedMaterial change reaches every renderer that uses the
        // material.
        this.enabled = false;
    }
}
