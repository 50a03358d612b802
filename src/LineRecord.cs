using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LineRecord {

	public List<Vector3> line;
}
