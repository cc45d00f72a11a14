-- Schema of the OT booking database that the booking status report reads.
CREATE TABLE IF NOT EXISTS theatre (
    TheatreCode VARCHAR(10) NOT NULL PRIMARY KEY,
    TheatreDesc VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS ot_booking (
    TbSlno VARCHAR(20) NOT NULL PRIMARY KEY,
    TheatreCode VARCHAR(10) NOT NULL,
    BookDate DATETIME NOT NULL,
    Hours DECIMAL(4,1),
    PatientNo VARCHAR(20),
    PatientName VARCHAR(100),
    Sex VARCHAR(1),
    Age INT,
    Surgery VARCHAR(200),
    AnesthesiaType VARCHAR(50),
    Remarks VARCHAR(200),
    SurgeryType VARCHAR(50)
);

-- EmpType: SR surgeon, AN anaesthesiologist (SurgenType CHEIFSURG, ASTSURG, GUSTSURG, ANAS or NONE),
-- SN scrub nurse, CN circulating nurse, OT other staff.
CREATE TABLE IF NOT EXISTS ot_booking_staff (
    HoCode VARCHAR(10) NOT NULL,
    TbSlno VARCHAR(20) NOT NULL,
    EmpType VARCHAR(2) NOT NULL,
    SurgenType VARCHAR(20),
    EmpName VARCHAR(100) NOT NULL,
    PRIMARY KEY (HoCode, TbSlno, EmpType, EmpName)
);

CREATE TABLE IF NOT EXISTS ot_booking_equipment (
    HoCode VARCHAR(10) NOT NULL,
    TbSlno VARCHAR(20) NOT NULL,
    EquipmentCode VARCHAR(20) NOT NULL,
    EquipmentName VARCHAR(100),
    PRIMARY KEY (HoCode, TbSlno, EquipmentCode)
);

CREATE TABLE IF NOT EXISTS ot_booking_diagnosis (
    HoCode VARCHAR(10) NOT NULL,
    TbSlno VARCHAR(20) NOT NULL,
    IccDesc VARCHAR(200) NOT NULL,
    DiagLevel VARCHAR(50),
    DiagType VARCHAR(50),
    PRIMARY KEY (HoCode, TbSlno, IccDesc)
);
