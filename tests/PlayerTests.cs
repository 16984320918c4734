/*
 * Drives a video player control through xUnit tests on a real Windows Forms window, started once
 * per test class by PlayerHost and reached from test threads through Invoke. Each test asks the
 * host for a new player, which disposes the previous one, and hooks its events into a queue of
 * short strings so order and content can be asserted. Tests then wait by polling with a ten second
 * limit for the engine's asynchronous effects. The frame times, sizes and captions asserted all
 * come from the archive stream at ArchiveUrl.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CytaVik;
using CytaVik.WindowsForms.Player;
using CytaVik.WindowsForms.Player.Renderers;
using Xunit;

namespace Tests
{
  /// <summary>A form, 800x400 inside, on a UI thread of its own; each test puts a new player in it.</summary>
  public sealed class PlayerHost : IDisposable
  {
    private readonly Thread m_thread;
    private Form m_form;

    public PlayerHost()
    {
      // Xvfb can refuse the first connection just after it reports ready, and Windows Forms cannot
      // retry once its X11 driver has failed: a probe connection, kept open, waits for the display.
      for (int tries = 0; XOpenDisplay(IntPtr.Zero) == IntPtr.Zero; tries++)
      {
        // DISPLAY is read when the name is null; fifty failed tries at 200 ms each give up after
        // about ten seconds.
        Assert.True(tries < 50, "no X display");
        Thread.Sleep(200);
      }
      // m_form is assigned on the UI thread, so waiting for Shown also ensures the field and its
      // window handle exist before any Invoke uses them.
      var shown = new ManualResetEventSlim();
      m_thread = new Thread(() =>
      {
        m_form = new Form { ClientSize = new Size(800, 400) };
        m_form.Shown += (s, e) => shown.Set();
        Application.Run(m_form);
      });
      // Windows Forms needs a single-threaded apartment for dialogs and COM-based controls.
      m_thread.SetApartmentState(ApartmentState.STA);
      m_thread.Start();
      Assert.True(shown.Wait(20000), "the form did not show");
    }

    [DllImport("libX11")]
    private static extern IntPtr XOpenDisplay(IntPtr name);

    /// <summary>
    /// Invoke blocks the calling test thread until the delegate finishes on the UI thread and
    /// rethrows its exception there.
    /// </summary>
    public T Ui<T>(Func<T> action) => (T) m_form.Invoke(action);

    public void Ui(Action action) => m_form.Invoke(action);

    /// <summary>Runs a call on the UI thread and cancels each modal dialog that it opens.</summary>
    public T CancellingDialogs<T>(Func<T> action) => Ui(() =>
    {
      using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
      {
        // The modal dialog's own message loop keeps pumping, so this tick still fires while action
        // is blocked inside ShowDialog. The timer is disposed when action returns.
        timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
        timer.Start();
        return action();
      }
    });

    public NordevanVideoPlayer NewPlayer() => Ui(() =>
    {
      // Copied to an array first because disposing a control removes it from Controls, which would
      // break the enumeration.
      foreach (Control old in m_form.Controls.Cast<Control>().ToArray())
        old.Dispose();
      var player = new NordevanVideoPlayer { Dock = DockStyle.Fill };
      m_form.Controls.Add(player);
      return player;
    });

    public void Dispose()
    {
      // Closing the form ends Application.Run, so the thread exits and Join returns.
      Ui(() => m_form.Close());
      m_thread.Join();
    }
  }

  public class PlayerTests : IClassFixture<PlayerHost>
  {
    private const string ArchiveUrl = "rtsp://127.0.0.1:8554/archive/101?name=Front%20Gate&start=2026-12-01_08-00-00&authorizationid=1";
    private static readonly DateTime Start = new DateTime(2026, 12, 1, 8, 0, 0, DateTimeKind.Utc);
    private readonly PlayerHost m_host;
    /// <summary>
    /// xUnit builds a new test class instance per test while sharing the host, so this queue holds
    /// one test's events; it is concurrent because the player may raise events off the test thread.
    /// </summary>
    private readonly ConcurrentQueue<string> m_events = new ConcurrentQueue<string>();

    public PlayerTests(PlayerHost host)
    {
      m_host = host;
    }

    private NordevanVideoPlayer NewPlayer()
    {
      var player = m_host.NewPlayer();
      // The error part is appended only for a non-zero code, giving strings such as the one
      // asserted after the bad URL.
      player.CurrentStateChanged += (s, e) => m_events.Enqueue($"state {e.OldState}>{e.NewState}" + (e.ErrorCode != 0 ? $" {e.ErrorCode} {e.ErrorMessage}" : ""));
      player.VideoSizeChanged += (s, e) => m_events.Enqueue($"size {e.NewValue.Width}x{e.NewValue.Height}");
      player.RecordingStatusChanged += (s, e) => m_events.Enqueue("recording " + e.Status);
      player.MessageLog += (s, e) => m_events.Enqueue("log " + e.Message);
      player.StreamAdded += (s, e) => m_events.Enqueue("stream " + e.StreamId);
      return player;
    }

    private static void WaitFor(Func<bool> condition, string what)
    {
      // SpinUntil polls the condition and returns false once 10000 ms pass, which fails the test
      // with the message.
      Assert.True(SpinWait.SpinUntil(condition, 10000), "timed out waiting for " + what);
    }

    /// <summary>
    /// The renderer is taken to be the player's first child control, which only exists once
    /// playback has begun.
    /// </summary>
    private static IVideoRenderer Renderer(NordevanVideoPlayer player) => (IVideoRenderer) player.Controls[0];

    [Fact]
    public void PlayShowsLetterboxedFramesAndStops()
    {
      var player = NewPlayer();
      player.Play(ArchiveUrl);
      // A time past Start shows that decoded frames have advanced beyond the first.
      WaitFor(() => player.CurrentTime > Start, "frames");
      Assert.True(player.IsPlaying);
      Assert.Equal(new Size(640, 360), player.VideoSize);
      // 640x360 in 800x400: width round(400 * 16 / 9) = 711, centred at x = 44.
      WaitFor(() => m_host.Ui(() => player.Controls[0].Bounds) == new Rectangle(44, 0, 711, 400), "the letterboxed bounds");
      using (var screen = m_host.Ui(() => { var b = new Bitmap(711, 400); player.Controls[0].DrawToBitmap(b, new Rectangle(0, 0, 711, 400)); return b; }))
        Assert.NotEqual(Color.Black.ToArgb(), screen.GetPixel(355, 10).ToArgb());

      player.Stop();
      WaitFor(() => m_events.Contains("state Playing>Stopped"), "Stop");
      Assert.False(player.IsPlaying);
      // Log lines are left out because their number varies; the other events must arrive in
      // exactly this order.
      Assert.Equal(new[] { "state Stopped>Buffering", "stream 1", "state Buffering>Playing", "size 640x360", "state Playing>Stopped" },
        m_events.Where(e => !e.StartsWith("log")).ToArray());

      // The same player is reused, so the failing open starts a new Stopped>Buffering cycle.
      player.Play("http://127.0.0.1/not-a-stream");
      WaitFor(() => m_events.Any(e => e.Contains(" -1 ")), "the error");
      Assert.Equal("state Buffering>Stopped -1 Cannot open http://127.0.0.1/not-a-stream", m_events.Last(e => e.StartsWith("state")));
    }

    [Fact]
    public void WatchdogStopsAStalledStream()
    {
      var player = NewPlayer();
      player.FrameTimeout = TimeSpan.FromSeconds(1);
      var release = new ManualResetEventSlim();
      // Once the time reaches 300 ms past Start this handler blocks the thread that raised the
      // event, so no further frames are reported and the one second watchdog must stop playback.
      player.CurrentTimeChanged += (s, e) =>
      {
        if (e.NewValue >= Start.AddMilliseconds(300))
          release.Wait();
      };
      player.Play(ArchiveUrl);
      WaitFor(() => player.CurrentTime >= Start.AddMilliseconds(300), "frames");
      WaitFor(() => player.CurrentState == StreamState.Stopped, "the watchdog");
      // Unblocks the held thread so it can finish after the stop.
      release.Set();
    }

    [Fact]
    public void PauseResumeSeekAndSpeed()
    {
      var player = NewPlayer();
      player.Play(ArchiveUrl);
      WaitFor(() => player.CurrentTime > Start, "frames");
      player.Pause();
      WaitFor(() => player.IsPaused, "Pause");
      // The first sleep lets frames already in flight land; the time must then stay fixed for the
      // next 400 ms.
      Thread.Sleep(300);
      DateTime paused = player.CurrentTime;
      Thread.Sleep(400);
      Assert.Equal(paused, player.CurrentTime);

      // Collects reported times in order so TryTake can wait up to five seconds for each.
      var times = new BlockingCollection<DateTime>();
      player.CurrentTimeChanged += (s, e) => times.Add(e.NewValue);
      var target = new DateTime(2026, 12, 1, 12, 0, 0, DateTimeKind.Utc);
      // Seek and speed are set while paused; the first time after Resume must equal the target
      // exactly, and at speed 4.0 the second must be 400 ms later.
      player.GotoTime(target);
      player.SetPlaybackSpeed(4.0);
      player.Resume(PlaybackDirection.Forward);
      Assert.True(times.TryTake(out var first, 5000));
      Assert.True(times.TryTake(out var second, 5000));
      Assert.Equal(target, first);
      Assert.Equal(target.AddMilliseconds(400), second);
      Assert.False(player.IsPaused);
    }

    [Fact]
    public void CaptionShowsCameraDataAndTimeInTheZone()
    {
      var player = NewPlayer();
      // The caption expected below has only the name and the time, so the empty Title adds no
      // text.
      player.CameraData = new Dictionary<string, string> { { "Name", "Front Gate" }, { "Title", "" } };
      player.TimeFormat = "HH:mm";
      player.TimeZone = "Europe/Stockholm";
      player.OnScreenDisplayPosition = OnScreenDisplayPosition.BottomLeft;
      player.Play(ArchiveUrl);
      WaitFor(() => player.Controls.Count > 0, "the renderer");
      var captions = new ConcurrentQueue<string>();
      // Subscribed after the renderer exists because the event belongs to the renderer, not the
      // player.
      Renderer(player).GetOnScreenDisplayInfo += (s, e) => captions.Enqueue(e.Position + " " + e.Text);
      WaitFor(() => captions.Contains("BottomLeft Front Gate 09:00"), "the caption, in UTC+1");

      player.OnScreenDisplayPosition = OnScreenDisplayPosition.None;
      // Pausing and sleeping stop new frames from repainting, so the count below changes only
      // through the Refresh.
      player.Pause();
      Thread.Sleep(300);
      var before = captions.Count;
      // Refresh paints synchronously on the UI thread, so exactly one caption request is expected,
      // now reporting position None.
      m_host.Ui(() => player.Controls[0].Refresh());
      Assert.Equal(before + 1, captions.Count);
      Assert.StartsWith("None ", captions.Last());
    }

    [Fact]
    public void SnapshotsAreSavedInTheFormatOfTheirName()
    {
      var player = NewPlayer();
      string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
      string jpg = Path.ChangeExtension(png, ".jpg");
      // With no frame yet, the snapshot writes no file, and the dialog version, cancelled here,
      // returns false.
      m_host.Ui(() => player.SaveSnapshot(png));
      Assert.False(File.Exists(png));
      Assert.False(m_host.CancellingDialogs(() => player.SaveSnapshotUIPause()));

      player.Play(ArchiveUrl);
      WaitFor(() => player.CurrentTime > Start, "frames");
      m_host.Ui(() => player.SaveSnapshot(png));
      m_host.Ui(() => player.SaveSnapshot(jpg));
      // Both files are read before deleting; the using block releases the file lock that
      // Image.FromFile holds.
      byte[] pngData = File.ReadAllBytes(png), jpgData = File.ReadAllBytes(jpg);
      using (var image = Image.FromFile(png))
        Assert.Equal(new Size(640, 360), image.Size);
      File.Delete(png);
      File.Delete(jpg);
      // The PNG signature begins with 0x89 followed by PNG, and a JPEG file begins with the
      // start-of-image marker FF D8.
      Assert.Equal(new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G' }, pngData.Take(4).ToArray());
      Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpgData.Take(2).ToArray());
    }

    [Fact]
    public void StopWaitsForTheRecordingToEnd()
    {
      var player = NewPlayer();
      string file = Path.GetTempFileName();
      player.CameraData = new Dictionary<string, string> { { "Name", "Front Gate" } };
      // Recording is refused before playback starts.
      Assert.False(player.StartRecording(file));
      player.Play(ArchiveUrl);
      WaitFor(() => player.IsPlaying, "playing");
      Assert.True(player.StartRecording(file));
      WaitFor(() => m_events.Contains("recording Recording"), "recording");
      player.Stop();
      WaitFor(() => m_events.Contains("state Playing>Stopped"), "Stop");
      Assert.Equal(new[] { "recording Starting", "recording Recording", "recording Stopped", "state Playing>Stopped" },
        m_events.Where(e => e.StartsWith("recording") || e.StartsWith("state Playing")).ToArray());
      string text = Encoding.UTF8.GetString(File.ReadAllBytes(file));
      // The recording file begins with each camera data entry as key=value, then a blank line.
      Assert.StartsWith("Name=Front Gate\n\n", text);

      // A Stop while the recording is starting ends it once it runs. The engine, paused, records
      // nothing until Resume.
      player.Play(ArchiveUrl);
      WaitFor(() => player.IsPlaying, "playing again");
      player.Pause();
      WaitFor(() => player.IsPaused, "Pause");
      Thread.Sleep(300);
      Assert.True(player.StartRecording(file));
      // Stop is called on the UI thread while the recording is still starting, so it is deferred
      // until the recording runs and ends.
      m_host.Ui(() => player.Stop());
      player.Resume(PlaybackDirection.Forward);
      // Counts include the first recording, so two Stopped events mean the second has ended.
      WaitFor(() => m_events.Count(e => e == "recording Stopped") == 2, "the second recording to end");
      WaitFor(() => player.CurrentState == StreamState.Stopped, "the deferred Stop");

      // Play during a recording drops it with the old receiver, so a later Stop is not deferred.
      player.Play(ArchiveUrl);
      WaitFor(() => player.IsPlaying, "playing a third time");
      Assert.True(player.StartRecording(file));
      WaitFor(() => m_events.Count(e => e == "recording Recording") == 3, "the third recording");
      // The second Play replaces the receiver during recording, so the following Stop takes effect
      // at once and leaves no recording status.
      player.Play(ArchiveUrl);
      player.Stop();
      WaitFor(() => player.CurrentState == StreamState.Stopped, "Stop after Play");
      Assert.Equal(RecordingStatus.None, player.RecordingStatus);

      // Disposing the control while a recording starts drops the receiver as well, so the paused
      // stream no longer reads as paused.
      player.Play(ArchiveUrl);
      WaitFor(() => player.IsPlaying, "playing a fourth time");
      player.Pause();
      WaitFor(() => player.IsPaused, "the second Pause");
      Thread.Sleep(300);
      string last = Path.GetTempFileName();
      // Both calls run in one UI invocation, so Dispose happens while the recording is still
      // starting.
      m_host.Ui(() => { player.StartRecording(last); player.Dispose(); });
      Assert.False(player.IsPaused);
      File.Delete(file);
      File.Delete(last);
    }

    [Fact]
    public void SettingsAreHandedOn()
    {
      var player = NewPlayer();
      // VisibleMetadata cannot be read before a renderer exists, and this pixel format is refused
      // in the control's current state.
      Assert.Throws<Exception>(() => player.VisibleMetadata);
      Assert.Throws<InvalidOperationException>(() => player.Format = PixelFormat.Rgb24BitBottomToTop);
      // Renderer is set before Format; Rgb24Bit is then accepted and its snapshot below is 24 bits
      // per pixel.
      player.Renderer = RendererType.GDI;
      player.Format = PixelFormat.Rgb24Bit;
      player.Transport = RtpTransport.Tcp;
      player.CacheSizeMegabytes = 9;
      player.BufferLength = 2500;
      player.DropFrameInterval = 3;
      player.Play(ArchiveUrl);
      WaitFor(() => player.CurrentTime > Start, "frames");

      // The renderer cannot be changed once playback is running.
      Assert.Throws<Exception>(() => player.Renderer = RendererType.GDI);
      player.VisibleMetadata = new[] { "objects" };
      Assert.Equal(new[] { "objects" }, Renderer(player).VisibleMetadata);
      Assert.Equal(3u, Renderer(player).DropFrameInterval);
      // The engine logs the settings it received, with the Tcp transport reported as 1.
      Assert.Contains(m_events, e => e.EndsWith("transport 1, cache 9 MB, buffer 2500 ms"));
      using (var snapshot = m_host.Ui(() => Renderer(player).GetSnapshot()))
        Assert.Equal(System.Drawing.Imaging.PixelFormat.Format24bppRgb, snapshot.PixelFormat);
      player.Stop();
    }
  }
}
