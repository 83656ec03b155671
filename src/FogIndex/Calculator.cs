/*
 * Builds the fog index window and its behaviour in one constructor: a title text block, a text box
 * inside a dashed-border grid, a paste button and ten cloud canvases, laid out with TableLayout
 * inside a bordered grid. Each text change is mapped to the box's text on the thread pool, scored
 * by toFogIndex, and moved to the dispatcher, where FogIndexLabelUpdater receives the score along
 * with the title block. The score subscription and a 50 ms timer are kept in a disposables list
 * that Dispose walks. toFogIndex weighs words per sentence against the share of words kept by
 * LongWordPredicate and then PolysyllabicPredicate after suffix trimming.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;

using EventBindings;

namespace FogIndex
{
    public class Calculator : UserControl, IDisposable
    {
        /// <summary>
        /// Self-reference cell; the Content assignment and invoke both go through it.
        /// </summary>
        internal FSharpRef<Calculator> @this;
        internal FSharpList<IDisposable> disposables = FSharpList<IDisposable>.Empty;
        /// <summary>
        /// Ten entries built from one shared Random, each pairing two doubles with a Canvas;
        /// moveClouds walks this same list.
        /// </summary>
        internal FSharpList<Tuple<Tuple<double,double>,Canvas>> clouds;
        /// <summary>
        /// Set to 1 once the anchor grid exists; Dispose calls FailInit while it is still below 1.
        /// </summary>
        internal int initStage;

        public Calculator()
        {
            this.@this = new FSharpRef<Calculator>(this);

            // clouds
            var random = new Random();
            // Range(1, 10) yields 1 through 10, so CloudFactory runs ten times with the same
            // Random.
            clouds = ListModule.Map(new UiFactory.CloudFactory(random), ListModule.OfSeq(Enumerable.Range(1, 10)));

            // body
            var textBlock = new TextBlock(){ Text = "Fog Index", Foreground = new SolidColorBrush(Colors.Gray), FontWeight = FontWeights.Bold, FontSize = 18.0, Margin = new Thickness(8,8,8,0) };
            var textBox = new TextBox(){ Text = "Paste Text Here", BorderThickness = new Thickness(0), Margin = new Thickness(8), AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, SelectionBackground = new SolidColorBrush(Colors.Gray), SelectionForeground = new SolidColorBrush(Colors.White) };
                // anchor
            var anchor = FSharpFunc<Rectangle, TextBox>.InvokeFast<Grid>(new UiFactory.RectangleToTextBoxBuilder(this), FogIndex.Resources.dashedBorder, textBox);
            initStage = 1;
            anchor.Margin = new Thickness(8);
                // paste from clipboard
            var button = new Button(){ Content = "Paste Text From Clipboard", Margin = new Thickness(8,0,8,8) };
            CommonExtensions.AddToObservable<RoutedEventArgs>(
                RuntimeHelpers.CreateEvent<RoutedEventHandler, RoutedEventArgs>(
                    new UiFactory.ClickSubscriber(button),
                    new UiFactory.ClickUnsubscriber(button),
                    new UiFactory.RoutedEventHandlerConverter()),
                new UiFactory.PasteFromClipboard(textBox));

            // pipeline: textbox -> fog index -> label
            var box = RuntimeHelpers.CreateEvent<TextChangedEventHandler, TextChangedEventArgs>(
                new UiFactory.TextChangedSubscriber(textBox),
                new UiFactory.TextChangedUnsubscriber(textBox),
                new UiFactory.TextChangedHandlerConverter());
                // the fog index is calculated on a background thread
            var stringOut = Observable.onThreadPool<string>(ObservableModule.Map<TextChangedEventArgs, string>(new UiFactory.TextBoxTextGetter(textBox), box));
            // The subscription built below is stored via remember so Dispose can end the
            // text-to-score-to-label chain.
            var invoke = new UiFactory.FogIndexLabelUpdater(textBlock);
                // but the textBlock property update has to be invoked on the UI thread
            remember(
                CommonExtensions.SubscribeToObservable<double>(
                    Observable.onDispatcher<double>(
                        ObservableModule.Map<string, double>(new UiFactory.FogIndexConverter(this), stringOut)),
                    invoke));

            // With no column widths AddChild sees one column, so textBlock, anchor and button land
            // in rows 0, 1 and 2, sized 32 pixels, one star and 32 pixels.
            var table = TableLayout.op_Addition(
                            TableLayout.op_Addition(
                                TableLayout.op_Addition(new TableLayout(FSharpList<string>.Empty, new string[]{"32", "*", "32"}), textBlock),
                                anchor),
                            button);
            Grid layout = UiFactory.CreateWrappedBorderBuilder(this, FogIndex.Resources.solidBorder).Invoke(table);
            // Each cloud entry is mapped by CanvasSelector and added to the outer grid's children,
            // not to the table.
            SeqModule.Iterate(new UiFactory.CanvasAdder(layout.Children), SeqModule.Map(new UiFactory.CanvasSelector(), clouds));
            this.@this.contents.Content = layout;

            // animation timer
            var timer = new Timer(new TimerCallback(new UiFactory.TimerTickHandler(this).Invoke), null, 0, 50);
            // Due time 0 and period 50 fire the callback at once and then every 50 ms on a
            // thread-pool thread; remembering the timer lets Dispose stop it.
            remember(timer);
        }

        #region Disposable pattern

        /// <summary>
        /// After the initStage check, DisposeAction runs over the list front to back, which is
        /// newest first, so the timer is disposed before the score subscription.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (initStage < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
            ListModule.Iterate(new UiFactory.DisposeAction(), disposables);
        }

        #endregion
        
        internal void remember(IDisposable disposable)
        {
            // Prepends, so the list holds disposables in reverse order of registration.
            disposables = FSharpList<IDisposable>.Cons(disposable, disposables);
        }

        /// <summary>
        /// Neither element gets a row or column, so both share the single cell and child, added
        /// second, draws over parent.
        /// </summary>
        internal Grid makeBorder(UIElement parent, UIElement child)
        {
            var g = new Grid();
            g.Children.Add(parent);
            g.Children.Add(child);
            return g;
        }


        /// <summary>
        /// Folds SuffixTrimmer over es, ed and ing in that order, starting from the word itself and
        /// feeding each step's result into the next.
        /// </summary>
        internal string removeSuffixes(string word)
        {
            var suffixes = new string[]{"es", "ed", "ing"}.ToList();
            return SeqModule.Fold<string, string>(new UiFactory.SuffixTrimmer(), word, suffixes);
        }

        internal double toFogIndex(string text)
        {
            string[] sentences = Text.getSentences(text);
            string[] words = ArrayModule.Collect(new UiFactory.WordSplitter(), sentences);
            // LongWordPredicate filters the words before suffixes are trimmed; the final ratio
            // still divides by the count of all words.
            string[] candidates = ArrayModule.Filter(new UiFactory.LongWordPredicate(), words);
            string[] stems = ArrayModule.Map(FSharpFunc<string, string>.FromConverter(removeSuffixes), candidates);
            string[] difficultWords = ArrayModule.Filter(new UiFactory.PolysyllabicPredicate(), stems);
            // Example: 2 sentences, 20 words and 3 difficult words give 0.4 * (10 + 100 * 3 / 20)
            // = 0.4 * 25 = 10. With no words, 100.0 * 0 / 0 is NaN, so the score is NaN.
            return 0.4 * ((double)words.Length / (double)sentences.Length + 100.0 * difficultWords.Length / words.Length);
        }

        internal void moveClouds()
        {
            // Applies CloudMover to each cloud entry in list order.
            SeqModule.Iterate(new UiFactory.CloudMover(), clouds);
        }

        internal void invoke(FSharpFunc<Unit,Unit> f)
        {
            // BeginInvoke queues f on the control's dispatcher and returns without waiting, so
            // code on pool threads can reach the UI thread through it.
            this.@this.contents.Dispatcher.BeginInvoke(() => f.Invoke(null));
        }
    }
}
