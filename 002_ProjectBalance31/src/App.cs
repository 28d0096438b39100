using System.Windows;

namespace ProjectBalance31
{
    /// <summary>
    /// Named only so that App.Current resolves; EntryPoint.Main creates the Application itself.
    /// </summary>
    public class App : Application
    {
    }
}
