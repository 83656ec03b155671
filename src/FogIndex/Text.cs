/*
 * Text measures for the fog index: splitting text into sentences and words and estimating a word's
 * syllables. countSyllables collapses vowel pairs, counts the remaining vowels with a char fold
 * and drops a final e.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
namespace FogIndex {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Effects;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core.CompilerServices;

    [AutoOpen]
    public static partial class Text {
        public static string[] getSentences(string text) {
            // Every '.', '!' or '?' ends a sentence, so "e.g." also splits. Trimming runs before
            // the filter because RemoveEmptyEntries keeps whitespace-only pieces: "Hi. How are
            // you?  " splits into "Hi", " How are you", "  " and ends as "Hi", "How are you".
            string[] array = text.Split(new char[]{'.','!','?'},StringSplitOptions.RemoveEmptyEntries);
            int num = array.Length;
            string[] res = new string[num];
            FSharpFunc<string,bool> filter = new SentenceNonEmptyPredicate();
            int last = num - 1;
            for (int i = 0;i <= last;i = i + 1) {
                res[i] = array[i].Trim();
            }
            return ArrayModule.Filter<string>(filter,res);
        }
        public static string[] getWords(string text) {
            return text.Split(new char[]{' ','-',',','\t','\r','\n'},StringSplitOptions.RemoveEmptyEntries);
        }
        public static bool isVowel(char c) {
            // Only lowercase a, e, i, o, u count; 'y' and uppercase letters do not.
            int index = "aeiou".IndexOf(c);
            return index >= 0;
        }
        public static int countSyllables(string word) {
            string word2 = word.ToLower();
            FSharpList<string> dipthongs = FSharpList<string>.Cons("oo",FSharpList<string>.Cons("ou",FSharpList<string>.Cons("ie",FSharpList<string>.Cons("oi",FSharpList<string>.Cons("ea",FSharpList<string>.Cons("ee",FSharpList<string>.Cons("eu",FSharpList<string>.Cons("ai",FSharpList<string>.Cons("ua",FSharpList<string>.Cons("ue",FSharpList<string>.Cons("au",FSharpList<string>.Cons("io",FSharpList<string>.Empty))))))))))));
            // Each pair is replaced by its first letter, in list order and on the result of the
            // previous replacement, e.g. "house" becomes "hose".
            string collapsedWord = ListModule.Fold<string,string>(new VowelReplacer(),word2,dipthongs);
            int vocals = fold<int>(new VowelCounter(),0,collapsedWord);
            // A final e is dropped from the count, so "hose" gives 2 − 1 = 1 and "the" gives 0;
            // since a trailing e was itself counted, the result never goes below zero.
            return collapsedWord.EndsWith("e")?vocals - 1:vocals;
        }
        internal static State fold<State>(FSharpFunc<State,FSharpFunc<char,State>> folder, State state, string text) {
            return SeqModule.Fold<char,State>(folder,state,text);
        }
        [Serializable]
        internal sealed class SentenceNonEmptyPredicate : FSharpFunc<string,bool> {
            internal SentenceNonEmptyPredicate() {
            }
            public override bool Invoke(string sentence) {
                return sentence.Length > 0;
            }
        }
        [Serializable]
        internal sealed class VowelReplacer : OptimizedClosures.FSharpFunc<string,string,string> {
            internal VowelReplacer() {
            }
            public override string Invoke(string acc, string d) {
                char first = d[0];
                // String.Replace works left to right without overlap, so "oooo" with "oo" becomes
                // "oo", not "o".
                return acc.Replace(d,first.ToString());
            }
        }
        [Serializable]
        internal sealed class VowelCounter : OptimizedClosures.FSharpFunc<int,char,int> {
            internal VowelCounter() {
            }
            public override int Invoke(int count, char c) {
                int index = "aeiou".IndexOf(c);
                int increment;
                if (index >= 0) {
                    increment = 1;
                }
                else {
                    increment = 0;
                }
                return count + increment;
            }
        }
    }
}
