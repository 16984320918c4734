/*
 * A Windows Forms control that plays a stream by pairing a MediaReciever, which decodes and raises
 * frame, state, log and recording events, with a GDI renderer child control that draws the frames
 * and an optional caption. Play creates the renderer on first use, recreates the receiver and
 * enables a one-second watchdog timer. The receiver callbacks update the video size, the current
 * time, the stream state and the recording status, and pass frames on to the renderer. Public
 * operations re-post themselves to the UI thread with BeginInvoke, then work under
 * m_criticalSection, which guards the receiver and renderer fields. Stop is deferred while a
 * recording is starting or running and completes once the recording status reports that it has
 * ended.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CytaVik.WindowsForms.Player.Renderers;
using CytaVik.WindowsForms.Player.Renderers.GDI;

namespace CytaVik.WindowsForms.Player
{
  public sealed class NordevanVideoPlayer : UserControl
  {
    /// <summary>
    /// Timestamp of the latest frame; the caption code converts it from UTC, so it is treated as a
    /// UTC time.
    /// </summary>
    private DateTime m_currentTime = DateTime.MinValue;
    private MediaReciever m_mediaReciever;
    private StreamState m_currentState;
    private string m_currentUrl;
    private bool m_maintainAspectRatio = true;
    private int m_cacheSizeMegabytes = 5;
    private Size m_videoSize;
    private RtpTransport m_transport;
    /// <summary>
    /// Guards creation, use and teardown of the receiver and renderer; C# lock is reentrant, so
    /// Play can hold it while InitializeReciever and UninitializeReciever lock it again on the same
    /// thread.
    /// </summary>
    private readonly object m_criticalSection = new object();
    private PixelFormat m_format = PixelFormat.Rgb32Bit;
    private System.Windows.Forms.Timer m_watchDogTimer;
    /// <summary>
    /// Local wall-clock time of the last frame, compared by the watchdog; Play and Resume reset it
    /// so a fresh start gets the full FrameTimeout.
    /// </summary>
    private DateTime m_lastSampleTime;
    private IVideoRenderer m_videoRenderer;
    private RendererType m_renderer;
    /// <summary>
    /// Kept here so that a renderer created later by InitRenderer still receives the value.
    /// </summary>
    private uint m_dropFrameInterval;
    private OnScreenDisplayPosition m_onScreenDisplayPosition;
    private TimeZoneInfo m_timeZoneInfo;
    private const string m_defaultTimeFormat = "hh:mm:ss.fff";
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Keys are matched against {Key} placeholders in OnScreenDisplayFormat; the CameraData setter
    /// keeps this field non-null.
    /// </summary>
    private Dictionary<string, string> m_cameraData = new Dictionary<string, string>();

    /// <summary>
    /// Sets the defaults; the watchdog timer is created here but enabled only by Play or Resume.
    /// </summary>
    public NordevanVideoPlayer()
    {
      this.InitializeComponent();
      if (this.DesignMode)
        return;
      this.BackColor = Color.Black;
      this.Disposed += new EventHandler(this.DisposedCallback);
      this.m_watchDogTimer = new System.Windows.Forms.Timer();
      this.m_watchDogTimer.Interval = 1000;
      this.m_watchDogTimer.Tick += new EventHandler(this.WatchDogTimer_Tick);
      this.FrameTimeout = TimeSpan.FromSeconds(30.0);
      this.BufferLength = 1000;
      this.TimeFormat = m_defaultTimeFormat;
      this.OnScreenDisplayFormat = "{Name}{Title}{Time}";
      this.m_timeZoneInfo = TimeZoneInfo.Local;
      this.RecordingStatus = RecordingStatus.None;
    }

    /// <summary>
    /// Can be set only before the first Play, because the renderer is created lazily there and
    /// can't be swapped afterwards.
    /// </summary>
    public RendererType Renderer
    {
      get => this.m_renderer;
      set
      {
        if (this.m_videoRenderer != null)
          throw new Exception("Video renderer cannot change after it has been instantiated");
        this.m_renderer = value;
      }
    }

    /// <summary>
    /// Both accessors throw until Play has created the renderer.
    /// </summary>
    public string[] VisibleMetadata
    {
      get
      {
        if (this.m_videoRenderer == null)
          throw new Exception("Can't change visible metadata list while video renderer has not been instantiated");
        return this.m_videoRenderer.VisibleMetadata;
      }
      set
      {
        if (this.m_videoRenderer == null)
          throw new Exception("Can't change visible metadata list while video renderer has not been instantiated");
        this.m_videoRenderer.VisibleMetadata = value;
      }
    }

    /// <summary>
    /// Disposes any previous renderer and removes it from Controls, then adds a new one sized to
    /// the whole control; SetVideoRendererBounds narrows it later. The caption handler is attached
    /// only when a position is set, in line with the OnScreenDisplayPosition setter.
    /// </summary>
    private void InitRenderer()
    {
      if (this.m_videoRenderer != null)
      {
        this.m_videoRenderer.GetOnScreenDisplayInfo -= new EventHandler<OnScreenDisplayEventArgs>(this.VideoRenderer_GetOnScreenDisplayInfo);
        this.m_videoRenderer.Dispose();
        this.Controls.Remove(this.m_videoRenderer as Control);
      }
      this.m_videoRenderer = new GDIRenderer();
      this.m_videoRenderer.Width = this.Width;
      this.m_videoRenderer.Height = this.Height;
      this.m_videoRenderer.DropFrameInterval = this.DropFrameInterval;
      if (this.m_onScreenDisplayPosition != OnScreenDisplayPosition.None)
        this.m_videoRenderer.GetOnScreenDisplayInfo += new EventHandler<OnScreenDisplayEventArgs>(this.VideoRenderer_GetOnScreenDisplayInfo);
      this.Controls.Add(this.m_videoRenderer as Control);
    }

    /// <summary>
    /// Builds the caption in three passes. Example: format "{Name}{Title}{Time}" with Name="Gate"
    /// and no Title. Pass one drops "{Title}", leaving "{Name}{Time}". Pass two sees that "{Name}"
    /// ends where "{Time}" starts and inserts a space. Pass three fills in the values, giving "Gate
    /// 03:15:02.120".
    /// </summary>
    private void VideoRenderer_GetOnScreenDisplayInfo(object sender, OnScreenDisplayEventArgs e)
    {
      // Captures the key between the braces; match.Value keeps the whole "{Key}" text for
      // replacement.
      MatchCollection matchCollection = Regex.Matches(this.OnScreenDisplayFormat, "\\{([\\w_]+)\\}");
      StringBuilder stringBuilder = new StringBuilder(this.OnScreenDisplayFormat);
      foreach (Match match in matchCollection)
      {
        string key = match.Groups[1].Value;
        string value = null;
        // Time is always kept; any other key that is missing or empty is removed, so it leaves no
        // stray separator.
        if (key != "Time" && (!this.m_cameraData.TryGetValue(key, out value) || string.IsNullOrEmpty(value)))
          stringBuilder.Replace(match.Value, "");
      }
      // For every ordered pair of distinct placeholders whose first occurrences touch, a space is
      // inserted; the text is re-read on each iteration, so inserts made earlier are taken into
      // account.
      foreach (Match first in matchCollection)
      {
        foreach (Match second in matchCollection)
        {
          if (first.Value != second.Value)
          {
            string text = stringBuilder.ToString();
            if (text.IndexOf(first.Value) + first.Value.Length == text.IndexOf(second.Value))
              stringBuilder.Insert(text.IndexOf(second.Value), ' ');
          }
        }
      }
      // The stored time is read as UTC and shown in the zone chosen through the TimeZone property.
      DateTime time = TimeZoneInfo.ConvertTimeFromUtc(this.CurrentTime, this.m_timeZoneInfo);
      // A blank TimeFormat falls back to the default pattern, which uses a 12-hour clock.
      string timeText = string.IsNullOrWhiteSpace(this.TimeFormat) ? time.ToString(m_defaultTimeFormat) : time.ToString(this.TimeFormat);
      foreach (Match match in matchCollection)
      {
        string key = match.Groups[1].Value;
        if (key == "Time")
        {
          stringBuilder.Replace(match.Value, timeText);
        }
        else
        {
          string value = null;
          this.m_cameraData.TryGetValue(key, out value);
          // Missing keys come back null from TryGetValue and become empty text.
          stringBuilder.Replace(match.Value, value ?? "");
        }
      }
      // The renderer reads the position and text back from the event args.
      e.Position = this.OnScreenDisplayPosition;
      e.Text = stringBuilder.ToString();
    }

    /// <summary>
    /// Zero turns the watchdog's stall check off.
    /// </summary>
    public TimeSpan FrameTimeout { get; set; }

    /// <summary>
    /// Runs on the UI thread once a second. It stops playback only while Playing or Buffering and
    /// when no frame has arrived for longer than FrameTimeout: with 30 s and a last frame at
    /// 10:00:00, the tick at 10:00:31 calls Stop.
    /// </summary>
    private void WatchDogTimer_Tick(object sender, EventArgs e)
    {
      if (this.FrameTimeout.TotalMilliseconds == 0.0 || this.CurrentState != StreamState.Playing && this.CurrentState != StreamState.Buffering || !((DateTime.Now - this.m_lastSampleTime) > this.FrameTimeout))
        return;
      this.Stop();
    }

    public event EventHandler<StreamStateChangedEventArgs> CurrentStateChanged;

    public event EventHandler<ValueChangedEventArgs<DateTime>> CurrentTimeChanged;

    public event EventHandler<ValueChangedEventArgs<Size>> VideoSizeChanged;

    public event EventHandler<MessageLogEventArgs> MessageLog;

    public event EventHandler<StreamEventArgs> StreamAdded;

    public event EventHandler<StreamEventArgs> StreamRemoved;

    public event EventHandler<RecordingStatusEventArgs> RecordingStatusChanged;

    /// <summary>
    /// Raises CurrentTimeChanged with the old and new values only when the time actually changes.
    /// </summary>
    public DateTime CurrentTime
    {
      get => this.m_currentTime;
      set
      {
        if (this.m_currentTime == value)
          return;
        DateTime previousTime = this.m_currentTime;
        this.m_currentTime = value;
        this.CurrentTimeChanged?.Invoke(this, new ValueChangedEventArgs<DateTime>(previousTime, this.m_currentTime));
      }
    }

    public RtpTransport Transport
    {
      get => this.m_transport;
      set => this.m_transport = value;
    }

    public uint DropFrameInterval
    {
      get => this.m_dropFrameInterval;
      set
      {
        this.m_dropFrameInterval = value;
        if (this.m_videoRenderer == null)
          return;
        this.m_videoRenderer.DropFrameInterval = this.m_dropFrameInterval;
      }
    }

    /// <summary>
    /// Read only when a receiver is created, so a change takes effect at the next Play; zero is
    /// allowed and negative values throw.
    /// </summary>
    public int CacheSizeMegabytes
    {
      get => this.m_cacheSizeMegabytes;
      set
      {
        if (this.m_cacheSizeMegabytes == value)
          return;
        if (value < 0)
          throw new Exception("Cache size cannot be less than 0");
        this.m_cacheSizeMegabytes = value;
      }
    }

    public StreamState CurrentState => this.m_currentState;

    /// <summary>
    /// Set from every frame, but the renderer is re-laid out and the event raised only when the
    /// dimensions differ.
    /// </summary>
    public Size VideoSize
    {
      get => this.m_videoSize;
      set
      {
        if (this.m_videoSize == value)
          return;
        Size previousSize = this.m_videoSize;
        this.m_videoSize = value;
        this.SetVideoRendererBounds();
        this.VideoSizeChanged?.Invoke(this, new ValueChangedEventArgs<Size>(previousSize, this.m_videoSize));
      }
    }

    /// <summary>
    /// Re-lays out the renderer on every assignment, even when the value is unchanged.
    /// </summary>
    public bool MaintainAspectRatio
    {
      get => this.m_maintainAspectRatio;
      set
      {
        this.m_maintainAspectRatio = value;
        this.SetVideoRendererBounds();
      }
    }

    /// <summary>
    /// Passed to each new receiver, and also selects the bits per pixel used for frame delivery.
    /// </summary>
    public PixelFormat Format
    {
      get => this.m_format;
      set
      {
        if (value != PixelFormat.Rgb32Bit && value != PixelFormat.Rgb24Bit)
          throw new InvalidOperationException("Only Rgb24 and Rgb32 are supported");
        this.m_format = value;
      }
    }

    /// <summary>
    /// Passed to the receiver constructor, so it applies from the next Play.
    /// </summary>
    public int BufferLength { get; set; }

    /// <summary>
    /// Both flags read false while no receiver exists, for example after Stop.
    /// </summary>
    public bool IsPaused => this.m_mediaReciever != null && this.m_mediaReciever.IsPaused;

    public bool IsPlaying => this.m_mediaReciever != null && this.m_mediaReciever.IsPlaying;

    /// <summary>
    /// Tears down any existing receiver first, so only one receiver is ever subscribed to this
    /// control.
    /// </summary>
    private void InitializeReciever()
    {
      lock (this.m_criticalSection)
      {
        this.UninitializeReciever();
        this.m_mediaReciever = new MediaReciever(DecoderType.FFMPEG, this.CacheSizeMegabytes, this.Transport, this.Format, this.BufferLength);
        this.m_mediaReciever.OnVideoFrame += new EventHandler<VideoFrameEventArgs>(this.OnVideoFrameCallback);
        this.m_mediaReciever.OnStreamState += new EventHandler<StreamStateEventArgs>(this.OnStreamStateCallback);
        this.m_mediaReciever.OnMessageLog += new EventHandler<MessageLogEventArgs>(this.OnMessageLogCallback);
        this.m_mediaReciever.OnStreamAdded += new EventHandler<StreamEventArgs>(this.OnStreamAddedCallback);
        this.m_mediaReciever.OnStreamDeleted += new EventHandler<StreamEventArgs>(this.OnStreamDeletedCallback);
        this.m_mediaReciever.OnRecordingStatusChange += new EventHandler<RecordingStatusEventArgs>(this.OnRecordingStatusChangedCallback);
      }
    }

    /// <summary>
    /// Unhooks every handler, including a pending StopOnEndRecording, and clears the field and the
    /// recording status, whose recording ends with the receiver, before handing the old receiver to
    /// the thread pool for disposal. The caller is therefore not blocked, and later calls already
    /// see no receiver. Exceptions from Dispose are swallowed.
    /// </summary>
    private void UninitializeReciever()
    {
      lock (this.m_criticalSection)
      {
        if (this.m_mediaReciever == null)
          return;
        this.m_mediaReciever.OnVideoFrame -= new EventHandler<VideoFrameEventArgs>(this.OnVideoFrameCallback);
        this.m_mediaReciever.OnStreamState -= new EventHandler<StreamStateEventArgs>(this.OnStreamStateCallback);
        this.m_mediaReciever.OnMessageLog -= new EventHandler<MessageLogEventArgs>(this.OnMessageLogCallback);
        this.m_mediaReciever.OnStreamAdded -= new EventHandler<StreamEventArgs>(this.OnStreamAddedCallback);
        this.m_mediaReciever.OnStreamDeleted -= new EventHandler<StreamEventArgs>(this.OnStreamDeletedCallback);
        this.m_mediaReciever.OnRecordingStatusChange -= new EventHandler<RecordingStatusEventArgs>(this.OnRecordingStatusChangedCallback);
        this.m_mediaReciever.OnRecordingStatusChange -= new EventHandler<RecordingStatusEventArgs>(this.StopOnEndRecording);
        MediaReciever mediaReciever = this.m_mediaReciever;
        this.m_mediaReciever = null;
        this.RecordingStatus = RecordingStatus.None;
        ThreadPool.QueueUserWorkItem(c =>
        {
          try
          {
            mediaReciever.Dispose();
          }
          catch
          {
          }
        });
      }
    }

    /// <summary>
    /// Stops playback and frees the watchdog and renderer when the control is disposed; during a
    /// recording, Stop only ends the recording first, so the receiver is then dropped as well.
    /// </summary>
    private void DisposedCallback(object sender, EventArgs e)
    {
      lock (this.m_criticalSection)
      {
        this.Stop();
        this.UninitializeReciever();
        this.m_watchDogTimer.Stop();
        this.m_watchDogTimer.Dispose();
        if (this.m_videoRenderer == null)
          return;
        this.m_videoRenderer.GetOnScreenDisplayInfo -= new EventHandler<OnScreenDisplayEventArgs>(this.VideoRenderer_GetOnScreenDisplayInfo);
        this.m_videoRenderer.Dispose();
        this.m_videoRenderer = null;
      }
    }

    /// <summary>
    /// Computes the letterboxed or pillarboxed rectangle for the renderer. Example: an 800x400
    /// control with 640x480 video gives width round(400*1.333)=533 and x=(800-533)/2=133, so
    /// (133,0,533,400). A 400x400 control with 1920x1080 video gives height 225 and y=87, so
    /// (0,87,400,225).
    /// </summary>
    private Rectangle GetRenderedVideoArea()
    {
      double controlAspectRatio = (float) this.Width / this.Height;
      Size size = this.m_videoSize;
      // Before any frame arrives the video size is empty, so the full control area is used.
      if (size.IsEmpty)
      {
        size.Width = this.Width;
        size.Height = this.Height;
      }
      double videoAspectRatio = (double) size.Width / size.Height;
      double width = this.Width;
      double height = this.Height;
      int x = 0;
      int y = 0;
      if (this.MaintainAspectRatio)
      {
        if (videoAspectRatio <= controlAspectRatio)
        {
          width = (int) Math.Round(this.Height * videoAspectRatio);
          // A result within one pixel of the full width snaps to it, so rounding leaves no
          // one-pixel strip.
          if (width >= this.Width - 1.0)
            width = this.Width;
          height = this.Height;
          x = (int) (this.Width - width) / 2;
        }
        else
        {
          height = (int) Math.Round(this.Width / videoAspectRatio);
          // Same snapping as for the width, applied to the height.
          if (height >= this.Height - 1.0)
            height = this.Height;
          width = this.Width;
          y = (int) (this.Height - height) / 2;
        }
      }
      return new Rectangle(x, y, (int) width, (int) height);
    }

    protected override void OnResize(EventArgs e)
    {
      this.SetVideoRendererBounds();
      base.OnResize(e);
    }

    /// <summary>
    /// When called off the UI thread it re-posts itself, because the renderer is a child control.
    /// </summary>
    private void SetVideoRendererBounds()
    {
      if (this.m_videoRenderer == null)
        return;
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ThreadStart(() =>
        {
          this.SetVideoRendererBounds();
        }));
      }
      else
      {
        Rectangle renderedVideoArea = this.GetRenderedVideoArea();
        this.m_videoRenderer.Location = renderedVideoArea.Location;
        this.m_videoRenderer.Size = renderedVideoArea.Size;
      }
    }

    private void OnStreamStateCallback(object sender, StreamStateEventArgs e)
    {
      this.SetCurrentState(e.State, e.ErrorCode, e.ErrorMessage);
    }

    /// <summary>
    /// Stamps the arrival time for the watchdog and updates the size and time, raising their
    /// events, even when no renderer exists. Only the two top-to-bottom formats map to a bit depth;
    /// the bottom-to-top ones give zero and their frame is not delivered.
    /// </summary>
    private void OnVideoFrameCallback(object sender, VideoFrameEventArgs e)
    {
      this.m_lastSampleTime = DateTime.Now;
      this.VideoSize = new Size(e.VideoWidth, e.VideoHeight);
      this.CurrentTime = e.TimeStamp;
      if (this.m_videoRenderer == null)
        return;
      int bitsPerPixel;
      switch (this.Format)
      {
        case PixelFormat.Rgb32Bit:
          bitsPerPixel = 32;
          break;
        case PixelFormat.Rgb24Bit:
          bitsPerPixel = 24;
          break;
        default:
          throw new ArgumentOutOfRangeException();
        case PixelFormat.Rgb32BitBottomToTop:
        case PixelFormat.Rgb24BitBottomToTop:
          bitsPerPixel = 0;
          break;
      }
      if (bitsPerPixel == 0)
        return;
      this.m_videoRenderer.DeliverSample(e, bitsPerPixel);
    }

    private void OnMessageLogCallback(object sender, MessageLogEventArgs e)
    {
      // The message is re-wrapped so that subscribers see this control as the sender.
      this.MessageLog?.Invoke(this, new MessageLogEventArgs(e.Message));
    }

    private void OnStreamAddedCallback(object sender, StreamEventArgs e)
    {
      this.StreamAdded?.Invoke(this, e);
    }

    private void OnStreamDeletedCallback(object sender, StreamEventArgs e)
    {
      this.StreamRemoved?.Invoke(this, e);
    }

    /// <summary>
    /// The status is stored before the event is raised, so handlers and Stop read the new value.
    /// </summary>
    private void OnRecordingStatusChangedCallback(object sender, RecordingStatusEventArgs e)
    {
      this.RecordingStatus = e.Status;
      this.RecordingStatusChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Raises CurrentStateChanged only on a real transition, passing the receiver's error code and
    /// message through.
    /// </summary>
    private void SetCurrentState(StreamState value, int errorCode = 0, string errorMessage = "")
    {
      if (this.m_currentState == value)
        return;
      StreamState previousState = this.m_currentState;
      this.m_currentState = value;
      this.CurrentStateChanged?.Invoke(this, new StreamStateChangedEventArgs(previousState, this.m_currentState, errorCode, errorMessage));
    }

    /// <summary>
    /// The off-thread branch returns at once. Each call resets the renderer, replaces the receiver
    /// and resets the watchdog clock, so the new stream gets the full FrameTimeout to deliver its
    /// first frame.
    /// </summary>
    public void Play(string url)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ThreadStart(() =>
        {
          this.Play(url);
        }));
      }
      else
      {
        if (this.m_videoRenderer == null)
          this.InitRenderer();
        lock (this.m_criticalSection)
        {
          this.m_videoRenderer.Reset();
          this.m_currentUrl = url;
          this.InitializeReciever();
          this.m_mediaReciever.Play(this.m_currentUrl);
          this.m_lastSampleTime = DateTime.Now;
          this.m_watchDogTimer.Enabled = true;
        }
      }
    }

    public void Stop()
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ThreadStart(() =>
        {
          this.Stop();
        }));
      }
      else
      {
        lock (this.m_criticalSection)
        {
          // While a recording is starting or running, teardown is deferred: StopOnEndRecording
          // calls Stop again once the status leaves those states, and EndRecording is requested
          // only when recording has actually begun, here or by StopOnEndRecording.
          if (this.m_mediaReciever != null && (this.RecordingStatus == RecordingStatus.Starting || this.RecordingStatus == RecordingStatus.Recording))
          {
            this.m_mediaReciever.OnRecordingStatusChange += new EventHandler<RecordingStatusEventArgs>(this.StopOnEndRecording);
            if (this.RecordingStatus == RecordingStatus.Recording)
              this.EndRecording();
          }
          else
          {
            // Full teardown: drop the receiver, clear the picture, disable the watchdog and report
            // Stopped.
            this.UninitializeReciever();
            if (this.m_videoRenderer != null)
              this.m_videoRenderer.Reset();
            this.m_watchDogTimer.Enabled = false;
            this.SetCurrentState(StreamState.Stopped);
          }
        }
      }
    }

    /// <summary>
    /// Requests EndRecording once a recording that Stop found starting has begun, and otherwise
    /// ignores interim statuses; on a final one it unhooks itself and calls Stop, which takes the
    /// teardown path once RecordingStatus no longer reads Starting or Recording.
    /// </summary>
    private void StopOnEndRecording(object sender, RecordingStatusEventArgs e)
    {
      if (e.Status == RecordingStatus.Recording)
        this.EndRecording();
      if (e.Status == RecordingStatus.Starting || e.Status == RecordingStatus.Recording)
        return;
      if (this.m_mediaReciever != null)
        this.m_mediaReciever.OnRecordingStatusChange -= new EventHandler<RecordingStatusEventArgs>(this.StopOnEndRecording);
      this.Stop();
    }

    /// <summary>
    /// Does nothing without a receiver. It resets the watchdog clock so the time spent paused is
    /// not counted as a stall.
    /// </summary>
    public void Resume(PlaybackDirection direction)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ThreadStart(() =>
        {
          this.Resume(direction);
        }));
      }
      else
      {
        lock (this.m_criticalSection)
        {
          if (this.m_mediaReciever == null)
            return;
          this.m_lastSampleTime = DateTime.Now;
          this.m_mediaReciever.Resume(direction);
          this.m_watchDogTimer.Enabled = true;
        }
      }
    }

    /// <summary>
    /// Forwards the seek to the receiver; does nothing when stopped.
    /// </summary>
    public void GotoTime(DateTime time)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ThreadStart(() =>
        {
          this.GotoTime(time);
        }));
      }
      else
      {
        lock (this.m_criticalSection)
        {
          if (this.m_mediaReciever == null)
            return;
          this.m_mediaReciever.GotoTime(time);
        }
      }
    }

    /// <summary>
    /// The watchdog is disabled even when no receiver exists, so a paused stream is never stopped
    /// as stalled.
    /// </summary>
    public void Pause()
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ThreadStart(() =>
        {
          this.Pause();
        }));
      }
      else
      {
        lock (this.m_criticalSection)
        {
          this.m_watchDogTimer.Enabled = false;
          if (this.m_mediaReciever == null)
            return;
          this.m_mediaReciever.Pause();
        }
      }
    }

    /// <summary>
    /// Chooses the encoder whose extension list matches the file name. A codec entry such as
    /// "*.PNG" becomes ".PNG" after Substring(1) and is compared with the upper-cased extension. If
    /// nothing matches, the JPEG encoder found during the scan is used. Quality is set to 75.
    /// </summary>
    private static void SaveImage(string fileName, System.Drawing.Bitmap snapshot)
    {
      ImageCodecInfo encoder = null;
      ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
      bool found = false;
      foreach (ImageCodecInfo imageCodecInfo in imageEncoders)
      {
        foreach (string extension in imageCodecInfo.FilenameExtension.Split(';'))
        {
          if (extension.Trim().Substring(1) == Path.GetExtension(fileName).ToUpper())
          {
            encoder = imageCodecInfo;
            found = true;
            break;
          }
        }
        if (found)
          break;
        if (imageCodecInfo.MimeType == "image/jpeg")
          encoder = imageCodecInfo;
      }
      EncoderParameters encoderParams = new EncoderParameters(1);
      encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 75L);
      snapshot.Save(fileName, encoder, encoderParams);
    }

    /// <summary>
    /// Returns null when the user cancels; the filter offers the formats that SaveImage can match.
    /// </summary>
    private static string GetSaveFileName()
    {
      using (SaveFileDialog saveFileDialog = new SaveFileDialog())
      {
        saveFileDialog.Filter = "JPEG image|*.jpeg; *.jpg; *.jpe; *.jfif|PNG image|*.png|MS Bitmap image|*.bmp|TIFF image|*.tiff; *.tif";
        return saveFileDialog.ShowDialog() == DialogResult.OK ? saveFileDialog.FileName : null;
      }
    }

    /// <summary>
    /// Silently does nothing when there is no renderer or it has no frame yet.
    /// </summary>
    public void SaveSnapshot(string fileName)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ThreadStart(() =>
        {
          this.SaveSnapshot(fileName);
        }));
      }
      else
      {
        lock (this.m_criticalSection)
        {
          if (this.m_videoRenderer == null)
            return;
          System.Drawing.Bitmap snapshot = this.m_videoRenderer.GetSnapshot();
          if (snapshot == null)
            return;
          using (snapshot)
            NordevanVideoPlayer.SaveImage(fileName, snapshot);
        }
      }
    }

    /// <summary>
    /// Pauses, asks for a file, saves, then resumes forward. Any exception from the dialog or save
    /// is swallowed and reported as false. URLs without a start query parameter are first sent to
    /// local now plus ten seconds; before any Play there is no URL and nothing to seek. Called
    /// off-thread, it returns false and the posted call's result is lost.
    /// </summary>
    public bool SaveSnapshotUIPause()
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ThreadStart(() =>
        {
          this.SaveSnapshotUIPause();
        }));
        return false;
      }
      this.Pause();
      string path;
      try
      {
        path = NordevanVideoPlayer.GetSaveFileName();
        if (path != null)
          this.SaveSnapshot(path);
      }
      catch
      {
        path = null;
      }
      if (this.m_currentUrl != null && !this.m_currentUrl.Contains("&start=") && !this.m_currentUrl.Contains("?start="))
        this.GotoTime(DateTime.Now.AddSeconds(10.0));
      this.Resume(PlaybackDirection.Forward);
      return path != null;
    }

    public bool SaveSnapshotUI()
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ThreadStart(() =>
        {
          this.SaveSnapshotUI();
        }));
        return false;
      }
      lock (this.m_criticalSection)
      {
        if (this.m_videoRenderer != null)
        {
          // The snapshot is copied into a new Bitmap before the modal dialog opens; the lock stays
          // held while the dialog is shown.
          System.Drawing.Bitmap snapshot = this.m_videoRenderer.GetSnapshot();
          if (snapshot != null)
          {
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(snapshot);
            snapshot.Dispose();
            if (bitmap == null)
              return false;
            using (bitmap)
            {
              string saveFileName = NordevanVideoPlayer.GetSaveFileName();
              if (saveFileName == null)
                return false;
              NordevanVideoPlayer.SaveImage(saveFileName, bitmap);
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Does nothing while there is no receiver.
    /// </summary>
    public void SetPlaybackSpeed(double speed) => this.m_mediaReciever?.SetPlaybackSpeed(speed);

    /// <summary>
    /// CameraData goes to the receiver with the file name; returns false when nothing is playing.
    /// </summary>
    public bool StartRecording(string filename)
    {
      return this.m_mediaReciever?.StartRecording(filename, this.CameraData) ?? false;
    }

    public bool EndRecording()
    {
      return this.m_mediaReciever?.EndRecording() ?? false;
    }

    /// <summary>
    /// Requires an active, playing receiver; returns true once a file is chosen, whatever
    /// StartRecording reports.
    /// </summary>
    public bool StartRecordingUI()
    {
      if (this.m_mediaReciever == null || !this.m_mediaReciever.IsPlaying)
        return false;
      using (SaveFileDialog saveFileDialog = new SaveFileDialog())
      {
        saveFileDialog.Filter = "QuickTime Video (*.mov)|*.mov";
        if (saveFileDialog.ShowDialog() != DialogResult.OK)
          return false;
        this.StartRecording(saveFileDialog.FileName);
      }
      return true;
    }

    /// <summary>
    /// A .NET custom date and time format applied to the caption's Time field.
    /// </summary>
    public string TimeFormat { get; set; }

    public string OnScreenDisplayFormat { get; set; }

    /// <summary>
    /// Detaches the caption handler from the renderer and attaches it again, once, when a position
    /// other than None is set.
    /// </summary>
    public OnScreenDisplayPosition OnScreenDisplayPosition
    {
      get => this.m_onScreenDisplayPosition;
      set
      {
        if (this.m_onScreenDisplayPosition == value)
          return;
        this.m_onScreenDisplayPosition = value;
        if (this.m_videoRenderer == null)
          return;
        this.m_videoRenderer.GetOnScreenDisplayInfo -= new EventHandler<OnScreenDisplayEventArgs>(this.VideoRenderer_GetOnScreenDisplayInfo);
        if (this.m_onScreenDisplayPosition != OnScreenDisplayPosition.None)
          this.m_videoRenderer.GetOnScreenDisplayInfo += new EventHandler<OnScreenDisplayEventArgs>(this.VideoRenderer_GetOnScreenDisplayInfo);
      }
    }

    /// <summary>
    /// Exposed as an IANA zone id and stored as a Windows TimeZoneInfo through TimeZoneConverter;
    /// an unknown or null id silently falls back to the local zone.
    /// </summary>
    public string TimeZone
    {
      get => TimeZoneConverter.TZConvert.WindowsToIana(this.m_timeZoneInfo.Id);
      set
      {
        try
        {
          this.m_timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneConverter.TZConvert.IanaToWindows(value));
        }
        catch
        {
          this.m_timeZoneInfo = TimeZoneInfo.Local;
        }
      }
    }

    /// <summary>
    /// Null is replaced by an empty dictionary. The dictionary is held by reference, so later edits
    /// by the caller appear in the next caption.
    /// </summary>
    public Dictionary<string, string> CameraData
    {
      get => this.m_cameraData;
      set => this.m_cameraData = value ?? new Dictionary<string, string>();
    }

    /// <summary>
    /// Changed by the receiver's recording-status callback, and back to None when the receiver is
    /// dropped.
    /// </summary>
    public RecordingStatus RecordingStatus { get; private set; }

    /// <summary>
    /// Frees only the designer components; the player's own teardown runs in DisposedCallback.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Name = "NordevanVideoPlayer";
      this.Size = new Size(640, 480);
      this.ResumeLayout(false);
    }
  }
}
