/*
 * Simplifies a polyline given through coordinate delegates with the same recursive farthest-point
 * split as FastFlattener, and can turn the kept points into a smooth System.Windows.Media
 * PathFigure. The Flatten overloads all route through a private method taking getIndex, which maps
 * positions b..e to point indices. That lets one code path serve both plain index ranges and an
 * explicit index list, and the recorded results are mapped indices. Smooth with a resolution
 * flattens first, then passes only the kept points to the curve builder. The builder joins
 * consecutive points with quadratic end segments and cubic middle segments.
 */
using System.Windows.Media;
using System;
using System.Collections.Generic;

namespace Infragistics
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class Flattener
    {
        private Flattener() { }

        /// <summary>
        /// Flattens points 0..count-1 into a new list; a count of zero gives an empty result.
        /// </summary>
        public static IList<int> Flatten(int count, System.Func<int, double> X, System.Func<int, double> Y, double resolution)
        {
            IList<int> result = new List<int>();
            Flatten(result, X, Y, 0, count - 1, resolution);
            return result;
        }

        public static IList<int> Flatten(IList<int> result, System.Func<int, double> X, System.Func<int, double> Y, int b, int e, double E)
        {
            // Identity mapping: positions are the point indices themselves.
            return Flatten(result, i => { return i; }, X, Y, b, e, E);
        }

        /// <summary>
        /// Positions b..e index into indices, so both coordinate lookups and recorded results go
        /// through indices[i]. b and e must therefore lie inside that list.
        /// </summary>
        public static IList<int> Flatten(IList<int> result, IList<int> indices, System.Func<int, double> X, System.Func<int, double> Y, int b, int e, double E)
        {
            return Flatten(result, i => { return indices[i]; }, X, Y, b, e, E);
        }

        /// <summary>
        /// Trims NaN points from both ends, then records the first and last kept points around the
        /// recursive interior, in ascending position order.
        /// </summary>
        static IList<int> Flatten(IList<int> result, System.Func<int, int> getIndex, System.Func<int, double> X, System.Func<int, double> Y, int b, int e, double E)
        {            
            if (b > e)
                return result;
            double x0 = X(getIndex(b));
            double y0 = Y(getIndex(b));
            while ((double.IsNaN(x0) || double.IsNaN(y0)) && b < e)
            {
                b++;
                x0 = X(getIndex(b));
                y0 = Y(getIndex(b));
            }
            double x1 = X(getIndex(e));
            double y1 = Y(getIndex(e));
            while ((double.IsNaN(x1) || double.IsNaN(y1)) && b < e)
            {
                e--;
                x1 = X(getIndex(e));
                y1 = Y(getIndex(e));
            }
            if (b == e)
            {
                result.Add(getIndex(b));
                return result;
            }
            result.Add(getIndex(b));

            FlattenRecursive(result, getIndex, X, Y, b, e, E);

            result.Add(getIndex(e));

            return result;
        }

        /// <summary>
        /// Unlike FastFlattener, distances are not squared: values from MathUtil.Hypot are compared
        /// with E itself. The split, projection and recursion otherwise follow the same steps.
        /// </summary>
        static void FlattenRecursive(IList<int> result, System.Func<int, int> getIndex, System.Func<int, double> X, System.Func<int, double> Y, int b, int e, double E)
        {
            double x0 = X(getIndex(b));
            double y0 = Y(getIndex(b));
            while ((double.IsNaN(x0) || double.IsNaN(y0)) && b < e)
            {
                b++;
                x0 = X(getIndex(b));
                y0 = Y(getIndex(b));
            }
            double x1 = X(getIndex(e));
            double y1 = Y(getIndex(e));
            while ((double.IsNaN(x1) || double.IsNaN(y1)) && b < e)
            {
                e--;
                x1 = X(getIndex(e));
                y1 = Y(getIndex(e));
            }
            if (b + 1 >= e)
                return;
            int index = -1;
            // Starts at E, so only a point at least E away can become the split. Because the test
            // is >=, ties go to the later index.
            double maxDistance = E;
            double dx = x1 - x0;
            double dy = y1 - y0;
            // det is only tested for zero: coinciding endpoints switch to plain distance from the
            // end point.
            double det = MathUtil.Hypot(dx, dy);
            if (det == 0.0)
            {
                for (int i = b + 1; i < e; i++)
                {
                    double x = X(getIndex(i));
                    double y = Y(getIndex(i));
                    if (!double.IsNaN(x) && !double.IsNaN(y))
                    {
                        double vx = x1 - x;
                        double vy = y1 - y;
                        double distance = MathUtil.Hypot(vx, vy);
                        if (distance >= maxDistance)
                        {
                            maxDistance = distance;
                            index = i;
                        }
                    }
                }
            }
            else
            {
                double vx0 = x1 - x0;
                double vy0 = y1 - y0;
                for (int i = b + 1; i < e; i++)
                {
                    double x = X(getIndex(i));
                    double y = Y(getIndex(i));
                    if (!double.IsNaN(x) && !double.IsNaN(y))
                    {
                        double dist = double.NaN;

                        double vx1 = X(getIndex(i)) - x0;
                        double vy1 = Y(getIndex(i)) - y0;
                        // num / len2 is the point's projection parameter on the segment. At or
                        // below 0 the start point gives the distance, at or above 1 the end point
                        // does, and in between the foot of the perpendicular is used.
                        double num = vx0 * vx1 + vy0 * vy1;
                        if (num <= 0.0)
                        {
                            dist = MathUtil.Hypot(x0 - x, y0 - y);
                        }
                        else
                        {
                            double len2 = vx0 * vx0 + vy0 * vy0;
                            if (len2 <= num)
                            {
                                dist = MathUtil.Hypot(x1 - x, y1 - y);
                            }
                            else
                            {
                                double t2 = num / len2;
                                dist = MathUtil.Hypot(x0 + t2 * vx0 - x, y0 + t2 * vy0 - y);
                            }
                        }

                        if (dist >= maxDistance)
                        {
                            maxDistance = dist;
                            index = i;
                        }
                    }
                
                }
            }

            if (index != -1)
            {
                FlattenRecursive(result, getIndex, X, Y, b, index, E);
                // The split point is appended between the two halves, so results stay in position
                // order, and getIndex turns the position into the recorded index.
                result.Add(getIndex(index));
                FlattenRecursive(result, getIndex, X, Y, index, e, E);
            }
        }

        /// <summary>
        /// Flattens with the resolution tolerance, then smooths only the kept points, reading their
        /// coordinates through the kept index list.
        /// </summary>
        public static PathFigure Smooth(int count, System.Func<int, double> X, System.Func<int, double> Y, double resolution)
        {
            var indices = Flatten(count, X, Y, resolution);
            return Smooth(indices.Count,
                i => X(indices[i]),
                i => Y(indices[i]));
        }

        /// <summary>
        /// Builds a curve through every point in order, one segment per gap: a quadratic into point
        /// 1, cubics between the middle points, and a quadratic into the last point. At each
        /// interior point the tangent N is the unit vector from the previous point to the next, and
        /// control points lie on that tangent line.
        /// </summary>
        public static PathFigure Smooth(int count, System.Func<int, double> X, System.Func<int, double> Y)
        {
            PathFigure f = new PathFigure();
            f.StartPoint = new System.Windows.Point(X(0), Y(0));
            if (count < 3)
            {
                // too few points to curve: a run that flattens to two points stays a line
                if (count == 2)
                    f.Segments.Add(new LineSegment(new System.Windows.Point(X(1), Y(1)), true));
                return f;
            }

            int last = count - 1;
            System.Windows.Point p0 = new System.Windows.Point(X(0), Y(0));
            System.Windows.Point p1 = new System.Windows.Point(X(1), Y(1));
            System.Windows.Point p2 = new System.Windows.Point(X(2), Y(2));
            System.Windows.Point v1 = new System.Windows.Point(p1.X - p0.X, p1.Y - p0.Y);
            double nv1 = MathUtil.Hypot(v1.X, v1.Y);
            System.Windows.Point v2 = new System.Windows.Point(p2.X - p1.X, p2.Y - p1.Y);
            double nv2 = MathUtil.Hypot(v2.X, v2.Y);

            // The control distance along the tangent is (FIRST_FACTOR + RANGE_FACTOR * angle)
            // times the segment length, so it ranges from 0.15 to 0.6 of that length.
            double FIRST_FACTOR = 0.15;
            double RANGE_FACTOR = 0.45;

            System.Windows.Point N = new System.Windows.Point(p2.X - p0.X, p2.Y - p0.Y);
            double NN = MathUtil.Hypot(N.X, N.Y);
            N.X /= NN;
            N.Y /= NN;
            // The cosine of the turn at p1, halved and shifted by 0.5, maps [-1, 1] onto [0, 1].
            // Going straight gives 1 (factor 0.6), a right-angle turn gives 0.5 (0.375), and a
            // full reversal gives 0 (0.15).
            double angle = (v1.X * v2.X + v1.Y * v2.Y) / 2 / nv1 / nv2;
            angle += 0.5;
            QuadraticBezierSegment b = new QuadraticBezierSegment();
            // Places the control point behind p1 along the tangent, so the curve enters p1 heading
            // in direction N.
            b.Point1 = new System.Windows.Point(p1.X - N.X * (FIRST_FACTOR + RANGE_FACTOR * angle) * nv1, p1.Y - N.Y * (FIRST_FACTOR + RANGE_FACTOR * angle) * nv1);
            b.Point2 = p1;
            f.Segments.Add(b);
            // Runs last - 2 times, or not at all when count is 3. Each pass slides the three-point
            // window forward by one and emits the cubic from the new p0 to the new p1.
            for (int i = 1; i < last - 1; i++)
            {
                p0 = p1;
                p1 = p2;
                p2 = new System.Windows.Point(X(i + 2), Y(i + 2));
                v1 = v2;
                nv1 = nv2;
                v2 = new System.Windows.Point(p2.X - p1.X, p2.Y - p1.Y);
                nv2 = MathUtil.Hypot(v2.X, v2.Y);
                // Keeps the previous point's tangent and angle so this segment leaves p0 along the
                // direction the prior segment entered it, which makes the join smooth.
                System.Windows.Point p0_N = N;
                double p0_angle = angle;

                N = new System.Windows.Point(p2.X - p0.X, p2.Y - p0.Y);
                double p0p2_distance = MathUtil.Hypot(N.X, N.Y);
                N.X /= p0p2_distance;
                N.Y /= p0p2_distance;
                angle = (v1.X * v2.X + v1.Y * v2.Y) / 2 / nv1 / nv2;
                angle += 0.5;

                BezierSegment seg = new BezierSegment();
                seg.Point1 = new System.Windows.Point(p0.X + p0_N.X * (FIRST_FACTOR + RANGE_FACTOR * p0_angle) * nv1, p0.Y + p0_N.Y * (FIRST_FACTOR + RANGE_FACTOR * p0_angle) * nv1);
                // Both control points are scaled by nv1, the length of this segment from p0 to p1.
                seg.Point2 = new System.Windows.Point(p1.X - N.X * (FIRST_FACTOR + RANGE_FACTOR * angle) * nv1, p1.Y - N.Y * (FIRST_FACTOR + RANGE_FACTOR * angle) * nv1);
                seg.Point3 = p1;
                f.Segments.Add(seg);
            }
            p0 = p1;
            p1 = p2;
            v1 = v2;
            nv1 = nv2;
            System.Windows.Point last_p0_N = N;
            double last_p0_angle = angle;

            // Closing quadratic from the second-last point to the last, leaving along that point's
            // stored tangent.
            QuadraticBezierSegment c = new QuadraticBezierSegment();
            c.Point1 = new System.Windows.Point(p0.X + last_p0_N.X * (FIRST_FACTOR + RANGE_FACTOR * last_p0_angle) * nv1, p0.Y + last_p0_N.Y * (FIRST_FACTOR + RANGE_FACTOR * last_p0_angle) * nv1);
            c.Point2 = p1;
            f.Segments.Add(c);
            return f;
        }
    }
}
