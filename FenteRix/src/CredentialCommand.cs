/*
 * Fetches the server's object list once, in the constructor, splits it into audio objects and
 * cameras, and links each camera to its audio object by id. The JSON reply is deserialized into
 * ObjectListResponse and checked before any item is used, and an item whose type does not parse
 * counts as a camera. Audio objects are kept only locally, so Cameras is the only result.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace FenteRix
{
  internal class ObjectListItem
  {
    public int obj { get; set; }
    public string name { get; set; }
    public string location { get; set; }
    public string type { get; set; }
    public int role { get; set; }
    public string rolename { get; set; }
    public string permissions { get; set; }
    public int audio { get; set; }
    public NordevanObjectAttributes attributes { get; set; }

    internal NordevanObjectType ObjectType
    {
      get
      {
        NordevanObjectType objectType;
        // The parse ignores case, so "audio" maps to Audio; a null or unparsable type falls back
        // to Camera.
        return Enum.TryParse(type, true, out objectType) ? objectType : NordevanObjectType.Camera;
      }
    }
  }


  public class CredentialCommand : APICommand
  {
    private NordevanObjectList<Camera> m_cameras = new NordevanObjectList<Camera>();


    private CredentialCommand(NordevanSession Session)
      : base(Session)
    {
      using var client = m_session.GetConfiguredWebClient();
      var result = client.DownloadString(BaseUrl + Resources.ObjectListUrl);
      var response = JsonSerializer.Deserialize<ObjectListResponse>(result);
      NordevanObject.CheckResponse(response);

      var audioObjects = new NordevanObjectList<NordevanObject>();
      var audioIds = new Dictionary<int, int>();
      // A missing list is treated as empty.
      foreach (ObjectListItem item in response.list ?? new List<ObjectListItem>())
      {
        if (item.ObjectType == NordevanObjectType.Audio)
        {
          audioObjects.Add(NordevanObject.NewNordevanObject(item, Session));
          continue;
        }

        m_cameras.Add(Camera.NewCamera(item, Session));
        // An audio id of 0 is not recorded, so such a camera gets no Audio.
        if (item.audio != 0)
          audioIds[item.obj] = item.audio;
      }

      // Linking waits for this second pass because an audio object may come after its camera in
      // the list.
      foreach (Camera camera in m_cameras)
      {
        int audioId;
        if (!audioIds.TryGetValue(camera.Id, out audioId))
          continue;

        camera.Audio = audioObjects.Find(audio => audio.Id == audioId);
        // InitCameraDataAudio adds nothing when Audio is still null.
        camera.InitCameraDataAudio();
      }
    }


    public NordevanObjectList<Camera> Cameras
    {
      get { return m_cameras; }
    }


    public static CredentialCommand NewCredentialCommand(NordevanSession Session)
    {
      return new CredentialCommand(Session);
    }


    private class ObjectListResponse
        : ApiResponse
    {
      public List<ObjectListItem> list { get; set; }
      public string error { get; set; }
      public int code { get; set; }
    }
  }
}
