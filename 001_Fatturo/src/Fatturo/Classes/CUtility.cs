/*
 * Formats a drawing color as #RRGGBB and drops alpha; e.g. R=255, G=0, B=128 gives #FF0080.
 */
using System;
using System.Drawing;
namespace Fatturo.Classes
{
    static class CUtility
    {
        public static String HexConverter(System.Drawing.Color c)
        {
            return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
        }
    }
}
