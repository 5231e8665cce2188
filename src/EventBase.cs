/*
 * Models one detection event for XML serialization, with its camera, event type, severity, alarm
 * flag, time, tracked objects and zones. Each typed property sits alongside either a string
 * property that carries it as an XML element or an explicit interface member that hides it from
 * XML. A snapshot image starts as an in-memory byte buffer. ConvertToBde moves it into a
 * BinaryDatabase entry, after which the buffer-based accessors return null and only GetBDEImage
 * and BDEImageFileName reach it. The concrete subclasses differ only in the XML root namespace and
 * the SchemaVersion they set.
 */
using System;
using System.Drawing;
using System.IO;
using SelvoVan.CommonClasses;
using SelvoVan.CommonXmlObjects;
using SelvoVan.XmlObjectInterfaceVersion1_2;

namespace SelvoVan.ArgusObjects
{
    [Serializable]
    public abstract class EventBase : AERootObject, IAEBinaryContainer, IEvent
    {
        public const string ElementName = "event";
        /// <summary>
        /// Raw image bytes; null when no image was supplied or after ConvertToBde has handed them
        /// to the binary database.
        /// </summary>
        private byte[] imageBuffer;
        /// <summary>
        /// Excluded from binary serialization, and as a private field XmlSerializer skips it too,
        /// so a deserialized event never carries its BDE entry.
        /// </summary>
        [NonSerialized]
        private BinaryDatabaseEntry bde;
        private Camera camera;
        private EventType eventType;
        private int severity;
        private bool alarm;
        private DateTime timeCode;
        private DateTime acknowledgedTimeCode;
        private string status;

        [System.Xml.Serialization.XmlArray("objects")]
        [System.Xml.Serialization.XmlArrayItem("object")]
        public Object[] Objects;

        [System.Xml.Serialization.XmlArray("zones")]
        [System.Xml.Serialization.XmlArrayItem("zone")]
        public Zone[] Zones;

        public Image Image
        {
            // Decodes a new Image on every call. The stream is not disposed here because GDI+
            // reads from it for as long as the Image lives.
            get { return ImageStream == null ? null : Image.FromStream(ImageStream); }
        }

        public Stream ImageStream
        {
            get
            {
                // Each call wraps the same array in a fresh MemoryStream, so callers get
                // independent read positions without the bytes being copied.
                return imageBuffer != null ? new MemoryStream(imageBuffer) : null;
            }
        }

        public override string ToString()
        {
            return eventType.Description;
        }

        #region Properties

        [System.Xml.Serialization.XmlElement("camera")]
        public Camera Camera {
            get {
                return camera;
            }
            set {
                camera = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        ICamera IEvent.Camera
        {
            get
            {
                return Camera;
            }
        }


        [System.Xml.Serialization.XmlElement("eventType")]
        public EventType EventType {
            get {
                return eventType;
            }
            set {
                eventType = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        IEventType IEvent.EventType
        {
            get
            {
                return EventType;
            }
        }

        [System.Xml.Serialization.XmlElement("severity")]
        public int Severity {
            get {
                return severity;
            }
            set {
                severity = value;
            }
        }

        /// <summary>
        /// Kept out of XML; the isAlarm element goes through IsAlarmString, and both properties
        /// read and write the same alarm field.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Alarm {
            get {
                return alarm;
            }
            set {
                alarm = value;
            }
        }

        [System.Xml.Serialization.XmlElement("isAlarm")]
        public string IsAlarmString
        {
            get
            {
                // Alarm is written as the yes/no text from XmlParser rather than as an XML
                // boolean, and StringToBool turns it back on read.
                return XmlParser.BoolToYesNoString(alarm);
            }
            set
            {
                alarm = XmlParser.StringToBool(value);
            }
        }

        /// <summary>
        /// Like Alarm, the DateTime is hidden from XML, and TimeCodeString carries it as the
        /// timecode element.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime TimeCode {
            get {
                return timeCode;
            }
            set {
                timeCode = value;
            }
        }

        [System.Xml.Serialization.XmlElement("timecode")]
        public string TimeCodeString
        {
            get
            {
                return XmlParser.DateTimeToTimeString(timeCode);
            }
            set
            {
                timeCode = XmlParser.TimeStringToDateTime(value);
            }
        }

        /// <summary>
        /// AcknowledgedTimeCode and Status are XmlIgnore and have no string counterpart, so neither
        /// appears in serialized XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime AcknowledgedTimeCode {
            get {
                return acknowledgedTimeCode;
            }
            set {
                acknowledgedTimeCode = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Status {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        #endregion

        public IObject[] GetObjects()
        {
            // Hands back the public array itself as IObject[], so changes a caller makes to its
            // elements show up in Objects.
            return Objects;
        }

        public IZone[] GetZones()
        {
            return Zones;
        }

        #region Image Functions

        public void SetBufferImage(byte[] buffer)
        {
            imageBuffer = buffer;
        }

        /// <summary>
        /// Call this only after the image bytes have been set. Clearing the buffer afterwards is
        /// what makes Image, ImageStream and GetImageBuffer return null from then on.
        /// </summary>
        public void ConvertToBde()
        {
            bde = BinaryDatabase.Write(imageBuffer);
            imageBuffer = null;
        }

        public byte[] GetImageBuffer()
        {
            return imageBuffer;
        }

        public Image GetBDEImage()
        {
            return BinaryDatabase.GetImage(bde);
        }

        /// <summary>
        /// Valid only after ConvertToBde; before that bde is null and reading FileName throws
        /// NullReferenceException.
        /// </summary>
        public string BDEImageFileName
        {
            get { return bde.FileName; }
        }

        #endregion

        #region IEvent Members

        /// <summary>
        /// Private helper. It returns null when Objects is null or empty or the index is out of
        /// range, so the Object1/Object2 properties below never index past the array.
        /// </summary>
        IObject GetObject(int index)
        {
            if (Objects != null && Objects.Length>0)
                if (index >= 0 && index < Objects.Length)
                    return Objects[index];
            return null;
        }

        public IObject Object1
        {
            get { return GetObject(0); }
        }

        public IObject Object2
        {
            get { return GetObject(1); }
        }

        public string Object1Type
        {
            get
            {
                // The guard also covers a null element at that slot. For example, with a single
                // object Object2Type returns an empty string.
                if (null == GetObject(0))
                    return string.Empty;
                return Objects[0].ToString();
            }
        }

        public string Object2Type
        {
            get
            {
                if (null == GetObject(1))
                    return string.Empty;
                return Objects[1].ToString();
            }
        }

        public string Object1Id
        {
            get
            {
                if (null == GetObject(0))
                    return string.Empty;
                // Object.Description falls back to the track ID when no description was set, so
                // this shows a number for objects read from XML.
                return Objects[0].Description;
            }
        }

        public string Object2Id
        {
            get
            {
                if (null == GetObject(1))
                    return string.Empty;
                return Objects[1].Description;
            }
        }


        public string CameraName
        {
            get
            {
                // A camera whose number is 0 or negative counts as absent even if it has a name.
                // For example, Camera(0) with Name "Gate" gives an empty string.
                if (null != this.Camera && this.Camera.Number > 0)
                {
                    return this.Camera.ToString();
                }
                return String.Empty;

            }
        }

        #endregion

        #region IEventTime Members

        public string GetFormattedDateTime(string dateTimeFormat)
        {
            // An unset DateTime equals DateTime.MinValue, so an event without a time formats as an
            // empty string rather than year 1.
            if (timeCode > DateTime.MinValue)
            {
                return timeCode.ToString(dateTimeFormat);
            }
            return string.Empty;
        }

        public string GetFormattedAcknowledgedDateTime(string dateTimeFormat)
        {
            if (acknowledgedTimeCode > DateTime.MinValue)
            {
                return acknowledgedTimeCode.ToString(dateTimeFormat);
            }
            return string.Empty;
        }

        #endregion

        #region IAEBinaryContainer Members

        public void AddBinaryObject(HttpMessageObjectBinary httpMessageObjectBinary)
        {
            // A null message is ignored. Otherwise its Content replaces any earlier buffer, which
            // is why ConvertToBde must come after this call.
            if (null != httpMessageObjectBinary)
            {
                SetBufferImage(httpMessageObjectBinary.Content);
            }
        }

        #endregion
    }

    /// <summary>
    /// Sets SchemaVersion in the constructor so the object records the schema version of the
    /// namespace it was read from or written to.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot(Namespace = "http://www.selvovan.com/schema/1.0", ElementName = EventBase.ElementName)]
    public class Event1_0 : EventBase
    {
        public Event1_0()
        {
            SchemaVersion = 1.0f;
        }
    }

    [Serializable]
    [System.Xml.Serialization.XmlRoot(Namespace = "http://www.selvovan.com/schema/1.1", ElementName = EventBase.ElementName)]
    public class Event1_1 : EventBase
    {
        public Event1_1()
        {
            SchemaVersion = 1.1f;
        }
    }

    [Serializable]
    [System.Xml.Serialization.XmlRoot(Namespace = "http://www.selvovan.com/schema/1.2", ElementName = EventBase.ElementName)]
    public class Event1_2 : EventBase
    {
        public Event1_2()
        {
            SchemaVersion = 1.2f;
        }
    }

    /// <summary>
    /// Unversioned form: it uses the bare schema namespace and sets no SchemaVersion, leaving
    /// whatever the base class holds.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot(Namespace = "http://www.selvovan.com/schema", ElementName = EventBase.ElementName)]
    public class Event : EventBase
    {
    }
}
