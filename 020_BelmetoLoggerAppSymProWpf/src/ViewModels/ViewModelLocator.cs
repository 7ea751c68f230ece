/*
 * Gives XAML a single place to reach view models. The static constructor points the common service
 * locator at MvvmLight's SimpleIoc default container, imported here under the name Configuration.
 * It then registers the site manager, the site and several reporting and device view models, which
 * the instance properties at the end resolve from the container. The main and advanced-mode view
 * models are instead held in static fields, created on first access and cleared explicitly, and
 * each has an instance property so bindings can reach it.
 */
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.Reporting;
using Configuration = GalaSoft.MvvmLight.Ioc.SimpleIoc;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels
{
    public class ViewModelLocator
    {
        static ViewModelLocator()
        {
            // Must be in place before any GetInstance call below, which holds because a static
            // constructor runs before the class is first used.
            ServiceLocator.SetLocatorProvider(() => Configuration.Default);

            // Interfaces are mapped to their implementations, while the view model types below are
            // registered as themselves.
            Configuration.Default.Register<ISymPROSiteManager, SymPROSiteManager>();
            Configuration.Default.Register<ISymPROSite, SymPROSite>();
            Configuration.Default.Register<WindRoseViewModel, WindRoseViewModel>();
            Configuration.Default.Register<FrequencyDistributionViewModel, FrequencyDistributionViewModel>();
            Configuration.Default.Register<TimeSeriesViewModel, TimeSeriesViewModel>();
            Configuration.Default.Register<ReportHeaderViewModel, ReportHeaderViewModel>();
            Configuration.Default.Register<SensorConfigurationViewModel, SensorConfigurationViewModel>();
            Configuration.Default.Register<ChannelRates, ChannelRates>();
            Configuration.Default.Register<IPackViewModel, IPackViewModel>();
        }

        private static MainViewModel _main;

        /// <summary>
        ///     Gets the Main property.
        /// </summary>
        public static MainViewModel MainStatic
        {
            get
            {
                // Creates the main view model on first read, and again on the next read after
                // ClearMain.
                if (_main == null)
                {
                    CreateMain();
                }

                return _main;
            }
        }

        /// <summary>
        ///     Gets the Main property.
        /// </summary>
        public MainViewModel Main => MainStatic;

        /// <summary>
        ///     Provides a deterministic way to delete the Main property.
        /// </summary>
        public static void ClearMain()
        {
            _main = null;
        }

        /// <summary>
        ///     Provides a deterministic way to create the Main property.
        /// </summary>
        public static void CreateMain()
        {
            // Repeated calls keep the existing instance.
            if (_main == null)
            {
                _main = new MainViewModel();
            }
        }

        /// <summary>
        /// Uses the same lazy single-instance pattern as the main view model, backed by this field.
        /// </summary>
        private static AdvancedModeViewModel _AdvancedModeStatic;

        /// <summary>
        ///     Gets the AdvancedMode property.
        /// </summary>
        public static AdvancedModeViewModel AdvancedModeStatic
        {
            get
            {
                if (_AdvancedModeStatic == null)
                {
                    CreateAdvancedMode();
                }

                return _AdvancedModeStatic;
            }
        }

        /// <summary>
        ///     Gets the AdvancedMode property.
        /// </summary>
        public AdvancedModeViewModel AdvancedMode => AdvancedModeStatic;

        /// <summary>
        ///     Provides a deterministic way to delete the AdvancedMode property.
        /// </summary>
        public static void ClearAdvancedMode()
        {
            _AdvancedModeStatic = null;
        }

        /// <summary>
        ///     Provides a deterministic way to create the AdvancedMode property.
        /// </summary>
        public static void CreateAdvancedMode()
        {
            if (_AdvancedModeStatic == null)
            {
                // Built from the app context's advanced-mode collection and message logger, with
                // the context itself as the third argument.
                _AdvancedModeStatic = new AdvancedModeViewModel(
                    SymProAppContext.Instance.AdvancedModeCollection,
                    SymProAppContext.Instance.Messagelogger,
                    SymProAppContext.Instance);
            }
        }

        /// <summary>
        /// Without a key, SimpleIoc's GetInstance returns the same cached instance on every call,
        /// so these properties share one object per type across all bindings.
        /// </summary>
        public IPackViewModel IpackVm => ServiceLocator.Current.GetInstance<IPackViewModel>();

        public ChannelRates ChannelRatesVm => ServiceLocator.Current.GetInstance<ChannelRates>();

        public SensorConfigurationViewModel SensorConfigurationVm => ServiceLocator.Current.GetInstance<SensorConfigurationViewModel>();
  
        public TimeSeriesViewModel TimeSeriesVm => ServiceLocator.Current.GetInstance<TimeSeriesViewModel>();
   
        public ReportHeaderViewModel ReportHeaderVm => ServiceLocator.Current.GetInstance<ReportHeaderViewModel>();
     
        public WindRoseViewModel WindRoseVm => ServiceLocator.Current.GetInstance<WindRoseViewModel>();
       
        public FrequencyDistributionViewModel FrequencyDistributionVm => ServiceLocator.Current.GetInstance<FrequencyDistributionViewModel>();

        /// <summary>
        ///     Cleans up all the resources.
        /// </summary>
        public static void Dispose()
        {
            // Clears only the advanced-mode instance; the main view model is left in place.
            ClearAdvancedMode();
        }
    }
}
