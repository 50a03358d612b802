/*
 * Event identifiers, with None as the default value zero.
 */
using UnityEngine;

public enum EventID
{
	None,
	DragScrollViewCompleted
}
