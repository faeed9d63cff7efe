using RalleNix.Interfaces;
using RalleNix.Data;

namespace Money.Handler_Support
{
  /// <summary>
  /// This handles the data for market news
  /// </summary>
  public class MarketNewsListHandler
  {
    /// <summary>
    /// Holds no state, so constructing it has no side effects.
    /// </summary>
    public MarketNewsListHandler()
    {
    }
  }
}
