/*
 * Scales a SpriteRenderer so its sprite covers the main orthographic camera's view. The resize
 * repeats only when the screen size changes, and the cached size starts at 0, so the first Update
 * always resizes. It fits the height first and then uses the width ratio if the sides are left
 * uncovered, so the sprite fills the view and may spill over on one axis.
 */
using UnityEngine;

public class TG_BackgroundResizer : MonoBehaviour
{
    private float screenWidth;
    private float screenHeight;
    void Start()
    {
        
    }
    
    private void Resize()
    {
        if (screenWidth != Screen.width || screenHeight != Screen.height)
        {
	        
	        
	        var renderer = GetComponent<SpriteRenderer>();
 
	        var width = renderer.sprite.bounds.size.x;
	        var height = renderer.sprite.bounds.size.y;
	 
	        //World height is always camera's size * 2 because the anchor of the camera is in the center of the viewing zone
	        float worldScreenHeight = (float) (UnityEngine.Camera.main.orthographicSize * 2.0);
	        //World width is simply the screen ratio times the world height
	        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
	        
	        float widthRatio = worldScreenWidth / width;
	        float heightRatio = worldScreenHeight / height;
	 
	        //then we scale the sprite according to the height ratio
	        var scale = new Vector3(heightRatio, heightRatio, 1);
	      
	        //then check if the width is ok, else we change the scale base on the width ratio.
	        var scaledWidth = width * heightRatio;
	        // Example: a view 10 high at 16:9 is about 17.8 wide, and a 5 by 5 sprite gets a
	        // heightRatio of 2. Its width of 10 is less than 17.8, so both axes use a scale of
	        // about 3.56.
	        if (scaledWidth < worldScreenWidth)
	        {
		        scale.x = widthRatio;
		        scale.y = widthRatio;
	        }
	 
	        transform.localScale = scale;

	        screenWidth = Screen.width;
	        screenHeight = Screen.height;
        }
    }

    // Update is called once per frame
    void Update()
    {
	    Resize();
    }
}
