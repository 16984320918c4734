/*
 * Stores the frame size and zoom factor for later drawing, and holds raw pointers to tracker,
 * graphics and metadata objects. Dispose() calls Dispose(true), which runs ReleaseResources, and
 * then suppresses finalization.
 */
using System;
using System.Drawing.Imaging;
using System.Collections.Concurrent;
using System.Security.Policy;

namespace CytaVik
{
    public partial class AnalyticsRenderer : IDisposable
    {
        private unsafe JsonObjectsTracker* m_jsonObjectsTracker;

        //! Frame width
        int m_frameWidth;
        //! Frame height
        int m_frameHeight;
        //! Current zoom factor
        float m_zoomFactor;

        private unsafe GraphicsWrapper* m_graphicsWrapper;

        internal unsafe MetadataView* m_metadataViews;

        public void SetFrameSize(int width, int height)
        {
            // Values are stored unchecked, so zero or negative sizes are kept as given.
            m_frameWidth = width;
            m_frameHeight = height;
        }
        public void SetZoomFactor(float zoomFactor)
        {
            m_zoomFactor = zoomFactor;
        }

        internal object m_jsonObjectsTrackerMutex;

        private unsafe void ReleaseResources()
        {
            // Frees the native tracker, graphics wrapper and metadata views and clears the fields,
            // so a second Dispose frees nothing twice.
            if (m_jsonObjectsTracker != null)
                Module1.delete(m_jsonObjectsTracker, (ulong)sizeof(JsonObjectsTracker));
            if (m_graphicsWrapper != null)
                Module1.delete(m_graphicsWrapper, (ulong)sizeof(GraphicsWrapper));
            if (m_metadataViews != null)
                Module1.delete(m_metadataViews, (ulong)sizeof(MetadataView));
            m_jsonObjectsTracker = null;
            m_graphicsWrapper = null;
            m_metadataViews = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            // ReleaseResources runs only when disposing is true.
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
