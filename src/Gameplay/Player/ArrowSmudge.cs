/*
 * Draws a trail behind a moving object with a world-space LineRenderer that holds at most
 * maxLinePoints vertices. On each FixedUpdate, once registerLinePointDuration has passed, it
 * either appends the object's current position or shifts the older points down and writes the new
 * position into the last slot. After StopShowingLine, no new points are added, and the oldest
 * point is dropped on each interval instead.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Gameplay.Player
{
    public class ArrowSmudge : MonoBehaviour
    {
        private LineRenderer lineRenderer;
        /// <summary>
        /// Mirrors the renderer's vertices, so index 0 is the oldest point and the last index is
        /// the newest.
        /// </summary>
        private List<Vector3> lineRendererPositions;
        private float lastPointRegisteredTime;
        private bool disposing = false;

        public float registerLinePointDuration = 0.05f;
        public int maxLinePoints = 10;

        private void Awake()
        {
            lineRenderer = GetComponent<LineRenderer>();
            lineRenderer.useWorldSpace = true;
            lineRenderer.SetVertexCount(0);
            lineRendererPositions = new List<Vector3>();
            lastPointRegisteredTime = Time.time;
        }

        private void FixedUpdate()
        {
            // Samples on a fixed time interval rather than every step. With 0.05 and 10 points,
            // the trail covers about half a second.
            if (Time.time > lastPointRegisteredTime + registerLinePointDuration)
            {
                lastPointRegisteredTime = Time.time;

                if (!disposing)
                {
                    // Grows the trail until it is full. After that the point count stays fixed and
                    // the points slide along.
                    if (lineRendererPositions.Count < maxLinePoints)
                    {
                        //add
                        lineRendererPositions.Add(Vector3.zero);
                        lineRenderer.SetVertexCount(lineRendererPositions.Count);
                    }
                    else
                    {
                        ShiftLineVertexes();
                    }

                    // The newest slot is always the last one, whether it was just appended or
                    // freed by the shift.
                    int i = lineRendererPositions.Count - 1;
                    lineRendererPositions[i] = transform.position;
                    lineRenderer.SetPosition(lineRendererPositions.Count - 1, transform.position);
                }
                else if (lineRendererPositions.Count > 0)
                {
                    // Drops the oldest point. The remaining points are then rewritten from index 0
                    // so they line up with the shortened list.
                    lineRendererPositions.RemoveAt(0);
                    JustUpdateVertexesPositions();
                    return;
                }
            }
        }

        /// <summary>
        /// Copies each point one slot toward index 0 and overwrites the oldest. The last slot keeps
        /// its old value until FixedUpdate writes the current position into it.
        /// </summary>
        private void ShiftLineVertexes()
        {
            for (int i = 0; i < lineRendererPositions.Count - 1; ++i)
            {
                lineRendererPositions[i] = lineRendererPositions[i + 1];
                lineRenderer.SetPosition(i, lineRendererPositions[i]);
            }
        }

        private void JustUpdateVertexesPositions()
        {
            for (int i = 0; i < lineRendererPositions.Count; ++i)
            {
                lineRenderer.SetPosition(i, lineRendererPositions[i]);
            }
        }

        /// <summary>
        /// From here on, FixedUpdate adds no new points and only shortens the trail.
        /// </summary>
        public void StopShowingLine()
        {
            disposing = true;
        }
    }
}
