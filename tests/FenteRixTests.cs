/*
 * Runs the FenteRix client against the server that ServerFixture provides, opening sessions by
 * user name and checking each call against what that server's code answers. xUnit makes one
 * ServerFixture for the whole class, so all tests share one server and its in-memory event list.
 * The PTZ test reads the server's console output, so it needs the server to write to this
 * process's Console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenteRix;
using Xunit;

namespace Tests
{
  public class FenteRixTests : IClassFixture<ServerFixture>
  {
    private readonly ServerFixture m_server;

    public FenteRixTests(ServerFixture server)
    {
      m_server = server;
    }

    /// <summary>
    /// Single throws if the id is missing or listed twice, so a failure to merge the server's
    /// per-role entries also fails here.
    /// </summary>
    private Camera GetCamera(int id, string user = "operator") =>
      CredentialCommand.NewCredentialCommand(m_server.Open(user)).Cameras.Single(c => c.Id == id);

    [Fact]
    public void SessionOpensAndRefusesWrongPassword()
    {
      Assert.Equal(m_server.Address, m_server.Open().ServerAddress);
      Assert.Throws<NordevanAuthenticationException>(() => NordevanSession.NewNordevanSession(m_server.Address, "operator", "wrong"));
    }

    [Fact]
    public void PermissionLettersBecomePermissions()
    {
      // The letter x matches no permission and adds nothing, so four letters give three
      // permissions, kept in their order.
      var list = NordevanPermissionList.NewNordevanPermissionList("LAxP", 3, "Operators");
      Assert.Equal(new[] { NordevanPermissionType.Live, NordevanPermissionType.Archive, NordevanPermissionType.Ptz }, list.ToArray());
    }

    [Fact]
    public void CamerasMergeRolesAndPairAudio()
    {
      var cameras = CredentialCommand.NewCredentialCommand(m_server.Open()).Cameras;
      // The server sends one entry per object and role, so three distinct ids here show the
      // entries were merged; 201, the gate's audio below, is not listed as a camera.
      Assert.Equal(new[] { 101, 102, 103 }, cameras.Select(c => c.Id).ToArray());

      Camera gate = cameras[0];
      Assert.Equal(new[] { "Operators", "Viewers" }, gate.Roles.Select(r => r.RoleName).ToArray());
      Assert.Contains(NordevanPermissionType.Ptz, gate.Roles[0]);
      Assert.True(gate.IsPtz);
      Assert.False(cameras[1].IsPtz);
      Assert.Equal("Europe/Stockholm", gate.TimeZone);
      Assert.Equal("UTC", cameras[2].TimeZone);
      Assert.Equal(201, gate.Audio.Id);
      Assert.Equal("201", gate.CameraData["AudioId"]);
      Assert.Equal("Front Gate Microphone", gate.CameraData["AudioName"]);
      Assert.Equal("0", cameras[1].CameraData["AudioId"]);
    }

    [Fact]
    public void MediaUrlsAndErrorStatus()
    {
      Camera gate = GetCamera(101);
      // The server returns this URL form-encoded inside XML along with an ID; the test expects it
      // decoded, with that ID added as authorizationid.
      Assert.StartsWith("rtsp://127.0.0.1:", gate.GetLiveUrl());
      Assert.Contains("/live/101?", gate.GetLiveUrl());
      Assert.Contains("&authorizationid=", gate.GetLiveUrl());

      string archive = gate.GetArchiveUrl(new DateTime(2026, 12, 1, 8, 0, 0), new DateTime(2026, 12, 1, 9, 0, 0));
      Assert.Contains("/archive/101?", archive);
      Assert.Contains("&start=2026-12-01_08-00-00", archive);

      var auth = AuthorizationCommand.NewAuthorizationCommand(m_server.Open("guest"));
      // Both an object that guest's roles don't grant and one that does not exist get the server's
      // ERROR status, which must surface as NordevanApiException.
      Assert.Throws<NordevanApiException>(() => auth.GetLiveUrl("102"));
      Assert.Throws<NordevanApiException>(() => auth.GetLiveUrl("999"));
    }

    [Fact]
    public void Thumbnail()
    {
      Camera lobby = GetCamera(103);
      using (var thumbnail = lobby.GetThumbnail())
        Assert.Equal(320, thumbnail.Width);
      Assert.True(lobby.RawThumbnailStream.Length > 100);
    }

    private static (List<DownloadProgressEventArgs> progress, string file) Export(Camera camera, int seconds, bool cancel = false)
    {
      var progress = new List<DownloadProgressEventArgs>();
      string file = Path.GetTempFileName();
      camera.DownloadMediaClipProgress += (s, e) =>
      {
        progress.Add(e);
        if (cancel && e.Progress > 0)
          e.Task.CancellationToken.Cancel();
      };
      var start = new DateTime(2026, 12, 1, 8, 0, 0);
      camera.StartDownloadMediaClip(file, start, start.AddSeconds(seconds)).Task.Wait();
      return (progress, file);
    }

    [Fact]
    public void ExportClipWithProgress()
    {
      // The server reports each data chunk at (second + 1) * 99 / seconds percent, so 10 seconds
      // give 9, 19 and so on up to 99, then a closing 100%.
      var (progress, file) = Export(GetCamera(102), 10);
      Assert.Equal(DownloadStatus.Done, progress.Last().Status);
      Assert.Equal(100, progress.Last().Progress);
      Assert.True(progress.Count > 3);

      byte[] data = File.ReadAllBytes(file);
      File.Delete(file);
      // 20 bytes of ftyp, the 8-byte mdat header and 10 chunks of 1024 make 10268; the mdat size,
      // 8 + 10240 = 10248 = 0x2808, reaches offset 20 only if the client honours the server's
      // X-Seek: 20.
      Assert.Equal(20 + 8 + 10 * 1024, data.Length);
      Assert.Equal(new byte[] { 0, 0, 0x28, 0x08, (byte) 'm', (byte) 'd', (byte) 'a', (byte) 't' }, data.Skip(20).Take(8).ToArray());
    }

    [Fact]
    public void FailedAndCancelledExportsDeleteTheirFile()
    {
      var (failed, failedFile) = Export(GetCamera(102), -5);
      Assert.Equal(DownloadStatus.Error, failed.Last().Status);
      Assert.Contains("Empty time span", failed.Last().Exception.Message);
      // GetTempFileName already created the file, so its absence shows the client deleted it.
      Assert.False(File.Exists(failedFile));

      // At 600 seconds the first chunks round down to 0%, as 99 / 600 is 0; the seventh, at 693 /
      // 600 = 1%, is the first that can trigger the cancel, long before the 6 s the server would
      // need at 10 ms a chunk.
      var (cancelled, cancelledFile) = Export(GetCamera(102), 600, cancel: true);
      Assert.DoesNotContain(cancelled, e => e.Status != DownloadStatus.InProgress);
      Assert.False(File.Exists(cancelledFile));
    }

    [Fact]
    public void EventLogAddsAndQueries()
    {
      var session = m_server.Open();
      var log = EventLog.NewEventLog(session);
      var from = new DateTime(2026, 11, 5, 10, 0, 0);
      // The first message holds < and &, which the server escapes in its XML, so reading it back
      // checks that the client unescapes it.
      foreach (var (objectId, offset, message) in new[] { (101, 0, "Motion <1> & door"), (102, 60, "Truck arrived"), (101, 7200, "Gate closed") })
      {
        Event e = Event.NewEvent(session);
        e.ObjectId = objectId;
        e.UtcStartTime = from.AddSeconds(offset);
        e.UtcEndTime = from.AddSeconds(offset + 30);
        e.Message = message;
        log.AddEvent(e);
      }

      // A window of 5 minutes either side on object 101 overlaps only the first event: the third
      // starts two hours later and the second is on 102.
      var found = log.QueryLog(EventLogAggregate.Events, from.AddMinutes(-5), from.AddMinutes(5), 101);
      Assert.Equal("Motion <1> & door", Assert.Single(found).Message);
      Assert.Equal(from, found[0].UtcStartTime);
      Assert.Equal("Front Gate", found[0].NordevanCamera.Name);

      // The order expected is newest first, by start offsets of 7200, 60 and 0 s; it holds only
      // while no other test in the class adds events to the shared server.
      Assert.Equal(new[] { "Gate closed", "Truck arrived", "Motion <1> & door" }, log.QueryLogLive(3).Select(e => e.Message).ToArray());
    }

    [Fact]
    public void PanTiltZoomCommandsReachTheServer()
    {
      var console = new StringWriter();
      TextWriter previous = Console.Out;
      Console.SetOut(console);
      try
      {
        var ptz = new PanTiltZoomController(GetCamera(101));
        ptz.PanTiltStep(PanTiltStepDirection.Up);
        ptz.BeginMoving(5, -3);
        ptz.Stop();
        ptz.ZoomStep(ZoomDirection.In);
        ptz.BeginZoom(4);
        ptz.CenterCameraOnPoint(10, 20, 640, 480);
      }
      finally
      {
        Console.SetOut(previous);
      }
      Assert.Equal(new[]
      {
        "do.ptz?dev=101&mode=step&move=up&undefined",
        "do.ptz?dev=101&mode=speed&pt=5,-3&undefined",
        "do.ptz?dev=101&mode=speed&pt=0,0&undefined",
        "do.ptz?dev=101&mode=step&zoom=in&undefined",
        "do.ptz?dev=101&mode=speed&z=4",
        "do.ptz?dev=101&mode=rel&size=640x480&xy=10,20",
      }, console.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
        .Select(l => l.Substring(l.IndexOf("<PTZ_Command>") + 13).Replace("</PTZ_Command>", "").Trim()).ToArray());
    }

    [Fact]
    public void IdentityAttributesAndTimeFormat()
    {
      var identity = IdentityAttributesCommand.NewIdentityAttributesCommand(m_server.Open());
      Assert.Equal("Operator", identity.Attributes.NAME);
      Assert.Equal("HH:mm:ss", identity.TimeFormat);
      Assert.Equal("hh:mm:ss.fff", IdentityAttributesCommand.NewIdentityAttributesCommand(m_server.Open("guest")).TimeFormat);
    }
  }
}
