/*
 * Collects a starting point id, a text, a zone and a count, then turns that many unused Point
 * records, loaded from PointService for the inventory's point type, into PointViewModel entries in
 * PointsToInsert for the opener to read after the window closes. AcceptPoints_Click checks the
 * fields, checks that the id range stays at or below 255, checks each id against ExistingPoints,
 * then fills the unused records in order and closes. PointsToInsert stays null until accept gets
 * past the field and ceiling checks. The opener must set ExistingPoints before accepting, and
 * unused points are loaded only by the three-argument constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using EvolutionData.Services.PointService;
using Evolution.ViewModel.Screens;
using EvolutionData.Model;

namespace Evolution.View.Screens
{
    /// <summary>
    /// Interaction logic for wndInsertPoint.xaml
    /// </summary>
    public partial class wndInsertPoint : Window
    {
                #region Properties

        /// <summary>
        /// Points already present; CheckPointId compares ids against these. This class never
        /// assigns it, so it must be set before Accept is clicked.
        /// </summary>
        public List<PointViewModel> ExistingPoints { get; set; }

        /// <summary>
        /// Loop assigned to every point that is accepted.
        /// </summary>
        private Loop _loopSelected;
        public Loop LoopSelected 
        {
            get
            {
                return this._loopSelected;
            }
            set
            {
                this._loopSelected = value;
            }
        }

        /// <summary>
        /// Result list: null until accept passes the field and ceiling checks, replaced by an empty
        /// list when a multi-point batch meets a taken id.
        /// </summary>
        private List<PointViewModel> _pointsInserted;
        public List<PointViewModel> PointsToInsert 
        {
            get 
            {
                return this._pointsInserted;
            }
            set
            {
                this._pointsInserted = value;
            }
        }

        /// <summary>
        /// Free Point records; entries from index 0 are overwritten in order, one per requested
        /// point, so there must be at least as many as the slider value.
        /// </summary>
        private List<EvolutionData.Model.Point> _unusedPoints;

        /// <summary>
        /// Slider maximum; it must be set before InitScreenElements copies it into the slider.
        /// </summary>
        private long _numPointsUnused;
        public long NumPointsUnused
        {
            get
            {
                return this._numPointsUnused;
            }
            set
            {
                this._numPointsUnused = value;
            }
        }

        #endregion

        #region Constructor

        public wndInsertPoint()
        {
            // Without a loop or inventory, the slider is capped at 1 and no unused points are
            // loaded.
            this.NumPointsUnused = 1L;
            this.DataContext = new InsertPointViewModel();
            InitializeComponent();
            this.InitScreenElements();
          }

        public wndInsertPoint(LoopViewModel _loopViewModelSelected, long _numPointsAvailable, Inventory _model)
        {
            // Set before InitScreenElements so the slider maximum uses the available count.
            this.NumPointsUnused = _numPointsAvailable;
            this.LoopSelected = _loopViewModelSelected.LoopModel;
            this.DataContext = new InsertPointViewModel();
            InitializeComponent();
            this.InitScreenElements();
            // Runs after the controls exist, using the inventory's type id to find the point type.
            this.GetUnusedPoints(_model.inventoryTypeId);
        }

        #endregion
        #region Control Events
                
        private void AcceptPoints_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in order fields, id ceiling, id uniqueness; the first two leave
            // PointsToInsert untouched on failure.
            string fieldCheckingResult = this.CheckRequiredValues();
            if (!string.IsNullOrEmpty(fieldCheckingResult))
            {
                wndMessage messageWindow = new wndMessage(fieldCheckingResult);
                messageWindow.Show();
                return;
            }

            if (!this.CheckMaximumId())
            {
                wndMessage messageWindow = new wndMessage("The Id should be less than 255");
                messageWindow.Show();
                return;
            }

            if (this.PointsToInsert == null)
            {
                this.PointsToInsert = new List<PointViewModel>();
            }
            // The slider snaps to whole ticks, so the cast drops nothing.
            int selectedPoints = (int)this.slNumPoints.Value;
            if (selectedPoints == 1)
            {
                // A single point keeps the text exactly as typed, without an id suffix.
                if (this.CheckPointId(Convert.ToByte(Convert.ToByte(this.txtPointId.Text))))
                {                    
                    //modify point and add it to the inserted ones         
                    this._unusedPoints[0].pointId = Convert.ToByte(this.txtPointId.Text);
                    this._unusedPoints[0].pointText = this.txtPointText.Text;
                    this._unusedPoints[0].Loop = this.LoopSelected;
                    // Zone is the combo's current item; InitScreenElements selects the first one
                    // when the combo has any.
                    this._unusedPoints[0].idZone = ((ZoneViewModel)this.cmbZone.SelectedItem).Model.idZone;
                                        
                    PointViewModel tmpPoint = new PointViewModel();
                    tmpPoint.PointModel = this._unusedPoints[0];
                    this.PointsToInsert.Add(tmpPoint);
                }
                else
                {
                    wndMessage messageWindow = new wndMessage("PointId exists");
                    messageWindow.Show();
                    return;
                }
                
            }
            else
            {
                // Ids are consecutive from the typed one: start 10 with 3 points gives 10, 11, 12.
                byte currentId = Convert.ToByte(this.txtPointId.Text);
                for (int i = 0; i <= selectedPoints - 1; i++)
                {
                    // A taken id cancels the whole batch: the list already built is dropped and
                    // the window stays open.
                    if (!this.CheckPointId(currentId))
                    {
                        this.PointsToInsert = new List<PointViewModel>();
                        wndMessage messageWindow = new wndMessage(string.Format("PointId {0} exists",currentId.ToString()));
                        messageWindow.Show();
                        return;
                    }
                    this._unusedPoints[i].pointId = currentId;                    
                    // The id is appended as two digits: text "Det" with id 7 gives "Det07", with
                    // id 12 gives "Det12".
                    this._unusedPoints[i].pointText = this.txtPointText.Text + currentId.ToString("D2");
                    this._unusedPoints[i].Loop = this.LoopSelected;
                    this._unusedPoints[i].idZone = ((ZoneViewModel)this.cmbZone.SelectedItem).Model.idZone;
                    PointViewModel tmpPoint = new PointViewModel();
                    tmpPoint.PointModel = this._unusedPoints[i];
                    this.PointsToInsert.Add(tmpPoint);                    
                    // The ceiling check keeps this increment from passing 255.
                    currentId++;
                }
            }
            this.Close();
        }
                
        #endregion

        #region Private Methods

        private bool CheckPointId(byte pointId)
        {
            // True when no existing point already uses the id.
            return this.ExistingPoints.Where(x => x.PointId == pointId).Count() == 0;
        }

        /// <summary>
        /// Checks if the user filled in the necessary data inside the screen
        /// </summary>
        /// <returns>Appropriate error message.</returns>
        private string CheckRequiredValues()
        {
            string _errorMessage = string.Empty;

            // Either box being empty fails before any parsing.
            if(string.IsNullOrEmpty(this.txtPointId.Text) || string.IsNullOrEmpty(this.txtPointText.Text))
            {
                return "Values cannot be empty";
            }
            else
            {
                int tmpValue = 0;
                // Only the lower bound and the numeric form are checked here; the upper bound
                // comes from CheckMaximumId.
                if (!int.TryParse(this.txtPointId.Text, out tmpValue) || tmpValue < 1)
                {
                    return "Id must be a numeric value between 1 and 254";
                }
            }

            return _errorMessage;
        }

        private bool CheckMaximumId()
        {
            int points = (int)this.slNumPoints.Value;
            // Start id plus point count must not exceed 255: 250 with 5 points gives 255 and
            // passes, using ids 250 to 254, while 251 with 5 fails.
            return Convert.ToInt32(this.txtPointId.Text) + points <= 255;
        }

        private void GetUnusedPoints(byte _inventoryTypeId)
        {
            // The service is disposed after both lookups: the point type id for the inventory
            // type, then the unused points of that type.
            using(PointService _srvPoint = new PointService())
            {
                long _pointTypeSelected = _srvPoint.GetIdPointType(_inventoryTypeId);
                this._unusedPoints = _srvPoint.GetUnusedPoints(_pointTypeSelected);
            }
        }
#region InitMethods

        /// <summary>
        /// Initializes screen elements for proper values
        /// </summary>
        private void InitScreenElements()
        {
            // Caps the count at the number of unused points; snapping with a tick of 1 keeps the
            // value whole.
            this.slNumPoints.Maximum = this.NumPointsUnused;
            this.slNumPoints.IsSnapToTickEnabled = true;
            this.slNumPoints.TickFrequency = 1;

            if (this.cmbZone.Items.Count > 0)
            {
                this.cmbZone.SelectedIndex = 0;
            }

            // Null here marks that nothing has been accepted yet.
            this.PointsToInsert = null;
        }
#endregion

        private void slNumPoints_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Shows the slider's current count beside it.
            this.lblNumPointsSelected.Content = this.slNumPoints.Value.ToString();
        }
        #endregion
    }
}
