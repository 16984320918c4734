/*
 * Runs XML commands for subclasses. ExecuteCommand downloads the URL with a caller-configured
 * WebClient, parses the reply and raises server errors as NordevanApiException. BaseUrl supplies
 * the session's server address.
 */
using System.Net;
using System.Xml;

namespace FenteRix
{
  public abstract class APICommand : NordevanBase
  {
    private const string ERROR_STATUS = "ERROR";


    protected APICommand(NordevanSession Session)
      : base(Session)
    {
    }

    protected string BaseUrl
    {
      get { return m_session.ServerAddress; }
    }


    protected static XmlDocument ExecuteCommand(WebClient client, string Url)
    {
      string response;
      response = client.DownloadString(Url);
      XmlDocument Result = new XmlDocument();
      Result.LoadXml(response);
      CheckErrorResponse(Result);

      return Result;
    }


    private static void CheckErrorResponse(XmlDocument ApiResponse)
    {
      XmlNode ErrorNode = ApiResponse.SelectSingleNode("/RESULT/STATUS");
      if (ErrorNode == null)
        return;

      // Only a STATUS whose VALUE is exactly ERROR throws, carrying its MESSAGE attribute; a reply
      // with no STATUS element counts as success.
      if (ErrorNode.Attributes["VALUE"].Value == ERROR_STATUS)
        throw new NordevanApiException(ErrorNode.Attributes["MESSAGE"].Value);
    }
  }
}
