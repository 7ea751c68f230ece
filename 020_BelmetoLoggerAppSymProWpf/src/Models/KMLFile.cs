/*
 * Collects placemarks in memory, renders them as one KML document and writes it to the export
 * folder, then hands the file to the shell's .kml viewer. Placemarks must be added before Open,
 * which reads FileXML at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Belmeto.LoggerApp.SymPro;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Microsoft.Win32;
using System.Diagnostics;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    class KMLFile
    {
        private List<KMLPlaceMark> _PlaceMarks = new List<KMLPlaceMark>();


        public KMLFile(string fileName)
        {
            // The name is trimmed and cleaned by MakeValidFileName before the export folder and
            // the .kml extension are added.
            FileName = UserSettings.ExportFilePath.Value + @"\" + Utilities.MakeValidFileName(fileName.Trim()) + ".kml";
        }
        public string FileName { get; set; }
        public void AddPlaceMark(string name, string description, double lng, double lat, double altitude = 0)
        {
            _PlaceMarks.Add(new KMLPlaceMark(name, description, lng, lat));
        }

        public bool Open()
        {
            object s = Registry.GetValue(@"HKEY_CLASSES_ROOT\.KML", string.Empty, string.Empty);
            // GetValue yields null only when the .KML key is missing, which stops before anything
            // is written; a key without a default value yields string.Empty and passes.
            if (s == null)
            {
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("KMLFileCannotOpenMessage", false));
                return false;
            }
            if (File.Exists(FileName))
                File.Delete(FileName);

            StreamWriter sw = new StreamWriter(FileName);
            sw.Write(this.FileXML);
            sw.Close();

            // Shell execute opens the written file in whatever viewer is associated with .kml (on
            // .NET it must be asked for).
            System.Diagnostics.Process.Start(new ProcessStartInfo(FileName) { UseShellExecute = true });
            return true;
        }
        public string FileXML
        {
            get
            {
                List<string> lst = new List<string>() { "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document>" };
                lst.AddRange(_PlaceMarks.Select(pm => pm.PlaceMarkXML).ToList());
                lst.Add("</Document></kml>");
                // Header, one entry per placemark in the order added, then footer, joined with
                // CRLF; two placemarks give four lines.
                return string.Join("\r\n", lst.ToArray());

            }
        }
    }
}
