/*
 * Returns the catalogue options that apply to one point type. Each option comes back as a
 * ViewPointOptionInfo holding its key, value, description, catalogue id and classification text.
 */
namespace EvolutionData.Services.PointTypeService
{
    #region Namespaces

    using System.Collections.Generic;
    using System.Linq;
    using ModelClass;

    #endregion

    public partial class PointTypeService
    {
        #region Methods

        /// <summary>
        /// One row per active catalogue option linked through PointTypeOption to the point type with
        /// this code.
        /// </summary>
        private List<ViewPointOptionInfo> GetPointsOptionInfo(byte _pointTypeId)
        {
            // A row is kept only when the link row and its catalogue option are both active, so
            // switching off either one hides the option. The query is deferred until the ToList
            // below.
            var options = from pointTypeOption in EntityModel.entities.PointTypeOption
                          where pointTypeOption.PointType.pointTypeId == _pointTypeId
                                && pointTypeOption.active && pointTypeOption.OptionPointCatalog.active
                          select new
                          {
                              pointTypeOption.OptionPointCatalog.key,
                              pointTypeOption.OptionPointCatalog.value,
                              pointTypeOption.OptionPointCatalog.keyDescription,
                              pointTypeOption.OptionPointCatalog.id,
                              pointTypeOption.OptionPointCatalog.OptionPointClassification.description
                          };

            // The first ToList runs the query against the database and fetches only the five
            // selected columns. The mapping to ViewPointOptionInfo then happens in memory, and the
            // classification's description becomes Classification.
            return options.ToList().Select(x => new ViewPointOptionInfo
            {
                Key = x.key,
                Value = x.value,
                Description = x.keyDescription,
                IdOptionCatalog = x.id,
                Classification = x.description
            }).ToList();
        }

        #endregion
    }
}
