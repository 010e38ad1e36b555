using System.Collections.Generic;

namespace Renmevik.Math.Algo
{
    /// <summary>
    /// Smooths a hand-drawn polyline (a scribble): drops points closer than a minimum segment
    /// length, splits segments longer than a maximum one, then averages each point with its
    /// neighbours. Every step reads one list and appends to another.
    /// </summary>
    public class PolylineSmoother
    {
        /// <summary>
        /// Keeps the first point and each point at least minLength from the last point kept; the
        /// last point is always kept (it replaces the last kept one if that is too close).
        /// </summary>
        public void ApplyMinSegmentLengthConstraint(List<Vector2> points, List<Vector2> result, double minLength)
        {
            if (points.Count == 0)
                return;

            result.Add(points[0]);
            for (int i = 1; i < points.Count; i++)
            {
                bool isLast = i == points.Count - 1;
                if ((points[i] - result[result.Count - 1]).Length() >= minLength)
                    result.Add(points[i]);
                else if (isLast)
                {
                    if (result.Count > 1)
                        result[result.Count - 1] = points[i];
                    else
                        result.Add(points[i]);
                }
            }
        }

        /// <summary>
        /// Splits each segment longer than maxLength into equal parts no longer than maxLength.
        /// A maxLength of zero or less leaves the segments as they are.
        /// </summary>
        public void ApplyMaxSegmentLengthConstraint(List<Vector2> points, List<Vector2> result, double maxLength)
        {
            if (points.Count == 0)
                return;

            result.Add(points[0]);
            for (int i = 1; i < points.Count; i++)
            {
                Vector2 from = points[i - 1];
                Vector2 delta = points[i] - from;
                if (maxLength > 0)
                {
                    int parts = (int)System.Math.Ceiling(delta.Length() / maxLength);
                    for (int part = 1; part < parts; part++)
                        result.Add(from + delta * ((double)part / parts));
                }
                result.Add(points[i]);
            }
        }

        /// <summary>
        /// Replaces each inner point by the average of itself and its two neighbours; with
        /// doubleAverage the averaging runs twice. The end points stay where they are.
        /// </summary>
        public void Smooth(List<Vector2> points, List<Vector2> result, bool doubleAverage)
        {
            if (doubleAverage)
            {
                var once = new List<Vector2>(points.Count);
                Average(points, once);
                Average(once, result);
            }
            else
            {
                Average(points, result);
            }
        }

        private static void Average(List<Vector2> points, List<Vector2> result)
        {
            for (int i = 0; i < points.Count; i++)
            {
                if (i == 0 || i == points.Count - 1)
                    result.Add(points[i]);
                else
                    result.Add((points[i - 1] + points[i] + points[i + 1]) * (1.0 / 3.0));
            }
        }
    }
}
