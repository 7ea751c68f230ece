/*
 * Renames a logger .RLD file after the site number and source in its header. The file is parsed
 * through IRawFileReader first, so a read failure or a parse error throws before any file is
 * touched. The new name is built in the input's directory, and the data is copied there before the
 * original is deleted.
 */
using System;
using System.Linq;
using Belmeto.Common.IO;
using Belmeto.Logger.Parser.SymphoniePro;

namespace Belmeto.RldSiteSerialRename
{
    class Renamer
    {
        private readonly IFileProxy _fileProxy;
        private readonly IPathProxy _pathProxy;
        private readonly IRawFileReader _rawFileReader;

        public Renamer() : this(new FileProxy(), new PathProxy(), new RawFileReader())
        {
            
        }

        internal Renamer(IFileProxy fileProxy, IPathProxy pathProxy, IRawFileReader rawFileReader)
        {
            _fileProxy = fileProxy;
            _pathProxy = pathProxy;
            _rawFileReader = rawFileReader;
        }

        public IFileReadResult GetFileReadResult(string filePath)
        {
            IFileReadResult fileReadResult;

            try
            {
                uint[] blocks = null;
                fileReadResult = _rawFileReader.ReadFile(filePath, false, false, blocks);                
            }
            catch (Exception exception)
            {
                throw new InvalidInvocationException(exception.Message, exception);
            }

            // A result that carries any errors is rejected even though the read itself did not
            // throw.
            if (fileReadResult.Errors.Any())
            {
                throw new ParsingException(string.Format("Error parsing: confirm {0} is a valid .RLD file", filePath));
            }

            return fileReadResult;
        }

        public void Rename(string filePath)
        {
            IFileReadResult fileReadResult = GetFileReadResult(filePath);

            var directoryName = GetDirectoryName(filePath);
            var inputFileName = _pathProxy.GetFileNameWithoutExtension(filePath);

            // Zero-padded to six digits, so a site number of 42 gives 000042.
            var siteNumberOutput = fileReadResult.Header.SiteNumber.ToString("000000");
            // In this custom format only the 0 characters are digit placeholders, and 8, 2 and 6
            // are copied literally, so a Source of 123 gives 820600123.
            var sourceOutput = fileReadResult.Header.Source.ToString("820600000");
            var outputFileName = string.Format("belmeto_siteid_{0}_loggerid_{1}_{2}.rld", siteNumberOutput, sourceOutput, inputFileName);

            var fullOutputFileName = _pathProxy.Combine(directoryName, outputFileName);
            // Copy with overwrite replaces any file that already has the output name. The delete
            // runs only after the copy returns, so if the copy fails the original is kept.
            _fileProxy.Copy(filePath, fullOutputFileName, true);
            _fileProxy.Delete(filePath);
        }

        /// <summary>
        /// A bare file name such as data.rld has no directory part, so the output goes to the
        /// application base directory rather than the current directory.
        /// </summary>
        internal string GetDirectoryName(string filePath)
        {
            var directoryName = _pathProxy.GetDirectoryName(filePath);
            if (string.IsNullOrWhiteSpace(directoryName))
            {
                directoryName = AppDomain.CurrentDomain.BaseDirectory;
            }

            return directoryName;
        }
    }
}
