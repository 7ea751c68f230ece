using System.Collections.Generic;
using System.IO;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    /// <summary>
    /// Hidden string lookup of this assembly (property names in change notifications): reads id=text
    /// lines from the embedded table "PropertyNames.txt" when one is built in; the project ships
    /// none, so each id answers as its own text.
    /// </summary>
    internal static class PropertyNames
    {
        private static readonly Dictionary<int, string> Table = Load();

        internal static string Get(int id)
        {
            string text;
            return Table.TryGetValue(id, out text) ? text : id.ToString();
        }

        private static Dictionary<int, string> Load()
        {
            var table = new Dictionary<int, string>();
            var stream = typeof(PropertyNames).Assembly.GetManifestResourceStream("PropertyNames.txt");
            if (stream == null)
                return table;

            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int split = line.IndexOf('=');
                    int id;
                    if (split > 0 && int.TryParse(line.Substring(0, split), out id))
                        table[id] = line.Substring(split + 1);
                }
            }
            return table;
        }
    }
}
