/*
 * Shows one message through a MessageViewModel bound as the DataContext and closes on OK; callers
 * open it either modally or not.
 */
using System.Windows;
using System.Windows.Controls;
using Evolution.ViewModel.Screens;


namespace Evolution.View.Screens
{
    /// <summary>
    /// Interaction logic for wndMessage.xaml
    /// </summary>
    public partial class wndMessage : Window
    {
        
        #region Constructos
      
        public wndMessage(string _messageParam)
        {
            // The view model exists before the XAML bindings are built.
            this.DataContext = new MessageViewModel(_messageParam);
            InitializeComponent();

        }

        #endregion

        #region Control Events

        private void butOk_Click(object sender, RoutedEventArgs e)
        {
            // Clears the bindings before the window closes.
            this.DataContext = null;
            this.Close();
        }

        #endregion
    }
}
