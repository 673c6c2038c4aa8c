using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Infragistics.Controls
{
    /// <summary>
    /// Util helper methods for interpolation (used in xamLinearGauge and similarily in xamRadialGauge).
    /// We consider a set of points/values that we arbitrarily have to convert to a different set of points/values, so that one indicates the progress towards another one.
    /// </summary>
    [TypeScriptImport(TypeScriptType="IEnumerable<T>")]
    public class InterpolationUtil
    {

        /// <summary>
        /// This is a sample method that takes two lists of points and interpolates them. This means between all different point indicies it generates a new point value that is an average of the two where upon p = 0 generates the min points and p = 1 generates the max points.
        /// Consider the sequence generation analogy where we want to create a generator that takes two arrays and interpolates them until they reach point p.
        /// </summary>
        /// <param name="interpolatedPoints">The list of points to output the results to.</param>
        /// <param name="p">A value q [0,1] for which to interpolate the points between the min points (p = 0) and the max points (p = 1).</param>
        /// <param name="minPoints">The min points to interpolate from.</param>
        /// <param name="maxPoints">The max points to interpolate to.</param>
        /// <returns>The interpolated points.</returns>
        public static List<Point> InterpolatePoints(List<Point> interpolatedPoints, double p, List<Point> minPoints, List<Point> maxPoints)
        {
            double q = 1d - p;

            if (interpolatedPoints == null)
            {
                interpolatedPoints = new List<Point>();
            }

            if (minPoints == null)
            {
                minPoints = new List<Point>();
            }

            int numMinPoints = minPoints.Count;
            int numMaxPoints = maxPoints.Count;
            int numContours = Math.Max(numMinPoints, numMaxPoints);
            int numInterpolatedPoints = interpolatedPoints.Count;

            // we need contours lists to represent two sets, but they might not be equal length - some list may have less points then others - then we interpolate from last points of lesser list
            // we have to be able to interpolate with a changing number of points in the lists (unless you want flickering)
            if (numInterpolatedPoints < numContours)
            {
                interpolatedPoints.InsertRange(numInterpolatedPoints, new Point[(numContours - numInterpolatedPoints)]);
            }

            if (numInterpolatedPoints > numContours)
            {
                interpolatedPoints.RemoveRange(numContours, numInterpolatedPoints - numContours);
            }

            for (int contourIndex = 0; contourIndex < Math.Min(numMinPoints, numMaxPoints); contourIndex++)
            {
                interpolatedPoints[contourIndex] = new Point(minPoints[contourIndex].X * q + maxPoints[contourIndex].X * p, minPoints[contourIndex].Y * q + maxPoints[contourIndex].Y * p);
            }

            if (numMinPoints < numMaxPoints)
            {
                Point onePastLastMinPoint = numMinPoints > 0 ? minPoints[numMinPoints - 1] : new Point(0d, 0d);

                for (int contourIndex = numMinPoints; contourIndex < numMaxPoints; contourIndex++)
                {
                    interpolatedPoints[contourIndex] = new Point(onePastLastMinPoint.X * q + maxPoints[contourIndex].X * p, onePastLastMinPoint.Y * q + maxPoints[contourIndex].Y * p);
                }
            }

            if (numMinPoints > numMaxPoints)
            {
                Point onePastLastMaxPoint = numMaxPoints > 0 ? maxPoints[numMaxPoints - 1] : new Point(0d, 0d);

                for (int contourIndex = numMaxPoints; contourIndex < numMinPoints; contourIndex++)
                {
                    interpolatedPoints[contourIndex] = new Point(minPoints[contourIndex].X * q + onePastLastMaxPoint.X * p, minPoints[contourIndex].Y * q + onePastLastMaxPoint.Y * p);
                }
            }

            return interpolatedPoints;
        }

        /// <summary>
        /// Interpolates two lists of points.
        /// </summary>
        /// <typeparam name="T">The generic type of the data to interpolate.</typeparam>
        /// <param name="interpolatedValues">The list to hold the results of the interpolation.</param>
        /// <param name="p">A value [0,1] for which to interpolate the points between the min points (p = 0) and the max points (p = 1).</param>
        /// <param name="minValues">The list holding the min values to interpolate from.</param>
        /// <param name="maxValues">The list holding the max values to interpolate to.</param>
        /// <param name="createEmpty">Should return an empty object indicating a zero element.</param>
        /// <param name="interpolate">p,q,T,T => T</param>
        /// <returns>The given interpolatedValues object with interpolated generic data.</returns>
        public static List<T> InterpolateValues<T>(List<T> interpolatedValues, double p, List<T> minValues, List<T> maxValues, Func<T> createEmpty, Func<double, double, T, T, T> interpolate)
        {
            double q = 1d - p;

            if (interpolatedValues == null)
            {
                interpolatedValues = new List<T>();
            }

            if (minValues == null)
            {
                minValues = new List<T>();
            }

            int numMinValues = minValues.Count;
            int numMaxValues = maxValues.Count;
            int numValues = Math.Max(numMinValues, numMaxValues);

            if (interpolatedValues.Count < numValues)
            {
                interpolatedValues.InsertRange(interpolatedValues.Count, new T[numValues - interpolatedValues.Count]);
            }

            if (interpolatedValues.Count > numValues)
            {
                interpolatedValues.RemoveRange(numValues, interpolatedValues.Count - numValues);
            }

            for (int valueIndex = 0; valueIndex < Math.Min(numMinValues, numMaxValues); valueIndex++)
            {
                interpolatedValues[valueIndex] = interpolate(p, q, minValues[valueIndex], maxValues[valueIndex]);
            }

            if (numMinValues < numMaxValues)
            {
                T onePastLastMinValue = numMinValues > 0 ? minValues[numMinValues - 1] : createEmpty();

                for (int valueIndex = numMinValues; valueIndex < numMaxValues; valueIndex++)
                {
                    interpolatedValues[valueIndex] = interpolate(p, q, onePastLastMinValue, maxValues[valueIndex]);
                }
            }

            if (numMinValues > numMaxValues)
            {
                T onePastLastMaxValue = numMaxValues > 0 ? maxValues[numMaxValues - 1] : createEmpty();

                for (int valueIndex = numMaxValues; valueIndex < numMinValues; valueIndex++)
                {
                    interpolatedValues[valueIndex] = interpolate(p, q, minValues[valueIndex], onePastLastMaxValue);
                }
            }

            return interpolatedValues;
        }
    }
}
