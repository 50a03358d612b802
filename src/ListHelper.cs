using System.Collections.Generic;

public static class ListHelper
{
    /// <summary>
    /// The last element; the list must not be empty.
    /// </summary>
    public static T Last<T>(this List<T> list)
    {
        return list[list.Count - 1];
    }
}
