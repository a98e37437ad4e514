using UnityEngine;

public class AnimatedTextureExtendedUV : MonoBehaviour {


	
	public int colCount = 4; //default values
	public int rowCount = 4;
	public int rowNumber = 0; // start animation from this row number
	public int colNumber = 0; //starting column number
	
	public int totalCells = 4;
	public int fps = 10;
	
	bool start=false;
	Vector2 offset;

	void Start () 
	{
		// A random whole-second delay of 0 to 2 keeps copies of this sprite out of step at
		// startup.
		Invoke("startAnimation", Random.Range(0,3));
	}
	
	void Update()
	{
	// The frame comes from Time.time, so instances started at different moments still show the
	// same cell.
	if(start) SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps); 
	}
	
	void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
	{
		// Calculate index
		int index = (int)(Time.time * fps);
		// Repeat when exhausting all cells
		index = index % totalCells;
		
		// Example: a 4x4 sheet gives cells 0.25 wide and 0.25 tall.
		float size = 1.0f / colCount;
		float verticalSize = 1.0f / rowCount;
		Vector2 charSize = new Vector2(size,verticalSize);
		
		// split into horizontal and vertical index
		int uIndex = index % colCount;
		// Example: index 6 with 4 columns gives column 2, row 1.
		int vIndex = index / colCount;
		
		// build offset, v coordinate always from top left.
		float offsetX = (uIndex+colNumber) * charSize.x;
		// UV v runs upward, so row 0 sits at 1 - cellHeight; row 1 of a 4-row sheet is at 0.5.
		float offsetY = (1.0f - charSize.y) - (vIndex + rowNumber) * charSize.y ;
		Vector2 offset = new Vector2 (offsetX,offsetY);
		
		//apply material properties to material
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale  ("_MainTex", charSize);
	}
	
	void startAnimation()
	{
		start=true;
	}
}
