/*
 * Holds no data; an instance carries nothing beyond its type.
 */
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Messages
{
    class LoadUsersMessage
    {
        public LoadUsersMessage()
        {
        }
    }
}
