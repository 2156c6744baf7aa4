using UnityEngine;

[System.Serializable]
public class animateSprite : MonoBehaviour
{
	public int colCount = 4;
	public int rowCount = 4;
	public int rowNumber = 0;
	public int colNumber = 0;
	public int totalCells = 4;
	public int fps = 10;
	public Vector2 offset;
	public int currIndex;
	public float lastUpdateTime;
	public bool sharedAnimation = true;
	public bool oneLoop = false;
	public bool pingpong = false;
	public bool pause = false;
	public int sign = 1;
	
	public virtual void  init()
	{ 
		lastUpdateTime = Time.time;
	}
	
	/// <summary>
	/// The method parameters shadow the fields of the same names, and the fields are passed in
	/// unchanged.
	/// </summary>
	public virtual void  Update()
	{
		SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
	}
	
	public virtual void  SetSpriteAnimation( int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps )
	{
		// This also moves the frame counter, so calling it more than once per frame does no harm:
		// it only steps when 1/fps seconds have passed.
		int index = computeIndex();
		
		// Size of every cell
		Vector2 size = new Vector2(1.0f / colCount, 1.0f / rowCount);

		// split into horizontal and vertical index
		var uIndex = index % colCount;
		// Integer division gives the row, e.g. index 6 with colCount 4 gives column 2, row 1.
		var vIndex = index / colCount;

		// build offset
		// v coordinate is the bottom of the image in opengl, so we need to invert.
		offset = new Vector2((uIndex + colNumber) * size.x, 1.0f - size.y - (vIndex + rowNumber) * size.y);

		// A shared animation moves the texture on every object using the material, which keeps
		// them in sync. The other path gives each object its own material instance.
		if (sharedAnimation)
		{
			renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
			renderer.sharedMaterial.SetTextureScale("_MainTex", size);
		}
		else
		{
			renderer.material.SetTextureOffset("_MainTex", offset);
			renderer.material.SetTextureScale("_MainTex", size);
		}
	}
	
	public virtual int  computeIndex()
	{
		float t = Time.time - lastUpdateTime;
		// Only one step is taken per call even when several frame periods have passed, so low
		// frame rates slow the animation down. A zero fps makes the limit infinite and the frame
		// never advances.
		if (t > 1.0f / fps)
		{
			if (!pause)
				currIndex += sign;
			lastUpdateTime = Time.time;
		}
		if (!oneLoop)
		{
			if (pingpong)
			{
				// Past an end cell the bounce steps back to the cell before it.
				if (currIndex >= totalCells)
				{
					sign *= -1;
					currIndex = totalCells - 2;
				}
				if (currIndex < 0)
				{
					sign *= -1;
					currIndex = 1;
				}
			} else
					currIndex = currIndex % totalCells;
		}
		else if (currIndex >= totalCells)
			currIndex = totalCells - 1;
		return currIndex;
	}
	
	public virtual void  editorAnimation()
	{
		// The editor preview always shows cell 0 from the colNumber/rowNumber origin.
		int index = 0;
		// Size of every cell
		Vector2 size = new Vector2(1.0f / colCount, 1.0f / rowCount);

		// split into horizontal and vertical index
		var uIndex = index % colCount;
		var vIndex = index / colCount;

		// build offset
		// v coordinate is the bottom of the image in opengl, so we need to invert.
		offset = new Vector2((uIndex + colNumber) * size.x, 1.0f - size.y - (vIndex + rowNumber) * size.y);
					
		renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
		renderer.sharedMaterial.SetTextureScale("_MainTex", size);
	}
	
	public virtual void  pauseOn()
	{
		pause = true;
	}
	
	public virtual void  pauseOff()
	{
		pause = false;
	}
	
	public virtual void  Main()
	{
		init();
	}
}
