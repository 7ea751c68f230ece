/*
 * Decodes a 7-byte bit mask into one bool per job and lists the set ones as text. The constructor
 * tests each byte's bits from 0x01 up to 0x80 across bytes 0 through 6. That gives 51 flags: eight
 * for each of bytes 0–5 and three for byte 6. ToString walks the flags in the same order. There is
 * no way back to bytes, and the fields are public, so callers can change them after parsing.
 * Adding a job needs a field, a bit test in the constructor and a line in ToString, all kept in
 * the same order.
 */
using System.Collections.Generic;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    public class PendingJobs
    {
        /// <summary>
        /// This flag and the next seven are byte 0, from bit 0x01 (this one) up to 0x80
        /// (COMPONENT_DISCOVERY).
        /// </summary>
        public bool RESET;
        public bool MARK_ALL_PKGS_SENT;
        public bool FLUSH_PACKAGES;
        public bool DOWNLOAD_PACKAGES;
        public bool BUILD_INDEX;
        public bool FORMAT_FLASH;
        public bool CLOSE_PACKAGE;
        public bool COMPONENT_DISCOVERY;

        /// <summary>
        /// Byte 1, from bit 0x01 (this one) up to 0x80 (STORE_GPS_DATA).
        /// </summary>
        public bool FIRMWARE_UPLOAD;
        public bool RADIO_DISCONNECT;
        public bool BUILD_TOWER_INDEX;
        public bool TAKE_MEASUREMENTS;
        public bool HEARTBEAT;
        public bool START_SESSION;
        public bool END_SESSION;
        public bool STORE_GPS_DATA;

        /// <summary>
        /// Byte 2, from bit 0x01 (this one) up to 0x80 (SUPPLY_CHECK).
        /// </summary>
        public bool STORE_PKG_TO_CARD;
        public bool STORE_UNSENT_PKGS_TO_CARD;
        public bool CARD_DETECT;
        public bool DISCONNECT;
        public bool ERASE_FW_IMAGE;
        public bool CACHE_FW_FILE_TO_CARD;
        public bool LINK_TEST;
        public bool SUPPLY_CHECK;

        /// <summary>
        /// Byte 3, from bit 0x01 (this one) up to 0x80 (XL_CAPTURE).
        /// </summary>
        public bool PCA_ATTACH_TIMEOUT;
        public bool RADIO_ASSN;
        public bool CALIBRATION_MODE;
        public bool CLOSE_FW_FILE;
        public bool FORMAT_FW_FILE_SYSTEM;
        public bool EVAL_FW_SCRIPT_ON_TOWER;
        public bool AUTO_BOOM_ORIENT;
        public bool XL_CAPTURE;

        /// <summary>
        /// Byte 4, from bit 0x01 (this one) up to 0x80 (RESEARCH_COORDINATOR).
        /// </summary>
        public bool XL_MEAS_DC;
        public bool RECORD_HEIGHT_PRESSURE;
        public bool RECORD_SENSOR_ORIENTATION;
        public bool XL_STREAM;
        public bool UI_RT_DATA_QUERY;
        public bool RUN_DAILY_JOB;
        public bool ERASE_FW_FILE;
        public bool RESEARCH_COORDINATOR;

        /// <summary>
        /// Byte 5, from bit 0x01 (this one) up to 0x80 (PCA_ATTACH).
        /// </summary>
        public bool RESEARCH;
        public bool TCP_SUSPEND;
        public bool RADIO_SITE_SURVEY;
        public bool REAL_TIME_DATA_STREAMING;
        public bool ENTER_TOWER_STREAMING_MODE;
        public bool EXIT_TOWER_STREAMING_MODE;
        public bool RADIO_SEARCH;
        public bool PCA_ATTACH;

        /// <summary>
        /// Byte 6 holds only these three, in bits 0x01, 0x02 and 0x04.
        /// </summary>
        public bool CONTROL_CLEANUP_PROXY;
        public bool VALIDATE_PACKAGES;
        public bool XL_SELF_TEST;

        /// <summary>
        /// Bytes must hold at least seven elements. A null array throws NullReferenceException, a
        /// shorter one throws IndexOutOfRangeException at the first missing index, and elements
        /// past index 6 are not read. Each flag is true when its masked bit is nonzero. For
        /// example, Bytes[0] = 0x11 sets RESET (0x01) and BUILD_INDEX (0x10) and clears the other
        /// six flags of that byte.
        /// </summary>
        public PendingJobs(byte[] Bytes)
        {
            RESET = (Bytes[0] & 0x01) != 0;
            MARK_ALL_PKGS_SENT = (Bytes[0] & 0x02) != 0;
            FLUSH_PACKAGES = (Bytes[0] & 0x04) != 0;
            DOWNLOAD_PACKAGES = (Bytes[0] & 0x08) != 0;
            BUILD_INDEX = (Bytes[0] & 0x10) != 0;
            FORMAT_FLASH = (Bytes[0] & 0x20) != 0;
            CLOSE_PACKAGE = (Bytes[0] & 0x40) != 0;
            COMPONENT_DISCOVERY = (Bytes[0] & 0x80) != 0;

            FIRMWARE_UPLOAD = (Bytes[1] & 0x01) != 0;
            RADIO_DISCONNECT = (Bytes[1] & 0x02) != 0;
            BUILD_TOWER_INDEX = (Bytes[1] & 0x04) != 0;
            TAKE_MEASUREMENTS = (Bytes[1] & 0x08) != 0;
            HEARTBEAT = (Bytes[1] & 0x10) != 0;
            START_SESSION = (Bytes[1] & 0x20) != 0;
            END_SESSION = (Bytes[1] & 0x40) != 0;
            STORE_GPS_DATA = (Bytes[1] & 0x80) != 0;

            STORE_PKG_TO_CARD = (Bytes[2] & 0x01) != 0;
            STORE_UNSENT_PKGS_TO_CARD = (Bytes[2] & 0x02) != 0;
            CARD_DETECT = (Bytes[2] & 0x04) != 0;
            DISCONNECT = (Bytes[2] & 0x08) != 0;
            ERASE_FW_IMAGE = (Bytes[2] & 0x10) != 0;
            CACHE_FW_FILE_TO_CARD = (Bytes[2] & 0x20) != 0;
            LINK_TEST = (Bytes[2] & 0x40) != 0;
            SUPPLY_CHECK = (Bytes[2] & 0x80) != 0;

            // PCA_ATTACH_TIMEOUT here (byte 3, bit 0x01) and PCA_ATTACH (byte 5, bit 0x80) are
            // separate bits, read independently.
            PCA_ATTACH_TIMEOUT = (Bytes[3] & 0x01) != 0;
            RADIO_ASSN = (Bytes[3] & 0x02) != 0;
            CALIBRATION_MODE = (Bytes[3] & 0x04) != 0;
            CLOSE_FW_FILE = (Bytes[3] & 0x08) != 0;
            FORMAT_FW_FILE_SYSTEM = (Bytes[3] & 0x10) != 0;
            EVAL_FW_SCRIPT_ON_TOWER = (Bytes[3] & 0x20) != 0;
            AUTO_BOOM_ORIENT = (Bytes[3] & 0x40) != 0;
            XL_CAPTURE = (Bytes[3] & 0x80) != 0;

            XL_MEAS_DC = (Bytes[4] & 0x01) != 0;
            RECORD_HEIGHT_PRESSURE = (Bytes[4] & 0x02) != 0;
            RECORD_SENSOR_ORIENTATION = (Bytes[4] & 0x04) != 0;
            XL_STREAM = (Bytes[4] & 0x08) != 0;
            UI_RT_DATA_QUERY = (Bytes[4] & 0x10) != 0;
            RUN_DAILY_JOB = (Bytes[4] & 0x20) != 0;
            ERASE_FW_FILE = (Bytes[4] & 0x40) != 0;
            RESEARCH_COORDINATOR = (Bytes[4] & 0x80) != 0;

            RESEARCH = (Bytes[5] & 0x01) != 0;
            TCP_SUSPEND = (Bytes[5] & 0x02) != 0;
            RADIO_SITE_SURVEY = (Bytes[5] & 0x04) != 0;
            REAL_TIME_DATA_STREAMING = (Bytes[5] & 0x08) != 0;
            ENTER_TOWER_STREAMING_MODE = (Bytes[5] & 0x10) != 0;
            EXIT_TOWER_STREAMING_MODE = (Bytes[5] & 0x20) != 0;
            RADIO_SEARCH = (Bytes[5] & 0x40) != 0;
            PCA_ATTACH = (Bytes[5] & 0x80) != 0;

            // Only the three lowest bits of byte 6 are read, so a value such as 0x08 there sets no
            // flag and does not show in ToString.
            CONTROL_CLEANUP_PROXY = (Bytes[6] & 0x01) != 0;
            VALIDATE_PACKAGES = (Bytes[6] & 0x02) != 0;
            XL_SELF_TEST = (Bytes[6] & 0x04) != 0;
        }
        /// <summary>
        /// Builds one entry per true flag, in bit order: byte 0 first, lowest bit first within each
        /// byte.
        /// </summary>
        public override string ToString()
        {
            List<string> TheList = new List<string>();
            // Each literal is the name printed for the flag it tests. A mistyped literal prints
            // the wrong job name without any error.
            if (RESET) TheList.Add("RESET");
            if (MARK_ALL_PKGS_SENT) TheList.Add("MARK_ALL_PKGS_SENT");
            if (FLUSH_PACKAGES) TheList.Add("FLUSH_PACKAGES");
            if (DOWNLOAD_PACKAGES) TheList.Add("DOWNLOAD_PACKAGES");
            if (BUILD_INDEX) TheList.Add("BUILD_INDEX");
            if (FORMAT_FLASH) TheList.Add("FORMAT_FLASH");
            if (CLOSE_PACKAGE) TheList.Add("CLOSE_PACKAGE");
            if (COMPONENT_DISCOVERY) TheList.Add("COMPONENT_DISCOVERY");

            if (FIRMWARE_UPLOAD) TheList.Add("FIRMWARE_UPLOAD");
            if (RADIO_DISCONNECT) TheList.Add("RADIO_DISCONNECT");
            if (BUILD_TOWER_INDEX) TheList.Add("BUILD_TOWER_INDEX");
            if (TAKE_MEASUREMENTS) TheList.Add("TAKE_MEASUREMENTS");
            if (HEARTBEAT) TheList.Add("HEARTBEAT");
            if (START_SESSION) TheList.Add("START_SESSION");
            if (END_SESSION) TheList.Add("END_SESSION");
            if (STORE_GPS_DATA) TheList.Add("STORE_GPS_DATA");

            if (STORE_PKG_TO_CARD) TheList.Add("STORE_PKG_TO_CARD");
            if (STORE_UNSENT_PKGS_TO_CARD) TheList.Add("STORE_UNSENT_PKGS_TO_CARD");
            if (CARD_DETECT) TheList.Add("CARD_DETECT");
            if (DISCONNECT) TheList.Add("DISCONNECT");
            if (ERASE_FW_IMAGE) TheList.Add("ERASE_FW_IMAGE");
            if (CACHE_FW_FILE_TO_CARD) TheList.Add("CACHE_FW_FILE_TO_CARD");
            if (LINK_TEST) TheList.Add("LINK_TEST");
            if (SUPPLY_CHECK) TheList.Add("SUPPLY_CHECK");

            if (PCA_ATTACH_TIMEOUT) TheList.Add("PCA_ATTACH_TIMEOUT");
            if (RADIO_ASSN) TheList.Add("RADIO_ASSN");
            if (CALIBRATION_MODE) TheList.Add("CALIBRATION_MODE");
            if (CLOSE_FW_FILE) TheList.Add("CLOSE_FW_FILE");
            if (FORMAT_FW_FILE_SYSTEM) TheList.Add("FORMAT_FW_FILE_SYSTEM");
            if (EVAL_FW_SCRIPT_ON_TOWER) TheList.Add("EVAL_FW_SCRIPT_ON_TOWER");
            if (AUTO_BOOM_ORIENT) TheList.Add("AUTO_BOOM_ORIENT");
            if (XL_CAPTURE) TheList.Add("XL_CAPTURE");

            if (XL_MEAS_DC) TheList.Add("XL_MEAS_DC");
            if (RECORD_HEIGHT_PRESSURE) TheList.Add("RECORD_HEIGHT_PRESSURE");
            if (RECORD_SENSOR_ORIENTATION) TheList.Add("RECORD_SENSOR_ORIENTATION");
            if (XL_STREAM) TheList.Add("XL_STREAM");
            if (UI_RT_DATA_QUERY) TheList.Add("UI_RT_DATA_QUERY");
            if (RUN_DAILY_JOB) TheList.Add("RUN_DAILY_JOB");
            if (ERASE_FW_FILE) TheList.Add("ERASE_FW_FILE");
            if (RESEARCH_COORDINATOR) TheList.Add("RESEARCH_COORDINATOR");

            if (RESEARCH) TheList.Add("RESEARCH");
            if (TCP_SUSPEND) TheList.Add("TCP_SUSPEND");
            if (RADIO_SITE_SURVEY) TheList.Add("RADIO_SITE_SURVEY");
            if (REAL_TIME_DATA_STREAMING) TheList.Add("REAL_TIME_DATA_STREAMING");
            if (ENTER_TOWER_STREAMING_MODE) TheList.Add("ENTER_TOWER_STREAMING_MODE");
            if (EXIT_TOWER_STREAMING_MODE) TheList.Add("EXIT_TOWER_STREAMING_MODE");
            if (RADIO_SEARCH) TheList.Add("RADIO_SEARCH");
            if (PCA_ATTACH) TheList.Add("PCA_ATTACH");

            if (CONTROL_CLEANUP_PROXY) TheList.Add("CONTROL_CLEANUP_PROXY");
            if (VALIDATE_PACKAGES) TheList.Add("VALIDATE_PACKAGES");
            if (XL_SELF_TEST) TheList.Add("XL_SELF_TEST");

            // With no flag set the result is "(none)". Otherwise it is a "Pending:" header
            // followed by one "-NAME" line per flag, separated by CRLF, with no trailing newline.
            // For example, RESET and BUILD_INDEX give "Pending:\r\n-RESET\r\n-BUILD_INDEX".
            if (TheList.Count == 0) return "(none)";
            else return "Pending:\r\n-" + string.Join("\r\n-",TheList.ToArray());
 
        }
    }
}
