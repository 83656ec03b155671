/*
 * Unit tests check the calculator's pieces in isolation: sentence splitting and syllable counting
 * in Text, TableLayout's parsing of lengths and placement of children, and the Observable helpers
 * tap and delay along with BasicObserver's stopping rule. The observable tests push values through
 * an FSharpEvent's Publish and record in a Recorder what reaches the observer's overrides.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;

namespace FogIndex.Tests
{
    public class TextTests
    {
        [Fact]
        public void EachStopEndsATrimmedNonEmptySentence()
        {
            // Each '.', '!' or '?' ends a piece. The piece between ". " and "!" is blank once
            // trimmed, so it is dropped and four stops give three sentences.
            Assert.Equal(new[] { "Hi", "Yo", "Go" }, Text.getSentences("Hi. ! Yo? Go!"));
        }

        [Fact]
        public void SyllablesCountVowelPairsOnceAndNotAFinalE()
        {
            // Boot counts the "oo" pair once, make drops its final e, and rhythm gives 0 because y
            // is not counted as a vowel.
            Assert.Equal(1, Text.countSyllables("Boot"));
            Assert.Equal(1, Text.countSyllables("make"));
            Assert.Equal(0, Text.countSyllables("rhythm"));
        }
    }

    public class TableLayoutTests
    {
        [Fact]
        public void LengthsParse()
        {
            // An empty string gives the default GridLength (value 0, Auto as the enum's first
            // member), "*" gives one star, "2*" gives two stars, and a bare number gives pixels.
            var table = new TableLayout(new[] { "", "*", "2*", "32" }, new string[0]);
            Assert.Equal(new[] { new GridLength(), new GridLength(1, GridUnitType.Star), new GridLength(2, GridUnitType.Star), new GridLength(32) },
                         System.Linq.Enumerable.Select(table.ColumnDefinitions, c => c.Width));
        }

        /// <summary>
        /// Cells read row,column. With two columns the third child wraps to row 1, column 0. With
        /// no columns each child takes its own row in column 0.
        /// </summary>
        [Theory]
        [InlineData(2, "0,0 0,1 1,0")]
        [InlineData(0, "0,0 1,0 2,0")]
        public void ChildrenFillEachRowAcrossTheColumns(int columns, string cells)
        {
            var table = new TableLayout(System.Linq.Enumerable.Repeat("*", columns), new string[0]);
            var placed = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                var child = new TextBlock();
                table.AddChild(child);
                placed.Add(Grid.GetRow(child) + "," + Grid.GetColumn(child));
            }
            Assert.Equal(cells, string.Join(" ", placed));
        }
    }

    public class ObservableTests
    {
        /// <summary>
        /// Records only what BasicObserver passes on to its overrides; the IObserver calls in the
        /// tests go through BasicObserver first.
        /// </summary>
        class Recorder : Observable.BasicObserver<int>
        {
            public readonly List<string> Seen = new List<string>();
            /// <summary>
            /// Next takes the lock because a delayed value may arrive on another thread while the
            /// test polls Seen under the same lock.
            /// </summary>
            public override void Next(int value) { lock (Seen) Seen.Add(value.ToString()); }
            public override void Error(Exception error) { Seen.Add("error " + error.Message); }
            public override void Completed() { Seen.Add("completed"); }
        }

        [Fact]
        public void TapHandsOnEachValueAndTurnsAThrowIntoOnError()
        {
            var source = new FSharpEvent<int>();
            var tapped = new List<int>();
            var recorder = new Recorder();
            // tap runs the side effect before passing each value on. The throw for 2 reaches the
            // observer as an error, and 2 itself is never forwarded.
            Observable.tap(FSharpFunc<int, Unit>.FromConverter(x =>
            {
                tapped.Add(x);
                if (x == 2) throw new InvalidOperationException("two");
                // null is how F#'s unit value is represented.
                return null;
            }), source.Publish).Subscribe(recorder);
            source.Trigger(1);
            source.Trigger(2);
            Assert.Equal(new[] { 1, 2 }, tapped);
            Assert.Equal(new[] { "1", "error two" }, recorder.Seen);
        }

        [Fact]
        public void NothingFollowsOnErrorOrOnCompleted()
        {
            IObserver<int> completed = new Recorder(), failed = new Recorder();
            completed.OnCompleted();
            failed.OnError(new Exception("x"));
            // Once OnCompleted or OnError has been called, later OnNext, OnError and OnCompleted
            // calls never reach the overrides.
            foreach (var observer in new[] { completed, failed })
            {
                observer.OnNext(1);
                observer.OnError(new Exception("y"));
                observer.OnCompleted();
            }
            Assert.Equal(new[] { "completed" }, ((Recorder)completed).Seen);
            Assert.Equal(new[] { "error x" }, ((Recorder)failed).Seen);
        }

        [Fact]
        public void DelayDeliversAfterItsTime()
        {
            var source = new FSharpEvent<int>();
            var recorder = new Recorder();
            Observable.delay(200, source.Publish).Subscribe(recorder);
            var clock = Stopwatch.StartNew();
            source.Trigger(1);
            // Nothing arrives at Trigger time. The value is polled for up to 5 s, and the 190 ms
            // bound leaves 10 ms of timer slack under the 200 ms delay.
            Assert.Empty(recorder.Seen);
            Assert.True(SpinWait.SpinUntil(() => { lock (recorder.Seen) return recorder.Seen.Count == 1; }, 5000));
            Assert.True(clock.ElapsedMilliseconds >= 190);
        }
    }
}
