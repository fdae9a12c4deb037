using System.Windows;
using Evolution.ApplicationLayer.Culture;

namespace Evolution
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
