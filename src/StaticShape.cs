/*
 * Serializable record of a prefab path under Resources/Prefabs with a position, Euler rotation and
 * scale; Clone loads that prefab and spawns a copy with the stored transform, and does nothing
 * when the load returns null.
 */
using UnityEngine;

[System.Serializable]
public class StaticShape {

    [SerializeField]
    public string prefabPath;
    [SerializeField]
    public Vector3 position;
    [SerializeField]
    public Vector3 rotation;
    [SerializeField]
    public Vector3 scale;

    public void Clone()
    {
        Object o = Resources.Load("Prefabs/"+prefabPath);
        if (o != null)
        {
            GameObject g = (GameObject)Object.Instantiate(o);
            g.transform.position = position;
            // rotation holds Euler angles in degrees.
            g.transform.rotation = Quaternion.Euler(rotation);
            g.transform.localScale = scale;
        }
    }
}
