/*
 * Draws hint lines for a level. The level number is offset by world and the recorded lines are
 * loaded. Each line is smoothed with a Bezier path and rendered through a copy of the drawing-line
 * prefab, with its end sprites hidden and its body made kinematic.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawHelpLines : Singleton<DrawHelpLines>
{
    public GameObject DrawLinePrefab;
    public float width = 0.2f;
    public Color color = Color.white;
    public float step = 1.0f;
    public float bezierScale = 0.25f;

    void DrawLine( LineRecord rline )
    {
        // The copy sits at -1 on Z relative to this object and is tagged HelpLines.
        GameObject g = Instantiate(DrawLinePrefab, transform.position - new Vector3(0, 0, 1), DrawLinePrefab.transform.rotation);
        g.tag = "HelpLines";
        SpriteRenderer[] sprites = g.GetComponentsInChildren<SpriteRenderer>();
        LineRenderer lineRenderer = g.GetComponent<LineRenderer>();
        lineRenderer.sortingOrder = 11;

        Rigidbody2D body = g.GetComponent<Rigidbody2D>();
        sprites[0].gameObject.SetActive(false);
        sprites[1].gameObject.SetActive(false);
        body.isKinematic = true;

        lineRenderer.SetColors(color, color);
        lineRenderer.SetWidth(width, width);

        BezierPath bPath = new BezierPath();
        bPath.Interpolate(rline.line, bezierScale);
        List<Vector3> edges = bPath.GetDrawingPoints();
        lineRenderer.SetVertexCount(edges.Count);
        for (int i = 0; i < edges.Count; i ++)
        {
            lineRenderer.SetPosition(i, edges[i]);
        }
    }

    public void Draw(int level)
    {


        // Underwater records are read at level+1000 and space records at level+2000, so level 3 in
        // space reads record 2003.
        if (GameController.curWorld == LevelsWorlds.underwater)
            level += 1000;

        if (GameController.curWorld == LevelsWorlds.space)
            level += 2000;

        RecorderDrawLines.instance.ReadLines(level);

        foreach (LineRecord rline in RecorderDrawLines.instance.container.lines)
        {
            DrawLine(rline);
        }
    }
}
