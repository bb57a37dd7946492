using UnityEngine;

public class BloomShader : MonoBehaviour {

    public Material bloomMaterial;
    
	// Use this for initialization
	void Start () {
	
	}
    /// <summary>
    /// Full-screen pass: each rendered frame is drawn through bloomMaterial; it needs to be set
    /// before rendering.
    /// </summary>
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, bloomMaterial);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
