/*
 * Drives the main window. At construction it lists the distinct server types from
 * BlockDefinitions, selects the Symphonie_PRO type and its first block, and applies the App
 * command-line fields and the address saved in the registry. Setting IsEnabled starts the
 * MicroTimer and a background connect, whose outcome arrives in ModbusClientConnectedHandler.
 * While connected, each tick runs DisplayBlockItems: it reads every selected block through
 * MBClient, copies register words into the block items, and, when SaveToFile is on, appends one
 * tab-separated row through WriteRowToDataFile, which may then start windump.exe. Read and connect
 * errors go through DisableModBusClient, which stops polling and shows the message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Windows;

using Microsoft.Win32;

using Belmeto.SymProCommon;

using iPackAccessDemoClient.Models;
using static iPackAccessDemoClient.Models.Enums;

namespace iPackAccessDemoClient
{
    public class DemoViewModel : INotifyPropertyChanged
    {
        private string _IPAddress = string.Empty;
        private bool _Error;
        /// <summary>
        /// Started at most once by StartWinDump, and otherwise left null.
        /// </summary>
        public Process WinDumpProcess;
        private bool _ShowIp;
        /// <summary>
        /// Backing field, read through MBClient, which replaces null with a placeholder client.
        /// </summary>
        private ModbusClient _MBClient;
        private long _PollCount;
        private string _Port;
        private bool _Busy;
        private string _StatusText;
        private RegisterBlock _SelectedRegisterBlock;
        private ObservableCollection<RegisterBlock> _AvailiableBlocks;
        private bool _IsEnabled;
        private bool _SaveToFile;
        /// <summary>
        /// Every data file opened in this session. Entries are only ever added, and SaveToFile
        /// false closes them all.
        /// </summary>
        private List<RegisterBlockDataFile> _DataFiles = new List<RegisterBlockDataFile>();
        private ObservableCollection<ModbusServerType> _ServerTypeList;
        private ModbusServerType _SelectedServer;
        /// <summary>
        /// The file that received the last row. Blanking its FileName makes WriteRowToDataFile
        /// create a fresh file on the next row.
        /// </summary>
        private RegisterBlockDataFile _TargetDataFile;
        /// <summary>
        /// Counts windump start attempts, successful or not. It is never reset, so one attempt is
        /// made per view model.
        /// </summary>
        private int StartWinDumpAttemptCount;
        

        /// <summary>
        /// The order here matters. ServerTypeList must be filled before SelectedServer is set,
        /// because that setter picks the first block for the server. InitializeTimer must run
        /// before IsEnabled is set, because the IsEnabled setter enables _timer.
        /// </summary>
        public DemoViewModel()
        {
            Busy = false;
            ServerTypeList = new ObservableCollection<ModbusServerType>();
            var serverTypes = new List<ModbusServerEnum>();
            // Keeps one ModbusServerType per distinct server type, in the order the blocks first
            // appear in BlockDefinitions.
            foreach (RegisterBlock block in BlockDefinitions.RegisterBlocks)
            {
                if (!serverTypes.Contains(block.ServerType))
                {
                    ServerTypeList.Add(new ModbusServerType(block.ServerType));
                    serverTypes.Add(block.ServerType);
                }
            }

            foreach (ModbusServerType type in ServerTypeList)
            {
                if (type.ServerType == ModbusServerEnum.Symphonie_PRO)
                {
                    SelectedServer = type;
                    break;
                }
            }

            // Replaces the block picked by SelectedServer only when a Symphonie_PRO block's
            // description equals the /blocktype text exactly; otherwise the first block stays
            // selected.
            if (App.BlockType != null)
            {
                foreach (RegisterBlock block in BlockDefinitions.RegisterBlocks)
                {
                    if (block.ServerType == ModbusServerEnum.Symphonie_PRO && block.Description == App.BlockType)
                    {
                        SelectedRegisterBlock = block;
                        break;
                    }
                }
            }

            // An empty or missing /port falls back to the standard Modbus TCP port.
            Port = !string.IsNullOrEmpty(App.Port) ? App.Port : "502";
            StatusText = "Not Connected";

            //HKEY_CURRENT_USER\Software\BELMETO Systems\ModbusDemo
            using (var myregkey = Registry.CurrentUser.CreateSubKey(@"Software\BELMETO Systems\ModbusDemo"))
            {
                // Only a string value is used. A missing value leaves the field empty, so
                // IPAddress reports its built-in default.
                var ip = myregkey.GetValue("IP");
                if (ip is string)
                    IPAddress = ip as string;
            }

            // A /server value takes precedence over the stored address, and the IPAddress setter
            // writes it back to the registry. IsEnabled is still false here, so that setter does
            // not touch the timer yet.
            if (App.Server != null)
                IPAddress = App.Server;
            if ((App.SaveLog != null) && (App.SaveLog.Value))
                SaveToFile = true;
            InitializeTimer();
            // Starting polling from the command line connects at once, using the server and port
            // set above.
            if ((App.StartLogging != null) && (App.StartLogging.Value))
                IsEnabled = true;
        }

        public bool Error
        {
            get { return _Error; }
            set
            {
                _Error = value;
                RaisePropertyChanged("Error");
            }
        }

        public bool ShowIp
        {
            get { return _ShowIp; }
            set
            {
                _ShowIp = value;
                RaisePropertyChanged("ShowIp");
            }
        }

        /// <summary>
        /// The local machine's own address for display; IPAddress, by contrast, is the target
        /// server.
        /// </summary>
        public string IpAddress
        {
            get { return AppCode.MyIPs(); }
        }

        /// <summary>
        /// Target server address. The getter substitutes a fixed default while the field is empty.
        /// The setter ignores an unchanged value, stops any running poll so the next start uses the
        /// new address, and saves the address to the registry.
        /// </summary>
        public string IPAddress
        {
            get
            {
                return !string.IsNullOrEmpty(_IPAddress) ? _IPAddress : "192.168.0.1";
            }
            set
            {
                if (_IPAddress == value) return;
                _IPAddress = value;
                if (IsEnabled)
                    IsEnabled = false;

                using (var myregkey = Registry.CurrentUser.CreateSubKey(@"Software\BELMETO Systems\ModbusDemo"))
                {
                    myregkey.SetValue("IP", _IPAddress);
                }

                RaisePropertyChanged("IPAddress");
            }
        }

        /// <summary>
        /// Never returns null. After DisableModBusClient clears the field, the next read creates a
        /// client with an empty host and port, so CallItems can still call into it.
        /// </summary>
        public ModbusClient MBClient
        {
            get
            {
                if (_MBClient == null)
                {
                    _MBClient = new ModbusClient("", "");
                }
                return _MBClient;
            }
            set
            {
                _MBClient = value;
                RaisePropertyChanged("MBClient");
            }
        }

        public long PollCount
        {
            get { return _PollCount; }
            set
            {
                _PollCount = value;
                RaisePropertyChanged("PollCount");
            }
        }

        public string Port
        {
            get { return _Port; }
            set
            {
                _Port = value;
                RaisePropertyChanged("Port");
            }
        }

        public bool Busy
        {
            get { return _Busy; }
            set
            {
                _Busy = value;
                RaisePropertyChanged("Busy");
            }
        }

        /// <summary>
        /// An empty string is shown as "Not Connected"; null is stored as is.
        /// </summary>
        public string StatusText
        {
            get { return _StatusText; }
            set
            {
                _StatusText = value;
                if (_StatusText == string.Empty) _StatusText = "Not Connected";
                RaisePropertyChanged("StatusText");
            }
        }

        /// <summary>
        /// Changing the block closes all open data files and blanks the current file name, so the
        /// next row starts a new file with headers for the new block. It then restores the save
        /// setting and refreshes the item and call lists. Setting the same block again does
        /// nothing.
        /// </summary>
        public RegisterBlock SelectedRegisterBlock
        {
            get { return _SelectedRegisterBlock; }
            set
            {
                if (_SelectedRegisterBlock != value)
                {
                    //Disable saving (close any existing save buffers) before swapping logging data sources
                    var oldSaveState = SaveToFile;
                    SaveToFile = false;

                    _SelectedRegisterBlock = value;
                    RaisePropertyChanged("SelectedRegisterBlock");
                    if (TargetDataFile != null)
                        TargetDataFile.FileName = string.Empty; //this will trigger a new file to be created with new target

                    //re-enable saving by request (open new save buffers) after swapping logging data sources
                    if (oldSaveState) SaveToFile = true;
                    RaisePropertyChanged("BlockItems");
                    RaisePropertyChanged("CallItems");
                }
            }
        }

        /// <summary>
        /// Built lazily from the blocks whose server type matches SelectedServer. SelectedServer
        /// sets this to null so the next read rebuilds it, and reading it before SelectedServer is
        /// set throws.
        /// </summary>
        public ObservableCollection<RegisterBlock> AvailiableBlocks
        {
            get
            {
                if (_AvailiableBlocks != null)
                    return _AvailiableBlocks;

                _AvailiableBlocks = new ObservableCollection<RegisterBlock>();
                foreach (RegisterBlock block in BlockDefinitions.RegisterBlocks)
                {
                    if (block.ServerType == SelectedServer.ServerType)
                    {
                        _AvailiableBlocks.Add(block);
                    }
                }
                return _AvailiableBlocks;
            }
            set
            {
                _AvailiableBlocks = value;
                RaisePropertyChanged("AvailiableBlocks");
            }
        }

        /// <summary>
        /// There is no equality check: every assignment updates the timer, and assigning true again
        /// starts another connection attempt. Turning polling on also blanks the current file name,
        /// so a running log continues in a new file.
        /// </summary>
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                _IsEnabled = value;
                _timer.Enabled = value;
                RaisePropertyChanged("IsEnabled");
                RaisePropertyChanged("BlockItems");

                if (_IsEnabled)
                {
                    if (TargetDataFile != null)
                        TargetDataFile.FileName = string.Empty; //this will trigger a new file to be created with new target

                    StartModbusClient();
                }
                else
                    StatusText = "Not Connected";
            }
        }

        /// <summary>
        /// Turning saving on only sets the flag; the file is opened when WriteRowToDataFile writes
        /// the next row. Turning it off closes every file in DataFiles.
        /// </summary>
        public bool SaveToFile
        {
            get { return _SaveToFile; }
            set
            {
                _SaveToFile = value;
                if (_SaveToFile == false)
                {
                    //cleanup all file buffers after done to open the files
                    foreach (RegisterBlockDataFile datafile in DataFiles)
                    {
                        datafile.Close();
                    }
                }

                RaisePropertyChanged("SaveToFile");
            }
        }

        public List<RegisterBlockDataFile> DataFiles
        {
            get { return _DataFiles; }
            set
            {
                _DataFiles = value;
                RaisePropertyChanged("_DataFiles");
            }
        }

        /// <summary>
        /// The order matters. IsEnabled false stops the timer and sets "Not Connected", and only
        /// after that does a non-empty message replace the status and set Error. With no message
        /// the status stays "Not Connected" and Error is left as it was.
        /// </summary>
        public void DisableModBusClient(string errorMessage = null)
        {
            IsEnabled = false;
            MBClient = null;
            Busy = false;
            if (!string.IsNullOrEmpty(errorMessage))
            {
                StatusText = errorMessage;
                Error = true;
            }
        }

        /// <summary>
        /// Rebuilt on every read from the definition blocks, never including the "ALL" block
        /// itself. Selecting "ALL" takes every block of the selected server type, and any other
        /// description takes only the matching block. The items are the shared definition objects,
        /// so values written by DisplayBlockItems show through. Requires SelectedRegisterBlock to
        /// be set.
        /// </summary>
        public ObservableCollection<RegisterBlockItem> BlockItems
        {
            get
            {
                var items = new ObservableCollection<RegisterBlockItem>();

                foreach (RegisterBlock block in BlockDefinitions.RegisterBlocks)
                {
                    if (SelectedRegisterBlock.ServerType == block.ServerType && block.Description != "ALL")
                    {
                        if (SelectedRegisterBlock.Description == "ALL" || SelectedRegisterBlock.Description == block.Description)
                        {
                            foreach (RegisterBlockItem item in block.Items)
                            {
                                items.Add(item);
                            }
                        }
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Uses the calls stored on each block by the last poll; a block with none asks
        /// MBClient.GetRegisters for its call list. Returns an empty list while MBClient reports an
        /// error.
        /// </summary>
        public List<ModbusClientCallData> CallItems
        {
            get
            {
                var callItems = new List<ModbusClientCallData>();

                foreach (RegisterBlock block in BlockDefinitions.RegisterBlocks)
                {
                    if (SelectedRegisterBlock.ServerType == block.ServerType && block.Description != "ALL" && !MBClient.Error)
                    {
                        if (SelectedRegisterBlock.Description == block.Description
                            || SelectedRegisterBlock.Description == "ALL"
                           )
                        {
                            var calls = block.Calls;
                            if ((calls == null) || (block.Calls.Count == 0))
                                calls = MBClient.GetRegisters(block, null, null, true).Calls;
                            foreach (ModbusClientCallData call in calls)
                            {
                                callItems.Add(call);
                            }
                        }
                    }
                }
                return callItems;
            }
        }


        public string ApplicationVersionNumber
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public ObservableCollection<ModbusServerType> ServerTypeList
        {
            get { return _ServerTypeList; }
            set 
            { 
                _ServerTypeList = value;
                RaisePropertyChanged("ServerTypeList");
            }
        }

        /// <summary>
        /// The block list is reset only when the server changes, but SelectFirstBlock runs on every
        /// assignment, so reassigning the same server reselects its first block.
        /// </summary>
        public ModbusServerType SelectedServer
        {
            get { return _SelectedServer; }
            set
            {
                if (value != _SelectedServer)
                {
                    _SelectedServer = value;
                    AvailiableBlocks = null;
                    RaisePropertyChanged("ServerType");
                }
                SelectFirstBlock();
            }
        }

        /// <summary>
        /// Picks the first block in BlockDefinitions whose server type matches SelectedServer.
        /// </summary>
        private void SelectFirstBlock()
        {
            foreach (RegisterBlock block in BlockDefinitions.RegisterBlocks)
            {
                if (block.ServerType == SelectedServer.ServerType)
                {
                    SelectedRegisterBlock = block;
                    break;
                }
            }
        }



        public RegisterBlockDataFile TargetDataFile
        {
            get { return _TargetDataFile; }
            set 
            { 
                _TargetDataFile = value;
                RaisePropertyChanged("TargetDataFile");
            }
        }

        /// <summary>
        /// Connects on a background worker so the UI thread is not blocked, and the result arrives
        /// through ModbusClientConnectedHandler. Busy stays true until then.
        /// </summary>
        private void StartModbusClient()
        {
            Busy = true;
            Error = false;
            StatusText = "Connecting";
            PollCount = 0;
            try
            {
                MBClient = new ModbusClient(IPAddress, Port);

                //Wait for the connection to complete
                MBClient.ConnectAttemptCompleted += ModbusClientConnectedHandler;

                // The worker is created once and reused. If an earlier connect is still running,
                // RunWorkerAsync throws InvalidOperationException, and the general catch below
                // disables the client with that message.
                if (connectWorker == null)
                {
                    connectWorker = new BackgroundWorker();
                    connectWorker.DoWork += connectWorker_DoWork;
                }
                connectWorker.RunWorkerAsync();

                return;
            }

            catch (SocketException ex)
            {
                DisableModBusClient("Unable to connect on port " + Port + "\r\n" + "\r\n" + "SocketException:" + "\r\n" + ex.Message);
            }

            catch (Exception ex)
            {
                DisableModBusClient(ex.Message);
            }
        }

        private BackgroundWorker connectWorker;

        /// <summary>
        /// Disabling clears IsEnabled first, so ModbusClientConnectedHandler drops a connect result
        /// that arrives later.
        /// </summary>
        public void CancelConnect()
        {
            DisableModBusClient("User Canceled Connection Attempt");
            Error = true;
        }

        /// <summary>
        /// This handler is fire when the client connection is fully established/
        /// (or fails)
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private void ModbusClientConnectedHandler(object obj, EventArgs e)
        {
            // Ignores the result of a connection that was already cancelled or disabled.
            if (!IsEnabled) return;
            Busy = false;
            if(MBClient != null && MBClient.Connected)
                StatusText = "Connected on port " + Port;
            else
            {
                Error = true;
                // Falls back to a generic message when the client gives no error text.
                if(MBClient == null || string.IsNullOrEmpty(MBClient.ErrorMessage))
                    DisableModBusClient("Connection Failed");
                else
                    DisableModBusClient(MBClient.ErrorMessage );
            }
        }

        /// <summary>
        /// Runs after a row is written, so a data file name exists from which to derive the capture
        /// file name. Example: "log.txt" becomes "log.pcap", which windump.exe, taken from the
        /// assembly's folder, writes on the interface given with /windump.
        /// </summary>
        private void StartWinDump()
        {
            // Makes only one attempt, and only when /windump was given with an interface.
            if ((WinDumpProcess != null) || (StartWinDumpAttemptCount > 0)) return;
            if (App.WinDump == null || (App.WinDump.Value != true)) return;
            foreach (var df in DataFiles)
            {
                if(df.FileName != null)
                {
                    var winDumpFileName = df.FileName.Replace(@".txt", @".pcap");
                    var exeName = AppCode.AssemblyLocation + @"\windump.exe";
                    var exeArgs = @"-i " + App.WinDumpInterface + @" -w """ + winDumpFileName + @"""";
                    try
                    {
                        WinDumpProcess = Process.Start(exeName, exeArgs);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("{0}\r\n{1}\r\n{2}\r\n{3}", "Error starting windump.exe", exeName, exeArgs, ex.Message);
                    }
                    // A failed start still counts, so it is not retried on later rows.
                    StartWinDumpAttemptCount++;
                    return;
                }
            }
        }


        /// <summary>
        /// Fires OnTimer at the polling interval while IsEnabled is true.
        /// </summary>
        MicroTimer _timer;
        private bool performingRead;
        private bool pollTimerIgnored;

        /// <summary>
        /// This function is called every 500 milliseconds (at most).
        /// Reading the register data may take longer than the polling interval,
        /// so we ignore any calls while a read is in progress.
        /// Once the read completes we re-enter the function
        /// if any polling events were ignored
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimer(object sender, EventArgs e)
        {
            // Ignores ticks until polling is enabled and the connection is up.
            if (!IsEnabled) return;
            if ((MBClient == null) || (MBClient.Connected == false)) return;

            if (performingRead)
            {
                pollTimerIgnored = true;
                return;
            }

            performingRead = true;
            DisplayBlockItems();
            PollCount++;
            performingRead = false;
            if (pollTimerIgnored)
            {
                pollTimerIgnored = false;
                // One catch-up read covers any number of skipped ticks: a read that spans three
                // ticks is followed by just one extra read, right away.
                OnTimer(null, null);
            }
        }


        /// <summary>
        /// This initializes the timer to poll with a frequency of once every 500 milliseconds.
        /// </summary>
        private void InitializeTimer()
        {
            _timer = new MicroTimer(500 * 1000); //500 milliseconds
            // The handler stays attached for the view model's lifetime; only IsEnabled turns
            // ticking on and off.
            _timer.MicroTimerElapsed +=new MicroTimer.MicroTimerElapsedEventHandler(OnTimer);
        }

        private void connectWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Reads MBClient when the work starts, on the worker thread.
            MBClient.Connect();
        }

        /// <summary>
        /// This function pulls data from the selected register block.
        /// </summary>
        private void DisplayBlockItems()
        {
            if (SelectedRegisterBlock != null)
            {
                var callItems = new List<ModbusClientCallData>();

                try
                {
                    var myBlocks = new List<RegisterBlock>();
                    // Every block read in this poll shares one timestamp and one stopwatch, so all
                    // blocks in a row carry the same sample time.
                    var sw1 = new MicroStopwatch();
                    sw1.Start();
                    var timestamp = DateTime.Now;
                    foreach (RegisterBlock block in BlockDefinitions.RegisterBlocks)
                    {
                        // Chooses blocks the same way as BlockItems, and skips further blocks once
                        // the client reports an error.
                        if (MBClient != null 
                            && SelectedRegisterBlock.ServerType == block.ServerType 
                            && block.Description != "ALL" 
                            && !MBClient.Error)
                        {
                            if (SelectedRegisterBlock.Description == "ALL" | SelectedRegisterBlock.Description == block.Description)
                            {
                                var registers = MBClient.GetRegisters(block, timestamp, sw1, false);

                                // On an error, the rest of this poll's blocks go unread; the error
                                // is handled after the loop.
                                if (MBClient.Error) break;
                                callItems.AddRange(registers.Calls);
                                // Stored so CallItems can show the calls without reading again.
                                block.Calls = registers.Calls;

                                // Missing data disables polling, and the block is neither copied
                                // nor logged.
                                if (registers.Data == null)
                                {
                                    DisableModBusClient(MBClient.ErrorMessage);
                                    continue;
                                }

                                //copy register values to observable collection
                                foreach (RegisterBlockItem registerItem in block.Items)
                                {
                                    //byte array needed to support fractional values
                                    for (int i = 0; i < registerItem.NumberOfRegisters; i++)
                                    {
                                        // BitConverter uses the machine's byte order, so on
                                        // little-endian hardware register 0x1234 at word i gives
                                        // Data[2i] = 0x34 and Data[2i+1] = 0x12. Offset is the
                                        // item's word position within the block's register data.
                                        byte[] b = BitConverter.GetBytes(registers.Data[registerItem.Offset + i]);
                                        registerItem.Data[i * 2] = b[0];
                                        registerItem.Data[i * 2 + 1] = b[1];
                                    }

                                    //tell register block to update the graph
                                    registerItem.DataUpdated();
                                }

                                //if file is open log the data out to file
                                myBlocks.Add(block);
                            }
                        }
                    }

                    if (MBClient != null)
                    {
                        // Writes a row only when the client reports no error after the loop.
                        if (!MBClient.Error)
                            WriteRowToDataFile(myBlocks);
                        else
                        {
                            DisableModBusClient(MBClient.ErrorMessage);
                        }
                    }
                }

                catch (Modbus.SlaveException ex)
                {
                    DisableModBusClient(ex.Message);                    
                }

                catch (Exception ex)
                {
                    DisableModBusClient(ex.Message);
                }
            }

            // Refreshes the bindings after every poll, even when nothing was read.
            RaisePropertyChanged("BlockItems");
            RaisePropertyChanged("CallItems");
        }


        /// <summary>
        /// Picks the file for this row. Several blocks use the file described "ALL", and a single
        /// block uses the file with its server type and description. Later matches replace earlier
        /// ones, and new files are appended, so the newest file wins. When nothing matches, or the
        /// file is not on disk (for example after its name was blanked), a new file is created and
        /// the header row is written first.
        /// </summary>
        private void WriteRowToDataFile(List<RegisterBlock> blocks)
        {
            if (SaveToFile && blocks != null && blocks.Count > 0)
            {
                TargetDataFile = null;
                foreach (RegisterBlockDataFile datafile in DataFiles)
                {
                    if (blocks.Count > 1)
                    {
                        if (datafile.BlockDescription == "ALL")
                            TargetDataFile = datafile;
                    }
                    else
                    {
                        RegisterBlock block = blocks[0];
                        if (datafile.ServerType == block.ServerType && datafile.BlockDescription == block.Description)
                            TargetDataFile = datafile;
                    }
                }

                var targetFileNotFound = (TargetDataFile == null) || (!File.Exists(TargetDataFile.FileName));
                if (targetFileNotFound)
                {
                    // A new "ALL" file gets the Symphonie_Plus3 type, but files for several blocks
                    // are matched by description alone.
                    if (blocks.Count > 1)
                        TargetDataFile = new RegisterBlockDataFile(ModbusServerEnum.Symphonie_Plus3, "ALL");
                    else
                        TargetDataFile = new RegisterBlockDataFile(blocks[0].ServerType, blocks[0].Description);

                    DataFiles.Add(TargetDataFile);
                }
                List<string> columnHeaders = new List<string>();
                List<string> Items = new List<string>();
                // Gives one tab-separated column per block, using ToHeader for the header and
                // ToString for the values.
                foreach (RegisterBlock item in blocks)
                {
                    if (targetFileNotFound)
                    {
                        columnHeaders.Add(item.ToHeader());
                    }
                    Items.Add(item.ToString());
                }

                if (columnHeaders.Count > 0)
                    TargetDataFile.WriteLine(string.Join("\t", columnHeaders.ToArray()));
                TargetDataFile.WriteLine(string.Join("\t", Items.ToArray()));
                StartWinDump();

            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Property names are passed as strings and must match the bound names to refresh the view.
        /// </summary>
        private void RaisePropertyChanged(string propName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
