/*
 * Copies a sequence of doubles into a new DoubleCollection, keeping their order, by running
 * DoubleCollectionAdder over it; empty input gives an empty collection.
 */
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System.Windows.Media;

namespace FogIndex
{
    [AutoOpen]
    public static class Collection
    {
        public static DoubleCollection toDoubleCollection(IEnumerable<double> xs)
        {
            DoubleCollection collection = new DoubleCollection();
            SeqModule.Iterate(new DoubleCollectionAdder(collection), xs);
            return collection;
        }

        /// <summary>
        /// Holds the target collection and appends each value it is invoked with, returning unit as
        /// null.
        /// </summary>
        internal class DoubleCollectionAdder : FSharpFunc<double, Unit>
        {
            public DoubleCollection collection;

            internal DoubleCollectionAdder(DoubleCollection collection)
            {
                this.collection = collection;
            }

            public override Unit Invoke(double value)
            {
                collection.Add(value);
                return null;
            }
        }
    }
}
