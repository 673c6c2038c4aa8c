using System;
using System.Collections.Generic;
using System.Linq;

#if !NEW_API && !XBAP
using System.Windows;
#else
using System.Drawing;

using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
using Rect = System.Drawing.RectangleF;

#endif

namespace Infragistics
{
    /// <summary>
    /// <see cref="T:System.Windows.Rect"/> utility methods.
    /// </summary>
    public static class RectUtil
    {
        /// <summary>
        /// Returns the center of the rectangle.
        /// </summary>
        /// <remarks>
        /// If the input rectangle is empty then the function returns a point with NaN coordinates.
        /// </remarks>
        /// <param name="rect">an instance of <see cref="T:System.Windows.Rect"/>.</param>
        /// <returns>the center of the rectangle.  A point with NaN coordinates if the rectangle is Rect.Empty.</returns>
        public static Point GetCenter(this Rect rect)
        {
            if (rect.IsEmpty)
                return new Point(double.NaN, double.NaN);

            return new Point(0.5 * (rect.Left + rect.Right), 0.5 * (rect.Bottom + rect.Top));
        }

        /// <summary>
        /// Returns the area of the rectangle.
        /// </summary>
        /// <remarks>
        /// Area is Width * Height.
        /// </remarks>
        /// <param name="rect">an instance of <see cref="T:System.Windows.Rect"/>.</param>
        /// <returns>the area of the rectangle as Width * Height.</returns>
        public static double GetArea(this Rect rect)
        {
            if (rect.IsEmpty)
                return 0;
            return rect.Width * rect.Height;
        }

        /// <summary>
        /// Duplicates a Rect.
        /// </summary>
        /// <remarks>
        /// This method is useful for structures like Rect where it is important to create a copy of the structure 
        /// rather than simply referring to the same structure.
        /// </remarks>
        /// <param name="rect">an instance of <see cref="T:System.Windows.Rect"/>.</param>
        /// <returns>a copy of the rectangle.</returns>
        public static Rect Duplicate(this Rect rect)
        {
            if (rect.IsEmpty)
                return rect;
            return new Rect(rect.Left, rect.Top, rect.Width, rect.Height);
        }
        /// <summary>
        /// Given a rectangle and an anchor point outside the rectangle, returns the point of 
        /// intersection with the rectangle of a line drawn from the anchor point towards the
        /// center of the rectangle.
        /// </summary>
        /// <remarks>
        /// If the anchor point is inside the rectangle, then that point is returned.
        /// </remarks>
        /// <param name="rect">a rectangle.</param>
        /// <param name="anchor">a point outside the rectangle from which to calculate the leader point.</param>
        /// <returns>the point of interesection with the rectangle.</returns>
        public static Point GetLeader(this Rect rect, Point anchor)
        {
            if (rect.Contains(anchor))
                return (anchor);

            Point ctr = new Point(rect.Left + 0.5 * rect.Width, rect.Top + 0.5 * rect.Height);
            Point delta = new Point(
                anchor.X - ctr.X,
                anchor.Y - ctr.Y);

            double t, Y;
            // point a is intersection with left side
            if (delta.X != 0)
            {
                t = (rect.Left - ctr.X) / delta.X;
                Y = ctr.Y + t * delta.Y;
                if (Y > rect.Top && Y < rect.Bottom)
                {
                    if (t > 0)
                        return new Point(rect.Left, Y);
                    else
                        // the other side of the rect, to hit a point rather than it's opposite
                        return new Point(rect.Right, ctr.Y - t * delta.Y);
                }
            }

            t = (rect.Top - ctr.Y) / delta.Y;
            double X = ctr.X + t * delta.X;
            if (t > 0)
                return new Point(X, rect.Top);
            else
                // the other side of the rect, to hit a point rather than it's opposite
                // this happens when delta.y == 0.0 (horizontal) and t == -inf
                return new Point(ctr.X - t * delta.X, rect.Bottom);
        }
        /// <summary>
        /// Given a rectangle and a Point, determines the squared distance of the point outside the rectangle.
        /// </summary>
        /// <remarks>
        /// If the rectangle is Empty NaN is returned.
        /// If the point is inside the rectangle 0 is returned.
        /// </remarks>
        /// <param name="rect">a rectangle.</param>
        /// <param name="pt">a point.</param>
        /// <returns>
        /// the squared distance of the point from the edge of the rectangle in the domain of the rectangle's ancestors.
        /// </returns>
        public static double GetDistanceSquared(this Rect rect, Point pt)
        {
            if (rect.IsEmpty)
                return double.NaN;

            return GetDistanceSquared(rect, pt.X, pt.Y);
        }

        /// <summary>
        /// Given a rectangle and a Rect, determines the squared distance of the nearest corner outside the rectangle.
        /// </summary>
        /// <remarks>
        /// If the supplied rectangle is Empty then PositiveInfinity is returned.
        /// </remarks>
        /// <example>
        /// <code>
        /// Rect rc1 = new Rect(0,0,4,3);
        /// 
        /// // if there is an intersection between the two rectangles then the distance returned is 0.
        /// Rect rc2 = new Rect(3,1,4,2);
        /// double d0 = rc1.GetDistanceSquared(rc2);
        /// 
        /// // if there is no intersection between the two rectangles then d1 returns the squared distance of the rc2 from rc1.
        /// Rect rc3 = new Rect(7,6,4,2);
        /// double d1 = rc1.GetDistanceSquared(rc3);
        /// </code>
        /// </example>
        /// <param name="rect">a rectangle.</param>
        /// <param name="rc">a second rectangle.</param>
        /// <returns>
        /// the squared distance of the nearest corner of the second rectangle from the first in the domain of the first rectangle's ancestors.
        /// </returns>
        public static double GetDistanceSquared(this Rect rect, Rect rc)
        {
            if (rect.IsEmpty)
                return double.PositiveInfinity;

            if (rect.IntersectsWith(rc))
                return 0;

            double dd2 = GetDistanceSquared(rect, rc.Left, rc.Top);
            if (dd2 == 0)
                return dd2;
            dd2 = Math.Min(dd2, GetDistanceSquared(rect, rc.Left, rc.Bottom));
            if (dd2 == 0)
                return dd2;

            dd2 = Math.Min(dd2, GetDistanceSquared(rect, rc.Right, rc.Bottom));
            if (dd2 == 0)
                return dd2;

            dd2 = Math.Min(dd2, GetDistanceSquared(rect, rc.Right, rc.Top));
            if (dd2 == 0)
                return dd2;

            dd2 = Math.Min(dd2, GetDistanceSquared(rc, rect.Left, rect.Top));
            if (dd2 == 0)
                return dd2;

            dd2 = Math.Min(dd2, GetDistanceSquared(rc, rect.Left, rect.Bottom));
            if (dd2 == 0)
                return dd2;

            dd2 = Math.Min(dd2, GetDistanceSquared(rc, rect.Right, rect.Bottom));
            if (dd2 == 0)
                return dd2;

            dd2 = Math.Min(dd2, GetDistanceSquared(rc, rect.Right, rect.Top));
            if (dd2 == 0)
                return dd2;

            return dd2;
        }

        private static double GetDistanceSquared(this Rect rc, double X, double Y)
        {
            double dx = X - rc.Left;
            double dy = Y - rc.Top;
            double cdx = rc.Width * dx;
            double cdy = rc.Height * dy;
            if (cdx > 0)
            {
                double w2 = rc.Width * rc.Width;
                if (cdx < w2)
                    dx -= cdx / w2 * rc.Width;
                else
                    dx -= rc.Width;
            }

            if (cdy > 0)
            {
                double h2 = rc.Height * rc.Height;
                if (cdy < h2)
                    dy -= cdy / h2 * rc.Height;
                else
                    dy -= rc.Height;
            }

            return dx * dx + dy * dy;
        }

        /// <summary>
        /// Determines if the first rectangle contains the second.
        /// </summary>
        /// <remarks>
        /// Rect.Contains() will determine if the edges of a Rect touch the edges of another then the we say
        /// that they do not contain each other (false).  This method will state that they do (true).
        /// </remarks>
        /// <remarks>
        /// This method will return false if either of the rectangles is <see cref="F:System.Windows.Rect.Empty"/>.
        /// </remarks>
        /// <param name="rect">a rectangle.</param>
        /// <param name="rc">a second rectangle.</param>
        /// <returns>true if the first rectangle contains the second.</returns>
        public static bool Contains(this Rect rect, Rect rc)
        {
            if (rect.IsEmpty || rc.IsEmpty)
                return false;

            if (rect.Left > rc.Left)
                return false;

            if (rect.Right < rc.Right)
                return false;

            if (rect.Top > rc.Top)
                return false;

            if (rect.Bottom < rc.Bottom)
                return false;

            return true;
        }

        /// <summary>
        /// Determines if the first rectangle intersects the second.
        /// </summary>
        /// <remarks>
        /// Rect.IntersectsWith() will determine if the edges of a Rect touch the edges of another then the we say
        /// that they do intersect (true).  This means that with this method Rect.IntersectsWith(element) when called
        /// on identical 0 size rectangles will return true, which is probably not what you want.
        /// The method will also return false if the Width or Height are Infinity.  This prevents calculations between
        /// large off screen images from consuming CPU.
        /// </remarks>
        /// <remarks>
        /// This method will return false if either of the rectangles is <see cref="F:System.Windows.Rect.Empty"/>.
        /// </remarks>
        /// <param name="rect">a rectangle.</param>
        /// <param name="rc">a second rectangle.</param>
        /// <returns>true if the first rectangle contains at least some of the second.</returns>
        public static bool IntersectsWith(this Rect rect, Rect rc)
        {
            if (rect.IsEmpty || rc.IsEmpty)
                return false;

            if (rect.Right < rc.Left)
                return false;

            if (rect.Left > rc.Right)
                return false;

            if (rect.Top > rc.Bottom)
                return false;

            if (rect.Bottom < rc.Top)
                return false;

            return true;
        }

        /// <summary>
        /// Determines the area of intersection between two rectangles.
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <param name="rc">a second rectangle.</param>
        /// <returns>the area of intersection.</returns>
        public static double IntersectionArea(this Rect rect, Rect rc)
        {
            if (rect.IsEmpty || rc.IsEmpty)
                return 0;

            double cx = Math.Min(rect.Right, rc.Right) - Math.Max(rect.Left, rc.Left);
            if (cx <= 0)
                return 0;

            double cy = Math.Min(rect.Bottom, rc.Bottom) - Math.Max(rect.Top, rc.Top);
            if (cy <= 0)
                return 0;

            return cx * cy;
        }

        /// <summary>
        /// Returns a rectangle inflated from this rectangle equally in all directions.
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <param name="width">amount to inflate the width.</param>
        /// <param name="height">amount to inflate the height.</param>
        /// <returns>an inflated rectangle.</returns>
        public static Rect GetInflated(this Rect rect, double width, double height)
        {
            if (rect.IsEmpty)
                return rect;

            // Changed the code to always return a positive width/height size.
            return new Rect(rect.X - width, rect.Y - height, Math.Max(0, rect.Width + 2 * width), Math.Max(0, rect.Height + 2 * height));
        }

        /// <summary>
        /// Increases the rectangle by the specified amount in both directions.
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <param name="dx">amount to change each side horizontally.</param>
        /// <param name="dy">amount to change each side vertically.</param>
        /// <returns>an inflated rectangle in the same space as the original.</returns>
        public static Rect InflateBy(Rect rect, double dx, double dy)
        {
            rect.X -= dx;
            rect.Y -= dy;

            double width = rect.Width + 2 * dx;
            double height = rect.Height + 2 * dy;

            rect.Width = (width > 1) ? width : 1;
            rect.Height = (height > 1) ? height : 1;

            return rect;
        }

        public static Rect Inflate(this Rect rect, double dx, double dy)
        {
            rect.X -= dx;
            rect.Y -= dy;

            double width = rect.Width + 2 * dx;
            double height = rect.Height + 2 * dy;

            rect.Width = (width > 1) ? width : 1;
            rect.Height = (height > 1) ? height : 1;

            return rect;
        }

        public static Rect Inflate(this Rect rect, double thickness)
        {
            double left = rect.X - thickness;
            double top = rect.Y - thickness;
            double w = rect.Width + thickness + thickness;
            double h = rect.Height + thickness + thickness;

            double width = (w > 0) ? w : 0d;
            double height = (h > 0) ? h : 0d;

            return new Rect(left, top, width, height);
        }

        public static Rect Inflate(this Rect rect, Thickness thickness)
        {
            rect.X -= thickness.Left;
            rect.Y -= thickness.Top;

            double width = rect.Width + thickness.Left + thickness.Right;
            double height = rect.Height + thickness.Top + thickness.Bottom;

            rect.Width = (width > 0) ? width : 0;
            rect.Height = (height > 0) ? height : 0;

            return rect;
        }

        public static Rect InflateBy(Rect rect, Thickness thickness)
        {
            rect.X -= thickness.Left;
            rect.Y -= thickness.Top;

            double width = rect.Width + thickness.Left + thickness.Right;
            double height = rect.Height + thickness.Top + thickness.Bottom;

            rect.Width = (width > 0) ? width : 0;
            rect.Height = (height > 0) ? height : 0;

            return rect;
        }

        /// <summary>
        /// Decreases the rectangles dimensions by the specified thickness.
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <param name="thickness">an amount to decrese by.</param>
        /// <returns>a deflated rectangle bu the amount specified.</returns>
        public static Rect Deflate(this Rect rect, Thickness thickness)
        {
            rect.X += thickness.Left;
            rect.Y += thickness.Top;

            double width = rect.Width - thickness.Left - thickness.Right;
            double height = rect.Height - thickness.Top - thickness.Bottom;

            rect.Width = (width > 0) ? width : 0;
            rect.Height = (height > 0) ? height : 0;

            return rect;
        }

        /// <summary>
        /// Rounds the elements of a rectangle to the nearest whole number.
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <returns>a rectangle with whole number elements.</returns>
        public static Rect Round(this Rect rect)
        {
            rect.X = Math.Round(rect.X);
            rect.Y = Math.Round(rect.Y);
            rect.Width = Math.Round(rect.Width);
            rect.Height = Math.Round(rect.Height);
            return rect;
        }

        /// <summary>
        /// Returns true if the rectangle is a null rectangle.
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <returns>true if a null rectangle.</returns>
        /// <remarks>
        /// A null rectangle is one in which all of the X, Y, Width and Height properties are set to zero.  It
        /// implies that less than all of td these properties is zero should not be considered a null rectangle.
        /// </remarks>
        public static bool IsNull(this Rect rect)
        {
            return (rect.X == 0 && rect.Y == 0 && rect.Width == 0 && rect.Height == 0);
        }

        /// <summary>
        /// Creates a copy of the rectangle's size
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <returns>a Size constructed from the rectangle's size.</returns>
        public static Size Size(this Rect rect)
        {
            return new Size(rect.Width, rect.Height);
        }

        /// <summary>
        /// Normalize the width and height of a rectangle with respect to another rectangle.
        /// </summary>
        /// <param name="current">a rectangle to normalize relative to another.</param>
        /// <param name="rect">a rectangle containing the value to normalize with respect to.</param>
        /// <returns>a new rectangle that has all of its coordinates normalize with regard to the values 
        /// in the width and height of the paramaterized rectangle.</returns>
        public static Rect Normalize(this Rect current, Rect rect)
        {
            return Normalize(current, Size(rect));
        }

        /// <summary>
        /// Normalize the width and height of a rectangle with respect to another rectangle.
        /// </summary>
        /// <param name="current">a rectangle to normalize relative to another.</param>
        /// <param name="size">a size containing the value to normalize with respect to.</param>
        /// <returns>a new rectangle that has all of its coordinates normalized with regard to the values 
        /// in the width and height of the paramaterized size.</returns>
        public static Rect Normalize(this Rect current, Size size)
        {
            Rect rc = current;
            rc.X = current.X / size.Width;
            rc.Y = current.Y / size.Height;
            rc.Width = current.Width / size.Width;
            rc.Height = current.Height / size.Height;
            return rc;
        }

        /// <summary>
        /// Returns the top left corner of the rectangle
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <returns>the top left corner of the rectangle.</returns>
        public static Point GetTopLeft(this Rect rect)
        {
            return new Point(rect.X, rect.Y);
        }

        /// <summary>
        /// Returns the top right corner of the rectangle
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <returns>the top right corner of the rectangle.</returns>
        public static Point GetTopRight(this Rect rect)
        {
            return new Point(rect.X + rect.Width, rect.Y);
        }

        /// <summary>
        /// Returns the bottom left corner of the rectangle
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <returns>the bottom left corner of the rectangle.</returns>
        public static Point GetBottomLeft(this Rect rect)
        {
            return new Point(rect.X, rect.Y + rect.Height);
        }

        /// <summary>
        /// Returns the bottom right corner of the rectangle
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <returns>the bottom right corner of the rectangle.</returns>
        public static Point GetBottomRight(this Rect rect)
        {
            return new Point(rect.X + rect.Width, rect.Y + rect.Height);
        }

        /// <summary>
        /// Returns the corners of the rectangle
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <returns>the corners of the rectangle in the domain of the rectangle.</returns>
        public static List<Point> GetCorners(this Rect rect)
        {
            return new List<Point>
            {
                GetTopLeft( rect ),
                GetTopRight( rect ),
                GetBottomRight( rect ),
                GetBottomLeft( rect )
            };
        }

        /// <summary>
        /// Returns a rotated version of the rectangle.
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <param name="angle">an angle in degrees.</param>
        /// <returns>a rectangle that is the supplied rectangle rotated counter clockwise angle degrees about the center of the rectangle.</returns>
        public static Rect RotateAboutCenter(this Rect rect, double angle)
        {
            angle = CoreGeometryUtil.SimplifyAngle(angle);
            if (angle == 0 || angle == 180)
                return new Rect(rect.Left, rect.Top, rect.Width, rect.Height);

            Point ptc = rect.GetCenter();

            if (angle == 90 || angle == 270)
            {
                double hh = rect.Height / 2;
                double hw = rect.Width / 2;
                return new Rect(ptc.X - hh, ptc.Y - hw, rect.Height, rect.Width);
            }

            return RotateAboutPoint(rect, ptc.X, ptc.Y, angle);
        }

        /// <summary>
        /// Returns a rotated version of the rectangle.
        /// </summary>
        /// <param name="rect">a rectangle.</param>
        /// <param name="x">rotation center x.</param>
        /// <param name="y">rotation center y.</param>
        /// <param name="angle">an angle in degrees.</param>
        /// <returns>a rectangle that is the supplied rectangle rotated clockwise angle degrees.</returns>
        public static Rect RotateAboutPoint(this Rect rect, double x, double y, double angle)
        {
            List<Point> pts = rect.GetCorners();

            double a = MathUtil.Radians(angle);
            double cosA = Math.Cos(a);
            double sinA = Math.Sin(a);

            double min_x = double.MaxValue;
            double min_y = double.MaxValue;
            double max_x = double.MinValue;
            double max_y = double.MinValue;

            for (int ii = 0; ii < pts.Count; ii++)
            {
                Point pt = pts[ii];
                double new_x = cosA * (pt.X - x) - sinA * (pt.Y - y) + x;
                double new_y = sinA * (pt.X - x) + cosA * (pt.Y - y) + y;

                min_y = Math.Min(min_y, new_y);
                min_x = Math.Min(min_x, new_x);

                max_x = Math.Max(max_x, new_x);
                max_y = Math.Max(max_y, new_y);
            }

            return new Rect(min_x, min_y, max_x - min_x, max_y - min_y);
        }
    }
}
