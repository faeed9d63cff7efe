using RalleNix.Data;

namespace RalleNix.Server
{
    #region Proxy liaison delegates

    /// <summary>
    /// Declares callback delegates for reporting that a thread has finished and for reporting total
    /// and downloaded sizes.
    /// </summary>
    public delegate void DelegateThreadFinished();

    public delegate void DelegateSetTotalSize(int totalSize);
    public delegate void DelegateSetSizeDownloaded(int downloadSize);

    #endregion
}
