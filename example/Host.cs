// The Silverlight plug-in's part, on the stand-in runtime: it creates the app, raises Startup, finds
// the screen's pieces, delivers the user's typing, clipboard and presses, and pumps the dispatcher.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FogIndex.Example
{
    /// <summary>
    /// Everything the calculator queues on its Dispatcher runs only inside Run, on the thread that
    /// calls it, so a Host must be used from the thread that built it.
    /// </summary>
    public class Host
    {
        public readonly App App = new App();
        public readonly Calculator Calculator;
        public readonly List<UIElement> Screen;
        public readonly TextBlock Label;
        public readonly TextBox Box;
        public readonly Button Paste;
        public readonly List<TranslateTransform> Clouds;

        public Host()
        {
            // RootVisual is read only after Startup has been raised, because the cast below
            // expects a Calculator to be there by then.
            App.RaiseStartup();
            Calculator = (Calculator)App.RootVisual;
            Screen = Tree(Calculator).ToList();
            // Single throws unless the tree holds exactly one TextBlock, one TextBox and one
            // Button, so adding another control of any of these types to the screen breaks the
            // host.
            Label = Screen.OfType<TextBlock>().Single();
            Box = Screen.OfType<TextBox>().Single();
            Paste = Screen.OfType<Button>().Single();
            // Every Canvas in the tree counts as a cloud, in tree order, and a RenderTransform of
            // any other type makes the cast throw.
            Clouds = Screen.OfType<Canvas>().Select(cloud => (TranslateTransform)cloud.RenderTransform).ToList();
        }

        /// <summary>
        /// Pre-order walk: each element comes before its descendants. Only a UserControl's Content
        /// and a Panel's Children are followed. A null Content is yielded as a null entry, which
        /// the OfType filters skip.
        /// </summary>
        static IEnumerable<UIElement> Tree(UIElement element)
        {
            var children = element is UserControl control ? new[] { control.Content }
                : element is Panel panel ? panel.Children.ToArray() : new UIElement[0];
            return children.SelectMany(Tree).Prepend(element);
        }

        public void Type(string text)
        {
            // The box raises TextChanged inside this call, and only when the new text differs from
            // the old.
            Box.Text = text;
        }

        public void PasteText(string text)
        {
            Clipboard.SetText(text);
            // Press raises Click at once, so the clipboard must already hold the text for any
            // handler that reads it.
            Paste.Press();
        }

        public void Run(int milliseconds = 500)
        {
            // Blocks for the whole period even after the queue empties. With the 500 ms default,
            // each step of Main takes at least that long.
            Calculator.Dispatcher.Run(TimeSpan.FromMilliseconds(milliseconds));
        }

        public string Show()
        {
            // The invariant culture keeps the dot whatever the machine's locale. For example, "Fog
            // Index 1.20" with clouds at (3, -1.24) and (10, 0) prints "Fog Index 1.20\n3.0,-1.2
            // 10.0,0.0".
            return Label.Text + "\n" + string.Join(" ", Clouds.Select(t => string.Format(CultureInfo.InvariantCulture, "{0:0.0},{1:0.0}", t.X, t.Y)));
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            var host = new Host();
            // Gives work queued during startup its run before the first printout.
            host.Run();
            Console.WriteLine(host.Show());
            // An argument of --paste reads all of stdin into the clipboard and presses the button.
            // Any other argument is a file path whose contents are typed into the box. Each is
            // followed by a run and a printout.
            foreach (string arg in args)
            {
                if (arg == "--paste")
                    host.PasteText(Console.In.ReadToEnd());
                else
                    host.Type(System.IO.File.ReadAllText(arg));
                host.Run();
                Console.WriteLine(host.Show());
            }
            ((IDisposable)host.Calculator).Dispose();
        }
    }
}
