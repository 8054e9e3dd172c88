using System.Collections.Generic;

namespace Cylaza.Mediware.CAS.Core
{
    /// <summary>The print tables that a print template defines.</summary>
    public class PrintTableList : List<PrintTable>
    {
        /// <summary>The table of that Name, or null.</summary>
        public PrintTable GetPrintTable(string name)
        {
            return Find(t => t.Name == name);
        }
    }
}
