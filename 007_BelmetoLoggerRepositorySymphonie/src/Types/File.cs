/*
 * Holds the bookkeeping record for one imported data file: identity, owning package, name, status,
 * import time, optional size, data time span, and a datapoint count for each of 26 channels. It is
 * a plain property bag with no logic. Nothing here keeps PackageID and Package consistent or
 * checks the counts and dates, so any such rule falls to the code that fills it.
 */
using System;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    public class File
    {
        #region "Vars"
        /// <summary>
        /// Record identifier; reads as 0 until set.
        /// </summary>
        private int _FileID;
        /// <summary>
        /// Package and PackageID are stored separately, and assigning one does not update the
        /// other, so both must be set to keep them in step.
        /// </summary>
        private Package _Package;
        private int _PackageID;
        private string _FileName;
        /// <summary>
        /// Status is a raw byte with no enum here, so any value from 0 to 255 is accepted without
        /// checks.
        /// </summary>
        private byte _Status;
        /// <summary>
        /// ImportDate is non-nullable and reads as DateTime.MinValue when never set. FirstDatapoint
        /// and LastDatapoint can instead be null.
        /// </summary>
        private DateTime _ImportDate;
        /// <summary>
        /// Nullable, so an unknown size stays distinct from a size of 0.
        /// </summary>
        private int? _FileSize;
        /// <summary>
        /// The first and last datapoint times are optional and independent; nothing here checks
        /// that the first is not after the last.
        /// </summary>
        private DateTime? _FirstDatapoint;
        private DateTime? _LastDatapoint;
        /// <summary>
        /// One short counter per channel, 1 to 26, each limited to -32768 through 32767. The
        /// channels are separate fields, not an array, so code that picks a channel by number must
        /// map it to the matching property itself.
        /// </summary>
        private short _DatapointCountCh1;
        private short _DatapointCountCh2;
        private short _DatapointCountCh3;
        private short _DatapointCountCh4;
        private short _DatapointCountCh5;
        private short _DatapointCountCh6;
        private short _DatapointCountCh7;
        private short _DatapointCountCh8;
        private short _DatapointCountCh9;
        private short _DatapointCountCh10;
        private short _DatapointCountCh11;
        private short _DatapointCountCh12;
        private short _DatapointCountCh13;
        private short _DatapointCountCh14;
        private short _DatapointCountCh15;
        private short _DatapointCountCh16;
        private short _DatapointCountCh17;
        private short _DatapointCountCh18;
        private short _DatapointCountCh19;
        private short _DatapointCountCh20;
        private short _DatapointCountCh21;
        private short _DatapointCountCh22;
        private short _DatapointCountCh23;
        private short _DatapointCountCh24;
        private short _DatapointCountCh25;
        private short _DatapointCountCh26;
        #endregion
        #region "Member methods"

        /// <summary>
        /// Leaves every field at its default: 0, null, or DateTime.MinValue for ImportDate.
        /// </summary>
        public File()
        {

        }

        public int FileID
        {
            get { return _FileID; }
            set { _FileID = value; }
        }

        public Package Package
        {
            get { return _Package; }
            set { _Package = value; }
        }

        public int PackageID
        {
            get { return _PackageID; }
            set { _PackageID = value; }
        }

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        public byte Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public DateTime ImportDate
        {
            get { return _ImportDate; }
            set { _ImportDate = value; }
        }

        public int? FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }

        public DateTime? FirstDatapoint
        {
            get { return _FirstDatapoint; }
            set { _FirstDatapoint = value; }
        }

        public DateTime? LastDatapoint
        {
            get { return _LastDatapoint; }
            set { _LastDatapoint = value; }
        }

        /// <summary>
        /// Count for channel 1; channels 2 through 26 follow with the same shape.
        /// </summary>
        public short DatapointCountCh1
        {
            get { return _DatapointCountCh1; }
            set { _DatapointCountCh1 = value; }
        }

        public short DatapointCountCh2
        {
            get { return _DatapointCountCh2; }
            set { _DatapointCountCh2 = value; }
        }

        public short DatapointCountCh3
        {
            get { return _DatapointCountCh3; }
            set { _DatapointCountCh3 = value; }
        }

        public short DatapointCountCh4
        {
            get { return _DatapointCountCh4; }
            set { _DatapointCountCh4 = value; }
        }

        public short DatapointCountCh5
        {
            get { return _DatapointCountCh5; }
            set { _DatapointCountCh5 = value; }
        }

        public short DatapointCountCh6
        {
            get { return _DatapointCountCh6; }
            set { _DatapointCountCh6 = value; }
        }

        public short DatapointCountCh7
        {
            get { return _DatapointCountCh7; }
            set { _DatapointCountCh7 = value; }
        }

        public short DatapointCountCh8
        {
            get { return _DatapointCountCh8; }
            set { _DatapointCountCh8 = value; }
        }

        public short DatapointCountCh9
        {
            get { return _DatapointCountCh9; }
            set { _DatapointCountCh9 = value; }
        }

        public short DatapointCountCh10
        {
            get { return _DatapointCountCh10; }
            set { _DatapointCountCh10 = value; }
        }

        public short DatapointCountCh11
        {
            get { return _DatapointCountCh11; }
            set { _DatapointCountCh11 = value; }
        }

        public short DatapointCountCh12
        {
            get { return _DatapointCountCh12; }
            set { _DatapointCountCh12 = value; }
        }

        public short DatapointCountCh13
        {
            get { return _DatapointCountCh13; }
            set { _DatapointCountCh13 = value; }
        }

        public short DatapointCountCh14
        {
            get { return _DatapointCountCh14; }
            set { _DatapointCountCh14 = value; }
        }

        public short DatapointCountCh15
        {
            get { return _DatapointCountCh15; }
            set { _DatapointCountCh15 = value; }
        }

        public short DatapointCountCh16
        {
            get { return _DatapointCountCh16; }
            set { _DatapointCountCh16 = value; }
        }

        public short DatapointCountCh17
        {
            get { return _DatapointCountCh17; }
            set { _DatapointCountCh17 = value; }
        }

        public short DatapointCountCh18
        {
            get { return _DatapointCountCh18; }
            set { _DatapointCountCh18 = value; }
        }

        public short DatapointCountCh19
        {
            get { return _DatapointCountCh19; }
            set { _DatapointCountCh19 = value; }
        }

        public short DatapointCountCh20
        {
            get { return _DatapointCountCh20; }
            set { _DatapointCountCh20 = value; }
        }

        public short DatapointCountCh21
        {
            get { return _DatapointCountCh21; }
            set { _DatapointCountCh21 = value; }
        }

        public short DatapointCountCh22
        {
            get { return _DatapointCountCh22; }
            set { _DatapointCountCh22 = value; }
        }

        public short DatapointCountCh23
        {
            get { return _DatapointCountCh23; }
            set { _DatapointCountCh23 = value; }
        }

        public short DatapointCountCh24
        {
            get { return _DatapointCountCh24; }
            set { _DatapointCountCh24 = value; }
        }

        public short DatapointCountCh25
        {
            get { return _DatapointCountCh25; }
            set { _DatapointCountCh25 = value; }
        }

        /// <summary>
        /// Channel 26 is the highest; there is no field beyond it.
        /// </summary>
        public short DatapointCountCh26
        {
            get { return _DatapointCountCh26; }
            set { _DatapointCountCh26 = value; }
        }
        #endregion

    }
}
