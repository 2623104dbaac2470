// Stand-in written for this project (not SAP/Crystal code) for the Crystal Reports engine types that src/ uses:
// CrystalDecisions.CrystalReports.Engine.ReportDocument (and ReportClass, the base of generated report classes),
// DataDefinition, FormulaFieldDefinitions and FormulaFieldDefinition. It renders nothing: it keeps what the code
// hands it (the report file named to Load, the DataSet given to SetDataSource, the formula texts) and exposes it
// through read members (FileName, DataSource, FormulaFields by index/name/foreach) for the module's report viewer.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : Component
    {
        public DataDefinition DataDefinition { get; } = new DataDefinition();

        /// <summary>Path given to Load, with '\' turned into this system's separator; null for a report class.</summary>
        public string FileName { get; private set; }

        /// <summary>The DataSet given to SetDataSource.</summary>
        public DataSet DataSource { get; private set; }

        /// <summary>Keeps the path only; the .rpt layout is not read (the file need not exist).</summary>
        public void Load(string path) { FileName = path == null ? null : path.Replace('\\', Path.DirectorySeparatorChar); }

        public void SetDataSource(DataSet ds) { DataSource = ds; }
    }

    /// <summary>Base of strongly typed report classes (generated from an .rpt in the original).</summary>
    public class ReportClass : ReportDocument { }

    public class DataDefinition
    {
        internal DataDefinition() { }
        public FormulaFieldDefinitions FormulaFields { get; } = new FormulaFieldDefinitions();
    }

    /// <summary>Formula fields by name (case-insensitive, created on first use) in the order first named.</summary>
    public class FormulaFieldDefinitions : IEnumerable
    {
        readonly List<FormulaFieldDefinition> items = new List<FormulaFieldDefinition>();

        internal FormulaFieldDefinitions() { }

        public FormulaFieldDefinition this[string name]
        {
            get
            {
                var f = items.Find(x => string.Equals(x.Name, name, System.StringComparison.OrdinalIgnoreCase));
                if (f == null) items.Add(f = new FormulaFieldDefinition(name));
                return f;
            }
        }

        public FormulaFieldDefinition this[int index] { get { return items[index]; } }
        public int Count { get { return items.Count; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class FormulaFieldDefinition
    {
        internal FormulaFieldDefinition(string name) { Name = name; }
        public string Name { get; }

        /// <summary>The formula as the code set it: a Crystal string literal such as 'ALL Documents' (quotes included).</summary>
        public string Text { get; set; }
    }
}
