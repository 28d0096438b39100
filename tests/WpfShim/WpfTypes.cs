// Test-only type names of PresentationFramework (see PresentationFramework.csproj); nothing here is WPF behaviour.
namespace System.Windows
{
    public class Window { }

    public class Application { }
}

namespace System.Windows.Controls.Primitives
{
    public class ToggleButton
    {
        public bool? IsChecked { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class CheckBox : Primitives.ToggleButton { }
}
