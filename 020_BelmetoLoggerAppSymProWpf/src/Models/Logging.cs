/*
 * Lets the user save the in-memory communication log as a gzip-compressed file chosen in a save
 * dialog.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using log4net.Layout;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public static class Logging
    {
        public static void SaveGZCommLog()
        {
            // The suggested file name carries the current local time down to the second, so
            // repeated saves default to different names.
            var saveFileDiag = new System.Windows.Forms.SaveFileDialog
            {
                InitialDirectory = UserSettings.LogFilePath.Value,
                DefaultExt = Resources.LogExtension,
                FileName = $"SymPRO_Desktop_CommHist_{DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss")}",
                Filter =
                    $"{App.GetUIString("LogFiles", false)}|{Resources.LogSearch}",
                Title = App.GetUIString("SaveLog", false)
            };

            // Cancelling the dialog, or ending up with an empty file name, writes nothing.
            if (saveFileDiag.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                return;

            if (string.IsNullOrEmpty(saveFileDiag.FileName))
                return;

            var fileStream = new FileStream(saveFileDiag.FileName, FileMode.Create, FileAccess.Write);
            var zipStream = new GZipStream(fileStream, CompressionMode.Compress);
            var sb = new StringBuilder();
            sb.Append(new CommLogLayout().Header);

            // The file content is the CommLogLayout header followed by the accumulated App.SbLog
            // text, encoded as UTF-8.
            byte[] buffer = Encoding.UTF8.GetBytes(sb?.ToString() + App.SbLog);
            zipStream.Write(buffer, 0, buffer.Length);
            // Closing the gzip stream flushes the compressed data and also closes the underlying
            // file stream.
            zipStream.Close();
        }
    }
}
