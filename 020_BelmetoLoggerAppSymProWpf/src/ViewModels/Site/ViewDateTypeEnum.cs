/*
 * Date scopes, with Unknown as the zero default, then all, visible or selected dates.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    public enum ViewDateTypeEnum
    {
        Unknown,
        AllDates,
        VisibleDates,
        SelectedDates
    }
}
