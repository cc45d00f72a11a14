/*
 * Reads operating theatre bookings from the MySQL database named by the OTConnection connection
 * string and returns each result as a DataTable. Both queries go through Fill, which opens a fresh
 * connection per call and binds the given parameters. The first query selects bookings in a date
 * range, optionally for one theatre. The second gathers staff, equipment and diagnosis rows for a
 * set of booking numbers into one table with shared columns.
 */
using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace Cylaza.Mediware.CAS.Domain
{
    public class TheaterBLL
    {
        public DataTable GetOTBookingStatusMainDetails(string Theatre, DateTime fromDate, DateTime toDate)
        {
            // The end date moves to the next midnight and is compared with <, so every time on the
            // last day counts: 01/12/2026 to 31/12/2026 gives >= 01/12/2026 00:00 and < 01/01/2027
            // 00:00. A null or empty Theatre becomes '', which the WHERE treats as every theatre.
            return Fill(
                "SELECT t.TheatreDesc, b.TbSlno, b.BookDate, b.Hours, b.PatientNo, b.PatientName, b.Sex, b.Age," +
                " b.Surgery, b.AnesthesiaType, b.Remarks, b.SurgeryType" +
                " FROM ot_booking b JOIN theatre t ON t.TheatreCode = b.TheatreCode" +
                " WHERE b.BookDate >= @fromDate AND b.BookDate < @toDate AND (@theatre = '' OR b.TheatreCode = @theatre)" +
                " ORDER BY t.TheatreDesc, b.BookDate",
                new MySqlParameter("@fromDate", fromDate.Date),
                new MySqlParameter("@toDate", toDate.Date.AddDays(1)),
                new MySqlParameter("@theatre", Theatre ?? ""));
        }

        // ids is the page's quoted list, such as 'A1','A2'; it is matched whole as one parameter.
        public DataTable GetAnaestAndSurgensForBookingInfo(string hoCode, string ids)
        {
            // FIND_IN_SET splits @ids on commas, and TbSlno is wrapped in single quotes before
            // matching, so booking 5 matches the item '5' in '5','7'.
            const string booking = " WHERE HoCode = @hoCode AND FIND_IN_SET(CONCAT('''', TbSlno, ''''), @ids) > 0";
            // The three SELECTs share one column layout, with the names taken from the first, and
            // fill columns that don't apply to a source with NULL. Equipment rows carry EmpType
            // 'EQ', while diagnosis rows have a NULL EmpType.
            return Fill(
                "SELECT TbSlno AS TB_SLNO, EmpType, SurgenType," +
                " CASE WHEN EmpType IN ('SR', 'AN') THEN EmpName END AS SurgenName," +
                " CASE WHEN EmpType IN ('SN', 'CN') THEN EmpName END AS NurseName," +
                " CASE WHEN EmpType = 'OT' THEN EmpName END AS OtherStaff," +
                " NULL AS EquipmentCode, NULL AS EQUIPMENTNAME, NULL AS ICC_DESC, NULL AS DIAGLEVEL, NULL AS DIAGTYPE" +
                " FROM ot_booking_staff" + booking +
                " UNION ALL SELECT TbSlno, 'EQ', NULL, NULL, NULL, NULL, EquipmentCode, EquipmentName, NULL, NULL, NULL" +
                " FROM ot_booking_equipment" + booking +
                " UNION ALL SELECT TbSlno, NULL, NULL, NULL, NULL, NULL, NULL, NULL, IccDesc, DiagLevel, DiagType" +
                " FROM ot_booking_diagnosis" + booking,
                new MySqlParameter("@hoCode", hoCode),
                new MySqlParameter("@ids", ids));
        }

        private static DataTable Fill(string sql, params MySqlParameter[] parameters)
        {
            DataTable dt = new DataTable();
            // The connection and command are disposed after each call, and the adapter opens and
            // closes the connection itself.
            using (MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["OTConnection"].ConnectionString))
            using (MySqlCommand cmd = new MySqlCommand(sql, con))
            {
                cmd.Parameters.AddRange(parameters);
                new MySqlDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }
    }
}
