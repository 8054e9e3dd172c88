/*
 * Prints a pharmacy medicine-return balance bill. On the first request, Page_Load reads the Type
 * query string and passes the bill and return serials to a print routine.
 * PrintMedicineReturnBalance reads an HTML template from disk and replaces its bracketed
 * placeholders with header, patient and setting data. It then adds an item table whose tax columns
 * depend on the MHC_GST mode from the parameter table, and fills the totals computed while that
 * table is built. The finished HTML goes to a PDF generator. On success the same HTML is shown in
 * the print area and the browser print dialog opens; on a generator error the HTML may be saved to
 * a log, and an exception is raised into the method's own catch, which logs it and shows an error.
 */
using System;
using System.Web.UI;
using System.Text;
using System.Data;
using System.Collections.Generic;

using System.IO;
using Microsoft.VisualBasic;

using Cylaza.Mediware.CAS.Domain;
using System.Web;
using System.Data.SqlClient;

using Cylaza.Mediware.PdfGenerator;

public partial class Pharmacy_PrintPharmacy : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper used for every script injection, for the hospital header, number-to-words
    /// text, date formatting and error logging on this page.
    /// </summary>
    GenFunction _genfun = new GenFunction();
    /// <summary>
    /// Decimal places for amounts, converted with Convert.ToInt32 at each use. A missing setting
    /// converts to zero places; a non-numeric one throws a FormatException inside the print
    /// method's try block.
    /// </summary>
    string decimalCount = System.Configuration.ConfigurationManager.AppSettings["DecimalCount"];
    /// <summary>
    /// Decimal places used only for the Rate column, which shows ITN_MRP.
    /// </summary>
    string InvDecimal = System.Configuration.ConfigurationManager.AppSettings["InvDecimal"];

    protected void Page_Load(object sender, EventArgs e)
    {
        // The bill is built only on the first GET; postbacks render nothing new, so the PDF and
        // print script are not produced again.
        if (!IsPostBack)
        {
            // The comparison is exact and case-sensitive, so a missing or unknown Type leaves the
            // page empty. Both serials are passed exactly as they appear in the query string.
            if (Request.QueryString["Type"] == "MedicineReturnBalance")
            {
                PrintMedicineReturnBalance(Request.QueryString["BmcSlno"], Request.QueryString["MrcSlno"]);
            }
            else if (Request.QueryString["Type"] == "MedicineReturnBalanceNew")
            {
                PrintMedicineReturnBalanceNew(Request.QueryString["BmcSlno"], Request.QueryString["MrcSlno"]);
            }
        }
    }

    /// <summary>
    /// Thin wrapper so the success path can inject script without naming the helper; the other
    /// calls go to _genfun directly.
    /// </summary>
    private void RunScript(string script, bool addScriptTags)
    {
        _genfun.RunScript(this, script, addScriptTags);
    }

    /// <summary>
    /// Builds the medicine-return balance bill for one bill serial and return serial from an HTML
    /// template, renders it to a PDF and then shows the filled HTML and opens the browser print
    /// dialog. Any exception is logged by the catch at the end and is not rethrown; the user is
    /// told that the bill could not be printed.
    /// </summary>
    private void PrintMedicineReturnBalance(string bmcSlno, string mrcslno)
    {
        MedicineReturnBLL objMedReturn = new MedicineReturnBLL();
        DataTable dsBill = new DataTable();
        DataTable dtC;
        string strHTML = "";
        PharmacyBLL objpharmacy;
        StringBuilder mBillItems = new StringBuilder();
        // Running totals over the item rows; k numbers the rows from 1.
        decimal TotalTax = 0, TotalBillDiscount = 0;
        int k = 0;
        string taxMode = "";
        string cur = "";
        string coinno = "";
        objpharmacy = new PharmacyBLL();

        DataTable dtParam = new DataTable();
        PharmacyBLL objPharm = new PharmacyBLL();

        try
        {

            // The first currency row supplies the currency name and coin notation passed to
            // NumberToWords. With no rows, both stay empty strings.
            dtC = new OPBillBLL().GetCurrencyAsDt();

            if (dtC.Rows.Count > 0)
            {
                cur = (dtC.Rows[0]["CURRANCY"] + "");
                coinno = (dtC.Rows[0]["COINNOTATION"] + "");
            }

            // Physical path of the Html folder under the application root; the template must exist
            // there, or OpenText throws and the catch shows the error message.
            string strFileName = Server.MapPath("~") + @"\Html\";
            FileInfo theSourceFile = new FileInfo(strFileName + "MedicineReturnBalance.htm");

            // Hides the page title and removes the top margin so the printed bill starts at the
            // top of the sheet.
            spTitle.InnerText = "";
            _genfun.RunScript(this, "$('.TitleDisplay').hide();", true);
            _genfun.RunScript(this, "$('#PGBorder').css({'margin-top': '0px'});", true);


            // PHCode is used when it is set; otherwise CAPHOuCode is used. A missing HoCode makes
            // ToString throw, and an empty result makes Rows[0] throw; both end in the catch.
            dtParam = objPharm.GetParamDetails(Session["HoCode"].ToString(), Convert.ToString(Session["PHCode"] ?? Session["CAPHOuCode"]));
            // "V" adds Tax% and Tax Amt columns, "Y" adds CGST and SGST percentage and amount
            // columns, and any other value adds no tax columns.
            taxMode = dtParam.Rows[0]["MHC_GST"].ToString();
            StreamReader sr = theSourceFile.OpenText();
            // The whole template is read and HTML-decoded before any placeholder is replaced, so
            // entities in the file become plain characters first.
            strHTML = Server.HtmlDecode(sr.ReadToEnd());
            sr.Close();

            // Function from GenFunction.cs
            _genfun.HospitalInformation(ref strHTML, "");
            // Strips surrounding single quotes, so "'1234'" becomes "1234". The return serial is
            // not trimmed.
            bmcSlno = bmcSlno.TrimStart('\'').TrimEnd('\'');

            // Each row is one returned item line; the header fields below are all read from the
            // first row.
            dsBill = objMedReturn.GetMedicineReturnBalanceDetails(bmcSlno, mrcslno);

            if (dsBill.Rows.Count > 0)
            {
                string canceltext;
                canceltext = "";
                // A cancelled bill has "CANCELLED" appended to the bill title after two spaces.
                if (dsBill.Rows[0]["BMC_CANCEL"].ToString() == "Y")
                {
                    canceltext = "CANCELLED";
                }

                string type;
                type = dsBill.Rows[0]["BMC_CACR"].ToString();
                if (type == "O")
                {
                    strHTML = strHTML.Replace("[Billtype]", "OP CREDIT BILL  " + canceltext);
                }
                else if (type == "C")
                {
                    strHTML = strHTML.Replace("[Billtype]", "CASH BILL  " + canceltext);
                }
                else if (type == "R")
                {
                    strHTML = strHTML.Replace("[Billtype]", "CREDIT BILL  " + canceltext);
                }
                else if (type == "M")
                {
                    strHTML = strHTML.Replace("[Billtype]", "COMPLIMENTARY BILL  " + canceltext);
                }
                else if (type == "I")
                {
                    strHTML = strHTML.Replace("[Billtype]", "IP CREDIT BILL  " + canceltext);
                }

                DataTable dtData = new DataTable();
                MenuBLL objMenu = new MenuBLL();
                bool IsOriginalBillAllowFlag = false;

                // Reads the user's menu rights; the flag becomes true if any row carries the
                // ALLOW_ORIGINAL_BILL_PRINT id.
                dtData = objMenu.GetUserMenuData(Convert.ToString(Session["HoCode"]), Convert.ToString(Session["UserCode"]), Convert.ToString(Session["UserName"]), "PB", "S", "");
                if (dtData.Rows.Count > 0)
                {
                    for (int j = 0; j <= dtData.Rows.Count - 1; j++)
                    {
                        if (dtData.Rows[j]["CMENU_UNIQUEID"].ToString() == "ALLOW_ORIGINAL_BILL_PRINT")
                        {
                            IsOriginalBillAllowFlag = true;
                        }
                    }
                }

                int Tcount;
                // A print count above 1 marks the bill "Duplicate Bill" unless the user holds the
                // original-print right. A count of 0 or 1 always clears the marker.
                Tcount = objMedReturn.GetPrintCount(bmcSlno);
                if (Tcount > 1)
                {
                    if (IsOriginalBillAllowFlag == false)
                    {
                        strHTML = strHTML.Replace("[DuplicateBill]", "Duplicate Bill");
                    }
                    else
                    {
                        strHTML = strHTML.Replace("[DuplicateBill]", "");
                    }
                }
                else { strHTML = strHTML.Replace("[DuplicateBill]", ""); }

                // Data values are HTML-encoded before insertion, so markup characters in names or
                // numbers print as text. String.Replace changes every occurrence of a placeholder,
                // not only the first.
                strHTML = strHTML.Replace("[Patient Id]", HttpUtility.HtmlEncode(dsBill.Rows[0]["PT_NO"].ToString()));
                strHTML = strHTML.Replace("[contactno]", "");
                // A DBNull patient name becomes an empty string; IIf evaluates both branches, but
                // neither branch throws here.
                strHTML = strHTML.Replace("[PatientName]", HttpUtility.HtmlEncode(Convert.ToString(Interaction.IIf(Information.IsDBNull(dsBill.Rows[0]["ptc_ptname"]), "", dsBill.Rows[0]["ptc_ptname"]))));
                strHTML = strHTML.Replace("[department]", HttpUtility.HtmlEncode(Convert.ToString(dsBill.Rows[0]["DPC_DESC"])));
                strHTML = strHTML.Replace("[Bill No]", HttpUtility.HtmlEncode(Convert.ToString(dsBill.Rows[0]["BM_NO"])));
                strHTML = strHTML.Replace("[Bill Date]", HttpUtility.HtmlEncode(Convert.ToString(dsBill.Rows[0]["BMD_DATE"])));

                string age;
                age = "";
                // Age shows the first non-zero unit among years, months and days. For example,
                // yearage 0 and monthage 5 give "5 M", and dayage is then ignored because age is
                // no longer empty.
                if (!Information.IsDBNull(dsBill.Rows[0]["bmn_yearage"]) && Conversion.Val(dsBill.Rows[0]["bmn_yearage"]) > 0)
                {
                    age = dsBill.Rows[0]["bmn_yearage"] + " Y";
                }

                if (!Information.IsDBNull(dsBill.Rows[0]["bmn_monthage"]) && age == "" && Conversion.Val(dsBill.Rows[0]["bmn_monthage"]) > 0)
                {
                    age = dsBill.Rows[0]["bmn_monthage"] + " M";
                }

                if (!Information.IsDBNull(dsBill.Rows[0]["bmn_dayage"]) && age == "" && Conversion.Val(dsBill.Rows[0]["bmn_dayage"]) > 0)
                {
                    age = dsBill.Rows[0]["bmn_dayage"] + " D";
                }

                strHTML = strHTML.Replace("[Age]", HttpUtility.HtmlEncode(age));

                strHTML = strHTML.Replace("[Ptype]", HttpUtility.HtmlEncode(Convert.ToString(Interaction.IIf(Information.IsDBNull(dsBill.Rows[0]["pattype"]), "", dsBill.Rows[0]["pattype"]))));
                // With a null address, the ": [Address]" text is removed first, and then every
                // remaining "Address" text in the template.
                if (!Information.IsDBNull(dsBill.Rows[0]["fulladdress"]))
                {
                    strHTML = strHTML.Replace("[Address]", HttpUtility.HtmlEncode(Convert.ToString(dsBill.Rows[0]["fulladdress"])));
                }
                else
                {
                    strHTML = strHTML.Replace(": [Address]", "");
                    strHTML = strHTML.Replace("Address", "");
                }
                strHTML = strHTML.Replace("[doctor]", HttpUtility.HtmlEncode(Convert.ToString(dsBill.Rows[0]["DOC_NAME"])));
                // A customer name is printed only for credit (R) and IP credit (I) bills. Other
                // types, or a null name, put "0" in [Cusname].
                if (dsBill.Rows[0]["BMC_CACR"].ToString() == "R")
                {
                    if (!Information.IsDBNull(dsBill.Rows[0]["CUC_NAME"]))
                    {
                        strHTML = strHTML.Replace("[Cusname]", HttpUtility.HtmlEncode(dsBill.Rows[0]["CUC_NAME"].ToString()));
                    }
                    else
                    {
                        strHTML = strHTML.Replace("[Cusname]", "0");
                    }
                }
                else if (dsBill.Rows[0]["BMC_CACR"] as string == "I")
                {
                    if (!Information.IsDBNull(dsBill.Rows[0]["cuc_name"]))
                    {
                        strHTML = strHTML.Replace("[Cusname]", HttpUtility.HtmlEncode(dsBill.Rows[0]["cuc_name"].ToString()));
                    }
                    else
                    {
                        strHTML = strHTML.Replace("[Cusname]", "0");
                    }
                }
                else
                {
                    strHTML = strHTML.Replace("[Cusname]", "0");
                }


                // Details wil be available in ParamMst
                DataTable dtHeadCap;
                dtHeadCap = new DataTable();
                // Uses the same PHCode-then-CAPHOuCode choice as the parameter read above. If
                // neither session value is set, the table has no rows, and Rows[0] below throws
                // into the catch.
                if (Session["PHCode"] != null)
                {
                    dtHeadCap = objpharmacy.GetParamDetails(Session["HoCode"].ToString(), Session["PHCode"].ToString());
                }
                else if (Session["CAPHOuCode"] != null)
                {
                    dtHeadCap = objpharmacy.GetParamDetails(Session["HoCode"].ToString(), Session["CAPHOuCode"].ToString());
                }

                // Replacing gstin value
                if (!(Information.IsNothing(dtHeadCap.Rows[0]["MHC_GSTIN"])))
                {
                    strHTML = strHTML.Replace("[gstin]", HttpUtility.HtmlEncode(dtHeadCap.Rows[0]["MHC_GSTIN"].ToString()));
                }
                else
                {
                    strHTML = strHTML.Replace("[gstin]", "");
                }


                DataTable dtLIC;
                dtLIC = new DataTable();
                if (Session["PHCode"] != null)
                {
                    // The drug licence lookup follows the same session-key order. The [Drug Lic
                    // No] placeholder receives the PHD_DLDATE value from the first row.
                    dtLIC = objpharmacy.GetDrugLICNo(Session["PHCode"].ToString());
                }
                else if (Session["CAPHOuCode"] != null)
                {
                    dtLIC = objpharmacy.GetDrugLICNo(Session["CAPHOuCode"].ToString());
                }
                if (dtLIC.Rows.Count > 0)
                {
                    strHTML = strHTML.Replace("[Drug Lic No]", HttpUtility.HtmlEncode(dtLIC.Rows[0]["PHD_DLDATE"].ToString()));
                }
                else
                {
                    strHTML = strHTML.Replace("[Drug Lic No]", "");
                }


                // The currency label comes from the header parameter row, not from the currency
                // table read at the start.
                if (!(Information.IsNothing(dtHeadCap.Rows[0]["CURRANCY"])))
                {
                    strHTML = strHTML.Replace("[currency]", HttpUtility.HtmlEncode(Convert.ToString(dtHeadCap.Rows[0]["CURRANCY"])));
                }
                else
                {
                    strHTML = strHTML.Replace("[currency]", "");
                }

                // Nonamt sums the amounts of non-scheme items, and copayment sums per-line
                // copayments; both feed the payable and claimed figures.
                decimal Nonamt = 0, GSTtableAmt = 0;
                decimal NetAmt = 0;
                decimal copayment = 0;

                // The item table is built as markup in a StringBuilder and inserted as a whole
                // into [Item List].
                mBillItems.AppendLine("        <table id='tblproList' class='FullWidth' cellpadding='2'>");
                mBillItems.AppendLine("    <thead>");
                mBillItems.AppendLine("      <tr style='background-color :#4FCDFF; height:20px;' >");
                mBillItems.AppendLine("        <th align='left' style=width: 20px;>Sl#</th>");
                mBillItems.AppendLine("        <th align='left' style='width: 10%;'>Description</th>");
                mBillItems.AppendLine("        <th align='left' style='width: 10%'>Manf.</th>");
                mBillItems.AppendLine("        <th align='left' style='width: 5%;'>HSN</th>");
                mBillItems.AppendLine("        <th align='left' style='width: 6%;' >Batch #</th>");
                mBillItems.AppendLine("        <th align='left' style='width: 60px;'>Exp.Date</th>");
                mBillItems.AppendLine("        <th align='right' style='width: 5%;'>Qty</th>");
                mBillItems.AppendLine("        <th align='right' style='width: 5%;'>L.Qty</th>");
                mBillItems.AppendLine("        <th align='right' style='width: 5%;'>Rate</th>");
                mBillItems.AppendLine("        <th align='right' style='width: 6.5%;'>Discount</th>");
                mBillItems.AppendLine("        <th align='right' style='width: 5%;' >MRP</th>");
                mBillItems.AppendLine("        <th align='right' style='width: 6%;' >Amount</th>");
                // Header cells must line up with the body cells: 12 base columns, plus 2 for mode
                // "V" or 4 for mode "Y".
                if (taxMode == "V")
                {
                    mBillItems.AppendLine("        <th align='right' style='width: 5%;' >Tax%</th>");
                    mBillItems.AppendLine("        <th align='right' style='width: 6%;' >Tax Amt</th>");
                }
                else if (taxMode == "Y")
                {
                    mBillItems.AppendLine("        <th align='right' style='width: 5%;' >Cgst%</th>");
                    mBillItems.AppendLine("        <th align='right' style='width: 5%;' >CGST Amt</th>");
                    mBillItems.AppendLine("        <th align='right' style='width: 5%;' >Sgst%</th>");
                    mBillItems.AppendLine("        <th align='right' style='width: 5%;' >SGST Amt</th>");
                }
                mBillItems.AppendLine("      </tr>");
                mBillItems.AppendLine("     </thead>");
                mBillItems.AppendLine("     <tbody >");

                decimal TXCGST = 0, TXSGST = 0, ITEMTAXWITHRATE = 0, AMOUNT = 0, totch = 0, totcr = 0;
                // Select() with no filter returns every row, in table order.
                foreach (var row in dsBill.Select())
                {
                    k = k + 1;
                    mBillItems.AppendLine("<tr>");
                    mBillItems.AppendLine("<td style='text-align:left; width: 20px; '>" + k + "</td>");
                    mBillItems.AppendLine("<td style='text-align:left;width: 8%;'>" + HttpUtility.HtmlEncode(row["ITC_DESC"].ToString()) + "</td>");
                    // Spaces are put around "&" before encoding, so "A&B" prints as "A & B".
                    mBillItems.AppendLine("<td style='text-align:left; width: 8%; '>" + HttpUtility.HtmlEncode(row["mfc_desc"].ToString().Replace("&", " & ")) + "</td>");
                    mBillItems.AppendLine("<td style='text-align:right;width: 5%; '>" + HttpUtility.HtmlEncode(Convert.ToString(row["itc_hsncode"])) + "</td>");
                    mBillItems.AppendLine("<td style='text-align:left; width: 5%; '>" + HttpUtility.HtmlEncode(Convert.ToString(row["itc_batchno"])) + "</td>");
                    mBillItems.AppendLine("<td style='text-align:left; width: 60px; '>" + HttpUtility.HtmlEncode(Convert.ToString(row["ITD_EXPDATE"])) + "</td>");
                    mBillItems.AppendLine("<td style='text-align:right; width:5%;'>" + HttpUtility.HtmlEncode(Convert.ToString(row["qty"])) + "</td>");
                    mBillItems.AppendLine("<td style='text-align:right; width:5%;'>" + HttpUtility.HtmlEncode(Convert.ToString(row["looseqty"])) + "</td>");
                    mBillItems.AppendLine("<td style='text-align:right; width: 5%;'>" + Strings.FormatNumber(row["ITN_MRP"], Convert.ToInt32(InvDecimal)) + "</td>");
                    mBillItems.AppendLine("<td style='text-align:right; width: 6.5%;'>" + Strings.FormatNumber(row["bmn_disamt"], Convert.ToInt32(decimalCount)) + "</td>");
                    // The MRP column shows the original MRP when it is present and positive;
                    // otherwise it shows the MRP with tax.
                    if (!Information.IsDBNull(row["itn_originalmrp"]))
                    {
                        if (Convert.ToDecimal(row["itn_originalmrp"]) > 0)
                        {
                            mBillItems.AppendLine("<td style='white-space:nowrap; width: 5%;' align='right'>" + Strings.FormatNumber(row["itn_originalmrp"], Convert.ToInt32(decimalCount)) + "</td>");
                        }
                        else
                        {
                            mBillItems.AppendLine("<td style='white-space:nowrap; width: 5%;' align='right'>" + Strings.FormatNumber(row["itemmrpwithtax"], Convert.ToInt32(decimalCount)) + "</td>");
                        }
                    }
                    else
                    {
                        mBillItems.AppendLine("<td style='white-space:nowrap; width: 5%;' align='right'>" + Strings.FormatNumber(row["itemmrpwithtax"], Convert.ToInt32(decimalCount)) + "</td>");
                    }
                    mBillItems.AppendLine("<td style='text-align:right; width: 6%;'>" + Strings.FormatNumber(row["amount"], Convert.ToInt32(decimalCount)) + "</td>");
                    if (taxMode == "V")
                    {
                        // A DBNull tax rate turns into an empty string through ToString and is
                        // shown as a formatted zero.
                        mBillItems.AppendLine("<td style='text-align:right; width: 5%;'>" + Interaction.IIf(row["TXN_SALPER"].ToString() != "", Strings.FormatNumber(row["TXN_SALPER"], Convert.ToInt32(decimalCount)), Strings.FormatNumber((0), Convert.ToInt32(decimalCount))) + "</td>");
                        // The tax amount for a line is the sum of its totalch and totalcr values.
                        mBillItems.AppendLine("<td style='text-align:right; width: 6%'>" + Strings.FormatNumber(Convert.ToDecimal(row["totalch"]) + Convert.ToDecimal(row["totalcr"]), Convert.ToInt32(decimalCount)) + "</td>");
                    }
                    else if (taxMode == "Y")
                    {
                        // GST percentages always use 2 decimal places, whatever the DecimalCount
                        // setting is.
                        mBillItems.AppendLine("<td style='text-align:right; width: 5%;'>" + Strings.FormatNumber(row["BDN_CGSTPER"], 2) + "</td>");
                        mBillItems.AppendLine("<td style='text-align:right; width: 5%;'>" + Strings.FormatNumber(row["bdn_cgstamt"], Convert.ToInt32(decimalCount)) + "</td>");
                        mBillItems.AppendLine("<td style='text-align:right; width: 5%;'>" + Strings.FormatNumber(row["BDN_SGSTPER"], 2) + "</td>");
                        mBillItems.AppendLine("<td style='text-align:right; width: 5%;'>" + Strings.FormatNumber(row["bdn_sgstamt"], Convert.ToInt32(decimalCount)) + "</td>");
                    }
                    mBillItems.AppendLine("</tr>");
                    // Each of these columns must be non-null for every row; Convert.ToDecimal on
                    // DBNull throws, and the catch then shows the error message.
                    TotalTax = TotalTax + Convert.ToDecimal(row["BMN_SALETAX"]);
                    TotalBillDiscount = TotalBillDiscount + Convert.ToDecimal(row["bmn_disamt"]);
                    NetAmt = NetAmt + Convert.ToDecimal(row["balamt"]);
                    TXCGST = (TXCGST) + (System.Convert.ToDecimal(row["bdn_cgstamt"]));
                    TXSGST = (TXSGST) + (System.Convert.ToDecimal(row["bdn_sgstamt"]));

                    ITEMTAXWITHRATE = (ITEMTAXWITHRATE) + (System.Convert.ToDecimal(row["itemmrpwithtax"]));
                    AMOUNT = (AMOUNT) + (System.Convert.ToDecimal(row["amount"]));
                    totch = (totch) + (System.Convert.ToDecimal(row["totalch"]));
                    totcr = (totcr) + (System.Convert.ToDecimal(row["totalcr"]));
                    // Lines whose scheme flag is "N" add their amount to the non-insured total.
                    if (Convert.ToString(row["rpc_scheme"]) == "N")
                    {
                        Nonamt = (Nonamt) + (System.Convert.ToDecimal(row["AMOUNT"]));
                    }

                    copayment = (copayment) + (System.Convert.ToDecimal(row["copayment"]));
                }

                mBillItems.AppendLine("        </tbody>");

                mBillItems.AppendLine("        <tfoot>");
                mBillItems.AppendLine("<tr>");
                // The label spans the first 11 columns so that the amount total falls under the
                // Amount column, the twelfth.
                mBillItems.AppendLine("<td style='text-align:right;' colspan='11'>Total</td>");
                mBillItems.AppendLine("<td style='text-align:right;'>" + Strings.FormatNumber(AMOUNT, Convert.ToInt32(decimalCount)) + "</td>");
                if (taxMode == "Y")
                {
                    mBillItems.AppendLine("<td style='text-align:right;'></td>");
                    mBillItems.AppendLine("<td style='text-align:right;'>" + Strings.FormatNumber(TXCGST, Convert.ToInt32(decimalCount)) + "</td>");
                    mBillItems.AppendLine("<td style='text-align:right;'></td>");
                    mBillItems.AppendLine("<td style='text-align:right;'>" + Strings.FormatNumber(TXSGST, Convert.ToInt32(decimalCount)) + "</td>");
                }
                else if (taxMode == "V")
                {
                    // Mode "V" pads two empty cells to fill the Tax% and Tax Amt columns.
                    mBillItems.AppendLine("<td style='text-align:right;' colspan = '2'></td>");
                }
                mBillItems.AppendLine("</tr>");
                mBillItems.AppendLine("        </tfoot></table>");

                strHTML = strHTML.Replace("[Item List]", mBillItems.ToString());
                decimal tot = 0;
                // A zero or negative non-insured total is printed as a formatted zero.
                if (Nonamt > 0)
                {
                    strHTML = strHTML.Replace("[noninsamt]", Strings.FormatNumber(Nonamt, Convert.ToInt32(decimalCount)));
                }
                else
                {
                    strHTML = strHTML.Replace("[noninsamt]", Strings.FormatNumber((0), Convert.ToInt32(decimalCount)));
                }

                string tots;
                tots = "";

                if (tots == "M")
                {
                    strHTML = strHTML.Replace("[Payable Amount]", Strings.FormatNumber((0), Convert.ToInt32(decimalCount)));
                }
                else
                {
                    // Payable is Nonamt + copayment + totch; for example, 100 + 20 + 6 gives
                    // 126.00 at two places. tot holds the formatted value parsed back, so the
                    // amount in words matches the printed rounding.
                    tot = Convert.ToDecimal(Strings.FormatNumber((Nonamt + copayment + totch), Convert.ToInt32(decimalCount)));
                    strHTML = strHTML.Replace("[Payable Amount]", Strings.FormatNumber((Nonamt + copayment + totch), Convert.ToInt32(decimalCount)));
                }

                string stramt;
                stramt = _genfun.NumberToWords(tot, Convert.ToInt32(decimalCount), cur, coinno);
                strHTML = strHTML.Replace("[rupees]", stramt);
                // The net amount is the sum of line amounts. Gross adds the discounts back, so
                // amounts of 90 with discounts of 10 give a gross of 100.
                strHTML = strHTML.Replace("[Net Amount]", Strings.FormatNumber(AMOUNT, Convert.ToInt32(decimalCount)));

                strHTML = strHTML.Replace("[gross]", Strings.FormatNumber((AMOUNT + TotalBillDiscount), Convert.ToInt32(decimalCount)));
                // The GST total is totch + totcr, the same sum as the per-line tax amounts in mode
                // "V".
                GSTtableAmt = totch + totcr;
                strHTML = strHTML.Replace("[GstAmt]", Strings.FormatNumber((GSTtableAmt), Convert.ToInt32(decimalCount)));
                strHTML = strHTML.Replace("[Discount]", Strings.FormatNumber((TotalBillDiscount), Convert.ToInt32(decimalCount)));
                string ClaimedAmount;
                // Claimed = AMOUNT − (Nonamt + copayment) + totcr. For example, 500 − (100 + 20) +
                // 6 = 386. The figure is kept as a formatted string and parsed back for the checks
                // below.
                ClaimedAmount = Strings.FormatNumber((AMOUNT - (Nonamt + copayment) + totcr), Convert.ToInt32(decimalCount));
                if (Convert.ToDecimal(ClaimedAmount) > 0)
                {
                    strHTML = strHTML.Replace("[ClaimedAmount]", Strings.FormatNumber(ClaimedAmount, Convert.ToInt32(decimalCount)));
                }
                else
                {
                    strHTML = strHTML.Replace("[ClaimedAmount]", Strings.FormatNumber((0), Convert.ToInt32(decimalCount)));
                }
                // When nothing is claimed, the amount-in-words labels are removed, and the claimed
                // words placeholder is left blank.
                if (Convert.ToDouble(ClaimedAmount) > 0)
                {
                    string cstramt;
                    cstramt = _genfun.NumberToWords(Convert.ToDecimal(ClaimedAmount), Convert.ToInt32(decimalCount), cur, coinno);
                    strHTML = strHTML.Replace("[Crupees]", cstramt);
                }
                else
                {
                    strHTML = strHTML.Replace("Rupees :", "");
                    strHTML = strHTML.Replace("Crupees :", "");
                    strHTML = strHTML.Replace("[Crupees]", "");
                }

                // The print date is today's date, not the bill date.
                strHTML = strHTML.Replace("[PrintDate]", _genfun.GetDateString(System.DateTime.Today, "dd/MM/yyyy"));
                

                PDFGenerator objPDF = new PDFGenerator();
                string strSaveFile;
                strSaveFile = "MedicineReturnBalance.pdf";
                // The generator receives the fully filled HTML, the same markup that is shown on
                // the page on success.
                objPDF.SourceHtmlString = strHTML;

                objPDF.GenerateAndDownloadPdf(strSaveFile, false, false); // Boolean Argument - Open in New Window, Force Download the PDF
                // A non-empty ErrorString means the PDF failed. In debug mode the HTML is first
                // saved to the Errorlog folder, and then the exception is raised so the catch
                // below logs it and shows the error, leaving the print area empty.
                if (objPDF.ErrorString.Length > 0)
                {
                    if (objPDF.DebugMode == true)
                    {
                        FileStream fs = null;
                        // The log name carries the time to the second, using a 12-hour clock. The
                        // HTML is written only if that name is not already taken.
                        String LogFileName = Server.MapPath("../Errorlog/") + "PharmMedRet_" + System.DateTime.Now.ToString("dd-MM-yyyy hh-mm-ss") + ".html";
                        if (!File.Exists(LogFileName))
                        {
                            fs = File.Create(LogFileName);

                            // Closing the writer flushes the HTML to the file before the stream is
                            // disposed.
                            StreamWriter w = new StreamWriter(fs);

                            w.Write(strHTML);
                            w.Close();
                            fs.Dispose();
                        }
                    }
                    throw (new Exception(objPDF.ErrorString));
                }
                else
                {
                    // On success, the same HTML fills the print area, and the print dialog opens
                    // only after the window finishes loading, so it prints the rendered bill.
                    PrintAreaDiv.InnerHtml = strHTML;
                    RunScript(@" $(window).load(function () { window.print(); });", true);

                }
            }
            else
            {
                // No balance rows means no PDF is generated and no print script runs; only a
                // warning is shown.
                _genfun.RunScript(this, "ShowError('Warning', 'There is no balance item.');", true);
            }
        }
        catch (Exception ex)
        {
            // The log entry records the method name, the exception message and the raw request
            // URL. The exception is not rethrown, so the page still renders and shows the error
            // message.
            _genfun.AddToLogFile("Method : " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, ex, "", "");
            _genfun.RunScript(this, "ShowError('Error', 'The bill could not be printed.');", true);
        }
    }
}
