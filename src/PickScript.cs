using UnityEngine;

//Utility class for detecting pixel clicks, image maps, etc
public class PickScript  {
	//pick function: detects if a point is inside a polygon
	//x and y are coordinates, points is the defined polygon
	public static bool pick2D(int x,int y,Vector2[] points)
	{
		// This counts polygon edges crossed by a ray cast from (x, y) toward +x. An odd count
		// means the point is inside.
		int pick = 0;

		for(int i=0;i<points.Length;++i)
		{
			Vector2 v1=points[i];
			Vector2 v2=Vector2.zero;
			
			// The last vertex joins back to the first, so the polygon is always treated as closed.
			if(i==points.Length-1)	{
				v2=points[0];
			} else {
				v2=points[i+1];
			}
			
			float xin=0;
			
			// Horizontal edges are skipped, since a horizontal ray cannot cross them at a single
			// point.
			if(v1.y!=v2.y)
			{
				if(v1.y>y && v2.y>y)continue; //too high
				if(v1.y<y && v2.y<y)continue; //too low
				if(v1.x<x && v2.x<x)continue; //too far left
				
				// When the ray passes exactly through a vertex, the edge is counted only if its
				// other end lies above the ray. This keeps a shared vertex from being counted
				// twice.
				if(v1.y==y){
					if(v1.x> x && v2.y > y) //corner hit
						++pick;
				} else if (v2.y == y) {
					if(v2.x> x && v1.y > y) //corner hit
						++pick;
				} else if (v1.x > x && v2.x > x) {
					++pick; //is to right no matter what
				} else { //compute intersection
					xin = v1.x; //vertical line!
					if(v1.x-v2.x!=0.0)
						xin += (y-v1.y)*(v1.x-v2.x)/(v1.y-v2.y);
				
					if(xin >x)//point is to right of intersect
						++pick;
				}//end else
			}//end if
			
		}//next i
	
		return pick%2!=0;
	}//end pick2D
}
