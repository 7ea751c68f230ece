/*
 * Lets validation rules read the underlying source value of a binding by reflection instead of the
 * raw value WPF hands them.
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.AppCode
{

    /// <summary>
    /// Tools to assist.
    /// </summary>
    public static class ValidationHelper
    {

        /// <summary>
        /// Returns value unchanged unless it is a BindingExpression, in which case the bound
        /// property is read from the binding's data item.
        /// </summary>
        public static object GetBoundValue(object value)
        {
            if (value is BindingExpression)
            {
                // Get the BindingExpression:
                BindingExpression binding = (BindingExpression)value;

                // First check for cutom binding.                 
                if (binding.DataItem == null)
                {
                    // No data item means there is no source to read, so callers see null.
                    return null;
                }
               
                var viewModel = binding.DataItem;
               
                // Now Get the going to validate 
                string propertyPath = binding.ParentBinding.Path.Path;

                if (propertyPath.Contains("."))
                {
                    // Walks each dotted segment. For the path "Channel.Name" it reads
                    // DataItem.Channel, then leaves "Name" as the final property.
                    while(propertyPath.Contains("."))
                    {
                        string parentProperty = propertyPath.Substring(0, propertyPath.IndexOf('.'));
                        propertyPath = propertyPath.Substring(propertyPath.IndexOf('.') + 1);

                        viewModel = viewModel.GetType().GetProperty(parentProperty).GetValue(viewModel, null);
                    }    

                }

                // Reads the last path segment from whichever object the walk ended on.
                return viewModel.GetType().GetProperty(propertyPath).GetValue(viewModel, null);

            }

            return value;

        }

        public static object GetViewModel(object value)
        {
            if (value is BindingExpression)
            {
                // Get the BindingExpression:
                BindingExpression binding = (BindingExpression)value;

                return binding.DataItem;
            }

            // Anything that is not a BindingExpression has no view model.
            return null;
        }

    }
}
