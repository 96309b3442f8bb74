using System.Collections.Concurrent;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GongSolutions.Wpf.DragDrop;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Communication;
using Dranetia.Phoenix.Shared.Extensions;
using Dranetia.Phoenix.Shared.Logging;
using Dranetia.Phoenix.Shared.Module;
using Dranetia.Phoenix.UI.Cache;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Core.Exceptions;
using Dranetia.Phoenix.UI.Events;
using Dranetia.Phoenix.UI.Extensions;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Plugins;
using Dranetia.Phoenix.UI.Repositories;
using Dranetia.Phoenix.UI.Settings;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.Volumes;
using Dranetia.Phoenix.UI.Workspace;
using Dranetia.Phoenix.UI.Workspace.Importer;
using Dranetia.Phoenix.UI.Zones;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Workspace = Dranetia.Serenity.Resources.Custom.Workspace;

namespace Dranetia.Phoenix.UI.Util
{
    public partial class WorkspaceManager : IWorkspaceManager
    {
    }
}
