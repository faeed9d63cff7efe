/*
 * Holds the text style for one definition element: small caps, colour and display style.
 */
using System;
using System.Drawing;

namespace Answers.Data.SGMLParser
{
	class OxfordDefinitionElement
	{

		public bool smallCaps = false;
		public Color crTextColor = Color.Black;
		public Int32 displayStyle = -2;
        public OxfordDefinitionElement()
        {
        }
    }
}
