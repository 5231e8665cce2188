using SelvoVan.XmlObjectInterfaceVersion1_2;

namespace SelvoVan.AEObjects
{
    /// <summary>
    /// The class of a detected object; its name is the element's text, e.g.
    /// &lt;objectClass&gt;Person&lt;/objectClass&gt;.
    /// </summary>
    [System.Serializable]
    public class ObjectClass : IObjectClass
    {
        private string description;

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

    /// <summary>
    /// A box written with the attributes x, y, width and height, e.g.
    /// &lt;boundingBox x="10" y="20" width="30" height="40"/&gt;.
    /// </summary>
    [System.Serializable]
    public class Rectangle : IRectangle
    {
        int x;
        int y;
        int width;
        int height;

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

        [System.Xml.Serialization.XmlAttribute("width")]
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("height")]
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }
    }

    /// <summary>
    /// An ellipse, given by the box that bounds it and written with the same attributes.
    /// </summary>
    [System.Serializable]
    public class Ellipse : Rectangle, IEllipse
    {
    }
}
