using System.Collections.Generic;

namespace Cylaza.Mediware.CAS.Core
{
    /// <summary>The layout of an item table in a print template: its styles and fields.</summary>
    public class PrintTable
    {
        public string Name = "";
        public string TableStyle = "";
        public string HeaderRowStyle = "";
        public string HeaderDefaultCellStyle = "";
        public string ItemRowStyle = "";
        public string ItemDefaultCellStyle = "";
        public string FooterRowStyle = "";
        public string FooterDefaultCellStyle = "";
        public string ItemSubDetails = "";
        public List<PrintField> Fields = new List<PrintField>();
    }
}
