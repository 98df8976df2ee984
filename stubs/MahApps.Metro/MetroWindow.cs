// Stand-in for MahApps.Metro's MetroWindow, which NuGet does not serve here: a plain WPF window,
// since the app's windows use only Window's own members.
namespace MahApps.Metro.Controls
{
    public class MetroWindow : System.Windows.Window
    {
    }
}
