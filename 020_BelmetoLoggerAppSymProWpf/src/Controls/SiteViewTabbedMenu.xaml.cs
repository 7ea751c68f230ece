/*
 * Shows up and down arrow buttons beside a vertical scroll viewer only when its content overflows
 * and can scroll further in that direction. The template's scroll bar is captured on load, and the
 * button visibility is recomputed on load, on resize and on every scroll change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for SiteViewTabbedMenu.xaml
    /// </summary>
    public partial class SiteViewTabbedMenu : UserControl
    {
        #region Variables
        private ScrollBar _verticalScrollBar;
        #endregion

        public SiteViewTabbedMenu()
        {
            this.InitializeComponent();
        }

        private void VerticalScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;

            // The scroll bar is found by its template part name; until it is found, the update
            // does nothing.
            this._verticalScrollBar = scrollViewer.Template.FindName("PART_VerticalScrollBar", scrollViewer) as ScrollBar;

            this.UpdateVerticalScrollBarButtons();
        }

        private void VerticalScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdateVerticalScrollBarButtons();
        }

        private void VerticalScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            this.UpdateVerticalScrollBarButtons();
        }

        private void UpdateVerticalScrollBarButtons()
        {
            if (this._verticalScrollBar == null)
            {
                return;
            }

            double contentHeight = 0;
            // Content height is the sum of the children's actual heights, ignoring any that are
            // not FrameworkElements.
            foreach (UIElement child in this.VerticalContentPanel.Children)
            {
                if (child is FrameworkElement)
                {
                    FrameworkElement childElement = (FrameworkElement)child;
                    contentHeight += childElement.ActualHeight;
                }
            }

            double viewHeight = this.VerticalScroller.ActualHeight;

            // Space taken by a visible arrow button is counted as view height, so the overflow
            // test does not depend on whether the buttons are currently shown.
            if (this.UpButton.Visibility == Visibility.Visible)
            {
                viewHeight += this.UpButton.Height;
            }

            if (this.DownButton.Visibility == Visibility.Visible)
            {
                viewHeight += this.DownButton.Height;
            }

            Visibility upScrollVisibility = Visibility.Collapsed; 
            Visibility downScrollVisibility = Visibility.Collapsed;

            // For example, 300 of content against a 200 scroller plus two visible 20-high buttons
            // gives 240 < 300; at the top only the down button then shows.
            if (viewHeight < contentHeight)
            {
                //Content is taller that the view so we might see scroll bars
                if (this._verticalScrollBar != null)
                {
                    //We now know we have a scroll bar
                    if (this._verticalScrollBar.Value != this._verticalScrollBar.Maximum)
                    {
                        downScrollVisibility = Visibility.Visible;
                    }
                    if (this._verticalScrollBar.Value != this._verticalScrollBar.Minimum)
                    {
                        upScrollVisibility = Visibility.Visible;
                    }
                }
            }

            // When content fits, both buttons collapse regardless of scroll position.
            this.UpButton.Visibility = upScrollVisibility;
            this.DownButton.Visibility = downScrollVisibility;
        }


    }
}
