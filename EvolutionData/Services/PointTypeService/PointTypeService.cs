/*
 * Turns per-point-type option rows into an ElementOptionCollection for the WPF option controls,
 * and converts between a point type's table key and its catalogue code through the shared
 * EntityModel.entities context. GetPointTypeConfigurationValues feeds the rows from
 * GetPointsOptionInfo into OrderPointsOptionInfo, which groups them by key.
 */
namespace EvolutionData.Services.PointTypeService
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Model;
    using ModelClass;
    using WpfCustomControls.ElementOptions;

    #endregion

    public partial class PointTypeService : IDisposable
    {
        #region Methods

        public ElementOptionCollection GetPointTypeConfigurationValues(byte _pointTypeId)
        {
            return OrderPointsOptionInfo(GetPointsOptionInfo(_pointTypeId));
        }

        /// <summary>
        /// Maps the catalogue code pointTypeId to the table key idPointType, narrowed to byte; 0
        /// when no row has that code.
        /// </summary>
        public byte GetPointTypeId(byte _pointTypeId)
        {
            byte pointTypeId = 0;

            PointType pointType = EntityModel.entities.PointType.Where(x => x.pointTypeId == _pointTypeId).FirstOrDefault();

            if (pointType != null)
            {
                pointTypeId = (byte) pointType.idPointType;
            }

            return pointTypeId;
        }

        /// <summary>
        /// Looks up by the table key idPointType and returns the row's catalogue code pointTypeId,
        /// the reverse of GetPointTypeId; 0 when no row matches.
        /// </summary>
        public byte GetIdPointType(byte _pointTypeId)
        {
            byte pointTypeId = 0;

            PointType pointType = EntityModel.entities.PointType.Where(x => x.idPointType == _pointTypeId).FirstOrDefault();

            if (pointType != null)
            {
                pointTypeId = pointType.pointTypeId;
            }

            return pointTypeId;
        }

        /// <summary>
        /// It orders the configuration options info.
        /// </summary>
        private ElementOptionCollection OrderPointsOptionInfo(List<ViewPointOptionInfo> _lstPointsInfo)
        {
            // A null input yields null rather than an empty collection; an empty list yields an
            // empty collection.
            ElementOptionCollection lstOptions = null;

            if (_lstPointsInfo != null)
            {
                lstOptions = new ElementOptionCollection();

                // Distinct keeps keys in first-appearance order; no sorting is applied.
                IEnumerable<string> distinctValue = _lstPointsInfo.Select(x => x.Key).Distinct();

                if (distinctValue.Count() > 0)
                {
                    foreach (string currentKey in distinctValue)
                    {
                        // Collects every value for the key in input order, e.g. rows (A,1), (B,2),
                        // (A,3) give descriptor A with 1 and 3, then B with 2.
                        List<object> values = _lstPointsInfo.Where(x => x.Key == currentKey).Select(y => y.Value).ToList<object>();

                        // The third constructor argument is always an empty string here.
                        ElementOptionDescriptor descriptor = new ElementOptionDescriptor(currentKey, values, string.Empty);

                        lstOptions.AddNewDescriptor(descriptor);
                    }
                }
            }

            return lstOptions;
        }

        #endregion

        #region Support Classes

        /// <summary>
        /// Carries one option row; the constructor sets every string to empty so Key comparisons
        /// and Distinct never see null, while IdOptionCatalog stays 0.
        /// </summary>
        private class ViewPointOptionInfo
        {
            #region Constructors and Destructors

            public ViewPointOptionInfo()
            {
                Description = string.Empty;
                Key = string.Empty;
                Value = string.Empty;
                Classification = string.Empty;
            }

            #endregion

            #region Fields

            public string Description;

            public long IdOptionCatalog;

            public string Key;

            public string Value;

            public string Classification;

            #endregion
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
        }

        #endregion
    }
}
