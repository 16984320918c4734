/*
 * Holds a server address and credentials and hands out WebClients preset with them.
 * NewNordevanSession is the only way to build one, and it makes one request to the
 * identity-attributes path so that rejected credentials fail at creation.
 */
using System;
using System.Net;

namespace FenteRix
{
  public class NordevanSession
  {
    private string m_serverAddress;
    private string m_userName;
    private string m_password;


    private NordevanSession(string ServerAddress, string UserName, string Password)
    {
      m_serverAddress = ServerAddress.TrimEnd('/');
      m_userName = UserName;
      m_password = Password;
    }


    public string ServerAddress
    {
      get { return m_serverAddress; }
    }


    public WebClient GetConfiguredWebClient()
    {
      WebClient client = new WebClient();
      client.Credentials = new NetworkCredential(m_userName, m_password);
      return client;
    }


    /// <summary>
    /// Only a 401 reply becomes NordevanAuthenticationException; other failures pass through
    /// unchanged.
    /// </summary>
    private void CheckCredentials()
    {
      try
      {
        using (WebClient client = GetConfiguredWebClient())
          client.DownloadString(m_serverAddress + Resources.GetIdentityAttributesUrl);
      }
      catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
      {
        throw new NordevanAuthenticationException("The server refused the user name or password.");
      }
    }


    public static NordevanSession NewNordevanSession(string ServerAddress, string UserName, string Password)
    {
      NordevanSession session = new NordevanSession(ServerAddress, UserName, Password);
      session.CheckCredentials();
      return session;
    }
  }
}
