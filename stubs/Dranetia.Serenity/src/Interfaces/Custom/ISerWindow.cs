// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    using System;
    using System.Collections.Generic;

    public interface ISerWindow
    {
        Dranetia.Phoenix.Common.Constants.PrimeDockPosition DockPosition { get; set; }

        double Height { get; set; }

        Guid Id { get; set; }

        bool IsFullScreenTabMode { get; set; }

        double Left { get; set; }

        int SelectedTabIndex { get; set; }

        IList<ISerTab> Tabs { get; }

        double Top { get; set; }

        double Width { get; set; }

        Dranetia.Serenity.Resources.Custom.WindowState WindowState { get; set; }

        Dranetia.Serenity.Resources.Custom.WindowType WindowType { get; set; }

        int ZIndex { get; set; }
    }
}
