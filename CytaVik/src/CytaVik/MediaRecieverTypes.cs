/*
 * Enums and event data shared by MediaReciever and its callers. MediaReciever casts the
 * configuration enums straight into the engine's config and shifts engine recording states by one
 * into RecordingStatus, so member order carries meaning. Each event args class is immutable after
 * construction.
 */
using System;

namespace CytaVik
{
    public enum DecoderType
    {
        FFMPEG
    }

    public enum RtpTransport
    {
        Udp,
        Tcp
    }

    /// <summary>
    /// MediaReciever casts this value directly into the engine's pixel format field, so reordering
    /// members changes the format requested.
    /// </summary>
    public enum PixelFormat
    {
        Rgb32Bit,
        Rgb24Bit,
        Rgb32BitBottomToTop,
        Rgb24BitBottomToTop
    }

    public enum PlaybackDirection
    {
        Forward,
        Reverse
    }

    public enum StreamState
    {
        Stopped,
        Buffering,
        Playing
    }

    /// <summary>
    /// OnRecordingStatusChanged adds one to the engine's value, so engine state 0 arrives as
    /// Starting.
    /// </summary>
    public enum RecordingStatus
    {
        None,
        Starting,
        Recording,
        Stopped,
        Failed
    }

    public class VideoFrameEventArgs : EventArgs
    {
        public VideoFrameEventArgs(int videoWidth, int videoHeight, int stride, DateTime timeStamp, byte[] data)
        {
            VideoWidth = videoWidth;
            VideoHeight = videoHeight;
            Stride = stride;
            // MediaReciever builds this from its UTC epoch, so Kind is Utc.
            TimeStamp = timeStamp;
            Data = data;
        }

        public int VideoWidth { get; }
        public int VideoHeight { get; }
        //! Bytes from one pixel row to the next in Data
        public int Stride { get; }
        //! UTC time of the frame
        public DateTime TimeStamp { get; }
        public byte[] Data { get; }
    }

    public class StreamStateEventArgs : EventArgs
    {
        public StreamStateEventArgs(StreamState state, int errorCode, string errorMessage)
        {
            State = state;
            // MediaReciever passes a nonzero code only when a removed stream stops playback; other
            // state changes carry 0 and an empty message.
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public StreamState State { get; }
        public int ErrorCode { get; }
        public string ErrorMessage { get; }
    }

    public class MessageLogEventArgs : EventArgs
    {
        public MessageLogEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class StreamEventArgs : EventArgs
    {
        public StreamEventArgs(int streamId)
        {
            StreamId = streamId;
        }

        public int StreamId { get; }
    }

    public class RecordingStatusEventArgs : EventArgs
    {
        public RecordingStatusEventArgs(RecordingStatus status)
        {
            Status = status;
        }

        public RecordingStatus Status { get; }
    }
}
