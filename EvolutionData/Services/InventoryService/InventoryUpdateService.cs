/*
 * Changes how many points exist for an inventory type so that assigned plus unassigned points
 * equals a requested number. UpdateInventoryItem reads both counts from InventoryService. It then
 * removes unassigned points through DeleteInventoryItem, or creates new ones through
 * AddInventoryItem and PointService, and commits with a single SaveChanges on the shared
 * EntityModel.entities context. CheckInventoryItem applies the same lower bound but only returns a
 * message and changes no data. RestoreInventoryItem reloads an inventory from the database to drop
 * its unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvolutionData.Model;
using EvolutionData.ModelClass;
using EvolutionData.Services.PointService;

namespace EvolutionData.Services.InventoryService
{
    public class InventoryUpdateService
    {
        public void UpdateInventoryItem(Inventory _inventoryToSave, long _newNumObjects)
        {
            try
            {
                InventoryService _inventoryService = new InventoryService();

                //Get objects assigned in panel
                long _numExistingInventoryItemsAssigned = _inventoryService.GetExistingInventoryItemsAssigned(_inventoryToSave.inventoryTypeId);

                // Assigned points are never removed here, so the requested total must be at least
                // the assigned count.
                if (_newNumObjects >= _numExistingInventoryItemsAssigned)
                {
                    //Get not assigned objects that are already in DB
                    long _numExistingInventoryItemsNotAssigned = _inventoryService.GetExistingInventoryItemsNotAssigned(_inventoryToSave.inventoryTypeId);

                    // Example: 3 assigned, 4 unassigned and 5 requested gives 5-3=2, which is
                    // below 4, so 3+4-5=2 unassigned points are removed, leaving 5 in all.
                    if (_newNumObjects - _numExistingInventoryItemsAssigned < _numExistingInventoryItemsNotAssigned)
                    {
                        long _numItemsToDelete = _numExistingInventoryItemsAssigned + _numExistingInventoryItemsNotAssigned - _newNumObjects;

                        for (int i = 0; i < _numItemsToDelete; i++)
                        {
                            // Passing i as the index makes each call remove a different point,
                            // because deletions are not saved until the SaveChanges below.
                            DeleteInventoryItem(_inventoryToSave.inventoryTypeId, i);
                            _inventoryToSave.modificatoinDate = DateTime.Now;
                        }
                    }
                    else if (_newNumObjects - _numExistingInventoryItemsAssigned > _numExistingInventoryItemsNotAssigned)
                    {
                        // Example: 3 assigned, 1 unassigned and 6 requested gives 6-3=3, which is
                        // above 1, so 2 points are added with ids max+1 and max+2.
                        long _numItemsToAdd = (_newNumObjects - _numExistingInventoryItemsAssigned - _numExistingInventoryItemsNotAssigned);
                        short _maxIdAssigned = _inventoryService.GetMaxInventoryItemId(_inventoryToSave.inventoryTypeId);

                        for (int i = 1; i <= _numItemsToAdd; i++)
                        {
                            // New ids follow the current maximum, so they clash with no point.
                            short _idToAdd = (short)(_maxIdAssigned + i);
                            AddInventoryItem(_inventoryToSave.inventoryTypeId, _idToAdd);
                            _inventoryToSave.modificatoinDate = DateTime.Now;
                        }
                    }
                    //else. Nothing to do.
                    EntityModel.entities.SaveChanges();
                }
                else if (_newNumObjects < _numExistingInventoryItemsAssigned)
                {
                    // With fewer requested than assigned, no point is added or removed and nothing
                    // is saved.
                    throw new Exception("Number of objects assigned can't be setted.");
                }
            }
            catch (Exception err) 
            {
                // Every failure, including the one above, leaves as a new Exception with the same
                // message and the original as inner exception.
                throw new Exception(err.Message, err);
            }
        }

        public string CheckInventoryItem(byte _inventoryTypeId, string _inventoryTypeName, long _newNumObjects)
        {
            string _retVal_Message = string.Empty;
            try
            {
                InventoryService _inventoryService = new InventoryService();
                // Returns an empty string when the count is acceptable, a message naming the type
                // when it is below the assigned count, and the exception's message if the count
                // query fails.
                long _numExistingInventoryItemsAssigned = _inventoryService.GetExistingInventoryItemsAssigned(_inventoryTypeId);

                if (_newNumObjects < _numExistingInventoryItemsAssigned)
                {
                    _retVal_Message = string.Format("Number of objects({0}) assigned can't be setted for inventory type {1}", _newNumObjects.ToString(), _inventoryTypeName);
                }
            }
            catch (Exception err)
            {
                _retVal_Message = err.Message;
            }

            return _retVal_Message;
        }

        public void RestoreInventoryItem(Inventory _inventoryToRestore)
        {
            if (_inventoryToRestore != null)
            {
                // Reload overwrites the entity's current values with the stored ones; a null
                // inventory is ignored.
                EntityModel.entities.Entry(_inventoryToRestore).Reload();
            }
        }

        #region Helpers

        /// <summary>
        /// Failures reach UpdateInventoryItem, which reports them to its caller.
        /// </summary>
        private void AddInventoryItem(byte _inventoryTypeId, short _id)
        {
            try
            {                
                using (PointService.PointService _pointService = new PointService.PointService())
                {
                    // A point is added only when the point type id found for the inventory type is
                    // zero or more.
                    long _idPointType = _pointService.GetIdPointType(_inventoryTypeId);
                    if (_idPointType >= 0)
                    {
                        _pointService.AddEmptyPoint(_id, -1, _idPointType);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void DeleteInventoryItem(long _inventoryTypeId, Int32 _index)
        {
            try
            {
                //Get point that match with _inventoryTypeId
                var pointTypeIdSelectedList = from pointType in EntityModel.entities.PointType
                                              where pointType.idInventoryType == _inventoryTypeId
                                              select pointType.idPointType;
                // First throws when no point type links to this inventory type; when several do,
                // only the first one returned is searched.
                long pointTypeIdSelected = pointTypeIdSelectedList.First();

                //Delete point - idZone NOT assigned
                var pointListFiltered = from pointItem in EntityModel.entities.Point
                                        where pointItem.idZone == null
                                              && pointItem.idLoop == -1 && pointItem.idPointType == pointTypeIdSelected
                                        select pointItem;

                //Check Count
                if (pointListFiltered.Count() > 0)
                {
                    // Remove only marks the point for deletion, so until SaveChanges the query
                    // returns the same rows each call. Counting back from the last row by _index
                    // picks a different point each time: with 5 matches, indices 0 and 1 remove
                    // the 5th and then the 4th.
                    var element = pointListFiltered.ToList().ElementAt(pointListFiltered.Count() - 1 - _index);

                    EntityModel.entities.Point.Remove(element);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion
    }
}
