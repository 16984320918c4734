/*
 * Sends pan, tilt and zoom commands for one camera. Each public command builds PTZ_Command text
 * holding a do.ptz query with the camera id and a mode. It URL-encodes that text as the data
 * parameter of the server's send_message.pl script and issues a GET through the camera session's
 * WebClient. The reply is downloaded and discarded, so only transport errors from WebClient reach
 * the caller. Stop is the speed command with both speeds at 0.
 */
using System;
using System.Text;
using System.Net;
using System.Web;

namespace FenteRix
{
  public class PanTiltZoomController
  {
    private Camera m_nordevanCamera;
    /// <summary>
    /// Serves only as the StringBuilder's starting capacity; messages are not cut to this length.
    /// </summary>
    private const Int32 MAX_MESSAGE_LENGTH = 2000;


    public PanTiltZoomController(Camera nordevanCamera)
    {
      m_nordevanCamera = nordevanCamera;
    }


    #region Message Creation
    private string BuildPanTiltStepMessage(PanTiltStepDirection direction)
    {
      StringBuilder message = new StringBuilder(MAX_MESSAGE_LENGTH);
      message.Append("<PTZ_Command>");
      message.Append("do.ptz?dev="); message.Append(m_nordevanCamera.Id);
      message.Append("&mode=step");
      // The enum member's name, lower-cased, becomes the move value; ZoomStep uses zoom in the
      // same way.
      message.Append("&move="); message.Append(direction.ToString().ToLower());
      message.Append("&undefined");
      message.Append("</PTZ_Command>");
      return message.ToString();
    }


    private string BuildZoomStepMessage(ZoomDirection direction)
    {
      StringBuilder message = new StringBuilder(MAX_MESSAGE_LENGTH);
      message.Append("<PTZ_Command>");
      message.Append("do.ptz?dev="); message.Append(m_nordevanCamera.Id);
      message.Append("&mode=step");
      message.Append("&zoom="); message.Append(direction.ToString().ToLower());
      message.Append("&undefined");
      message.Append("</PTZ_Command>");
      return message.ToString();
    }


    private string BuildMoveMessage(Int32 horizontalSpeed, Int32 verticalSpeed)
    {
      StringBuilder message = new StringBuilder(MAX_MESSAGE_LENGTH);
      message.Append("<PTZ_Command>");
      message.Append("do.ptz?dev="); message.Append(m_nordevanCamera.Id);
      message.Append("&mode=speed");
      // For speeds 5 and -3 on camera 12, the message is
      // <PTZ_Command>do.ptz?dev=12&mode=speed&pt=5,-3&undefined</PTZ_Command>.
      message.Append("&pt="); message.Append(horizontalSpeed.ToString());
      message.Append(","); message.Append(verticalSpeed.ToString());
      message.Append("&undefined");
      message.Append("</PTZ_Command>");
      return message.ToString();
    }


    private string BuildZoomMoveMessage(Int32 zoomAmount)
    {
      StringBuilder message = new StringBuilder(MAX_MESSAGE_LENGTH);
      message.Append("<PTZ_Command>");
      message.Append("do.ptz?dev="); message.Append(m_nordevanCamera.Id);
      message.Append("&mode=speed");
      message.Append("&z="); message.Append(zoomAmount.ToString());
      message.Append("</PTZ_Command>");
      return message.ToString();
    }


    /// <summary>
    /// Relative mode sends the frame size and a point within it: a 640 by 480 video clicked at
    /// 320,240 sends size=640x480&amp;xy=320,240.
    /// </summary>
    private string BuildMoveMessage(Int32 x, Int32 y, Int32 videoWidth, Int32 videoHeight)
    {
      StringBuilder message = new StringBuilder(MAX_MESSAGE_LENGTH);
      message.Append("<PTZ_Command>");
      message.Append("do.ptz?dev="); message.Append(m_nordevanCamera.Id);
      message.Append("&mode=rel");
      message.Append("&size="); message.Append(videoWidth.ToString()); message.Append("x"); message.Append(videoHeight.ToString());
      message.Append("&xy="); message.Append(x.ToString()); message.Append(","); message.Append(y.ToString());
      message.Append("</PTZ_Command>");
      return message.ToString();
    }
    #endregion


    #region Commands
    public void CenterCameraOnPoint(Int32 x, Int32 y, Int32 videoWidth, Int32 videoHeight)
    {
      ExecuteCommand(BuildMoveMessage(x, y, videoWidth, videoHeight));
    }
    #endregion


    #region Control
    private string BaseUrl
    {
      get 
      { 
        NordevanSession session = m_nordevanCamera.Session;
        // The data parameter is left open so that ExecuteCommand can append the encoded message.
        return String.Format("{0}/ptz/cgi-bin/send_message.pl?data=", session.ServerAddress);
      }
    }

    private void ExecuteCommand(string data)
    {
      using WebClient client = m_nordevanCamera.Session.GetConfiguredWebClient();
      // The whole message, tags included, is URL-encoded so its ?, & and angle brackets arrive as
      // one data value.
      string url = BaseUrl + HttpUtility.UrlEncode(data);
      // The response bytes are discarded, and no XML status check is made as in APICommand.
      client.DownloadData(url);
    }


    #region Movement
    public void BeginMoving(Int32 horizontalSpeed, Int32 verticalSpeed)
    {
      ExecuteCommand(BuildMoveMessage(horizontalSpeed, verticalSpeed));
    }


    public void Stop()
    {
      ExecuteCommand(BuildMoveMessage(0, 0));
    }


    public void PanTiltStep(PanTiltStepDirection direction)
    {
      ExecuteCommand(BuildPanTiltStepMessage(direction));
    }
    #endregion

    #region Zoom
    public void ZoomStep(ZoomDirection zoomDirection)
    {
      ExecuteCommand(BuildZoomStepMessage(zoomDirection));
    }


    public void BeginZoom(Int32 zoomSpeed)
    {
      ExecuteCommand(BuildZoomMoveMessage(zoomSpeed));
    }
    #endregion

    #endregion
  }
}
