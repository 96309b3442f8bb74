using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.UI.Util.Messages
{
   /// <summary>
   /// Message to workspace manager saying were saving the workspace
   /// </summary>
   public class WorkspaceManagerSavingDataObjectMessage : MessageBase
   {
   }

   /// <summary>
   /// Message to workspace manager saying that a workspace definition was changed 
   /// locally, but the workspace has not been saved yet.  Also includes a name to 
   /// add to the NotSavedName string.
   /// </summary>
   public class WorkspaceDefinitionChangedMessage : MessageBase
   {
      /// <summary>
      /// Name of the changed field to add to the not-saved name; null when no particular field is
      /// given.
      /// </summary>
      public string FieldName { get; set; }
      
      public WorkspaceDefinitionChangedMessage(string fieldName = null)
      {
         FieldName = fieldName;
      }
   }

   /// <summary>
   /// Message to workspace manager when we have just reloaded a workspace
   /// </summary>
   public class WorkspaceManagerReLoadedMessage : MessageBase
   {
   }

   /// <summary>
   /// Internal message type carrying no data; only its type matters to receivers.
   /// </summary>
   class CheckMapLoadedMessage : MessageBase
   {
   }

}
