/*
 * Orders search nodes by ascending F; equal F values compare as 0.
 */
using System.Collections.Generic;

public class SortOnFvalue : IComparer<NodeSearch>
{
    public int Compare(NodeSearch a, NodeSearch b)
    {
        if (a.F > b.F)
        {
            return 1;
        }
        else if (a.F < b.F)
        {
            return -1;
        }
        return 0;
    }
}
