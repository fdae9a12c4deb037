/*
 * Reads and saves Input rows through the shared EntityModel.entities context. Lookups return an
 * input list, an input's description or the zoneId of its zone. Updates stamp modificationDate and
 * then call SaveChanges on that shared context, which also commits any other changes pending
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvolutionData.Model;
using EvolutionData.ModelClass;

namespace EvolutionData.Services.InputService
{
    /// <summary>
    /// Dispose is empty; implementing IDisposable only lets the service sit in a using block.
    /// </summary>
    public class InputService : IDisposable
    {
        #region IDisposable

        public void Dispose()
        {
        }

        #endregion

        /// <summary>
        /// Method to get collection of inputs from context
        /// </summary>
        /// <returns></returns>
        public List<Input> GetInputCollection(Network _network)
        {
            // A null network yields this empty list rather than null.
            List<Input> retInputList = new List<Input>();

            try
            {
                if( _network != null )
                {
                    // ToList builds a new list holding the same Input objects as the network's
                    // collection.
                    retInputList = _network.Input.ToList();
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }

            return retInputList;
        }


        public List<Input> GetInputCollection()
        {            
            return EntityModel.entities.Input.ToList();
        }

        /// <summary>
        /// Get input description
        /// </summary>
        /// <param name="_InputId"></param>
        /// <returns></returns>
        public string GetInputString(long _InputId)
        {
            // Stays empty when no input has the given id.
            string strInputRetval = string.Empty;

            try
            {
                var _inputFilteredElem = from inputObject in EntityModel.entities.Input
                                 where inputObject.inputId == _InputId
                                 select inputObject.description;


                // Count runs the query once and First runs it again; with several matches, the
                // first one the database returns is used.
                if (_inputFilteredElem != null && _inputFilteredElem.Count()>0)
                {
                    strInputRetval = _inputFilteredElem.First();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return strInputRetval;
        }

        /// <summary>
        /// Get Input zone
        /// </summary>
        /// <param name="_InputId"></param>
        /// <returns></returns>
        public Byte GetInputZone(byte _InputId)
        {
            byte retValue = 0;

            try
            {
                // Joins each input to its zone through idZone and returns the zone's zoneId, not
                // the idZone key used in the join.
                var _inputFilteredElem = from inputObject in EntityModel.entities.Input
                                         join zoneObject in EntityModel.entities.Zone
                                         on inputObject.idZone equals zoneObject.idZone
                                         where inputObject.inputId == _InputId
                                         select zoneObject.zoneId;


                if (_inputFilteredElem != null)
                {
                    // First throws InvalidOperationException when no input with this id has a
                    // matching zone, and the catch below passes it on.
                    retValue = _inputFilteredElem.First();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retValue;
        }
        #region [Modification]
        
        /// <summary>
        /// Method to save new data for an input
        /// </summary>
        /// <param name="_input">Input to update</param>
        public void UpdateInput(Input _input)
        {
            // Only the date is set here; other edits must already be on _input, and it must be
            // tracked by EntityModel.entities for SaveChanges to store them.
            _input.modificationDate = DateTime.Now;
            EntityModel.entities.SaveChanges();
        }

        public void UpdateAll()
        {
            // Loads every input, stamps each with the current time and stores them all with one
            // SaveChanges call.
            EntityModel.entities.Input.ToList().ForEach(x => { x.modificationDate = DateTime.Now; });
            EntityModel.entities.SaveChanges();
        }        

        #endregion
    }
}
