/*
 * Declares a stock change direction, a game factory contract, and team lookup and generic
 * deserialization contracts.
 */
using RalleNix.Controls;
using RalleNix.Data;

namespace RalleNix.Data
{
    public enum StockChange
    {
        Up,
        Down,
        NoChange
    }

    public interface ISupportGameCreation
    {
        /// <summary>
        /// The offset is passed by ref, so an implementation can move the caller's position in
        /// data.
        /// </summary>
        Game CreateGame(string[] data, ref int offset);
    }

}

namespace RalleNix.Interfaces
{
    public interface ISupportTeamLookup
     {
     	Team GetTeam(string TeamID);
     }
    
    public interface IDeserializeAnything
    {
        object DeserializeThis(string data);
    }
}
