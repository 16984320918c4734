/*
 * Stand-in for the native media engine (vn_player_*: RTSP, decoding, recording), which is not part
 * of this source. It opens nothing: for an rtsp URL it reports one video stream, then draws frames
 * of a fixed size on a thread of its own and reports them through the callbacks it was given.
 * Timestamps start at the URL's start= time (yyyy-MM-dd_HH-mm-ss, UTC) or at now, and move on with
 * the playback speed and direction. Recording writes each delivered frame as a JPEG after a text
 * header of the recording's metadata.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Gdi = System.Drawing;

internal struct SinkHolder { }
internal struct LongBlock8C { }
internal struct vn_player_t { }

internal enum VN_PLAYER_STREAM_STATE
{
  VN_PLAYER_STREAM_STATE_FEEDING,
  VN_PLAYER_STREAM_STATE_RESYNCING,
  VN_PLAYER_STREAM_STATE_STALLED,
  VN_PLAYER_STREAM_STATE_ERROR
}

/// <summary>Same order as CytaVik.PixelFormat.</summary>
internal enum VN_PLAYER_PIXEL_FORMAT { RGB32, RGB24, RGB32_BOTTOM_UP, RGB24_BOTTOM_UP }

internal enum VN_PLAYER_RECORDING_STATE { STARTING, RECORDING, STOPPED, FAILED }

internal unsafe struct vn_player_frame_t
{
  internal int width, height, stride;
  internal long timestamp_ms;
  internal byte* data;
}

internal struct vn_player_cache_boundaries_t
{
  internal long start_ms, end_ms;
}

internal unsafe struct vn_player_stream_info_t
{
  internal int stream_id;
  internal VN_PLAYER_STREAM_STATE state;
  internal int error_code;
  internal sbyte* error_message;
}

internal struct vn_player_recording_status_t
{
  internal VN_PLAYER_RECORDING_STATE state;
}

internal struct vn_player_config_t
{
  internal VN_PLAYER_PIXEL_FORMAT format;
  internal int decoder, transport, cache_size_mb, buffer_length_ms;
}

namespace CytaVik
{
  /// <summary>The native receiver: its sink handle first, then the engine's player.</summary>
  [StructLayout(LayoutKind.Explicit, Size = 56)]
  internal unsafe struct NativeMediaReciever
  {
    [FieldOffset(8)] internal vn_player_t* Player;
  }
}

internal unsafe sealed class MediaEngine
{
  internal const int Width = 640, Height = 360, FrameMilliseconds = 100;
  static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

  // Function pointers are kept in class fields: Mono 6.8 cannot lay out a struct that holds them.
  readonly delegate*<vn_player_frame_t*, vn_player_cache_boundaries_t*, void*, void> new_frame;
  readonly delegate*<vn_player_cache_boundaries_t*, void*, void> buffer_changed;
  readonly delegate*<vn_player_stream_info_t*, void*, void> new_stream, stream_removed;
  readonly delegate*<vn_player_recording_status_t*, void*, void> recording_status;
  readonly delegate*<sbyte*, void*, void> msg_log;
  readonly void* m_clientData;
  readonly vn_player_config_t m_config;
  readonly object m_lock = new object();
  Thread m_thread;
  bool m_stopping, m_paused;
  int m_direction = 1;
  double m_speed = 1.0;
  long? m_seekMs;
  FileStream m_recording;
  bool m_recordingReported;

  internal MediaEngine(delegate*<vn_player_frame_t*, vn_player_cache_boundaries_t*, void*, void> new_frame,
    delegate*<vn_player_cache_boundaries_t*, void*, void> buffer_changed,
    delegate*<vn_player_stream_info_t*, void*, void> new_stream, delegate*<vn_player_stream_info_t*, void*, void> stream_removed,
    delegate*<vn_player_recording_status_t*, void*, void> recording_status, delegate*<sbyte*, void*, void> msg_log,
    void* clientData, vn_player_config_t* config)
  {
    this.new_frame = new_frame;
    this.buffer_changed = buffer_changed;
    this.new_stream = new_stream;
    this.stream_removed = stream_removed;
    this.recording_status = recording_status;
    this.msg_log = msg_log;
    m_clientData = clientData;
    m_config = *config;
  }

  internal void Open(string url)
  {
    m_thread = new Thread(() => Run(url)) { IsBackground = true, Name = "vn_player" };
    m_thread.Start();
  }

  void Log(string message)
  {
    IntPtr text = Marshal.StringToHGlobalAnsi(message);
    msg_log((sbyte*) text, m_clientData);
    Marshal.FreeHGlobal(text);
  }

  void ReportRecording(VN_PLAYER_RECORDING_STATE state)
  {
    var status = new vn_player_recording_status_t { state = state };
    recording_status(&status, m_clientData);
  }

  void Run(string url)
  {
    // Decoder, transport, cache size and buffer length from the config are only written to the log
    // here; nothing else in this stub reads them.
    Log(string.Format("Opening {0}: decoder {1}, transport {2}, cache {3} MB, buffer {4} ms",
      url, m_config.decoder, m_config.transport, m_config.cache_size_mb, m_config.buffer_length_ms));
    Uri uri;
    if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Scheme != "rtsp")
    {
      IntPtr message = Marshal.StringToHGlobalAnsi("Cannot open " + url);
      var failed = new vn_player_stream_info_t { state = VN_PLAYER_STREAM_STATE.VN_PLAYER_STREAM_STATE_ERROR, error_code = -1, error_message = (sbyte*) message };
      stream_removed(&failed, m_clientData);
      Marshal.FreeHGlobal(message);
      return;
    }

    var query = System.Web.HttpUtility.ParseQueryString(uri.Query);
    DateTime start;
    long timeMs = DateTime.TryParseExact(query["start"], "yyyy-MM-dd_HH-mm-ss", null,
      System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal, out start)
      ? Milliseconds(start) : Milliseconds(DateTime.UtcNow);
    string caption = query["name"] ?? uri.AbsolutePath;
    var stream = new vn_player_stream_info_t { stream_id = 1, state = VN_PLAYER_STREAM_STATE.VN_PLAYER_STREAM_STATE_FEEDING };
    new_stream(&stream, m_clientData);

    var cache = new vn_player_cache_boundaries_t { start_ms = timeMs, end_ms = timeMs };
    using (var bitmap = new Gdi.Bitmap(Width, Height, Gdi.Imaging.PixelFormat.Format32bppRgb))
    using (var font = new Gdi.Font(Gdi.FontFamily.GenericSansSerif, 20f))
    {
      int bytes = m_config.format == VN_PLAYER_PIXEL_FORMAT.RGB24 || m_config.format == VN_PLAYER_PIXEL_FORMAT.RGB24_BOTTOM_UP ? 3 : 4;
      var frame = new vn_player_frame_t { width = Width, height = Height, stride = Width * bytes };
      byte[] pixels = new byte[frame.stride * Height];
      while (true)
      {
        lock (m_lock)
        {
          while (m_paused && !m_stopping)
            Monitor.Wait(m_lock);
          if (m_stopping)
            break;
          if (m_seekMs.HasValue)
          {
            timeMs = m_seekMs.Value;
            m_seekMs = null;
            cache.start_ms = cache.end_ms = timeMs;
            buffer_changed(&cache, m_clientData);
          }
        }

        Draw(bitmap, font, caption, timeMs, pixels, bytes);
        cache.start_ms = Math.Min(cache.start_ms, timeMs);
        cache.end_ms = Math.Max(cache.end_ms, timeMs);
        frame.timestamp_ms = timeMs;
        fixed (byte* data = pixels)
        {
          frame.data = data;
          new_frame(&frame, &cache, m_clientData);
        }
        Record(bitmap);

        lock (m_lock)
        {
          timeMs += (long) (FrameMilliseconds * m_speed) * m_direction;
          Monitor.Wait(m_lock, FrameMilliseconds);
        }
      }
    }
  }

  static long Milliseconds(DateTime utc) => (long) (utc - Epoch).TotalMilliseconds;

  /// <summary>Draws the picture for a time, then copies it into rows of the asked format.</summary>
  void Draw(Gdi.Bitmap bitmap, Gdi.Font font, string caption, long timeMs, byte[] pixels, int bytes)
  {
    using (var graphics = Gdi.Graphics.FromImage(bitmap))
    {
      graphics.Clear(Gdi.Color.FromArgb(32, 48, 80));
      int x = (int) (timeMs / FrameMilliseconds % (Width / 8)) * 8;
      graphics.FillRectangle(Gdi.Brushes.DarkOrange, x, 0, 40, Height);
      graphics.DrawString(caption + "\n" + Epoch.AddMilliseconds(timeMs).ToString("yyyy-MM-dd HH:mm:ss.fff") + " UTC",
        font, Gdi.Brushes.White, 20, Height / 2 - 30);
    }

    var locked = bitmap.LockBits(new Gdi.Rectangle(0, 0, Width, Height), Gdi.Imaging.ImageLockMode.ReadOnly, Gdi.Imaging.PixelFormat.Format32bppRgb);
    bool bottomUp = m_config.format == VN_PLAYER_PIXEL_FORMAT.RGB32_BOTTOM_UP || m_config.format == VN_PLAYER_PIXEL_FORMAT.RGB24_BOTTOM_UP;
    for (int y = 0; y < Height; y++)
    {
      byte* source = (byte*) locked.Scan0 + locked.Stride * y;
      int row = (bottomUp ? Height - 1 - y : y) * Width * bytes;
      for (int i = 0; i < Width; i++)
        for (int c = 0; c < bytes; c++)
          pixels[row + i * bytes + c] = source[i * 4 + c];
    }
    bitmap.UnlockBits(locked);
  }

  void Record(Gdi.Bitmap bitmap)
  {
    lock (m_lock)
    {
      if (m_recording == null)
        return;
      bitmap.Save(m_recording, Gdi.Imaging.ImageFormat.Jpeg);
      if (m_recordingReported)
        return;
      m_recordingReported = true;
    }
    ReportRecording(VN_PLAYER_RECORDING_STATE.RECORDING);
  }

  internal int StartRecording(string file, string metadata)
  {
    ReportRecording(VN_PLAYER_RECORDING_STATE.STARTING);
    try
    {
      var recording = new FileStream(file, FileMode.Create, FileAccess.Write);
      byte[] header = Encoding.UTF8.GetBytes(metadata + "\n\n");
      recording.Write(header, 0, header.Length);
      lock (m_lock)
      {
        m_recording = recording;
        m_recordingReported = false;
      }
      Log("Recording to " + file);
      return 0;
    }
    catch (Exception ex)
    {
      Log("Recording failed: " + ex.Message);
      ReportRecording(VN_PLAYER_RECORDING_STATE.FAILED);
      return -1;
    }
  }

  internal int StopRecording()
  {
    FileStream recording;
    lock (m_lock)
    {
      recording = m_recording;
      m_recording = null;
    }
    if (recording == null)
      return -1;
    recording.Dispose();
    ReportRecording(VN_PLAYER_RECORDING_STATE.STOPPED);
    return 0;
  }

  internal void Change(Action change)
  {
    lock (m_lock)
    {
      change();
      Monitor.PulseAll(m_lock);
    }
  }

  internal void Destroy()
  {
    Change(() => m_stopping = true);
    if (m_thread != null && m_thread != Thread.CurrentThread)
      m_thread.Join();
    m_recording?.Dispose();
  }

  internal void Pause() => Change(() => m_paused = true);

  internal void Resume(int direction) => Change(() => { m_paused = false; m_direction = direction; });

  internal void Seek(long utcMs) => Change(() => m_seekMs = utcMs);

  internal void SetSpeed(double speed) => Change(() => m_speed = speed);
}

internal partial class Module1
{
  static unsafe MediaEngine Engine(vn_player_t* player) => (MediaEngine) GCHandle.FromIntPtr((IntPtr) player).Target;

  internal static unsafe vn_player_t* vn_player_create(delegate*<vn_player_frame_t*, vn_player_cache_boundaries_t*, void*, void> new_frame,
    delegate*<vn_player_cache_boundaries_t*, void*, void> buffer_changed,
    delegate*<vn_player_stream_info_t*, void*, void> new_stream, delegate*<vn_player_stream_info_t*, void*, void> stream_removed,
    delegate*<vn_player_recording_status_t*, void*, void> recording_status, delegate*<sbyte*, void*, void> msg_log,
    void* client_data, vn_player_config_t* config)
  {
    var engine = new MediaEngine(new_frame, buffer_changed, new_stream, stream_removed, recording_status, msg_log, client_data, config);
    return (vn_player_t*) GCHandle.ToIntPtr(GCHandle.Alloc(engine));
  }

  internal static unsafe void vn_player_open(vn_player_t* player, sbyte* url) => Engine(player).Open(new string(url));

  internal static unsafe void vn_player_pause(vn_player_t* player) => Engine(player).Pause();

  internal static unsafe void vn_player_resume(vn_player_t* player, int direction) => Engine(player).Resume(direction);

  internal static unsafe void vn_player_seek(vn_player_t* player, long utc_ms) => Engine(player).Seek(utc_ms);

  internal static unsafe void vn_player_set_speed(vn_player_t* player, double speed) => Engine(player).SetSpeed(speed);

  internal static unsafe int vn_player_record_start(vn_player_t* player, sbyte* file, sbyte* metadata) =>
    Engine(player).StartRecording(new string(file), new string(metadata));

  internal static unsafe int vn_player_record_stop(vn_player_t* player) => Engine(player).StopRecording();

  internal static unsafe void vn_player_destroy(vn_player_t* player)
  {
    Engine(player).Destroy();
    GCHandle.FromIntPtr((IntPtr) player).Free();
  }
}
