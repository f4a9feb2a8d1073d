using UnityEngine;

[System.Serializable]
public class AnimatedTextureExtendedUV : MonoBehaviour {
	
	/// textures properties
	public int colCount= 4; //Here you can place the number of columns of your sprite
	public int rowCount= 4; //Here you can place the number of rows of your sprite
	public int rowNumber; //Here you change the row of animationpicture in the middle
	public int colNumber; //Here you change the column of animationpicture in the middle
	public int totalCells= 16; //Set the total number of cells to stop at end
	public int fps= 60; //Set the speed of the animation, now it's 60 frames per second
	
	/// script properties
	public Vector2 offset;

    public void Update () {
        SetSpriteAnimation(colCount,rowCount,rowNumber,colNumber,totalCells,fps);
    }

    /// runs through the animation
    public void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps){
        // Calculate index
        int index = (int)(Time.time * fps);
        // Repeat when exhausting all cells
        index %= totalCells;
 
        // Size of every cell
        Vector2 uiscale = new Vector2(1.0f / colCount, 1.0f / rowCount);
 
        // split into horizontal and vertical index
        int uIndex = index % colCount;
        // rowNumber and colNumber shift the whole cycle within a larger sheet. For example,
        // colNumber 1 with index 0 starts on the second column.
        int vIndex = index / colCount;
 
        // build offset
        // v coordinate is the bottom of the image in opengl so we need to invert.
        offset = new Vector2((uIndex+colNumber) * uiscale.x,1 - uiscale.y - (vIndex+rowNumber) * uiscale.y);

		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale  ("_MainTex", uiscale);
    }
	public void Main () {}
}
