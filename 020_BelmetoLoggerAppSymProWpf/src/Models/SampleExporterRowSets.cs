/*
 * Buffers nullable values keyed by timestamp and channel, splitting them into one row set per
 * calendar day, each stored as a tab-separated text file in a temp folder. Only one day's set is
 * kept loaded for editing; SetCurrentRowSet writes that set back to disk before it loads or
 * creates another day's set. Add and TimestampContainsChannel both switch to the day of their
 * timestamp first. GetFirstSetOfRows and GetNextSetOfRows then read the files back in key order,
 * and Dispose deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
	public class SampleExporterRowSets : IDisposable
	{
		/// <summary>
		/// Maps each day key from CreateKey to its file path; with equal-length digit keys, sorted
		/// order is date order.
		/// </summary>
		private readonly SortedDictionary<string, string> _rowSets;
		public SortedDictionary<DateTime, Dictionary<int, double?>> CurrentLoadedRowSet;

		private string _currentLoadedRowSetKey;

		private string _lastReturnedRowSetKey;

		public int RowCount { get; private set; }

		private readonly string _tmpPath;

		public SampleExporterRowSets()
		{
			_rowSets = new SortedDictionary<string, string>();
			RowCount = 0;

			_tmpPath = Path.Combine(Path.GetTempPath(), "SymPROSampleData");
			// Any files left in the folder from an earlier run are removed here, because the
			// folder path is fixed.
			ClearDirectory();
			_lastReturnedRowSetKey = string.Empty;
			_currentLoadedRowSetKey = string.Empty;

			CurrentLoadedRowSet = null;
		}
		private void ClearDirectory()
		{
			DeleteDirectory(_tmpPath);
			Directory.CreateDirectory(_tmpPath);
		}

		private void DeleteDirectory(string directoryToDelete)
		{
			if (!Directory.Exists(directoryToDelete))
			{
				return;
			}
			var files = Directory.GetFiles(directoryToDelete);
			var dirs = Directory.GetDirectories(directoryToDelete);

			foreach (var file in files)
			{
				// Resets attributes so that read-only files can still be deleted.
				File.SetAttributes(file, FileAttributes.Normal);
				File.Delete(file);
			}

			foreach (var dir in dirs)
			{
				DeleteDirectory(dir);
			}

			Directory.Delete(directoryToDelete, false);
		}

		public void Dispose()
		{
			if (!string.IsNullOrEmpty(_tmpPath))
			{
				DeleteDirectory(_tmpPath);
			}
		}

		public SortedDictionary<DateTime, Dictionary<int, double?>> GetFirstSetOfRows()
		{
			// Flushes the loaded set first, so the file read below includes the latest Add calls.
			SaveCurrentRowSet();

			if (!_rowSets.Any())
			{
				return null;
			}

			_lastReturnedRowSetKey = _rowSets.First().Key;
			return ReadFromBinaryFile(_rowSets.First().Value);
		}

		public SortedDictionary<DateTime, Dictionary<int, double?>> GetNextSetOfRows()
		{
			SortedDictionary<DateTime, Dictionary<int, double?>> nextRowSet = null;

			// Returns null until GetFirstSetOfRows has set the cursor; with keys A and B, First
			// returns A, Next returns B, and a further Next finds no successor and returns null.
			if (!_rowSets.Any() || _lastReturnedRowSetKey == string.Empty)
			{
				return null;
			}

			var foundLast = false;
			foreach (var rowSet in _rowSets)
			{
				if (foundLast)
				{
					nextRowSet = ReadFromBinaryFile(rowSet.Value);
					_lastReturnedRowSetKey = rowSet.Key;
					break;
				}

				// The flag is true only on the iteration right after the cursor key, which is the
				// next set in sorted order.
				foundLast = rowSet.Key == _lastReturnedRowSetKey;
			}

			return nextRowSet;
		}

		public bool TimestampContainsChannel(DateTime dateTime, int channel)
		{
			SetCurrentRowSet(dateTime);
			CurrentLoadedRowSet.TryGetValue(dateTime, out var channelTransferFunctions);
			return channelTransferFunctions != null && channelTransferFunctions.ContainsKey(channel);
		}

		public void Add(DateTime dateTime, int channel, double? transferFunction)
		{
			SetCurrentRowSet(dateTime);
			CurrentLoadedRowSet.TryGetValue(dateTime, out var channelTransferFunctions);
			if (channelTransferFunctions == null)
			{
				// RowCount counts distinct timestamps; a second channel for the same timestamp
				// reuses the existing dictionary.
				RowCount++;
				channelTransferFunctions = new Dictionary<int, double?>();
				CurrentLoadedRowSet.Add(dateTime, channelTransferFunctions);
			}
			// Dictionary.Add throws if the same channel is added twice for one timestamp.
			channelTransferFunctions.Add(channel, transferFunction);
		}

		internal void SetCurrentRowSet(DateTime dateTime)
		{
			var key = CreateKey(dateTime);

			if (_currentLoadedRowSetKey == key)
			{
				return;
			}

			SaveCurrentRowSet();

			// The key is recorded before the lookup, so SaveCurrentRowSet later finds the matching
			// path.
			_currentLoadedRowSetKey = key;
			if (_rowSets.ContainsKey(key))
			{
				CurrentLoadedRowSet = ReadFromBinaryFile(_rowSets[key]);
				return;
			}

			var us = Path.Combine(_tmpPath, key);
			_rowSets.Add(key, us);
			CurrentLoadedRowSet?.Clear();
			CurrentLoadedRowSet = new SortedDictionary<DateTime, Dictionary<int, double?>>();
			// Writes an empty file for the new day, so that reading it before any save still
			// succeeds.
			WriteToBinaryFile(us, CurrentLoadedRowSet);
		}

		private void SaveCurrentRowSet()
		{
			if (CurrentLoadedRowSet == null)
			{
				return;
			}

			// The loaded key is always registered in _rowSets, because SetCurrentRowSet adds it
			// before any data is loaded.
			var us = _rowSets.FirstOrDefault(f => f.Key == _currentLoadedRowSetKey);
			WriteToBinaryFile(us.Value, CurrentLoadedRowSet);
		}

		internal string CreateKey(DateTime dateTime)
		{
			return dateTime.ToString("yyyyMMdd");
		}

		private void WriteToBinaryFile(string filePath, SortedDictionary<DateTime, Dictionary<int, double?>> objectToWrite)
		{
			using (var writer = new StreamWriter(filePath))
			{
				foreach (var key in objectToWrite.Keys)
				{
					objectToWrite.TryGetValue(key, out var channels);
					// Each line holds the timestamp in round-trip "o" form, followed by
					// tab-separated "channel, value" pairs, e.g. "…\t3, 1.5\t4, " where channel 4
					// has a null value.
					var lineItems = new List<string>() { key.ToString("o", CultureInfo.InvariantCulture) };
					if (channels != null)
					{
						lineItems.AddRange(channels.Select(channel => $"{channel.Key}, {channel.Value?.ToString(CultureInfo.InvariantCulture)}"));
					}
					writer.WriteLine(string.Join("\t", lineItems.ToArray()));
				}
				writer.Close();
			}
		}

		private SortedDictionary<DateTime, Dictionary<int, double?>> ReadFromBinaryFile(string filePath)
		{
			var myRowSet = new SortedDictionary<DateTime, Dictionary<int, double?>>();
			string text;
			var file = new StreamReader(filePath);
			while ((text = file.ReadLine()) != null)
			{
				var lineItems = text.Split(Convert.ToChar("\t"));
				// RoundtripKind restores the DateTimeKind that the "o" format wrote.
				var key = DateTime.Parse(lineItems[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				var channels = new Dictionary<int, double?>();
				for (var i = 1; i < lineItems.Length; i++)
				{
					var channelAndTransferFunction = lineItems[i].Split(Convert.ToChar(","));
					var channel = int.Parse(channelAndTransferFunction[0]);
					double? transferFunction = null;
					// An empty value text fails to parse and becomes null again; the leading space
					// left by ", " is accepted by NumberStyles.Float.
					if (double.TryParse(channelAndTransferFunction[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var temp))
					{
						transferFunction = temp;
					}
					channels.Add(channel, transferFunction);
				}
				myRowSet.Add(key, channels);
			}

			file.Close();
			return myRowSet;
		}
	}
}
