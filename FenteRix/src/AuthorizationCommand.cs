/*
 * Asks the server's media authentication manager for stream URLs. Each request fills a fresh
 * session-configured WebClient with mediastreamauth query parameters, sends it through
 * ExecuteCommand and reads the URL and ID attributes of /RESULT/AUTHORIZATION. Archive, clip and
 * live requests return the decoded URL with the ID appended, and the snapshot request returns the
 * decoded URL alone. The Device overloads pass the object's Id as text, and instances come from
 * NewAuthorizationCommand because the constructor is private.
 */
using System;
using System.Net;
using System.Xml;
using System.Web;

namespace FenteRix
{
  public class AuthorizationCommand : APICommand
  {
    private AuthorizationCommand(NordevanSession Session)
      : base(Session)
    {
    }


    public string GetArchiveUrl(NordevanObject Device, DateTime StartTime, DateTime EndTime, bool skipGaps = false)
    {
      return GetArchiveUrl(Device.Id.ToString(), StartTime, EndTime, skipGaps);
    }


    /// <summary>
    /// Start and end are sent as formatted from the DateTime values, with no time zone conversion.
    /// The pattern gives the date, an underscore, then the 24-hour time with dashes between its
    /// parts. skip_gaps is sent as 1 or 0.
    /// </summary>
    public string GetArchiveUrl(String objectId, DateTime StartTime, DateTime EndTime, bool skipGaps = false)
    {
      XmlDocument AuthResult;
      using WebClient client = m_session.GetConfiguredWebClient();
      string timeFormat = "yyyy-MM-dd_HH-mm-ss";

      client.QueryString.Add("return", "mediastreamauth");
      client.QueryString.Add("streamtype", "archive");
      client.QueryString.Add("objid", objectId);
      client.QueryString.Add("time_start", StartTime.ToString(timeFormat));
      client.QueryString.Add("time_end", EndTime.ToString(timeFormat));
      client.QueryString.Add("skip_gaps", skipGaps ? "1" : "0");

      AuthResult = ExecuteCommand(client, BaseUrl + Resources.MediaAuthenticationManagerUrl);
      XmlNode authNode = AuthResult.SelectSingleNode("/RESULT/AUTHORIZATION");
      String sRet = authNode.Attributes["URL"].Value;
      String authId = authNode.Attributes["ID"].Value;

      // A decoded URL ending in ?a=1 with ID 7 becomes ?a=1&authorizationid=7. A reply lacking
      // AUTHORIZATION or either attribute throws NullReferenceException before this point.
      sRet = HttpUtility.UrlDecode(sRet) + "&authorizationid=" + authId;

      return sRet;
    }

    public string GetDownloadClipUrl(String objectId, DateTime StartTime, DateTime EndTime)
    {
      XmlDocument AuthResult;
      using WebClient client = m_session.GetConfiguredWebClient();

      client.QueryString.Add("return", "mediastreamauth");
      client.QueryString.Add("streamtype", "archive");
      client.QueryString.Add("objid", objectId);
      // Clip requests send whole seconds since the Unix epoch rather than formatted text, and ask
      // for the mov format.
      client.QueryString.Add("time_start", GetUnixTimeStamp(StartTime).ToString());
      client.QueryString.Add("time_end", GetUnixTimeStamp(EndTime).ToString());
      client.QueryString.Add("fmt", "mov");

      AuthResult = ExecuteCommand(client, BaseUrl + Resources.MediaAuthenticationManagerUrl);
      XmlNode authNode = AuthResult.SelectSingleNode("/RESULT/AUTHORIZATION");
      String sRet = authNode.Attributes["URL"].Value;
      String authId = authNode.Attributes["ID"].Value;

      sRet = HttpUtility.UrlDecode(sRet) + "&authorizationid=" + authId;

      return sRet;
    }


    public string GetLiveUrl(NordevanObject Device, bool analytics = false)
    {
      return GetLiveUrl(Device.Id.ToString(), analytics);
    }


    public string GetLiveUrl(String objectId, bool analytics = false)
    {
      XmlDocument AuthResult;
      using WebClient client = m_session.GetConfiguredWebClient();

      client.QueryString.Add("return", "mediastreamauth");
      client.QueryString.Add("streamtype", "live");
      client.QueryString.Add("objid", objectId);

      // The analytics flag only adds analytics=3; when it is false, the parameter is left out
      // entirely.
      if (analytics)
      {
        client.QueryString.Add("analytics", "3");
      }

      AuthResult = ExecuteCommand(client, BaseUrl + Resources.MediaAuthenticationManagerUrl);
      var authNode = AuthResult.SelectSingleNode("/RESULT/AUTHORIZATION");
      var URL = authNode.Attributes["URL"].Value;
      var AuthorizationId = authNode.Attributes["ID"].Value;

      URL = HttpUtility.UrlDecode(URL) + "&authorizationid=" + AuthorizationId;

      return URL;
    }

    public string GetSnapshotUrl(NordevanObject Device)
    {
      XmlDocument AuthResult;
      using WebClient client = m_session.GetConfiguredWebClient();

      client.QueryString.Add("return", "mediastreamauth");
      client.QueryString.Add("streamtype", "snapshot");
      client.QueryString.Add("objid", Device.Id.ToString());

      AuthResult = ExecuteCommand(client, BaseUrl + Resources.MediaAuthenticationManagerUrl);
      return HttpUtility.UrlDecode(AuthResult.SelectSingleNode("/RESULT/AUTHORIZATION").Attributes["URL"].Value);
    }

    /// <summary>
    /// Subtracts a baseline of midnight at the Unix epoch from the timestamp as given, without
    /// looking at its Kind, and truncates to whole seconds. A time 100.9 seconds after the baseline
    /// yields 100.
    /// </summary>
    private static int GetUnixTimeStamp(DateTime Timestamp)
    {
      DateTime UtcBaseline = new DateTime(1970, 1, 1, 0, 0, 0, 0);
      TimeSpan diff = Timestamp - UtcBaseline;
      return (int)diff.TotalSeconds;
    }

    public static AuthorizationCommand NewAuthorizationCommand(NordevanSession Session)
    {
      return new AuthorizationCommand(Session);
    }
  }
}
