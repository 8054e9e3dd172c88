//------------------------------------------------------------------------------
// The controls of Pharmacy/PrintPharmacy.aspx, declared as the designer does.
//------------------------------------------------------------------------------

public partial class Pharmacy_PrintPharmacy
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spTitle;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PrintAreaDiv;
}
