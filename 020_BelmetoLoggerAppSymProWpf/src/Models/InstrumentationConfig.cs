using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// An instrument configuration file (.ini): a header of comments and properties, then one
    /// "[Section]" a part of the configuration (logger site and location, communication schedules,
    /// time service, iPack network and Modbus) and one "[ChannelN]" a channel, each holding
    /// "Name=Value" lines.
    /// </summary>
    public class InstrumentationConfig
    {
        private readonly IniFileSection[] _sections;

        /// <summary>
        /// An empty configuration.
        /// </summary>
        public InstrumentationConfig(bool supportsExtendedAnalog)
        {
            SupportsExtendedAnalog = supportsExtendedAnalog;
            FileHeader = new IniFileSection { Name = IniSectionEnum.FileHeader.Description(), IsHeaderSection = true, Comments = string.Empty };
            LoggerLocation = Section(IniSectionEnum.LoggerLocation);
            LoggerSite = Section(IniSectionEnum.LoggerSite);
            IPackNetwork = Section(IniSectionEnum.IPackNetwork);
            EmailSchedule = Section(IniSectionEnum.EmailSchedule);
            LoggerInitiatedSchedule = Section(IniSectionEnum.LoggerInitiatedSchedule);
            LoggerListeningSchedule = Section(IniSectionEnum.LoggerListeningSchedule);
            TimeService = Section(IniSectionEnum.TimeService);
            IPackModbus = Section(IniSectionEnum.IPackModbus);
            IPackModbusSecurity = Section(IniSectionEnum.IPackModbusSecurity);
            Channels = new List<IniFileSection>();
            _sections = new[] { FileHeader, LoggerLocation, LoggerSite, IPackNetwork, EmailSchedule, LoggerInitiatedSchedule, LoggerListeningSchedule, TimeService, IPackModbus, IPackModbusSecurity };
        }

        /// <summary>
        /// Reads a configuration file written by this program (see Save).
        /// </summary>
        public InstrumentationConfig(string filePath, string softwareVersion) : this(true)
        {
            SoftwareVersion = softwareVersion;
            IniFileSection current = FileHeader;
            foreach (var rawLine in File.ReadAllLines(filePath))
            {
                var line = rawLine.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line.StartsWith(";"))
                {
                    if (current == FileHeader)
                    {
                        FileHeader.Comments += line + "\r\n";
                    }
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = SectionNamed(line.Substring(1, line.Length - 2).Trim());
                    continue;
                }
                var separator = line.IndexOf('=');
                if (separator > 0 && current != null)
                {
                    current.Properties.Add(new IniFileProperty { Name = line.Substring(0, separator).Trim(), Value = line.Substring(separator + 1).Trim() });
                }
            }
        }

        /// <summary>
        /// The version of this file format, written in the header.
        /// </summary>
        public string FormatVersion => "1";

        /// <summary>
        /// The version of the program reading the file.
        /// </summary>
        public string SoftwareVersion { get; }

        public bool SupportsExtendedAnalog { get; set; }

        public IniFileSection FileHeader { get; }

        public IniFileSection LoggerLocation { get; }

        public IniFileSection LoggerSite { get; }

        public IniFileSection IPackNetwork { get; }

        public IniFileSection EmailSchedule { get; }

        public IniFileSection LoggerInitiatedSchedule { get; }

        public IniFileSection LoggerListeningSchedule { get; }

        public IniFileSection TimeService { get; }

        public IniFileSection IPackModbus { get; }

        public IniFileSection IPackModbusSecurity { get; }

        public List<IniFileSection> Channels { get; }

        /// <summary>
        /// Writes the header's comments and properties, then each section that holds properties,
        /// the channels last.
        /// </summary>
        public void Save(string filePath)
        {
            var text = new StringBuilder();
            foreach (var comment in (FileHeader.Comments ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                text.AppendLine(comment);
            }
            foreach (var section in _sections.Concat(Channels))
            {
                if (section.Properties == null || !section.Properties.Any())
                {
                    continue;
                }
                text.AppendLine().AppendLine("[" + section.Name + "]");
                foreach (var property in section.Properties)
                {
                    text.AppendLine(property.Name + "=" + property.Value);
                }
            }
            File.WriteAllText(filePath, text.ToString());
        }

        private static IniFileSection Section(IniSectionEnum section)
        {
            return new IniFileSection { Name = section.Description() };
        }

        /// <summary>
        /// The known section of that name; a "Channel..." name adds a channel; other sections are
        /// not read.
        /// </summary>
        private IniFileSection SectionNamed(string name)
        {
            var known = _sections.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
            if (known != null)
            {
                return known;
            }
            if (name.StartsWith(IniSectionEnum.Channel.Description(), StringComparison.OrdinalIgnoreCase))
            {
                var channel = new IniFileSection { Name = name };
                Channels.Add(channel);
                return channel;
            }
            return null;
        }
    }
}
