/*
 * Edits zones in a grid bound to a ZonesViewModel. Setup merges the culture dictionary, creates
 * the view model before the XAML loads, and selects the first row. OK asks the view model to
 * update and shows any exception in a message window. Exit replaces the view model with a new one
 * before closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Evolution.View.Class;
using System.Windows.Controls.Primitives;
using Evolution.ViewModel.Screens;
using Evolution.View.Pages;
using Evolution.ApplicationLayer.Culture;


namespace Evolution.View.Screens
{
	/// <summary>
	/// Interaction logic for wndZones.xaml
	/// </summary>
	public partial class wndZones : Window
	{
		#region Constructors
		public wndZones()
		{
			InitClass();
		}

		public wndZones(MainWindowViewModel _suscriptor)
		{
			this.InitClass();
		}
		#endregion
		
		#region Metodos Privados

		private void InitClass()
		{
			SetLanguageDictionary();
			this.InitDataContext();
			this.InitializeComponent();
			this.InitControls();
		}

		private void InitControls()
		{
			//Seleccionamos el primer elemento
			if (dgResume.Items.Count>0) dgResume.SelectedItem = dgResume.Items[0];
		}

		private void InitDataContext()
		{
			// Each call creates a new ZonesViewModel, replacing any existing DataContext.
			this.DataContext = new ZonesViewModel();
		}

        private void SetLanguageDictionary()
        {
            Resources.MergedDictionaries.Add(CultureManager.GetViewDictionary(this.GetType().Name));
        }
		private void UpdateSingleFields(ZoneViewModel zoneSelected)
		{
		}
		#endregion

		#region Manejadores de eventos
		private void dgResume_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only the first newly selected row is passed on. A selection change that only removes
			// rows does nothing.
			if (e.AddedItems.Count > 0)
			{
				ZoneViewModel	z = (ZoneViewModel)e.AddedItems[0];
				this.UpdateSingleFields(z);
			}
		}

		private void butExit_Click(object sender, RoutedEventArgs e)
		{
			this.InitDataContext();
			this.Close();
		}

		private void butOk_Click(object sender, RoutedEventArgs e)
		{
			// The wait cursor is set back to the arrow even when Update throws, because the
			// exception is caught and shown first.
			this.Cursor = System.Windows.Input.Cursors.Wait;
			string messageToUpdate = string.Empty;
			try
			{
				((ZonesViewModel)this.DataContext).Update();
			}
			catch (Exception ex)
			{
				wndMessage m = new wndMessage(ex.Message);
                m.ShowDialog();
			}

			this.Cursor = System.Windows.Input.Cursors.Arrow;
		}
        #endregion
    }
}
