/*
 * Reads a firmware file from disk and turns its fixed 32-byte header into a FirmwareFile, then
 * loads the whole file into it. GetFirmwareFileAsync reads the header through GetHeaderBytesAsync
 * and parses the format number, version, hardware target, image length and stored CRC. It throws
 * FormatException when the format number is not 1 or 2, or when the CRC does not match, and in
 * both cases it does so before reading the whole file through GetFirmwareBytesAsync. The three
 * helpers are internal virtual, so a subclass can supply file access without touching the disk.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Belmeto.Logger.Communication;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Models.Logger
{
    public class SymphonieProFirmwareFileFactory
    {

        public async Task<FirmwareFile> GetFirmwareFileAsync(string fullPath)
        {
            var formFile = new FirmwareFile {FullPath = fullPath, Name = GetFileName(fullPath)};
            var headerBytes = await GetHeaderBytesAsync(fullPath);

            // The first header byte selects the layout of the version fields that follow.
            formFile.FileFormatNumber = headerBytes[0];

            if (formFile.FileFormatNumber != 1 && formFile.FileFormatNumber != 2)
            {
                throw new FormatException("Unrecognized Bootfile Format: expected 1 or 2, got " + formFile.FileFormatNumber);
            }

            if (formFile.FileFormatNumber.Equals(1))
            {
                // v1 formatted file
                formFile.VersionName = Conversion.BytesNullToStr(headerBytes, 1 , 15);
                // A format 1 header stores the version as a two-byte number at offset 16.
                formFile.VersionNumber = Conversion.TwoByteToUShort(headerBytes, 16);
            }
            else
            {
                // v2 formatted file
                    formFile.VersionName = Conversion.BytesNullToStr(headerBytes, 1, 13);
                    // A format 2 header stores the version as a four-byte number at offset 14,
                    // with a shorter name field before it.
                    formFile.VersionNumber = Conversion.FourByteToUInt(headerBytes, 14);
            }

            formFile.HardwareTarget = (HardwareTargetT)Conversion.TwoByteToUShort(headerBytes, 19);
            formFile.IsLogger = formFile.HardwareTarget.Equals(HardwareTargetT.NRGHWTARG_SYMPHONIE_PRO);
            formFile.Name.IndexOf("SymPROCX", StringComparison.OrdinalIgnoreCase);

            // Remote installation is allowed only when the file name contains "SymPROCX", in any
            // letter case.
            formFile.CanBeRemotelyInstalled = !formFile.Name.IndexOf("SymPROCX", StringComparison.OrdinalIgnoreCase).Equals(-1);

            formFile.ImageLength = Conversion.FourByteToUInt(headerBytes, 21);
            // The total length adds the 32-byte header to the image, so an image length of 1000
            // gives 1032.
            formFile.Length = formFile.ImageLength + 32;

            formFile.CyclicRedundancyCheck = Conversion.TwoByteToUShort(headerBytes, 30);

            if (CyclicRedundancyChecker.CalculateCrc(headerBytes, 0, 29) != formFile.CyclicRedundancyCheck)
            {
                throw new FormatException("Invalid Image: CRC does not match");
            }

            formFile.AllBytes = await GetFirmwareBytesAsync(fullPath);
            // The delegate reads the file again each time it is called, so it returns what is on
            // disk then. Passing false drops the 32 header bytes.
            formFile.GetFileHeaderBytesFunc = getAll =>
            {
                var firmwareBytes = File.ReadAllBytes(formFile.FullPath).Skip(getAll ? 0 : 32).ToArray();
                return firmwareBytes;
            };

            return formFile;
        }

        internal virtual string GetFileName(string fullPath)
        {
            return Path.GetFileName(fullPath);
        }

        internal virtual async Task<byte[]> GetFirmwareBytesAsync(string fullPath)
        {
            byte[] result;

            using (var stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.Asynchronous))
            {
                // The buffer is sized from the stream length, and the loop keeps reading until
                // ReadAsync returns 0.
                result = new byte[stream.Length];
                int offset = 0, read;
                while ((read = await stream.ReadAsync(result, offset, result.Length - offset)) != 0) offset += read;
            }

            return result;
        }

        internal virtual async Task<byte[]> GetHeaderBytesAsync(string fullPath)
        {
            using (var stream = File.OpenRead(fullPath))
            {
                // If the file is shorter than 32 bytes, the unread tail of this buffer stays zero.
                var headerBytes = new byte[32];
                int offset = 0, read;
                while ((read = await stream.ReadAsync(headerBytes, offset, headerBytes.Length - offset)) != 0) offset += read;

                return headerBytes;
            }
        }
    }
}
