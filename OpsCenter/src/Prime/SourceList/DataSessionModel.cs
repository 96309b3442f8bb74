/*
 * Wraps the user of a data session as an observable UserModel for binding; each constructor sets
 * User once, and the private setter keeps it from being replaced from outside.
 */
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Prime.User;
using UserModel = Dranetia.Phoenix.UI.Prime.User.UserModel;
using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class DataSessionModel : SeObservableObject
    {
        private UserModel _user;

        /// <summary>
        /// Builds an OccUserModel from the user and its roles; with a null serUser, User stays
        /// null.
        /// </summary>
        public DataSessionModel(ISerDataSession serDataSession, ISerUser serUser, IList<ISerRole> serRoles)
        {
            if (serUser != null)
            {
                this.User = new OccUserModel(serUser, serRoles);
            }
        }

        public DataSessionModel(UserModel user)
        {
            this.User = user;
        }

        public UserModel User
        {
            get
            {
                return this._user;
            }
            private set
            {
                Set(ref _user, value);
            }
        }
    }
}
