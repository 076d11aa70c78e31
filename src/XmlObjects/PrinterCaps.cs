/*
 * Printer capability bits; a printer with color and stapling is 0x6.
 */
using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
    [Flags]
    public enum PrinterCaps
    {
        None = 0x0,
        DoubleSided = 0x1,
        Color = 0x2,
        Staple = 0x4,
    }
}
