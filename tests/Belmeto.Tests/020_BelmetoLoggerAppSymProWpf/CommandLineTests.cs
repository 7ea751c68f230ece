using System.Collections.Generic;
using System.IO;
using Belmeto.Common.IO;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Xunit;
using ExportHeaderType = Belmeto.Logger.Export.SymphoniePro.ExportFormatters.ExportHeaderFormatter.ExportHeaderType;

namespace Belmeto.Tests.MainProgram
{
    /// <summary>
    /// The command-line convert job of 020's start (CommandLine, which ProcessPreGUI calls for
    /// "/cmd convert"): the pieces that touch no WPF type: the file list of /file, the export
    /// configuration of /config and the header setting of /skipheader.
    /// </summary>
    [Collection("020 CommandLine")]
    public class CommandLineTests
    {
        /// <summary>Answers the files it was given for one folder and pattern; records the asks.</summary>
        private sealed class FolderOf : IDirectoryProxy
        {
            private readonly string folder;
            private readonly string pattern;
            private readonly string[] files;
            public readonly List<string> Asked = new List<string>();

            public FolderOf(string folder, string pattern, params string[] files)
            {
                this.folder = folder;
                this.pattern = pattern;
                this.files = files;
            }

            public string[] GetFilePaths(string directoryPath) => GetFilePaths(directoryPath, "*");

            public string[] GetFilePaths(string directoryPath, string searchPattern)
            {
                Asked.Add(directoryPath + "|" + searchPattern);
                return directoryPath == folder && searchPattern == pattern ? files : new string[0];
            }

            public string[] GetFilePaths(string directoryPath, string searchPattern, SearchOption searchOption) => GetFilePaths(directoryPath, searchPattern);

            public string GetCurrentDirectory() => @"D:\current\";

            public DirectoryInfo CreateDirectory(string path) => null;

            public bool Exists(string path) => path == folder;
        }

        [Fact]
        public void A_file_pattern_with_a_folder_lists_the_matching_files_of_that_folder()
        {
            var proxy = new FolderOf(@"C:\data\", "19AA*.rld", @"C:\data\19AA_001.rld", @"C:\data\19AA_002.rld");
            var saved = CommandLine.DirectoryProxy;
            CommandLine.DirectoryProxy = proxy;
            try
            {
                var files = CommandLine.BuildFileList(@"C:\data\19AA*.rld");

                Assert.Equal(new[] { @"C:\data\19AA_001.rld", @"C:\data\19AA_002.rld" }, files);
                Assert.Equal(new[] { @"C:\data\|19AA*.rld" }, proxy.Asked);
            }
            finally
            {
                CommandLine.DirectoryProxy = saved;
            }
        }

        [Fact]
        public void A_config_file_that_is_not_an_export_configuration_gives_an_error_message()
        {
            var path = Path.Combine(Path.GetTempPath(), "belmeto-020-" + Path.GetRandomFileName() + ".nec");
            File.WriteAllText(path, "<NotAnExportConfiguration />");
            try
            {
                var error = string.Empty;

                var configuration = CommandLine.GetExportConfiguration(new Dictionary<string, string> { ["/config"] = path }, ref error);

                Assert.NotEqual(string.Empty, error);
                Assert.NotNull(configuration);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData("", ExportHeaderType.ColumnName)]
        [InlineData("SkipColumnNames", ExportHeaderType.Standard)]
        public void Skipheader_sets_which_header_lines_the_export_writes(string skipHeader, ExportHeaderType expected)
        {
            var switches = new Dictionary<string, string> { ["/cmd"] = "convert", ["/skipheader"] = skipHeader };
            var configuration = new ExportConfiguration();
            configuration.Formatters.ExportHeaderFormatter.ExportHeaderSetting = ExportHeaderType.None;

            CommandLine.SetExportHeaderSetting(switches, ref configuration);

            Assert.Equal(expected, configuration.Formatters.ExportHeaderFormatter.ExportHeaderSetting);
        }
    }
}
