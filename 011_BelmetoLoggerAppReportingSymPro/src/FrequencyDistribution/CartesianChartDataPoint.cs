/*
 * One bar of a frequency chart. Category holds a bin number as text, and Value holds the
 * whole-number percentage of counted values that fall in that bin.
 */
namespace Belmeto.LoggerApp.Reporting.SymPro.FrequencyDistribution
{
  public class CartesianChartDataPoint
  {
    #region Variables

    private string category;
    private int value;
    #endregion


    #region Constructors and Destructors

    #endregion // Constructors and Destructors
    #region Public Methods and Operators

    public string Category
    {
      get { return this.category; }

      set { this.category = value; }
    }

    public int Value
    {
      get { return this.value; }

      set { this.value = value; }
    }

    #endregion // Public Methods and Operators
  }
}
