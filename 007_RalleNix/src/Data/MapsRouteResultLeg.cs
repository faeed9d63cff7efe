/*
 * Holds one step of a route (its duration, length and instruction text) and picks a direction icon
 * for it from words in the text. The Image getter asks GetImageType for a kind and loads the
 * matching embedded picture once into a static field shared by every leg. It then caches that
 * picture for this leg in thisImage. Serialize and Deserialize store and restore the three strings
 * in the same order. Height and the icon are not stored; the icon is chosen again from the
 * restored text.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using RalleNix.Interfaces;
using System.IO;

namespace RalleNix.Data
{
    public class MapsRouteResultLeg : ISerializable
    {
        /// <summary>
        /// There is one slot per icon kind, filled on first use and kept for the life of the
        /// process. All legs share these Image objects, so no leg may dispose them.
        /// </summary>
        private static Image imgNorth;
        private static Image imgSouth;
        private static Image imgEast;
        private static Image imgWest;
        private static Image imgStraight;
        private static Image imgTurn;
        private static Image imgLeft;
        private static Image imgRight;
        private static Image imgDefault;
        private static Image imgExit;
        private static Image imgMerge;

        public string Duration = string.Empty;
        public string Length = string.Empty;
        public string Text = string.Empty;

        public int Height;

        /// <summary>
        /// The icon chosen for this leg. It is null until Image is first read.
        /// </summary>
        private Image thisImage;

        public Image Image
        {
            get
            {
                // The kind is worked out only on the first read, so changing Text afterwards does
                // not change the icon.
                if (thisImage == null)
                {
                    ImageTypes iType = GetImageType();

                    switch (iType)
                    {
                        case ImageTypes.North:
                            if (imgNorth == null)
                            {
                                // The resource name is passed to Utility.LoadImage as it stands.
                                // If that call returns null, the slot stays null and loading is
                                // tried again the next time this kind is needed.
                                imgNorth = RalleNix.Miscellaneous.Utility.LoadImage(
                                    "ExpressResources.Maps.north.png");
                                
                            }
                            thisImage = imgNorth;
                            break;

                        case ImageTypes.South:
                            if (imgSouth == null)
                            {
                                imgSouth = RalleNix.Miscellaneous.Utility.LoadImage(
                                    "ExpressResources.Maps.south.png");
                                
                            }
                            thisImage = imgSouth;
                            break;

                        case ImageTypes.East:
                            if (imgEast == null)
                            {
                                imgEast = RalleNix.Miscellaneous.Utility.LoadImage(
                                 "ExpressResources.Maps.east.png");

                            }
                            thisImage = imgEast;
                            break;

                        case ImageTypes.West:
                            if (imgWest == null)
                            {
                                imgWest = RalleNix.Miscellaneous.Utility.LoadImage(
                                 "ExpressResources.Maps.west.png");

                            }
                            thisImage = imgWest;
                            break;

                        case ImageTypes.Turn:
                            if (imgTurn == null)
                            {
                                imgTurn = RalleNix.Miscellaneous.Utility.LoadImage(
                                    "ExpressResources.Maps.turn.png");

                            }
                            thisImage = imgTurn;
                            break;

                        case ImageTypes.Straight:
                            if (imgStraight == null)
                            {
                                imgStraight = RalleNix.Miscellaneous.Utility.LoadImage(
                                    "ExpressResources.Maps.straight.png");

                            }
                            thisImage = imgStraight;
                            break;

                        case ImageTypes.Left:
                            if (imgLeft == null)
                            {
                                imgLeft = RalleNix.Miscellaneous.Utility.LoadImage(
                                    "ExpressResources.Maps.left.png");

                            }
                            thisImage = imgLeft;
                            break;

                        case ImageTypes.Right:
                            if (imgRight == null)
                            {
                                imgRight = RalleNix.Miscellaneous.Utility.LoadImage(
                                    "ExpressResources.Maps.right.png");

                            }
                            thisImage = imgRight;
                            break;

                        case ImageTypes.Exit:
                            if (imgExit == null)
                            {
                                imgExit = RalleNix.Miscellaneous.Utility.LoadImage(
                                    "ExpressResources.Maps.exit.png");

                            }
                            thisImage = imgExit;
                            break;

                        case ImageTypes.Merge:
                            if (imgMerge == null)
                            {
                                imgMerge = RalleNix.Miscellaneous.Utility.LoadImage(
                                    "ExpressResources.Maps.merge.png");

                            }
                            thisImage = imgMerge;
                            break;

                        // Default, None, CrossHair and any text without a known word all show the
                        // default icon.
                        default:
                            if (imgDefault == null)
                            {
                                imgDefault = RalleNix.Miscellaneous.Utility.LoadImage(
                                    "ExpressResources.Maps.default.png");
                            }
                            thisImage = imgDefault;
                            break;
                    }
                }

                return thisImage;
            }
        }

        private ImageTypes GetImageType()
        {
            // Matching ignores case because the text is lowered, and each keyword must be followed
            // by a space. "Turn left" at the very end matches nothing and gets the default icon,
            // while "Turn left onto the road" gives Left.
            string lower = Text.ToLower();

            // The order of the tests settles ties. Exit and merge win over directions, so "Take
            // exit toward left lane" gives Exit. Matches are substrings, so "head northwest on"
            // contains "west " and shows West.
            if (lower.IndexOf("exit ") >= 0)
            {
                return ImageTypes.Exit;
            }
            else if (lower.IndexOf("merge ") >= 0)
            {
                return ImageTypes.Merge;
            }

            else if (lower.IndexOf("u-turn ") >= 0)
            {
                return ImageTypes.Turn;
            }
            else if (lower.IndexOf("left ") >= 0)
            {
                return ImageTypes.Left;
            }
            else if (lower.IndexOf("right ") >= 0)
            {
                return ImageTypes.Right;
            }
            else if (lower.IndexOf("north ") >= 0)
            {
                return ImageTypes.North;
            }
            else if (lower.IndexOf("south ") >= 0)
            {
                return ImageTypes.South;
            }
            else if (lower.IndexOf("east ") >= 0)
            {
                return ImageTypes.East;
            }
            else if (lower.IndexOf("west ") >= 0)
            {
                return ImageTypes.West;
            }
            else if (lower.IndexOf("straight ") >= 0)
            {
                return ImageTypes.Straight;
            }

            return ImageTypes.Default;
        }

        #region ISerializable
        public bool Serialize(BinaryWriter writer)
        {
            // BinaryWriter writes each string with a length prefix, and Deserialize must read the
            // strings back in this same order.
            writer.Write(Duration);
            writer.Write(Length);
            writer.Write(Text);

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            // The version argument is not consulted, so every version reads the same three
            // strings. Any read error, such as the stream ending early, returns false. Fields read
            // before the error keep their new values.
            bool bSucceeded = true;
            try
            {
                Duration = reader.ReadString();
                Length = reader.ReadString();
                Text = reader.ReadString();
            }
            catch
            {
                bSucceeded = false;
            }

            return bSucceeded;
        }
        #endregion

        enum ImageTypes
        {
            None,
            North,
            South,
            East,
            West,
            Straight,
            Turn,
            Left,
            Right,
            Default,
            Exit,
            CrossHair,
            Merge
        };
    }
}
