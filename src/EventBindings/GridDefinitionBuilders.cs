/*
 * Closures that turn grid length strings into column and row definitions and append them to a
 * grid's collections. A length parser runs the text through TableLayout.ParseLength, converts the
 * result with ToCol or ToRow, and passes the definition to its Add function field. A ColumnAdder
 * or RowAdder can fill that field to append to the collection it was built with.
 */
using Microsoft.FSharp.Collections;
namespace EventBindings {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Effects;
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Core.CompilerServices;
    using Microsoft.FSharp.Control;

    internal static class GridDefinitionBuilders {
        internal sealed class ColumnAdder : FSharpFunc<ColumnDefinition,Unit> {
            public ColumnDefinitionCollection columns;
            internal ColumnAdder(ColumnDefinitionCollection columns) {
                this.columns = columns;
            }
            public override Unit Invoke(ColumnDefinition column) {
                columns.Add(column);
                // Null is how F# represents unit, so returning it is the normal result.
                return null;
            }
        }
        [Serializable]
        internal sealed class ColumnLengthParser : FSharpFunc<string,Unit> {
            public FogIndex.TableLayout @this;
            public FSharpFunc<ColumnDefinition,Unit> AddColumn;
            /// <summary>
            /// Both fields must be set before the first call; the string goes through ParseLength,
            /// then ToCol, then AddColumn, whose unit result is returned.
            /// </summary>
            public override Unit Invoke(string x) {
                return this.AddColumn.Invoke(this.@this.ToCol(this.@this.ParseLength(x)));
            }
        }
        internal sealed class RowAdder : FSharpFunc<RowDefinition,Unit> {
            public RowDefinitionCollection rows;
            internal RowAdder(RowDefinitionCollection rows) {
                this.rows = rows;
            }
            public override Unit Invoke(RowDefinition row) {
                rows.Add(row);
                return null;
            }
        }
        [Serializable]
        internal sealed class RowLengthParser : FSharpFunc<string,Unit> {
            public FogIndex.TableLayout @this;
            public FSharpFunc<RowDefinition,Unit> AddRow;
            public override Unit Invoke(string x) {
                return this.AddRow.Invoke(this.@this.ToRow(this.@this.ParseLength(x)));
            }
        }
    }
}
