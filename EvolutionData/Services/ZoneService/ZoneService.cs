/*
 * Reads and saves Zone rows through the static EntityModel.entities context, so every method here
 * sees and commits the same tracked state. The read methods build lists with LINQ. Two of them
 * merge zones that have points of a given input/output kind with zones that have Input or Output
 * rows. Edits to returned zones reach the database only when UpdateZone or UpdateAll is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvolutionData.ModelClass;
using EvolutionData.Model;

namespace EvolutionData.Services.ZoneService
{
    public class ZoneService : IDisposable
    {
        #region Dispose
        /// <summary>
        /// Empty because the class holds no resources of its own; the shared context is not
        /// disposed here.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        /// <summary>
        /// Get Zone Collection
        /// </summary>
        public List<Zone> GetZoneCollection()
        {
            List<Zone> zoneCollection = new List<Zone>();

            try
            {
                zoneCollection = EntityModel.entities.Zone.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return zoneCollection;
        }


        /// <summary>
        /// Get Zone Collection
        /// </summary>
        public List<Zone> GetZoneCollectionWithReload()
        {
            List<Zone> zoneCollection = new List<Zone>();

            try
            {
                zoneCollection = EntityModel.entities.Zone.ToList();
                // Reload re-reads each zone from the database and replaces values already cached
                // or edited in the shared context, so unsaved edits to these zones are lost.
                zoneCollection.ForEach(x => EntityModel.entities.Entry(x).Reload());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return zoneCollection;
        }

        /// <summary>
        /// Get Zone Collection
        /// </summary>
        public List<Zone> GetZoneCollectionInputUsed()
        {
            List<Zone> zoneCollection = new List<Zone>();

            try
            {
                // inputoutputType 0 counts for both the input and the output lists and 1 only for
                // this one; a zone whose only points are of type 2 and which has no Input row is
                // left out.
                zoneCollection = EntityModel.entities.Zone.Where(x => EntityModel.entities.Point.Any(y => x.idZone == y.idZone &&
                    (y.PointType.inputoutputType == 0 || y.PointType.inputoutputType == 1))).ToList();

                zoneCollection.AddRange(EntityModel.entities.Zone.Where(x => EntityModel.entities.Input.Any(y => x.idZone == y.idZone)).ToList());

                // The two results are merged, passed through Distinct and sorted ascending by
                // zoneId rather than idZone.
                zoneCollection = zoneCollection.Distinct().OrderBy(x => x.zoneId).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return zoneCollection;
        }

        /// <summary>
        /// Get Zone Collection
        /// </summary>
        public List<Zone> GetZoneCollectionOutputUsed()
        {
            List<Zone> zoneCollection = new List<Zone>();

            try
            {
                zoneCollection = EntityModel.entities.Zone.Where(x => EntityModel.entities.Point.Any(y => x.idZone == y.idZone &&
                    (y.PointType.inputoutputType == 0 || y.PointType.inputoutputType == 2))).ToList();

                // Same scheme as the input list, but with type 2 and Output rows.
                zoneCollection.AddRange(EntityModel.entities.Zone.Where(x => EntityModel.entities.Output.Any(y => x.idZone == y.idZone)).ToList());

                zoneCollection = zoneCollection.Distinct().OrderBy(x => x.zoneId).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return zoneCollection;
        }

        /// <summary>
        /// Get Zone Description
        /// </summary>
        public string GetZoneDescription(long _zoneId)
        {
            string zoneDescription = string.Empty;

            try
            {
                // Matches on the key idZone, while the returned text shows zoneId; e.g. zoneId 7
                // with zoneText "Hall" gives "007 - Hall", and no match returns an empty string.
                IQueryable<Zone> zoneDescriptionSearched = EntityModel.entities.Zone.Where(zone => zone.idZone == _zoneId);

                if (zoneDescriptionSearched != null && zoneDescriptionSearched.Count() > 0)
                {
                    zoneDescription = zoneDescriptionSearched.First().zoneId.ToString("000") + " - " + zoneDescriptionSearched.First().zoneText;
                }
            }
            catch (Exception)
            {

                throw;
            }

            return zoneDescription;
        }

        /// <summary>
        /// Update Zone
        /// </summary>
        /// <param name="_zoneToUpdate">Zone to Update</param>
        public void UpdateZone(Zone _zoneToUpdate)
        {
            // SaveChanges commits every pending change on the shared context, not only this zone,
            // and the new modificationDate is stored only if that context tracks the zone.
            _zoneToUpdate.modificationDate = DateTime.Now;
            EntityModel.entities.SaveChanges();
        }
        /// <summary>
        /// Update all zones
        /// </summary>
        public void UpdateAll()
        {
            // Commits all pending changes on the shared context without touching modificationDate.
            EntityModel.entities.SaveChanges();
        }
    }
}
