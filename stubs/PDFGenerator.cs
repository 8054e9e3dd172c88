// Stand-in for the maker's PDF library (not to be had here): it hands the HTML to Debian's
// wkhtmltopdf and writes ~/PDF/<fileName>. Only the members the prints call.
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Web;

namespace Cylaza.Mediware.PdfGenerator
{
    public class PDFGenerator
    {
        public string SourceHtmlString = "";
        public string ErrorString = "";
        public bool DebugMode = ConfigurationManager.AppSettings["PdfDebugMode"] == "true";

        /// <summary>Writes the PDF; a failure to run wkhtmltopdf or a non-zero exit goes into ErrorString.
        /// The two flags (open in a new window, force a download) are false in every call here.</summary>
        public void GenerateAndDownloadPdf(string fileName, bool openInNewWindow, bool forceDownload)
        {
            ErrorString = "";
            string folder = HttpContext.Current.Server.MapPath("~/PDF/");
            string tempFile = Path.GetTempFileName();
            string htmlFile = tempFile + ".html";
            try
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(htmlFile, SourceHtmlString);
                ProcessStartInfo info = new ProcessStartInfo("wkhtmltopdf", "--quiet \"" + htmlFile + "\" \"" + Path.Combine(folder, fileName) + "\"");
                info.UseShellExecute = false;
                info.RedirectStandardError = true;
                info.EnvironmentVariables["QT_QPA_PLATFORM"] = "offscreen";
                using (Process process = Process.Start(info))
                {
                    string error = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                    {
                        ErrorString = "wkhtmltopdf exited with " + process.ExitCode + ": " + error;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorString = ex.Message;
            }
            finally
            {
                File.Delete(tempFile);
                File.Delete(htmlFile);
            }
        }
    }
}
