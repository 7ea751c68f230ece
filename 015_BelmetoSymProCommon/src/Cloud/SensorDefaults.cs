/*
 * A sensor definition extended with a string-to-string map of default settings, which stays null
 * until assigned.
 */
using System.Collections.Generic;
using Belmeto.SymProCommon;

namespace Belmeto.SymProCommon.Cloud
{
    public class SensorDefaults : SensorDefinition
    {
        Dictionary<string, string> defaults;
        public Dictionary<string, string> Defaults
        {
            get { return this.defaults; }
            set { this.defaults = value; }
        }
    }
}
