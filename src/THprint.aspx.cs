/*
 * Builds a printable operating-theatre booking report as an HTML table and shows it in the page.
 * Page_Load passes the date range, theatre and detail flag from the query string to
 * THBookingStatusDetails. That method fetches the bookings, groups them by theatre description,
 * and writes one summary row per booking. When the flag is "1", it also writes a detail row
 * listing surgeons, anaesthesiologists, nurses and other staff, equipment and diagnoses, taken
 * from a second lookup. The finished table is merged into an HTML template, together with the
 * hospital header from Web.config, and assigned to PrintAreaDiv.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Microsoft.VisualBasic;

public partial class Theatre_THprint : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Page-level helper used only to format each booking's date in the summary rows; the report
    /// method creates its own instance for date parsing and logging.
    /// </summary>
    private GenFunction objGenFun = new GenFunction();

    /// <summary>
    /// Runs on every request, postbacks included, and reads the four query-string keys as they are;
    /// a missing key reaches the report method as null.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        THBookingStatusDetails(Request.QueryString["FromDate"], Request.QueryString["ToDate"], Request.QueryString["Theatre"], Request.QueryString["Checked"]);
    }

    /// <summary>
    /// Parses the two dates, loads bookings for the theatre and range, and renders them grouped by
    /// theatre into a StringBuilder. Then it reads the template, fills the placeholders and sets
    /// PrintAreaDiv. Any exception is caught and logged, and PrintAreaDiv is then not assigned by
    /// this call.
    /// </summary>
    public void THBookingStatusDetails(string fromDate, string ToDate, string Theatre, string @checked)
    {
        GenFunction objFun = new GenFunction();
        StringBuilder sb;
        sb = new StringBuilder();
        DateTime fDate = default(DateTime);
        DateTime tDate = default(DateTime);
        DataTable dtBlock = new DataTable();
        try
        {
            // Both dates are read in day/month/year order, so "05/03" means the 5th of the third
            // month.
            objFun.ConvertToDate(fromDate, ref fDate, "dd/MM/yyyy");
            objFun.ConvertToDate(ToDate, ref tDate, "dd/MM/yyyy");

            // dtBlock holds one row per booking, with the TheatreDesc, TbSlno and display columns
            // read below.
            dtBlock = new Cylaza.Mediware.CAS.Domain.TheaterBLL().GetOTBookingStatusMainDetails(Theatre, fDate, tDate);

            // The header declares nine columns; the theatre row and the empty-report row both span
            // nine cells to match.
            sb.AppendLine("    <table width='100%' border='0' cellspacing='1' cellpadding='5' class='RulledTable'   id='tblList' >");
            sb.AppendLine("    <thead>");
            sb.AppendLine("    <tr role='row' >");
            sb.AppendLine("    <th > Sl# </th>");
            sb.AppendLine("    <th > Date </th>");
            sb.AppendLine("    <th> Duration </th>");
            sb.AppendLine("    <th>  Patient# </th>");
            sb.AppendLine("    <th> Patient </th>");
            sb.AppendLine("    <th > Surgery </th>");
            sb.AppendLine("    <th> Anesthesia </th>");
            sb.AppendLine("    <th> Remarks </th>");
            sb.AppendLine("    <th > Surgery Type </th>");
            sb.AppendLine("   </tr>");
            sb.AppendLine("     </thead>");
            sb.AppendLine("     <tbody >");
            // i counts every booking printed across all theatres; d marks whether id already holds
            // a first entry.
            int i = 0;
            int d = 0;
            var view = new DataView(dtBlock);
            if (view != null)
            {
                // The distinct flag gives one row per different TheatreDesc value, so each theatre
                // gets a single group heading however many bookings it has.
                DataTable distinctValues = view.ToTable(true, "TheatreDesc");

                string id = "";
                var k = 0;
                d = 0;
                foreach (DataRow row in distinctValues.Rows)
                {
                    // Single quotes are doubled because the value sits inside a quoted RowFilter
                    // literal; a theatre named O'Neil becomes 'O''Neil' in the expression.
                    var foundRows = dtBlock.Select("TheatreDesc = '" + Convert.ToString(row["TheatreDesc"]).Replace("'", "''") + "'");

                    sb.AppendLine("<tr>");
                    // The group heading spans all nine columns and is HTML-encoded like every
                    // other data value in the table.
                    sb.AppendLine("<td  class='TAL' colspan='9'> <b>" + HttpUtility.HtmlEncode(Convert.ToString(row["TheatreDesc"])) + "</b></td>");
                    sb.AppendLine("</tr>");
                    DataTable dtSR = new DataTable();
                    DataTable dtSR1 = new DataTable();
                    int p = 0;
                    foreach (DataRow foundRow in foundRows)
                    {
                        // id is a comma-separated list of quoted booking numbers; bookings 101 and
                        // 102 give '101','102'. Because d is set once before the theatre loop, id
                        // keeps the earlier theatres' numbers and appends this theatre's.
                        if (d == 0)
                        {
                            id = "'" + foundRow["TbSlno"] + "'";
                            d += 1;
                        }
                        else
                        {
                            id = id + "," + "'" + foundRow["TbSlno"] + "'";

                        }
                    }

                    // One lookup per theatre returns staff, equipment and diagnosis rows for the
                    // listed bookings, scoped by the HoCode session value. Each booking below
                    // picks its own rows out of dtSR by TB_SLNO.
                    dtSR = new Cylaza.Mediware.CAS.Domain.TheaterBLL().GetAnaestAndSurgensForBookingInfo(Strings.Trim(Convert.ToString(Session["HoCode"])), id);

                    foreach (DataRow drow in foundRows)
                    {
                        // i is not reset per theatre, so serial numbers run across the whole
                        // report. It also tells the i == 0 check below whether any booking was printed.
                        i = i + 1;
                        sb.AppendLine("<tr>");
                        sb.AppendLine("<td width='5%'>" + Convert.ToString(i) + "</td>");
                        // The format string asks for a 12-hour clock with an AM/PM marker after
                        // the day/month/year date.
                        sb.AppendLine("<td width='5%'>" + objGenFun.GetDateString(Convert.ToDateTime(drow["BookDate"]), "dd/MM/yyyy hh:mm tt") + "</td>");

                        // Hrs is appended with no space, so a value of 2.5 prints as 2.5Hrs.
                        sb.AppendLine("<td width='5%'>" + HttpUtility.HtmlEncode(Convert.ToString(drow["Hours"])) + "Hrs" + "</td>");
                        sb.AppendLine("<td width='5%'>" + HttpUtility.HtmlEncode(Convert.ToString(drow["PatientNo"])) + "</td>");
                        // Name, sex and age share one cell; sex M and age 45 are shown after the
                        // name as M/45.
                        sb.AppendLine("<td style='white-space: normal;word-break: break-all;' width='20%'>" + HttpUtility.HtmlEncode(Convert.ToString(drow["PatientName"])) + " " + HttpUtility.HtmlEncode(Convert.ToString(drow["Sex"])) + "/" + HttpUtility.HtmlEncode(Convert.ToString(drow["Age"])) + "</td>");
                        sb.AppendLine("<td style='white-space: normal;word-break: break-all;' width='15%'>" + HttpUtility.HtmlEncode(Convert.ToString(drow["Surgery"])) + "</td>");
                        sb.AppendLine("<td style='white-space: normal;word-break: break-all;' width='15%'>" + HttpUtility.HtmlEncode(Convert.ToString(drow["AnesthesiaType"])) + "</td>");
                        sb.AppendLine("<td style='white-space: normal;word-break: break-all;' width='15%'>" + HttpUtility.HtmlEncode(Convert.ToString(drow["Remarks"])) + "</td>");
                        sb.AppendLine("<td style='white-space: normal;word-break: break-all;' width='15%'>" + HttpUtility.HtmlEncode(Convert.ToString(drow["SurgeryType"])) + "</td>");
                        sb.AppendLine("</tr>");

                        // The comparison is ordinal and case-sensitive, so only the exact string
                        // "1" turns the detail row on.
                        if (dtSR != null && @checked == "1")
                        {
                            // The detail row is opened here and closed at the final "</tr>" of
                            // this branch, so the open and close tags stay paired.
                            sb.AppendLine("<tr>");
                            // The detail row holds five cells, each with a nested table under a
                            // subheading: surgeons, anaesthesiologists, nurses and staff,
                            // equipment, and diagnosis.
                            sb.AppendLine("<td style='vertical-align:top;width:20%;white-space normal;word-break:break-all;'><table style='width: 100%;' cellspacing='0' class='CommonTable'>");
                            sb.AppendLine("<tr><td class='subheads''>Surgeon(s)</td></tr>");
                            // k numbers the surgeons and runs on across the chief, assistant,
                            // guest and NONE groups, so two chief surgeons and one assistant are
                            // numbered 1, 2 and 3.
                            k = 0;
                            // The count check comes before CopyToDataTable because CopyToDataTable
                            // throws on an empty row set. The chief-surgeon test is an exact
                            // match, while the other groups use LIKE.
                            if (dtSR.Select("EmpType='SR' and SurgenType='CHEIFSURG' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").Count() > 0)
                            {
                                dtSR1 = new DataTable();
                                dtSR1 = dtSR.Select("EmpType='SR' and SurgenType='CHEIFSURG' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").CopyToDataTable();
                                for (p = 0; p < dtSR1.Rows.Count; p++)
                                {
                                    k += 1;
                                    sb.AppendLine("<tr>");
                                    sb.AppendLine("<td  style='border:none !important;vertical-align:top;width:20%;white-space normal;word-break:break-all;'>");
                                    if (!Information.IsDBNull(dtSR1.Rows[p]["SurgenName"]))
                                    {
                                        // StrConv with ProperCase capitalises each word and
                                        // lowercases the rest, so an upper-case name such as JOHN
                                        // SMITH prints as John Smith.
                                        sb.AppendLine(k + ". " + HttpUtility.HtmlEncode(Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["SurgenName"]), VbStrConv.ProperCase, 0)));
                                    }
                                    if (!Information.IsDBNull(dtSR1.Rows[p]["SurgenType"]))
                                    {
                                        // The code is mapped to a label before proper-casing, so
                                        // CHEIFSURG shows as (Chief Surgeon).
                                        sb.AppendLine("(" + HttpUtility.HtmlEncode(Strings.StrConv(GetTypeDescription(Convert.ToString(dtSR1.Rows[p]["SurgenType"])), VbStrConv.ProperCase, 0)) + ")");

                                    }
                                    sb.AppendLine("</td>");
                                    sb.AppendLine("</tr>");
                                }
                            }

                            // LIKE '%ASTSURG%' matches any type containing ASTSURG.
                            // GetTypeDescription maps only the exact code, so a longer value is
                            // printed as the raw code in proper case.
                            if (dtSR.Select("EmpType='SR' and SurgenType like '%ASTSURG%' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").Count() > 0)
                            {
                                dtSR1 = new DataTable();
                                dtSR1 = dtSR.Select("EmpType='SR' and SurgenType like '%ASTSURG%' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").CopyToDataTable();
                                for (p = 0; p < dtSR1.Rows.Count; p++)
                                {
                                    k += 1;
                                    sb.AppendLine("<tr>");
                                    sb.AppendLine("<td  style='border:none !important;vertical-align:top;width:20%;white-space normal;word-break:break-all;'>");

                                    if (!Information.IsDBNull(dtSR1.Rows[p]["SurgenName"]))
                                    {
                                        sb.AppendLine(k + ". " + HttpUtility.HtmlEncode(Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["SurgenName"]), VbStrConv.ProperCase, 0)));
                                    }

                                    if (!Information.IsDBNull(dtSR1.Rows[p]["SurgenType"]))
                                    {
                                        sb.AppendLine("(" + HttpUtility.HtmlEncode(Strings.StrConv(GetTypeDescription(Convert.ToString(dtSR1.Rows[p]["SurgenType"])), VbStrConv.ProperCase, 0)) + ")");

                                    }

                                    sb.AppendLine("</td>");
                                    sb.AppendLine("</tr>");
                                }
                            }

                            // Guest surgeons follow the assistants and keep the same running
                            // number k.
                            if (dtSR.Select("EmpType='SR' and SurgenType like '%GUSTSURG%' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").Count() > 0)
                            {
                                dtSR1 = new DataTable();
                                dtSR1 = dtSR.Select("EmpType='SR' and SurgenType like '%GUSTSURG%' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").CopyToDataTable();
                                for (p = 0; p < dtSR1.Rows.Count; p++)
                                {
                                    k += 1;
                                    sb.AppendLine("<tr>");
                                    sb.AppendLine("<td  style='border:none !important;vertical-align:top;width:20%;white-space normal;word-break:break-all;'>");

                                    if (!Information.IsDBNull(dtSR1.Rows[p]["SurgenName"]))
                                    {
                                        sb.AppendLine(k + ". " + HttpUtility.HtmlEncode(Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["SurgenName"]), VbStrConv.ProperCase, 0)));
                                    }

                                    if (!Information.IsDBNull(dtSR1.Rows[p]["SurgenType"]))
                                    {
                                        sb.AppendLine("(" + HttpUtility.HtmlEncode(Strings.StrConv(GetTypeDescription(Convert.ToString(dtSR1.Rows[p]["SurgenType"])), VbStrConv.ProperCase, 0)) + ")");

                                    }

                                    sb.AppendLine("</td>");
                                    sb.AppendLine("</tr>");
                                }
                            }

                            // Rows typed NONE print the name alone, with no role in brackets.
                            if (dtSR.Select("EmpType='SR' and SurgenType like '%NONE%' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").Count() > 0)
                            {
                                dtSR1 = new DataTable();
                                dtSR1 = dtSR.Select("EmpType='SR' and SurgenType like '%NONE%' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").CopyToDataTable();
                                for (p = 0; p < dtSR1.Rows.Count; p++)
                                {
                                    k += 1;
                                    sb.AppendLine("<tr>");
                                    sb.AppendLine("<td  style='border:none !important;vertical-align:top;width:20%;white-space normal;word-break:break-all;' >");
                                    if (!Information.IsDBNull(dtSR1.Rows[p]["SurgenName"]))
                                    {
                                        sb.AppendLine(k + ". " + HttpUtility.HtmlEncode(Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["SurgenName"]), VbStrConv.ProperCase, 0)));
                                    }
                                    sb.AppendLine("</td>");
                                    sb.AppendLine("</tr>");
                                }
                            }
                            sb.AppendLine("</table></td>");


                            sb.AppendLine("<td  style='vertical-align:top;width:20%;white-space normal;word-break:break-all;'><table style='width: 100%;' cellspacing='0' class='CommonTable'>");
                            sb.AppendLine("<tr><td class='subheads'>Anaesthesiologist(s)</td></tr>");
                            // The anaesthesiologist list starts its numbering again from 1,
                            // separate from the surgeon list.
                            k = 0;
                            if (dtSR.Select("EmpType='AN' and SurgenType like '%ANAS%' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").Count() > 0)
                            {
                                dtSR1 = new DataTable();
                                dtSR1 = dtSR.Select("EmpType='AN' and SurgenType like '%ANAS%' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").CopyToDataTable();
                                k = 0;
                                for (p = 0; p < dtSR1.Rows.Count; p++)
                                {
                                    k += 1;
                                    sb.AppendLine("<tr>");
                                    sb.AppendLine("<td  style='border:none !important;vertical-align:top;width:20%;white-space normal;word-break:break-all;'>");

                                    if (!Information.IsDBNull(dtSR1.Rows[p]["SurgenName"]))
                                    {
                                        sb.AppendLine(k + ". " + HttpUtility.HtmlEncode(Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["SurgenName"]), VbStrConv.ProperCase, 0)));
                                    }
                                    if (!Information.IsDBNull(dtSR1.Rows[p]["SurgenType"]))
                                    {
                                        sb.AppendLine("(" + HttpUtility.HtmlEncode(Strings.StrConv(GetTypeDescription(Convert.ToString(dtSR1.Rows[p]["SurgenType"])), VbStrConv.ProperCase, 0)) + ")");

                                    }
                                    sb.AppendLine("</td>");
                                    sb.AppendLine("</tr>");

                                }
                            }


                            // NONE anaesthesia rows continue k from the ANAS rows rather than
                            // restarting it.
                            if (dtSR.Select("EmpType='AN' and SurgenType like '%NONE%' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").Count() > 0)
                            {
                                dtSR1 = new DataTable();
                                dtSR1 = dtSR.Select("EmpType='AN' and SurgenType like '%NONE%' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").CopyToDataTable();
                                for (p = 0; p < dtSR1.Rows.Count; p++)
                                {
                                    k += 1;
                                    sb.AppendLine("<tr>");
                                    sb.AppendLine("<td  style='border:none !important;vertical-align:top;width:20%;white-space normal;word-break:break-all;'>");
                                    if (!Information.IsDBNull(dtSR1.Rows[p]["SurgenName"]))
                                    {
                                        sb.AppendLine(k + ". " + HttpUtility.HtmlEncode(Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["SurgenName"]), VbStrConv.ProperCase, 0)));
                                    }
                                    sb.AppendLine("</td>");
                                    sb.AppendLine("</tr>");
                                }



                            }
                            sb.AppendLine("</table></td>");


                            sb.AppendLine("<td style='vertical-align:top;width:20%;white-space normal;word-break:break-all;'><table style='width: 100%;' cellspacing='0' class='CommonTable'>");
                            sb.AppendLine("<tr><td class='subheads'>Nurse(s)</td></tr>");
                            // Scrub nurses, circulating nurses and other staff share one list,
                            // numbered in that order by a single k.
                            k = 0;
                            if (dtSR.Select("EmpType='SN' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").Count() > 0)
                            {
                                dtSR1 = new DataTable();
                                dtSR1 = dtSR.Select("EmpType='SN' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").CopyToDataTable();
                                k = 0;
                                for (p = 0; p < dtSR1.Rows.Count; p++)
                                {
                                    k += 1;
                                    sb.AppendLine("<tr>");
                                    sb.AppendLine("<td  style='border:none !important;vertical-align:top;width:20%;white-space normal;word-break:break-all;'>");
                                    if (!Information.IsDBNull(dtSR1.Rows[p]["NurseName"]))
                                    {
                                        // The role suffix is appended before StrConv, so it is
                                        // proper-cased together with the name. For other staff the
                                        // suffix is appended after the conversion instead.
                                        sb.AppendLine(k + ". " + HttpUtility.HtmlEncode(Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["NurseName"] + " (Scrub Nurse)"), VbStrConv.ProperCase, 0)));
                                    }
                                    sb.AppendLine("</td>");
                                    sb.AppendLine("</tr>");
                                }


                            }

                            // Circulating nurses use the same name-plus-suffix casing as scrub
                            // nurses.
                            if (dtSR.Select("EmpType='CN' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").Count() > 0)
                            {
                                dtSR1 = new DataTable();
                                dtSR1 = dtSR.Select("EmpType='CN' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").CopyToDataTable();
                                for (p = 0; p < dtSR1.Rows.Count; p++)
                                {
                                    k += 1;
                                    sb.AppendLine("<tr>");
                                    sb.AppendLine("<td  style='border:none !important;vertical-align:top;width:20%;white-space normal;word-break:break-all;'>");
                                    if (!Information.IsDBNull(dtSR1.Rows[p]["NurseName"]))
                                    {
                                        sb.AppendLine(k + ". " + HttpUtility.HtmlEncode(Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["NurseName"] + " (Circulating Nurse)"), VbStrConv.ProperCase, 0)));
                                    }
                                    sb.AppendLine("</td>");
                                    sb.AppendLine("</tr>");
                                }


                            }

                            // Other staff rows read the OtherStaff column rather than NurseName.
                            if (dtSR.Select("EmpType='OT' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").Count() > 0)
                            {

                                dtSR1 = new DataTable();
                                dtSR1 = dtSR.Select("EmpType='OT' AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").CopyToDataTable();
                                for (p = 0; p < dtSR1.Rows.Count; p++)
                                {
                                    k += 1;
                                    sb.AppendLine("<tr>");
                                    sb.AppendLine("<td  style='border:none !important;vertical-align:top;width:20%;white-space normal;word-break:break-all;'>");
                                    if (!Information.IsDBNull(dtSR1.Rows[p]["OtherStaff"]))
                                    {
                                        // Here the suffix is added after StrConv, so (Other Staff)
                                        // keeps its written casing.
                                        sb.AppendLine(k + ". " + HttpUtility.HtmlEncode(Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["OtherStaff"]), VbStrConv.ProperCase, 0)) + " (Other Staff)");
                                    }
                                    sb.AppendLine("</td>");
                                    sb.AppendLine("</tr>");
                                }
                            }
                            sb.AppendLine("</table></td>");

                            sb.AppendLine("<td  style='vertical-align:top;width:20%;white-space normal;word-break:break-all;'><table style='width: 100%;' cellspacing='0' class='CommonTable'>");
                            sb.AppendLine("<tr><td class='subheads'>Equipment(s)</td></tr>");
                            // A row counts as equipment either when its EmpType is EQ or when it
                            // carries an EquipmentCode, whatever its EmpType.
                            if (dtSR.Select("(EmpType='EQ' or (EquipmentCode IS NOT NULL)) AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").Count() > 0)
                            {

                                dtSR1 = new DataTable();
                                dtSR1 = dtSR.Select("(EmpType='EQ' or (EquipmentCode IS NOT NULL))  AND TB_SLNO =" + "'" + drow["TbSlno"] + "'").CopyToDataTable();
                                k = 0;
                                for (p = 0; p < dtSR1.Rows.Count; p++)
                                {
                                    // k is advanced before the name check, so a row with no
                                    // EQUIPMENTNAME still takes a number and the next printed item
                                    // skips it.
                                    k += 1;
                                    if (!Information.IsDBNull(dtSR1.Rows[p]["EQUIPMENTNAME"]))
                                    {
                                        sb.AppendLine("<tr>");
                                        sb.AppendLine("<td  style='border:none !important;vertical-align:top;width:20%;white-space normal;word-break:break-all;'>");
                                        sb.AppendLine(k + ". " + HttpUtility.HtmlEncode(Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["EQUIPMENTNAME"]), VbStrConv.ProperCase, 0)));
                                        sb.AppendLine("</td>");
                                        sb.AppendLine("</tr>");

                                    }
                                }
                            }
                            sb.AppendLine("</table></td>");

                            sb.AppendLine("<td  style='vertical-align:top;width:20%;white-space normal;word-break:break-all;' style='align:top;vertical-align:top;width:20%;white-space normal;word-break:break-all;'><table style='width: 100%;' cellspacing='0' class='CommonTable'>");
                            sb.AppendLine("<tr><td class='subheads'>Diagnosis</td></tr>");

                            // Every lookup row for the booking is scanned. Only rows with an
                            // ICC_DESC are printed, and k advances only for those, so the
                            // diagnosis numbering has no gaps.
                            if (dtSR.Select(" TB_SLNO =" + "'" + drow["TbSlno"] + "'").Count() > 0)
                            {
                                dtSR1 = new DataTable();
                                dtSR1 = dtSR.Select(" TB_SLNO =" + "'" + drow["TbSlno"] + "'").CopyToDataTable();
                                k = 0;
                                for (p = 0; p < dtSR1.Rows.Count; p++)
                                {
                                    if (!Information.IsDBNull(dtSR1.Rows[p]["ICC_DESC"]))
                                    {
                                        k += 1;
                                        sb.AppendLine("<tr>");
                                        sb.AppendLine("<td  style='border:none !important;vertical-align:top;white-space normal;word-break:break-all;'>");
                                        // Level and type are each added after " - " only when not
                                        // null. A description of ACUTE APPENDICITIS with level
                                        // PRIMARY and a null type prints 1. Acute Appendicitis -
                                        // Primary.
                                        sb.AppendLine(k + ". " + HttpUtility.HtmlEncode(Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["ICC_DESC"]), VbStrConv.ProperCase, 0) + (Information.IsDBNull(dtSR1.Rows[p]["DIAGLEVEL"]) == true ? "" : " - " + Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["DIAGLEVEL"]), VbStrConv.ProperCase, 0)) + (Information.IsDBNull(dtSR1.Rows[p]["DIAGTYPE"]) == true ? "" : " - " + Strings.StrConv(Convert.ToString(dtSR1.Rows[p]["DIAGTYPE"]), VbStrConv.ProperCase, 0))));

                                        sb.AppendLine("</td>");
                                        sb.AppendLine("</tr>");

                                    }
                                }
                            }
                            sb.AppendLine("</table></td>");
                            // This closes the detail row that was opened at the start of the
                            // detail branch.
                            sb.AppendLine("</tr>");
                        }
                    }
                }
            }

            // i is still zero only when no booking row was written, which happens when the query
            // returned no rows.
            if (i == 0)
            {
                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan='9' style='text-align:center'>No Booking Status Report !</td>");
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("  </tbody></table>");
            string strHtmlPage = "";
            // The template is read from the html folder under the application root.
            string strHtmlPath = Server.MapPath("~") + "/html/";
            FileInfo htmFile = new FileInfo(strHtmlPath + "OTBookingStatus.htm");
            StreamReader stmReader = htmFile.OpenText();
            // The template is HTML-decoded before any substitution. This order matters: decoding
            // after inserting the report would undo the HtmlEncode applied to every data value.
            strHtmlPage = Server.HtmlDecode(stmReader.ReadToEnd());
            stmReader.Close();
            // The header placeholders are filled before [OTData] is replaced, so text inside the
            // report data is never treated as a header placeholder.
            bool blnHospitalInformation = HospitalInformationIncReport(ref strHtmlPage, "P");
            strHtmlPage = strHtmlPage.Replace("[OTData]", sb.ToString());
            // PrintAreaDiv receives the merged template only when every step above succeeded.
            PrintAreaDiv.InnerHtml = strHtmlPage;
        }
        catch (Exception ex)
        {
            // The log entry records the method name, the message and the raw request URL, and the
            // exception is not rethrown.
            objFun.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, ex, "", "");
        }
    }

    /// <summary>
    /// Turns a role code into a display label. Only the four exact codes are mapped, and any other
    /// value, such as NONE, is returned unchanged.
    /// </summary>
    public string GetTypeDescription(string code)
    {
        switch (code)
        {
            case "CHEIFSURG": return "Chief Surgeon";
            case "ASTSURG": return "Assistant Surgeon";
            case "GUSTSURG": return "Guest Surgeon";
            case "ANAS": return "Anaesthesiologist";
            default: return code;
        }
    }

    // Merges the hospital's header from Web.config into the template; type is passed as "P" by its caller.
    public bool HospitalInformationIncReport(ref string strHtml, string type)
    {
        string hospitalName = ConfigurationManager.AppSettings["HospitalName"];
        strHtml = strHtml.Replace("[HospitalName]", HttpUtility.HtmlEncode(hospitalName)).Replace("[HospitalAddress]", HttpUtility.HtmlEncode(ConfigurationManager.AppSettings["HospitalAddress"]));
        // Returns true only when the HospitalName setting has a non-empty value. The replacements
        // run in either case, so a missing setting leaves the placeholder replaced with an empty
        // string.
        return !string.IsNullOrEmpty(hospitalName);
    }
}
