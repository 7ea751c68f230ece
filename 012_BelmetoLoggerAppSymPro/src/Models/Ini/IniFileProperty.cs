/*
 * Holds one INI entry as plain data: a name, its value kept as text, a comment, and a Type
 * describing that value, each set and read through simple properties with no checks.
 */
namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    using System;

    public class IniFileProperty
    {
        private string name;
        private string value;
        private System.Type valueType;
        private string comment;

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Nothing here converts Value to this type or checks that they match, so the two can be
        /// set independently of each other.
        /// </summary>
        public System.Type ValueType
        {
            get
            {
                return valueType;
            }
            set
            {
                valueType = value;
            }
        }

        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
            }
        }
    }
}
