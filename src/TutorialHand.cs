/*
 * The tutorial's guide hand. TakeLines keeps the level's lines and stands the hand on the first
 * line the player can draw, one not drawn and not locked. The hand goes away once the player has
 * drawn a fence.
 */
using UnityEngine;

public class TutorialHand : MonoBehaviour
{

    private LineSegment[,] vertLs;
    private LineSegment[,] horLs;

    public void TakeLines(LineSegment[,] vert, LineSegment[,] hor)
    {
        vertLs = vert;
        horLs = hor;

        LineSegment target = FirstLine(vertLs, false);
        if (target == null)
        {
            target = FirstLine(horLs, false);
        }
        if (target != null)
        {
            transform.position = target.transform.position;
        }
    }

    void Update()
    {
        if (vertLs == null)
        {
            return;
        }

        if (FirstLine(vertLs, true) != null || FirstLine(horLs, true) != null)
        {
            Destroy(gameObject);
        }
    }

    LineSegment FirstLine(LineSegment[,] lines, bool drawn)
    {
        for (int x = 0; x < lines.GetLength(0); x++)
        {
            for (int y = 0; y < lines.GetLength(1); y++)
            {
                if (lines[x, y] != null && lines[x, y].active == drawn && (drawn || !lines[x, y].locked))
                {
                    return lines[x, y];
                }
            }
        }
        return null;
    }
}
