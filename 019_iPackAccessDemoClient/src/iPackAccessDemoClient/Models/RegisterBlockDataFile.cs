/*
 * Appends text lines to a per-block log file in a "Data" folder next to the application. A new
 * timestamped file name is made on the first write after construction or Close, or when the
 * current file no longer exists. FileName raises PropertyChanged so views can show it. No handle
 * is held between writes, because each line goes through File.AppendAllText.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace iPackAccessDemoClient.Models
{
    public class RegisterBlockDataFile: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            { PropertyChanged(this, new PropertyChangedEventArgs(propName)); }
        }

        public RegisterBlockDataFile(Enums.ModbusServerEnum serverType, string blockDescription)
        {
            ServerType = serverType;
            BlockDescription = blockDescription;
            FileName = string.Empty;
            IsOpen = false;
        }

        string _FileName;
        public string FileName 
        {
            get { return _FileName; }
            set { _FileName = value; RaisePropertyChanged("FileName"); } 
        }

        public string BlockDescription { get; private set; }
        public Enums.ModbusServerEnum ServerType { get; private set; }
        public bool IsOpen { get; private set; }

        public void WriteLine(string line)
        {
            try
            {
                if (!IsOpen || !File.Exists(FileName))
                {
                    char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
                    // Invalid file name characters are stripped from the whole name, including the
                    // block description, before the folder path is added.
                    FileName = "Modbus Test Data " + BlockDescription + " " + DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss") + ".txt";
                    foreach (char c in invalidFileNameChars)
                    {
                        FileName = FileName.Replace(c.ToString(), "");
                    }
                    if (!Directory.Exists(Path.Combine(AppCode.AssemblyLocation,"Data")))
                    { Directory.CreateDirectory(Path.Combine(AppCode.AssemblyLocation, "Data")); }
                    FileName = Path.Combine(Path.Combine(AppCode.AssemblyLocation, "Data"), FileName);
                    IsOpen = true;
                }
                File.AppendAllText(FileName, line + Environment.NewLine);
            }
            catch (Exception ex)
            {
                // The bound file name shows the error text. With that text in FileName,
                // File.Exists fails on the next write, which then picks a new name.
                FileName = ex.Message;
                throw;
            }
        }

        public void Close()
        {
            if (IsOpen)
            {
                // Only clears the flag, since no stream is held open; the next WriteLine starts a
                // new file.
                IsOpen = false;
            }
        }
    }
}
