/*
 * Loads one event from the XML file named by the first argument and prints its camera, time,
 * severity, objects and zones through the IEvent view. When a second file is given, its bytes are
 * handed to the event as an image, the image size is printed, the image is moved into the binary
 * store, and it is decoded back from there. Running with no arguments fails at args[0] with
 * IndexOutOfRangeException.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using SelvoVan.ArgusObjects;
using SelvoVan.CommonClasses;
using SelvoVan.XmlObjectInterfaceVersion1_2;

namespace Example
{
    /// <summary>
    /// Reads a 1.2 event from the XML file named first and prints it; an image file named second
    /// is handed to the event and moved into the binary store.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Event1_2 alarm;
            using (FileStream file = File.OpenRead(args[0]))
            {
                alarm = (Event1_2)new XmlSerializer(typeof(Event1_2)).Deserialize(file);
            }

            IEvent view = alarm;
            Console.WriteLine("Event:    {0}", alarm);
            Console.WriteLine("Camera:   {0}", view.CameraName);
            Console.WriteLine("Time:     {0}", view.GetFormattedDateTime("yyyy-MM-dd HH:mm:ss"));
            Console.WriteLine("Severity: {0}, alarm: {1}", alarm.Severity, alarm.Alarm);
            Console.WriteLine("Object 1: {0} (id {1})", view.Object1Type, view.Object1Id);
            Console.WriteLine("Object 2: {0} (id {1})", view.Object2Type, view.Object2Id);
            // GetZones may return null, which is treated as no zones; a zone whose GetPoints
            // returns null prints 0 points.
            foreach (IZone zone in view.GetZones() ?? new IZone[0])
            {
                IPoint[] points = zone.GetPoints();
                Console.WriteLine("Zone:     {0}, {1} points", zone.ZoneType, points == null ? 0 : points.Length);
            }

            if (args.Length > 1)
            {
                alarm.AddBinaryObject(new HttpMessageObjectBinary { Content = File.ReadAllBytes(args[1]) });
                // The image is read before ConvertToBde, because after the move Image returns
                // null, as the tests assert.
                using (Image image = alarm.Image)
                {
                    Console.WriteLine("Image:    {0}x{1}", image.Width, image.Height);
                }
                alarm.ConvertToBde();
                Console.WriteLine("Stored:   {0}", alarm.BDEImageFileName);
                using (Image image = alarm.GetBDEImage())
                {
                    Console.WriteLine("Read back: {0}x{1}", image.Width, image.Height);
                }
            }
        }
    }
}
