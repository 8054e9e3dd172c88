/*
 * Builds a printable medicine-return balance bill. An HTML template is read from the site's Html
 * folder, and its bracketed placeholders are filled from the bill's return-balance rows, the
 * session's pharmacy parameters and the user's menu privileges. An item table is generated from a
 * print-table definition found in the template, and the same pass adds up discount, tax, cess,
 * co-payment and non-insured amounts. Those totals then drive the payable and claimed amounts and
 * their wording. The finished HTML is handed to a PDF generator and then shown in the page's print
 * area, where the browser is asked to print it. Any exception is logged and turned into an on-page
 * error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;
using System.Globalization;
using Microsoft.VisualBasic;
using Cylaza.Mediware.CAS.Domain;
using Cylaza.Mediware.CAS.Core;
using System.Drawing.Printing;
using System.Diagnostics.Eventing;
using Cylaza.Mediware.PdfGenerator;

public partial class Pharmacy_PrintPharmacy : System.Web.UI.Page
{
        /// <summary>
        /// Renders the return-balance print for one bill. bmcSlno identifies the bill and may
        /// arrive wrapped in single quotes. mrcslno is passed unchanged to the return-balance
        /// query. The method does not return the result; its output is the HTML written into
        /// PrintAreaDiv, the PDF request and client scripts registered on this page. Amount
        /// precision for nearly every printed figure comes from the page's decimalCount value.
        /// </summary>
        void PrintMedicineReturnBalanceNew(string bmcSlno, string mrcslno)
        {
            // Supplies both the return-balance rows and the print count used to decide whether the
            // Duplicate Bill caption appears.
            MedicineReturnBLL objMedReturn = new MedicineReturnBLL();
            DataTable dt = new DataTable();
            // Holds the whole template text. Every later Replace call returns a new string that is
            // assigned back here, so the order of replacements decides which text can still be
            // matched.
            string html = "";
            PharmacyBLL pharmBLL = new PharmacyBLL();
            DataTable dtPrescDetails;
            // Accumulates the item table's markup. It is substituted for the [Item List]
            // placeholder only after every row and the footer have been appended.
            StringBuilder sb = new StringBuilder();
             decimal  TotVat = 0, TotDisc = 0;
            double claimAmt = 0;
            // Running serial number for the Sl# column. It starts at 0 and is incremented before
            // each row is written, so the first printed row shows 1.
            int slno = 0;
            TotVat = 0;
            TotDisc = 0;
            // Keeps the most recent non-null Sc_Code seen while walking the rows. The decision
            // about counting a row as non-insured reads it.
            string DiscCode = "";
            decimal payableAmt = 0;
            decimal TotCGST = 0, TotSGST = 0, TotCess = 0;
            decimal TotIGST = 0;
            decimal itemmrpwithtax = 0;
            decimal totamt = 0;
            DataTable dtParam = new DataTable();
            PharmacyBLL objPhBLL;
            decimal totchargeamt = 0;
            decimal totcrdamt = 0;
            // nonInsAmt collects amounts counted as non-insured, and totcopayment collects
            // co-payments. Both feed the payable and claimed figures.
            decimal nonInsAmt = 0, totcopayment = 0;
            // Currency and coin wording used when amounts are spelled out in words. They stay
            // empty strings if the currency lookup returns no rows.
            string CurrencyStmt = "";
            string CoinNotationStmt = "";
            // Output slot for the expiry-date parse in the ExpiryShort column. It is reused for
            // every row.
            DateTime ExpireDate = new DateTime();

            try
            {
                DataTable dtCurr = new DataTable();
                // Only the first row of the currency table is read. Any further rows are ignored.
                dtCurr = new OPBillBLL().GetCurrencyAsDt();
                if (dtCurr.Rows.Count > 0)
                {
                    CurrencyStmt = (dtCurr.Rows[0]["CURRANCY"]) + "";
                    CoinNotationStmt = (dtCurr.Rows[0]["COINNOTATION"]) + "";
                }

                // Physical path of the Html folder under the application root. The template file
                // name is appended to it.
                string strHtmlPath = Server.MapPath("~") + "\\Html\\";

                #region New

                // The template holds both the page layout with placeholders such as [Bill No] and
                // the print-table definitions that describe item columns.
                FileInfo file = new FileInfo(strHtmlPath + "MedicineReturnBalance.htm");

                #endregion

                // Clears the page title and hides title elements on the client, so that only the
                // bill shows on the printed page.
                spTitle.InnerText = "";
                _genfun.RunScript(this, "$('.TitleDisplay').hide();", true);
                _genfun.RunScript(this, "$('#PGBorder').css({'margin-top': '0px'});", true);

                objPhBLL = new PharmacyBLL();
                // Reads pharmacy parameters for the head-office code and the outlet code. The
                // outlet code is PHCode when that session value is set, otherwise CAPHOuCode.
                dtParam = objPhBLL.GetParamDetails(Session["HoCode"].ToString(), Convert.ToString(Session["PHCode"] ?? Session["CAPHOuCode"]));
                string taxMode = dtParam.Rows[0]["MHC_GST"].ToString();

                // The reader is closed right after reading, before any processing, so the file
                // handle is not held during the long substitution work.
                StreamReader reader = file.OpenText();
                // The file content is HTML-decoded once as it is loaded, so entities written in
                // the template become literal characters before placeholders are matched.
                html = System.Web.HttpUtility.HtmlDecode(reader.ReadToEnd());
                reader.Close();
                // Passes the template by reference to _genfun.HospitalInformation, which can
                // rewrite it before any bill-specific placeholder below is filled.
                _genfun.HospitalInformation(ref html, "");
                // Removes every leading and trailing single quote. For example, a value of '1024'
                // becomes 1024 before it is used in the queries below.
                bmcSlno = bmcSlno.TrimStart('\'').TrimEnd('\'');
                dt = objMedReturn.GetMedicineReturnBalanceDetails(bmcSlno, mrcslno);
                PrintTableList printTables = new PrintTableList();
                // Parses the print-table definitions out of the template. The item columns, their
                // styles and the optional sub-detail line all come from the definition picked
                // next.
                printTables = _genfun.GetPrintTable(html);
                // Prescription details for the bill. The UOM, strength, frequency, period, route
                // and remarks cells are looked up here by item code for each printed row.
                dtPrescDetails = pharmBLL.GetBilledPrescDetails(bmcSlno);
                bool isUppercase = false;
                // The template opts into upper-case patient, department, type, address, doctor,
                // customer and nursing-station text by containing this exact marker comment.
                if (html.Contains("<!--[Uppercase=Y]-->"))
                {
                    isUppercase = true;
                }
                // Everything below depends on at least one return-balance row. With zero rows, a
                // warning is shown and nothing is printed.
                if (dt.Rows.Count > 0)
                {
                    PrintTable pt = new PrintTable();
                    if (dt.Rows[0]["BMC_IGSTBILL"].ToString() == "Y")
                    {

                        pt = printTables.GetPrintTable("[Item ListIGST]");
                        if (pt == null) pt = printTables.GetPrintTable("[Item List]");
                    }
                    else if ((dt.Rows[0]["BMC_IPOP"].ToString().Trim() == "I" || dt.Rows[0]["BMC_IPOP"].ToString().Trim() == "IP"))
                    {
                        pt = printTables.GetPrintTable("[Item ListIP]");
                        if (pt == null) pt = printTables.GetPrintTable("[Item List]");
                    }
                    else
                    {
                        pt = printTables.GetPrintTable("[Item List]");
                    }

                    string canceltext;
                    canceltext = "";
                    // A cancelled bill gets the word CANCELLED appended after the bill-type
                    // caption, separated by two spaces.
                    if (dt.Rows[0]["BMC_CANCEL"].ToString() == "Y")
                    {
                        canceltext = "CANCELLED";

                    }
                    string type = dt.Rows[0]["BMC_CACR"].ToString();
                    if (type == "O")
                    {
                        html = html.Replace("[Billtype]", "OP CREDIT BILL" + "  " + canceltext);
                    }
                    else if (type == "C")
                    {
                        html = html.Replace("[Billtype]", "CASH BILL" + "  " + canceltext);
                    }
                    else if (type == "R")
                    {
                        html = html.Replace("[Billtype]", "CREDIT BILL" + "  " + canceltext);
                    }
                    else if (type == "M")
                    {
                        html = html.Replace("[Billtype]", "COMPLIMENTARY BILL" + "  " + canceltext);
                    }
                    else if (type == "I")
                    {
                        html = html.Replace("[Billtype]", "IP CREDIT BILL" + "  " + canceltext);
                    }
                    /*Begin of show original bill*/
                    DataTable dtPriv = new DataTable();
                    MenuBLL objPrivilege = new MenuBLL();
                    bool IsOriginalBillAllowFlag = false;
                    // Loads the current user's menu entries for the PB/S menu group. They are
                    // checked only for the original-bill privilege.
                    dtPriv = objPrivilege.GetUserMenuData(Convert.ToString(Session["HoCode"]), Convert.ToString(Session["UserCode"]), Convert.ToString(Session["UserName"]), "PB", "S", "");
                    if (dtPriv.Rows.Count > 0)
                    {
                        // Scans every menu row. The flag becomes true if any row carries the
                        // ALLOW_ORIGINAL_BILL_PRINT identifier, and later rows cannot reset it.
                        for (int iCnt1 = 0; iCnt1 <= (dtPriv.Rows.Count - 1); iCnt1++)
                        {
                            if (dtPriv.Rows[iCnt1]["CMENU_UNIQUEID"].ToString() == "ALLOW_ORIGINAL_BILL_PRINT")
                            {
                                IsOriginalBillAllowFlag = true;
                            }
                        }
                    }
                    var PrintCount = objMedReturn.GetPrintCount(bmcSlno);
                    // A print count above 1 marks a reprint. It is captioned Duplicate Bill unless
                    // the user holds the original-bill privilege, in which case the caption is
                    // blanked as it is on a first print.
                    if (PrintCount > 1)
                    {
                        if (IsOriginalBillAllowFlag == false)
                        {
                            html = html.Replace("[DuplicateBill]", "Duplicate Bill");
                        }
                        else
                        {
                            html = html.Replace("[DuplicateBill]", "");
                        }
                    }
                    else
                    {
                        html = html.Replace("[DuplicateBill]", "");
                    }
                    /*End of show original bill*/

                    html = html.Replace("[Patient Id]", HttpUtility.HtmlEncode(dt.Rows[0]["PT_NO"].ToString()));
                    // The contact number placeholder is always cleared, because this print takes
                    // no contact value from the data.
                    html = html.Replace("[contactno]", "");
                    if (isUppercase)
                    {
                        // Strings.UCase is applied before HtmlEncode, so the upper-casing never
                        // alters the entity text produced by encoding.
                        html = html.Replace("[PatientName]", HttpUtility.HtmlEncode(Strings.UCase(dt.Rows[0]["ptc_ptname"] + "")));
                        html = html.Replace("[department]", HttpUtility.HtmlEncode(Strings.UCase(dt.Rows[0]["DPC_DESC"] + "")));
                    }
                    else
                    {
                        html = html.Replace("[PatientName]", HttpUtility.HtmlEncode(dt.Rows[0]["ptc_ptname"] + ""));
                        html = html.Replace("[department]", HttpUtility.HtmlEncode(dt.Rows[0]["DPC_DESC"] + ""));
                    }
                    // Bill number and date are inserted as the data layer returns them, without
                    // HTML encoding or reformatting.
                    html = html.Replace("[Bill No]", dt.Rows[0]["BM_NO"].ToString());
                    html = html.Replace("[Bill Date]", dt.Rows[0]["BMD_DATE"].ToString());

                    string ageStr = "";
                    // Shows only the largest non-zero age unit, checked in the order years,
                    // months, days. For example, yearage 0, monthage 5 and dayage 12 print as "5
                    // M". When all three are zero or null, [Age] becomes empty.
                    if (!Information.IsDBNull(dt.Rows[0]["bmn_yearage"]) && Conversion.Val(dt.Rows[0]["bmn_yearage"]) > 0)
                    {
                        ageStr = dt.Rows[0]["bmn_yearage"] + " Y";
                    }
                    // The ageStr == "" test makes sure months are used only when no year value was
                    // accepted; the day test that follows works the same way.
                    if (!Information.IsDBNull(dt.Rows[0]["bmn_monthage"]) && ageStr == "" && Conversion.Val(dt.Rows[0]["bmn_monthage"]) > 0)
                    {
                        ageStr = dt.Rows[0]["bmn_monthage"] + " M";
                    }
                    if (!Information.IsDBNull(dt.Rows[0]["bmn_dayage"]) && ageStr == "" && Conversion.Val(dt.Rows[0]["bmn_dayage"]) > 0)
                    {
                        ageStr = dt.Rows[0]["bmn_dayage"] + " D";
                    }
                    html = html.Replace("[Age]", ageStr);
                    if (isUppercase)
                    {
                        html = html.Replace("[Ptype]", HttpUtility.HtmlEncode(Strings.UCase(dt.Rows[0]["pattype"] + "")));
                    }
                    else
                    {
                        html = html.Replace("[Ptype]", HttpUtility.HtmlEncode(dt.Rows[0]["pattype"] + ""));
                    }

                    // When the address is null, both the ": [Address]" fragment and every
                    // remaining occurrence of the text Address are removed from the template. The
                    // label therefore disappears together with the value.
                    if (!Information.IsDBNull(dt.Rows[0]["fulladdress"]))
                    {
                        if (isUppercase)
                        {
                            html = html.Replace("[Address]", HttpUtility.HtmlEncode(Strings.UCase(dt.Rows[0]["fulladdress"].ToString())));
                        }
                        else
                        {
                            html = html.Replace("[Address]", HttpUtility.HtmlEncode(dt.Rows[0]["fulladdress"].ToString()));
                        }

                    }
                    else {
                        html = html.Replace(": [Address]", "");
                        html = html.Replace("Address", "");
                    }


                    if (isUppercase)
                    {
                        html = html.Replace("[doctor]", HttpUtility.HtmlEncode(Strings.UCase(dt.Rows[0]["DOC_NAME"].ToString())));
                    }
                    else
                    {
                        html = html.Replace("[doctor]", HttpUtility.HtmlEncode(dt.Rows[0]["DOC_NAME"].ToString()));
                    }

                    // A customer name is printed only for credit (R) and IP credit (I) bills. A
                    // null name, or any other bill type, prints the literal 0 in [Cusname].
                    if (dt.Rows[0]["BMC_CACR"].ToString() == "R")
                    {

                        if (!Information.IsDBNull(dt.Rows[0]["CUC_NAME"]))
                        {
                            if (isUppercase)
                            {
                                html = html.Replace("[Cusname]", HttpUtility.HtmlEncode(dt.Rows[0]["CUC_NAME"].ToString().ToUpper()));
                            }
                            else
                            {
                                html = html.Replace("[Cusname]", HttpUtility.HtmlEncode(dt.Rows[0]["CUC_NAME"].ToString()));
                            }
                        }
                        else
                        {
                            html = html.Replace("[Cusname]", "0");
                        }
                    }
                    else if (dt.Rows[0]["BMC_CACR"].ToString() == "I")
                    {
                        if (!Information.IsDBNull(dt.Rows[0]["cuc_name"]))
                        {
                            if (isUppercase)
                            {
                                html = html.Replace("[Cusname]", HttpUtility.HtmlEncode(dt.Rows[0]["CUC_NAME"].ToString().ToUpper()));
                            }
                            else
                            {
                                html = html.Replace("[Cusname]", HttpUtility.HtmlEncode(dt.Rows[0]["CUC_NAME"].ToString()));
                            }
                        }
                        else
                        {
                            html = html.Replace("[Cusname]", "0");
                        }
                    }
                    else
                        html = html.Replace("[Cusname]", "0");

                    // Bed and nursing station are filled only when BMC_IPOP trims to exactly IP.
                    // Rows marked I, which still selected the inpatient column layout above, print
                    // 0 for both here.
                    if (dt.Rows[0]["BMC_IPOP"].ToString().Trim() == "IP")
                    {
                        html = html.Replace("[bed]", HttpUtility.HtmlEncode(dt.Rows[0]["BDC_NO"].ToString()));
                        if (isUppercase)
                        {
                            html = html.Replace("[NURSTATION]", HttpUtility.HtmlEncode(dt.Rows[0]["NSC_DESC"].ToString().ToUpper()));
                        }
                        else
                        {
                            html = html.Replace("[NURSTATION]", HttpUtility.HtmlEncode(dt.Rows[0]["NSC_DESC"].ToString()));
                        }
                    }
                    else
                    {
                        html = html.Replace("[bed]", "0");
                        html = html.Replace("[NURSTATION]", "0");
                    }
                    DataTable dtHeadCap = new DataTable();
                    // Reads pharmacy parameters again to get the GSTIN and currency for the
                    // header. The PHCode session value takes precedence over CAPHOuCode, the same
                    // preference used above.
                    if (Session["PHCode"] != null)
                    {
                        dtHeadCap = pharmBLL.GetParamDetails(Session["HoCode"].ToString(), Session["PHCode"].ToString());
                    }
                    else if (Session["CAPHOuCode"] != null)
                    {
                        dtHeadCap = pharmBLL.GetParamDetails(Session["HoCode"].ToString(), Session["CAPHOuCode"].ToString());
                    }
                    if (dtHeadCap.Rows[0]["MHC_GSTIN"] != null)
                    {
                        html = html.Replace("[gstin]", dtHeadCap.Rows[0]["MHC_GSTIN"].ToString());
                    }
                    else
                    {
                        html = html.Replace("[gstin]", "");
                    }
                    // Looks up the outlet's drug licence data with the same PHCode-then-CAPHOuCode
                    // preference. It is printed only when a row comes back, and otherwise the
                    // placeholder is blanked.
                    DataTable dtDrugLic = new DataTable();
                    if (Session["PHCode"] != null)
                    {
                        dtDrugLic = pharmBLL.GetDrugLICNo(Session["PHCode"].ToString());
                    }
                    else if (Session["CAPHOuCode"] != null)
                    {
                        dtDrugLic = pharmBLL.GetDrugLICNo(Session["CAPHOuCode"].ToString());
                    }
                    if (dtDrugLic.Rows.Count > 0)
                    {
                        // The [Drug Lic No] placeholder is filled from the PHD_DLDATE column of
                        // the first returned row.
                        html = html.Replace("[Drug Lic No]", dtDrugLic.Rows[0]["PHD_DLDATE"].ToString());
                    }
                    else
                    {
                        html = html.Replace("[Drug Lic No]", "");
                    }
                    if (dtHeadCap.Rows[0]["CURRANCY"] != null)
                    {
                        html = html.Replace("[currency]", dtHeadCap.Rows[0]["CURRANCY"].ToString());
                    }
                    else
                    {
                        html = html.Replace("[currency]", "");
                    }

                    // Puts every running total at zero right before the row loop. Each value
                    // printed afterwards therefore covers exactly the rows of this bill.
                    TotVat = 0;

                    payableAmt = 0;
                    TotCGST = 0;
                    TotIGST = 0;
                    TotSGST = 0;
                    totamt = 0;
                    TotCess = 0;
                    TotDisc = 0;
                    totcopayment = 0;
                    totchargeamt = 0;
                    totcrdamt = 0;
                    nonInsAmt = 0;

                    // The table, header row and cells take their inline styles from the chosen
                    // print-table definition. Each header cell combines the field's own header
                    // style with the table-wide default.
                    sb.AppendLine("<table id='tblproList'  cellspacing='0' cellpadding='0' style='" + pt.TableStyle + "'>");
                    sb.AppendLine("<thead>");
                    sb.AppendLine("      <tr style='" + pt.HeaderRowStyle + "' >");
                    // Only visible fields become columns. The same Visible filter is applied in
                    // the body and the footer, so all three stay column-aligned.
                    foreach (PrintField pf in pt.Fields)
                    {
                        if (pf.Visible)
                        {
                            sb.AppendLine("        <th style='" + pf.HeaderStyle + pt.HeaderDefaultCellStyle + "'>" + pf.Title + "</th>");
                        }
                    }
                    sb.AppendLine("      </tr>");
                    sb.AppendLine("     </thead>");
                    sb.AppendLine("<tbody>");
                    DataRow[] dr;
                    // Select with no filter returns all rows in the table's current order, so the
                    // items print in the order the query returned them.
                    dr = dt.Select();
                    for (int i = 0; i <= dr.Length - 1; i++)
                    {
                        DataRow dr1 = dr[i];
                        slno++;
                        sb.AppendLine("<tr style='" + pt.ItemRowStyle + "' >");
                        // Counts the visible columns written for this row. The optional sub-detail
                        // row uses the count as its colspan, so that row spans the full table
                        // width.
                        int ColCount = 0;
                        foreach (PrintField pf in pt.Fields)
                        {
                            if (pf.Visible)
                            {
                                ColCount++;
                                // Each visible field id selects how its cell is filled. A visible
                                // field whose id matches no case writes no cell at all, which
                                // shifts later cells in that row.
                                switch (pf.Id)
                                {
                                    case "Sl#":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + slno + "</td>");
                                            break;
                                        }

                                    case "Description":
                                        {

                                            // The description escapes only the angle brackets, so
                                            // other characters such as ampersands pass through as
                                            // written.
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + dr1["ITC_DESC"].ToString().Replace("<", "&lt;").Replace(">", "&gt;") + "</td>");
                                            break;
                                        }

                                    case "Manufacturer":
                                        {
                                            // Ampersands in the manufacturer alias are padded with
                                            // spaces before encoding. For example, A&B is printed
                                            // as A &amp; B.
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(dr1["mfc_alias"].ToString().Replace("&", " & ")) + "</td>");
                                            break;
                                        }

                                    case "HSNCode":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(dr1["ITC_HSNCODE"] + "") + "</td>");
                                            break;
                                        }

                                    case "BatchNo":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(dr1["ITC_BATCHNO"] + "") + "</td>");
                                            break;
                                        }

                                    case "Expiry":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(dr1["ITD_EXPDATE"] + "") + "</td>");
                                            break;
                                        }

                                    case "ExpiryShort":
                                        {
                                            // Parses the expiry text as day/month/four-digit-year
                                            // and reprints it as two-digit month and year using
                                            // the invariant culture. Text that fails to parse
                                            // leaves the cell empty.
                                            if (_genfun.ConvertToDate(dr1["ITD_EXPDATE"] + "", ref ExpireDate, "dd/MM/yyyy"))
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + ExpireDate.ToString("MM/yy", CultureInfo.InvariantCulture) + "</td>");
                                            else
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'></td>");
                                            break;
                                        }

                                    case "Qty":
                                        {
                                            // Quantity is formatted with no decimals. The last
                                            // argument turns off digit grouping, so 1234 prints as
                                            // 1234 rather than 1,234.
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber((dr1["qty"]) + "", 0, TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                            break;
                                        }

                                    case "LooseQty":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber(dr1["LOOSEQTY"] + "", 0, TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                            break;
                                        }

                                    case "Rate":
                                        {
                                            // Rate prints ITN_MRP, while the MRP column below
                                            // prints itn_originalmrp. Both use decimalCount places
                                            // without grouping.
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber(dr1["ITN_MRP"] + "", Convert.ToInt32(decimalCount), TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                            break;
                                        }

                                    case "MRP":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber((dr1["itn_originalmrp"] + ""), Convert.ToInt32(decimalCount), TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                            break;
                                        }

                                    case "Discount":
                                        {
                                            // The discount cell uses only the decimal-place
                                            // argument, so it keeps the default digit grouping,
                                            // unlike the rate and amount cells.
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber((dr1["bmn_disamt"] + ""), Convert.ToInt32(decimalCount)) + "</td>");
                                            break;
                                        }

                                    case "Tax%":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Convert.ToString(Interaction.IIf(dr1["TXN_SALPER"].ToString() != "", Strings.FormatNumber((dr1["TXN_SALPER"] + ""), Convert.ToInt32(decimalCount)), Strings.FormatNumber((0), Convert.ToInt32(decimalCount)))) + "</td>");
                                            break;
                                        }

                                    case "TotalTaxAmount":
                                        {
                                            // The tax amount shown per item is the charge-tax plus
                                            // credit-tax values of that row. For example, totalch
                                            // 4.50 and totalcr 1.50 print as 6.00 when
                                            // decimalCount is 2.
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber((Convert.ToDecimal(dr1["totalch"]) + Convert.ToDecimal(dr1["totalcr"])), Convert.ToInt32(decimalCount)) + "</td>");
                                            break;
                                        }

                                    case "CGST%":
                                        {
                                            // GST percentages always print with two decimals,
                                            // whatever decimalCount is set to for money amounts.
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber((dr1["BDN_CGSTPER"]), 2) + "</td>");
                                            break;
                                        }

                                    case "CGSTAmt":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber((dr1["bdn_cgstamt"] + ""), Convert.ToInt32(decimalCount)) + "</td>");
                                            break;
                                        }

                                    case "SGST%":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber((dr1["BDN_SGSTPER"]), 2) + "</td>");
                                            break;
                                        }

                                    case "SGSTAmt":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber((dr1["bdn_sgstamt"] + ""), Convert.ToInt32(decimalCount)) + "</td>");
                                            break;
                                        }

                                    case "Amount":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber((dr1["amount"] + ""), Convert.ToInt32(decimalCount), TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                            break;
                                        }

                                    case "UOM":
                                        {
                                            // Finds prescription rows for this item code and
                                            // prints the unit description from the first match.
                                            // When the item has no prescription, the cell is
                                            // written empty so the columns stay aligned.
                                            if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                            {
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["UNC_DESC"] + "") + "</td>");
                                            }
                                            else
                                            {
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'></td>");
                                            }
                                            break;
                                        }

                                    case "STRENGTH":
                                        {
                                            if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                            {
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["VSC_STRENGTH"] + "") + "</td>");
                                            }
                                            else
                                            {
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'></td>");
                                            }
                                            break;
                                        }

                                    case "FREQUENCY":
                                        {
                                            if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                            {
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["DOSAGE"] + "") + "</td>");
                                            }
                                            else
                                            {
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'></td>");
                                            }
                                            break;
                                        }

                                    case "PERIOD":
                                        {
                                            if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                            {
                                                // The period cell joins DAYS and PERIOD_TYPE with
                                                // one space, so 5 and Days become 5 Days. The joined
                                                // text is encoded as a whole.
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["DAYS"] + " " + dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["PERIOD_TYPE"]) + "</td>");
                                            }
                                            else
                                            {
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'></td>");
                                            }
                                            break;
                                        }

                                    case "ROUTE":
                                        {
                                            if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                            {
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["MR_DESC"] + "") + "</td>");
                                            }
                                            else
                                            {
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'></td>");
                                            }
                                            break;
                                        }

                                    case "REMARKS":
                                        {
                                            if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                            {
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["REMARKS"] + "") + "</td>");
                                            }
                                            else
                                            {
                                                sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'></td>");
                                            }
                                            break;
                                        }
                                    case "IGST%":
                                        {
                                            // IGST percentage comes from MRN_IGSTPER, and the IGST
                                            // amount from BDN_IGSTAMT.
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber((dr1["MRN_IGSTPER"]), 2) + "</td>");
                                            break;
                                        }

                                    case "IGSTAmt":
                                        {
                                            sb.AppendLine("<td style='" + pf.ItemStyle + pt.ItemDefaultCellStyle + "'>" + Strings.FormatNumber((dr1["BDN_IGSTAMT"] + ""), Convert.ToInt32(decimalCount), TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                            break;
                                        }
                                }
                            }
                        }
                        sb.AppendLine("</tr>");
                        // The definition's ItemSubDetails is a text template that adds a second
                        // row under each item. When it is empty, no extra row is written.
                        string sSubItemResult = pt.ItemSubDetails;
                        if (pt.ItemSubDetails != "")
                        {
                            sb.AppendLine("<tr style='" + pt.ItemRowStyle + "' >");
                            // The generic name is filled in whether or not prescription data
                            // exists. It escapes only angle brackets, the same way as the
                            // description.
                            sSubItemResult = sSubItemResult.Replace("[Generic]", dr1["Genericname"].ToString().Replace("<", "&lt;").Replace(">", "&gt;"));
                            // With any prescription data present for the bill, every sub-detail
                            // placeholder is filled. An item without its own prescription match
                            // gets empty text for each of those placeholders.
                            if (dtPrescDetails.Rows.Count > 0)
                            {
                                if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                {
                                    sSubItemResult = sSubItemResult.Replace("[UOM]", dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["UNC_DESC"].ToString());
                                }
                                else { sSubItemResult = sSubItemResult.Replace("[UOM]", ""); }
                                if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                {
                                    sSubItemResult = sSubItemResult.Replace("[STRENGTH]", dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["VSC_STRENGTH"].ToString());
                                }
                                else { sSubItemResult = sSubItemResult.Replace("[STRENGTH]", ""); }
                                if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                {
                                    sSubItemResult = sSubItemResult.Replace("[FREQUENCY]", dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["DOSAGE"].ToString());
                                }
                                else { sSubItemResult = sSubItemResult.Replace("[FREQUENCY]", ""); }
                                if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                {
                                    sSubItemResult = sSubItemResult.Replace("[PERIOD]", dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["DAYS"] + " " + dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["PERIOD_TYPE"]);
                                }
                                else { sSubItemResult = sSubItemResult.Replace("[PERIOD]", ""); }
                                if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                {
                                    sSubItemResult = sSubItemResult.Replace("[ROUTE]", dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["MR_DESC"].ToString());
                                }
                                else { sSubItemResult = sSubItemResult.Replace("[ROUTE]", ""); }
                                if (dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").Length > 0)
                                {
                                    sSubItemResult = sSubItemResult.Replace("[REMARKS]", dtPrescDetails.Select("IT_CODE='" + dr1["IT_CODE"] + "'", "").CopyToDataTable().Rows[0]["REMARKS"].ToString());
                                }
                                else { sSubItemResult = sSubItemResult.Replace("[REMARKS]", ""); }
                                // The template writes tags as $ and @@ and wraps optional parts in
                                // braces. For example, {$b@@[UOM]$/b@@} becomes <b>Tablet</b> when
                                // the unit description is Tablet. Once the placeholders are
                                // filled, the braces are dropped and the markers become angle
                                // brackets.
                                sSubItemResult = sSubItemResult.Replace("{", "");
                                sSubItemResult = sSubItemResult.Replace("}", "");
                                sSubItemResult = sSubItemResult.Replace("$", "<");
                                sSubItemResult = sSubItemResult.Replace("@@", ">");
                            }
                            else
                            {
                                // Without prescription data, only the first brace-delimited span
                                // is cut out, braces included. The $ and @@ markers outside that
                                // span are not converted in this branch.
                                int st = sSubItemResult.IndexOf("{");
                                if (st >= 0)
                                {
                                    int end = sSubItemResult.IndexOf("}");

                                    string optionalPart = sSubItemResult.Substring(st, end - st + 1).Trim();
                                    sSubItemResult = sSubItemResult.Replace(optionalPart, "");
                                }
                            }
                            // The sub-detail cell spans all visible columns and uses only the
                            // table's default cell style.
                            sb.AppendLine("<td colspan='" + ColCount + "' style='" + pt.ItemDefaultCellStyle + "'>" + sSubItemResult + "</td>");
                            sb.AppendLine("</tr>");
                        }
                        // Adds the row's sale tax by converting through double and back to
                        // decimal. This running value is later replaced by the charge-plus-credit
                        // tax total before it is printed.
                        TotVat = Convert.ToDecimal(Convert.ToDouble(TotVat) + Convert.ToDouble(dr1["BMN_SALETAX"]));
                        TotDisc = Convert.ToDecimal(Convert.ToDouble(TotDisc) + Convert.ToDouble(dr1["bmn_disamt"]));
                        payableAmt = payableAmt + Convert.ToDecimal(dr1["balamt"]);
                        TotCGST = TotCGST + Convert.ToDecimal(dr1["bdn_cgstamt"]);
                        TotSGST = TotSGST + Convert.ToDecimal(dr1["bdn_sgstamt"]);

                        // The cess total feeds the printed [CESS] value, the payable amount for
                        // bills other than credit and complimentary ones, and the claimed amount
                        // for credit bills.
                        TotCess = TotCess + Convert.ToDecimal(dr1["totCess"]);
                        itemmrpwithtax = itemmrpwithtax + Convert.ToDecimal(dr1["itemmrpwithtax"]);
                        totamt = totamt + Convert.ToDecimal(dr1["amount"]);
                        // totchargeamt and totcrdamt give the footer tax total, the GST amount and
                        // parts of the payable and claimed figures.
                        totchargeamt = totchargeamt + Convert.ToDecimal(dr1["totalch"]);
                        totcrdamt = totcrdamt + Convert.ToDecimal(dr1["totalcr"]);
                        TotIGST = TotIGST + Convert.ToDecimal(dr1["BDN_IGSTAMT"]);

                        // A row with a null Sc_Code keeps the code carried over from earlier rows,
                        // so the value seen here can come from a previous item.
                        if (dr1["Sc_Code"] != null && !Information.IsDBNull(dr1["Sc_Code"])) DiscCode = dr1["Sc_Code"].ToString();
                        // A credit (R) row with no discount code adds nothing to the non-insured
                        // total. Any other row adds its AMOUNT when rpc_scheme is N or the bill is
                        // cash (C); the single | evaluates both conditions.
                        if (dr1["Bmc_Cacr"].ToString() == "R" && DiscCode == "")
                        {
                        }
                        else
                        {
                            if (dr1["rpc_scheme"] + "" == "N" | dr1["Bmc_Cacr"].ToString() == "C")
                            {
                                nonInsAmt = nonInsAmt + Convert.ToDecimal(dr1["AMOUNT"]);
                            }

                        }
                        // Co-payment is summed for every row whatever the bill type, and is later
                        // added into the payable amount.
                        totcopayment = totcopayment + Convert.ToDecimal(dr1["copayment"]);
                    }
                    sb.AppendLine("        </tbody>");
                    // The totals row is written after the body closes, without a tfoot element. It
                    // walks the same visible fields so its cells line up with the columns.
                    sb.AppendLine("<tr style='" + pt.FooterRowStyle + "' >");
                    foreach (PrintField pf in pt.Fields)
                    {
                        if (pf.Visible)
                        {
                            string strValue = pf.Id;
                            switch (strValue)
                            {
                                case "Rate":
                                    {
                                        // The Rate column carries the word Total as the caption of
                                        // the totals row.
                                        sb.AppendLine("<td style='" + pf.FooterStyle + pt.FooterDefaultCellStyle + "'>" + "Total" + "</td>");
                                        break;
                                    }

                                case "Discount":
                                    {
                                        sb.AppendLine("<td style='" + pf.FooterStyle + pt.FooterDefaultCellStyle + "'>" + Strings.FormatNumber(TotDisc, Convert.ToInt32(decimalCount), TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                        break;
                                    }

                                case "TotalTaxAmount":
                                    {
                                        sb.AppendLine("<td style='" + pf.FooterStyle + pt.FooterDefaultCellStyle + "'>" + Strings.FormatNumber(totchargeamt + totcrdamt, Convert.ToInt32(decimalCount), TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                        break;
                                    }

                                case "Amount":
                                    {
                                        sb.AppendLine("<td style='" + pf.FooterStyle + pt.FooterDefaultCellStyle + "'>" + Strings.FormatNumber(totamt, Convert.ToInt32(decimalCount), TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                        break;
                                    }

                                case "CGSTAmt":
                                    {
                                        sb.AppendLine("<td style='" + pf.FooterStyle + pt.FooterDefaultCellStyle + "'>" + Strings.FormatNumber(TotCGST, Convert.ToInt32(decimalCount), TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                        break;
                                    }

                                case "SGSTAmt":
                                    {
                                        sb.AppendLine("<td style='" + pf.FooterStyle + pt.FooterDefaultCellStyle + "'>" + Strings.FormatNumber(TotSGST, Convert.ToInt32(decimalCount), TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                        break;
                                    }
                                default:
                                    {
                                        // Every other visible column gets an empty footer cell,
                                        // which keeps the footer the same width as the body.
                                        sb.AppendLine("<td style='" + pf.FooterStyle + pt.FooterDefaultCellStyle + "'></td>");
                                        break;
                                    }
                            }
                        }
                    }
                    sb.AppendLine("</tr>");
                    sb.AppendLine("    </table>");
                    // Places the finished table at the [Item List] placeholder of the page layout.
                    html = html.Replace("[Item List]", sb.ToString());

                    decimal TotalToPayAmt = 0;

                    // The non-insured total prints as formatted zero when it is zero or negative.
                    if (nonInsAmt > 0)
                    {
                        html = html.Replace("[noninsamt]", Strings.FormatNumber((nonInsAmt), Convert.ToInt32(decimalCount)));
                    }
                    else
                    {
                        html = html.Replace("[noninsamt]", Strings.FormatNumber((0), Convert.ToInt32(decimalCount)));
                    }

                    // A complimentary bill always shows zero payable, and TotalToPayAmt stays 0,
                    // so the amount in words is for zero.
                    if (type == "M")
                    {

                        html = html.Replace("[Payable Amount]", Strings.FormatNumber(0, Convert.ToInt32(decimalCount)));

                    }
                    else if (dt.Rows[0]["Bmc_Cacr"].ToString() == "R")
                    {
                        // For credit bills, payable is non-insured plus co-payment plus charge
                        // tax. For example, 100 + 20 + 5 gives 125. The formatted text is
                        // converted back to a decimal so the words match the printed figure.
                        TotalToPayAmt = Convert.ToDecimal(Strings.FormatNumber((nonInsAmt + totcopayment + totchargeamt), Convert.ToInt32(decimalCount)));
                        html = html.Replace("[Payable Amount]", Strings.FormatNumber((nonInsAmt + totcopayment + totchargeamt), Convert.ToInt32(decimalCount)));

                    }
                    else
                    {

                        // Other bill types add the cess total as well. For example, 100 + 20 + 5 +
                        // 2 gives 127.
                        TotalToPayAmt = Convert.ToDecimal(Strings.FormatNumber((nonInsAmt + totcopayment + totchargeamt + TotCess), Convert.ToInt32(decimalCount)));
                        html = html.Replace("[Payable Amount]", Strings.FormatNumber((nonInsAmt + totcopayment + totchargeamt + TotCess), Convert.ToInt32(decimalCount)));

                    }


                    string WordtotalAmtStr = "";
                    // Spells out the payable amount, using the currency and coin wording read at
                    // the start and the same decimal precision.
                    WordtotalAmtStr = _genfun.NumberToWords(TotalToPayAmt, Convert.ToInt32(decimalCount), CurrencyStmt, CoinNotationStmt);
                    html = html.Replace("[rupees]", WordtotalAmtStr);
                    html = html.Replace("[Net Amount]", Strings.FormatNumber((totamt), Convert.ToInt32(decimalCount)));
                    // Gross is net plus discount. For example, a net of 450 and a discount of 50
                    // print a gross of 500.
                    html = html.Replace("[gross]", Strings.FormatNumber((totamt + TotDisc), Convert.ToInt32(decimalCount)));
                    // The GST amount printed is charge tax plus credit tax, which replaces the
                    // sale-tax sum collected in the row loop.
                    TotVat = totchargeamt + totcrdamt;
                    html = html.Replace("[GstAmt]", Strings.FormatNumber((TotVat), Convert.ToInt32(decimalCount)));
                    html = html.Replace("[Discount]", Strings.FormatNumber((TotDisc), Convert.ToInt32(decimalCount)));
                    if (dt.Rows[0]["Bmc_Cacr"].ToString() == "R")
                    {
                        // The claimed amount is the net total, minus non-insured and co-payment,
                        // plus credit tax, and plus cess for credit bills only. For example, 500 -
                        // (100 + 20) + 10 gives 390, or 393 with a cess of 3.
                        claimAmt = Convert.ToDouble((Strings.FormatNumber((totamt - (nonInsAmt + totcopayment) + totcrdamt + TotCess), Convert.ToInt32(decimalCount))));
                    }
                    else
                    {

                        claimAmt = Convert.ToDouble((Strings.FormatNumber((totamt - (nonInsAmt + totcopayment) + totcrdamt), Convert.ToInt32(decimalCount))));
                    }

                    // A zero or negative claim prints as formatted zero.
                    if (Convert.ToDecimal(claimAmt) > 0)
                    {
                        html = html.Replace("[ClaimedAmount]", Strings.FormatNumber((claimAmt), Convert.ToInt32(decimalCount)));
                    }
                    else
                    {
                        html = html.Replace("[ClaimedAmount]", Strings.FormatNumber((0), Convert.ToInt32(decimalCount)));
                    }
                    // When there is no positive claim, the words placeholder is cleared and the
                    // Rupees : and Crupees : label texts are removed from the template.
                    if (claimAmt > 0)
                    {
                        string CRWordtotalAmtStr = "";
                        CRWordtotalAmtStr = _genfun.NumberToWords(Convert.ToDecimal(claimAmt), Convert.ToInt32(decimalCount), CurrencyStmt, CoinNotationStmt);
                        html = html.Replace("[Crupees]", CRWordtotalAmtStr);

                    }
                    else
                    {
                        html = html.Replace("Rupees :", "");
                        html = html.Replace("Crupees :", "");
                        html = html.Replace("[Crupees]", "");
                    }
                    html = html.Replace("[CGST]", Strings.FormatNumber((TotCGST), Convert.ToInt32(decimalCount)));
                    html = html.Replace("[SGST]", Strings.FormatNumber((TotSGST), Convert.ToInt32(decimalCount)));
                    html = html.Replace("[IGSTAmt]", Strings.FormatNumber((TotIGST), Convert.ToInt32(decimalCount)));
                    html = html.Replace("[CESS]", Strings.FormatNumber((TotCess), Convert.ToInt32(decimalCount)));
                    if (!Information.IsDBNull(dt.Rows[0]["REMARKS"]))
                    {
                        // Remarks are converted to proper case and prefixed with Remarks:. A null
                        // value clears the placeholder completely, label included.
                        html = html.Replace("[Remarks]", "Remarks:" + HttpUtility.HtmlEncode(Strings.StrConv((dt.Rows[0]["REMARKS"] + ""), VbStrConv.ProperCase)));
                    }
                    else
                    {
                        html = html.Replace("[Remarks]", string.Empty);
                    }
                    // The print timestamp uses the invariant culture, so the AM/PM marker and the
                    // digits do not change with the server's locale.
                    html = html.Replace("[PrintDate]", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture));
                    // [UserName] is the user printing now, from the session, while [User] below is
                    // the user stored on the bill row.
                    html = html.Replace("[UserName]", HttpUtility.HtmlEncode(Session["UserName"].ToString()));

                    html = html.Replace("[User]", HttpUtility.HtmlEncode(dt.Rows[0]["USERNAME"] + ""));
                    html = html.Replace("[Counter]", HttpUtility.HtmlEncode(dt.Rows[0]["COUNTER"] + ""));
                    html = html.Replace("[Outlet]", HttpUtility.HtmlEncode(dt.Rows[0]["OUC_DESC"] + ""));

                    // The same finished HTML is sent to the PDF generator and later placed into
                    // the page. Both outputs carry identical content.
                    PDFGenerator pdf = new PDFGenerator();
                    string fileName = "MedicineReturnBalance.pdf";
                    pdf.SourceHtmlString = html;
                    pdf.GenerateAndDownloadPdf(fileName, false, false);

                    // A non-empty ErrorString means generation failed. The exception thrown below
                    // reaches the catch block, so the page does not render the bill.
                    if (pdf.ErrorString.Length > 0)
                    {
                        // In debug mode, the failing HTML is written to a time-stamped file in the
                        // Errorlog folder. If a file with that name already exists, the write is
                        // skipped.
                        if (pdf.DebugMode == true)
                        {
                            FileStream fs = null;
                            string strFileName = Server.MapPath("../Errorlog/") + "PharmMedRet_" + (System.DateTime.Now).ToString("dd-MM-yyyy hh-mm-ss") + ".html";
                            if (!(File.Exists(strFileName)))
                            {
                                fs = File.Create(strFileName);

                                StreamWriter w = new StreamWriter(fs);
                                w.Write(html);
                                w.Close();
                                fs.Dispose();
                            }
                        }
                        throw new System.Exception(pdf.ErrorString);
                    }
                    // Shows the bill in the print area and registers a script that opens the
                    // browser's print dialog once the window has loaded.
                    PrintAreaDiv.InnerHtml = html;
                    RunScript(" $(window).load(function () { window.print(); });", true);
                }
                else
                {
                    // Reached when the bill has no return-balance rows, so nothing is built or
                    // printed.
                    _genfun.RunScript(this, "ShowError('Warning', 'There is no balance item.');", true);
                }
            }
            catch (Exception ex)
            {
                // Logs the method name, the message and the request URL through _genfun, then
                // shows a generic error. The exception is not rethrown.
                _genfun.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + System.Web.HttpContext.Current.Request.RawUrl, ex);
                _genfun.RunScript(this, "ShowError('Error', 'The bill could not be printed.');", true);
            }
        }
}
