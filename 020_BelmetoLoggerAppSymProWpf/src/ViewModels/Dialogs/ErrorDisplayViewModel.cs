/*
 * Holds the text of an error report for binding in an error window: problem, cause, recommended
 * action and optional details. It also provides commands that show the details and close the
 * window. Setting Details recomputes HasDetails, and a change to ErrorCount re-raises
 * notifications for the multiple-error text, the multiple-error flag and HasDetails, because those
 * getters depend on the count. When the count exceeds one, HasDetails reads false and the
 * multiple-error message is shown instead. Exceptions while showing details or closing are turned
 * into message boxes.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
   using GalaSoft.MvvmLight.Command;
   using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
   using Belmeto.LoggerApp.SymPro.Wpf.Models;
   using System;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Input;

   public class ErrorDisplayViewModel : BaseViewModel
   {
      private string _Problem;
      private string _Cause;
      private string _RecommendedAction;
      private string _Details;
      private bool _HasDetails; 
      /// <summary>
      /// Starts at one, the single-error state; any value above one switches the view to the
      /// multiple-error message.
      /// </summary>
      private int _ErrorCount = 1; 

      /// <summary>
      /// Leaves all text null; HasDetails stays false until Details is set.
      /// </summary>
      public ErrorDisplayViewModel()
      {
      }

      /// <summary>
      /// Assigns through the property setters so change notifications fire and HasDetails is
      /// derived from the details text.
      /// </summary>
      public ErrorDisplayViewModel(string problem, string cause, string recommendedAction, string details)
      {
         Problem = problem;
         Cause = cause;
         RecommendedAction = recommendedAction;
         Details = details;
      }

      public string Problem 
      { 
         get
         {
            return _Problem; 
         }
         set
         {
            if ( _Problem != value )
            {
               _Problem = value; 
               RaisePropertyChanged("Problem"); 
            }
         }
      } 

      public string Cause
      { 
         get
         {
            return _Cause; 
         }
         set
         {
            if ( _Cause != value )
            {
               _Cause = value;
               RaisePropertyChanged("Cause"); 
            }
         }
      } 

      public string RecommendedAction
      {
         get
         {
            return _RecommendedAction; 

         }

         set
         {
            if ( _RecommendedAction != value )
            {
               _RecommendedAction = value;
               RaisePropertyChanged("RecommendedAction"); 
            }
         }
      }

      public string Details
      {
         get
         {
            return _Details; 
         }

         set
         {
            if( _Details != value )
            {
               _Details = value;
               RaisePropertyChanged("Details"); 
            }
            // Placed outside the equality check, so HasDetails is recomputed and its notification
            // raised even when Details is set to the same value; null and empty both give false.
            HasDetails = !string.IsNullOrEmpty(_Details); 
         }
      }

      public bool HasDetails
      {
         get
         {
            // The stored flag is masked by the count: with details set and ErrorCount 2 this
            // returns false, while at a count of 1 it returns the stored flag.
            return _HasDetails && !(ErrorCount > 1);
         }
   
         set
         {
            _HasDetails = value; 
            RaisePropertyChanged("HasDetails");
         }
      }

      /// <summary>
      /// The setter raises notifications for the three members computed from the count, since they
      /// hold no field of their own.
      /// </summary>
      public int ErrorCount
      {
         get
         {
            return _ErrorCount;
         }

         set
         {
            if ( _ErrorCount != value )
            {
               _ErrorCount = value;
               RaisePropertyChanged("ErrorCount");
               RaisePropertyChanged("ShowMultipleErrorMessage");
               RaisePropertyChanged("MultipleErrorMessage");
               RaisePropertyChanged("HasDetails");
            }
         }
      }

      public string MultipleErrorMessage
      {
         get
         {
            // A count of 3 gives "3" followed by a space and the localized message.
            return ErrorCount.ToString() + " " + App.GetUIString("MultipleErrorMessage"); 
         }
      }

      public bool ShowMultipleErrorMessage
      {
         get
         {
            return ErrorCount > 1;
         }
      }

      private RelayCommand _ShowDetails;
       public ICommand ShowDetails
      {
         get
         {
            if ( _ShowDetails != null)
            {
               return _ShowDetails; 
            }

            _ShowDetails = new RelayCommand(OnShowDetails);
            return _ShowDetails; 
         }
      }

      public void OnShowDetails()
      {
         DialogViewModel dialogViewModel; 
         Dialog dialog; 
         
         try
         {
            // Any non-empty string opens the details in a modal Dialog; null or empty shows a
            // message box instead.
            if (Details != null && Details.Length >= 1)
            {
               dialogViewModel = new DialogViewModel("Additional Error Information", "Additional Information:", this.Details, true, true);
               dialog = new Dialog(dialogViewModel, true);
               dialog.ShowDialog(); 
            }
            else
            {
               (SymProAppContext.Instance).ShowMessageBox("No additional details available"); 
            }
         }
         catch (Exception)
         {
            (SymProAppContext.Instance).ShowMessageBox("Unable to display details."); 
         }
      }


      /// <summary>
      /// Typed with Window so the view can pass its own window as the command parameter.
      /// </summary>
      private RelayCommand<Window> _OK;
       public ICommand OK
      {
         get
         {
            if ( _OK != null )
            {
               return _OK;
            }

            _OK = new RelayCommand<Window>(OnOk);    
            return _OK; 
         }
      }

      public void OnOk(Window window)
      {
         try
         {
            CloseWindow(window); 
         }
         catch( Exception )
         {
            (SymProAppContext.Instance).ShowMessageBox("Error closing Error Display Window."); 
         }
      }

      /// <summary>
      /// A null window, when no parameter is bound, is ignored rather than throwing.
      /// </summary>
      private void CloseWindow( Window window )
      {
         if ( window != null )
         {
            window.Close(); 
         }
      }
   }
}
