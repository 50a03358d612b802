/*
 * Heap entry pairing a cell ID with its integer F cost; CompareTo orders by F alone, so Fv from
 * the float constructor never affects ordering.
 */
using UnityEngine;
using System;

public class NodeSearch : IComparable<NodeSearch>
{
	
	int id;
	public int F;
    public float Fv;

	public int ID
	{
		get
		{
			return id;
		}
		
		private set
		{
			id = value;
		}
	}

	public NodeSearch(int i, int f)
	{
		id = i;
		F = f;
	}
    public NodeSearch(int i, float f)
    {
        id = i;
        Fv = f;
    }

    public int CompareTo(NodeSearch b)
	{
	
		return F.CompareTo(b.F);
	}

}
