/*
 * Reads and records bill data for the medicine-return balance print, each method as one query
 * through DataHelper.GetDataTable with values bound as @p0, @p1 in order. GetPrintCount keeps a
 * per-bill counter in bill_print_count, and GetMedicineReturnBalanceDetails yields the bill lines
 * with returns taken off. Both pass serials through Convert.ToInt32, so a non-numeric serial
 * throws FormatException before any query runs.
 */
using System;
using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class MedicineReturnBLL
    {
        /// <summary>Counts this print of the bill and returns the count including it.</summary>
        public int GetPrintCount(string bmcSlno)
        {
            // The insert-or-increment and the read-back happen in one statement: the first print
            // of a bill inserts 1 and returns 1, and the next adds 1 and returns 2. ON CONFLICT
            // needs a unique index or constraint on bmc_slno, and the single affected row is the
            // one RETURNING gives back here.
            return Convert.ToInt32(DataHelper.GetDataTable(
                "INSERT INTO bill_print_count (bmc_slno, print_count) VALUES (@p0, 1) " +
                "ON CONFLICT (bmc_slno) DO UPDATE SET print_count = bill_print_count.print_count + 1 RETURNING print_count",
                Convert.ToInt32(bmcSlno)).Rows[0][0]);
        }

        /// <summary>
        /// One row per bill line still held: the bill's header, the line's item and its balance, i.e. what
        /// was billed less what the bill's returns up to and including return mrcslno took back.
        /// </summary>
        public DataTable GetMedicineReturnBalanceDetails(string bmcSlno, string mrcslno)
        {
            // The lateral subquery sums one bill line's returns, limited to this bill and to
            // return serials up to and including @p1, so later returns are ignored; COALESCE turns
            // no returns into zeros, keeping the line whole. Example: 15 billed and 5 returned
            // gives qty 10. Lines whose remaining qty plus loose qty is zero or less are dropped,
            // and an unknown bill gives an empty table.
            return DataHelper.GetDataTable(
                "SELECT m.bmc_cacr, m.bmc_ipop, m.bmc_cancel, m.bmc_igstbill, m.pt_no, m.ptc_ptname, m.dpc_desc, m.bm_no, " +
                "to_char(m.bmd_date, 'DD/MM/YYYY') AS bmd_date, m.bmn_yearage, m.bmn_monthage, m.bmn_dayage, m.pattype, m.fulladdress, " +
                "m.doc_name, m.cuc_name, m.bdc_no, m.nsc_desc, m.remarks, m.username, m.counter, m.ouc_desc, " +
                "d.it_code, d.itc_desc, d.genericname, d.mfc_desc, d.mfc_alias, d.itc_hsncode, d.itc_batchno, " +
                "to_char(d.itd_expdate, 'DD/MM/YYYY') AS itd_expdate, d.itn_mrp, d.itn_originalmrp, d.itemmrpwithtax, d.txn_salper, " +
                "d.bdn_cgstper, d.bdn_sgstper, d.mrn_igstper, d.rpc_scheme, d.sc_code, " +
                "d.qty - r.qty AS qty, d.looseqty - r.looseqty AS looseqty, d.amount - r.amount AS amount, " +
                "d.bmn_disamt - r.bmn_disamt AS bmn_disamt, d.bmn_saletax - r.bmn_saletax AS bmn_saletax, " +
                "d.bdn_cgstamt - r.bdn_cgstamt AS bdn_cgstamt, d.bdn_sgstamt - r.bdn_sgstamt AS bdn_sgstamt, " +
                "d.bdn_igstamt - r.bdn_igstamt AS bdn_igstamt, d.totalch - r.totalch AS totalch, d.totalcr - r.totalcr AS totalcr, " +
                "d.totcess - r.totcess AS totcess, d.copayment - r.copayment AS copayment, d.amount - r.amount AS balamt " +
                "FROM bill_mst m JOIN bill_dtl d ON d.bmc_slno = m.bmc_slno " +
                "CROSS JOIN LATERAL (SELECT COALESCE(SUM(rd.qty), 0) AS qty, COALESCE(SUM(rd.looseqty), 0) AS looseqty, " +
                "COALESCE(SUM(rd.amount), 0) AS amount, COALESCE(SUM(rd.bmn_disamt), 0) AS bmn_disamt, " +
                "COALESCE(SUM(rd.bmn_saletax), 0) AS bmn_saletax, COALESCE(SUM(rd.bdn_cgstamt), 0) AS bdn_cgstamt, " +
                "COALESCE(SUM(rd.bdn_sgstamt), 0) AS bdn_sgstamt, COALESCE(SUM(rd.bdn_igstamt), 0) AS bdn_igstamt, " +
                "COALESCE(SUM(rd.totalch), 0) AS totalch, COALESCE(SUM(rd.totalcr), 0) AS totalcr, " +
                "COALESCE(SUM(rd.totcess), 0) AS totcess, COALESCE(SUM(rd.copayment), 0) AS copayment " +
                "FROM return_dtl rd JOIN return_mst rm ON rm.mrc_slno = rd.mrc_slno " +
                "WHERE rd.bdn_slno = d.bdn_slno AND rm.bmc_slno = m.bmc_slno AND rm.mrc_slno <= @p1) r " +
                "WHERE m.bmc_slno = @p0 AND d.qty - r.qty + d.looseqty - r.looseqty > 0 ORDER BY d.bdn_slno",
                Convert.ToInt32(bmcSlno), Convert.ToInt32(mrcslno));
        }
    }
}
