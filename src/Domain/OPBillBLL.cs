using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class OPBillBLL
    {
        /// <summary>The currency and its coin notation.</summary>
        public DataTable GetCurrencyAsDt()
        {
            return DataHelper.GetDataTable("SELECT currancy, coinnotation FROM currency_mst");
        }
    }
}
