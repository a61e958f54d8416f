using UnityEngine;

/// <summary>
/// Texture script.
/// This class provides a way to manipulate textures to do different things (like fill
/// a texture with some color).
/// </summary>
public class TextureScript {
	
	/// <summary>
	///  This function fills a texture with a given color forming a polygon. To call this method
	/// we need to specify the texture, color and the polygon bounds
	/// </summary>
	/// <param name="polygon">Array of points(x, y) representing the polygon bounds that
	/// we want to fill</param>
	/// <param name="texture">Texture which is going to be filled with the color specified</param>
	/// <param name="color">Color that will fill the texture</param>
	private void fillPolygon(Vector2[] polygon, Texture2D texture, Color color){
		
		//Iterate through every x pixel of the texture
		for(int x = 0; x < texture.width; x++){
			//Iterate through every y pixel of the texture
			for(int y = 0; y < texture.height; y++){

				//if the current pixel (x, y) is within the polygon
				if(PickScript.pick2D(x, y, polygon)){
					//set the pixel color
					texture.SetPixel(x, y, color);
				}

			}//next y pixel

		}//next x pixel
		
	}

	/// <summary>
	/// This function sets the pixels of a texture at the given points to a given color.
	/// </summary>
	/// <param name="polygon">Array of points(x, y) whose pixels will be set</param>
	/// <param name="texture">Texture on which the points are drawn</param>
	/// <param name="color">Color of the drawn points</param>
	private void drawPoints(Vector2[] polygon, Texture2D texture, Color color){

		//iterate through every user specifyed point
		foreach(var p in polygon){

			//set pixel (x, y)
			int x = (int)p.x;
			// Coordinates are truncated toward zero, so a point at (3.9, 2.1) colours pixel (3,
			// 2).
			int y = (int)p.y;
			// Out-of-range coordinates are handled according to the texture's wrap mode.
			texture.SetPixel(x, y, color);

		}//next point

	}//end drawPoints
	
}
