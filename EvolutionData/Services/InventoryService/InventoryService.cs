/*
 * Queries Inventory rows and counts points per inventory type through the shared
 * EntityModel.entities context. The list getters return null rather than an empty list when
 * nothing matches. GetInventoryList() and GetInventoryListWithReload also return null if loading
 * throws. The point counts and the maximum point id feed InventoryUpdateService, which compares
 * assigned and unassigned counts to decide how many points to add or remove, and numbers new
 * points from that maximum. UpdateAll saves whatever changes are pending on the shared context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvolutionData.Model;
using EvolutionData.ModelClass;
using EvolutionData.Services.PointService;

namespace EvolutionData.Services.InventoryService
{
    public class InventoryService
    {
        public List<Inventory> InventoryList { get; set; }

        public List<Inventory> GetInventoryList()
        {
            List<Inventory> inventoryList = null;
            // An empty table returns null, not an empty list; an exception while loading also
            // leaves null, and its message goes no further.
            if (EntityModel.entities.Inventory.Count() > 0)
            {
                try
                {
                    inventoryList = EntityModel.entities.Inventory.ToList();
                }
                catch (System.Exception ex)
                {
                    string err = ex.Message;
                }
            }

            return inventoryList;
        }

        public List<Inventory> GetInventoryListWithReload()
        {
            List<Inventory> _retVal = null;

            if (EntityModel.entities.Inventory.Count() > 0)
            {
                try
                {
                    List<Inventory> inventoryList = EntityModel.entities.Inventory.ToList();
                    inventoryList.ForEach(inventoryElem =>
                        {
                           // Reload replaces each tracked entity's values with the database
                           // values, discarding unsaved edits made to these inventories.
                           EntityModel.entities.Entry(inventoryElem).Reload();
                        }); //for each
                    _retVal = inventoryList;
                }
                catch (System.Exception exc)
                {
                    string err = exc.Message;
                }                
            }

            return _retVal;
        }

        public List<Inventory> GetInventoryList(Type _type)
        {
            List<Inventory> inventoryList = null;

            //Get list_inventory_type = Inventory inner join InventoryType inner join Parent = cl.GetType()
            String typeToSearch = _type.Name.Replace("ViewModel", string.Empty);

            // Only active inventories whose inventory type has that parent are kept; with none,
            // the method returns null.
            var inventoryListAux = from inventory in EntityModel.entities.Inventory
                                   join type in EntityModel.entities.InventoryType
                                   on inventory.inventoryTypeId equals type.idInventoryType
                                   where type.parent == typeToSearch && inventory.active == true
                                   select inventory;
            if (inventoryListAux.Count() > 0)
            {
                try
                {
                    inventoryList = inventoryListAux.ToList();
                }
                catch (System.Exception ex)
                {
                    string err = ex.Message;
                }
            }
            
            return inventoryList;
        }

        public long GetExistingInventoryItemsNotAssigned(long _inventoryTypeId)
        {
            long _retVal = 0;

            try
            {
                // Counts points of every point type linked to this inventory type that have no
                // zone. GetExistingInventoryItemsAssigned runs the same query with a zone set, so
                // the two counts split the same points between them.
                var hasPointList = from PointElem in EntityModel.entities.Point
                                   join PointTypeElem in EntityModel.entities.PointType
                                   on PointElem.idPointType equals PointTypeElem.idPointType
                                   where PointTypeElem.idInventoryType == _inventoryTypeId &&
                                         PointElem.idZone == null
                                   select PointElem;

                if( hasPointList.Count()>=0 )
                {
                    _retVal = hasPointList.Count();
                }
            }
            catch( Exception err )
            {
                throw err;
            }

            return _retVal;
        }

        public long GetExistingInventoryItemsAssigned(long _inventoryTypeId)
        {
            long _retVal = 0;

            try
            {
                var hasPointList = from PointElem in EntityModel.entities.Point
                                   join PointTypeElem in EntityModel.entities.PointType
                                   on PointElem.idPointType equals PointTypeElem.idPointType
                                   where PointTypeElem.idInventoryType == _inventoryTypeId &&
                                         PointElem.idZone != null
                                   select PointElem;

                if (hasPointList != null && hasPointList.Count()>=0)
                {
                    _retVal = hasPointList.Count();
                }
            }
            catch (Exception err)
            {
                throw err;
            }

            return _retVal;
        }

        public Type GetInventoryItemRealType(long _inventoryTypeId)
        {
            return null;
        }

        /// <summary>
        /// Takes the highest pointId over all points, not just this type, so ids that follow it
        /// clash with no point.
        /// </summary>
        public short GetMaxInventoryItemId(byte _inventoryTypeId)
        {
            short _retVal = 0;
            try
            {         
                // The count check keeps Max off an empty table, where Max over a non-nullable
                // short throws; with no points the result is 0, so new ids start at 1.
                if(EntityModel.entities.Point.Count()>0)
                {
                    _retVal = EntityModel.entities.Point.Max(x => x.pointId);
                }
            }
            catch(Exception)
            {
                throw;
            }

            return _retVal;
        }

        public Inventory GetInventoryByPointType(byte idPointType)
        {
            // Compares the given point type value with inventoryTypeId and returns the first
            // match; no match throws FieldAccessException naming the id.
            var _inventoryElem = from inventoryElem in EntityModel.entities.Inventory
                                 where inventoryElem.inventoryTypeId == idPointType
                                 select inventoryElem;

            var _result = _inventoryElem.FirstOrDefault();

            if (_result == null)
            {
                throw new System.FieldAccessException("It does not exist relation between Point Type and Inventory for IdType:"+idPointType.ToString());
            }
            else
            {
                return _result;
            }
        }
        public void UpdateAll()
        {
            // Saves every pending change on the shared context, not only inventory rows.
            EntityModel.entities.SaveChanges();
        }
    }
}
