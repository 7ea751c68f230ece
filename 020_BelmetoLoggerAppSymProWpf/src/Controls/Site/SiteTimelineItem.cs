namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Site
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;

using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site;

   /// <summary>
   /// Interaction logic for SiteTimelineItem.xaml
   /// </summary>
   public partial class SiteTimelineItem : UserControl
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="SiteTimelineItem"/> class.
      /// </summary>
      public SiteTimelineItem()
      {
         InitializeComponent();
         // Dates and numbers in bindings format with the user's culture instead of the en-US
         // default that WPF uses.
         Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
      }

      /// <summary>
      /// Item view model
      /// </summary>
      private SiteTimelineItemViewModel _ItemViewModel;

      /// <summary>
      /// DataContext changed event.
      /// </summary>
      /// <param name="sender">
      /// The sender.
      /// </param>
      /// <param name="e">
      /// The event arg.
      /// </param>
      private void DataContextChangedEvent(object sender, DependencyPropertyChangedEventArgs e)
      {
         // Caches the new view model; a null DataContext keeps the previous one, so mouse moves
         // can still reach it.
         if (this.DataContext != null)
         {
            this.ItemViewModel = (Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.SiteTimelineItemViewModel)this.DataContext;
         }
      }

      /// <summary>
      /// Gets the item view model.
      /// </summary>
      private SiteTimelineItemViewModel ItemViewModel
      {
         get
         {
            // Lazily picks up a DataContext set before the change handler ran; a direct cast
            // throws on any other type.
            if (this._ItemViewModel == null && this.DataContext != null)
            {
               this._ItemViewModel = (SiteTimelineItemViewModel)this.DataContext;
            }

            return this._ItemViewModel;
         }

         set
         {
            this._ItemViewModel = value;
         }
      }

      /// <summary>
      /// Grid mouse move.
      /// </summary>
      /// <param name="sender">
      /// The sender.
      /// </param>
      /// <param name="e">
      /// The event arg.
      /// </param>
      private void Grid_MouseMove(object sender, MouseEventArgs e)
      {
         if (this.ItemViewModel != null)
         {
            // Position is relative to this item, not the grid, so the view model gets item-local
            // coordinates.
            this.ItemViewModel.MousePosition = e.GetPosition(this);
         }
      }
   }
}
