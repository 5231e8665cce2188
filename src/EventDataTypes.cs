/*
 * Defines the value types carried inside an event's XML: zone kinds, cameras, polygon zones,
 * points, event types and tracked objects. Each class exposes concrete properties that
 * XmlSerializer maps to elements, attributes or text. Where an interface wants an interface type,
 * an explicit member returns the same field under that type and is marked XmlIgnore. Enum and bool
 * values travel as an int attribute or a yes/no string and are converted in the property
 * accessors.
 */
using SelvoVan.AEObjects;
using SelvoVan.CommonXmlObjects;
using SelvoVan.XmlObjectInterfaceVersion1_2;

namespace SelvoVan.ArgusObjects
{
    /// <summary>
    /// Values after None are numbered implicitly, from Restricted = 1 through Crowd = 24. They are
    /// the integers written in the zone type attribute, so inserting or reordering members changes
    /// what existing XML means.
    /// </summary>
    public enum ZoneTypeId
    {
        Unknown = -1,
        None = 0,
        Restricted,
        Counting,
        Direction,
        Stopsign,
        Uturn,
        Exclusion,
        Deposit,
        Handicapped,
        Shoulder,
        LoadingDock,
        RailroadCrossing,
        CarLaneCounter,
        TrafficCounting,
        ObjectBlock,
        Fence,
        Trespass,
        TrainTrack,
        Theft,
        Detection,
        Target,
        Inside,
        Outside,
        InsideOrOutside,
        Crowd
    };

    [System.Serializable]
    public class ZoneType : IZoneType
    {
        private ZoneTypeId zoneType;

        [System.Xml.Serialization.XmlIgnore]
        public ZoneTypeId ZoneTypeId
        {
            get
            {
                return zoneType;
            }
            set
            {
                zoneType = value;
            }
        }

        /// <summary>
        /// Carries the enum as its integer in the type attribute. ZoneTypeId itself is XmlIgnore,
        /// so both properties share the zoneType field.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("type")]
        public int Type
        {
            get
            {
                return (int)zoneType;
            }
            set
            {
                // The cast does not check range. For example, 99 is stored as is, and ToString
                // then yields "99" rather than a member name.
                zoneType = (ZoneTypeId)value;
            }
        }

        public override string ToString()
        {
            return ZoneTypeId.ToString();
        }
    }

    [System.Serializable]
    public class Camera : ICamera
    {
        private int number;
        /// <summary>
        /// Starts empty so a camera with no name element in its XML falls back to its number in
        /// ToString.
        /// </summary>
        private string name = string.Empty;

        public Camera()
        {
        }

        public Camera(int number)
        {
            this.number = number;
        }

        [System.Xml.Serialization.XmlElement("number")]
        public int Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        [System.Xml.Serialization.XmlElement("name")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public override string ToString()
        {
            // For example, new Camera(3) with no name gives "3", and once Name is "Lobby" it gives
            // "Lobby".
            if (name != string.Empty)
                return name;
            return number.ToString();
        }
    }

    [System.Serializable]
    public class Zone : IZone
    {
        private int zoneId;
        private ZoneType zoneType;

        /// <summary>
        /// Polygon vertices of the zone; XmlSerializer writes them as a points element holding one
        /// point element per entry.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("point")]
        [System.Xml.Serialization.XmlArray("points")]
        public Point[] Points;

        [System.Xml.Serialization.XmlElement("zoneID")]
        public int ZoneId
        {
            get
            {
                return zoneId;
            }
            set
            {
                zoneId = value;
            }
        }

        [System.Xml.Serialization.XmlElement("zoneType")]
        public ZoneType ZoneType
        {
            get
            {
                return zoneType;
            }
            set
            {
                zoneType = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        IZoneType IZone.ZoneType
        {
            get
            {
                return ZoneType;
            }
        }

        public IPoint[] GetPoints()
        {
            // Array covariance returns the same Point[] typed as IPoint[]. Storing a non-Point
            // IPoint into it throws ArrayTypeMismatchException.
            return Points;
        }
    }

    [System.Serializable]
    public class Point : IPoint
    {
        int x;
        int y;

        public Point() { }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Both coordinates are XML attributes of the point element rather than child elements.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("x")]
        public int X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("y")]
        public int Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }
    }

    [System.Serializable]
    public class EventType : IEventType
    {
        private int id;
        private string description;

        public EventType()
        {
        }

        public EventType(int id)
        {
            this.id = id;
        }

        [System.Xml.Serialization.XmlAttribute("type")]
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// The description is the element's inner text, while Id travels as its type attribute.
        /// </summary>
        [System.Xml.Serialization.XmlText]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public override string ToString()
        {
            return Description;
        }
    }

    [System.Serializable]
    public class Object : IObject
    {
        private string description = string.Empty;
        private int trackId;
        private bool valid;

        private ObjectClass objectClass;
        private Rectangle boundingBox;
        private Ellipse ellipse;

        public override string ToString()
        {
            // Gives the object class's text, or an empty string with no class;
            // EventBase.Object1Type and Object2Type show this value.
            if (null != objectClass)
                return objectClass.ToString();
            return string.Empty;
        }

        [System.Xml.Serialization.XmlElement("trackID")]
        public int TrackId
        {
            get
            {
                return trackId;
            }
            set
            {
                trackId = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Description
        {
            get
            {
                // Description is XmlIgnore, so objects read from XML show their track ID. For
                // example, trackId 7 with no description gives "7".
                return description != string.Empty ? description : trackId.ToString();
            }
            set
            {
                description = value;
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public bool Valid
        {
            get
            {
                return valid;
            }
            set
            {
                valid = value;
            }
        }

        /// <summary>
        /// The isValid element carries Valid as yes/no text, and both properties share the valid
        /// field.
        /// </summary>
        [System.Xml.Serialization.XmlElement("isValid")]
        public string IsValidString
        {
            get
            {
                return XmlParser.BoolToYesNoString(valid);
            }
            set
            {
                valid = XmlParser.StringToBool(value);
            }
        }

        [System.Xml.Serialization.XmlElement("objectClass")]
        public ObjectClass ObjectClass
        {
            get
            {
                return objectClass;
            }
            set
            {
                objectClass = value;
            }
        }

        /// <summary>
        /// This and the next two explicit members return the same fields as the public properties,
        /// only typed as the interfaces IObject requires.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        IObjectClass IObject.ObjectClass
        {
            get
            {
                return objectClass;
            }
        }

        [System.Xml.Serialization.XmlElement("boundingBox")]
        public Rectangle BoundingBox
        {
            get
            {
                return boundingBox;
            }
            set
            {
                boundingBox = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        IRectangle IObject.BoundingBox
        {
            get
            {
                return boundingBox;
            }
        }

        [System.Xml.Serialization.XmlElement("ellipse")]
        public Ellipse Ellipse
        {
            get
            {
                return ellipse;
            }
            set
            {
                ellipse = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        IEllipse IObject.Ellipse
        {
            get
            {
                return ellipse;
            }
        }
    }
}
