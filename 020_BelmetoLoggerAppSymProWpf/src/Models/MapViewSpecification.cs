/*
 * Bundles a map center location with a zoom level as two public, mutable fields.
 */
using Microsoft.Maps.MapControl.WPF;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
	public class MapViewSpecification
	{
		public Location Center;
		public double ZoomLevel;

		public MapViewSpecification(Location center, double zoomLevel)
		{
			Center = center;
			ZoomLevel = zoomLevel;
		}
	}
}
