/*
 * API errors; NordevanAuthenticationException derives from NordevanApiException, so catching the
 * latter catches both.
 */
using System;

namespace FenteRix
{
  public class NordevanApiException : Exception
  {
    public NordevanApiException(string Message)
      : base(Message)
    {
    }
  }


  public class NordevanAuthenticationException : NordevanApiException
  {
    public NordevanAuthenticationException(string Message)
      : base(Message)
    {
    }
  }
}
