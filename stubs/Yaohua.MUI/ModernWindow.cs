// Stand-in for ModernWindow of the maker's UI library Yaohua.MUI (not available): the windows use it only as a Window.
namespace Yaohua.MUI.Windows.Controls
{
    public class ModernWindow : System.Windows.Window
    {
    }
}
