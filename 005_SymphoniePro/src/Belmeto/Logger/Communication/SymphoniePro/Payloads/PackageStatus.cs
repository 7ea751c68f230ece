using Belmeto.SymProCommon;

using System;
using System.Text;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
	/// <summary>
	/// Package status structure
	/// This is polymorphic to support two different packages
	/// </summary>
    [Serializable]
	public class PackageStatus
	{

        #region Properties

        /// <summary>
        /// Revision number, should be 1 or 2
        /// </summary>
        public int RevNum;

        /// <summary>
        /// Package most recently written
        /// </summary>
        public uint MostRecent;

        /// <summary>
        /// Oldest unsent package number
        /// </summary>
        public uint OldestUnsent;

        /// <summary>
        /// Oldest sent package number
        /// </summary>
        public uint OldestSent;

        /// <summary>
        /// Partition size in bytes
        /// </summary>
        public uint PartitionSize;

        /// <summary>
        /// Free bytes
        /// </summary>
        public uint BytesFree;

        /// <summary>
        /// Oldest package number unsent to SD card
        /// </summary>
        public uint SDOldestUnsentPkgNum;

        /// <summary>
        /// Bytes sent to SD card
        /// </summary>
        public uint SDBytesSent;

        /// <summary>
        /// Bytes unsent to SD card
        /// </summary>
        public uint SDBytesUnsent;

        /// <summary>
        /// Oldest package number unsent to RCP
        /// </summary>
        public uint RCPOldestUnsentPkgNum;

        /// <summary>
        /// Bytes sent to RCP
        /// </summary>
        public uint RCPBytesSent;

        /// <summary>
        /// Bytes unsent to RCP
        /// </summary>
        public uint RCPBytesUnsent;

        /// <summary>
        /// Oldest package number unsent to SMTP
        /// </summary>
        public uint SMTPOldestUnsentPkgNum;

        /// <summary>
        /// Bytes sent to SMTP
        /// </summary>
        public uint SMTPBytesSent;

        /// <summary>
        /// Bytes unsent to SMTP
        /// </summary>
        public uint SMTPBytesUnsent;

        /// <summary>
        /// Oldest package number unsent to FTP
        /// </summary>
        public uint FTPOldestUnsentPkgNum;

        /// <summary>
        /// Bytes sent to FTP
        /// </summary>
        public uint FTPBytesSent;

        /// <summary>
        /// Bytes unsent to FTP
        /// </summary>
        public uint FTPBytesUnsent;

        #endregion

        #region Ctor
	    
        /// <summary>
		/// Default constructor.  Public to support serialization
		/// </summary>
		public PackageStatus()
		{
		}

		/// <summary>
		/// Normal constructor.  Creates polymorphic views based upon implied data.
		/// </summary>
		/// <param name="bytes"></param>
		public PackageStatus(byte[] bytes)
		{
			// old version
		    if (bytes.Length == 28)
		    {
				RevNum = 1;
                MostRecent = Conversion.FourByteToUInt(bytes, 0);
                OldestSent = Conversion.FourByteToUInt(bytes, 4);
                // In revision 1 the third word is the oldest package unsent to SMTP, so
                // OldestUnsent itself stays zero in both revisions.
                SMTPOldestUnsentPkgNum = Conversion.FourByteToUInt(bytes, 8);
                PartitionSize = Conversion.FourByteToUInt(bytes, 12);
                // Revision 1 carries only SMTP send counters; the SD, RCP and FTP fields stay
                // zero.
                SMTPBytesSent = Conversion.FourByteToUInt(bytes, 16);
                SMTPBytesUnsent = Conversion.FourByteToUInt(bytes, 20);
                BytesFree = Conversion.FourByteToUInt(bytes, 24);
		    }
            // new version
            else
            {
                RevNum = 2;
                MostRecent = Conversion.FourByteToUInt(bytes, 0);
                OldestSent = Conversion.FourByteToUInt(bytes, 4);
                PartitionSize = Conversion.FourByteToUInt(bytes, 8);
                BytesFree = Conversion.FourByteToUInt(bytes, 12);

                // From offset 16 on, each channel has three words in turn: oldest unsent package,
                // bytes sent, bytes unsent, for SD, RCP, SMTP and FTP.
                SDOldestUnsentPkgNum = Conversion.FourByteToUInt(bytes, 16);
                SDBytesSent = Conversion.FourByteToUInt(bytes, 20);
                SDBytesUnsent = Conversion.FourByteToUInt(bytes, 24);

                RCPOldestUnsentPkgNum = Conversion.FourByteToUInt(bytes, 28);
                RCPBytesSent = Conversion.FourByteToUInt(bytes, 32);
                RCPBytesUnsent = Conversion.FourByteToUInt(bytes, 36);

                SMTPOldestUnsentPkgNum = Conversion.FourByteToUInt(bytes, 40);
                SMTPBytesSent = Conversion.FourByteToUInt(bytes, 44);
                SMTPBytesUnsent = Conversion.FourByteToUInt(bytes, 48);

                FTPOldestUnsentPkgNum = Conversion.FourByteToUInt(bytes, 52);
                FTPBytesSent = Conversion.FourByteToUInt(bytes, 56);
                FTPBytesUnsent = Conversion.FourByteToUInt(bytes, 60);
            }
		}
        #endregion Ctor

        #region Default methods
        /// <summary>
		/// Describe this structure
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
            StringBuilder sb = new StringBuilder();

		    // if old revision
		    if (RevNum == 1)
		    {
				sb.AppendLine("MostRecent:      " + MostRecent);
				sb.AppendLine("OldestUnsent:    " + OldestUnsent);
				sb.AppendLine("OldestSent:      " + OldestSent);
				sb.AppendLine("PartitionSize:   " + PartitionSize);
				sb.AppendLine("SmtpBytesSent:   " + SMTPBytesSent);
				sb.AppendLine("SmtpBytesUnsent: " + SMTPBytesUnsent);
				sb.AppendLine("BytesFree:       " + BytesFree);
		    }
            // New revision
            else
		    {
				sb.AppendLine("MostRecent:      " + MostRecent);
				sb.AppendLine("OldestSent:      " + OldestSent);
				sb.AppendLine("PartitionSize:   " + PartitionSize);
				sb.AppendLine("BytesFree:       " + BytesFree);

				sb.AppendLine("SdOldestUnsent:  " + SDOldestUnsentPkgNum);
				sb.AppendLine("SdBytesSent:     " + SDBytesSent);
				sb.AppendLine("SdBytesUnsent:   " + SDBytesUnsent);

				sb.AppendLine("RcpOldestUnsent: " + RCPOldestUnsentPkgNum);
				sb.AppendLine("RcpBytesSent:    " + RCPBytesSent);
				sb.AppendLine("RcpBytesUnsent:  " + RCPBytesUnsent);

				sb.AppendLine("SmtpOldestUnsent:" + SMTPOldestUnsentPkgNum);
				sb.AppendLine("SmtpBytesSent:   " + SMTPBytesSent);
				sb.AppendLine("SmtpBytesUnsent: " + SMTPBytesUnsent);

				sb.AppendLine("FtpOldestUnsent: " + FTPOldestUnsentPkgNum);
				sb.AppendLine("FtpBytesSent:    " + FTPBytesSent);
				sb.AppendLine("FtpBytesUnsent:  " + FTPBytesUnsent);
            }

			return sb.ToString();
		}

        
		#endregion Default methods
	}
}
