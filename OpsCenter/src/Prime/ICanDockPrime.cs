/*
 * Contract for a window that can host the Prime view on one side: it shows and hides a dock
 * indicator for a side, places or removes a PrimeView, and exposes its left edge and dock
 * position.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using CommonServiceLocator;
using NodaTime;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Shared;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Playback;
using Dranetia.Phoenix.UI.Playback.Clips;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using Color = System.Windows.Media.Color;
using MessageBox = System.Windows.MessageBox;

namespace Dranetia.Phoenix.UI.Prime
{
    public interface ICanDockPrime
    {
        void DisplayDockIndicator(PrimeDockPosition side);

        void HideDockIndicator();

        /// <summary>
        /// doWindowRepositionLogic defaults to true, the same default as in
        /// IPrimeDockManager.DockPrimeInTabWindow.
        /// </summary>
        void PlacePrime(PrimeView primeView, PrimeDockPosition side, bool doWindowRepositionLogic = true);

        bool Activate();

        /// <summary>
        /// Returns a bool, so callers can tell whether a removal took place.
        /// </summary>
        bool RemovePrime(PrimeView primeView);

        double Left { get; set; }

        PrimeDockPosition PrimeDockPosition { get; set; }
    }
}
