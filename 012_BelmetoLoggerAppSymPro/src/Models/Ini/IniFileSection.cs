/*
 * Groups INI entries under one named section, with the section's comments kept as a single string
 * and a flag marking a header section; a new instance starts with an empty, mutable property list
 * and the flag off.
 */
namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    using System.Collections.Generic;

    public class IniFileSection
    {
        /// <summary>
        /// Initializes a new instance of the IniFileSection class.
        /// </summary>
        public IniFileSection()
        {
            IsHeaderSection = false;
            Properties = new List<IniFileProperty>();
        }

        private string name;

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

        private System.Collections.Generic.IList<IniFileProperty> properties;

        public System.Collections.Generic.IList<IniFileProperty> Properties
        {
            get
            {
                return properties;
            }
            // The setter replaces the list outright and stores null as given, after which readers
            // of Properties get null instead of the empty list made by the constructor.
            set
            {
                properties = value;
            }
        }

        private string comments;

        public string Comments
        {
            get
            {
                return comments;
            }
            set
            {
                comments = value;
            }
        }

        private bool isHeaderSection;

        public bool IsHeaderSection
        {
            get
            {
                return isHeaderSection;
            }
            set
            {
                isHeaderSection = value;
            }
        }
    }
}
