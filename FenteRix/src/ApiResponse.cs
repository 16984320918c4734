/*
 * Shape shared by deserialized server replies: an error message and a numeric code.
 */
namespace FenteRix
{
  internal interface ApiResponse
  {
    string error { get; }
    int code { get; }
  }
}
