using System;
using System.IO;

namespace Belmeto.LoggerApp.SymPro
{
    /// <summary>
    /// The lookup half of the hidden string table: reads id=text lines from the embedded table
    /// "StringTable.txt" when one is built in; the project ships none, so each id answers as its
    /// own text.
    /// </summary>
    internal static partial class StringTable
    {
        internal static string Get(int id)
        {
            if (cacheSize == 0)
                Load();
            string text;
            return cache.TryGetValue(id, out text) ? text : id.ToString();
        }

        private static void Load()
        {
            cacheSize = -1;
            Stream stream = typeof(StringTable).Assembly.GetManifestResourceStream("StringTable.txt");
            if (stream == null)
                return;
            using (StreamReader text = new StreamReader(stream))
            {
                string line;
                while ((line = text.ReadLine()) != null)
                {
                    int split = line.IndexOf('=');
                    int id;
                    if (split > 0 && int.TryParse(line.Substring(0, split), out id))
                        cache[id] = line.Substring(split + 1);
                }
            }
        }

        [Flags]
        private enum StateFlags
        {
            Initialized = 1
        }
    }
}
