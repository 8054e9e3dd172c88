/*
 * Looks up pharmacy settings, drug licences and a bill's prescription lines, each as one query
 * through DataHelper.GetDataTable.
 */
using System;
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class PharmacyBLL
    {
        /// <summary>The pharmacy's parameters: MHC_GST, MHC_GSTIN, CURRANCY.</summary>
        public DataTable GetParamDetails(string hoCode, string phCode)
        {
            // Returns no rows when the HO and pharmacy pair has no parameters.
            return DataHelper.GetDataTable(
                "SELECT mhc_gst, mhc_gstin, currancy FROM param_mst WHERE ho_code = @p0 AND ph_code = @p1", hoCode, phCode);
        }

        /// <summary>The pharmacy's drug licences.</summary>
        public DataTable GetDrugLICNo(string phCode)
        {
            // Ordering by licence number keeps the licences in the same order on every print.
            return DataHelper.GetDataTable("SELECT phd_dlno, phd_dldate FROM drug_licence WHERE ph_code = @p0 ORDER BY phd_dlno", phCode);
        }

        /// <summary>The prescription details of the bill's items.</summary>
        public DataTable GetBilledPrescDetails(string bmcSlno)
        {
            // A non-numeric bill serial makes Convert.ToInt32 throw FormatException before the
            // query runs.
            return DataHelper.GetDataTable(
                "SELECT it_code, unc_desc, vsc_strength, dosage, days, period_type, mr_desc, remarks FROM presc_dtl WHERE bmc_slno = @p0",
                Convert.ToInt32(bmcSlno));
        }
    }
}
