namespace CytaVik
{
    /// <summary>
    /// What the native receiver reports to its managed owner; Module1's Forward* callbacks hand
    /// the media engine's reports to the sink held in the receiver's handle.
    /// </summary>
    internal unsafe interface INativeMediaRecieverSink
    {
        void OnNewFrame(vn_player_frame_t* frame, vn_player_cache_boundaries_t* cache_boundaries);
        void OnBufferChanged(vn_player_cache_boundaries_t* cache_boundaries);
        void OnNewStream(vn_player_stream_info_t* stream_info);
        void OnStreamRemoved(vn_player_stream_info_t* stream_info);
        void OnRecordingStatusChanged(vn_player_recording_status_t* status);
        void OnMsgLog(sbyte* message);
    }

    /// <summary>The managed renderer that a native graphics handle holds.</summary>
    internal interface IGraphicsRenderer
    {
    }
}
