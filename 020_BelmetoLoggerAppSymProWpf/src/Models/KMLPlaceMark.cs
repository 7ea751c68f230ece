using System.Globalization;
using System.Text.RegularExpressions;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// Holds one map point and renders it as a KML Placemark fragment. Coordinates are in degrees
    /// and altitude in metres.
    /// </summary>
    internal class KMLPlaceMark
    {
        #region Constructor
        /// <summary>
        /// constructor for KML Placemarks
        /// </summary>
        /// <param name="name">The name to be displayed on placemark</param>
        /// <param name="description">Meta data about placemark</param>
        /// <param name="lng">Longitude in deg.</param>
        /// <param name="lat">Latitude in deg.</param>
        /// <param name="altitude">altitude in m</param>
        public KMLPlaceMark(string name, string description, double lng, double lat, double altitude = 0)
        {

            Name = name;
            Description = description;
            Longitude = lng;
            Latitude = lat;
            Altitude = altitude;
        }
        #endregion

        #region Properties

        public string Name { get; set; }
        public string Description { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public double Altitude { get; set; }
        #endregion
              
        #region Methods

        /// <summary>
        /// Validates the XML data so the uploaded file is valid
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        public string ValidateXML(string xmlString)
        {
            //these cause crashes in Google earth
            xmlString = xmlString.Replace("&", "&amp;");
            // Escaping runs before the character filter, and the ampersand is escaped first so the
            // entities made here are not escaped a second time.
            xmlString = xmlString.Replace("<", "&lt;");
            xmlString = xmlString.Replace(">", "&gt;");

            //Remove non-alphanumeric characters from the string
            xmlString = string.IsNullOrEmpty(xmlString) ? xmlString : Regex.Replace(xmlString, @"[^\w\.@-\\&\\;\s*\:]", string.Empty);

            return xmlString;
        }

        #endregion

        #region Read only properties

        /// <summary>
        /// The name and description pass through ValidateXML, and the coordinates are written with
        /// the invariant culture's number format.
        /// </summary>
        public string PlaceMarkXML
        {
            get
            {
                return
                    @"	<Placemark>" + "\r\n" +
                    @"		<name>" + ValidateXML(Name) + @"</name>" + "\r\n" +
                    @"		<description>" + ValidateXML(Description) + @"</description>" + "\r\n" +
                    @"		<Point><coordinates>" + Longitude.ToString(CultureInfo.InvariantCulture) + "," + Latitude.ToString(CultureInfo.InvariantCulture) + "," + Altitude.ToString(CultureInfo.InvariantCulture) + @"</coordinates></Point>" + "\r\n" +
                    @"	</Placemark>";
            }
        }
        #endregion
    }
}
