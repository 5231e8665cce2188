/*
 * Declares the read-only interfaces through which an event of any schema version is read. An event
 * gives its camera, type, objects and zones, a zone gives its points, and the remaining interfaces
 * only mark the parts.
 */
namespace SelvoVan.XmlObjectInterfaceVersion1_2
{
    public interface IEventTime
    {
        string GetFormattedDateTime(string dateTimeFormat);
        string GetFormattedAcknowledgedDateTime(string dateTimeFormat);
    }

    /// <summary>
    /// Read-only view of an alarm event, whatever its schema version.
    /// </summary>
    public interface IEvent : IEventTime
    {
        ICamera Camera { get; }
        IEventType EventType { get; }
        /// <summary>
        /// In Event1_2 these are the first and second entries of GetObjects, or null when absent;
        /// the matching Type and Id texts are then empty.
        /// </summary>
        IObject Object1 { get; }
        IObject Object2 { get; }
        string Object1Type { get; }
        string Object2Type { get; }
        string Object1Id { get; }
        string Object2Id { get; }
        string CameraName { get; }

        IObject[] GetObjects();
        IZone[] GetZones();
    }

    public interface IObject
    {
        IObjectClass ObjectClass { get; }
        IRectangle BoundingBox { get; }
        IEllipse Ellipse { get; }
    }

    public interface IZone
    {
        IZoneType ZoneType { get; }

        IPoint[] GetPoints();
    }

    public interface ICamera
    {
    }

    public interface IEventType
    {
    }

    public interface IZoneType
    {
    }

    public interface IPoint
    {
    }

    public interface IObjectClass
    {
    }

    public interface IRectangle
    {
    }

    public interface IEllipse
    {
    }
}
