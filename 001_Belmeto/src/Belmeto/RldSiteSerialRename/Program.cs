/*
 * Command-line entry point that treats all arguments as one input path and hands it to Renamer to
 * rename. Any exception is caught and its message is reported, either in a log file beside the
 * input or on the console.
 */
using System;
using Belmeto.Common.IO;

namespace Belmeto.RldSiteSerialRename
{
    class Program
    {
        /// <summary>
        /// Static so that the static Main and LogError can share it; Main always sets it to a new
        /// FileProxy, so a proxy passed to a constructor is replaced when Main runs.
        /// </summary>
        private static IFileProxy _fileProxy;

        public Program() : this(new FileProxy())
        {
            
        }

        internal Program(IFileProxy fileProxy)
        {
            _fileProxy = fileProxy;
        }

        static internal void Main(string[] args)
        {
            _fileProxy = new FileProxy();

            var inputFileName = string.Empty;
            try
            {
                // Arguments are joined with single spaces, so an unquoted path with spaces still
                // arrives whole: args "C:\My" and "data.rld" give "C:\My data.rld".
                inputFileName = string.Join(" ", args);
                var renamer = new Renamer();
                renamer.Rename(inputFileName);
            }
            catch (InvalidInvocationException exception)
            {
                LogError(inputFileName, exception.Message);
            }
            catch (Exception exception)
            {
                LogError(inputFileName, exception.Message);
            }
        }

        private static void LogError(string fileName, string message)
        {
            var logFileName = string.Empty;

            // The log goes beside the input only when the input exists; for example, data.rld
            // gives data.rld._rename.log. Otherwise, or if writing the log fails, the message is
            // printed instead.
            if (_fileProxy.Exists(fileName))
            {
                logFileName = string.Format("{0}._rename.log", fileName);

                try
                {
                    _fileProxy.WriteAllText(logFileName, message);
                }
                catch (Exception exception)
                {
                    Console.WriteLine(message);
                    Console.WriteLine(exception.Message);
                }  
            }
            else
            {
                Console.WriteLine(message);
            }            
        }
    }
}
