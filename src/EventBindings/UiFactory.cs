/*
 * Shared border styling and the closures that wire up the controls. The static constructor styles
 * two shapes held in FogIndex.Resources in place and keeps references to them. The border builders
 * all end in the calculator's makeBorder(parent, child), with RectangleToTextBoxBuilder supplying
 * a Rectangle as the parent. Event closures come in subscribe, unsubscribe and converter groups: a
 * converter wraps a curried F# callback into a WPF delegate, and the subscriber or unsubscriber
 * adds or removes that delegate on the captured Button or TextBox. The remaining closures paste
 * clipboard text, format the index into a label, compute the index and read a TextBox's text.
 */
using System.Collections.Generic;
using EventBindings;
using Microsoft.FSharp.Collections;
namespace EventBindings {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Shapes;
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Core.CompilerServices;
    using Microsoft.FSharp.Control;

    internal static partial class UiFactory {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Rectangle DashedBorderStyle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static Rectangle DashedBorderRectangle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FSharpList<double> DashLengths;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Rectangle LightGrayBorderStyle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static Rectangle LightGrayBorderRectangle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static int ShapeCount;

        /// <summary>
        /// Runs once, before UiFactory is first used; it changes the shared Resources shapes
        /// themselves, so code that reads those shapes before this type is touched sees them
        /// unstyled. DashedBorderStyle and LightGrayBorderStyle end up referring to those same
        /// objects, not copies.
        /// </summary>
        static UiFactory() {
            DashedBorderRectangle = new Rectangle();
            FogIndex.Resources.DashedBorderShape.Stretch = Stretch.Fill;
            // Both borders get a corner radius and stroke width of 6 with round joins; the dashed
            // one has a black stroke and round dash caps, the other a light gray stroke.
            FogIndex.Resources.DashedBorderShape.RadiusX = 6D;
            FogIndex.Resources.DashedBorderShape.RadiusY = 6D;
            FogIndex.Resources.DashedBorderShape.Stroke = new SolidColorBrush(Colors.Black);
            FogIndex.Resources.DashedBorderShape.StrokeThickness = 6D;
            FogIndex.Resources.DashedBorderShape.StrokeLineJoin = PenLineJoin.Round;
            FogIndex.Resources.DashedBorderShape.StrokeDashCap = PenLineCap.Round;
            DashLengths = FSharpList<double>.Cons(4D,FSharpList<double>.Cons(3D,FSharpList<double>.Empty));
            FogIndex.Resources.DashedBorderShape.StrokeDashArray = FogIndex.Collection.toDoubleCollection(FogIndex.Resources.DashPattern);
            DashedBorderStyle = FogIndex.Resources.DashedBorderShape;
            LightGrayBorderRectangle = new Rectangle();
            FogIndex.Resources.SolidBorderShape.Stretch = Stretch.Fill;
            FogIndex.Resources.SolidBorderShape.RadiusX = 6D;
            FogIndex.Resources.SolidBorderShape.RadiusY = 6D;
            FogIndex.Resources.SolidBorderShape.Stroke = new SolidColorBrush(Colors.LightGray);
            FogIndex.Resources.SolidBorderShape.StrokeThickness = 6D;
            FogIndex.Resources.SolidBorderShape.StrokeLineJoin = PenLineJoin.Round;
            LightGrayBorderStyle = FogIndex.Resources.SolidBorderShape;
        }

        /// <summary>
        /// Both factories take the calculator first and the parent second, while the closure
        /// constructors take them the other way round; each returned closure calls
        /// makeBorder(parent, child) on its argument.
        /// </summary>
        internal static FSharpFunc<UIElement,Grid> CreateBorderBuilder(FogIndex.Calculator @this, UIElement parent) {
            return new BorderBuilder(parent, @this);
        }
        /// <summary>
        /// Behaves the same as CreateBorderBuilder; it differs only in the closure type returned.
        /// </summary>
        internal static FSharpFunc<UIElement,Grid> CreateWrappedBorderBuilder(FogIndex.Calculator @this, UIElement parent) {
            return new CalculatorBorderBuilder(parent, @this);
        }
        internal sealed partial class BorderBuilder : FSharpFunc<UIElement,Grid> {
            public UIElement parent;
            public FogIndex.Calculator @this;
            internal BorderBuilder(UIElement parent, FogIndex.Calculator @this) {
                this.parent = parent;
                this.@this = @this;
            }
            public override Grid Invoke(UIElement child) {
                return this.@this.makeBorder(parent,child);
            }
        }
        [Serializable]
        internal sealed class TextBoxBorderBuilder : FSharpFunc<TextBox,Grid> {
            public FSharpFunc<UIElement,Grid> Builder;
            internal TextBoxBorderBuilder(FSharpFunc<UIElement,Grid> builder) {
                this.Builder = builder;
            }
            /// <summary>
            /// Narrows the argument to TextBox and forwards it unchanged to the wrapped builder.
            /// </summary>
            public override Grid Invoke(TextBox textBox) {
                return Builder.Invoke(textBox);
            }
        }
        [Serializable]
        internal sealed class RectangleToTextBoxBuilder : FSharpFunc<Rectangle,FSharpFunc<TextBox,Grid>> {
            public FogIndex.Calculator @this;
            internal RectangleToTextBoxBuilder(FogIndex.Calculator @this) {
                this.@this = @this;
            }
            /// <summary>
            /// Curried in two steps: the Rectangle becomes the parent passed to makeBorder, and the
            /// returned function takes the TextBox as the child, so f(border)(box) equals
            /// makeBorder(border, box).
            /// </summary>
            public override FSharpFunc<TextBox,Grid> Invoke(Rectangle border) {
                FSharpFunc<UIElement,Grid> builder = CreateBorderBuilder(@this,border);
                return new TextBoxBorderBuilder(builder);
            }
        }
        internal sealed class ClickSubscriber : FSharpFunc<RoutedEventHandler,Microsoft.FSharp.Core.Unit> {
            public Button button;
            internal ClickSubscriber(Button button) {
                this.button = button;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(RoutedEventHandler eventDelegate) {
                button.Click += eventDelegate;
                return null;
            }
        }
        internal sealed class ClickUnsubscriber : FSharpFunc<RoutedEventHandler,Microsoft.FSharp.Core.Unit> {
            public Button button;
            internal ClickUnsubscriber(Button button) {
                this.button = button;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(RoutedEventHandler eventDelegate) {
                // Removal only takes effect for a delegate equal to one that was added, meaning
                // the same target object and method, so keep the delegate the converter returned;
                // converting the same callback again yields a new wrapper that will not match.
                button.Click -= eventDelegate;
                return null;
            }
        }
        [Serializable]
        internal sealed class RoutedEventHandlerWrapper {
            public FSharpFunc<object,FSharpFunc<RoutedEventArgs,Microsoft.FSharp.Core.Unit>> callback;
            public RoutedEventHandlerWrapper(FSharpFunc<object,FSharpFunc<RoutedEventArgs,Microsoft.FSharp.Core.Unit>> callback) {
                this.callback = callback;
            }
            internal void Invoke(object sender, RoutedEventArgs e) {
                // InvokeFast applies both arguments to the curried callback in one call when it is
                // an optimized two-argument closure, and otherwise applies them one at a time.
                FSharpFunc<object,RoutedEventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(callback,sender,e);
            }
        }
        [Serializable]
        internal sealed class RoutedEventHandlerConverter : FSharpFunc<FSharpFunc<object,FSharpFunc<RoutedEventArgs,Microsoft.FSharp.Core.Unit>>,RoutedEventHandler> {
            internal RoutedEventHandlerConverter() {
            }
            public override RoutedEventHandler Invoke(FSharpFunc<object,FSharpFunc<RoutedEventArgs,Microsoft.FSharp.Core.Unit>> callback) {
                // Each call makes a fresh wrapper, so two conversions of one callback give unequal
                // delegates.
                return new RoutedEventHandler(new RoutedEventHandlerWrapper(callback).Invoke);
            }
        }
        internal sealed class PasteFromClipboard : FSharpFunc<RoutedEventArgs,Microsoft.FSharp.Core.Unit> {
            public TextBox pasteText;
            internal PasteFromClipboard(TextBox pasteText) {
                this.pasteText = pasteText;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(RoutedEventArgs me) {
                // The event arguments are ignored; the box's whole text is replaced by the
                // clipboard's text.
                pasteText.Text = Clipboard.GetText();
                return null;
            }
        }
        internal sealed class FogIndexLabelUpdater : FSharpFunc<double,Microsoft.FSharp.Core.Unit> {
            public TextBlock label;
            internal FogIndexLabelUpdater(TextBlock label) {
                this.label = label;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(double index) {
                // Formats with two decimals, e.g. 9.5 becomes "Fog Index 9.50", and replaces the
                // label's text.
                label.Text = PrintfModule.PrintFormatToStringThen<FSharpFunc<double,string>>(new PrintfFormat<FSharpFunc<double,string>,Microsoft.FSharp.Core.Unit,string,string,double>("Fog Index %0.2f")).Invoke(index);
                return null;
            }
        }
        [Serializable]
        internal sealed class FogIndexConverter : FSharpFunc<string,double> {
            public FogIndex.Calculator @this;
            internal FogIndexConverter(FogIndex.Calculator @this) {
                this.@this = @this;
            }
            public override double Invoke(string text) {
                // Passes the text straight to the calculator's toFogIndex and returns its score.
                return this.@this.toFogIndex(text);
            }
        }
        internal sealed class TextChangedSubscriber : FSharpFunc<TextChangedEventHandler,Microsoft.FSharp.Core.Unit> {
            public TextBox pasteText;
            internal TextChangedSubscriber(TextBox pasteText) {
                this.pasteText = pasteText;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(TextChangedEventHandler eventDelegate) {
                pasteText.TextChanged += eventDelegate;
                return null;
            }
        }
        internal sealed class TextChangedUnsubscriber : FSharpFunc<TextChangedEventHandler,Microsoft.FSharp.Core.Unit> {
            public TextBox pasteText;
            internal TextChangedUnsubscriber(TextBox pasteText) {
                this.pasteText = pasteText;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(TextChangedEventHandler eventDelegate) {
                // As with click handlers, only the delegate instance that was added, or one equal
                // to it, is removed.
                pasteText.TextChanged -= eventDelegate;
                return null;
            }
        }
        [Serializable]
        internal sealed class TextChangedHandlerWrapper {
            public FSharpFunc<object,FSharpFunc<TextChangedEventArgs,Microsoft.FSharp.Core.Unit>> callback;
            public TextChangedHandlerWrapper(FSharpFunc<object,FSharpFunc<TextChangedEventArgs,Microsoft.FSharp.Core.Unit>> callback) {
                this.callback = callback;
            }
            internal void Invoke(object sender, TextChangedEventArgs e) {
                // Same adaptation as RoutedEventHandlerWrapper: sender and arguments go to the
                // curried callback through InvokeFast.
                FSharpFunc<object,TextChangedEventArgs>.InvokeFast<Microsoft.FSharp.Core.Unit>(callback,sender,e);
            }
        }
        [Serializable]
        internal sealed class TextChangedHandlerConverter : FSharpFunc<FSharpFunc<object,FSharpFunc<TextChangedEventArgs,Microsoft.FSharp.Core.Unit>>,TextChangedEventHandler> {
            internal TextChangedHandlerConverter() {
            }
            public override TextChangedEventHandler Invoke(FSharpFunc<object,FSharpFunc<TextChangedEventArgs,Microsoft.FSharp.Core.Unit>> callback) {
                return new TextChangedEventHandler(new TextChangedHandlerWrapper(callback).Invoke);
            }
        }
        internal sealed class TextBoxTextGetter : FSharpFunc<TextChangedEventArgs,string> {
            public TextBox pasteText;
            internal TextBoxTextGetter(TextBox pasteText) {
                this.pasteText = pasteText;
            }
            /// <summary>
            /// Reads the captured box, not the event's source, so it returns that box's current
            /// text whichever control raised the event.
            /// </summary>
            public override string Invoke(TextChangedEventArgs e) {
                return pasteText.Text;
            }
        }
        internal sealed partial class CalculatorBorderBuilder : FSharpFunc<UIElement,Grid> {
            public UIElement parent;
            public FogIndex.Calculator @this;
            internal CalculatorBorderBuilder(UIElement parent, FogIndex.Calculator @this) {
                this.parent = parent;
                this.@this = @this;
            }
            public override Grid Invoke(UIElement child) {
                // Same behaviour as BorderBuilder: the captured parent plus the given child go to
                // makeBorder.
                return this.@this.makeBorder(parent,child);
            }
        }
    }
}
