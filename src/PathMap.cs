/*
 * Builds the grid for one pathfinding search: cells spaced tileSize apart covering the box between
 * two points plus mapExt cells of margin on every side, each marked walkable by SimplePath. It
 * records the cells holding the start and end points. If the end cell is blocked, Build searches
 * square rings outward for a walkable replacement. Build must run before startNode, endNode, width
 * or height are read.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathMap
{
    public Node startNode = null;
    public Node endNode = null;

    public int width;
    public int height;
    float tileSize;

    int mapExt = 10;

    /// <summary>
    /// Half-open bounds: a point on a left or bottom edge belongs to this cell, one on a right or
    /// top edge to the neighbour.
    /// </summary>
    bool PosInNode(Vector2 pos, float x, float y)
	{
        float ts = tileSize / 2f;
        float left = x - ts;
        float right = x + ts;
        float bot = y - ts;
        float top = y + ts;

        return (pos.x >= left && pos.x < right && pos.y >= bot && pos.y < top);
	}

    bool isWalkable(Vector2 position)
	{
        return SimplePath.isWalkablePosition(position, tileSize);
	}


    public Node[,] BuildMap(Vector2 from, Vector2 to, float tileSize)
    {
        // Example: from (0,0) to (1,0.5) with tileSize 0.5 gives width 2 + 20 = 22 and height 1 +
        // 20 = 21; the cast truncates any fractional span.
        width = (int)(Mathf.Abs(from.x - to.x) / tileSize + 2 * mapExt);
        height = (int)(Mathf.Abs(to.y - from.y) / tileSize + 2 * mapExt);

        // Cell (i,j) is centred at startX + i*tileSize, startY + j*tileSize; its ID j*width + i is
        // unique and indexes Pathfinder2D's flat lists.
        float startX = Mathf.Min(from.x, to.x) - mapExt * tileSize;
        float startY = Mathf.Min(from.y, to.y) - mapExt * tileSize;

        Node[,] map = new Node[width, height];
        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                float x = startX + i * tileSize;
                float y = startY + j * tileSize;
                int id = j * width + i;
                map[i, j] = new Node(i, j, y, id, x, 0, isWalkable(new Vector2(x, y)));

                // startNode and endNode are separate copies, not the map entries; a point no cell
                // contains leaves the field unset.
                if (PosInNode(from, x, y))
				{
                    startNode = new Node(i, j, y, id, x, 0, isWalkable(new Vector2(x, y)));
				}

                if (PosInNode(to, x, y))
                {
                    endNode = new Node(i, j, y, id, x, 0, isWalkable(new Vector2(x, y)));
                }
            }

        }
        return map;
    }


	int ClampInt(int from, int to, int val)
	{
		if (val < from) return from;
		if (val > to) return to;
		return val;
	}

    int ClampX(int x)
	{
		return ClampInt(0, width -1, x);
	}

    int ClampY(int y)
    {
        return ClampInt(0, height - 1, y);
    }
 

    /// <summary>
    /// Collects walkable cells on the square border lying the given number of cells from endNode,
    /// with bounds clamped to the grid.
    /// </summary>
    List<Node> GetRing(Node[,] map, Node endNode, int distance)
	{
		List<Node> nodes = new List<Node>();
        int xMin = ClampX(endNode.x - distance);
        int xMax = ClampX(endNode.x + distance);
        int yMin = ClampY(endNode.y - distance);
        int yMax = ClampY(endNode.y + distance);

        for (int i = xMin; i <= xMax; i++)
        {
            
            if (map[i, yMin].walkable)
            {
                nodes.Add(map[i, yMin]);
            }
            if (map[i, yMax].walkable)
            {
                nodes.Add(map[i, yMax]);
            }
            
        }

        for(int j = yMin + 1; j < yMax; j++)
		{
            if (map[xMin, j].walkable)
            {
                nodes.Add(map[xMin, j]);
            }
            if (map[xMax, j].walkable)
            {
                nodes.Add(map[xMax, j]);
            }
        }

        return nodes;
	}

    /// <summary>
    /// Returns every node tied, by exact float equality, at the minimum distance from endNode's
    /// centre; an empty list if either argument is null.
    /// </summary>
    List<Node> GetClosest(List<Node> walkableNodes, Node endNode)
	{
        List<Node> nodes = new List<Node>();
		
		if(endNode != null && walkableNodes != null)
		{
			
			float minDistance = 100000;
			Vector2 v = new Vector2(endNode.xCoord, endNode.yCoord);

			foreach(Node node in walkableNodes)
			{
				float dist = Vector2.Distance(new Vector2(node.xCoord, node.yCoord), v);
				if(dist == minDistance)
				{
					nodes.Add(node);
				}
				if(dist < minDistance)
				{
					nodes.Clear();
					nodes.Add(node);

					minDistance = dist;
				}
			}

			return nodes;
		}
		return nodes;
	}

    /// <summary>
    /// Grows rings from 1 to min(width, height) - 1 and stops at the first ring holding a walkable
    /// cell. A single candidate wins; otherwise the nearest to the blocked end; then, among ties,
    /// the nearest to startNode, first in ring order. The chosen end is a map entry.
    /// </summary>
    bool FindWalkableEnd(Node[,] map)
	{
			
		int maxDistance = Mathf.Min(width, height);
		for(int i = 1; i < maxDistance; i++)
		{
			List<Node> nodes = GetRing(map, endNode, i);
			if (nodes.Count > 0)
			{
				if (nodes.Count == 1) {
					endNode = nodes[0];
					return true;
				}

				List<Node> clossestNodes = GetClosest (nodes, endNode);
				if (clossestNodes.Count == 1) {
					endNode = clossestNodes[0];
					return true;
				}

				clossestNodes = GetClosest (clossestNodes, startNode);
				if (clossestNodes != null && clossestNodes.Count >= 1)
                {
					endNode = clossestNodes[0];
				}
				return true;
			}
		}
		return false;
	}
    
   

	/// <summary>
	/// tileSize must be stored first because isWalkable reads it during BuildMap; null means the
	/// end was blocked and no replacement was found.
	/// </summary>
	public Node[,] Build(Vector2 from, Vector2 to, float tileSize)
	{
        this.tileSize = tileSize;
		Node[,] map = BuildMap(from, to, tileSize);
		if(endNode != null && endNode.walkable == false)
		{
			if(FindWalkableEnd(map) == false)
				return null;
			
		}
		return map;
	}

	public Vector2 StartPosition()
	{
		return Vector2.zero;
	}

	public Vector2 StopPosition()
	{
		return Vector2.zero;
	}

}
