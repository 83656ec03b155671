/*
 * A Grid whose columns and rows come from length strings and whose children fill cells row by row,
 * with + adding a child and returning the same table so additions chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FogIndex
{
    public class TableLayout : Grid
    {
        internal GridUnitType star = GridUnitType.Star;

        public TableLayout(IEnumerable<string> widths, IEnumerable<string> heights)
        {
            // Widths are parsed and turned into column definitions lazily, then added in input
            // order; heights follow the same path into rows.
            var cc = from w in widths select ParseLength(w) into w_ select ToCol(w_);
            ColumnDefinitionCollection cs = this.ColumnDefinitions;
            foreach (var ci in cc)
                cs.Add(ci);

            var rc = from w in heights select ParseLength(w) into w_ select ToRow(w_);
            RowDefinitionCollection rs = this.RowDefinitions;
            foreach (var ri in rc)
                rs.Add(ri);
        }

        public void AddChild<T>(T child) where T : FrameworkElement
        {
            // Child index n goes to column n % numCols and row n / numCols; with 3 columns the
            // fifth child (index 4) lands at column 1, row 1. With no columns numCols is 1, so
            // children stack one per row.
            int numCols = Math.Max(1, this.ColumnDefinitions.Count);
            int numChild = this.Children.Count;
            this.Children.Add(child);
            TableLayout.SetColumn(child, numChild % numCols);
            TableLayout.SetRow(child, numChild / numCols);
        }

        public static TableLayout op_Addition<T>(TableLayout @this, T child) where T : FrameworkElement
        {
            @this.AddChild(child);
            return @this;
        }

        /// <summary>
        /// "*" gives one star, "2*" two stars, "32" 32 pixels and "" the default GridLength; any
        /// other non-numeric text makes double.Parse throw.
        /// </summary>
        internal GridLength ParseLength(string s)
        {
            int n = s.Length;
            bool star = s.EndsWith("*");
            if (n == 0)
                return new GridLength();
            else if (n == 1 && star)
                return new GridLength(1, this.star);
            else if (star)
                return new GridLength(double.Parse(s.Substring(0, n - 1)), this.star);
            else
                return new GridLength(double.Parse(s));
        }

        internal ColumnDefinition ToCol(GridLength len)
        {
            return new ColumnDefinition(){ Width = len };
        }

        internal RowDefinition ToRow(GridLength len)
        {
            return new RowDefinition(){ Height = len };
        }
    }
}
