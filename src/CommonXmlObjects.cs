using System;
using System.Xml;
using SelvoVan.CommonClasses;

namespace SelvoVan.CommonXmlObjects
{
    /// <summary>
    /// Converts values to and from the text that the event XML holds.
    /// </summary>
    public static class XmlParser
    {
        public static string BoolToYesNoString(bool value)
        {
            return value ? "yes" : "no";
        }

        /// <summary>
        /// True for "yes" in any letter case; anything else, null included, is false.
        /// </summary>
        public static bool StringToBool(string value)
        {
            return string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase);
        }

        public static string DateTimeToTimeString(DateTime dateTime)
        {
            return XmlConvert.ToString(dateTime, XmlDateTimeSerializationMode.RoundtripKind);
        }

        /// <summary>
        /// Reads xs:dateTime text, keeping its kind; text that is no date throws FormatException.
        /// </summary>
        public static DateTime TimeStringToDateTime(string timeString)
        {
            return XmlConvert.ToDateTime(timeString, XmlDateTimeSerializationMode.RoundtripKind);
        }
    }

    [Serializable]
    public abstract class AERootObject
    {
        private float schemaVersion;

        /// <summary>
        /// Kept out of XML: the namespace of the root element carries the version.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public float SchemaVersion
        {
            get
            {
                return schemaVersion;
            }
            set
            {
                schemaVersion = value;
            }
        }
    }

    /// <summary>
    /// An object that takes the binary parts of an HTTP message.
    /// </summary>
    public interface IAEBinaryContainer
    {
        void AddBinaryObject(HttpMessageObjectBinary httpMessageObjectBinary);
    }
}
