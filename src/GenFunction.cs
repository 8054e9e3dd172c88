using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using Cylaza.Mediware.CAS.Core;

/// <summary>
/// Common page functions used by the pharmacy prints.
/// </summary>
public class GenFunction
{
    static readonly string[] Ones = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
        "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
    static readonly string[] Tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

    /// <summary>Registers a start-up script on the page, under a key of its own so no call replaces another.</summary>
    public void RunScript(Page page, string script, bool addScriptTags)
    {
        page.ClientScript.RegisterStartupScript(page.GetType(), Guid.NewGuid().ToString(), script, addScriptTags);
    }

    /// <summary>Fills the hospital placeholders of a template from the appSettings of the same names.</summary>
    public void HospitalInformation(ref string html, string x)
    {
        foreach (string key in new[] { "HospitalName", "HospitalAddress", "HospitalPhone" })
        {
            html = html.Replace("[" + key + "]", HttpUtility.HtmlEncode(ConfigurationManager.AppSettings[key] + ""));
        }
    }

    /// <summary>The print tables defined in the template's PrintTableList block; empty when it has none.</summary>
    public PrintTableList GetPrintTable(string html)
    {
        PrintTableList list = new PrintTableList();
        int start = html.IndexOf("<PrintTableList");
        int end = html.IndexOf("</PrintTableList>");
        if (start < 0 || end < start)
        {
            return list;
        }
        XElement root = XElement.Parse(html.Substring(start, end - start + "</PrintTableList>".Length));
        foreach (XElement table in root.Elements("PrintTable"))
        {
            list.Add(new PrintTable
            {
                Name = Attr(table, "Name"),
                TableStyle = Attr(table, "TableStyle"),
                HeaderRowStyle = Attr(table, "HeaderRowStyle"),
                HeaderDefaultCellStyle = Attr(table, "HeaderDefaultCellStyle"),
                ItemRowStyle = Attr(table, "ItemRowStyle"),
                ItemDefaultCellStyle = Attr(table, "ItemDefaultCellStyle"),
                FooterRowStyle = Attr(table, "FooterRowStyle"),
                FooterDefaultCellStyle = Attr(table, "FooterDefaultCellStyle"),
                ItemSubDetails = Attr(table, "ItemSubDetails"),
                Fields = table.Elements("PrintField").Select(f => new PrintField
                {
                    Id = Attr(f, "Id"),
                    Title = Attr(f, "Title"),
                    Visible = !string.Equals(Attr(f, "Visible"), "false", StringComparison.OrdinalIgnoreCase),
                    HeaderStyle = Attr(f, "HeaderStyle"),
                    ItemStyle = Attr(f, "ItemStyle"),
                    FooterStyle = Attr(f, "FooterStyle")
                }).ToList()
            });
        }
        return list;
    }

    static string Attr(XElement element, string name)
    {
        return (string)element.Attribute(name) ?? "";
    }

    /// <summary>Parses a date in the given format; sets date and returns true only when it parses.</summary>
    public bool ConvertToDate(string value, ref DateTime date, string format)
    {
        DateTime parsed;
        if (!DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
        {
            return false;
        }
        date = parsed;
        return true;
    }

    public string GetDateString(DateTime date, string format)
    {
        return date.ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An amount in words with Indian grouping, e.g. 125.56 gives
    /// "Rupees One Hundred Twenty Five and Paise Fifty Six Only".
    /// </summary>
    public string NumberToWords(decimal amount, int decimals, string currency, string coin)
    {
        amount = Math.Round(amount, decimals);
        decimal whole = Math.Truncate(amount);
        decimal fraction = (amount - whole) * (decimal)Math.Pow(10, decimals);
        string words = (currency + " " + Words((long)whole)).Trim();
        if (fraction > 0)
        {
            words += " and " + (coin + " " + Words((long)fraction)).Trim();
        }
        return words + " Only";
    }

    static string Words(long n)
    {
        if (n < 20)
        {
            return Ones[n];
        }
        if (n < 100)
        {
            return Tens[n / 10] + (n % 10 > 0 ? " " + Ones[n % 10] : "");
        }
        long[] units = { 10000000, 100000, 1000, 100 };
        string[] names = { "Crore", "Lakh", "Thousand", "Hundred" };
        for (int i = 0; i < units.Length; i++)
        {
            if (n >= units[i])
            {
                return Words(n / units[i]) + " " + names[i] + (n % units[i] > 0 ? " " + Words(n % units[i]) : "");
            }
        }
        return "";
    }

    /// <summary>Appends the time, message and exception to the day's log file in ~/Errorlog/.</summary>
    public void AddToLogFile(string message, Exception ex, string extra1 = "", string extra2 = "")
    {
        string folder = HttpContext.Current.Server.MapPath("~/Errorlog/");
        Directory.CreateDirectory(folder);
        File.AppendAllText(Path.Combine(folder, "ErrorLog_" + DateTime.Now.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) + ".txt"),
            DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " " + message + " " + extra1 + " " + extra2 + Environment.NewLine + ex + Environment.NewLine);
    }
}
