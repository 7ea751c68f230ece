/*
 * Wraps a TCP connection to a Modbus server and reads blocks of input registers. Connect starts an
 * asynchronous connect, and its callback creates the Modbus master and raises
 * ConnectAttemptCompleted. GetRegisters uses that master, so call it only after the event has
 * fired. It splits each block into reads of at most 125 registers and gathers the values and
 * per-read timing records into a ModbusClientGetRegisterResult. Read failures are reported through
 * Error and ErrorMessage instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

using Belmeto.SymProCommon;

namespace iPackAccessDemoClient.Models
{
    public class ModbusClient
    {
        /// <summary>
        /// Raised by ConnectCallback on the thread that completes the connect, and by Connect when
        /// starting the connect fails, so handlers may run off the UI thread.
        /// </summary>
        public EventHandler ConnectAttemptCompleted;

        /// <summary>
        /// Null until ConnectCallback has run.
        /// </summary>
        Modbus.Device.ModbusIpMaster Master;
        public TcpClient Client;
        /// <summary>
        /// GetRegisters sets this to null and returns its data in the result object instead.
        /// </summary>
        public ushort[] Registers;

        public bool Connected;
        /// <summary>
        /// Read only in Connect's catch block, to choose which exception to throw.
        /// </summary>
        public bool Canceled;

        private readonly string IPAddress;
        private readonly int PortNumber;

        bool _Error;
        public bool Error { get { return _Error; } set { _Error = value; } }
        string _ErrorMessage = string.Empty;
        public string ErrorMessage { get { return _ErrorMessage; } set { _ErrorMessage = value; } }

        /// <summary>
        /// The Modbus protocol limits a single read-registers request to 125 registers.
        /// </summary>
        public const int MAX_REGISTER_READ_COUNT = 125;

        public ModbusClient(string ipAddress, string port)
        {
            IPAddress = ipAddress;
            // A port string that does not parse leaves PortNumber at 0, because TryParse writes 0
            // on failure.
            int.TryParse(port, out PortNumber);
            Client = new TcpClient();
            Connected = false;
            Canceled = false;
        }

        public void Connect()
        {
            try
            {
                ErrorMessage = string.Empty;

                // Each attempt replaces the TcpClient from the constructor or from an earlier
                // attempt with a new one.
                Client = new TcpClient();

                Client.BeginConnect(IPAddress,
                                    PortNumber,
                                    ConnectCallback,
                                    null);
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                // Subscribers are notified even when the connect fails before it starts, so they
                // can read ErrorMessage.
                if (ConnectAttemptCompleted != null)
                { ConnectAttemptCompleted(this, new EventArgs()); }
                // Rethrows the original exception unless Canceled is set; otherwise it wraps it in
                // a "User Canceled" exception.
                if (!Canceled)
                { throw; }
                throw new Exception("User Canceled", ex);
            }
        }

        private void ConnectCallback(IAsyncResult result)
        {
            // The master is created whether or not the connect succeeded; Connected is set only
            // when the socket reports a connection.
            Master = Modbus.Device.ModbusIpMaster.CreateIp(Client);

            if (Client.Connected)
            { Connected = true; }
            ConnectAttemptCompleted(this, new EventArgs());
        }

        /// <summary>
        /// Example: a block at address 1000 with RegisterCount 300 reads (1000,125), then
        /// (1125,125), then (1250,50). registerCount goes 300, 175, 50 and then -75, which ends the
        /// loop, and Calls ends up with three records. With skipReadRegister set, the call records
        /// are built without any network I/O and Data is empty.
        /// </summary>
        public ModbusClientGetRegisterResult GetRegisters(RegisterBlock blk, DateTime? startTime, MicroStopwatch stopwatch, bool skipReadRegister = false)
        {
            Error = false;
            ErrorMessage = string.Empty;
            Registers = null;
            ModbusClientGetRegisterResult result = new ModbusClientGetRegisterResult();
            try
            {
                int registerCount = blk.RegisterCount;
                var nextStartingAddress = blk.StartingAddress;
                List<ushort> tmpRegisters = new List<ushort>();
                // Because this is a do-while loop, a block with RegisterCount 0 still adds one
                // call record.
                do
                { // Only 125 registers can be read at a time
                    var callData = new ModbusClientCallData()
                    {
                        Description = blk.Description,
                        StartingAddress = nextStartingAddress,
                        NumberOfRegisters = registerCount > MAX_REGISTER_READ_COUNT ? MAX_REGISTER_READ_COUNT : registerCount,
                    };
                    if (!skipReadRegister)
                    {
                        var start = stopwatch.ElapsedMilliseconds;
                        var rtValues = Master.ReadInputRegisters(nextStartingAddress, (ushort)(registerCount > MAX_REGISTER_READ_COUNT ? MAX_REGISTER_READ_COUNT : registerCount));
                        var end = stopwatch.ElapsedMilliseconds;
                        tmpRegisters.AddRange(rtValues);
                        if (startTime.HasValue)
                        {
                            // Timestamps are startTime plus the stopwatch offsets in milliseconds,
                            // so startTime should be the wall-clock time at which the stopwatch
                            // started.
                            callData.StartTimestamp = startTime.Value.AddMilliseconds(start);
                            callData.EndTimestamp = startTime.Value.AddMilliseconds(end);
                        }
                    }
                    nextStartingAddress += MAX_REGISTER_READ_COUNT;
                    registerCount -= MAX_REGISTER_READ_COUNT;
                    result.Calls.Add(callData);
                } while (registerCount > 0);

                // Data is assigned only after every read succeeds; on a failure the partial values
                // are dropped, but Calls keeps the records already added.
                result.Data = tmpRegisters.ToArray();
            }
            catch (Modbus.SlaveException ex)
            {
                // Cuts the message twice, each time up to a line break plus a fixed 17 characters,
                // and takes the text before the next hyphen as the exception code. Codes 1 to 4
                // get standard Modbus wording. If the message does not have this shape, a string
                // call throws and the inner catch reports the raw message.
                try
                {
                    string errorMessage = ex.Message;
                    errorMessage = errorMessage.Remove(0, errorMessage.IndexOf("\r\n") + 17);
                    errorMessage = errorMessage.Remove(0, errorMessage.IndexOf("\r\n") + 17);
                    switch (errorMessage.Remove(errorMessage.IndexOf("-")).Trim())
                    {
                        case "1":
                            ErrorMessage = "Modbus Exception: Illegal function.";
                            break;
                        case "2":
                            ErrorMessage = "Modbus Exception: Illegal data address.";
                            break;
                        case "3":
                            ErrorMessage = "Modbus Exception: Illegal data value.";
                            break;
                        case "4":
                            ErrorMessage = "Modbus Exception: Slave device failure.";
                            break;
                        default:
                            ErrorMessage = errorMessage;
                            break;
                    }
                    Error = true;
                }
                catch
                {
                    Error = true;
                    ErrorMessage = "Modbus Slave Exception " + ex.Message;
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including one with no master created yet, reports the block's
                // size and address along with the exception text.
                Error = true;
                ErrorMessage = "Connected to Modbus Server; Error reading "
                             + blk.RegisterCount + " registers starting at address " + blk.StartingAddress
                             + "\r\n\r\n" + ex.Message;
            }
            return result;
        }
    }
}
