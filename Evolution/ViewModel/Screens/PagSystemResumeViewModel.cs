/*
 * Produces a short HTML summary of the system's contents: counts of loops, inputs, outputs and
 * zoned devices, read from the shared entity model. The text is built once, at construction, and
 * is exposed through Text with a change notification. It is not recomputed afterwards.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;

using EvolutionData.Services.PointService;
using EvolutionData.Services.ZoneService;
using System.Xml.XPath;
using EvolutionData.ModelClass;

namespace Evolution.ViewModel.Screens
{
    public class PagSystemResumeViewModel : INotifyPropertyChanged
    {
        private string _text;

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // A null value is ignored, so Text keeps its last value.
                if (value != null)
                {
                    _text = value;
                    NotifyPropertyChanged("Text");
                }
            }
        }

        public PagSystemResumeViewModel()
        {
            InitText();
        }

        #region Events handlers

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion Events handlers

        private void InitText()
        {
            Text = GetResumeText();
        }

        private string GetResumeText()
        {
            StringBuilder _resumeText = new StringBuilder();
            // AppendLine is used throughout, so each HTML tag ends with the platform newline.
            _resumeText.AppendLine("<font size=\"2\" color=\"#888888\">");
            _resumeText.AppendLine("<ul>");
            _resumeText.AppendLine("<li>Loops: " +
                EntityModel.entities.Loop.Count().ToString() + "</li>");
            _resumeText.AppendLine("<li>Inputs: " +
                EntityModel.entities.Input.Count().ToString() + "</li>");
            _resumeText.AppendLine("<li>Outputs: " +
                EntityModel.entities.Output.Count().ToString() + "</li>");
            // Only points with a zone id above zero count as devices. A null idZone compares false
            // and is left out, so zone ids 0, 3 and null give 1 device.
            _resumeText.AppendLine("<li>Devices: " +
                EntityModel.entities.Point.Where(x => x.idZone > 0).Count().ToString() + "</li>");
            _resumeText.AppendLine("</ul>");
            _resumeText.AppendLine("</font>");

            return _resumeText.ToString();
        }
    }
}
