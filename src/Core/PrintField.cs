/*
 * Holds one print-table column from a template: its id, title, visibility, and header, item and
 * footer styles.
 */
namespace Cylaza.Mediware.CAS.Core
{
    /// <summary>One column of a print table.</summary>
    public class PrintField
    {
        public string Id = "";
        public string Title = "";
        public bool Visible = true;
        public string HeaderStyle = "";
        public string ItemStyle = "";
        public string FooterStyle = "";
    }
}
