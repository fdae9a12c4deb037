using System.Windows;
using Evolution.ApplicationLayer.Culture;
using Evolution.ApplicationLayer.PersistentData.Forms;

namespace Evolution
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
