// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    using System;
    using System.Collections.Generic;

    public interface ISerWindow
    {
        object DockPosition { get; set; }

        double Height { get; set; }

        Guid Id { get; set; }

        bool IsFullScreenTabMode { get; set; }

        double Left { get; set; }

        int SelectedTabIndex { get; set; }

        IList<ISerTab> Tabs { get; }

        double Top { get; set; }

        double Width { get; set; }

        object WindowState { get; set; }

        object WindowType { get; set; }

        int ZIndex { get; set; }
    }
}
