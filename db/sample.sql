-- Sample data: three theatres, three bookings in December 2026, one in November and one in January 2027.
INSERT IGNORE INTO theatre VALUES
    ('OT1', 'Main Theatre'),
    ('OT2', 'Cardiac Theatre'),
    ('OT3', 'Children''s Theatre');

INSERT IGNORE INTO ot_booking VALUES
    ('TB001', 'OT1', '2026-12-03 09:30:00', 2.5, 'P1001', 'RAVI KUMAR', 'M', 45, 'Laparoscopic Cholecystectomy', 'General', 'Fasting from midnight', 'Elective'),
    ('TB002', 'OT1', '2026-12-10 14:00:00', 1.0, 'P1002', 'SITA DEVI', 'F', 38, 'Appendicectomy', 'Spinal', '', 'Emergency'),
    ('TB003', 'OT2', '2026-12-31 16:15:00', 4.0, 'P1003', 'GEORGE THOMAS', 'M', 61, 'Coronary Artery Bypass', 'General', 'Blood arranged', 'Elective'),
    ('TB004', 'OT2', '2026-11-28 10:00:00', 3.0, 'P1004', 'ABDUL RAHMAN', 'M', 52, 'Valve Replacement', 'General', '', 'Elective'),
    ('TB005', 'OT3', '2027-01-05 11:00:00', 1.5, 'P1005', 'ANU JOSE', 'F', 7, 'Tonsillectomy', 'General', '', 'Elective');

INSERT IGNORE INTO ot_booking_staff VALUES
    ('H01', 'TB001', 'SR', 'CHEIFSURG', 'JOHN MATHEW'),
    ('H01', 'TB001', 'SR', 'ASTSURG', 'PRIYA NAIR'),
    ('H01', 'TB001', 'SR', 'GUSTSURG', 'ARUN DAS'),
    ('H01', 'TB001', 'SR', 'NONE', 'MEERA PILLAI'),
    ('H01', 'TB001', 'AN', 'ANAS', 'SURESH MENON'),
    ('H01', 'TB001', 'AN', 'NONE', 'LATHA RAO'),
    ('H01', 'TB001', 'SN', NULL, 'ANNA GEORGE'),
    ('H01', 'TB001', 'CN', NULL, 'MARY JOSEPH'),
    ('H01', 'TB001', 'OT', NULL, 'RAJU VARGHESE'),
    ('H02', 'TB001', 'SR', 'CHEIFSURG', 'OTHER HOSPITAL SURGEON'),
    ('H01', 'TB003', 'SR', 'CHEIFSURG', 'KIRAN SHETTY');

INSERT IGNORE INTO ot_booking_equipment VALUES
    ('H01', 'TB001', 'EQ01', 'C-ARM IMAGE INTENSIFIER'),
    ('H01', 'TB001', 'EQ02', 'LAPAROSCOPY TOWER');

INSERT IGNORE INTO ot_booking_diagnosis VALUES
    ('H01', 'TB001', 'CHOLELITHIASIS', 'PRIMARY', 'FINAL'),
    ('H01', 'TB001', 'OBESITY', NULL, NULL);
