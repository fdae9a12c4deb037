/*
 * Hosts a tree of network nodes beside a content frame, an inventory column and a message area.
 * Selecting a tree node folds the inventory, refreshes it for the node's type through
 * PanelInfoViewModel, and puts a page chosen by the node's class name into frMain; only loop nodes
 * reopen the inventory. Dragging an inventory item onto a loop opens wndInsertPoint and adds the
 * points it returns, and Delete on a selected point removes it through PagLoopViewModel. Messages
 * are prepended with a timestamp to a text area that opens on first use.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Schema;
using Evolution.View.Class;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Evolution.ViewModel.Screens;
using Evolution.View.Pages;
using System.Windows.Forms.Integration;
using Evolution.ApplicationLayer.Culture;


namespace Evolution.View.Screens
{
	public partial class wndPanelInfo : Window
	{

		#region Variables and Components

		/// <summary>
		/// Last list view a drag started from; it is set on every left mouse press over an editable
		/// item list.
		/// </summary>
		private ListView dragSource;

		#endregion Variables and Components

		#region Constructors
		/// <summary>
		/// Parameterless constructor for wndPanelInfo window.
		/// </summary>
		public wndPanelInfo()
		{
            // The culture dictionary and DataContext are set before InitializeComponent, so the
            // XAML's bindings find the PanelInfoViewModel when they are created.
            SetLanguageDictionary();
            DataContext = new PanelInfoViewModel();
			this.InitializeComponent();

			this.InitControls();
		}

		/// <summary>
		/// Constructor for wndPanelInfo window.
		/// </summary>
		public wndPanelInfo(MainWindowViewModel _suscriptor)
		{
            SetLanguageDictionary();
            DataContext = new PanelInfoViewModel();
			this.InitializeComponent();

			this.InitControls();
		}
		#endregion
		
		#region Methods

		/// <summary>
		/// Deletes a selected point as PagLoop's Delete button does; other nodes have no delete.
		/// </summary>
		private void DeleteCurrentNode(object _sender)
        {
			// Only a PointViewModel selection acts; any other node type casts to null and the key
			// press is ignored.
			PointViewModel pointSelected = ((TreeView)_sender).SelectedItem as PointViewModel;
			if (pointSelected != null)
			{
				PanelInfoViewModel viewModel = (PanelInfoViewModel)this.DataContext;
				// Finds the loop that owns the point by scanning every loop of every loop
				// collection in the hierarchy. First throws if no loop lists the point.
				LoopViewModel loopOfPoint = viewModel.BasicHierarchyCollection
					.SelectMany(x => x.ListNetworkElem.OfType<LoopCollectionViewModel>())
					.SelectMany(x => x.ListElems)
					.First(x => x.ListPoint.Contains(pointSelected));

				// The inventory is refreshed for the loop type and handed to the loop before the
				// delete, then refreshed again so the list reflects the state after the point is
				// removed.
				LoadInventory(loopOfPoint.GetType());
				loopOfPoint.Inventory = viewModel.ElementsEditable;
				new PagLoopViewModel(loopOfPoint).DeletePoint(pointSelected);
				LoadInventory(loopOfPoint.GetType());
			}
        }

		/// <summary>
		/// Applies one XML entry to a freshly created control and reports whether it should be
		/// shown. Only Button and Separator entries whose visible field is exactly the string
		/// "true" return true.
		/// </summary>
		private bool FillUpElement(Control _ctrlCreated, ElementScreen _esData)
		{
			bool bCreated = true;

			switch (_esData.type)
			{
				case "Button":
					Button ctrButton = (Button) _ctrlCreated;
					ctrButton.Name = _esData.name;
					
						// A description wrapped in '#' is a resource key: "#Save#" is trimmed of
						// its first and last characters and looks up "Save". TryFindResource gives
						// null when no resource matches, which leaves the button without content.
						// Any other text is used as literal content.
						if (_esData.description.StartsWith("#") && _esData.description.EndsWith("#"))
						{
							ctrButton.Content = this.TryFindResource(_esData.description.Substring(1, _esData.description.Length-2));
						}
						else
						{
							ctrButton.Content = _esData.description;
						}

						// Visibility is compared as a case-sensitive string, so "True" or "TRUE"
						// leaves the button hidden.
						if (_esData.visible == "true") _ctrlCreated = ctrButton;
					else bCreated = false;

					break;
				case "Separator":
					Separator ctrSeparator = (Separator) _ctrlCreated;
					ctrSeparator.Name = _esData.name;

					if (_esData.visible == "true") _ctrlCreated = ctrSeparator;
					else bCreated = false;
					break;
				default:
					bCreated = false;			
					break;
			}

			return bCreated;
		}

		/// <summary>
		/// Hides the unfold button. If the inventory column is open, it collapses the column to
		/// zero width and shows the unfold button again only while a LoopViewModel is selected.
		/// </summary>
		private void FoldInventoryPanel()
		{
			butUnfoldInventory.Visibility = Visibility.Hidden;
			if (grCentralSection.ColumnDefinitions[1].Width.Value > 0)
			{
				grCentralSection.ColumnDefinitions[1].Width = new GridLength(0);
				// Node kinds are matched by simple class name, so subclasses do not match. Nothing
				// is selected yet when InitControls shows the first node.
				if (tvMain.SelectedItem != null && tvMain.SelectedItem.GetType().Name == "LoopViewModel")
				{
					butUnfoldInventory.Visibility = Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// Maps an XML type name to a control type. Any name other than "Button" or "Separator"
		/// yields null, and the caller skips that entry.
		/// </summary>
		private Type GetScreenElementType(string _strType)
		{
			Type scrTypeToReturn = null;
			
			switch (_strType)
			{
				case "Button":
					scrTypeToReturn = typeof(Button);
					break;
				case "Separator":
					scrTypeToReturn = typeof(Separator);
					break;
			}
			
			return scrTypeToReturn;
		}
		
		/// <summary>
		/// Collapses the message row while there is no text. It then shows the first tree item by
		/// calling the selection handler directly, with that item as the new value and no old
		/// value.
		/// </summary>
		private void InitControls()
		{
			if (txtMessages.Text == string.Empty)
				grRightPart.RowDefinitions[2].Height = new GridLength(0);
			if (tvMain.Items.Count > 0)
				tvMain_SelectedItemChanged(this, new RoutedPropertyChangedEventArgs<object>(null, tvMain.Items[0]));
		}

		private void InitScreenElements()
		{
			#region Local Variables
			ElementScreenCollection colElemsScreen = new ElementScreenCollection();
			Type screenType;
			Control ctrlCreated;
			bool elementCreated;
			#endregion

			// Entries are added to the toolbar in ascending order of their order field. Entries
			// with an unknown type, or that are not visible, are skipped.
			if (this.ReadScreenElements(ref colElemsScreen))
			{
				var sortedColScreen = from elem in colElemsScreen.collection
									  orderby elem.order
									  select elem;

				for (int i = 0; i < sortedColScreen.Count(); i++)
				{
					ElementScreen elemScreen = sortedColScreen.ElementAt<ElementScreen>(i);
					screenType = GetScreenElementType(elemScreen.type);
					
					if (screenType != null)
					{
						// Button and Separator both derive from Control, so this cast holds for
						// every type GetScreenElementType returns.
						ctrlCreated = (Control)Activator.CreateInstance(screenType);
						
						elementCreated = this.FillUpElement(ctrlCreated, elemScreen);
						if (elementCreated)
						{
							tbMain.Items.Add(ctrlCreated);
						}
					}
				}
			}
		}

		/// <summary>
		/// Asks the view model to rebuild its inventory for a node type; callers pass the runtime
		/// type of the selected or affected node.
		/// </summary>
		private void LoadInventory(Type selectedType)
        {
            ((PanelInfoViewModel)this.DataContext).RefreshInventoryViewModel(selectedType);
        }
		
		/// <summary>
		/// Read screen elements from this one xml file.
		/// </summary>
		/// <param name="_colElements">ElementScreen Collection, where the file information will be stored to create dynamically objects on screen.</param>
		/// <returns>True if everything goes well, false in any other case.</returns>
		private bool ReadScreenElements(ref ElementScreenCollection _colElements)
		{
			// The path is relative, so it resolves against the process working directory. The
			// method returns false only when deserializing leaves the collection null.
			csUtils _utils = new csUtils();
			string strPathFile = ".\\Resources\\Screens\\wndPanelInfo.xml";

			_utils.Deserialize(ref _colElements, strPathFile);

			return _colElements != null;
		}

        private void SetLanguageDictionary()
        {
            Resources.MergedDictionaries.Add(CultureManager.GetViewDictionary(this.GetType().Name));
        }

		/// <summary>
		/// Reopens the inventory at 160 (the XAML starts it closed), but only for a loop. For
		/// any other node the column stays closed and the unfold button stays visible.
		/// </summary>
		private void UnFoldInventoryPanel()
		{
			butUnfoldInventory.Visibility = Visibility.Visible;
			if (grCentralSection.ColumnDefinitions[1].Width.Value == 0)
			{
				if (tvMain.SelectedItem.GetType().Name == "LoopViewModel")
				{
					butUnfoldInventory.Visibility = Visibility.Hidden;
					grCentralSection.ColumnDefinitions[1].Width = new GridLength(160);	
				}				
			}
		}
		#endregion


		#region GestionadoresEventos
		/// <summary>
		/// Maps a point inside the list to the data item under it. Starting from the element hit,
		/// it walks up the visual tree until the generator recognises an item container; for
		/// example, a text block inside a ListViewItem resolves to that item's data. Returns null
		/// when nothing is hit or the walk reaches the list itself.
		/// </summary>
		private static object GetDataFromListBox(ListBox source, Point point)
        {
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);

                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }

                    if (element == source)
                    {
                        return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }

            return null;
        }

		private void butBuscar_Click(object sender, RoutedEventArgs e)
		{
		}
		
		private void butFoldInventory_Click(object sender, RoutedEventArgs e)
		{
			FoldInventoryPanel();
		}

		private void butUnfoldInventory_Click(object sender, RoutedEventArgs e)
		{
			UnFoldInventoryPanel();
		}
        
        /// <summary>
        /// Every press records the list as the drag source. A drag starts only when the item under
        /// the pointer is an InventoryItemViewModel, and DoDragDrop does not return until the drag
        /// operation ends.
        /// </summary>
        private void lvItemEditable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListView ctrlDragged = (ListView)sender;
            dragSource = ctrlDragged;

            object objToDrag = GetDataFromListBox(dragSource, e.GetPosition(ctrlDragged));

            if (objToDrag != null && objToDrag.GetType().Name == "InventoryItemViewModel")
            {
                DragDrop.DoDragDrop(dragSource, objToDrag, DragDropEffects.Move);
            }
        }

        private void tvMain_Drop(object sender, DragEventArgs e)
        {
            // The drop target is the tree's currently selected node, not the node under the
            // pointer, and it is cast to LoopViewModel.
            LoopViewModel nodeSelected = (LoopViewModel)((TreeView)sender).SelectedItem;
            object droppedData = e.Data.GetData(typeof(InventoryItemViewModel));
            InventoryItemViewModel droppedDataConverted = droppedData as InventoryItemViewModel;

            // Data in any other format gives null, and the drop is ignored.
            if (droppedData != null)
            {
                // With unused objects left, wndInsertPoint is shown modally with that count and
                // the loop's existing points. The loop, the item and the inventory are updated
                // only when the dialog returns a non-null PointsToInsert.
                if (droppedDataConverted.NumObjectsUnused > 0)
                {
                    wndInsertPoint w = new wndInsertPoint(nodeSelected, droppedDataConverted.NumObjectsUnused, droppedDataConverted.Model);
                    w.ExistingPoints = nodeSelected.ListPoint.ToList<PointViewModel>();
                    w.ShowDialog();

                    if (w.PointsToInsert != null)
                    {
                        foreach (PointViewModel eachItem in w.PointsToInsert)
                        {
                            nodeSelected.AddNewPoint(eachItem);
                        }

                        // After the points are added, the loop and the inventory item are updated
                        // and the inventory list is rebuilt for the loop type.
                        nodeSelected.Update();
                        droppedDataConverted.Update();
                        LoadInventory(nodeSelected.GetType());
                        w.Close();
                    }
                }
                else
                {
                    wndMessage W = new wndMessage("There are no elements to drag.");
                    W.ShowDialog();
                }
            }
        }

		private void tvMain_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Delete)
			{
				DeleteCurrentNode(sender);
			}
		}
        
        /// <summary>
        /// Clears the frame and folds the inventory, rebuilds the inventory for the new node's
        /// type, then shows the page from GetPage. A loop node reopens the inventory inside
        /// GetPage, and unmatched types leave the frame empty.
        /// </summary>
        private void tvMain_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            frMain.Content = null;
            FoldInventoryPanel();
            Type actualType = e.NewValue.GetType();

            LoadInventory(actualType);

            Page actualPage = GetPage(actualType, e.NewValue, (PanelInfoViewModel)this.DataContext); 

            frMain.Content = actualPage; 
        }

        /// <summary>
        /// Chooses the page by simple class name. A loop first gets the editable inventory
        /// attached, then PagLoop is built from it. A TreeViewItem node itself gets
        /// PagSystemResume.
        /// </summary>
        private Page GetPage(Type selectedType, object e, PanelInfoViewModel _viewModel)
        {
            Page pageToReturn = null;
            if (selectedType.Name == "NetworkViewModel")
            {
                pageToReturn = new PagPanelInfo((NetworkViewModel)e);
            }
            else if (selectedType.Name == "LoopViewModel")
            {
                UnFoldInventoryPanel();
                LoopViewModel loopViewModel = (LoopViewModel)e;
                loopViewModel.Inventory = _viewModel.ElementsEditable; 
                pageToReturn = new PagLoop(loopViewModel);
            }
            else if (selectedType.Name == "PointViewModel")
            {
                pageToReturn = new PagPoint((PointViewModel)e);
            }
            else if (selectedType.Name == "InputViewModel")
            {
                pageToReturn = new PagInput((InputViewModel)e);
            }
            else if (selectedType.Name == "OutputViewModel")
            {
                pageToReturn = new PagOutput((OutputViewModel)e);
            }
            else if (selectedType.Name == "OutputCollectionViewModel")
            {
                pageToReturn = new PagOutputResume((OutputCollectionViewModel)e);
            }
            else if (selectedType.Name == "InputCollectionViewModel")
            {
                pageToReturn = new PagInputResume((InputCollectionViewModel)e);
            }
            else if (selectedType.Name == "LoopCollectionViewModel")
            {
                pageToReturn = new PagLoopResume((LoopCollectionViewModel)e);
            }
            else if (selectedType.Name == "TreeViewItem")
            {
                pageToReturn = new PagSystemResume();
            }

            return pageToReturn; 
        }
		#endregion
		
		#region Public Methods
		/// <summary>
		/// On the first message, opens the message row to a height of 80. It then prepends "time:
		/// message" to the existing text so the newest entry is on top; the status bar shows the
		/// whole accumulated text.
		/// </summary>
		public void writeMessage(string _message, byte level)
        {
            if (grRightPart.RowDefinitions[2].Height.Value == 0)
                grRightPart.RowDefinitions[2].Height = new GridLength(80);

            // DateTime.Now is turned into text with the current culture's date and time format.
            string message = DateTime.Now + ": " + _message + "\n" + txtMessages.Text;
            txtMessages.Text = message;
            stbLabelInfo.Content = message;
        }
		
        public void ChangeNode(string _pathToNode)
        {
            if (tvMain.Items.Count > 0)
            {
                string idItem = tvMain.SelectedValuePath;
            }
        }
		#endregion

	}
}
