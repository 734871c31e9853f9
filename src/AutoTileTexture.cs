/*
 * Sets a renderer's main texture scale to the object's world scale times scaleX and scaleY, so a
 * larger object repeats the texture instead of stretching it, but only when RecalculateTextScale
 * is called.
 */
using UnityEngine;

public class AutoTileTexture : MonoBehaviour
{
	public float scaleX;
	public float scaleY;
	
    void Start()
    {
        
    }

    void Update()
    {

        
    }

    void OnDrawGizmos()
    {

        
    }
    public void RecalculateTextScale()
    {
	    
	    Renderer r = this.gameObject.GetComponent<Renderer>();
	    
	    float x = this.transform.lossyScale.x;
	    float y = this.transform.lossyScale.y;
	    
	    
	    Vector2 tempTextureScale = new Vector2(x *scaleX, y*scaleY);
	    
	    // Example: a lossyScale of 4 by 2 with scaleX and scaleY at 0.5 gives a tiling of 2 by 1.
	    r.material.SetTextureScale("_MainTex", tempTextureScale);
	    r.material.SetTextureOffset("_MainTex", Vector2.zero);
    }
}
