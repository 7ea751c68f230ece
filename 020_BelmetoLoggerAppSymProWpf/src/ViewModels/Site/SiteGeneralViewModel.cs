/*
 * Builds the site's general view from five child view models: info, location, export, encryption
 * and import. Each is created and initialized with the site in the constructor. The view model
 * also re-raises the site's CommonDescriptorUpdatedEvent as a CommonDescriptor property change, so
 * bindings pick up the new descriptor. Dispose calls Uninitialize on the info, location, export
 * and encryption models when they are set.
 */
using System;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.SymProCommon.Objects;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    public class SiteGeneralViewModel : BaseViewModel, IDisposable
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor; the child view models and CommonDescriptor all read this
        /// same site.
        /// </summary>
        private readonly ISymPROSite _Site;

        private SiteInfoViewModel _SiteInfoViewModel;
        private SiteLocationViewModel _SiteLocationViewModel;
        private DataExportViewModel _DataExportViewModel;
        private DataEncryptionViewModel _DataEncryptionViewModel;
        private DataImportViewModel _DataImportViewModel;

        #endregion

        #region Constructors
        
        public SiteGeneralViewModel(ISymPROSite siteVM)
        {
            _Site = siteVM;
            // Subscribed for the lifetime of this object; Dispose does not remove this handler.
            _Site.CommonDescriptorUpdatedEvent += CommonDescriptorUpdatedHandler;

            // Create and load the site info view model
            Info = new SiteInfoViewModel();
            Info.InitializeSiteInfoViewModelAsync(_Site);

            // Create and load the site location view model
            Location = new SiteLocationViewModel();
            Location.InitializeSiteLocationViewModelAsync(_Site);

            if (Export != null)
            {
                Export.Uninitialize();
            }
            // The export model is created in the User application mode.
            Export = new DataExportViewModel(Wpf.AppCode.ApplicationMode.User);
            Export.InitializeDataExportViewModel(_Site);

            if (Encryption != null)
            {
                Encryption.Uninitialize();
            }
            // The encryption model receives the site both in its constructor and in its
            // initializer.
            Encryption = new DataEncryptionViewModel(_Site);
            Encryption.InitializeDataEncryptionViewModel(_Site);

            if (Import != null)
            {
                Import.Uninitialize();
            }
            Import= new DataImportViewModel();
            Import.InitializeDataImportViewModel(_Site);
        }

        /// <summary>
        /// Each child is null-checked before Uninitialize is called, and Import is not
        /// uninitialized here.
        /// </summary>
        public void Dispose()
        {
            // FIRST - make sure we are initialized otherwise it has been already disposed
            if (Info != null)
            {
                Info.Uninitialize();
            }

            if (Location != null)
            {
                Location.Uninitialize();
            }

            if (Export != null)
            {
                Export.Uninitialize();
            }

            if (Encryption != null)
            {
                Encryption.Uninitialize();
            }
        }
        
        #endregion

        #region Properties

        public SiteInfoViewModel Info
        {
            get
            {
                return _SiteInfoViewModel;
            }

            set
            {
                _SiteInfoViewModel = value;
                this.RaisePropertyChanged("Info");
            }
        }

        public SiteLocationViewModel Location
        {
            get
            {
                return _SiteLocationViewModel;
            }

            set
            {
                _SiteLocationViewModel = value;
                this.RaisePropertyChanged("Location");
            }
        }

        public DataExportViewModel Export
        {
            get
            {
                return _DataExportViewModel;
            }
            set
            {
                _DataExportViewModel = value;
                this.RaisePropertyChanged("Export");
            }
        }

        public DataEncryptionViewModel Encryption
        {
            get
            {
                return _DataEncryptionViewModel;
            }
            set
            {
                _DataEncryptionViewModel = value;
                this.RaisePropertyChanged("Encryption");
            }
        }

        public DataImportViewModel Import
        {
            get
            {
                return _DataImportViewModel;
            }
            set
            {
                _DataImportViewModel = value;
                this.RaisePropertyChanged("Import");
            }
        }

        /// <summary>
        /// Read through to the site on each access, with no caching.
        /// </summary>
        public CommonDescriptor CommonDescriptor
        {
            get
            {
                return _Site.CommonDescriptor;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sender and args are ignored; the only effect is a change notification for
        /// CommonDescriptor.
        /// </summary>
        private void CommonDescriptorUpdatedHandler(object sender, EventArgs e)
        {
            this.RaisePropertyChanged("CommonDescriptor");

        }
        
        #endregion
    }
}
