/*
 * Turns the player's touches into fences. A press on the line nearest the pointer switches it,
 * which also sets GameController's draw state to drawing or erasing; while the button is held,
 * each further line the pointer comes over is drawn or erased to match, and the release sets the
 * state back to none. Nothing is drawn while drawing is done or a UI is up. Every change recounts
 * the districts through RandomGrid once the line has landed.
 */
using UnityEngine;

public class SelectionController : MonoBehaviour
{

    public static SelectionController instance;
    public bool drawingDone;
    public float maxLineDistance;

    private LineSegment[,] horLs;
    private LineSegment[,] vertLs;
    private LineSegment lastLine;
    private bool pressing;

    void Awake()
    {
        instance = this;
    }

    public void GiveLines(LineSegment[,] hor, LineSegment[,] vert, int width, int height)
    {
        horLs = hor;
        vertLs = vert;
    }

    void Update()
    {
        if (horLs == null)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) && !drawingDone && !GameController.instance.uiActive)
        {
            lastLine = LineAtPointer();
            if (lastLine != null)
            {
                pressing = true;
                lastLine.LineStateChanged = RandomGrid.instance.CalculateElectorates;
                lastLine.SwitchActivation();
            }
        }
        else if (pressing && Input.GetMouseButton(0))
        {
            LineSegment ls = LineAtPointer();
            if (ls != null && ls != lastLine && !drawingDone)
            {
                lastLine = ls;
                ls.LineStateChanged = RandomGrid.instance.CalculateElectorates;
                if (GameController.instance.currentLDS == GameController.LineDrawState.drawing)
                {
                    ls.Activate();
                }
                else if (GameController.instance.currentLDS == GameController.LineDrawState.erasing)
                {
                    ls.Deactivate();
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            pressing = false;
            lastLine = null;
            GameController.instance.ChangeLDS(GameController.LineDrawState.none);
        }
    }

    LineSegment LineAtPointer()
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        LineSegment nearest = NearestLine(horLs, point, null);
        return NearestLine(vertLs, point, nearest);
    }

    LineSegment NearestLine(LineSegment[,] lines, Vector3 point, LineSegment nearest)
    {
        for (int x = 0; x < lines.GetLength(0); x++)
        {
            for (int y = 0; y < lines.GetLength(1); y++)
            {
                if (lines[x, y] == null)
                {
                    continue;
                }
                float dist = Vector2.Distance(point, lines[x, y].transform.position);
                if (dist <= maxLineDistance && (nearest == null || dist < Vector2.Distance(point, nearest.transform.position)))
                {
                    nearest = lines[x, y];
                }
            }
        }
        return nearest;
    }
}
