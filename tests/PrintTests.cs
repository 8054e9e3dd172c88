/*
 * Drives a running site over HTTP and checks the printed bill markup. Browser signs in through
 * SignIn.axd so the session holds the pharmacy and user, and Print requests PrintPharmacy.aspx
 * with a type, bill serial and return serial. Each Fact asserts on the trimmed page, and each
 * Browser call starts a new cookie jar and so a new session.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// Each test asks the site started by `bash run.sh test` (db/sample.sql loaded), as a browser would.
public class PrintTests
{
    /// <summary>
    /// SITE_URL overrides the address; without it the tests expect the site on local port 8080.
    /// </summary>
    static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";

    // unit: the session key of the pharmacy, PHCode or the alternate unit's CAPHOuCode.
    static HttpClient Browser(string? phCode = "PH1", string userCode = "U1", string unit = "PHCode")
    {
        // The cookie container carries the session cookie set by the sign-in into every later
        // request of this client.
        var client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site) };
        // With phCode null no sign-in is made, so the print runs with an empty session.
        if (phCode != null)
            client.GetStringAsync($"/SignIn.axd?HoCode=HO1&{unit}={phCode}&UserCode={userCode}&UserName=Ravi").Wait();
        return client;
    }

    // The page from the print area on, without HTML comments: the filled bill and the start-up scripts.
    static string Print(HttpClient client, string type, int bill, int ret)
    {
        string page = client.GetStringAsync($"/Pharmacy/PrintPharmacy.aspx?Type={type}&BmcSlno={bill}&MrcSlno={ret}").Result;
        // The lazy, Singleline pattern drops each comment on its own, even across lines; a greedy
        // one would cut everything from the first comment to the last.
        return Regex.Replace(page.Substring(page.IndexOf("id=\"PrintAreaDiv\"")), "<!--.*?-->", "", RegexOptions.Singleline);
    }

    /// <summary>
    /// Fixed and New request the two Type values of the same page with the same serials.
    /// </summary>
    static string Fixed(HttpClient client, int bill, int ret) => Print(client, "MedicineReturnBalance", bill, ret);
    static string New(HttpClient client, int bill, int ret) => Print(client, "MedicineReturnBalanceNew", bill, ret);

    [Fact]
    public void FixedPrintShowsTheBalanceBillWithCgstAndSgst()
    {
        string bill = Fixed(Browser(), 1001, 1);
        Assert.Contains("CASH BILL", bill);
        Assert.Contains("Name : Anil Kumar", bill);
        Assert.Contains("Bill No : PB/24/1001", bill);
        Assert.Contains("<td style='text-align:right; width:5%;'>15</td>", bill);
        Assert.Contains(">CGST Amt</th>", bill);
        Assert.Contains(">SGST Amt</th>", bill);
        Assert.Contains("<td style='text-align:right;'>125.00</td>", bill);
        Assert.Contains("<td style='text-align:right;'>8.85</td>", bill);
        // 142.70 in words: the whole part 142 gives One Hundred Forty Two, and the fraction 0.70 ×
        // 100 = 70 gives Seventy.
        Assert.Contains("Payable (INR) : 142.70", bill);
        Assert.Contains("Rupees One Hundred Forty Two and Paise Seventy Only", bill);
        Assert.Contains("window.print()", bill);
    }

    [Fact]
    public void NewPrintLaysOutTheTemplatesItemListWithPrescriptions()
    {
        string bill = New(Browser(), 1001, 1);
        Assert.Contains(">Manf.</th>", bill);
        Assert.Contains(">Disc.</th>", bill);
        Assert.Contains(">CIPLA</td>", bill);
        Assert.Contains(">08/26</td>", bill);
        Assert.Contains(">Paracetamol<br/>1-0-1 5 Days Oral</td>", bill);
        Assert.Contains(">Dextromethorphan<br/>5 ml TDS 3 Days Oral</td>", bill);
        Assert.Contains("window.print()", bill);
    }

    [Fact]
    public void BalanceTakesOffTheReturnsUpToTheGivenOne()
    {
        var client = Browser();
        string first = Fixed(client, 1001, 1);
        // Returns are counted up to and including the given serial, so the second balance also
        // takes off return 2, lowering the quantity to 10 and the net amount from 125.00 to
        // 115.00.
        string second = Fixed(client, 1001, 2);
        Assert.DoesNotContain("Amoxicillin", first);
        Assert.Contains("Net Amount : 125.00", first);
        Assert.Contains("<td style='text-align:right; width:5%;'>10</td>", second);
        Assert.Contains("Net Amount : 115.00", second);
    }

    [Fact]
    public void FixedPrintTaxColumnsFollowMhcGst()
    {
        string single = Fixed(Browser("PH2"), 1001, 1);
        Assert.Contains(">Tax%</th>", single);
        Assert.Contains(">Tax Amt</th>", single);
        Assert.DoesNotContain("CGST Amt", single);
        string none = Fixed(Browser("PH3"), 1001, 1);
        Assert.DoesNotContain("Tax Amt", none);
        Assert.DoesNotContain("CGST Amt", none);
        // The same pharmacy code under the alternate unit key CAPHOuCode is expected to give the
        // same tax columns, with the GSTIN line shown.
        string alternate = Fixed(Browser("PH2", unit: "CAPHOuCode"), 1001, 1);
        Assert.Contains(">Tax Amt</th>", alternate);
        Assert.Contains("GSTIN: 32AABCC1234D2Z4", alternate);
    }

    [Fact]
    public void NewPrintTakesTheIgstTableOrFallsBackForIp()
    {
        var client = Browser();
        string igst = New(client, 1003, 4);
        Assert.Contains(">IGST Amt</th>", igst);
        Assert.Contains(">160.71</td>", igst);
        Assert.DoesNotContain("L.Qty", igst);
        string ip = New(client, 1002, 3);
        Assert.Contains("IP CREDIT BILL", ip);
        Assert.Contains(">CGST Amt</th>", ip);
        Assert.Contains(">Pantoprazole</td>", ip);
        string alternate = New(Browser("PH1", unit: "CAPHOuCode"), 1002, 3);
        Assert.Contains("IP CREDIT BILL", alternate);
    }

    [Fact]
    public void NewPrintLeavesOutWhatAnItemLacks()
    {
        string bill = New(Browser(), 1007, 8);
        // Cutting the page at the bandage row limits the negative checks to that row and what
        // follows, since 04/26 does appear earlier in the bill.
        string bandage = bill.Substring(bill.IndexOf(">Crepe Bandage 10cm</td>"));
        Assert.Contains(">04/26</td>", bill);
        Assert.DoesNotContain(">04/26</td>", bandage);
        Assert.DoesNotContain("[FREQUENCY]", bandage);
    }

    [Fact]
    public void ReprintIsMarkedDuplicateUnlessTheUserMayPrintOriginals()
    {
        // The three prints run in order on one bill and depend on that order: the first is
        // expected unmarked, the second marked Duplicate Bill, and the third, by user U2, unmarked
        // again.
        Assert.DoesNotContain("Duplicate Bill", Fixed(Browser(), 1006, 7));
        Assert.Contains("Duplicate Bill", New(Browser(), 1006, 7));
        Assert.DoesNotContain("Duplicate Bill", Fixed(Browser(userCode: "U2"), 1006, 7));
    }

    [Fact]
    public void BillWithNothingLeftWarns()
    {
        string page = Fixed(Browser(), 1004, 5);
        // With no balance rows the page is expected to warn and not call window.print.
        Assert.Contains("ShowError('Warning', 'There is no balance item.');", page);
        Assert.DoesNotContain("window.print()", page);
    }

    [Fact]
    public void PrintWithoutSignInShowsNoBillAndIsLogged()
    {
        string page = New(Browser(null), 1001, 1);
        Assert.DoesNotContain("Anil Kumar", page);
        Assert.DoesNotContain("window.print()", page);
        // Walks up from the test's build folder to the folder holding src/Web.config to find the
        // site's log folder.
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "src", "Web.config"))) dir = dir.Parent!;
        // All log files are read, so entries left by earlier runs also satisfy these checks.
        string log = string.Concat(Directory.GetFiles(Path.Combine(dir.FullName, "src", "Errorlog")).Select(File.ReadAllText));
        Assert.Contains("Method : PrintMedicineReturnBalanceNew", log);
        Assert.Contains("NullReferenceException", log);
    }

    [Fact]
    public void AmountsAppearInWords()
    {
        string lakh = Fixed(Browser(), 1005, 6);
        // 104761.90: Words(104761) takes One Lakh from 104761 / 100000, then 4761 gives Four
        // Thousand Seven Hundred Sixty One, and the fraction 0.90 × 100 gives Ninety.
        Assert.Contains("Rupees One Lakh Four Thousand Seven Hundred Sixty One and Paise Ninety Only", lakh);
        Assert.DoesNotContain("Rupees :", lakh);
        Assert.DoesNotContain("Address", lakh);
        string claimed = New(Browser(), 1002, 3);
        Assert.Contains("Rupees : Rupees Thirty Four Only", claimed);
        Assert.Contains("Crupees : Rupees Three Hundred Forty Two and Paise Forty Four Only", claimed);
    }
}
