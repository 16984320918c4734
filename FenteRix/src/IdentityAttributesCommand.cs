/*
 * Loads the identity attributes in the constructor. A GET to the attributes URL returns JSON that
 * is deserialized, checked by NordevanObject.CheckResponse and stored, with a missing list
 * replaced by an empty object.
 */
using System.Text.Json;

namespace FenteRix
{
  public class IdentityAttributesCommand : APICommand
  {
    private IdentityAttributesCommand(NordevanSession session)
      : base(session)
    {
      using var client = m_session.GetConfiguredWebClient();
      var result = client.DownloadString(BaseUrl + Resources.GetIdentityAttributesUrl);
      var response = JsonSerializer.Deserialize<IdentityAttributesResponse>(result);
      NordevanObject.CheckResponse(response);
      Attributes = response.list ?? new IdentityAttributes();
    }

    public IdentityAttributes Attributes { get; private set; }

    public string TimeFormat
    {
      get
      {
        // Swaps letter cases in two steps: HH:mm:SS.ss first becomes HH:mm:SS.ff (s to f), then
        // HH:mm:ss.ff (S to s).
        if (Attributes == null || string.IsNullOrWhiteSpace(Attributes.NLS_TIME_FORMAT))
          return "hh:mm:ss.ff";

        // SmartNordevan u시간 포맷이 달라 포맷이 다를 때 이를 해석하고자 하는 코드
        return Attributes.NLS_TIME_FORMAT.Replace("s", "f").Replace("S", "s");
      }
    }

    public static IdentityAttributesCommand NewIdentityAttributesCommand(NordevanSession session)
    {
      return new IdentityAttributesCommand(session);
    }

    private class IdentityAttributesResponse
        : ApiResponse
    {
      /// <summary>
      /// System.Text.Json matches these names case-sensitively by default, so they must equal the
      /// JSON keys.
      /// </summary>
      public IdentityAttributes list { get; set; }
      public string error { get; set; }
      public int code { get; set; }
    }

  }

  public class IdentityAttributes
  {
    public string NAME { get; set; }
    public string LOC { get; set; }
    public string NLS_TIME_FORMAT { get; set; }
    public string ADMIN_EMAIL { get; set; }
  }
}
