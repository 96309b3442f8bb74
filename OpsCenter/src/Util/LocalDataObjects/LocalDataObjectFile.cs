/*
 * Reads and writes the locally stored data objects as one JSON file in the common app data folder.
 * GetDataObjects parses the file, wraps each item in a LocalDataObject, and returns an empty
 * collection when the file yields no text. The filtering overload keeps one client type and, when
 * asked and nothing matches, builds a default entry through AddDataObjectAsync. Save serialises
 * the whole collection and returns false after logging on failure. AddDataObjectAsync reads the
 * file again, appends a new object with a fresh id, and saves it.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Resources.Requests;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Util.LocalDataObjects
{
   public class LocalDataObjectFile
   {
      public const string LOCAL_DATA_FILE = "LocalDataObjects.json";

      public static LocalDataObjects GetDataObjects()
      {
          LocalDataObjects dataObjects = null;

          string json = DataFileHelper.ReadDataFromFile(CommonDirectories.CommonAppDataFolder.IncludeTrailingBackslash() + LOCAL_DATA_FILE);
          if (!string.IsNullOrEmpty(json))
          {
              dataObjects = json.DeserializeSerDataObject<LocalDataObjects>();
              // Wrapping gives each item the local Owner stripping and the file-based save and
              // delete behaviour.
              dataObjects.Items = dataObjects.Items.Select(item => new LocalDataObject(item)).ToList<SerDataObject>();
          }
          else
          {
              dataObjects = new LocalDataObjects();
          }
         
         return dataObjects;
      }

      public static LocalDataObjects GetDataObjects(string clientType, bool create, string owner)
      {
        LocalDataObjects dataObjects = LocalDataObjectFile.GetDataObjects();

        // Keep only the datasource that we are looking for.
        dataObjects.Items = dataObjects.Items.Where(d => d.ClientType.Equals(clientType)).ToList();

        if (create && dataObjects.Items.Count == 0)
        {
          // So user doesnt have to re-create every time.
          object data = new SerClientDataObject(null, new Guid(clientType));
          string s = JsonConvert.SerializeObject(data);

          // Default to the Manage Views datasource.
          var request = new SerNewDataObjectRequest(clientType, s);

          // This writes to the file itself; the returned collection gets the item only when that
          // save succeeded.
          LocalDataObject item = AddDataObjectAsync(request, owner);
          if (item != null)
          {
            dataObjects.Items.Add( item );
          }
        }
        return dataObjects;
      }

      public static bool Save(ISerDataObjects dataObjects)
      {
         try
         {
             DataFileHelper.WriteDataToFile(JsonConvert.SerializeObject(dataObjects), CommonDirectories.CommonAppDataFolder.IncludeTrailingBackslash() + LOCAL_DATA_FILE);
         }
         catch(Exception ex)
         {
            Log.DebugException( "Failed to save data objects locally.", ex );
            return false;
         }

         return true;
      }


      public static LocalDataObject AddDataObjectAsync(SerNewDataObjectRequest request, string owner)
      {
         LocalDataObject resource = new LocalDataObject();
         resource.Data = request.Data;
         resource.ClientType = request.ClientType;
         resource.Owner = owner;
         // A fresh Guid id makes every call add a distinct entry, even for identical data.
         resource.Id = Guid.NewGuid().ToString();

         LocalDataObjects dataObjects = GetDataObjects();
         dataObjects.Items.Add( resource );

         if (Save( dataObjects ))
         {
            return resource;
         }

         return null;

      }
        

   }
}
