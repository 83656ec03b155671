/*
 * Exposes two border rectangles and a dash-length list as properties that forward to static
 * UiFactory members; the two internal shape properties also write back to UiFactory.
 */
using System.Windows.Shapes;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

using EventBindings;

namespace FogIndex
{
    [AutoOpen]
    public static class Resources
    {
        /// <summary>
        /// dashedBorder reads DashedBorderStyle, which is a different member from the one
        /// DashedBorderShape reads and writes.
        /// </summary>
        public static Rectangle dashedBorder { get { return UiFactory.DashedBorderStyle; } } 
        internal static Rectangle DashedBorderShape { get { return UiFactory.DashedBorderRectangle; } set { UiFactory.DashedBorderRectangle = value; } }

        internal static FSharpList<double> DashPattern { get { return UiFactory.DashLengths; } }

        public static Rectangle solidBorder { get { return UiFactory.LightGrayBorderStyle; } }
        internal static Rectangle SolidBorderShape { get { return UiFactory.LightGrayBorderRectangle; } set { UiFactory.LightGrayBorderRectangle = value; } }
    }
}
