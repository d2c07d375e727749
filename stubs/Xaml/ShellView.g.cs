// Stands in for what the WinUI XAML compiler generates for src/Windows/ShellView.xaml
// (ShellView.g.i.cs): InitializeComponent loading the XAML and the x:Name fields it fills.
// On Windows the XAML compiler writes this itself and this folder is not compiled.
namespace Jalrivio.Windows
{
    public sealed partial class ShellView : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        private global::Microsoft.UI.Xaml.Controls.Grid Root;
        private global::Microsoft.UI.Xaml.Controls.Border RibbonHost;
        private global::Microsoft.UI.Xaml.Controls.Grid Body;
        private global::Microsoft.UI.Xaml.Controls.ColumnDefinition SidebarColumn;
        private global::Microsoft.UI.Xaml.Controls.Border RailHost;
        private global::Microsoft.UI.Xaml.Controls.Grid SidebarCell;
        private global::Microsoft.UI.Xaml.Controls.Grid MainHost;
        private global::Microsoft.UI.Xaml.Controls.Border PageCard;
        private global::Microsoft.UI.Xaml.Controls.Border TasksHost;
        private global::Microsoft.UI.Xaml.Controls.Border CalendarHost;
        private global::Microsoft.UI.Xaml.Controls.Border SettingsHost;
        private global::Microsoft.UI.Xaml.Controls.Border SidebarHost;
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Windows/ShellView.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator);
            Root = (global::Microsoft.UI.Xaml.Controls.Grid)FindName("Root");
            RibbonHost = (global::Microsoft.UI.Xaml.Controls.Border)FindName("RibbonHost");
            Body = (global::Microsoft.UI.Xaml.Controls.Grid)FindName("Body");
            SidebarColumn = (global::Microsoft.UI.Xaml.Controls.ColumnDefinition)FindName("SidebarColumn");
            RailHost = (global::Microsoft.UI.Xaml.Controls.Border)FindName("RailHost");
            SidebarCell = (global::Microsoft.UI.Xaml.Controls.Grid)FindName("SidebarCell");
            MainHost = (global::Microsoft.UI.Xaml.Controls.Grid)FindName("MainHost");
            PageCard = (global::Microsoft.UI.Xaml.Controls.Border)FindName("PageCard");
            TasksHost = (global::Microsoft.UI.Xaml.Controls.Border)FindName("TasksHost");
            CalendarHost = (global::Microsoft.UI.Xaml.Controls.Border)FindName("CalendarHost");
            SettingsHost = (global::Microsoft.UI.Xaml.Controls.Border)FindName("SettingsHost");
            SidebarHost = (global::Microsoft.UI.Xaml.Controls.Border)FindName("SidebarHost");
        }
    }
}
