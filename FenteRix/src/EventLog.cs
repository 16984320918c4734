/*
 * Reads and writes the server's event log. EventLog takes the camera list from a CredentialCommand
 * when it is built. Each query then sends event-log parameters through ExecuteCommand, and
 * ParseLog turns every EVENT element into an Event linked to the camera with the same object id.
 * AddEvent creates an entry and keeps nothing from the reply beyond the error check. Events come
 * from NewEvent and are filled either by LoadFromXml or by setting properties before AddEvent.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Web;

namespace FenteRix
{
  public class Event
  {
    private int m_objectId;
    private DateTime m_utcStartTime;
    private DateTime m_utcEndTime;
    private string m_message;
    private Int32 m_eventId;
    private Camera m_nordevanCamera;
    private NordevanSession m_session;


    private Event(NordevanSession Session)
    {
      m_session = Session;
    }


    public Int32 EventId
    {
      get { return m_eventId; }
      set { m_eventId = value; }
    }


    public int ObjectId
    {
      get{return m_objectId;}
      set{m_objectId = value;}
    }


    public DateTime UtcStartTime
    {
      get{return m_utcStartTime;}
      set{m_utcStartTime = value;}
    }


    public DateTime UtcEndTime
    {
      get{return m_utcEndTime;}
      set{m_utcEndTime = value;}
    }


    public string Message
    {
      get{return m_message;}
      set{m_message = value;}
    }


    public Camera NordevanCamera
    {
      get{ return m_nordevanCamera; }
    }


    /// <summary>
    /// A linear search that returns the first camera with that Id, or null when there is none,
    /// which leaves NordevanCamera null.
    /// </summary>
    private Camera FindCameraById(Int32 ObjId, List<Camera> Cameras)
    {
      foreach (Camera cam in Cameras)
      {
        if (cam.Id == ObjId)
        {
          return cam;
        }
      }
      return null;
    }


    /// <summary>
    /// All five attributes must be present, since a missing one throws NullReferenceException.
    /// Unparsable numbers or times throw FormatException, and the times are read with
    /// DateTime.Parse in the current culture.
    /// </summary>
    internal void LoadFromXml(XmlNode EventNode, List<Camera> NordevanCameras)
    {
      m_message = EventNode.Attributes["MESSAGE"].Value;
      m_objectId = Int32.Parse(EventNode.Attributes["OBJID"].Value);
      m_utcStartTime = DateTime.Parse(EventNode.Attributes["UTC_FROM"].Value);
      m_utcEndTime = DateTime.Parse(EventNode.Attributes["UTC_TO"].Value);
      m_eventId = Int32.Parse(EventNode.Attributes["ID"].Value);
      m_nordevanCamera = FindCameraById(m_objectId, NordevanCameras);
    }


    public static Event NewEvent(NordevanSession Session)
    {
      return new Event(Session);
    }
  }


  public class EventLog : APICommand
  {
    private List<Camera> m_cameras;
    private String m_timeFormat = "yyyy-MM-dd_HH-mm-ss";


    /// <summary>
    /// The camera list is taken once here and kept by reference for every later parse.
    /// </summary>
    private EventLog(NordevanSession Session)
      : base(Session)
    {
      CredentialCommand credCommand = CredentialCommand.NewCredentialCommand(Session);
      m_cameras = credCommand.Cameras;
    }

    public void AddEvent(Event NordevanEvent)
    {
      using var client = m_session.GetConfiguredWebClient();

      client.QueryString.Add("modify", "create");
      // Only the message is URL-encoded here. The event time is fixed to NOW, and start and end
      // are formatted with m_timeFormat with no zone conversion.
      client.QueryString.Add("message", HttpUtility.UrlEncode(NordevanEvent.Message));
      client.QueryString.Add("utc_event", "NOW");
      client.QueryString.Add("utc_from", NordevanEvent.UtcStartTime.ToString(m_timeFormat));
      client.QueryString.Add("utc_to", NordevanEvent.UtcEndTime.ToString(m_timeFormat));
      client.QueryString.Add("objid", NordevanEvent.ObjectId.ToString());

      ExecuteCommand(client, BaseUrl + Resources.EventLogUrl);
    }

    
    public List<Event> QueryLog(EventLogAggregate Aggregate, DateTime UtcStartTime, DateTime UtcEndTime, Int32 ObjectId)
    {
      using var client = m_session.GetConfiguredWebClient();


      // The aggregate's enum name, lower-cased, becomes the return value.
      client.QueryString.Add("return", Aggregate.ToString().ToLower());
      client.QueryString.Add("utc_from", UtcStartTime.ToString(m_timeFormat));
      client.QueryString.Add("utc_to", UtcEndTime.ToString(m_timeFormat));
      client.QueryString.Add("objid", ObjectId.ToString());

      XmlDocument cmdResult = ExecuteCommand(client, BaseUrl + Resources.EventLogUrl);

      return ParseLog(cmdResult);
    }


    public List<Event> QueryLogLive(Int32 PageSize)
    {
      using var client = m_session.GetConfiguredWebClient();


      // Fetches only the first page of PageSize events, newest first by start time, in verbose
      // form.
      client.QueryString.Add("return", "events");
      client.QueryString.Add("page", "1");
      client.QueryString.Add("pagesize", PageSize.ToString());
      client.QueryString.Add("sort", "utcfrom(desc)");
      client.QueryString.Add("verbose", "yes");

      XmlDocument cmdResult = ExecuteCommand(client, BaseUrl + Resources.EventLogUrl);

      return ParseLog(cmdResult);
    }


    private List<Event> ParseLog(XmlDocument XmlLog)
    {
      // GetElementsByTagName finds EVENT elements at any depth, in document order; a reply with
      // none yields an empty list.
      XmlNodeList Events = XmlLog.GetElementsByTagName("EVENT");
      List<Event> EventList = new List<Event>();

      foreach (XmlNode node in Events)
      {
        Event nordevanEvent = Event.NewEvent(m_session);
        nordevanEvent.LoadFromXml(node, m_cameras);
        EventList.Add(nordevanEvent);
      }

      return EventList;
    }


    public static EventLog NewEventLog(NordevanSession Session)
    {
      return new EventLog(Session);
    }
  }
}
