// Test-only base for 014's MainWindow under Mono, which has no PresentationFramework: the Window it derives from,
// the MessageBox it may show, and the InitializeComponent that its XAML would generate.
namespace System.Windows
{
    public class Window { }
    public static class MessageBox { public static void Show(string text) { } }
}

namespace DWGWrapper
{
    public partial class MainWindow
    {
        private void InitializeComponent() { }
    }
}
