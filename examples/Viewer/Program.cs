/*
 * The SDK's one short example: a window that shows a camera's live stream from a video-management
 * server in NordevanVideoPlayer, with its caption.
 *   Viewer.exe serverAddress userName password [cameraName]
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CytaVik.WindowsForms.Player;
using CytaVik.WindowsForms.Player.Renderers;
using FenteRix;

static class Program
{
  [STAThread]
  static void Main(string[] args)
  {
    NordevanSession session = NordevanSession.NewNordevanSession(args[0], args[1], args[2]);
    string timeFormat = IdentityAttributesCommand.NewIdentityAttributesCommand(session).TimeFormat;
    var cameras = CredentialCommand.NewCredentialCommand(session).Cameras;
    Camera camera = args.Length > 3 ? cameras.First(c => c.Name == args[3]) : cameras.First();

    var player = new NordevanVideoPlayer
    {
      Dock = DockStyle.Fill,
      CameraData = camera.CameraData,
      TimeFormat = timeFormat,
      TimeZone = camera.TimeZone,
      OnScreenDisplayPosition = OnScreenDisplayPosition.BottomLeft
    };
    var form = new Form { Text = camera.Name, ClientSize = new Size(960, 540) };
    form.Controls.Add(player);
    form.Shown += (sender, e) => player.Play(camera.GetLiveUrl());
    Application.Run(form);
  }
}
