using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Resources;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models.Timeline;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using System.Linq;
using MahApps.Metro.Controls;
using GalaSoft.MvvmLight.Command;
using File = System.IO.File;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    using Package = Belmeto.LoggerApp.SymPro.Models.Timeline.Package;
    /// <summary>
    /// ViewModel for element objects displayed in the site timeline view
    /// </summary>
    public class SiteTimelineElementViewModel : BaseViewModel
    {
        #region private member variables

        private DateTime _TimelineStartDate;
        private DateTime _TimelineEndDate;
        private RelayCommand _CreateCommand, _QuickViewCommand, _OnDeleteFromSiteCommand, _EditCommand, _DeleteCommand;
        private SensorHistory _SensorHistory;
        private bool _LastSensorHistory = true;

        #endregion

        #region public member variables

        /// <summary>
        /// Right click menu selection that should be performed after editor opens
        /// </summary>
        public enum MenuActionType
        {
            /// <summary>
            /// Edit
            /// </summary>
            Edit,

            /// <summary>
            /// Delete
            /// </summary>
            Delete,

            /// <summary>
            /// Create
            /// </summary>
            Create
        }

        #endregion

        /// <summary>
        /// Element related to a <see cref="SiteTimelineItemViewModel"/>
        /// </summary>
        /// <param name="element">Element that comes from data repository</param>
        /// <param name="itemViewModel">Parent site timeline item view model</param>
        /// <param name="endSensorHistory">If the element is a <see cref="SensorHistory"/> object then set the end date to this value</param>
        /// <param name="lastSensorHistory">If the element is a <see cref="SensorHistory"/> object and last index in a set of data of that type then true; otherwise false</param>
        public SiteTimelineElementViewModel(ITimelineElement element, SiteTimelineItemViewModel itemViewModel, DateTime? endSensorHistory = null, bool lastSensorHistory = true)
        {
            this.ElementData = element;
            // Duration is reset here and recomputed for notes by Width; events keep zero, and
            // data files, sequences, sensor history and comm logs ignore the value, as their
            // duration follows their dates.
            this.ElementData.DurationInSeconds = 0;

            this.Height = 17; //row height
            this.Deleted = false;
            this.AllowAddEditDelete = false;
            this.StrokeThickness = 1;
            this.ParentItemViewModel = itemViewModel;
            this.TimelineStartDate = itemViewModel.StartDate; //Timeline min date - will be changed on site timeline
            this.TimelineEndDate = itemViewModel.EndDate; //Timeline max date - will be changed on site timeline
            // ControlWidth (the page width) stays 0 until UpdateElementPosition supplies the real
            // width. Until then Factor and every position are zero.

            //side Menu
            this.EditMenuHeader = string.Empty;
            this.DeleteMenuHeader = string.Empty;
            this.CreateMenuHeader = string.Empty;

            switch (this.ElementData.ItemType)
            {
                case ItemTypeEnum.LoggerDataAll:
                    this.ControlBrushColor = Brushes.Orange;
                    this.ControlBorderBrushColor = Brushes.DarkGray;
                    break;

                case ItemTypeEnum.LoggerData:
                    this.ControlBrushColor = Brushes.Orange;
                    this.ControlBorderBrushColor = Brushes.DarkGray;
                    break;

                case ItemTypeEnum.LoggerEvents:
                    // ElementData must be an Event for this item type or the cast throws. Alarm
                    // and Fault share blue, FailSafe is red and any other class is white.
                    switch (((Event)ElementData).Class)
                    {
                        case EventClass.Alarm:
                            this.ControlBrushColor = Brushes.Blue;
                            break;
                        case EventClass.FailSafe:
                            this.ControlBrushColor = Brushes.Red;
                            break;
                        case EventClass.Fault:
                            this.ControlBrushColor = Brushes.Blue;
                            break;
                        default:
                            this.ControlBrushColor = Brushes.White;
                            break;
                    }
                    // Event markers use the same colour for fill and border.
                    this.ControlBorderBrushColor = this.ControlBrushColor;
                    break;

                case ItemTypeEnum.Audit:
                    this.ControlBrushColor = Brushes.Purple;
                    this.ControlBorderBrushColor = Brushes.Black;
                    break;

                case ItemTypeEnum.LoggerNotes:
                    this.ControlBrushColor = Brushes.SkyBlue;
                    this.ControlBorderBrushColor = Brushes.DarkGray;
                    // Only notes and sensor history get the add, edit and delete menu; other types
                    // keep empty headers.
                    this.AllowAddEditDelete = true;
                    this.EditMenuHeader = App.GetUIString("Edit", false);
                    this.DeleteMenuHeader = App.GetUIString("Delete", false);
                    this.CreateMenuHeader = App.GetUIString("NoteCreate", false);
                    break;

                case ItemTypeEnum.ChannelSensor:

                    //Set up Element information
                    SensorHistory = (SensorHistory)this.ElementData;
                    LastSensorHistory = lastSensorHistory;

                    // The caller passes the next record's start so each history record runs until
                    // it is replaced; without a value the stored end date is kept.
                    if (endSensorHistory != null)
                        this.ElementData.EndDate = (DateTime)endSensorHistory;

                    //Context Menu
                    this.AllowAddEditDelete = true;
					this.EditMenuHeader = App.GetUIString("Edit", false);
					this.DeleteMenuHeader = App.GetUIString("Delete", false);
					this.CreateMenuHeader = App.GetUIString("SensorHistoryCreate", false);

					break;
				default:
					break;
            }
        }

        #region properties

        /// <summary>
        /// Parent timeline ViewModel
        /// </summary>
        public SiteTimelineItemViewModel ParentItemViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Updates the viewModel on the timeline
        /// </summary>
        /// <param name="startDate">New start date</param>
        /// <param name="endDate">New end date</param>
        /// <param name="controlWidth">Current control width</param>
        public void UpdateElementPosition(DateTime startDate, DateTime endDate, double controlWidth)
        {
            this.TimelineStartDate = startDate;
            this.TimelineEndDate = endDate;
            this.ControlWidth = controlWidth;

            // Margin and Width are computed, so their bindings must be told after the dates or
            // width change.
            this.RaisePropertyChanged("Margin");
            this.RaisePropertyChanged("Width");
        }

        /// <summary>
        /// Width in display element where 100% of this control is on the very left
        /// </summary>
        public double ControlWidth { get; set; }

        /// <summary>
        /// The min date to be represented in this control
        /// </summary> 
        public DateTime TimelineStartDate
        {
            get
            {
                return _TimelineStartDate;
            }
            set
            {
                _TimelineStartDate = value;
                RaisePropertyChanged("TimelineStartDate");
            }
        }

        public DateTime StartDate
        {
            get
            {
                return this.ElementData.StartDate;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return this.ElementData.EndDate;
            }
        }

        public string Title
        {
            get
            {
                return this.ElementData.Title;
            }
        }

        public string Text
        {
            get
            {
                return this.ElementData.Text;
            }
        }

        /// <summary>
        /// The max date to be represented in this control
        /// </summary>
        public DateTime TimelineEndDate
        {
            get
            {
                return _TimelineEndDate;
            }
            set
            {
                _TimelineEndDate = value;
                RaisePropertyChanged("TimelineEndDate");
            }
        }

        #region EventHandlers

        /// <summary>
        /// Calls the EditOrOpenControl with menu option as new element on this date
        /// </summary>
        public ICommand CreateCommand
        { 
            get
            {
                if (_CreateCommand != null)
                    return _CreateCommand;

                // Created once and cached so the binding always sees the same command instance.
                // The async lambda is async void, so exceptions from the editor surface on the UI
                // dispatcher.
                _CreateCommand = new RelayCommand(async () =>
                {
                    await EditOrOpenControlAsync(MenuActionType.Create);
                });

                return _CreateCommand;
            }
        }

        /// <summary>
        /// Open the element up in quickview
        /// </summary>
        public ICommand QuickViewCommand
        {
            get
            {
                if (_QuickViewCommand != null)
                    return _QuickViewCommand;

                _QuickViewCommand = new RelayCommand(OpenQuickView);

                return _QuickViewCommand;
            }
        }

        /// <summary>
        /// Delete command initiated from the site timeline
        /// </summary>
        public ICommand OnDeleteFromSiteCommand
        {
            get
            {
                if (_OnDeleteFromSiteCommand != null)
                    return _OnDeleteFromSiteCommand;

                _OnDeleteFromSiteCommand = new RelayCommand(DeleteFromSiteCommand);

                return _OnDeleteFromSiteCommand;
            }
        }
        /// <summary>
        /// Execute delete for reccord from this element
        /// </summary>
        public void DeleteFromSiteCommand()
        {
            string messText = string.Empty;
            try
            {
                // Only valid for data files; any other element type throws on this cast and ends
                // in the error message below.
                Package p = (Package)ElementData;
                messText = App.GetUIString("PackageRemoveConfirm", false) + " " + p.File.FileName;

                if (SymProAppContext.Instance.ShowMessageBox(messText, App.GetUIString("PackageRemoveCaption", false), MessageBoxButton.OKCancel) == MessageBoxResult.OK) //confirm?
                {
                    // The data is deleted first, and the site reload message is sent only after
                    // that succeeds, so a failed delete never triggers a reload.
                    this.ParentItemViewModel.TimeLineViewModel.Site.DataStore.DeletePackageData(p.Number);
                    base.MessengerInstance.Send<uint>(ParentItemViewModel.TimeLineViewModel.Site.CommonDescriptor.Identification.SiteNumber, MessengerType.SiteReload);
                }
            }
            catch (Exception ex)
            {
                // The log gets the exception text, while the user sees only the generic message.
                new MessageLogger(MessageLogMode.File).LogError(ParentItemViewModel.TimeLineViewModel.Site.CommonDescriptor.Identification.SiteNumber, App.GetUIString("RemoveDataError", true) + "\r\n" + ex.Message);
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("RemoveDataError", false));
            }
        }

        /// <summary>
        /// Calls the EditOrOpenControl with menu option as to open or edit
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                if (_EditCommand != null)
                    return _EditCommand;

                _EditCommand = new RelayCommand(async () =>
                {
                    await EditOrOpenControlAsync(MenuActionType.Edit);
                });

                return _EditCommand;
            }
        }

        /// <summary>
        /// Calls the EditOrOpenControl with menu option as to delete
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (_DeleteCommand != null)
                    return _DeleteCommand;

                _DeleteCommand = new RelayCommand(async () =>
                {
                    await EditOrOpenControlAsync(MenuActionType.Delete);
                });

                return _DeleteCommand;
            }
        }

        /// <summary>
        /// Each menu option/Mouse double-click leads into this method
        /// </summary>
        /// <returns></returns>
        public async Task EditOrOpenControlAsync(MenuActionType actionType)
        {
            if (ElementData.ItemType == ItemTypeEnum.LoggerNotes)
            {
                switch (actionType)
                {
                    case MenuActionType.Edit:
                        var dlg = new LoggerNoteViewModel((Note)this.ElementData, ParentItemViewModel.TimeLineViewModel.Site);
                        // DisplayEditor is awaited by nothing here; the reload that follows
                        // assumes it returns only after the editor closes.
                        dlg.DisplayEditor();
                        // Notes are reloaded from the store before the elements are rebuilt, so
                        // the timeline shows the edited values.
                        ParentItemViewModel.TimeLineViewModel.Site.TimelineData.ReloadNotes();
                        await ParentItemViewModel.LoadElementsInDateRangeAsync(sameData: true);
                        break;

                    case MenuActionType.Delete:
                        if (SymProAppContext.Instance.ShowMessageBox(App.GetUIString("NoteDeleteConfirm"), App.GetUIString("NoteDelete"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            int noteID = ((Note)this.ElementData).NoteID;

                            // The record is looked up again by NoteID in the store; if none
                            // matches, null is passed to Delete.
                            Belmeto.Logger.Repository.SymphoniePro.Types.Note note = ParentItemViewModel.TimeLineViewModel.Site.DataStore.GetAllNotes().FirstOrDefault(n => n.NoteID == noteID);
                            ParentItemViewModel.TimeLineViewModel.Site.DataStore.Delete(note);
                            // Deleted is set before the timeline reload, so the old element is
                            // already marked when the elements are rebuilt.
                            Deleted = true;

                            ParentItemViewModel.TimeLineViewModel.Site.TimelineData.ReloadNotes();
                            await ParentItemViewModel.LoadElementsInDateRangeAsync(sameData: true);
                        }
                        break;

                    case MenuActionType.Create:
                        // The new note is stamped at the time under the mouse, not at this
                        // element's start.
                        var dlgCreate = new LoggerNoteViewModel(ParentItemViewModel.TimeLineViewModel.Site, ParentItemViewModel.ApproxMouseLocationDateTime());
                        dlgCreate.DisplayEditor();
                        ParentItemViewModel.TimeLineViewModel.Site.TimelineData.ReloadNotes();
                        await ParentItemViewModel.LoadElementsInDateRangeAsync(sameData: true);
                        break;
                }
            }

            if (ElementData.ItemType == ItemTypeEnum.ChannelSensor)
            {
                SensorHistory sh = (SensorHistory)this.ElementData;
                SiteTimelineViewModel parent = ParentItemViewModel.TimeLineViewModel;
                bool isModified = false;

                switch (actionType)
                {
                    case MenuActionType.Edit:
                        // The dialogs return whether anything changed, and the timeline reloads
                        // only in that case.
                        isModified = parent.EditHistoryDialog(sh.TimeStamp, sh);
                        break;

                    case MenuActionType.Delete:
                        isModified = parent.DeleteHistoryDialog(sh.TimeStamp, sh.Channel);
                        break;

                    case MenuActionType.Create:
                        // Creation uses the clicked time but keeps this record's channel.
                        isModified = parent.AddHistoryDialog(ParentItemViewModel.ApproxMouseLocationDateTime(), sh.Channel);
                        break;
                }

                if (isModified)
                {
                    parent.Site.TimelineData.ReloadSensorHistory();
                    await ParentItemViewModel.LoadElementsInDateRangeAsync(sameData: true);
                }
            }

            // Data files ignore the menu action, so edit, delete and create all open the quick
            // viewer.
            if (ElementData.ItemType == ItemTypeEnum.LoggerData)
            {
                OpenQuickView();
            }
        }

        private void OpenQuickView()
        {
            Package p = (Package)ElementData;
            // The file name is appended to the raw data folder with a backslash, so a folder
            // setting that already ends in a separator produces a doubled separator.
            var file = ((UserSettings.UserSettingString)UserSettings.RawDataPath).Value + @"\" + p.File.FileName;
            if (File.Exists(file))
            {
                var dlg = new QVMainWindow(new QVViewModel(new FileInfo(file).FullName));
                dlg.Show();
                // Topmost is set after Show, which keeps the viewer above the main window.
                dlg.Topmost = true;
            }
            else
            {
                // A missing raw file only shows a message; nothing is logged.
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("UnableLocateFile", false), App.GetUIString("ErrorOpenRLD", false), MessageBoxButton.OK);
            }
        }

        #endregion

        /// <summary>
        /// Row height of the element
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// The type of element is determinative of the color display
        /// </summary>
        public Brush ControlBrushColor { get; set; }

        /// <summary>
        /// Border color
        /// </summary>
        public Brush ControlBorderBrushColor { get; set; }

        /// <summary>
        /// Border color
        /// </summary>
        public Brush ColorBorder { get; set; }

        /// <summary>
        /// Thickness of element rectangle/path border
        /// </summary>
        public double StrokeThickness { get; set; }

        /// <summary>
        /// In memory object from the data repository
        /// </summary>
        public ITimelineElement ElementData { get; set; }

        /// <summary>
        /// If the item is deleted
        /// </summary>
        public bool Deleted
        {
            get; set;
        }

        /// <summary>
        /// Menu option header for edit
        /// </summary>
        public string EditMenuHeader { get; set; }

        /// <summary>
        /// Menu option header for delete
        /// </summary>
        public string DeleteMenuHeader { get; set; }

        /// <summary>
        /// Menu option header for create
        /// </summary>
        public string CreateMenuHeader { get; set; }

        /// <summary>
        /// Whether the right click menu options to add, edit and delete are available for this element
        /// </summary>
        public bool AllowAddEditDelete { get; set; }

        #endregion

        #region Readonly Properties / Converters

        /// <summary>
        /// Display a rectangle control
        /// </summary>
        public bool IsRectangleControlVisible
        {
            get
            {
                bool isRectangle = false;

                switch (this.ElementData.ItemType)
                {
                    case ItemTypeEnum.LoggerDataAll:
                    case ItemTypeEnum.LoggerData:
                    case ItemTypeEnum.LoggerNotes:
                    case ItemTypeEnum.Audit:
                        isRectangle = true;
                        break;
                }

                return isRectangle;
            }
        }

        public bool IsSensor
        {
            get
            {
                return ElementData.ItemType == ItemTypeEnum.ChannelSensor; 
            }
        }

        /// <summary>
        /// Single point markers are for events only
        /// </summary>
        public bool IsPathControlVisible
        {
            get
            {
                return this.ElementData.ItemType == ItemTypeEnum.LoggerEvents && this.Width > 0;
            }
        }

        /// <summary>
        /// Ratio for width display.  Collapses on timeline location modification
        /// </summary>
        public double Factor
        {
            get
            {
                // Pixels per second of visible timeline. Example: ControlWidth 1000 over a one-day
                // range of 86400 seconds gives about 0.0116 pixels per second. A zero-length range
                // divides by zero and yields infinity or NaN rather than throwing, since this is
                // double arithmetic.
                return this.ControlWidth / this.TimelineEndDate.Subtract(this.TimelineStartDate).TotalSeconds;
            }
        }

        /// <summary>
        /// Based on current element start date and timeline dates; measure the seconds between the two dates
        /// </summary>
        public double SecondsFromStart
        {
            get
            {
                // An unset start date sits at the far left of the timeline instead of producing a
                // huge negative offset.
                if (this.ElementData.StartDate == DateTime.MinValue) return 0;
                // Negative when the element begins before the visible range; Width and Margin use
                // that sign to clip the element.
                return this.ElementData.StartDate.Subtract(this.TimelineStartDate).TotalSeconds;
            }
        }

        /// <summary>
        /// Calculated length for element width depending on type
        /// </summary>
        public double Width
        {
            get
            {
                var width = 0.0;
                // Left edge in pixels before clamping; Margin repeats the same calculation and
                // then clamps at zero.
                double left = Factor * SecondsFromStart;

                switch (this.ElementData.ItemType)
                {
                    case ItemTypeEnum.LoggerData:
                    case ItemTypeEnum.LoggerDataAll:
                    case ItemTypeEnum.Audit:
                        // The extra pixel keeps a zero-duration item visible as a one pixel
                        // sliver.
                        width = (this.ElementData.DurationInSeconds * Factor) + 1;
                        break;

                    case ItemTypeEnum.LoggerEvents:
                        // Events are a fixed 20 pixel marker regardless of zoom, and Margin
                        // centres them on their time.
                        width = 20;
                        break;

                    case ItemTypeEnum.LoggerNotes:
                        // Notes have no stored length, so this getter rewrites EndDate and
                        // DurationInSeconds to 2% of the visible span each time Width is read.
                        // Example: a 10-day view gives a note 17280 seconds, which is always 2% of
                        // ControlWidth in pixels.
                        this.ElementData.EndDate = this.ElementData.StartDate.AddSeconds(this.TimelineEndDate.Subtract(this.TimelineStartDate).TotalSeconds * 0.02);
                        this.ElementData.DurationInSeconds = this.ElementData.EndDate.Subtract(this.ElementData.StartDate).TotalSeconds;
                        width = this.ElementData.DurationInSeconds * Factor;
                        break;

                    case ItemTypeEnum.ChannelSensor:
                        // Five pixels are taken off so adjacent history records leave a gap; very
                        // short records go negative and are clamped to zero below.
                        width = (this.ElementData.DurationInSeconds * Factor) - 5;
                        break;
                }

                // Elements wholly left of or right of the visible range get no width, which also
                // hides event markers through IsPathControlVisible.
                if (left + width < 0 || left > ControlWidth)
                    width = 0; //Bad duration so no place since it is not on the screen

                else if (left < 0) //its partially on the left
                    width += left;

                // Reading Width also resets the border brush for every type, so a data file
                // narrower than 4 pixels shows as solid orange with no grey outline. Because this
                // runs inside a getter, the border colour depends on when Width was last
                // evaluated, and no change notification is raised for it.
                if (width < 4 && ElementData.ItemType == ItemTypeEnum.LoggerData)
                {
                    this.ControlBorderBrushColor = Brushes.Orange;					
                }
                else
                {
                    this.ControlBorderBrushColor = Brushes.DarkGray;					
                }

                // Catches negative widths from the sensor history subtraction that the visibility
                // test does not clear.
                if (width < 0)
                    width = 0;

                return width;
            }
        }

        /// <summary>
        /// Display begins on the left most element
        /// </summary>
        public Thickness Margin
        {
            get
            {
                var left = Factor * SecondsFromStart;

                if (left < 0) left = 0;

                // Events and notes are centred on their start time, so half of their width is
                // moved left. Reading Width here also recalculates a note's end date.
                if (this.ElementData.ItemType == ItemTypeEnum.LoggerEvents || this.ElementData.ItemType == ItemTypeEnum.LoggerNotes) //these elements are node centered
                {
                    if (Width > 0)
                        left -= (Width / 2);
				}

                return new Thickness(left, 0, 0, 0);
            }
        }

        public string UserName
        {
            get
            {
                string ret = string.Empty;

                if (this.ElementData.ItemType == ItemTypeEnum.LoggerNotes)
                {
                    ret = ((Note)this.ElementData).Username;
                }

                return ret;
            }
            set
            {
                if (this.ElementData.ItemType == ItemTypeEnum.LoggerNotes)
                {
                    ((Note)this.ElementData).Username = value;
                    RaisePropertyChanged("UserName");
                }
            }
        }

        public bool IsNote
        {
            get
            {
                return this.ElementData.ItemType == ItemTypeEnum.LoggerNotes;
            }
        }

        public bool IsData
        {
            get
            {
                return this.ElementData.ItemType == ItemTypeEnum.LoggerData;
            }
        }

        /// <summary>
        /// The sensor history information for this sensor history item
        /// </summary>
        public SensorHistory SensorHistory
        {
            get
            {
                return _SensorHistory;
            }
            set
            {
                _SensorHistory = value;
                RaisePropertyChanged("SensorHistory");
            }
        }

        /// <summary>
        /// If this sensor history is the last one in the list
        /// </summary>
        public bool LastSensorHistory
        {
            get
            {
                return _LastSensorHistory;
            }
            set
            {
                _LastSensorHistory = value;
                RaisePropertyChanged("LastSensorHistory");
            }
        }

        /// <summary>
        /// Channel description plus serial number it previously had
        /// </summary>
        public string SensorDescription
        {
            get
            {
                if (this.SensorHistory != null)
                {
                    // Adds the abbreviated serial number only when it is non-empty; a null serial
                    // number still passes this test and is appended as an empty value.
                    if (this.ElementData.ItemType == ItemTypeEnum.ChannelSensor)
                        return this.SensorHistory.Description + (this.SensorHistory.SerialNumber != string.Empty ? " " + App.GetUIString("SerialNumAbbrev", false) + " " + this.SensorHistory.SerialNumber : string.Empty);
                    else
                        return this.SensorHistory.Description;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Type of sensor as a string value
        /// </summary>
        public string SensorTypeString
        {
            get
            {
                if (this.SensorHistory != null)
                    return this.SensorHistory.DataType.ToString();

                // With no sensor history the type text is "0", not empty.
                return "0";
            }
        }

        /// <summary>
        /// Calibration information related to the sensor type
        /// </summary>
        public string SensorConfig
        {
            get
            {
                string ret = string.Empty;

                if (this.SensorHistory != null)
                {
                    // Data types 2, 8 and 9 show a mounting angle, 3 shows only a scale, and every
                    // other type shows scale and offset.
                    if (SensorHistory.DataType == 2 || SensorHistory.DataType == 8 || SensorHistory.DataType == 9)//PulseAccumulating, Direction, Vane
                    {
                        ret = Strings.TimelineVaneMountingAngle + ": " + this.SensorHistory.VaneMountingAngle.ToString("N1");
                    }
                    else if (SensorHistory.DataType == 3)//Logger Scale
                    {
                        ret = Strings.Scale + ": " + this.SensorHistory.ScaleFactor.ToString("N6") + " (" + this.SensorHistory.UnitsString + ")";
                    }
                    else
                    {
                        ret = Strings.Scale + ": " + this.SensorHistory.ScaleFactor.ToString("N6") + ", " + App.GetUIString("Offset", false) + ": " + this.SensorHistory.Offset.ToString("N6") + " (" + this.SensorHistory.UnitsString + ")";
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Sensor history colors on the timeline should match the channel colors
        /// </summary>
        public Brush SensorBrush
        {
            get
            {
                Brush ret = Brushes.White;

                if (this.SensorHistory != null)
                {
                    // Channel ranges map to the parent timeline's channel group brushes. Channel
                    // 26 already matches the preceding range, so the serial brush applies from 27
                    // to 99, and 100 or above is treated as calculated.
                    if (this.SensorHistory.Channel <= 12)
                        ret = ParentItemViewModel.TimeLineViewModel.Counter1To12Brush;
                    else if (this.SensorHistory.Channel >= 13 && this.SensorHistory.Channel <= 15)
                        ret = ParentItemViewModel.TimeLineViewModel.Analog13To15Brush;
                    else if (this.SensorHistory.Channel >= 16 && this.SensorHistory.Channel <= 19)
                        ret = ParentItemViewModel.TimeLineViewModel.Analog16To19Brush;
                    else if (this.SensorHistory.Channel >= 20 && this.SensorHistory.Channel <= 26)
                        ret = ParentItemViewModel.TimeLineViewModel.Analog20To26Brush;
                    else if (this.SensorHistory.Channel >= 26 && this.SensorHistory.Channel < 100)
                        ret = ParentItemViewModel.TimeLineViewModel.SerialChannelBrush;
                    else if (this.SensorHistory.Channel >= 100)
                        ret = ParentItemViewModel.TimeLineViewModel.CalculatedChannelBrush;
                }

                return ret;
            }
        }

        /// <summary>
        /// When there is no defined end date of it the end date is the min value.  Nothing to display into this string
        /// </summary>
        public string EndDateDisplay
        {
            get
            {
                string ret = string.Empty;

                try
                {
                    // For a last sensor history record an unset end date means it is still
                    // current, so the text stays empty. The inner test still decides the result
                    // for records that are not last.
                    if (this.LastSensorHistory == false || (this.LastSensorHistory == true && this.ElementData.EndDate != DateTime.MinValue))
                    {
                        if (this.ElementData.EndDate != DateTime.MinValue)
                            ret = this.ElementData.EndDate.ToString("MM-dd-yyyy HH:mm:ss");
                    }
                }
                catch
                {

                }

                return ret;
            }
        }

        #endregion
    }
}
