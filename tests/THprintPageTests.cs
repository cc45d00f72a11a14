using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// Requests the print page as served by start.sh (nginx and fastcgi-mono-server4 on the sample data).
public class THprintPageTests
{
    /// <summary>
    /// Goes four directory levels up from the test output folder into src, where the template and
    /// App_Data log are found.
    /// </summary>
    private static readonly string Site = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src"));

    private static string Get(string query)
    {
        using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
        {
            return client.DownloadString("http://127.0.0.1:8080/THprint.aspx" + query);
        }
    }

    private static string Text(string html)
    {
        // Each tag becomes a space before whitespace runs collapse to one space, so text spread
        // across cells reads as single-spaced words.
        return Regex.Replace(Regex.Replace(html, "<[^>]*>", " "), @"\s+", " ");
    }

    [Fact]
    public void ReportListsTheRangeBookingsUnderTheirTheatres()
    {
        string html = Get("?FromDate=01/12/2026&ToDate=31/12/2026&Theatre=&Checked=0");

        Assert.Contains("City General Hospital 12 Park Road, Springfield OT Booking Status", Text(html));
        // Collects bold text (theatre headings) and the first two 5%-wide cells of each row
        // (number and booking time) in document order, so headings and rows can be compared as one
        // sequence.
        string[] rows = Regex.Matches(html, @"<b>([^<]+)</b>|<td width='5%'>(\d+)</td>\s*<td width='5%'>([^<]+)</td>")
            .Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value + " " + m.Groups[3].Value).ToArray();
        // Theatres appear alphabetically and bookings by date within each theatre, as the query
        // orders them; 31/12/2026 is included because the upper bound is the next midnight.
        Assert.Equal(new[] { "Cardiac Theatre", "1 31/12/2026 04:15 PM", "Main Theatre", "2 03/12/2026 09:30 AM", "3 10/12/2026 02:00 PM" }, rows);
        Assert.DoesNotContain("P1004", html);
        // With Checked=0 the detail sections are left out.
        Assert.DoesNotContain("Surgeon(s)", html);
    }

    [Fact]
    public void DetailReportShowsEachBookingsStaffEquipmentAndDiagnoses()
    {
        string text = Text(Get("?FromDate=01/12/2026&ToDate=31/12/2026&Theatre=&Checked=1"));

        // The whole detail block is matched as one normalised string, so the order of sections and
        // the numbering within each section both matter.
        Assert.Contains("Surgeon(s) 1. John Mathew (Chief Surgeon) 2. Priya Nair (Assistant Surgeon) 3. Arun Das (Guest Surgeon) 4. Meera Pillai"
            + " Anaesthesiologist(s) 1. Suresh Menon (Anaesthesiologist) 2. Latha Rao"
            + " Nurse(s) 1. Anna George (Scrub Nurse) 2. Mary Joseph (Circulating Nurse) 3. Raju Varghese (Other Staff)"
            + " Equipment(s) 1. C-Arm Image Intensifier 2. Laparoscopy Tower"
            + " Diagnosis 1. Cholelithiasis - Primary - Final 2. Obesity ", text);
        Assert.Contains("1. Kiran Shetty (Chief Surgeon)", text);
        Assert.DoesNotContain("Other Hospital", text);
    }

    [Fact]
    public void RangeWithoutBookingsSaysSo()
    {
        Assert.Contains("No Booking Status Report !", Get("?FromDate=01/01/2025&ToDate=31/01/2025&Theatre=&Checked=1"));
    }

    [Fact]
    public void TheatreAndDateFormatFilterTheBookings()
    {
        string oneTheatre = Get("?FromDate=01/12/2026&ToDate=31/12/2026&Theatre=OT2&Checked=0");
        Assert.Contains("Cardiac Theatre", oneTheatre);
        Assert.DoesNotContain("Main Theatre", oneTheatre);

        Assert.Contains("P1005", Get("?FromDate=01/01/2027&ToDate=31/01/2027&Theatre=OT3&Checked=0"));

        // A ToDate in year-first form doesn't match the expected format, so the page reports no
        // bookings instead of showing an error.
        Assert.Contains("No Booking Status Report !", Get("?FromDate=01/12/2026&ToDate=2026-12-31&Theatre=&Checked=0"));
    }

    [Fact]
    public void FailureIsLoggedAndNotShown()
    {
        string template = Path.Combine(Site, "html/OTBookingStatus.htm");
        string log = Path.Combine(Site, "App_Data/ErrorLog.txt");
        // The log's length is recorded first so that only text written by this request is read
        // afterwards.
        long before = File.Exists(log) ? new FileInfo(log).Length : 0;
        File.Move(template, template + ".aside");
        try
        {
            string html = Get("?FromDate=01/12/2026&ToDate=31/12/2026&Theatre=&Checked=1");
            Assert.DoesNotContain("OTBookingStatus", html);
            Assert.DoesNotContain("Exception", html);
            Assert.DoesNotContain("P1001", html);
        }
        finally
        {
            // The template is restored in finally so later tests still find it even if an
            // assertion fails.
            File.Move(template + ".aside", template);
        }
        string entry = File.ReadAllText(log).Substring((int)before);
        Assert.Contains("Method : THBookingStatusDetails", entry);
        Assert.Contains("OTBookingStatus.htm", entry);
    }
}
