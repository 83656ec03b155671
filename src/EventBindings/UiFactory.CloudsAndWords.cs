/*
 * Closures that build, place and animate blurred cloud shapes, and that split and score words.
 * CloudFactory makes a canvas paired with a velocity, CanvasSelector drops the velocity so
 * CanvasAdder can put the canvas into a child collection, and CloudMover later shifts it by that
 * velocity. TimerTickHandler sends a MoveCloudsAction through the calculator's invoke so that
 * moveClouds runs there. The word closures split text on the same separators as Text.getWords and
 * test words by syllable count or by length.
 */
using Microsoft.FSharp.Core;
namespace EventBindings {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Shapes;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core.CompilerServices;
    internal static partial class UiFactory {
        internal sealed class CloudFactory : FSharpFunc<int,Tuple<Tuple<double,double>,Canvas>> {
            public Random rand;
            internal CloudFactory(Random rand) {
                this.rand = rand;
            }
            /// <summary>
            /// The index argument is ignored; every value comes from the shared Random, drawn in a
            /// fixed order (x, y, width, height, opacity, dx, dy), so a seeded Random gives the
            /// same clouds.
            /// </summary>
            public override Tuple<Tuple<double,double>, Canvas> Invoke(int index) {
                double x = rand.NextDouble() * 300D;
                double y = rand.NextDouble() * 300D;
                Ellipse blob = new Ellipse();
                blob.Effect = new BlurEffect();
                blob.Fill = new RadialGradientBrush(Colors.LightGray,Colors.White);
                // Squaring a uniform draw skews sizes toward the small end: width falls in [100,
                // 200) and height in [50, 100), e.g. a draw of 0.5 gives width 125.
                blob.Width = Math.Pow(rand.NextDouble(),2D) * 100D + 100D;
                blob.Height = Math.Pow(rand.NextDouble(),2D) * 50D + 50D;
                blob.Opacity = 0.25 + rand.NextDouble() * 0.5;
                Canvas cloud = new Canvas();
                cloud.HorizontalAlignment = HorizontalAlignment.Center;
                cloud.Children.Add(blob);
                TranslateTransform transform = new TranslateTransform();
                // Offsetting by half the size centres the ellipse on (x, y); x = 150 with width
                // 120 gives X = 90.
                transform.X = x - blob.Width / 2D;
                transform.Y = y - blob.Height / 2D;
                cloud.RenderTransform = transform;
                // Horizontal speed is r² − 0.5, in [−0.5, 0.5), and vertical speed is in [−0.05,
                // 0.05), so clouds drift mostly sideways.
                return new Tuple<Tuple<double,double>, Canvas>(new Tuple<double,double>(Math.Pow(rand.NextDouble(),2D) - 0.5,rand.NextDouble() * 0.1 - 0.05), cloud);
            }
        }
        [Serializable]
        internal sealed class CanvasSelector : FSharpFunc<Tuple<Tuple<double,double>,Canvas>,Canvas> {
            internal CanvasSelector() {
            }
            public override Canvas Invoke(Tuple<Tuple<double,double>, Canvas> tuple) {
                return tuple.Item2;
            }
        }
        internal sealed class CanvasAdder : FSharpFunc<Canvas,Microsoft.FSharp.Core.Unit> {
            public UIElementCollection children;
            internal CanvasAdder(UIElementCollection children) {
                this.children = children;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(Canvas cloud) {
                children.Add(cloud);
                return null;
            }
        }
        [Serializable]
        internal sealed partial class MoveCloudsAction : FSharpFunc<Microsoft.FSharp.Core.Unit,Microsoft.FSharp.Core.Unit> {
            public FogIndex.Calculator @this;
            internal MoveCloudsAction(FogIndex.Calculator @this) {
                this.@this = @this;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit a) {
                this.@this.moveClouds();
                return null;
            }
        }
        [Serializable]
        internal sealed class TimerTickHandler {
            public FogIndex.Calculator @this;
            internal TimerTickHandler(FogIndex.Calculator @this) {
                this.@this = @this;
            }
            internal void Invoke(object state) {
                // A new MoveCloudsAction is built on each call and handed to the calculator's
                // invoke rather than calling moveClouds here; the state argument is ignored.
                this.@this.invoke(new MoveCloudsAction(this.@this));
            }
        }
        [Serializable]
        internal sealed class DisposeAction : FSharpFunc<IDisposable,Microsoft.FSharp.Core.Unit> {
            internal DisposeAction() {
            }
            public override Microsoft.FSharp.Core.Unit Invoke(IDisposable x) {
                x.Dispose();
                return null;
            }
        }
        [Serializable]
        internal sealed class SuffixTrimmer : OptimizedClosures.FSharpFunc<string,string,string> {
            internal SuffixTrimmer() {
            }
            public override string Invoke(string text, string suffix) {
                // Only one trailing occurrence is removed: ("clouds", "s") gives "cloud", and a
                // text without the suffix comes back unchanged.
                if (text.EndsWith(suffix)) {
                    return text.Substring(0,text.Length - suffix.Length);
                }
                return text;
            }
        }
        [Serializable]
        internal sealed class WordSplitter : FSharpFunc<string,string[]> {
            internal WordSplitter() {
            }
            public override string[] Invoke(string text) {
                return text.Split(new char[]{' ','-',',','\t','\r','\n'},StringSplitOptions.RemoveEmptyEntries);
            }
        }
        [Serializable]
        internal sealed class PolysyllabicPredicate : FSharpFunc<string,bool> {
            internal PolysyllabicPredicate() {
            }
            public override bool Invoke(string word) {
                int syllables = FogIndex.Text.countSyllables(word);
                // Words of three or more counted syllables pass; "house" counts as one and fails.
                return syllables >= 3;
            }
        }
        [Serializable]
        internal sealed class LongWordPredicate : FSharpFunc<string,bool> {
            internal LongWordPredicate() {
            }
            public override bool Invoke(string word) {
                // Strictly more than three characters: "word" passes, "the" does not.
                return word.Length > 3;
            }
        }
        [Serializable]
        internal sealed class CloudMover : FSharpFunc<Tuple<Tuple<double,double>,Canvas>,Microsoft.FSharp.Core.Unit> {
            internal CloudMover() {
            }
            public override Microsoft.FSharp.Core.Unit Invoke(Tuple<Tuple<double,double>, Canvas> tupledArg) {
                Tuple<double,double> velocity = tupledArg.Item1;
                Canvas cloud = tupledArg.Item2;
                double dy = velocity.Item2;
                double dx = velocity.Item1;
                // The cast needs the TranslateTransform that CloudFactory set, and any other
                // RenderTransform throws. Each call adds one step of velocity, e.g. X 90 with dx
                // −0.2 becomes 89.8.
                TranslateTransform transform = (TranslateTransform)cloud.RenderTransform;
                transform.X = transform.X + dx;
                transform.Y = transform.Y + dy;
                cloud.RenderTransform = transform;
                return null;
            }
        }
        [Serializable]
        internal sealed class UnitFunctionAction {
            public FSharpFunc<Microsoft.FSharp.Core.Unit,Microsoft.FSharp.Core.Unit> Body;
            public UnitFunctionAction(FSharpFunc<Microsoft.FSharp.Core.Unit,Microsoft.FSharp.Core.Unit> body) {
                this.Body = body;
            }
            internal void Invoke() {
                // Null is passed as the F# unit argument.
                Body.Invoke(null);
            }
        }
    }
}
