// Stand-in for the Silverlight runtime: the System.Windows.Controls types that FogIndex and its host
// call, as plain values. It draws nothing.
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class UIElementCollection : Collection<UIElement> { }

    public class ColumnDefinitionCollection : Collection<ColumnDefinition> { }

    public class RowDefinitionCollection : Collection<RowDefinition> { }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; }
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public UIElementCollection Children { get; } = new UIElementCollection();
    }

    public class Canvas : Panel { }

    public class Grid : Panel
    {
        public ColumnDefinitionCollection ColumnDefinitions { get; } = new ColumnDefinitionCollection();
        public RowDefinitionCollection RowDefinitions { get; } = new RowDefinitionCollection();

        public static void SetRow(FrameworkElement element, int value) { element.row = value; }
        public static int GetRow(FrameworkElement element) { return element.row; }
        public static void SetColumn(FrameworkElement element, int value) { element.column = value; }
        public static int GetColumn(FrameworkElement element) { return element.column; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        /// <summary>
        /// Foreground stays null in this stub unless set, whereas Silverlight's TextBlock defaults
        /// to a black brush.
        /// </summary>
        public Brush Foreground { get; set; }
        public FontWeight FontWeight { get; set; }
        /// <summary>
        /// FontSize defaults to 0 in this stub, unlike Silverlight's TextBlock, which defaults to
        /// 11.
        /// </summary>
        public double FontSize { get; set; }
    }

    public class Control : FrameworkElement
    {
        public Thickness BorderThickness { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Button : Control
    {
        public object Content { get; set; }

        public event RoutedEventHandler Click;

        /// <summary>
        /// The user's press, as the host delivers it.
        /// </summary>
        public void Press()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextChangedEventArgs : RoutedEventArgs { }

    public class TextBox : Control
    {
        string text = "";

        public bool AcceptsReturn { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public Brush SelectionBackground { get; set; }
        public Brush SelectionForeground { get; set; }

        public event TextChangedEventHandler TextChanged;

        /// <summary>
        /// A new value raises TextChanged.
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                if (text == value) return;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }
    }
}
