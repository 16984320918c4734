/*
 * Enumerations shared across the SDK: object kinds, permissions, event-log aggregates, download
 * states, and PTZ step and zoom directions.
 */
namespace FenteRix
{
  public enum NordevanObjectType
  {
    Camera,
    Audio
  }


  public enum NordevanPermissionType
  {
    Archive,
    Control,
    Live,
    Ptz,
    Setup
  }


  public enum EventLogAggregate
  {
    Events
  }


  public enum DownloadStatus
  {
    InProgress,
    Done,
    Error
  }


  public enum PanTiltStepDirection
  {
    Up,
    Down,
    Left,
    Right
  }


  public enum ZoomDirection
  {
    In,
    Out
  }
}
