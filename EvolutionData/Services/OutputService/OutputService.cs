using System;
using System.Collections.Generic;
using System.Linq;
using EvolutionData.Model;
using EvolutionData.ModelClass;

namespace EvolutionData.Services.OutputService
{
    /// <summary>
    /// Holds no resources of its own, so Dispose does nothing; every query goes through the shared
    /// EntityModel.entities context.
    /// </summary>
    public class OutputService:IDisposable
    {
        #region Interface methods
        public void Dispose()
        {
            
        }


        /// <summary>
        /// Gets the collection of outputs of a network
        /// </summary>
        /// <param name="_network">Network object</param>
        /// <returns>Returns a list of all outputs of the network, or an empty list when there is no network</returns>
        public List<Output> GetOutputCollection(Network _network)
        {
            List<Output> result = new List<Output>();
            try
            {
                // A null network yields the empty list rather than an exception.
                if (_network != null)
                {
                    // Reads the network's navigation collection, so the outputs come from that
                    // network's context and may be lazy-loaded.
                    result = _network.Output.ToList();

                }

                //Return result
                return result;

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Gets the collection of outputs
        /// </summary>
        public List<Output> GetOutputCollection()
        {
            // Returns every output in the database, across all networks.
            return EntityModel.entities.Output.ToList();
        }


        /// <summary>
        /// Gets the descriptive name asociated to an outputId
        /// </summary>
        /// <param name="_outputId">Output ID</param>
        /// <returns>Output descriptive. Returns String.Empty when not found</returns>
        public string GetOutputString(byte _outputId)
        {
            string result=string.Empty;

            try
            {
                // Several outputs may share an outputId when there are several networks; only the
                // first match is used.
                var _output = EntityModel.entities.Output.Where(output => output.outputId == _outputId);
                if (_output != null && _output.Count()>0)
                {
                    // First takes whichever match the database returns first, since the query has
                    // no ordering.
                    result = _output.First().description;
                }
            }
            catch (Exception)
            {
                
                throw;
            }

            return result;
        }


        /// <summary>
        /// Gets the number of the zone that is asociated to the outputId
        /// </summary>
        /// <param name="_outputId">Output ID</param>
        /// <returns>ZoneID asociated</returns>
        public byte GetOutputZone(byte _outputId)
        {
            byte result=0;

            try
            {
                
                // Inner join on idZone, so an output whose zone row is missing gives no result.
                var zones = from output in EntityModel.entities.Output
                            join zoneObject in EntityModel.entities.Zone on output.idZone equals zoneObject.idZone
                            where output.outputId == _outputId
                            select zoneObject;

                if (zones!=null && zones.Count()>0)
                {
                    // Zero means not found, which cannot be told apart from a real zone numbered
                    // 0.
                    result = zones.First().zoneId;
                }

            }
            catch (Exception)
            {
                
                throw;
            }

            return result;
        }

        #region Update

        /// <summary>
        /// Updates the output
        /// </summary>
        /// <param name="_output">Output Entity</param>
        public void UpdateOutput(Output _output)
        {

            // Local time is stamped just before the save.
            _output.modificationDate = DateTime.Now;
            // Saves every pending change in the shared context, not only this output.
            EntityModel.entities.SaveChanges();

        }

        public void UpdateAll()
        {
            // Loads every output into memory to stamp it, then saves them all in one call.
            EntityModel.entities.Output.ToList().ForEach(x => x.modificationDate = DateTime.Now);
            EntityModel.entities.SaveChanges();

        }

        #endregion
        #endregion
    }
}
