using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimatedTextureUV : MonoBehaviour {
	/// textures tileCount properties
	public int uvAnimationTileX = 4; //Here you can place the number of pictures in a row of your sprite
	public int uvAnimationTileY = 4; //Here you can place the number of pictures in a column of your sprite
	
	/// Here you can adjust the speed of the animation
	public float framesPerSecond= 60f;
	
	/// script properties
	public int animationIndex = 16; //area frame 16 tiles to play it in game
	public bool isSlowMo;
	
	public Vector3 originalPosition;
	private bool isFiring;

    /// <summary>
    /// Each frame shows the current cell and then advances. Once the index reaches 16 the object
    /// deactivates unless FireOnce is playing, so setting animationIndex below 16 restarts playback.
    /// </summary>
    public void Update(){
        if(animationIndex < 16){
            Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
        
	        int uIndex = animationIndex % uvAnimationTileX;
	        int vIndex = animationIndex / uvAnimationTileX;
		
	        // Rows are counted from the top while texture v starts at the bottom. On a 4x4 sheet,
	        // index 5 gives u=1, v=1 and an offset of (0.25, 0.5).
	        Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);

		    renderer.material.SetTextureOffset ("_MainTex", offset);
		    renderer.material.SetTextureScale  ("_MainTex", size);
		
		    animationIndex ++;
		
		    // Outside slow motion, every step after the first adds 3 in total, so the frames run
		    // 0, 1, 4, 7, 10, 13 and then stop.
		    if (isSlowMo == false) {
		        if (animationIndex > 1) {
		            animationIndex += 2;
		        }
		    }
        } else if (!isFiring) {
            gameObject.active = false;
        }
    }
	
	/// fire animation area
	public IEnumerator FireOnce () {
        isFiring = true;
        int index = 0;
		// This waits about one 60 fps frame per cell, so the 16 cells take roughly a quarter
		// second.
		const float frameDelay = 0.016f;
        for (int i = 0; i < 16; i++) {
		    /// texture atlases 4 by 4
            index = i;
            // The modulo keeps the index inside the sheet when it has fewer than 16 cells.
            index  %= uvAnimationTileX * uvAnimationTileY;
            Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
            int uIndex = index % uvAnimationTileX;
            int vIndex = index / uvAnimationTileX;
            Vector2 offset = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
            renderer.material.SetTextureOffset ("_MainTex", offset);
            renderer.material.SetTextureScale  ("_MainTex", size);
    		yield return new WaitForSeconds(frameDelay);
        }
		// The offset is reset before hiding so the next play does not start on the last cell.
		renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		isFiring = false;
		gameObject.active = false;
	}
	
	public void Main () {
		originalPosition = transform.position;
		// The move and restore both happen before the coroutine's first wait, so the object is
		// back in place within the same frame.
		transform.position = transform.position + new Vector3(1500f, 0f, 0f);
		StartCoroutine(FireOnce());
		transform.position = originalPosition;
	}
}
