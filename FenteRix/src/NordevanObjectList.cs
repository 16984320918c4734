using System.Collections.Generic;

namespace FenteRix
{
  public class NordevanObjectList<ItemType> : List<ItemType> where ItemType : NordevanObject
  {
    public void Add(ItemType Resource)
    {
      int foundIndex =  IndexOf(Resource);
      if (foundIndex > -1)
      {
        // Device is in list already, copy this item's permissions to the device permission list.
        NordevanObject device = base[foundIndex];
        for (int i = 0; i < Resource.Roles.Count; i++)
          device.Roles.Add(Resource.Roles[i]);

        return;
      }
      
      base.Add(Resource);
    }


    private int IndexOf(ItemType Resource)
    {
      NordevanObject current = null; 

      for (int i = 0; i < Count; i++)
      {
        current = base[i];

        if (current != null && current.Id == Resource.Id)
          return i;
      }

      return -1;  // Indicates not found
    }
  }
}
