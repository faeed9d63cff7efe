/*
 * Plain data holder for one map: an identifier, latitude/longitude, zoom, radius and map image.
 */
using System.Drawing;

namespace RalleNix.Server
{
	public class MapAllData
	{
		public string ID = string.Empty;
		public double Latitude = 0.0F;
		public double Longitude = 0.0F;
		public int Zoom = 0;
		public double Radius = 0.0F;
		public Image MapImage = null;

		public MapAllData()
		{
        }
    }
}
