/*
 * Delegate for handlers that react when a forecast item is selected.
 */
namespace Weather.Controls
{
   public delegate void ForecastItemSelected(object sender, ForecastEventArgs e);
}
