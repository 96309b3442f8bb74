/*
 * Declares a control derived from WindowHost whose constructor adds no setup of its own.
 */
using System.Windows.Interop;
using System.Windows.Media.Media3D;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using System.Windows.Controls;

namespace Dranetia.Phoenix.ExportPlayer.Controls.Vxd
{
    internal class VxdControl : WindowHost
    {
        public VxdControl()
        {
        }
    }
}
