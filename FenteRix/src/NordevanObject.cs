/*
 * Represents a server object built from an ObjectListItem. NewNordevanObject copies the id, name,
 * location and attributes, records the object type and adds the item's role as a permission list.
 * CheckResponse is the shared check that turns a null or failed JSON reply into
 * NordevanApiException.
 */
using System;
using System.Collections.Generic;

namespace FenteRix
{
  public class NordevanObject : NordevanBase
  {
    protected NordevanObjectType m_objectType;
    protected bool m_isPtz;


    protected NordevanObject(NordevanSession Session)
      : base(Session)
    {
    }


    public int Id { get; private set; }

    public string Name { get; private set; }

    public string Location { get; private set; }

    /// <summary>
    /// Attributes is never null, because both the initializer and LoadFromObjectListItem fall back
    /// to an empty object.
    /// </summary>
    public NordevanObjectAttributes Attributes { get; private set; } = new NordevanObjectAttributes();

    public List<NordevanPermissionList> Roles { get; } = new List<NordevanPermissionList>();

    public bool IsPtz
    {
      get { return m_isPtz; }
    }


    internal static void LoadFromObjectListItem(NordevanObject Object, ObjectListItem Item)
    {
      Object.Id = Item.obj;
      Object.Name = Item.name;
      Object.Location = Item.location;
      Object.Attributes = Item.attributes ?? new NordevanObjectAttributes();
      // Each call appends another role rather than replacing Roles; null permissions give an empty
      // list.
      Object.Roles.Add(NordevanPermissionList.NewNordevanPermissionList(Item.permissions ?? "", Item.role, Item.rolename));
    }


    internal static NordevanObject NewNordevanObject(ObjectListItem Item, NordevanSession Session)
    {
      NordevanObject result = new NordevanObject(Session);
      LoadFromObjectListItem(result, Item);
      result.m_objectType = Item.ObjectType;
      return result;
    }


    internal static void CheckResponse(ApiResponse Response)
    {
      if (Response == null)
        throw new NordevanApiException("Empty response.");

      // When error is null, the message falls back to the code: code 7 gives Error code 7.
      if (!String.IsNullOrEmpty(Response.error) || Response.code != 0)
        throw new NordevanApiException(Response.error ?? "Error code " + Response.code);
    }
  }


  public class NordevanObjectAttributes
  {
    public string POSITIONCTL { get; set; }
    public string VAE_MOTION_ACTIVE { get; set; }
    public string VAE_ACTIVE { get; set; }
    public string CAM_GEO_LAT { get; set; }
    public string CAM_GEO_LONG { get; set; }
    public string CAM_GEO_ALT { get; set; }
    public string NOTE { get; set; }
    public string AUDIO { get; set; }
    public string TIME_ZONE { get; set; }
  }
}
