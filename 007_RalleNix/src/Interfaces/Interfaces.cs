/*
 * Declares the contracts that connect controls, data and server code. Ticker and story viewer
 * interfaces supply text, images, keys and timing. A rendered list draws items by index and takes
 * mouse input. Tabbing covers focus and key navigation. The remaining interfaces cover binary
 * serialization, server command handling and shared map, product, alert and search services.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Text;

using System.Net.Sockets;

using System.IO;

namespace RalleNix.Interfaces
{
    public interface ISupportGetTickerText
    {
        string GetTickerText();
        Object GetItemKey();
    }

    public interface ISupportStoryViewer
    {
        Image GetStoryImage();
        string GetStoryTitle();
        string GetStoryText();
    }

    #region ISupportTicker
    public interface ISupportTicker
    {
        int GetTickerMovementPixels ();
        int GetTimerInterval ();
        Image CreateTickerImage (Graphics g, int height);
    }
    #endregion

    /// <summary>
    /// Every rendered list is also an ISupportTabbing, so one object has to handle both drawing and
    /// focus and key navigation.
    /// </summary>
    public interface ISupportRenderedList : ISupportTabbing
    {
        int GetSelectedIndex();
        object GetSelectedItem();
        int GetNumItems();
        int GetItemSize();

        /// <summary>
        /// Each item is drawn into the rectangle it is given, and controlHasFocus lets the item
        /// appear differently when the control is not focused.
        /// </summary>
        void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus);
        void MouseDown(object sender, MouseEventArgs e);
    }

    public interface ISupportTabbing
    {
        bool MoveDown();
        bool MoveUp();

        bool MoveLeft(bool bRocker);
        bool MoveRight(bool bRocker);

        bool Action();

        bool SetFocus();
        bool LoseFocus();

        bool HandleKey(KeyEventArgs e);
    }

    /// <summary>
    /// Serialize and Deserialize have to write and read fields in the same order. Deserialize also
    /// gets a version string, which it can use to choose how to read.
    /// </summary>
    public interface ISerializable
    {
        bool Serialize(BinaryWriter writer);
        bool Deserialize(BinaryReader reader, string version);
    }

    public interface ISupportSupercall
    {
        string GetDesc();
        string GetCommand();

        /// <summary>
        /// The URL is appended to the caller's StringBuilder; nothing is returned.
        /// </summary>
        void ConstructURL(int id, StringBuilder sbURL);
        /// <summary>
        /// The response is parsed with help from the ProxyServerBase that is passed in.
        /// </summary>
        bool ProcessResponse(string data, RalleNix.Server.ProxyServerBase  psBase);
    }

    public interface IProvideCommonService
    {
        bool MapAll(RalleNix.Server.MapAllData data);
        bool MapLocation(string location, string cc);
        bool DirectionsTo(string location, string cc);
        bool DirectionsFrom(string location, string cc);

        bool DisplayProduct(string productId);
        /// <summary>
        /// Besides the bool result, Purchased is returned through an out parameter.
        /// </summary>
        bool DisplayCategory(string categoryId, out bool Purchased);
        bool DisplayAlert(string messageId);

        bool Search(out string result);
    }
}
