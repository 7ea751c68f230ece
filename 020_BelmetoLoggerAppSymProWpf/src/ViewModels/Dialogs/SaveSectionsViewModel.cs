using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    /// <summary>
    /// Asks which sections of an instrument configuration are written to a file: the logger's
    /// site and location, each channel, the communication schedules and the iPack's network and
    /// Modbus settings. The writer finds each section by its name.
    /// </summary>
    public class SaveSectionsViewModel : BaseViewModel
    {
        private RelayCommand _saveCommand;
        private RelayCommand _cancelCommand;

        public SaveSectionsViewModel(ISymPROSite site, bool showIPack, bool supportsModbusRtu, bool supportsCalculatedChannels)
        {
            SymPROSite = site;
            Title = App.GetUIString("SaveInstrumentConfigFile");

            Sections = new ObservableCollection<SectionViewModel>
            {
                Section("Logger", "Site", "Location"),
                ChannelsSection(supportsModbusRtu, supportsCalculatedChannels),
                Section("CommunicationSettings", "EmailSchedule", "LoggerInitiatedSchedule", "LoggerListeningSchedule", "TimeService")
            };
            var iPack = Section("IPack", "Network", "Modbus", "ModbusSecurity");
            // Without iPack data the iPack section can be neither chosen nor written.
            iPack.IsChecked = showIPack;
            iPack.IsEnabled = showIPack;
            Sections.Add(iPack);
        }

        public ISymPROSite SymPROSite { get; }

        public string Title { get; }

        /// <summary>
        /// The top sections, each with its sub-sections (the dialog shows them as a tree).
        /// </summary>
        public ObservableCollection<SectionViewModel> Sections { get; }

        /// <summary>
        /// Every section and sub-section, top sections first within each group.
        /// </summary>
        public IEnumerable<SectionViewModel> SelectedSections => Sections.SelectMany(s => new[] { s }.Concat(s.SubSections));

        /// <summary>
        /// True when the user chose to save.
        /// </summary>
        public bool ContinueSaving { get; private set; }

        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new RelayCommand(() =>
        {
            ContinueSaving = true;
            SymProAppContext.Instance.CloseModalDialog();
        }));

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new RelayCommand(() =>
        {
            ContinueSaving = false;
            SymProAppContext.Instance.CloseModalDialog();
        }));

        private static SectionViewModel Section(string key, params string[] subKeys)
        {
            var section = new SectionViewModel(null) { Name = App.GetUIString(key) };
            foreach (var subKey in subKeys)
            {
                section.SubSections.Add(new SectionViewModel(section) { Name = App.GetUIString(subKey) });
            }
            return section;
        }

        /// <summary>
        /// A sub-section for each channel the logger has: 1 to 26, the serial channels 27 to 51
        /// when the firmware reads Modbus RTU sensors, the calculated channels 100 to 109 when it
        /// calculates channels.
        /// </summary>
        private static SectionViewModel ChannelsSection(bool supportsModbusRtu, bool supportsCalculatedChannels)
        {
            var channels = Enumerable.Range(1, 26);
            if (supportsModbusRtu)
            {
                channels = channels.Concat(Enumerable.Range(27, 25));
            }
            if (supportsCalculatedChannels)
            {
                channels = channels.Concat(Enumerable.Range(100, 10));
            }
            var section = new SectionViewModel(null) { Name = App.GetUIString("Channels") };
            foreach (var channel in channels)
            {
                section.SubSections.Add(new SectionViewModel(section) { Name = string.Format(App.GetUIString("Channel") + " {0}", channel) });
            }
            return section;
        }
    }
}
