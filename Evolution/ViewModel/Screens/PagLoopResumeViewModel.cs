/*
 * Builds an HTML summary of a network's loop tree for display. The constructor asks LoopService
 * for the network's root nodes. When there are any, it renders them as nested unordered lists
 * wrapped in a small grey font tag; otherwise Text stays null.
 */
using EvolutionData.Services.LoopService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using EvolutionData.Structures;

namespace Evolution.ViewModel.Screens
{
    /// <summary>
    /// Resume creator for Loop module
    /// </summary>
    public class PagLoopResumeViewModel : INotifyPropertyChanged
    {
        #region Public Properties

        public event PropertyChangedEventHandler PropertyChanged;

        private String _text;

        /// <summary>
        /// It contains the text with resume properties info
        /// </summary>
        public String Text
        {
            get { return _text; }
            set
            {
                // A null value is ignored and the previous text is kept.
                if (value != null)
                {
                    _text = value;
                    NotifyPropertyChanged("Text");
                }
            }
        }

        #endregion

        #region Life Cycle

        /// <summary>
        /// Create a PagLoopResumeViewModel
        /// </summary>
        /// <param name="_idNetwork">Network index</param>
        public PagLoopResumeViewModel(int _idNetwork)
        {
            InitText(_idNetwork);
        }

        #endregion

        #region Private Methods

        protected void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Compose the resume text
        /// </summary>
        /// <param name="_idNetwork">Network index</param>
        private void InitText(int _idNetwork)
        {
            try
            {
                List<Node> resume = new LoopService().GetResume(_idNetwork);
                // A null or empty result leaves Text unset.
                if (resume != null && resume.Count > 0)
                {
                    this.Text = GetResumeText(resume);
                }

            }
            catch (Exception)
            {
                // Exceptions from the service reach the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Compose the collections of resumes
        /// </summary>
        /// <param name="resume">collection of structure resume</param>
        /// <returns>Resume text</returns>
        private String GetResumeText(List<Node> resume)
        {
            // Recurses into each node's children, so every level gets its own font and ul wrapper.
            // For example, a root with two children yields the root's li followed by a nested list
            // holding two li items.
            StringBuilder result = new StringBuilder();
            result.AppendLine("<font size=\"2\" color=\"#888888\">");
            result.AppendLine("<ul>");
            foreach (Node node in resume)
            {
                // Each value's ToString text becomes one list item.
                result.AppendLine("<li>" + node.Value.ToString() + "</li>");
                if (node.Children != null && node.Children.Count > 0)
                {
                    // The nested list is placed after the parent's li rather than inside it.
                    result.AppendLine(GetResumeText(node.Children));
                }
            }
            result.AppendLine("</ul>");
            result.AppendLine("</font>");
            return result.ToString();
        }

        #endregion
    }
}
