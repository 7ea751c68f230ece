/*
 * Parses a string into a value of an enum type, ignoring case. Any parse failure is replaced by an
 * exception whose message lists every valid member name.
 */
using System;
using System.Linq;

namespace Belmeto.SymProCommon.Cloud
{
    public static class Enums
    {
        public static T ParseEnum<T>(string value)
        {
            try
            {
                return (T)Enum.Parse(typeof(T), value, ignoreCase: true);
            }
            catch (Exception)
            {
                throw new Exception("Value '" + value + "' could not be parsed as a valid enum of type " + typeof(T).Name + ". Valid values are: " + String.Join(",", Enum.GetNames(typeof(T)).ToArray()) + ".");
            }
        }
    }
}
