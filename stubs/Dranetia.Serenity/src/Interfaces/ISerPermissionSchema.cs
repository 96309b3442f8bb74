// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;

    public interface ISerPermissionSchema
    {
        bool IsGroup { get; }

        string Name { get; }

        IList<ISerPermissionSchema> PermissionSchema { get; }

        System.Collections.Generic.List<string> Restrictions { get; }
    }
}
