/*
 * Starts an HTTP server in the test process on two free loopback ports, configured from
 * server.json beside the test binaries, and opens sessions to it. Address is fixed at
 * construction; Dispose shuts the server down.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using FenteRix;

namespace Tests
{
  /// <summary>Starts the stand-in server in-process on free ports for the FenteRix tests.</summary>
  public sealed class ServerFixture : IDisposable
  {
    private readonly NordevanServer.Server m_server;

    public ServerFixture()
    {
      int httpPort = FreePort(), exportPort = FreePort();
      m_server = new NordevanServer.Server(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.json"), httpPort, exportPort);
      m_server.Start();
      Address = "http://127.0.0.1:" + httpPort;
    }

    public string Address { get; }

    /// <summary>
    /// The user name is passed as both login name and password.
    /// </summary>
    public NordevanSession Open(string user = "operator") => NordevanSession.NewNordevanSession(Address, user, user);

    private static int FreePort()
    {
      // Port 0 lets the system pick an unused port, which is read back and then released for the
      // server to bind.
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint) listener.LocalEndpoint).Port;
      listener.Stop();
      return port;
    }

    public void Dispose() => m_server.Dispose();
  }
}
