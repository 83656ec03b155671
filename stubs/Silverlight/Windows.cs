// Stand-in for the Silverlight runtime, the browser plug-in that hosts FogIndex: the System.Windows
// types that FogIndex, its example host and its tests call, as plain values. It draws nothing.
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace System.Windows
{
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class StartupEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs { }

    public class Application
    {
        public event StartupEventHandler Startup;

        public UIElement RootVisual { get; set; }

        /// <summary>
        /// As the runtime does before it creates the app, the constructing thread becomes the UI
        /// thread: work posted to its SynchronizationContext is queued on its Dispatcher.
        /// </summary>
        public Application()
        {
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Dispatcher.ForCurrentThread));
        }

        /// <summary>
        /// What the plug-in does once it has loaded the app.
        /// </summary>
        public void RaiseStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }
    }

    public static class Clipboard
    {
        static string text = "";

        public static string GetText() { return text; }

        public static void SetText(string value) { text = value; }
    }

    public class DependencyObject
    {
        /// <summary>
        /// The dispatcher of the thread that created the object.
        /// </summary>
        public Dispatcher Dispatcher { get; } = Dispatcher.ForCurrentThread;
    }

    public class UIElement : DependencyObject
    {
        public double Opacity { get; set; } = 1;
        public Effect Effect { get; set; }
        public Transform RenderTransform { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        // The cell that Grid.SetRow and Grid.SetColumn record.
        internal int row, column;

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;
    }

    public struct Thickness
    {
        public double Left, Top, Right, Bottom;

        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }
    }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public enum TextWrapping { Wrap, NoWrap }

    public struct FontWeight
    {
        internal int weight;
    }

    public static class FontWeights
    {
        public static FontWeight Bold { get { return new FontWeight { weight = 700 }; } }
    }

    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        public double Value { get; }
        public GridUnitType GridUnitType { get; }

        public GridLength(double pixels) : this(pixels, GridUnitType.Pixel) { }

        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }
    }
}
