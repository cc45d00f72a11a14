/*
 * Date parsing and formatting helpers fixed to the invariant culture, plus an error logger that
 * appends timestamped entries to App_Data/ErrorLog.txt.
 */
using System;
using System.Globalization;
using System.IO;
using System.Web.Hosting;

public class GenFunction
{
    public bool ConvertToDate(string text, ref DateTime date, string format)
    {
        DateTime parsed;
        // Only an exact match passes: with format "dd/MM/yyyy", "31/12/2026" parses but
        // "2026-12-31" fails, and on failure date keeps the caller's value.
        if (!DateTime.TryParseExact(text, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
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

    public void AddToLogFile(string message, Exception ex, string detail, string extra)
    {
        string folder = HostingEnvironment.MapPath("~/App_Data");
        Directory.CreateDirectory(folder);
        // The timestamp is local time; a null ex adds nothing after the line break, because string
        // concatenation treats null as empty.
        string entry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + message + Environment.NewLine + ex;
        if (!string.IsNullOrEmpty(detail))
        {
            entry += Environment.NewLine + detail;
        }
        if (!string.IsNullOrEmpty(extra))
        {
            entry += Environment.NewLine + extra;
        }
        // Each call appends one entry ending in a newline, so entries accumulate in the file.
        File.AppendAllText(Path.Combine(folder, "ErrorLog.txt"), entry + Environment.NewLine);
    }
}
