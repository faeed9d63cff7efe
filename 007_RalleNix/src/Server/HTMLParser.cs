using System;

using RalleNix.Server;

namespace RalleNix.Server
{
    #region Proxy liaison delegate

    /// <summary>
    /// Declares the callback that runs when a proxy request completes.
    /// </summary>
    public delegate void ProxyRequestCompleted(Object sender);

    #endregion

}
