using System;
using System.Drawing;

namespace CytaVik.WindowsForms.Player.Renderers
{
  /// <summary>
  /// A child control that draws the frames NordevanVideoPlayer hands it, with an optional caption.
  /// </summary>
  public interface IVideoRenderer : IDisposable
  {
    int Width { get; set; }

    int Height { get; set; }

    Point Location { get; set; }

    Size Size { get; set; }

    /// <summary>Zero or one draws every frame; N draws one frame in N.</summary>
    uint DropFrameInterval { get; set; }

    string[] VisibleMetadata { get; set; }

    /// <summary>Raised while painting to ask for the caption's text and position.</summary>
    event EventHandler<OnScreenDisplayEventArgs> GetOnScreenDisplayInfo;

    void Reset();

    /// <summary>Called on the engine's thread with top-to-bottom rows of 24 or 32 bits a pixel.</summary>
    void DeliverSample(VideoFrameEventArgs sample, int bitsPerPixel);

    /// <summary>A copy of the latest frame, or null before the first.</summary>
    Bitmap GetSnapshot();
  }

  public enum RendererType
  {
    GDI
  }

  public enum OnScreenDisplayPosition
  {
    None,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
  }

  public class OnScreenDisplayEventArgs : EventArgs
  {
    public OnScreenDisplayPosition Position { get; set; }

    public string Text { get; set; }
  }
}
