// Stand-in for the Silverlight runtime: the System.Windows.Media, .Media.Effects and .Shapes types
// that FogIndex and its host call, as plain values. It draws nothing.
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
        public static Color LightGray { get { return Color.FromArgb(255, 211, 211, 211); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public Color Color { get; set; }

        public SolidColorBrush(Color color) { Color = color; }
    }

    public class RadialGradientBrush : Brush
    {
        /// <summary>
        /// This stub drops both colors, unlike the library's RadialGradientBrush, which builds a
        /// two-stop gradient from them.
        /// </summary>
        public RadialGradientBrush(Color startColor, Color endColor) { }
    }

    public class Transform { }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class DoubleCollection : Collection<double> { }

    public enum Stretch { None, Fill }

    public enum PenLineJoin { Miter, Round }

    public enum PenLineCap { Flat, Round }
}

namespace System.Windows.Media.Effects
{
    public class Effect { }

    public class BlurEffect : Effect { }
}

namespace System.Windows.Shapes
{
    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; } = 1;
        public PenLineJoin StrokeLineJoin { get; set; }
        public PenLineCap StrokeDashCap { get; set; }
        public DoubleCollection StrokeDashArray { get; set; }
        public Stretch Stretch { get; set; }
    }

    public class Rectangle : Shape
    {
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
    }

    public class Ellipse : Shape { }
}
