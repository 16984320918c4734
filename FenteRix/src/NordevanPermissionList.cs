/*
 * Parses a role's permission letters into NordevanPermissionType values and keeps the role's id
 * and name; instances come only from NewNordevanPermissionList.
 */
using System;
using System.Collections.Generic;

namespace FenteRix
{
  public class NordevanPermissionList : List<NordevanPermissionType>
  {
    private Int32 m_roleId;
    public Int32 RoleId
    {
      get { return m_roleId;}
    }


    public String RoleName
    {
      get { return m_roleName; }
    }
    private String m_roleName = "";


    private NordevanPermissionList(String RawCredentials, Int32 RoleId, String RoleName)
    {
      m_roleId = RoleId;
      m_roleName = RoleName;

      // Letters are case-sensitive, unknown characters are skipped and repeats add duplicates, so
      // LAxL gives Live, Archive, Live. A null string throws NullReferenceException.
      foreach (Char c in RawCredentials)
      {
        switch (c)
        {
          case 'A':
            this.Add(NordevanPermissionType.Archive);
            break;
          case 'C':
            this.Add(NordevanPermissionType.Control);
            break;
          case 'L':
            this.Add(NordevanPermissionType.Live);
            break;
          case 'P':
            this.Add(NordevanPermissionType.Ptz);
            break;
          case 'S':
            this.Add(NordevanPermissionType.Setup);
            break;
        }
      }
    }


    public static NordevanPermissionList NewNordevanPermissionList(String RawPermissions, Int32 RoleId, String RoleName)
    {
      return new NordevanPermissionList(RawPermissions, RoleId, RoleName);
    }
  }
}
