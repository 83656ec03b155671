/*
 * End-to-end tests drive the calculator through the example Host: they type or paste text, pump
 * the dispatcher and read the label, the box and the cloud transforms. xUnit creates a new
 * JobTests instance for each test, so each test starts from a fresh Host and a fresh calculator,
 * and Dispose releases that calculator afterwards. One test disposes it early and checks that the
 * screen then stays still.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using FogIndex.Example;
using Xunit;

namespace FogIndex.Tests
{
    public class JobTests : IDisposable
    {
        readonly Host host = new Host();

        public void Dispose()
        {
            ((IDisposable)host.Calculator).Dispose();
        }

        // The first fog index also waits for the pool and the formatter to warm up.
        void RunUntilTheLabelChanges()
        {
            string label = host.Label.Text;
            // Pumps the dispatcher in 100 ms slices until the label differs from its text on
            // entry, giving up after 50 slices (about 5 s). A case whose expected label equals the
            // starting one would wait the full time.
            for (int i = 0; i < 50 && host.Label.Text == label; i++)
                host.Run(100);
        }

        [Fact]
        public void StartShowsTheCalculatorUnderTenClouds()
        {
            Assert.Equal("Fog Index", host.Label.Text);
            Assert.Equal("Paste Text Here", host.Box.Text);
            Assert.Equal("Paste Text From Clipboard", host.Paste.Content);
            Assert.Contains(Resources.dashedBorder, host.Screen);
            Assert.Contains(Resources.solidBorder, host.Screen);
            Assert.Equal(10, host.Clouds.Count);
            // Each cloud's transform centres its blob on its start; the starts spread across.
            var starts = host.Screen.OfType<Canvas>().Select(cloud => ((TranslateTransform)cloud.RenderTransform).X + ((Ellipse)cloud.Children[0]).Width / 2);
            // Passes as long as at least two of the ten starts differ.
            Assert.NotEqual(1, starts.Distinct().Count());
        }

        /// <summary>
        /// The empty case expects the label to read NaN rather than an error, so zero counts must
        /// pass through the index's division.
        /// </summary>
        [Theory]
        [InlineData("The quick brown fox jumps over the lazy dog. Everybody understands this.", "Fog Index 9.07")]
        [InlineData("It was computed.", "Fog Index 1.20")]
        [InlineData("", "Fog Index NaN")]
        public void TypedTextGivesItsFogIndex(string text, string label)
        {
            host.Type(text);
            RunUntilTheLabelChanges();
            Assert.Equal(label, host.Label.Text);
        }

        [Fact]
        public void PasteBringsTheClipboardIntoTheBox()
        {
            // The same text as in the typed case gives the same label, so a paste reaches the
            // label through the box's text.
            host.PasteText("It was computed.");
            RunUntilTheLabelChanges();
            Assert.Equal("It was computed.", host.Box.Text);
            Assert.Equal("Fog Index 1.20", host.Label.Text);
        }

        [Fact]
        public void CloudsMoveWhileTheDispatcherRuns()
        {
            string before = host.Show();
            host.Run();
            // Show includes the label and every cloud's position, so a change to either after one
            // run satisfies this.
            Assert.NotEqual(before, host.Show());
        }

        [Fact]
        public void DisposeStopsTheLabelAndTheClouds()
        {
            ((IDisposable)host.Calculator).Dispose();
            // Lets anything queued before Dispose drain, so the comparison covers only what
            // follows the typing.
            host.Run(200);
            string before = host.Show();
            host.Type("It was computed.");
            host.Run();
            // Neither the label nor any cloud changes, even though typing still raises TextChanged
            // on the box.
            Assert.Equal(before, host.Show());
        }
    }
}
