/*
 * Server paths that are appended to the session's base address for each API request.
 */
namespace FenteRix
{
  internal static class Resources
  {
    internal const string MediaAuthenticationManagerUrl = "/cgi-bin/mediaauth";
    internal const string EventLogUrl = "/cgi-bin/eventlog";
    internal const string GetIdentityAttributesUrl = "/cgi-bin/identity/attributes";
    internal const string ObjectListUrl = "/cgi-bin/objects";
  }
}
