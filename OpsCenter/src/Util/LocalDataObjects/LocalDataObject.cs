/*
 * A data object kept in a local JSON file instead of on a server. When Owner is set, any text from
 * the last '@' onward is removed, and CanEdit is always true. SaveAsync and DeleteAsync each read
 * the whole file and remove any entry with the same Id. A save then adds this object back, and
 * both write the file again. Each returns an already completed task holding the result of Save.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.UI.Util.LocalDataObjects
{
   public class LocalDataObject : SerDataObject
   {
      public LocalDataObject()
      {

      }

      /// <summary>
      /// Owner is assigned through the overriding setter, so a copied owner also loses its domain.
      /// </summary>
      public LocalDataObject(SerDataObject src) : this()
      {
         this.ClientType = src.ClientType;
         this.Data = src.Data;
         this.Id = src.Id;
         this.Owner = src.Owner;
      }

      public override string Owner
      {
         get { return _owner; }
         // Strip domain off if it's there
         set { _owner = RemoveDomainFromOwner( value ); }
      }

      private string RemoveDomainFromOwner(string owner)
      {
         if (string.IsNullOrEmpty(owner))
         {
            return owner;
         }
         // LastIndexOf uses the last '@', e.g. "a@b@c" becomes "a@b"; text without '@' is returned
         // unchanged.
         int indexOfAtSign = owner.LastIndexOf('@');
         if (indexOfAtSign != -1)
         {
            return owner.Substring(0, indexOfAtSign);
         }
         return owner;
      }

      public override bool CanEdit
      {
         get
         {
            return true;
         }
      }

      public override Task<bool> SaveAsync()
      {
         LocalDataObjects dataObjects = LocalDataObjectFile.GetDataObjects();
         // Matching by Id keeps at most one saved copy of this object, replacing an existing entry
         // rather than duplicating it.
         SerDataObject existingDO = dataObjects.Items.FirstOrDefault( d => d.Id == Id );
         if (existingDO != null)
         {
            dataObjects.Items.Remove( existingDO );
         }

         dataObjects.Items.Add( this );
         return Task.FromResult( LocalDataObjectFile.Save( dataObjects ) );
      }


      public override Task<bool> DeleteAsync()
      {
         LocalDataObjects dataObjects = LocalDataObjectFile.GetDataObjects();
         SerDataObject existingDO = dataObjects.Items.FirstOrDefault( d => d.Id == Id );
         if (existingDO != null)
         {
            dataObjects.Items.Remove( existingDO );
         }

         return Task.FromResult( LocalDataObjectFile.Save( dataObjects ) );
      }

   }
}
