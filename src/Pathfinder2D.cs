/*
 * Runs an A* search over a PathMap grid and returns the route as world points. All search state is
 * static and shared by every call. openList and closedList hold node copies indexed by cell ID.
 * sortedOpenList is a binary min-heap of (ID, F) entries whose slot positions are mirrored in each
 * open node's sortedIndex. FindPath builds the grid, expands the lowest-F node until the end ID is
 * popped, then follows parent links back and trims the ends.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Pathfinder2D
{
	/// <summary>
	/// Negative values count as 0; each unit adds 10 to the per-cell heuristic weight, so 1 doubles
	/// it to 20 and weights distance more heavily against G.
	/// </summary>
	public static int HeuristicAggression;
	public static bool MoveDiagonal = true;

	/// <summary>
	/// Last built grid, kept for DrawMap; null after a failed Build.
	/// </summary>
	public static Node[,] Map;
	static Node[] openList;
	static Node[] closedList;
	static Node startNode;
	static Node endNode;
	static Node currentNode;
    
	
    /// <summary>
    /// Fresh arrays each call, one slot per cell ID, so IDs from j*width + i always fit.
    /// </summary>
    static void SetListsSize(int size)
	{
		openList = new Node[size];
		closedList = new Node[size];
	}

    static List<NodeSearch> sortedOpenList;

    /// <summary>
    /// Returns null when the grid fails, a start or end cell is missing, the heap empties before
    /// the end is reached, or the trimmed path has exactly two points.
    /// </summary>
    public static List<Vector2> FindPath(Vector3 startPos, Vector3 endPos, float step)
    {
        List<Vector2> path = new List<Vector2>();
        sortedOpenList = new List<NodeSearch>();


        bool nuzzleBorder = true;
        

        PathMap map = new PathMap();
        Map = map.Build(startPos, endPos, step);
        if (Map == null)
        {
            return null;
        }
        startNode = map.startNode;
        endNode = map.endNode;
        SetListsSize(map.width * map.height);

        if (startNode != null && endNode != null)
        {

            System.Array.Clear(openList, 0, openList.Length);
            System.Array.Clear(closedList, 0, openList.Length);
            if (sortedOpenList.Count > 0)
            {
                sortedOpenList.Clear();
            }

            // The start copy has F 0 and no parent, which is what ends the parent walk below.
            openList[startNode.ID] = startNode;
            BHInsertNode(new NodeSearch(startNode.ID, startNode.F));

            bool found = false;
            while (!found)
            {
                if (sortedOpenList.Count == 0)
                {

                    return null;
                }
                // Pops the lowest F and moves that node from open to closed; a closed node is
                // skipped by the neighbour checks and never reopened.
                int id = BHGetLowest();
                currentNode = openList[id];
                closedList[currentNode.ID] = currentNode;
                openList[id] = null;
                // IDs are compared because the popped node is a search copy, not the PathMap end
                // instance.
                if (currentNode.ID == endNode.ID)
                {
                    found = true;
                }
                else
                {
                    if(MoveDiagonal)
                        NeighbourCheck();
                    else
                        NonDiagonalNeighborCheck();
                    
                }
            }

           

            // The start cell itself is not added; startPos is appended instead, so the route
            // begins at the requested point. If start and end share a cell the result is just
            // [startPos].
            while (currentNode.parent != null)
            {
                path.Add(new Vector3(currentNode.xCoord, currentNode.yCoord, currentNode.zCoord));
                currentNode = currentNode.parent;
            }
            path.Add(startPos);
            path.Reverse();

        }
        else {
            return null;
        }

        if(path.Count > 2 && nuzzleBorder)
        {
            // Drops the second-to-last point when the last lies closer to the third-to-last than
            // that one does to the second-to-last. Example: (0,0), (0.2,0), (0.1,0.1) gives 0.14 <
            // 0.2, so (0.2,0) is removed.
            if (Vector3.Distance(path[path.Count - 1], path[path.Count - 3]) < Vector3.Distance(path[path.Count - 3], path[path.Count - 2]))
            {
                path.RemoveAt(path.Count - 2);
            }

            if (Vector3.Distance(path[1], startPos) < Vector3.Distance(path[0], path[1]))
            {
                path.RemoveAt(0);
            }
        }

        // A start point plus a single cell is discarded; a lone startPos is still returned.
        if(path.Count == 2)
            return null;

        return path;
    }

	/// <summary>
	/// Visits the up-to-eight in-bounds cells around currentNode. An unseen walkable cell gets a
	/// fresh copy parented to currentNode with G = parent G + step cost and H from the heuristic,
	/// and is pushed on the heap. An already open cell is re-parented only when the route via
	/// currentNode gives a strictly lower G. Only the target cell's own walkable flag is checked.
	/// </summary>
	static void NeighbourCheck()
	{

		int x = currentNode.x;
		int y = currentNode.y;
			for (int j = y - 1; j < y + 2; j++)
			{
				for (int i = x - 1; i < x + 2; i++)
				{
					if (j > -1 && j < Map.GetLength(1))
					{
						if (i > -1 && i < Map.GetLength(0))
						{
							if( j != y || i != x)
							{
								if(Map[i, j].walkable && !OnClosedList(Map[i, j].ID))
								{
									if(!OnOpenList(Map[i, j].ID))
									{
                                        
                                        // Map entries are never changed; per-search G, H, F and
                                        // parent live on these copies in openList.
                                        Node node = new Node(
                                                            Map[i, j].x, 
                                                            Map[i, j].y,
                                                            Map[i, j].yCoord,
                                                            Map[i, j].ID, 
                                                            Map[i, j].xCoord, 
                                                            Map[i, j].zCoord, 
                                                            Map[i, j].walkable, 
                                                            currentNode);
										node.H = GetHeuristics(Map[i, j].x, Map[i, j].y);
										node.G = GetMovementCost(x, y, i, j) + currentNode.G;
										node.F = node.H + node.G;
										openList[node.ID] = node;

										BHInsertNode(new NodeSearch(node.ID, node.F));
									} else {

										Node node = GetNodeFromOpenList(Map[i, j].ID);
										// Example: open neighbour G 34, currentNode G 20 plus a
										// straight step of 10 gives 30 < 34, so it is re-parented
										// with G 30 and F falls by 4.
										if(currentNode.G + GetMovementCost(x, y, i, j) < openList[Map[i, j].ID].G)
										{
											node.parent = currentNode;
											node.G = currentNode.G + GetMovementCost(x, y, i, j);
											node.F = node.G + node.H;

											BHSortNode(node.ID, node.F);
										}
									}
								}
							}
						}
					}
				}
			}
	}

    /// <summary>
    /// Same as NeighbourCheck, except a step cost of 14 marks a diagonal and is rejected, leaving
    /// only the four orthogonal neighbours.
    /// </summary>
    static void NonDiagonalNeighborCheck()
    {

        int x = currentNode.x;
        int y = currentNode.y;
        for (int j = y - 1; j < y + 2; j++)
        {
            for (int i = x - 1; i < x + 2; i++)
            {
                if (j > -1 && j < Map.GetLength(1))
                {
                    if (i > -1 && i < Map.GetLength(0))
                    {
                        if (j != y || i != x)
                        {
                             if(GetMovementCost(x, y, i, j) < 14 && Map[i, j].walkable && !OnClosedList(Map[i, j].ID))
                            {
                                if (!OnOpenList(Map[i, j].ID))
                                {

                                    Node node = new Node(
                                                        Map[i, j].x,
                                                        Map[i, j].y,
                                                        Map[i, j].yCoord,
                                                        Map[i, j].ID,
                                                        Map[i, j].xCoord,
                                                        Map[i, j].zCoord,
                                                        Map[i, j].walkable,
                                                        currentNode);
                                    node.H = GetHeuristics(Map[i, j].x, Map[i, j].y);
                                    node.G = GetMovementCost(x, y, i, j) + currentNode.G;
                                    node.F = node.H + node.G;
                                    openList[node.ID] = node;

                                    BHInsertNode(new NodeSearch(node.ID, node.F));
                                }
                                else
                                {

                                    Node node = GetNodeFromOpenList(Map[i, j].ID);
                                    if (currentNode.G + GetMovementCost(x, y, i, j) < openList[Map[i, j].ID].G)
                                    {
                                        node.parent = currentNode;
                                        node.G = currentNode.G + GetMovementCost(x, y, i, j);
                                        node.F = node.G + node.H;

                                        BHSortNode(node.ID, node.F);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }


    static bool OnOpenList(int id)
	{
		return openList[id] != null;
	}

	static bool OnClosedList(int id)
	{
		return closedList[id] != null;
	}

	/// <summary>
	/// Manhattan cell distance to endNode times 10 * (1 + aggro). Example: 3 columns and 2 rows
	/// away gives 50 at aggression 0 and 100 at 1.
	/// </summary>
	static int GetHeuristics(int x, int y)
	{

        int aggro = HeuristicAggression >= 0 ? HeuristicAggression : 0;
		return Mathf.Abs(x - endNode.x) * (10 + 10 * aggro) + Mathf.Abs(y - endNode.y) * (10 + 10 * aggro);
	}

    static int GetHeuristics(Node a, Node b)
    {

        int aggro = HeuristicAggression >= 0 ? HeuristicAggression : 0;
        return Mathf.Abs(a.x - b.x) * (10 + 10 * aggro) + Mathf.Abs(a.y - b.y) * (10 + 10 * aggro);
    }

    /// <summary>
    /// 10 for a straight step, 14 for a diagonal, about 10 times root 2.
    /// </summary>
    static int GetMovementCost(int x, int y, int otherX, int otherY)
	{
		if(x == otherX || y == otherY)
		{
			return 10;
		}
		return 14;
	}

	static Node GetNodeFromOpenList(int id)
	{
		if(openList[id] == null)
		{
			return null;
		}
		return openList[id];
	}

    // http://en.wikipedia.org/wiki/Binary_heap - BINARY HEAP IMPLEMENTATION ONLY
    /*
     * To insert an element into a heap, we add the element on the bottom level of the heap,
     * at the leftmost open space, and then compare this added element with its parent;
     * if they are in the correct order, we stop.
     * If not, we swap the element with its parent and recheck until we reach the root or have found the correct order.
     */

    static void BHInsertNode(NodeSearch ns)
	{
		// Appends the entry and sifts it up while its F is strictly below its parent's, keeping
		// each moved node's sortedIndex equal to its heap slot. openList[ns.ID] must already hold
		// the node because its sortedIndex is written.
		if(sortedOpenList.Count == 0)
		{
			sortedOpenList.Add(ns);
			openList[ns.ID].sortedIndex = 0;	
		} else {
			
			sortedOpenList.Add(ns);
			bool found = true;
			
			int index = sortedOpenList.Count - 1;
            openList[ns.ID].sortedIndex = index;
			while(found)
			{
				
                
				// Parent slot of k is (k - 1) / 2; slots 5 and 6 both map to 2.
				int parent = (index - 1) / 2;
			
				if(index == 0)
				{
					found = false;
					openList[sortedOpenList[index].ID].sortedIndex = 0;
				} else if( sortedOpenList[index].F < sortedOpenList[parent].F)
				{
					
					NodeSearch displaced = sortedOpenList[parent];
					sortedOpenList[parent] = sortedOpenList[index];
					sortedOpenList[index] = displaced;
	
					openList[sortedOpenList[index].ID].sortedIndex = index;
					openList[sortedOpenList[parent].ID].sortedIndex = parent;
					
					index = parent;

				} else {
					found = false;
				}
			
			}
		}
	}

    /// <summary>
    /// Lowers the key of an open entry: writes F into the heap slot given by the node's sortedIndex
    /// and sifts up only. Callers only pass a smaller F, since G dropped and H is unchanged.
    /// </summary>
    static void BHSortNode(int id, int F)
	{
		bool found = true;
        
        
		
		int index = openList[id].sortedIndex;
        sortedOpenList[index].F = F;
		while(found)
		{
			
			int parent = (index - 1) / 2;
			
			if(index == 0)
			{
		
				found = false;
				openList[sortedOpenList[index].ID].sortedIndex = 0;
			} else if( sortedOpenList[index].F < sortedOpenList[parent].F)
			{
				NodeSearch displaced = sortedOpenList[parent];
				sortedOpenList[parent] = sortedOpenList[index];
				sortedOpenList[index] = displaced;
				
				openList[sortedOpenList[index].ID].sortedIndex = index;
				openList[sortedOpenList[parent].ID].sortedIndex = parent;
				
				index = parent;
			} else {
				found = false; 
			}
		
		}
		
	}

    /* 
     * In a heap, the highest (or lowest) priority element is always stored at the root.
     * However, a heap is not a sorted structure; 
     * it can be regarded as being partially ordered. 
     * As visible from the heap-diagram, the root is always the least node, and their children are always greater.
     * so we store the root element in an array, e.g., 'rootElement'; then we replace
     * the last element in to the root node, and remove the last element; then we call a heapify.
     * Heapify ensures that every node is less than or equal to each of its children, 
     * by comparing the node with both the children, and if they are in an incorrect order, swap the 
     * node with its smallest child (binary heap) and recheck until no swaps are made.
     */

    //Gets the root and removes it from the swqp and returns it's value
	static int BHGetLowest()
	{
		// Removes and returns the root ID, or -1 when empty. With several entries, the last one
		// moves to the root and sifts down toward the smaller child, with ties going left.
		if(sortedOpenList.Count == 1)
		{
			int toReturn = sortedOpenList[0].ID;	
			sortedOpenList.RemoveAt(0);
			return toReturn;
		} else if(sortedOpenList.Count > 1)
		{
			int toReturn = sortedOpenList[0].ID;
            

            //Gets the last element and puts it in the root
			sortedOpenList[0] = sortedOpenList[sortedOpenList.Count - 1];
			sortedOpenList.RemoveAt(sortedOpenList.Count - 1);
			// sortedIndex must follow the moved entry, or a later BHSortNode would update the
			// wrong slot.
			openList[sortedOpenList[0].ID].sortedIndex = 0;
			int i = 0;
			bool running = true;

            //heapify
			while(running)
			{
				int left = i * 2 + 1;
				int right = i * 2 + 2;
				int swap = -1;

				if(left >= sortedOpenList.Count)
				{
					break;
					
				}

				swap = left;

				if(right < sortedOpenList.Count)
				{
					if(sortedOpenList[right].F < sortedOpenList[left].F)
					{
						swap = right;
					} 
				}

				// Stopping on equal keys leaves ties in place.
				if(sortedOpenList[i].F <= sortedOpenList[swap].F)
				{		
					break;
				}
				
				NodeSearch displaced = sortedOpenList[i];
				sortedOpenList[i] = sortedOpenList[swap];
				sortedOpenList[swap] = displaced;
				openList[sortedOpenList[i].ID].sortedIndex = i;
				openList[sortedOpenList[swap].ID].sortedIndex = swap;
				i = swap;
				
			

            }

            return toReturn;
		} else 
		{
			return -1;
		}
	}

    /// <summary>
    /// Draws an X of half-width size around (x, y) in the scene view, red when blocked and green
    /// when walkable.
    /// </summary>
    public static void DrawCell(float x, float y, float size, bool isWalkable)
    {

        Debug.DrawLine(new Vector3(x - size, y + size, 0), new Vector3(x + size, y - size, 0), 
            (isWalkable == false) ? Color.red : Color.green);
        Debug.DrawLine(new Vector3(x - size, y - size, 0), new Vector3(x + size, y + size, 0),
            (isWalkable == false) ? Color.red : Color.green);
        

    }

    /// <summary>
    /// Marks every cell of the last built grid; does nothing while Map is null.
    /// </summary>
    public static void DrawMap()
    {
        if (Map != null)
        {
            for (int i = 0; i < Map.GetLength(0); i++)
            {
                for (int j = 0; j < Map.GetLength(1); j++)
                {
                    Node node = Map[i, j];
                    DrawCell(node.xCoord, node.yCoord, 0.1f, node.walkable);
                }
            }
        }
    }
}
