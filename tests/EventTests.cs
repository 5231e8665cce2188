/*
 * Checks the event classes against XML and images. Events are parsed from strings or from an
 * event.xml file in the working directory, written out and read back, read through the IEvent view
 * with parts missing, given PNG images made in memory, moved into the binary store, copied with
 * BinaryFormatter and fed a bad timecode. The helpers at the top wrap the XML root, serialize
 * events and make images for all the tests.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using SelvoVan.CommonClasses;
using SelvoVan.XmlObjectInterfaceVersion1_2;
using Xunit;

namespace SelvoVan.ArgusObjects.Tests
{
    public class EventTests
    {
        static T FromXml<T>(string xml)
        {
            // XML that is malformed or does not fit T makes the serializer throw
            // InvalidOperationException.
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        static string ToXml(EventBase value)
        {
            StringWriter writer = new StringWriter();
            // The serializer is built for the runtime type, since one built for EventBase rejects
            // a derived instance it was not told about.
            new XmlSerializer(value.GetType()).Serialize(writer, value);
            return writer.ToString();
        }

        static Event1_2 Read(string body)
        {
            // Wraps the body in an event root in the 1.2 namespace, so each test supplies only the
            // child elements.
            return FromXml<Event1_2>("<event xmlns=\"http://www.selvovan.com/schema/1.2\">" + body + "</event>");
        }

        static byte[] Png(int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                // A new Bitmap is blank; only its size matters here, and the bytes are copied out
                // before the stream is disposed.
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        [Fact]
        public void ReadsEachSchemaVersionAndEveryField()
        {
            // The body starts with > to close the start tag, because each root below ends on its
            // namespace attribute. The namespace alone decides SchemaVersion, and the unversioned
            // one gives 0.
            string body = "><severity>4</severity></event>";
            Assert.Equal(1.0f, FromXml<Event1_0>("<event xmlns=\"http://www.selvovan.com/schema/1.0\"" + body).SchemaVersion);
            Assert.Equal(1.1f, FromXml<Event1_1>("<event xmlns=\"http://www.selvovan.com/schema/1.1\"" + body).SchemaVersion);
            Assert.Equal(1.2f, FromXml<Event1_2>("<event xmlns=\"http://www.selvovan.com/schema/1.2\"" + body).SchemaVersion);
            Event unversioned = FromXml<Event>("<event xmlns=\"http://www.selvovan.com/schema\"" + body);
            Assert.Equal(0f, unversioned.SchemaVersion);
            Assert.Equal(4, unversioned.Severity);

            // event.xml must be in the working directory for this part to run.
            Event1_2 alarm = FromXml<Event1_2>(File.ReadAllText("event.xml"));
            Assert.Equal(3, alarm.Camera.Number);
            Assert.Equal("Gate North", alarm.Camera.Name);
            Assert.Equal(5, alarm.EventType.Id);
            Assert.Equal("Intrusion", alarm.EventType.Description);
            Assert.Equal(2, alarm.Severity);
            Assert.True(alarm.Alarm);
            Assert.Equal(new DateTime(2026, 11, 2, 14, 30, 5, DateTimeKind.Utc), alarm.TimeCode);
            // The kind is checked separately, because DateTime equality ignores Kind.
            Assert.Equal(DateTimeKind.Utc, alarm.TimeCode.Kind);
            Assert.Equal(2, alarm.Objects.Length);
            Object second = alarm.Objects[1];
            Assert.Equal(43, second.TrackId);
            Assert.False(second.Valid);
            Assert.True(alarm.Objects[0].Valid);
            Assert.Equal("Vehicle", second.ObjectClass.Description);
            // Boxes are compared as X, Y, Width, Height arrays, so one assert covers all four
            // attributes.
            Assert.Equal(new[] { 100, 80, 120, 70 }, new[] { second.BoundingBox.X, second.BoundingBox.Y, second.BoundingBox.Width, second.BoundingBox.Height });
            Assert.Equal(new[] { 105, 85, 110, 60 }, new[] { second.Ellipse.X, second.Ellipse.Y, second.Ellipse.Width, second.Ellipse.Height });
            Zone zone = Assert.Single(alarm.Zones);
            Assert.Equal(1, zone.ZoneId);
            Assert.Equal(ZoneTypeId.Restricted, zone.ZoneType.ZoneTypeId);
            Assert.Equal(4, zone.Points.Length);
            Assert.Equal(320, zone.Points[2].X);
            Assert.Equal(240, zone.Points[2].Y);
        }

        [Fact]
        public void WritesAnEventThatReadsBackTheSame()
        {
            // The time carries 250 ms and the Local kind, so the read-back checks that neither the
            // milliseconds nor the kind is lost.
            Event1_1 original = new Event1_1
            {
                Camera = new Camera(7) { Name = "Dock" },
                EventType = new EventType(9) { Description = "Loitering" },
                Severity = 3,
                Alarm = true,
                TimeCode = new DateTime(2026, 1, 31, 23, 59, 58, 250, DateTimeKind.Local),
                Objects = new[] { new Object { TrackId = 5, Valid = false, ObjectClass = new AEObjects.ObjectClass { Description = "Bag" },
                    BoundingBox = new AEObjects.Rectangle { X = 1, Y = 2, Width = 3, Height = 4 }, Ellipse = new AEObjects.Ellipse { X = 5, Y = 6, Width = 7, Height = 8 } } },
                Zones = new[] { new Zone { ZoneId = 2, ZoneType = new ZoneType { ZoneTypeId = ZoneTypeId.Fence }, Points = new[] { new Point(9, 10) } } }
            };

            string xml = ToXml(original);
            // Booleans are written as yes and no text, not as true and false.
            Assert.Contains("<isAlarm>yes</isAlarm>", xml);
            Assert.Contains("<isValid>no</isValid>", xml);

            Event1_1 copy = FromXml<Event1_1>(xml);
            Assert.Equal("Dock", copy.Camera.Name);
            Assert.Equal(7, copy.Camera.Number);
            Assert.Equal(9, copy.EventType.Id);
            // The event's ToString gives its type description, and an object's ToString gives its
            // class description.
            Assert.Equal("Loitering", copy.ToString());
            Assert.Equal(3, copy.Severity);
            Assert.True(copy.Alarm);
            Assert.Equal(original.TimeCode, copy.TimeCode);
            Assert.Equal(DateTimeKind.Local, copy.TimeCode.Kind);
            Object item = Assert.Single(copy.Objects);
            Assert.Equal(5, item.TrackId);
            Assert.False(item.Valid);
            Assert.Equal("Bag", item.ToString());
            Assert.Equal(4, item.BoundingBox.Height);
            Assert.Equal(7, item.Ellipse.Width);
            Zone zone = Assert.Single(copy.Zones);
            Assert.Equal(ZoneTypeId.Fence, zone.ZoneType.ZoneTypeId);
            Assert.Equal(10, zone.Points[0].Y);
        }

        [Fact]
        public void TheEventViewCopesWithMissingObjectsCamerasAndTimes()
        {
            IEvent two = Read("<camera><number>2</number></camera><objects><object><trackID>1</trackID><objectClass>Person</objectClass></object>"
                + "<object><trackID>8</trackID><objectClass>Car</objectClass></object></objects><timecode>2026-03-04T05:06:07</timecode>");
            // Object1 and Object2 take the first two objects in document order; the ids are the
            // track ids as text.
            Assert.Equal(new[] { "Person", "1", "Car", "8" }, new[] { two.Object1Type, two.Object1Id, two.Object2Type, two.Object2Id });
            Assert.Same(two.GetObjects()[1], two.Object2);
            // With no name, the camera number is shown.
            Assert.Equal("2", two.CameraName);
            Assert.Equal("2026-03-04 05:06", two.GetFormattedDateTime("yyyy-MM-dd HH:mm"));
            // An acknowledged time that was never set formats as an empty string.
            Assert.Equal(string.Empty, two.GetFormattedAcknowledgedDateTime("yyyy"));

            Event1_2 one = Read("<camera><number>4</number><name>Lobby</name></camera><objects><object><trackID>3</trackID></object></objects>");
            one.AcknowledgedTimeCode = new DateTime(2026, 5, 6);
            IEvent view = one;
            Assert.NotNull(view.Object1);
            Assert.Null(view.Object2);
            // An object without objectClass gives an empty type, and a missing second object gives
            // an empty type and id.
            Assert.Equal(new[] { "", "3", "", "" }, new[] { view.Object1Type, view.Object1Id, view.Object2Type, view.Object2Id });
            Assert.Equal("Lobby", view.CameraName);
            Assert.Equal("2026-05-06", view.GetFormattedAcknowledgedDateTime("yyyy-MM-dd"));
            Assert.Equal(string.Empty, view.GetFormattedDateTime("yyyy"));

            IEvent none = Read("<camera><number>0</number><name>Hidden</name></camera>");
            Assert.Null(none.Object1);
            Assert.Equal(string.Empty, none.Object1Id);
            // Camera number 0 gives an empty name even though a name is present.
            Assert.Equal(string.Empty, none.CameraName);
        }

        [Fact]
        public void AnImageHandedInDecodesFromAFreshStreamEachTime()
        {
            byte[] png = Png(5, 3);
            Event1_2 alarm = new Event1_2();
            alarm.AddBinaryObject(new HttpMessageObjectBinary { Content = png });
            using (Image image = alarm.Image)
            {
                Assert.Equal(new Size(5, 3), image.Size);
            }
            Stream first = alarm.ImageStream;
            // Moving the first stream leaves the next one at position 0, so each call returns a
            // new stream.
            first.ReadByte();
            Assert.Equal(0, alarm.ImageStream.Position);

            // A null binary object leaves the held buffer as it was, the very same array instance.
            alarm.AddBinaryObject(null);
            Assert.Same(png, alarm.GetImageBuffer());
        }

        [Fact]
        public void ConvertToBdeMovesTheImageIntoTheStore()
        {
            Event1_2 alarm = new Event1_2();
            alarm.SetBufferImage(Png(6, 2));
            alarm.ConvertToBde();

            // After ConvertToBde, the buffer and Image are both null, and the bytes live only in a
            // file under BinaryDatabase in the temporary folder.
            Assert.Null(alarm.GetImageBuffer());
            Assert.Null(alarm.Image);
            Assert.True(File.Exists(alarm.BDEImageFileName));
            Assert.Equal(Path.Combine(Path.GetTempPath(), "BinaryDatabase"), Path.GetDirectoryName(alarm.BDEImageFileName));
            using (Image image = alarm.GetBDEImage())
            {
                Assert.Equal(new Size(6, 2), image.Size);
            }
        }

        [Fact]
        public void ABinaryCopyKeepsFieldsAndImageButNoStoreEntry()
        {
            // isAlarm is written Yes with a capital letter and still reads as true.
            Event1_2 alarm = Read("<camera><number>1</number></camera><eventType type=\"2\">Motion</eventType><isAlarm>Yes</isAlarm>"
                + "<objects><object><trackID>6</trackID><objectClass>Dog</objectClass></object></objects>");
            byte[] png = Png(2, 2);
            alarm.SetBufferImage(png);
            alarm.ConvertToBde();
            // The buffer is set again after the move, so the event holds both a store entry and a
            // buffer before it is copied.
            alarm.SetBufferImage(png);

            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, alarm);
            stream.Position = 0;
            Event1_2 copy = (Event1_2)formatter.Deserialize(stream);

            Assert.Equal("Motion", copy.ToString());
            Assert.True(copy.Alarm);
            Assert.Equal(1.2f, copy.SchemaVersion);
            Assert.Equal("Dog", copy.Object1Type);
            Assert.Equal(png, copy.GetImageBuffer());
            // The copy keeps the buffer but not the store entry, so reading the file name throws.
            Assert.Throws<NullReferenceException>(() => copy.BDEImageFileName);
        }

        [Fact]
        public void ZoneTypesReadByNumber()
        {
            Event1_2 alarm = Read("<zones><zone><zoneType type=\"3\" /></zone><zone><zoneType type=\"99\" /></zone></zones>");
            // Type 3 maps to ZoneTypeId.Direction, whose name ToString returns.
            Assert.Equal(ZoneTypeId.Direction, alarm.Zones[0].ZoneType.ZoneTypeId);
            Assert.Equal("Direction", alarm.GetZones()[0].ZoneType.ToString());
            Assert.Equal(99, alarm.Zones[1].ZoneType.Type);
            // 99 has no named member, so the raw number is kept and ToString gives its digits.
            Assert.Equal("99", alarm.Zones[1].ZoneType.ToString());
        }

        [Fact]
        public void ATimecodeThatIsNoDateFailsDeserialization()
        {
            // The serializer wraps the FormatException from the bad time text in an
            // InvalidOperationException.
            Exception error = Assert.Throws<InvalidOperationException>(() => Read("<timecode>yesterday</timecode>"));
            Assert.IsType<FormatException>(error.InnerException);
        }
    }
}
