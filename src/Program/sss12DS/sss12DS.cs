/*
 * Builds a DataSet in code whose tables follow the Triple-S XML element tree, so writing it as XML
 * gives nested sss, survey, record, variable and values elements. The constructor adds the nine
 * tables, then links each parent to its children with Nest. Nest gives the parent an auto-numbered
 * hidden key column and the child a hidden column of the same name. Each table's Add…Row method
 * fills its columns in declared order through Fill, copies the parent's key into the child and
 * adds the row, so parents must be added before their children. Column mapping decides whether a
 * value is written as an element, an attribute or element text.
 */
using System;
using System.Data;

namespace VeldaTro.Britenix.Program.sss12DS
{
    /// <summary>
    /// Typed DataSet of a Triple-S 1.2 survey as written by TripleSDo.SaveToTripleS12File: sss, survey,
    /// record, variable with its position, spread and values, and the value and range rows of values.
    /// Child tables are nested, so WriteXml gives the Triple-S element tree.
    /// </summary>
    public partial class sss12DS
    {
        /// <summary>
        /// Each table property is set once in the constructor and is the same object held in
        /// Tables.
        /// </summary>
        public sssDataTable sss { get; }

        public surveyDataTable survey { get; }

        public recordDataTable record { get; }

        public variableDataTable variable { get; }

        public positionDataTable position { get; }

        public spreadDataTable spread { get; }

        public valuesDataTable values { get; }

        public valueDataTable value { get; }

        public rangeDataTable range { get; }

        public sss12DS()
        {
            DataSetName = "sss12DS";
            Tables.Add(sss = new sssDataTable());
            Tables.Add(survey = new surveyDataTable());
            Tables.Add(record = new recordDataTable());
            Tables.Add(variable = new variableDataTable());
            Tables.Add(position = new positionDataTable());
            Tables.Add(spread = new spreadDataTable());
            Tables.Add(values = new valuesDataTable());
            Tables.Add(value = new valueDataTable());
            Tables.Add(range = new rangeDataTable());
            // Fill writes values by column position. That works because each table's own columns
            // are added in its constructor, before Nest appends the hidden key columns at the end.
            // For example, survey has name, version and title at 0 to 2, then sss_Id and
            // survey_Id.
            Nest(sss, survey);
            Nest(survey, record);
            Nest(record, variable);
            Nest(variable, position);
            // A parent with several children gets its key column on the first Nest and reuses it
            // after, so position, spread and values all link to the one variable_Id.
            Nest(variable, spread);
            Nest(variable, values);
            Nest(values, range);
            Nest(values, value);
        }

        /// <summary>
        /// Relates child rows to their parent through a hidden "parent_Id" column and nests them in the XML.
        /// </summary>
        private void Nest(DataTable parent, DataTable child)
        {
            // The key name is the parent table's name plus "_Id", for example variable_Id, and
            // names both the parent's key and the child's link; Fill builds the same name to copy
            // the key.
            string id = parent.TableName + "_Id";
            DataColumn parentColumn = parent.Columns[id];
            if (parentColumn == null)
            {
                parentColumn = AddColumn(parent, id, typeof(int), MappingType.Hidden);
                // Auto-numbering gives each parent row a distinct key when it is added; Fill
                // copies that key into the children.
                parentColumn.AutoIncrement = true;
            }
            DataColumn childColumn = AddColumn(child, id, typeof(int), MappingType.Hidden);
            // The relation is named parent_child, for example values_range. Nested makes WriteXml
            // write child elements inside their parent's element. By default a DataRelation added
            // to a DataSet also sets a unique constraint on the parent key and a foreign key on
            // the child link, so a child's key must match an existing parent row or be null.
            Relations.Add(new DataRelation(parent.TableName + "_" + child.TableName, parentColumn, childColumn) { Nested = true });
        }

        private static DataColumn AddColumn(DataTable table, string name, Type type, MappingType mapping)
        {
            // A null expression makes a plain stored column; Hidden keeps the key columns out of
            // the written XML.
            DataColumn column = new DataColumn(name, type, null, mapping);
            table.Columns.Add(column);
            return column;
        }

        private static void Fill(DataRow row, DataRow parent, params object[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // Null arguments become DBNull, so WriteXml leaves that element or attribute out.
                row[i] = items[i] ?? DBNull.Value;
            }
            // Root sss rows pass no parent and leave no link; a child added with a null parent
            // also keeps its link column empty.
            if (parent != null)
            {
                string id = parent.Table.TableName + "_Id";
                row[id] = parent[id];
            }
            // The row joins the table only after its values and link are set, so the constraints
            // check the final key.
            row.Table.Rows.Add(row);
        }

        public class sssDataTable : DataTable
        {
            public sssDataTable() : base("sss")
            {
                AddColumn(this, "date", typeof(string), MappingType.Element);
                AddColumn(this, "time", typeof(string), MappingType.Element);
                AddColumn(this, "origin", typeof(string), MappingType.Element);
                AddColumn(this, "user", typeof(string), MappingType.Element);
                // version, options and languages are written as attributes of sss, while date,
                // time, origin and user become child elements.
                AddColumn(this, "version", typeof(string), MappingType.Attribute);
                AddColumn(this, "options", typeof(string), MappingType.Attribute);
                AddColumn(this, "languages", typeof(string), MappingType.Attribute);
            }

            protected override Type GetRowType() => typeof(sssRow);

            /// <summary>
            /// Overriding both members makes NewRow return an sssRow, so the cast in AddsssRow
            /// holds; every table below does the same for its own row type.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new sssRow(builder);

            public sssRow AddsssRow(string date, string time, string origin, string user, string version, string options, string languages)
            {
                sssRow row = (sssRow)NewRow();
                Fill(row, null, date, time, origin, user, version, options, languages);
                return row;
            }
        }

        public class surveyDataTable : DataTable
        {
            public surveyDataTable() : base("survey")
            {
                AddColumn(this, "name", typeof(string), MappingType.Element);
                AddColumn(this, "version", typeof(string), MappingType.Element);
                AddColumn(this, "title", typeof(string), MappingType.Element);
            }

            protected override Type GetRowType() => typeof(surveyRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new surveyRow(builder);

            public surveyRow AddsurveyRow(sssRow parentsssRow, string name, string version, string title)
            {
                surveyRow row = (surveyRow)NewRow();
                Fill(row, parentsssRow, name, version, title);
                return row;
            }
        }

        public class recordDataTable : DataTable
        {
            public recordDataTable() : base("record")
            {
                AddColumn(this, "ident", typeof(string), MappingType.Attribute);
            }

            protected override Type GetRowType() => typeof(recordRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new recordRow(builder);

            /// <summary>
            /// Here ident comes before the parent, unlike in AddsurveyRow; Fill takes the values
            /// apart from the parent, so only the value order matters.
            /// </summary>
            public recordRow AddrecordRow(string ident, surveyRow parentsurveyRow)
            {
                recordRow row = (recordRow)NewRow();
                Fill(row, parentsurveyRow, ident);
                return row;
            }
        }

        public class variableDataTable : DataTable
        {
            public variableDataTable() : base("variable")
            {
                AddColumn(this, "name", typeof(string), MappingType.Element);
                AddColumn(this, "label", typeof(string), MappingType.Element);
                AddColumn(this, "filter", typeof(string), MappingType.Element);
                // size is a decimal element that AddvariableRow always fills; SetsizeNull clears
                // it afterwards when needed.
                AddColumn(this, "size", typeof(decimal), MappingType.Element);
                // ident is an unsigned attribute on the variable element, separate from the hidden
                // variable_Id key.
                AddColumn(this, "ident", typeof(ulong), MappingType.Attribute);
                AddColumn(this, "type", typeof(string), MappingType.Attribute);
                AddColumn(this, "use", typeof(string), MappingType.Attribute);
            }

            protected override Type GetRowType() => typeof(variableRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new variableRow(builder);

            public variableRow AddvariableRow(string name, string label, string filter, decimal size, ulong ident, string type, string use, recordRow parentrecordRow)
            {
                variableRow row = (variableRow)NewRow();
                // The seven values fill columns 0 to 6 in declared order; the record link column
                // follows them.
                Fill(row, parentrecordRow, name, label, filter, size, ident, type, use);
                return row;
            }
        }

        public class positionDataTable : DataTable
        {
            public positionDataTable() : base("position")
            {
                AddColumn(this, "start", typeof(int), MappingType.Attribute);
                AddColumn(this, "finish", typeof(int), MappingType.Attribute);
            }

            protected override Type GetRowType() => typeof(positionRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new positionRow(builder);

            public positionRow AddpositionRow(int start, int finish, variableRow parentvariableRow)
            {
                positionRow row = (positionRow)NewRow();
                Fill(row, parentvariableRow, start, finish);
                return row;
            }
        }

        public class spreadDataTable : DataTable
        {
            public spreadDataTable() : base("spread")
            {
                AddColumn(this, "subfields", typeof(int), MappingType.Attribute);
                AddColumn(this, "width", typeof(int), MappingType.Attribute);
            }

            protected override Type GetRowType() => typeof(spreadRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new spreadRow(builder);

            public spreadRow AddspreadRow(int subfields, int width, variableRow parentvariableRow)
            {
                spreadRow row = (spreadRow)NewRow();
                Fill(row, parentvariableRow, subfields, width);
                return row;
            }
        }

        public class valuesDataTable : DataTable
        {
            /// <summary>
            /// values has no columns of its own. Its rows carry only the hidden keys, so range and
            /// value rows can nest under a values element.
            /// </summary>
            public valuesDataTable() : base("values")
            {
            }

            protected override Type GetRowType() => typeof(valuesRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new valuesRow(builder);

            public valuesRow AddvaluesRow(variableRow parentvariableRow)
            {
                valuesRow row = (valuesRow)NewRow();
                Fill(row, parentvariableRow);
                return row;
            }
        }

        public class valueDataTable : DataTable
        {
            public valueDataTable() : base("value")
            {
                AddColumn(this, "code", typeof(string), MappingType.Attribute);
                // SimpleContent writes value_Text as the text of the value element, with code as
                // its attribute.
                AddColumn(this, "value_Text", typeof(string), MappingType.SimpleContent);
            }

            protected override Type GetRowType() => typeof(valueRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new valueRow(builder);

            public valueRow AddvalueRow(string code, string value_Text, valuesRow parentvaluesRow)
            {
                valueRow row = (valueRow)NewRow();
                Fill(row, parentvaluesRow, code, value_Text);
                return row;
            }
        }

        public class rangeDataTable : DataTable
        {
            public rangeDataTable() : base("range")
            {
                // from and to are kept as strings and written as attributes of the range element.
                AddColumn(this, "from", typeof(string), MappingType.Attribute);
                AddColumn(this, "to", typeof(string), MappingType.Attribute);
            }

            protected override Type GetRowType() => typeof(rangeRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new rangeRow(builder);

            public rangeRow AddrangeRow(string from, string to, valuesRow parentvaluesRow)
            {
                rangeRow row = (rangeRow)NewRow();
                Fill(row, parentvaluesRow, from, to);
                return row;
            }
        }

        public class sssRow : DataRow
        {
            /// <summary>
            /// The internal constructor lets rows be made only through their table's NewRow, via
            /// NewRowFromBuilder.
            /// </summary>
            internal sssRow(DataRowBuilder rb) : base(rb) { }
        }

        public class surveyRow : DataRow
        {
            internal surveyRow(DataRowBuilder rb) : base(rb) { }
        }

        public class recordRow : DataRow
        {
            internal recordRow(DataRowBuilder rb) : base(rb) { }
        }

        public class variableRow : DataRow
        {
            internal variableRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Leaves out the size element, which only character variables have.
            /// </summary>
            public void SetsizeNull()
            {
                this["size"] = DBNull.Value;
            }
        }

        public class positionRow : DataRow
        {
            internal positionRow(DataRowBuilder rb) : base(rb) { }
        }

        public class spreadRow : DataRow
        {
            internal spreadRow(DataRowBuilder rb) : base(rb) { }
        }

        public class valuesRow : DataRow
        {
            internal valuesRow(DataRowBuilder rb) : base(rb) { }
        }

        public class valueRow : DataRow
        {
            internal valueRow(DataRowBuilder rb) : base(rb) { }
        }

        public class rangeRow : DataRow
        {
            internal rangeRow(DataRowBuilder rb) : base(rb) { }
        }

        /// <summary>
        /// Row event argument class
        /// </summary>
        public partial class valueRowChangeEvent
        {
            /// <summary>
            /// Unlike the per-table event classes below, this one does not derive from
            /// RowChangeEvent; it stores the row and action in its own fields.
            /// </summary>
            private readonly valueRow eventRow;

            private readonly DataRowAction eventAction;

            public valueRowChangeEvent(valueRow row, DataRowAction action)
            {
                eventRow = row;
                eventAction = action;
            }

            /// <summary>
            /// Only the row is exposed; the stored action has no property here.
            /// </summary>
            public valueRow Row => eventRow;
        }

        public class sssRowChangeEvent : RowChangeEvent<sssRow>
        {
            /// <summary>
            /// Each per-table event class only fixes the row type of RowChangeEvent and passes both
            /// arguments on.
            /// </summary>
            public sssRowChangeEvent(sssRow row, DataRowAction action) : base(row, action) { }
        }

        public class surveyRowChangeEvent : RowChangeEvent<surveyRow>
        {
            public surveyRowChangeEvent(surveyRow row, DataRowAction action) : base(row, action) { }
        }

        public class recordRowChangeEvent : RowChangeEvent<recordRow>
        {
            public recordRowChangeEvent(recordRow row, DataRowAction action) : base(row, action) { }
        }

        public class variableRowChangeEvent : RowChangeEvent<variableRow>
        {
            public variableRowChangeEvent(variableRow row, DataRowAction action) : base(row, action) { }
        }

        public class positionRowChangeEvent : RowChangeEvent<positionRow>
        {
            public positionRowChangeEvent(positionRow row, DataRowAction action) : base(row, action) { }
        }

        public class spreadRowChangeEvent : RowChangeEvent<spreadRow>
        {
            public spreadRowChangeEvent(spreadRow row, DataRowAction action) : base(row, action) { }
        }

        public class valuesRowChangeEvent : RowChangeEvent<valuesRow>
        {
            public valuesRowChangeEvent(valuesRow row, DataRowAction action) : base(row, action) { }
        }

        public class rangeRowChangeEvent : RowChangeEvent<rangeRow>
        {
            public rangeRowChangeEvent(rangeRow row, DataRowAction action) : base(row, action) { }
        }

        /// <summary>
        /// Row event arguments: the row and what happened to it.
        /// </summary>
        public class RowChangeEvent<TRow> : EventArgs where TRow : DataRow
        {
            /// <summary>
            /// Row and Action are set once here and are read-only afterwards.
            /// </summary>
            public RowChangeEvent(TRow row, DataRowAction action)
            {
                Row = row;
                Action = action;
            }

            public TRow Row { get; }

            public DataRowAction Action { get; }
        }
    }
}
