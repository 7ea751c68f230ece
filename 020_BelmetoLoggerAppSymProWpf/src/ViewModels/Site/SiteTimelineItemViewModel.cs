using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models.Timeline;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    using Package = Belmeto.LoggerApp.SymPro.Models.Timeline.Package;

    /// <summary>
    /// One row of a site's timeline: the packages (the overview row), the sensor histories (of
    /// all channels or of one channel), the events or the notes of the site, each placed between
    /// the row's dates. The site database keeps UTC; the elements are copies in the site's time
    /// (timezone hours later), which the editors of notes and sensor histories expect.
    /// </summary>
    public class SiteTimelineItemViewModel : BaseViewModel
    {
        private readonly byte _channel;
        private readonly ItemTypeEnum _itemType;
        private readonly ViewDateTypeEnum _viewDateType;
        private readonly double _timezone;
        private bool _isExpanded;

        public SiteTimelineItemViewModel(SiteTimelineViewModel timeLineViewModel, byte channel, ItemTypeEnum itemType, ViewDateTypeEnum viewDateType,
            bool defaultExpanded, bool showTitle, double timezone)
        {
            TimeLineViewModel = timeLineViewModel;
            _channel = channel;
            _itemType = itemType;
            _viewDateType = viewDateType;
            _timezone = timezone;
            _isExpanded = defaultExpanded;
            ShowTitle = showTitle;
            Title = itemType == ItemTypeEnum.Channel ? App.GetUIString("Channel") + " " + channel : App.GetUIString(itemType.ToString());
            SetDates();
            ElementsAll = new ObservableCollection<SiteTimelineElementViewModel>(Elements());
        }

        public SiteTimelineViewModel TimeLineViewModel { get; }

        public string Title { get; }

        public bool ShowTitle { get; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }

        public DateTime StartDate { get; private set; }

        public DateTime EndDate { get; private set; }

        /// <summary>
        /// The mouse position over the row (set by the row's view).
        /// </summary>
        public Point MousePosition { get; set; }

        public ObservableCollection<SiteTimelineElementViewModel> ElementsAll { get; private set; }

        /// <summary>
        /// The time under the mouse, from its place along the row.
        /// </summary>
        public DateTime ApproxMouseLocationDateTime()
        {
            var width = TimeLineViewModel.ControlWidth;
            if (width <= 0)
            {
                return StartDate;
            }
            return StartDate.AddSeconds(EndDate.Subtract(StartDate).TotalSeconds * Math.Max(0, Math.Min(1, MousePosition.X / width)));
        }

        /// <summary>
        /// Builds the elements again from the site's timeline data and places them between the
        /// row's dates. Either way the data is read again: the callers that pass sameData have
        /// just reloaded the notes or sensor histories it holds.
        /// </summary>
        public async Task LoadElementsInDateRangeAsync(bool sameData)
        {
            SetDates();
            ElementsAll = new ObservableCollection<SiteTimelineElementViewModel>(await Task.Run(() => Elements().ToList()));
            foreach (var element in ElementsAll)
            {
                element.UpdateElementPosition(StartDate, EndDate, TimeLineViewModel.ControlWidth);
            }
            RaisePropertyChanged(nameof(ElementsAll));
        }

        private void SetDates()
        {
            switch (_viewDateType)
            {
                case ViewDateTypeEnum.AllDates:
                    StartDate = TimeLineViewModel.ZoomTotalStart;
                    EndDate = TimeLineViewModel.ZoomTotalEnd;
                    break;
                case ViewDateTypeEnum.VisibleDates:
                    StartDate = TimeLineViewModel.ZoomVisibleStart;
                    EndDate = TimeLineViewModel.ZoomVisibleEnd;
                    break;
                default:
                    StartDate = TimeLineViewModel.ZoomSelectionStart;
                    EndDate = TimeLineViewModel.ZoomSelectionEnd;
                    break;
            }
        }

        private System.Collections.Generic.IEnumerable<SiteTimelineElementViewModel> Elements()
        {
            var site = TimeLineViewModel.Site;
            var data = site.TimelineData;
            if (data == null)
            {
                yield break;
            }
            switch (_itemType)
            {
                case ItemTypeEnum.Point:
                case ItemTypeEnum.LoggerData:
                    foreach (var package in data.Packages)
                    {
                        yield return new SiteTimelineElementViewModel(Local(package), this);
                    }
                    break;
                case ItemTypeEnum.LoggerNotes:
                    foreach (var note in data.Notes)
                    {
                        yield return new SiteTimelineElementViewModel(new Note { NoteID = note.NoteID, TimeStamp = note.TimeStamp.AddHours(_timezone), Note1 = note.Note1, Username = note.Username }, this);
                    }
                    break;
                case ItemTypeEnum.LoggerEvents:
                    foreach (var item in site.DataStore.GetEvents(null, null))
                    {
                        yield return new SiteTimelineElementViewModel(new Event
                        {
                            TimeStamp = item.TimeStamp.AddHours(_timezone), PackageID = item.PackageID, Class = (Belmeto.SymProCommon.Enums.EventClass)item.Class,
                            Code = item.Code, Param1 = item.Param1, Param2 = item.Param2, Param3 = item.Param3
                        }, this);
                    }
                    break;
                case ItemTypeEnum.ChannelSensor:
                case ItemTypeEnum.Channel:
                    foreach (var channel in data.SensorHistories.Where(h => _itemType == ItemTypeEnum.ChannelSensor || h.Channel == _channel).GroupBy(h => h.Channel))
                    {
                        var histories = channel.OrderBy(h => h.TimeStamp).ToList();
                        for (var i = 0; i < histories.Count; i++)
                        {
                            var next = i + 1 < histories.Count ? histories[i + 1].TimeStamp.AddHours(_timezone) : (DateTime?)null;
                            var history = TimelineSensorHistory(histories[i]);
                            history.TimeStamp = history.TimeStamp.AddHours(_timezone);
                            yield return new SiteTimelineElementViewModel(history, this, next, next == null);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// A package of the timeline data and its file in the site's time.
        /// </summary>
        private Package Local(Package package)
        {
            var local = new Package { PackageID = package.PackageID, TimeStamp = package.TimeStamp.AddHours(_timezone), Number = package.Number, EventCount = package.EventCount, RemoteCommLogCount = package.RemoteCommLogCount };
            var file = package.File;
            if (file != null)
            {
                local.File = new File
                {
                    FileID = file.FileID, PackageID = file.PackageID, Package = local, FileName = file.FileName, FileSize = file.FileSize, ImportDate = file.ImportDate,
                    FirstDatapoint = file.FirstDatapoint?.AddHours(_timezone), LastDatapoint = file.LastDatapoint?.AddHours(_timezone), DataPointCount = file.DataPointCount
                };
            }
            return local;
        }

        /// <summary>
        /// The timeline's view of a stored sensor history: the values of the same names.
        /// </summary>
        private static Belmeto.LoggerApp.SymPro.Models.Timeline.SensorHistory TimelineSensorHistory(Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory stored)
        {
            var result = new Belmeto.LoggerApp.SymPro.Models.Timeline.SensorHistory();
            foreach (var target in typeof(Belmeto.LoggerApp.SymPro.Models.Timeline.SensorHistory).GetProperties().Where(p => p.CanWrite))
            {
                var source = stored.GetType().GetProperty(target.Name);
                if (source != null && target.PropertyType.IsAssignableFrom(source.PropertyType))
                {
                    target.SetValue(result, source.GetValue(stored));
                }
            }
            return result;
        }
    }
}
