/*
 * Keeps the session given at construction for derived commands and objects to use.
 */
using System.Security.Cryptography;

namespace FenteRix
{
  public abstract class NordevanBase
  {
    protected NordevanSession m_session;

    public NordevanBase(NordevanSession Session)
    {
        m_session = Session;
    }


    public NordevanSession Session
    {
      get { return m_session; }
    }
  }
}
