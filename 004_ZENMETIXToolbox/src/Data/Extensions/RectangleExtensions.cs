/*
 * Grows a Rectangle to the bounding box of itself and another. Expand copies the second rectangle
 * when the first equals Rectangle.Empty; otherwise it widens along X and then Y, taking the
 * smaller left or top edge and the larger right or bottom edge.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Security.Permissions;


namespace ZENMETIX.Toolbox.Data.Extensions
{
   public static class RectangleExtensions
   {
      [ExcludeFromCodeCoverage]
      public static Rectangle Expand(this Rectangle r1, Rectangle r2)
      {
         // An empty start is replaced outright, so bounds accumulated from Rectangle.Empty do not
         // pull in the origin.
         if (r1 == Rectangle.Empty)
         {
            r1.X = r2.X;
            r1.Y = r2.Y;
            r1.Width = r2.Width;
            r1.Height = r2.Height;
         }
         else
         {
            r1 = r1.ExpandXAxis(r2);
            r1 = r1.ExpandYAxis(r2);
         }
         return r1;
      }

      [ExcludeFromCodeCoverage]
      [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
      [EnvironmentPermissionAttribute(SecurityAction.InheritanceDemand, Unrestricted = true)]
      public static Rectangle ExpandXAxis(this Rectangle r1, Rectangle r2)
      {
         // Both right edges are taken before X may move, so the original right edge is kept.
         int r1_right = r1.X + r1.Width;
         int r2_right = r2.X + r2.Width;
         if (r2.X < r1.X)
         {
            r1.X = r2.X;
         }
         // Example: r1 X=10 W=5 (right 15) and r2 X=0 W=8 (right 8) give X=0 and Width 15 - 0 =
         // 15.
         r1.Width = ( r1_right > r2_right ? r1_right : r2_right ) - r1.X;
         return r1;
      }

      [ExcludeFromCodeCoverage]
      [EnvironmentPermissionAttribute(SecurityAction.InheritanceDemand, Unrestricted = true)]
      [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
      public static Rectangle ExpandYAxis(this Rectangle r1, Rectangle r2)
      {
         int r1_bottom = r1.Y + r1.Height;
         int r2_bottom = r2.Y + r2.Height;
         if (r2.Y < r1.Y)
         {
            r1.Y = r2.Y;
         }
         // Same rule as on X: r1 Y=4 H=2 (bottom 6) and r2 Y=1 H=10 (bottom 11) give Y=1 and
         // Height 11 - 1 = 10.
         r1.Height = ( r1_bottom > r2_bottom ? r1_bottom : r2_bottom ) - r1.Y;
         return r1;
      }
   }
}
