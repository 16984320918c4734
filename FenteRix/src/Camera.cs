/*
 * Represents one camera from the server's object list and turns it into URLs, thumbnail images,
 * clip downloads and a flat CameraData dictionary. NewCamera is the only way to build one: it
 * loads the list item, derives the PTZ flag and TimeZone from its attributes, then fills
 * CameraData. Live, archive and snapshot URLs each come from a new AuthorizationCommand over the
 * shared session, and only the snapshot URL is cached, on the first read of ThumbnailUrl.
 * Thumbnail bytes are fetched with the session's WebClient, which carries its credentials, and
 * clip downloads run through MediaClipCommand, whose progress the camera re-raises.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Drawing;
using System.Text.Json;


namespace FenteRix
{
  public class Camera : NordevanObject
  {
    private string m_thumbnailUrl = "";

    /// <summary>
    /// String view of the camera under fixed keys such as "Id", "PTZ" and "AudioId", filled by
    /// InitCameraData and, when audio is linked, by InitCameraDataAudio; the Viewer example hands
    /// it to its player.
    /// </summary>
    public Dictionary<string, string> CameraData { get; } = new Dictionary<string, string>();

    private Camera(NordevanSession Session)
      : base(Session)
    {
      m_objectType = NordevanObjectType.Camera;
    }


    public string ThumbnailUrl
    {
      get
      {
        // An empty string doubles as "not fetched yet", so if the server gives back an empty or
        // null URL it is asked again on every read.
        if (String.IsNullOrEmpty(m_thumbnailUrl))
          m_thumbnailUrl = GetThumbnailUrl();

        return m_thumbnailUrl;
      }
    }
    #region Media URLs

    /// <summary>
    /// Nothing is cached here: each call builds a new AuthorizationCommand, unlike ThumbnailUrl.
    /// </summary>
    public String GetLiveUrl(bool analytics = false)
    {
      return AuthorizationCommand.NewAuthorizationCommand(m_session).GetLiveUrl(this, analytics);
    }


    public String GetArchiveUrl(DateTime StartTime, DateTime EndTime, bool skipGaps = false)
    {
      return AuthorizationCommand.NewAuthorizationCommand(m_session).GetArchiveUrl(this, StartTime, EndTime, skipGaps);
    }
    #endregion

    #region Snapshot URLs
    /// <summary>
    /// Gives null instead of throwing when the download fails or the bytes are not an image that
    /// Bitmap can read.
    /// </summary>
    public Bitmap GetThumbnail()
    {
      Bitmap retVal = null;
      try
      {
        // The MemoryStream is left open because a GDI+ Bitmap needs its source stream for as long
        // as the bitmap lives.
        retVal = new Bitmap(new MemoryStream(GetRawThumbnail()));
      }
      catch { }
      return retVal;
    }

    /// <summary>
    /// Unlike GetThumbnail, this lets download errors reach the caller.
    /// </summary>
    public byte[] GetRawThumbnail()
    {
      string url = ThumbnailUrl;

      // Create the web-request and get response..
      using WebClient client = m_session.GetConfiguredWebClient();
      byte[] result = client.DownloadData(url);

      return result;
    }
    #endregion

    #region DownloadMediaClip
    public event EventHandler<DownloadProgressEventArgs> DownloadMediaClipProgress;

    /// <summary>
    /// Each call creates a new command and subscribes to its progress, so progress from every clip
    /// started here surfaces through DownloadMediaClipProgress.
    /// </summary>
    public DownloadTask StartDownloadMediaClip(string FilePath, DateTime StartTime, DateTime EndTime)
    {
      MediaClipCommand clipCmd = MediaClipCommand.NewMediaClipCommand(m_session);
      clipCmd.DownloadProgress += ClipCmd_DownloadProgress;
      return clipCmd.StartDownloadMediaClip(FilePath, this.Id, StartTime, EndTime);
    }

    /// <summary>
    /// Re-raises with the camera as sender, so subscribers see the Camera rather than the command.
    /// </summary>
    private void ClipCmd_DownloadProgress(object sender, DownloadProgressEventArgs e)
    {
      this.DownloadMediaClipProgress?.Invoke(this, e);
    }
    #endregion

    #region CameraData
    /// <summary>
    /// TimeZone must already be set, or its entry is null. AudioId starts at "0" and stays so
    /// unless InitCameraDataAudio finds linked audio.
    /// </summary>
    private void InitCameraData()
    {
      CameraData["Id"]            = Id.ToString();
      CameraData["Name"]          = Name;
      CameraData["TimeZone"]      = TimeZone;
      CameraData["PTZ"]           = Attributes.POSITIONCTL;
      CameraData["MD"]            = Attributes.VAE_MOTION_ACTIVE;
      CameraData["Analytics"]     = Attributes.VAE_ACTIVE;
      CameraData["GeoLat"]        = Attributes.CAM_GEO_LAT;
      CameraData["GeoLong"]       = Attributes.CAM_GEO_LONG;
      CameraData["GeoAlt"]        = Attributes.CAM_GEO_ALT;
      CameraData["Location"]      = Location;
      CameraData["Note"]          = Attributes.NOTE;
      CameraData["AudioId"]       = "0";
    }

    /// <summary>
    /// Needs Audio to be assigned first. Audio entries are added only when the AUDIO attribute is
    /// exactly "on" (case-sensitive); otherwise AudioId stays "0" and there is no AudioName key.
    /// </summary>
    internal void InitCameraDataAudio()
    {
      if (this.Audio != null && Attributes.AUDIO == "on")
      {
        CameraData["AudioId"] = Audio.Id.ToString();
        CameraData["AudioName"] = Audio.Name;
      }
    }
    #endregion


    /// <summary>
    /// Does the same download as GetRawThumbnail, but any failure gives null; every read downloads
    /// again.
    /// </summary>
    public MemoryStream RawThumbnailStream
    {
      get
      {
        string url = ThumbnailUrl;

        try
        {
          // Create the web-request and get response..
          using WebClient client = m_session.GetConfiguredWebClient();
          byte[] result = client.DownloadData(url);

          return new MemoryStream(result);
        }
        catch
        {
          return null;
        }
      }
    }


    #region Properties
    public string TimeZone { get; private set; }

    public NordevanObject Audio { get; internal set; } = null;

    #endregion

    #region Internal methods
    private string GetThumbnailUrl()
    {
      return AuthorizationCommand.NewAuthorizationCommand(m_session).GetSnapshotUrl(this);
    }

    /// <summary>
    /// The order matters: attributes are loaded first, the PTZ flag and TimeZone are derived from
    /// them, and InitCameraData runs last because it copies TimeZone.
    /// </summary>
    internal static Camera NewCamera(ObjectListItem item, NordevanSession session)
    {
      var camera = new Camera(session);
      LoadFromObjectListItem(camera, item);

      // For example, "none" or whitespace gives false, and any other text gives true.
      camera.m_isPtz = !string.IsNullOrWhiteSpace(camera.Attributes.POSITIONCTL)
          && camera.Attributes.POSITIONCTL != "none";

      // A blank or whitespace-only time zone attribute becomes "UTC".
      camera.TimeZone = !string.IsNullOrWhiteSpace(camera.Attributes.TIME_ZONE) 
        ? camera.Attributes.TIME_ZONE 
        : "UTC";

      camera.InitCameraData();
      return camera;
    }
    #endregion
  }
}
