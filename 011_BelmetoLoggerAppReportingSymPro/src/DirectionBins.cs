/*
 * Counts wind direction values into sixteen compass sectors of 22.5 degrees each and names the
 * sector seen most often. AddToBin can be called any number of times before MostFrequentBin, which
 * reads the counts without clearing them.
 */
using System.Collections.Generic;

namespace Belmeto.LoggerApp.Reporting.SymPro
{
  public class DirectionBins
  {
    #region Variables

    Dictionary<int, int> bins;

    #endregion // Variables


    #region Constructors and Destructors

    public DirectionBins()
    {
      bins = new Dictionary<int, int>();
    }
    #endregion // Constructors and Destructors


    #region Public Methods

    public void AddToBin(double value)
    {
      // Adding 11.25 centres each sector on its compass point. For example, 350 gives 361.25 % 360
      // = 1.25, and 1.25 / 22.5 = 0.05, so key 0 (N). 100 gives 111.25 / 22.5 = 4.94, so key 4
      // (E). C# % keeps the sign, so -40 gives key -1.
      int key = (int)((value + 11.25) % 360.0 / 22.5);
      if (!bins.ContainsKey(key))
        bins.Add(key, 0);
      bins[key]++;
    }

    public string MostFrequentBin()
    {
      var rv = new KeyValuePair<int, int>();
      foreach (var bin in bins)
      {
        // Strictly greater keeps the bin enumerated first when counts tie. With no values added,
        // rv stays at key 0, so the result is N.
        if (bin.Value > rv.Value)
          rv = bin;
      }

      var title = string.Empty;
      // A key outside 0 to 15, such as -1 from a negative input, matches no case and returns an
      // empty string.
      switch (rv.Key)
      {
        case 0:
          title = "N";
          break;
        case 1:
          title = "NNE";
          break;
        case 2:
          title = "NE";
          break;
        case 3:
          title = "ENE";
          break;
        case 4:
          title = "E";
          break;
        case 5:
          title = "ESE";
          break;
        case 6:
          title = "SE";
          break;
        case 7:
          title = "SSE";
          break;
        case 8:
          title = "S";
          break;
        case 9:
          title = "SSW";
          break;
        case 10:
          title = "SW";
          break;
        case 11:
          title = "WSW";
          break;
        case 12:
          title = "W";
          break;
        case 13:
          title = "WNW";
          break;
        case 14:
          title = "NW";
          break;
        case 15:
          title = "NNW";
          break;
      }

      return title;

    }
    #endregion // Public Methods
  }
}
