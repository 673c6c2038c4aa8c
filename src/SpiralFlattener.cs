/*
 * Splits a spiral whose radius changes linearly with angle, from (startAngle, startRadius) to
 * (endAngle, endRadius), into chords. It returns the parameters in [0, 1] where each chord starts,
 * followed by 1. Intervals are refined from a stack until the area between the spiral arc and its
 * chord is at most error.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Infragistics
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SpiralFlattener
    {
        private SpiralFlattener() { }

        public static List<double> Spiral(double startAngle, double startRadius, double endAngle, double endRadius, double error)
        {
            // A NaN or non-positive tolerance is replaced by 1.
            if (double.IsNaN(error) || error <= 0)
                error = 1;
            List<double> result = new List<double>();
            // 0..1 represents the parameter along the range from the startPoint to the endPoint
            Stack<SpiralTodo> todo = new Stack<SpiralTodo>();               
            // Radius as a linear function of angle: r(t) = r0 + k t.
            double k = (endRadius - startRadius) / (endAngle - startAngle);
            double r0 = startRadius - k * startAngle;
            double ksq = k * k;
            double r0sq = r0 * r0;
            double r0k = r0 * k;
            todo.Push(new SpiralTodo { p0 = 0, p1 = 1 });
            while (todo.Count != 0)
            {
                SpiralTodo next = todo.Pop();
                double r0_0 = startRadius + next.p0 * (endRadius - startRadius);
                double t0 = startAngle + next.p0 * (endAngle - startAngle);
                double t0sq = t0 * t0;
                double t0cu = t0sq * t0;
                double r0_1 = startRadius + next.p1 * (endRadius - startRadius);
                double t1 = startAngle + next.p1 * (endAngle - startAngle);
                double t1sq = t1 * t1;
                double t1cu = t1sq * t1;
                // line is the area swept by the spiral, the integral of r(t)^2 / 2; with k = 0 it
                // reduces to a circular sector.
                double line;
                if (k == 0.0)
                {
                    line = r0sq * (t1 - t0) / 2.0 + r0k * (t1sq - t0sq) / 2.0 + ksq * (t1cu - t0cu) / 6.0;
                }
                else
                {
                    line = (Math.Pow(r0 + k * t1, 3) - Math.Pow(r0 + k * t0, 3)) / (6 * k);
                }
                // Triangle between the origin and the two chord endpoints; its gap to line is the
                // area the chord cuts off. Example on a unit circle from 0 to pi/2: 0.785 - 0.5 =
                // 0.285, so an error of 0.1 splits once. Each half then gives 0.393 - 0.354 =
                // 0.039, returning 0, 0.5, 1.
                double area = 0.5 * r0_0 * r0_1 * Math.Sin(t1 - t0);
                if (line - area > error)
                {
                    double mid = 0.5 * (next.p0 + next.p1);
                    // The right half is pushed first so the left half pops first, which keeps the
                    // start parameters in ascending order.
                    todo.Push(new SpiralTodo { p0 = mid, p1 = next.p1 });
                    todo.Push(new SpiralTodo { p0 = next.p0, p1 = mid });
                }
                else
                {
                    result.Add(next.p0);
                }
            }
            result.Add(1);
            return result;
        }
    }
}
