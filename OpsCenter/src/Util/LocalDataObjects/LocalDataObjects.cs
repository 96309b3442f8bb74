/*
 * The collection type stored in the local file. Its item list is serialised under the JSON name
 * data_objects and starts empty. Manage-views permission is always granted. AddDataObjectAsync
 * takes the current user's name from the security manager, resolved through the service locator.
 * It writes the new object to the file and adds it to this in-memory list only when the save
 * succeeded.
 */
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Resources.Requests;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommonServiceLocator;
using Newtonsoft.Json;
using Unity;

namespace Dranetia.Phoenix.UI.Util.LocalDataObjects
{
   public class LocalDataObjects : SerCollectionBase<SerDataObject>, ISerDataObjects
   {
      [JsonProperty( PropertyName = "data_objects" )]
      public override List<SerDataObject> Items { get; set; }

      public LocalDataObjects()
      {
         Items = new List<SerDataObject>();
      }

      public bool HasManageViewsPermission { get { return true; } }

      public Task<bool> AddDataObjectAsync(SerNewDataObjectRequest request)
      {
        IEmployeeInfo user = ServiceLocator.Current.GetInstance<IUnityContainer>().Resolve<ISecurityManager>().SerUser;

         LocalDataObject addedResouce = LocalDataObjectFile.AddDataObjectAsync( request, user?.Name );
         if (addedResouce != null)
         {
            this.Items.Add( addedResouce );
            return Task.FromResult( true );
         }
         return Task.FromResult( false );
      }
   }
}
