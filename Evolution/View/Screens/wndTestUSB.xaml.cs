/*
 * Runs export, import and connection-test operations from EvolutionLauncher.IO, passing this
 * window, which implements ILauncherMessaging. Each button clears the result box and logs a start
 * line and an end line around its operation. Import also raises DataSourceChanged, so a subscribed
 * MainWindowViewModel can refresh the current installation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using EvolutionLauncher.IO;
using EvolutionLauncher.Interfaces;
using Evolution.ViewModel.Screens;
using Evolution.View.Class;

namespace Evolution.View.Screens
{
	/// <summary>
	/// Interaction logic for wndTestUSB.xaml
	/// </summary>
	public partial class wndTestUSB : Window, ILauncherMessaging
	{
        /// <summary>
        /// Raised after every import attempt, whether or not it succeeded, with DataSourceName
        /// "New". The constructor that takes a MainWindowViewModel wires it to
        /// UpdateCurrentInstallation.
        /// </summary>
        public event DataSourceChangedEventHandler DataSourceChanged;

		#region Constructors
		public wndTestUSB()
		{
			InitializeComponent();
		}

        public wndTestUSB(MainWindowViewModel _suscriptor)
		{
			InitializeComponent();
            DataSourceChanged += new DataSourceChangedEventHandler(_suscriptor.UpdateCurrentInstallation);
		}
		#endregion

        /// <summary>
        /// Shows the latest message in the progress label and appends it, timestamped, as a new
        /// line of the result log.
        /// </summary>
        private void WriteMessage(string _message)
        {
            this.lblProgressBar.Content = _message;
            this.txtResult.Text += "\n" + System.DateTime.Now + " - " + _message;
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            txtResult.Text = string.Empty;
            WriteMessage("Creating Export Connection...");
            Export exportOp = new Export(this);

            // The operation's collected messages are listed only when Execute returns false.
            if (!exportOp.Execute())
                exportOp.Messages.ForEach(x => WriteMessage(x));

            WriteMessage("Closing Export Connection...");
        }
		
		private void btnImport_Click(object sender, RoutedEventArgs e)
		{
			txtResult.Text = string.Empty;
			WriteMessage("Creating Export Connection...");
			Import importOp = new Import(this);

			if (!importOp.Execute())
				importOp.Messages.ForEach(x => WriteMessage(x));

            if (DataSourceChanged != null)
                DataSourceChanged(this, new EventDataSourceChangedArgs() { DataSourceName = "New" }); 

            WriteMessage("Closing Import Connection...");
		}

		private void btnTestConnection_Click(object sender, RoutedEventArgs e)
		{
			txtResult.Text = string.Empty;
			WriteMessage("Testing connection...");
			Test testOp = new Test(this);
			// Unlike export and import, the test writes its messages whatever Check reports.
			testOp.Check();

			testOp.Messages.ForEach(x => WriteMessage(x));

			WriteMessage("End Testing connection...");
		}

		/// <summary>
		/// Null or empty lists are ignored; otherwise each message goes through WriteMessage in
		/// order.
		/// </summary>
		public void NewMessages(List<string> _newMessage)
		{
			if (_newMessage != null && _newMessage.Count > 0)
				_newMessage.ForEach(x => WriteMessage(x));
		}

        public delegate void DataSourceChangedEventHandler(wndTestUSB sender, EventDataSourceChangedArgs e); 
	}
}
