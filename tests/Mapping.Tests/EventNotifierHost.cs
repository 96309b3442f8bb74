// Test-only: Mono has no PresentationFramework, and its WindowsBase dispatcher can't BeginInvoke, so 027's
// EventNotifier (linked in the project file) is compiled here over the two WPF members it calls:
// Application.Current.Dispatcher, a UI thread that runs what is posted to it in order, and the MainUserControl it hands
// each message to, which keeps the messages it is given and the thread it was given them on.
namespace System.Windows
{
    using System.Collections.Concurrent;
    using System.Threading;

    public class Application
    {
        public static Application Current { get; } = new Application();

        public UiThread Dispatcher { get; } = new UiThread();
    }

    public class UiThread
    {
        private readonly BlockingCollection<Delegate> _posted = new BlockingCollection<Delegate>();

        public UiThread()
        {
            Thread = new Thread(() =>
            {
                foreach (var method in _posted.GetConsumingEnumerable())
                {
                    method.DynamicInvoke();
                }
            }) { IsBackground = true };
            Thread.Start();
        }

        public Thread Thread { get; }

        public void BeginInvoke(Delegate method) => _posted.Add(method);
    }
}

namespace Mapping
{
    using System.Collections.Concurrent;
    using System.Threading;

    public partial class MainUserControl
    {
        public string AuthToken { get; set; }

        public BlockingCollection<(string Text, Thread Thread)> Received { get; } = new BlockingCollection<(string, Thread)>();

        public void ProcessSerenityEvent(string eventText) => Received.Add((eventText, Thread.CurrentThread));
    }
}
