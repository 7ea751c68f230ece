using System;
using System.IO;
using System.Linq;
using System.Threading;
using Belmeto.Stubs.LoggerStandIn;
using Belmeto.SymProCommon;
using iPackAccessDemoClient;
using iPackAccessDemoClient.Models;
using Xunit;
using static iPackAccessDemoClient.Models.Enums;

namespace Belmeto.Tests.ModbusDemoClient
{
    /// <summary>
    /// The Modbus demo client's own logic (019) against the logger stand-in's Modbus listener on a
    /// free 127.0.0.1 port, connected as DemoViewModel connects it: a ModbusClient with the typed
    /// address and port, Connect, then the ConnectAttemptCompleted event.
    /// </summary>
    public sealed class ModbusClientTests : IDisposable
    {
        private readonly ModbusListener _listener = new ModbusListener(new LoggerDevice(new LoggerState()));
        private readonly ModbusClient _client;

        public ModbusClientTests()
        {
            _listener.Start(0);
            _client = new ModbusClient("127.0.0.1", _listener.Port.ToString());
            var attempted = new ManualResetEventSlim();
            _client.ConnectAttemptCompleted += (s, e) => attempted.Set();
            _client.Connect();
            Assert.True(attempted.Wait(5000));
            Assert.True(_client.Connected);
        }

        public void Dispose()
        {
            _client.Client.Close();
            _listener.Stop();
        }

        private static RegisterBlock ProBlock(string description)
        {
            return BlockDefinitions.RegisterBlocks.Single(b => b.ServerType == ModbusServerEnum.Symphonie_PRO && b.Description == description);
        }

        private static MicroStopwatch Started()
        {
            var stopwatch = new MicroStopwatch();
            stopwatch.Start();
            return stopwatch;
        }

        [Fact]
        public void Poll_reads_a_block_of_more_than_125_registers_in_timed_chunks()
        {
            var block = ProBlock("Channels");
            var startTime = DateTime.Now;
            var result = _client.GetRegisters(block, startTime, Started());

            Assert.False(_client.Error, _client.ErrorMessage);
            Assert.Equal(new[] { (21, 125), (146, 83) }, result.Calls.Select(c => ((int)c.StartingAddress, c.NumberOfRegisters)));
            Assert.Equal(_listener.InputRegisters().Skip(21).Take(208), result.Data);
            Assert.All(result.Calls, c => Assert.True(c.StartTimestamp >= startTime && c.EndTimestamp >= c.StartTimestamp && c.Duration != ""));
        }

        [Fact]
        public void A_read_outside_the_listeners_registers_ends_in_the_slave_exception_path()
        {
            var block = new RegisterBlock(ModbusServerEnum.Other, 1000, "Outside");
            block.AddItem(0, ItemDataType.UnsignedInteger16Bit, "Register");
            var result = _client.GetRegisters(block, DateTime.Now, Started());

            Assert.True(_client.Error);
            Assert.Equal("Modbus Exception: Illegal data address.", _client.ErrorMessage);
            Assert.Null(result.Data);
            Assert.Empty(result.Calls);
        }

        [Fact]
        public void Log_file_of_a_block_is_made_under_Data_and_holds_the_rows_written()
        {
            // A row as WriteRowToDataFile builds it from a poll: the block's calls, then its items.
            var block = ProBlock("Date");
            block.Calls = _client.GetRegisters(block, DateTime.Now, Started()).Calls;
            var row = block.ToString();
            var file = new RegisterBlockDataFile(block.ServerType, block.Description);
            file.WriteLine(row);
            file.WriteLine(row);
            try
            {
                Assert.Equal(Path.Combine(AppCode.AssemblyLocation, "Data"), Path.GetDirectoryName(file.FileName));
                Assert.StartsWith("Modbus Test Data Date ", Path.GetFileName(file.FileName));
                Assert.Equal(new[] { row, row }, File.ReadAllLines(file.FileName));
                // Timestamp, start address, count and duration of the one call, then one value an item.
                var cells = row.Split('\t');
                Assert.Equal(4 + block.Items.Count, cells.Length);
                Assert.Equal(new[] { "15", "6" }, cells.Skip(1).Take(2));
            }
            finally
            {
                File.Delete(file.FileName);
            }
        }
    }
}
