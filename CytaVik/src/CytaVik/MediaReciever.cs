/*
 * Receives a stream through the native media engine. It owns a NativeMediaReciever whose sink
 * handle holds this object; the engine reports through Module1's Forward* callbacks with that handle
 * as client data, and the sink members below turn the reports into events, raised on the engine's
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace CytaVik
{
    public sealed unsafe class MediaReciever : INativeMediaRecieverSink, IDisposable
    {
        /// <summary>
        /// Engine times are milliseconds from this UTC instant: GotoTime subtracts it and
        /// OnNewFrame adds frame timestamps to it.
        /// </summary>
        private static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Allocated in the constructor; Dispose releases it and sets null, so a second Dispose
        /// returns at once.
        /// </summary>
        private NativeMediaReciever* m_native;
        /// <summary>
        /// The last state raised through OnStreamState; SetState compares against it to drop
        /// repeats.
        /// </summary>
        private StreamState m_state = StreamState.Stopped;

        public MediaReciever(DecoderType decoder, int cacheSizeMegabytes, RtpTransport transport, PixelFormat format, int bufferLength)
        {
            m_native = (NativeMediaReciever*)Module1.@new((ulong)sizeof(NativeMediaReciever));
            // The sink handle is set before vn_player_create, so reports that carry m_native as
            // client data already reach this object.
            Module1.AllocateSinkHandle((SinkHolder*)m_native, this);
            vn_player_config_t config;
            // The enum casts keep numeric values, so the order of PixelFormat, DecoderType and
            // RtpTransport members decides what the engine receives.
            config.format = (VN_PLAYER_PIXEL_FORMAT)format;
            config.decoder = (int)decoder;
            config.transport = (int)transport;
            config.cache_size_mb = cacheSizeMegabytes;
            config.buffer_length_ms = bufferLength;
            m_native->Player = Module1.vn_player_create(&Module1.ForwardNewFrame, &Module1.ForwardBufferChanged, &Module1.ForwardNewStream,
                &Module1.ForwardStreamRemoved, &Module1.ForwardRecordingStatus, &Module1.ForwardMsgLog, m_native, &config);
        }

        public event EventHandler<VideoFrameEventArgs> OnVideoFrame;
        public event EventHandler<StreamStateEventArgs> OnStreamState;
        public event EventHandler<MessageLogEventArgs> OnMessageLog;
        public event EventHandler<StreamEventArgs> OnStreamAdded;
        public event EventHandler<StreamEventArgs> OnStreamDeleted;
        public event EventHandler<RecordingStatusEventArgs> OnRecordingStatusChange;

        public bool IsPaused { get; private set; }

        /// <summary>
        /// True only when the last state was Playing and Pause has not been called since the last
        /// Resume.
        /// </summary>
        public bool IsPlaying => m_state == StreamState.Playing && !IsPaused;

        public void Play(string url)
        {
            // Buffering is raised before opening; the first frame then moves the state to Playing.
            SetState(StreamState.Buffering);
            // The ANSI copy of the url lives only for the duration of the vn_player_open call.
            WithText(url, text => Module1.vn_player_open(m_native->Player, (sbyte*)text));
        }

        public void Pause()
        {
            IsPaused = true;
            Module1.vn_player_pause(m_native->Player);
        }

        public void Resume(PlaybackDirection direction)
        {
            IsPaused = false;
            // Forward maps to 1 and Reverse to -1.
            Module1.vn_player_resume(m_native->Player, direction == PlaybackDirection.Forward ? 1 : -1);
        }

        //! A local time is converted; any other is taken as UTC.
        public void GotoTime(DateTime time)
        {
            DateTime utc = time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time;
            // The cast truncates fractional milliseconds: 1970-01-01 00:00:02.5 UTC seeks to 2500.
            Module1.vn_player_seek(m_native->Player, (long)(utc - s_epoch).TotalMilliseconds);
        }

        public void SetPlaybackSpeed(double speed)
        {
            Module1.vn_player_set_speed(m_native->Player, speed);
        }

        //! The camera data is written into the recording as "key=value" lines.
        public bool StartRecording(string fileName, Dictionary<string, string> cameraData)
        {
            // Entries join in dictionary order: {cam=1, site=a} gives "cam=1\nsite=a"; an empty
            // dictionary gives an empty string.
            string metadata = string.Join("\n", cameraData.Select(item => item.Key + "=" + item.Value));
            int result = 0;
            // Nesting keeps both ANSI copies alive during the call; the lambda stores the engine's
            // result, and 0 counts as success.
            WithText(fileName, file => WithText(metadata, text => result = Module1.vn_player_record_start(m_native->Player, (sbyte*)file, (sbyte*)text)));
            return result == 0;
        }

        public bool EndRecording()
        {
            return Module1.vn_player_record_stop(m_native->Player) == 0;
        }

        /// <summary>
        /// The finally block frees the unmanaged copy even when use throws.
        /// </summary>
        private static void WithText(string value, Action<IntPtr> use)
        {
            IntPtr text = Marshal.StringToHGlobalAnsi(value);
            try
            {
                use(text);
            }
            finally
            {
                Marshal.FreeHGlobal(text);
            }
        }

        private void SetState(StreamState state, int errorCode = 0, string errorMessage = "")
        {
            // A repeated state is dropped only without an error; Stopped to Stopped with code 5
            // still raises the event.
            if (m_state == state && errorCode == 0)
                return;
            m_state = state;
            OnStreamState?.Invoke(this, new StreamStateEventArgs(state, errorCode, errorMessage));
        }

        void INativeMediaRecieverSink.OnNewFrame(vn_player_frame_t* frame, vn_player_cache_boundaries_t* cache_boundaries)
        {
            // The buffer holds stride times height bytes so padded rows keep their layout;
            // handlers receive a managed copy independent of frame->data.
            byte[] data = new byte[frame->stride * frame->height];
            Marshal.Copy((IntPtr)frame->data, data, 0, data.Length);
            // The first frame after Play or after an empty cache report turns Buffering into
            // Playing.
            SetState(StreamState.Playing);
            OnVideoFrame?.Invoke(this, new VideoFrameEventArgs(frame->width, frame->height, frame->stride,
                s_epoch.AddMilliseconds(frame->timestamp_ms), data));
        }

        //! An empty cache, as after a seek, means buffering until the next frame.
        void INativeMediaRecieverSink.OnBufferChanged(vn_player_cache_boundaries_t* cache_boundaries)
        {
            // A cache with end at or before start counts as empty; a non-empty cache changes no
            // state.
            if (cache_boundaries->end_ms <= cache_boundaries->start_ms)
                SetState(StreamState.Buffering);
        }

        void INativeMediaRecieverSink.OnNewStream(vn_player_stream_info_t* stream_info)
        {
            OnStreamAdded?.Invoke(this, new StreamEventArgs(stream_info->stream_id));
        }

        void INativeMediaRecieverSink.OnStreamRemoved(vn_player_stream_info_t* stream_info)
        {
            // Deletion is announced first; only a stream whose state is no longer active stops
            // playback, with a null message passed as "".
            OnStreamDeleted?.Invoke(this, new StreamEventArgs(stream_info->stream_id));
            if (!Module1.IsStreamStateActive(stream_info->state))
                SetState(StreamState.Stopped, stream_info->error_code,
                    stream_info->error_message == null ? "" : new string(stream_info->error_message));
        }

        //! The engine's recording states follow None in the order of RecordingStatus.
        void INativeMediaRecieverSink.OnRecordingStatusChanged(vn_player_recording_status_t* status)
        {
            // An engine state of 0 becomes Starting, and 3 becomes Failed.
            OnRecordingStatusChange?.Invoke(this, new RecordingStatusEventArgs((RecordingStatus)((int)status->state + 1)));
        }

        void INativeMediaRecieverSink.OnMsgLog(sbyte* message)
        {
            OnMessageLog?.Invoke(this, new MessageLogEventArgs(new string(message)));
        }

        public void Dispose()
        {
            if (m_native == null)
                return;
            Module1.ReleaseNativeMediaReceiver(m_native, 1);
            m_native = null;
        }
    }
}
