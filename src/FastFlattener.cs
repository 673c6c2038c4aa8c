/*
 * Reduces a polyline to the indices of the points it needs to stay within a distance tolerance,
 * using a recursive farthest-point split in the style of Ramer–Douglas–Peucker. Coordinates come
 * either from two parallel arrays or from a list of per-point double arrays, whose columns are
 * chosen by index or by the point0/useX0AsX1 flags. Each public FastFlatten trims NaN points from
 * both ends and adds the first kept index. FastFlattenRecursive then appends the interior indices
 * in ascending order, and the last index goes in after that. ChunkedFastFlatten cuts long ranges
 * into pieces sized by FlattenerSettings.Instance.ChunkingAmount and appends every piece's indices
 * to one list.
 */
using System.Collections.Generic;

namespace Infragistics
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class FastFlattener
    {
        private FastFlattener() { }

        /// <summary>
        /// Appends to result and returns that same list. b and e are inclusive bounds into X and Y,
        /// and E is the tolerance in coordinate units. An empty range (b &gt; e) adds nothing.
        /// </summary>
        public static List<int> FastFlatten(List<int> result, double[] X, double[] Y, int b, int e, double E)
        {
            if (b > e)
                return result;
            double x0 = X[b];
            double y0 = Y[b];
            // Skips leading points whose x or y is NaN. The b < e guard stops the scan at e, so
            // the two trimming loops can never cross.
            while ((double.IsNaN(x0) || double.IsNaN(y0)) && b < e)
            {
                b++;
                x0 = X[b];
                y0 = Y[b];
            }
            double x1 = X[e];
            double y1 = Y[e];
            // Skips trailing NaN points in the same way, moving e back toward b.
            while ((double.IsNaN(x1) || double.IsNaN(y1)) && b < e)
            {
                e--;
                x1 = X[e];
                y1 = Y[e];
            }
            // Only one index is left after trimming, so it is added once rather than as both
            // endpoints.
            if (b == e)
            {
                result.Add(b);
                return result;
            }
            // The recursion adds only interior indices, so the endpoints are added before and
            // after it. That order keeps the whole list in ascending index order.
            result.Add(b);

            FastFlattenRecursive(result, X, Y, b, e, E);

            result.Add(e);
            return result;
        }

        /// <summary>
        /// Maps the flags to bucket columns before flattening. point0 reads columns 0 and 1.
        /// Otherwise useX0AsX1 reads columns 0 and 2, and without it columns 2 and 3. The
        /// list-filling overload further down uses the same mapping.
        /// </summary>
        public static IList<int> FastFlatten(int count, List<double[]> buckets, bool point0, bool useX0AsX1, double resolution)
        {
            int xIndex, yIndex;
            if (point0)
            {
                xIndex = 0; yIndex = 1;
            }
            else
            {
                if (useX0AsX1)
                {
                    xIndex = 0; yIndex = 2;
                }
                else
                {
                    xIndex = 2; yIndex = 3;
                }
            }
            return FastFlatten(count, buckets, xIndex, yIndex, resolution);
        }

        /// <summary>
        /// Flattens all count points of buckets into a new list, chunk by chunk. A count of zero
        /// gives e = -1 and so an empty list.
        /// </summary>
        public static IList<int> ChunkedFastFlatten(int count, List<double[]> buckets, bool point0, bool useX0AsX1, double resolution)
        {
            return ChunkedFastFlatten(new List<int>(), buckets, point0, useX0AsX1, 0, count - 1, resolution);
        }

        /// <summary>
        /// Uses explicit column indices and flattens the whole range 0..count-1 in one pass, with
        /// no chunking.
        /// </summary>
        public static IList<int> FastFlatten(int count, List<double[]> buckets, int xIndex, int yIndex, double resolution)
        {
            List<int> result = new List<int>();
            FastFlatten(result, buckets, xIndex, yIndex, 0, count - 1, resolution);
            return result;
        }

        public static IList<int> ChunkedFastFlatten(List<int> result, List<double[]> buckets, bool point0, bool useX0AsX1, int b, int e, double E)
        {
            // Reads the shared setting on every call, so a change to ChunkingAmount takes effect
            // on the next call.
            int cA = FlattenerSettings.Instance.ChunkingAmount;
            // A chunking amount of zero flattens the whole range as one chunk.
            if (cA == 0 || e-b+1 <= cA)
                return FastFlatten(result, buckets, point0, useX0AsX1, b, e, E);
            
            List<int> finalResult = result;
            // A negative chunking amount turns flattening off: every index from b to e is added
            // unchanged.
            if (cA < 0) {
                for (int i = b; i <= e; i++)
                    finalResult.Add(i);
                return finalResult;
            }

            int currentStart = b;
            int endPoint = e;
            int remainingPointAmount = endPoint - currentStart + 1;
            // Each chunk is flattened on its own, so its first and last non-NaN indices are kept
            // and no simplification spans a chunk boundary. Example with b = 0, e = 6999 and the
            // default 3000: chunks 0..2999 and 3000..5999 come from the else branch, then the
            // remainder 6000..6999 from the first branch.
            while (remainingPointAmount > 0) {
                if (remainingPointAmount <= cA)
                {
                    FastFlatten(finalResult, buckets, point0, useX0AsX1, currentStart, endPoint, E);
                    currentStart = endPoint + 1;
                }
                else
                {
                    int chunkEnd = currentStart + cA - 1; 
                    FastFlatten(finalResult, buckets, point0, useX0AsX1, currentStart, chunkEnd, E);
                    currentStart = chunkEnd + 1;
                }

                remainingPointAmount = endPoint - currentStart + 1;
            }

            return finalResult;
        }

        /// <summary>
        /// Same column mapping as the count-based overload, but it appends into the caller's list
        /// over the inclusive range b..e.
        /// </summary>
        public static List<int> FastFlatten(List<int> result, List<double[]> buckets, bool point0, bool useX0AsX1, int b, int e, double E)
        {
            int xIndex, yIndex;
            if (point0)
            {
                xIndex = 0; yIndex = 1;
            }
            else
            {
                if (useX0AsX1)
                {
                    xIndex = 0; yIndex = 2;
                }
                else
                {
                    xIndex = 2; yIndex = 3;
                }
            }
            return FastFlatten(result, buckets, xIndex, yIndex, b, e, E);
        }

        /// <summary>
        /// Bucket-based counterpart of the array overload. The NaN trimming and endpoint handling
        /// are the same, with coordinates read from buckets[i][xIndex] and buckets[i][yIndex].
        /// </summary>
        public static List<int> FastFlatten(List<int> result, List<double[]> buckets, int xIndex, int yIndex, int b, int e, double E)
        {
            if (b > e)
                return result;
            double[] p0 = buckets[b];
            double x0 = p0[xIndex];
            double y0 = p0[yIndex];
            while ((double.IsNaN(x0) || double.IsNaN(y0)) && b < e)
            {
                b++;
                double[] np0 = buckets[b];
                x0 = np0[xIndex];
                y0 = np0[yIndex];
            }

            double[] p1 = buckets[e];
            double x1 = p1[xIndex];
            double y1 = p1[yIndex];
            while ((double.IsNaN(x1) || double.IsNaN(y1)) && b < e)
            {
                e--;
                double[] np1 = buckets[e];
                x1 = np1[xIndex];
                y1 = np1[yIndex];
            }
            if (b == e)
            {
                result.Add(b);
                return result;
            }
            result.Add(b);

            FastFlattenRecursive(result, buckets, xIndex, yIndex, b, e, E);
            result.Add(e);
            return result;
        }

        /// <summary>
        /// Finds the interior point farthest from the segment joining the current endpoints. If
        /// that point's squared distance is at least E*E, the method recurses on both halves around
        /// it; otherwise every point strictly between b and e is dropped. The left half, the split
        /// index and the right half are appended in that order, so the output stays sorted.
        /// </summary>
        static void FastFlattenRecursive(List<int> result, double[] X, double[] Y, int b, int e, double E)
        {
            double x0 = X[b];
            double y0 = Y[b];
            while ((double.IsNaN(x0) || double.IsNaN(y0)) && b < e)
            {
                b++;
                x0 = X[b];
                y0 = Y[b];
            }
            double x1 = X[e];
            double y1 = Y[e];
            while ((double.IsNaN(x1) || double.IsNaN(y1)) && b < e)
            {
                e--;
                x1 = X[e];
                y1 = Y[e];
            }
            // With no point strictly between b and e, there is nothing to test.
            if (b + 1 >= e)
                return;
            int index = -1;
            // Distances are compared squared, so the threshold is E squared: with E = 2, a point
            // must be at least 4 squared units away. Because the test is >=, a point exactly at
            // the tolerance is kept, and among equal maxima the later index wins.
            double maxDistance = E*E;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double det = dx * dx + dy * dy;
            // Coinciding endpoints give no direction to project onto, so each point's distance to
            // the end point is used instead.
            if (det == 0.0)
            {
                for (int i = b + 1; i < e; i++)
                {
                    double x = X[i];
                    double y = Y[i];
                    if (!double.IsNaN(x) && !double.IsNaN(y))
                    {
                        double vx = x1 - x;
                        dy = y1 - y;
                        double distance = vx * vx + dy * dy;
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
                    double x = X[i];
                    double y = Y[i];
                    if (!double.IsNaN(x) && !double.IsNaN(y))
                    {
                        double dist = double.NaN;

                        double vx1 = X[i] - x0;
                        double vy1 = Y[i] - y0;
                        // num is the dot product of the segment with the vector from its start to
                        // the point, and num / len2 is the projection parameter along the segment.
                        // num <= 0 means the foot falls before the start and num >= len2 means
                        // past the end. In both cases the nearer endpoint gives the distance.
                        double num = vx0 * vx1 + vy0 * vy1;                        
                        if (num <= 0.0)
                        {
                            double v0 = x0 - x;
                            dy = y0 - y;
                            dist = v0 * v0 + dy * dy;
                        }
                        else
                        {
                            double len2 = vx0 * vx0 + vy0 * vy0;
                            if (len2 <= num)
                            {
                                double v1 = x1 - x;
                                dy = y1 - y;
                                dist = v1 * v1 + dy * dy;
                            }
                            else
                            {
                                // Example: segment (0,0)-(10,0) and point (5,3) give num = 50,
                                // len2 = 100 and t2 = 0.5. The foot is (5,0) and the squared
                                // distance is 9, which passes E = 2 (threshold 4).
                                double t2 = num / len2;
                                double v2 = x0 + t2 * vx0 - x;
                                dy = y0 + t2 * vy0 - y;
                                dist = v2 * v2 + dy * dy;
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

            // index stays -1 when no interior point reached the threshold, so this branch ends
            // with only its endpoints kept.
            if (index != -1)
            {
                FastFlattenRecursive(result, X, Y, b, index, E);
                result.Add(index);
                FastFlattenRecursive(result, X, Y, index, e, E);
            }
        }

        /// <summary>
        /// Bucket-based twin of the array recursion, with the same geometry and coordinates read
        /// through the xIndex and yIndex columns.
        /// </summary>
        static void FastFlattenRecursive(List<int> result, List<double[]> buckets, int xIndex, int yIndex, int b, int e, double E)
        {
            double[] p0 = buckets[b];
            double x0 = p0[xIndex];
            double y0 = p0[yIndex];
            // x0 != x0 is true only for NaN, so this is the same NaN test that the array version
            // makes with double.IsNaN.
            while ((x0 != x0 || y0 != y0) && b < e)
            {
                b++;
                double[] np0 = buckets[b];
                x0 = np0[xIndex];
                y0 = np0[yIndex];
            }
            double[] p1 = buckets[e];
            double x1 = p1[xIndex];
            double y1 = p1[yIndex];
            while ((x1 != x1 || y1 != y1) && b < e)
            {
                e--;
                double[] np1 = buckets[e];
                x1 = np1[xIndex];
                y1 = np1[yIndex];
            }
            if (b + 1 >= e)
                return;
            int index = -1;
            double maxDistance = E*E;
            double dx = x1 - x0;
            double dy = y1 - y0;
            double det = dx * dx + dy * dy;
            if (det == 0.0)
            {
                for (int i = b + 1; i < e; i++)
                {
                    double[] nd = buckets[i];
                    double x = nd[xIndex];
                    double y = nd[yIndex];
                    if (x == x && y == y)
                    {
                        double vx = x1 - x;
                        dy = y1 - y;
                        double distance = vx * vx + dy * dy;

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
                    double[] nd = buckets[i];
                    double x = nd[xIndex];
                    double y = nd[yIndex];
                    if (x == x && y == y)
                    {
                        double dist = double.NaN;

                        double vx1 = x - x0;
                        double vy1 = y - y0;
                        double num = vx0 * vx1 + vy0 * vy1;
                        if (num <= 0.0)
                        {
                            double tvx = x0 - x;
                            dy = y0 - y;
                            dist = tvx * tvx + dy * dy;
                        }
                        else
                        {
                            double len2 = vx0 * vx0 + vy0 * vy0;
                            if (len2 <= num)
                            {
                                double tvx = x1 - x;
                                dy = y1 - y;
                                dist = tvx * tvx + dy * dy;
                            }
                            else
                            {
                                double t2 = num / len2;

                                double tvx = x0 + t2 * vx0 - x;
                                dy = y0 + t2 * vy0 - y;
                                dist = tvx * tvx + dy * dy;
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
                FastFlattenRecursive(result, buckets, xIndex, yIndex, b, index, E);
                result.Add(index);
                FastFlattenRecursive(result, buckets, xIndex, yIndex, index, e, E);
            }
        }
    }
}
