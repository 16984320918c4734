/*
 * Event data for the player control: a generic old and new value pair, and a stream state change
 * that carries both states with an error code and message. Each property is read-only and set once
 * in its constructor.
 */
using System;

namespace CytaVik.WindowsForms.Player
{
  public class ValueChangedEventArgs<T> : EventArgs
  {
    public ValueChangedEventArgs(T oldValue, T newValue)
    {
      OldValue = oldValue;
      NewValue = newValue;
    }

    public T OldValue { get; }

    public T NewValue { get; }
  }

  public class StreamStateChangedEventArgs : EventArgs
  {
    public StreamStateChangedEventArgs(StreamState oldState, StreamState newState, int errorCode, string errorMessage)
    {
      OldState = oldState;
      NewState = newState;
      ErrorCode = errorCode;
      ErrorMessage = errorMessage;
    }

    public StreamState OldState { get; }

    public StreamState NewState { get; }

    public int ErrorCode { get; }

    public string ErrorMessage { get; }
  }
}
