using UnityEngine;

/// <summary>
/// One grid cell. xCoord and yCoord are the cell centre's world position; PathMap always passes 0
/// for zCoord.
/// </summary>
public class Node
{
	public int x;
	public int y;
	public float yCoord;
    public float xCoord;
    public float zCoord;
	public int ID;
	public Node parent;

	public int F; 
	public int H; 
	public int G; 

	public bool walkable = true;
	public int sortedIndex = -1;

	public Node(int indexX, int indexY, float ycoord, int idValue, float xcoord, float zcoord, bool w, Node p = null)
	{
		x = indexX;
		y = indexY;
		yCoord = ycoord;
		ID = idValue;
        xCoord = xcoord;
        zCoord = zcoord;
        walkable = w;
        parent = p;
        
		F = 0;
		G = 0;
		H = 0;
	}
}
