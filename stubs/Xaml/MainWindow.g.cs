// Stands in for what the WinUI XAML compiler generates for src/Windows/MainWindow.xaml
// (MainWindow.g.i.cs): InitializeComponent loading the XAML and the x:Name field it fills.
// On Windows the XAML compiler writes this itself and this folder is not compiled.
namespace Jalrivio.Windows
{
    public sealed partial class MainWindow : global::Microsoft.UI.Xaml.Window
    {
        private global::Microsoft.UI.Xaml.Controls.Grid Host;
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Windows/MainWindow.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator);
            var root = (global::Microsoft.UI.Xaml.FrameworkElement)this.Content;
            Host = (global::Microsoft.UI.Xaml.Controls.Grid)root.FindName("Host");
        }
    }
}
