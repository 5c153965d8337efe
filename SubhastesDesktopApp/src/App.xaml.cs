using System.Windows;

namespace SubhastesDesktopApp
{
    public partial class App : Application
    {
    }
}
