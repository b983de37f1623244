/*
 * Draws an electorate border by ordering its LineSegment points into a closed loop and passing
 * their positions to a LineRenderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElectorateLines : MonoBehaviour
{

    public LineSegment[] mainPoints;
    public LineRenderer myLine;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Starting from the first point, each pass appends a remaining point listed in the last
    /// point's adjacenLines; a pass that finds points already in the path only removes those.
    /// Example: A, B, C, D chained by adjacency give A, B, C, D, A, five vertices. If no remaining
    /// point is adjacent, the method returns and the line keeps its old vertices. Fewer than two
    /// points draw nothing.
    /// </summary>
    public void DrawLine()
    {

        if (mainPoints.Length < 2)
        {
            return;
        }

        List<LineSegment> ourPoints = new List<LineSegment>();
        List<LineSegment> leftPoints = new List<LineSegment>(); 

        for(int i = 0; i < mainPoints.Length; i++)
        {
            leftPoints.Add(mainPoints[i]); 
        }

        ourPoints.Add(leftPoints[0]);
        leftPoints.RemoveAt(0);

        while(leftPoints.Count > 0)
        {
            bool foundPoint = false;
            int foundPointInt = -1; 
            List<int> pointsToKill = new List<int>(); 
            for (int i = 0; i < leftPoints.Count; i++)             
            {   
                if(ourPoints.Contains(leftPoints[i]))
                {
                    pointsToKill.Add(i); 
                }
                else
                {
                    // When several remaining points are adjacent, the one with the highest index
                    // is taken.
                    if(ourPoints[ourPoints.Count - 1].adjacenLines.Contains(leftPoints[i]))
                    {
                        foundPoint = true;
                        foundPointInt = i; 
                    }
                }
            }

            if(pointsToKill.Count > 0)
            {
                // Removing from the highest index down keeps the lower stored indices valid.
                for(int i = pointsToKill.Count-1; i >= 0; i--)
                {
                    leftPoints.RemoveAt(pointsToKill[i]);
                }
            }
            else
            {
                if (foundPointInt < 0)
                {
                    return;
                }
                ourPoints.Add(leftPoints[foundPointInt]);
                leftPoints.RemoveAt(foundPointInt); 
            }
        }

        // Repeating the first point closes the loop.
        ourPoints.Add(ourPoints[0]);

        myLine.SetVertexCount(ourPoints.Count);
        List<Vector3> posForLine = new List<Vector3>();


        for (int i = 0; i < ourPoints.Count; i++)
        {
            posForLine.Add(ourPoints[i].transform.position);
        }


        myLine.SetPositions(posForLine.ToArray());
    }
}
