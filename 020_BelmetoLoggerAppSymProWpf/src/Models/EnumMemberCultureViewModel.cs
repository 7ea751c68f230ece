/*
 * Telerik enum member entry that also carries a resource culture string and returns it from
 * ToString, so controls that show items by ToString display that text.
 */
using GalaSoft.MvvmLight;
using Telerik.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
  public class EnumMemberCultureViewModel : EnumMemberViewModel
  {
    public EnumMemberCultureViewModel(object value, string name, string description, string resourceValue) : base(value, name, description)
    {
      this.ResourceCultureValue = resourceValue;
    }

    public string ResourceCultureValue { get; set; }

    public override string ToString()
    {
      return this.ResourceCultureValue;
    }
  }
}
