/*
 * Drives CytaVik's MediaReciever through play, pause, seek, speed, direction and recording,
 * checking the frames and events it raises. Its events arrive off the test thread, so Receiver
 * puts frames in a BlockingCollection and turns every other event into one text line in a
 * ConcurrentQueue, which the tests compare in order of arrival.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CytaVik;
using Xunit;

namespace Tests
{
  public class MediaRecieverTests
  {
    private const string ArchiveUrl = "rtsp://127.0.0.1:8554/archive/101?name=Gate&start=2026-12-01_08-00-00&end=2026-12-01_09-00-00&authorizationid=1";
    private static readonly DateTime Start = new DateTime(2026, 12, 1, 8, 0, 0, DateTimeKind.Utc);

    /// <summary>A receiver made and subscribed as NordevanVideoPlayer makes it, recording what it raises.</summary>
    private sealed class Receiver : IDisposable
    {
      public readonly MediaReciever Media;
      public readonly BlockingCollection<VideoFrameEventArgs> Frames = new BlockingCollection<VideoFrameEventArgs>();
      public readonly ConcurrentQueue<string> Events = new ConcurrentQueue<string>();

      public Receiver(PixelFormat format = PixelFormat.Rgb32Bit, RtpTransport transport = RtpTransport.Udp, int cache = 5, int buffer = 1000)
      {
        Media = new MediaReciever(DecoderType.FFMPEG, cache, transport, format, buffer);
        Media.OnVideoFrame += (s, e) => Frames.Add(e);
        Media.OnStreamState += (s, e) => Events.Enqueue($"state {e.State}" + (e.ErrorCode != 0 ? $" {e.ErrorCode} {e.ErrorMessage}" : ""));
        Media.OnStreamAdded += (s, e) => Events.Enqueue("added " + e.StreamId);
        Media.OnStreamDeleted += (s, e) => Events.Enqueue("deleted " + e.StreamId);
        Media.OnRecordingStatusChange += (s, e) => Events.Enqueue("recording " + e.Status);
        Media.OnMessageLog += (s, e) => Events.Enqueue("log " + e.Message);
      }

      public VideoFrameEventArgs Next()
      {
        // Waits at most 5 s, so a stalled stream fails the test instead of hanging it.
        Assert.True(Frames.TryTake(out var frame, 5000), "no frame arrived");
        return frame;
      }

      public void Drain()
      {
        while (Frames.TryTake(out _)) { }
      }

      public void Dispose() => Media.Dispose();
    }

    [Fact]
    public void PlayDeliversFramesWithUrlTimesAndReportsStreamAndSettings()
    {
      using (var receiver = new Receiver(PixelFormat.Rgb24Bit, RtpTransport.Tcp, 7, 1500))
      {
        receiver.Media.Play(ArchiveUrl);
        var first = receiver.Next();
        var second = receiver.Next();
        Assert.Equal(640, first.VideoWidth);
        Assert.Equal(360, first.VideoHeight);
        // Rgb24Bit has 3 bytes a pixel and no row padding: 640 * 3 = 1920 bytes a row, and 1920 *
        // 360 = 691200 bytes a frame.
        Assert.Equal(640 * 3, first.Stride);
        Assert.Equal(640 * 3 * 360, first.Data.Length);
        Assert.Equal(Start, first.TimeStamp);
        // Archive stamps start at the URL's start= value and step 100 ms a frame.
        Assert.Equal(Start.AddMilliseconds(100), second.TimeStamp);
        Assert.True(receiver.Media.IsPlaying);
        var events = receiver.Events.ToArray();
        // The log gives the enums as numbers: 0 for FFMPEG and 1 for Tcp.
        Assert.Contains("log Opening " + ArchiveUrl + ": decoder 0, transport 1, cache 7 MB, buffer 1500 ms", events);
        Assert.Equal(new[] { "state Buffering", "added 1", "state Playing" }, events.Where(e => !e.StartsWith("log")).ToArray());
      }
    }

    [Fact]
    public void LiveFramesStartNowAndRowsFollowTheFormat()
    {
      var frames = new Dictionary<PixelFormat, VideoFrameEventArgs>();
      foreach (var format in new[] { PixelFormat.Rgb32Bit, PixelFormat.Rgb32BitBottomToTop, PixelFormat.Rgb24Bit })
        using (var receiver = new Receiver(format))
        {
          receiver.Media.Play(ArchiveUrl);
          frames[format] = receiver.Next();
        }
      // Row 165 crosses the caption's text, which no mirrored row repeats.
      int row = 640 * 4;
      // A 32-bit row is 640 * 4 = 2560 bytes; bottom-to-top storage puts top row 165 at index 359
      // - 165 = 194.
      Assert.Equal(frames[PixelFormat.Rgb32Bit].Data.Skip(165 * row).Take(row), frames[PixelFormat.Rgb32BitBottomToTop].Data.Skip((359 - 165) * row).Take(row));
      Assert.NotEqual(frames[PixelFormat.Rgb32Bit].Data.Skip(165 * row).Take(row), frames[PixelFormat.Rgb32BitBottomToTop].Data.Skip(165 * row).Take(row));
      // The first pixel's three colour bytes come in the same order in the 32-bit and 24-bit
      // formats.
      Assert.Equal(frames[PixelFormat.Rgb32Bit].Data.Skip(100 * row).Take(3), frames[PixelFormat.Rgb24Bit].Data.Skip(100 * 640 * 3).Take(3));

      using (var live = new Receiver())
      {
        live.Media.Play("rtsp://127.0.0.1:8554/live/101?authorizationid=1");
        Assert.InRange(live.Next().TimeStamp, DateTime.UtcNow.AddSeconds(-5), DateTime.UtcNow);
      }
    }

    [Fact]
    public void PauseSeekSpeedAndDirection()
    {
      using (var receiver = new Receiver())
      {
        receiver.Media.Play(ArchiveUrl);
        receiver.Next();
        receiver.Media.Pause();
        // The sleep lets frames already in flight arrive so that Drain removes them; only after
        // that does the 400 ms wait prove a paused receiver sends nothing.
        Thread.Sleep(300);
        receiver.Drain();
        Assert.True(receiver.Media.IsPaused);
        Assert.False(receiver.Frames.TryTake(out _, 400));

        var target = new DateTime(2026, 12, 1, 8, 30, 0, DateTimeKind.Utc);
        receiver.Media.GotoTime(target);
        receiver.Media.SetPlaybackSpeed(2.0);
        receiver.Media.Resume(PlaybackDirection.Forward);
        Assert.Equal(target, receiver.Next().TimeStamp);
        // At speed 2.0 each frame advances 200 ms of stream time, twice the 100 ms step.
        Assert.Equal(target.AddMilliseconds(200), receiver.Next().TimeStamp);
        // The seek sends the receiver back through Buffering after it had reached Playing.
        Assert.Contains("state Buffering", receiver.Events.SkipWhile(e => e != "state Playing").ToArray());

        receiver.Media.Resume(PlaybackDirection.Reverse);
        receiver.Drain();
        var a = receiver.Next();
        Assert.True(receiver.Next().TimeStamp < a.TimeStamp);
      }
    }

    [Fact]
    public void RecordingWritesFramesAndReportsStatuses()
    {
      string file = Path.GetTempFileName();
      using (var receiver = new Receiver())
      {
        // With no recording under way, EndRecording returns false rather than throwing.
        Assert.False(receiver.Media.EndRecording());
        receiver.Media.Play(ArchiveUrl);
        receiver.Next();
        Assert.True(receiver.Media.StartRecording(file, new Dictionary<string, string> { { "Name", "Gate" } }));
        receiver.Next();
        receiver.Next();
        Assert.True(receiver.Media.EndRecording());
        // This directory cannot exist below a regular file, so the start returns false, with
        // Starting then Failed, instead of throwing.
        Assert.False(receiver.Media.StartRecording(Path.Combine(file, "missing", "x.mov"), new Dictionary<string, string>()));
        Assert.Equal(new[] { "recording Starting", "recording Recording", "recording Stopped", "recording Starting", "recording Failed" },
          receiver.Events.Where(e => e.StartsWith("recording")).ToArray());
      }
      byte[] data = File.ReadAllBytes(file);
      File.Delete(file);
      // The file begins with the metadata as Name=Value lines closed by an empty line, 11 bytes
      // here, followed by frames that start with the JPEG marker FF D8.
      Assert.StartsWith("Name=Gate\n\n", Encoding.UTF8.GetString(data, 0, 11));
      Assert.Equal(new byte[] { 0xFF, 0xD8 }, data.Skip(11).Take(2).ToArray());
    }

    [Fact]
    public void UrlThatCannotBeOpenedStopsWithAnError()
    {
      using (var receiver = new Receiver())
      {
        receiver.Media.Play("http://127.0.0.1/not-a-stream");
        SpinWait.SpinUntil(() => receiver.Events.Any(e => e.StartsWith("state Stopped")), 5000);
        // An unopenable URL reports stream 0 deleted and stops with code -1 and a Cannot open
        // message naming the URL, with no Playing state before it.
        Assert.Equal(new[] { "state Buffering", "deleted 0", "state Stopped -1 Cannot open http://127.0.0.1/not-a-stream" },
          receiver.Events.Where(e => !e.StartsWith("log")).ToArray());
        Assert.False(receiver.Media.IsPlaying);
      }
    }

    [Fact]
    public void AnalyticsRendererTakesSizeAndZoomAndDisposes()
    {
      var renderer = new AnalyticsRenderer();
      renderer.SetFrameSize(1280, 720);
      renderer.SetZoomFactor(2.5f);
      renderer.Dispose();
      // A second Dispose must not throw.
      renderer.Dispose();
    }
  }
}
