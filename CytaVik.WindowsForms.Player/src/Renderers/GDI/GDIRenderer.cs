/*
 * Keeps the latest frame as a bitmap of the delivered depth and paints it scaled to the control's
 * bounds, then the caption that GetOnScreenDisplayInfo's handlers give, at their position. Frames
 * arrive on the engine's thread; m_frameLock guards the bitmap between that thread and painting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CytaVik.WindowsForms.Player.Renderers.GDI
{
  public sealed class GDIRenderer : Control, IVideoRenderer
  {
    /// <summary>
    /// Every access to m_frame takes this lock, including the Dispose and null steps in Reset, so
    /// painting never sees a half-written or disposed bitmap.
    /// </summary>
    private readonly object m_frameLock = new object();
    private readonly Font m_captionFont = new Font(FontFamily.GenericSansSerif, 10f);
    private Bitmap m_frame;
    /// <summary>
    /// This only advances while DropFrameInterval is above 1, because the &amp;&amp; stops before
    /// the increment otherwise.
    /// </summary>
    private ulong m_frameCount;

    public GDIRenderer()
    {
      // Double buffering keeps the once-per-frame repaint from flickering.
      this.DoubleBuffered = true;
      this.BackColor = Color.Black;
    }

    public uint DropFrameInterval { get; set; }

    public string[] VisibleMetadata { get; set; } = new string[0];

    public event EventHandler<OnScreenDisplayEventArgs> GetOnScreenDisplayInfo;

    public void DeliverSample(VideoFrameEventArgs sample, int bitsPerPixel)
    {
      // With an interval of 3, counts 0, 1, 2 and 3 keep samples 0 and 3 and drop 1 and 2.
      if (this.DropFrameInterval > 1 && m_frameCount++ % this.DropFrameInterval != 0)
        return;
      // Any depth other than 24 is drawn as 32-bit.
      System.Drawing.Imaging.PixelFormat format = bitsPerPixel == 24 ? System.Drawing.Imaging.PixelFormat.Format24bppRgb : System.Drawing.Imaging.PixelFormat.Format32bppRgb;
      lock (m_frameLock)
      {
        // The bitmap is reused until the width, height or format changes, so steady playback
        // allocates no new bitmap per frame.
        if (m_frame == null || m_frame.Width != sample.VideoWidth || m_frame.Height != sample.VideoHeight || m_frame.PixelFormat != format)
        {
          m_frame?.Dispose();
          m_frame = new Bitmap(sample.VideoWidth, sample.VideoHeight, format);
        }
        BitmapData data = m_frame.LockBits(new Rectangle(0, 0, sample.VideoWidth, sample.VideoHeight), ImageLockMode.WriteOnly, format);
        // The copy goes row by row because the sample's Stride and the bitmap's stride can differ;
        // a 640-pixel row at 24 bits copies 1920 bytes.
        int rowLength = sample.VideoWidth * bitsPerPixel / 8;
        for (int y = 0; y < sample.VideoHeight; y++)
          Marshal.Copy(sample.Data, y * sample.Stride, data.Scan0 + y * data.Stride, rowLength);
        m_frame.UnlockBits(data);
      }
      // Repaint runs after the lock is released.
      this.Repaint();
    }

    private void Repaint()
    {
      try
      {
        // BeginInvoke queues Invalidate on the UI thread, because frames arrive on the engine's
        // thread; before the handle exists the frame waits for the first paint.
        if (this.IsHandleCreated)
          this.BeginInvoke(new MethodInvoker(this.Invalidate));
      }
      catch (InvalidOperationException)
      {
        // The control was disposed while the frame arrived.
      }
    }

    /// <summary>
    /// The clone is made under the lock, so the caller owns a copy that later frames cannot change;
    /// it is null before any frame or after Reset.
    /// </summary>
    public Bitmap GetSnapshot()
    {
      lock (m_frameLock)
        return m_frame?.Clone(new Rectangle(Point.Empty, m_frame.Size), m_frame.PixelFormat);
    }

    public void Reset()
    {
      lock (m_frameLock)
      {
        m_frame?.Dispose();
        m_frame = null;
      }
      this.Repaint();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      lock (m_frameLock)
      {
        if (m_frame != null)
        {
          e.Graphics.InterpolationMode = InterpolationMode.Bilinear;
          // The frame is stretched to fill the whole client area, with no aspect ratio kept.
          e.Graphics.DrawImage(m_frame, this.ClientRectangle);
        }
      }

      // New args on each paint start with Position None, so with no handler no caption is drawn.
      var caption = new OnScreenDisplayEventArgs();
      this.GetOnScreenDisplayInfo?.Invoke(this, caption);
      if (caption.Position == OnScreenDisplayPosition.None || string.IsNullOrEmpty(caption.Text))
        return;
      SizeF size = e.Graphics.MeasureString(caption.Text, m_captionFont);
      bool right = caption.Position == OnScreenDisplayPosition.TopRight || caption.Position == OnScreenDisplayPosition.BottomRight;
      bool bottom = caption.Position == OnScreenDisplayPosition.BottomLeft || caption.Position == OnScreenDisplayPosition.BottomRight;
      // Captions sit 4 pixels from the chosen corner; TopRight on an 800-pixel control with
      // 100-pixel text starts at x = 696.
      var bounds = new RectangleF(right ? this.Width - size.Width - 4 : 4, bottom ? this.Height - size.Height - 4 : 4, size.Width, size.Height);
      using (var shade = new SolidBrush(Color.FromArgb(128, Color.Black)))
        e.Graphics.FillRectangle(shade, bounds);
      e.Graphics.DrawString(caption.Text, m_captionFont, Brushes.White, bounds.Location);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Reset disposes the frame under the lock before the font goes.
        this.Reset();
        m_captionFont.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
