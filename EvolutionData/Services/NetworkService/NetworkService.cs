/*
 * Reads and saves network (panel) rows through the shared EntityModel.entities context; reads
 * return entities tracked by that context, and UpdateNetwork commits the edits made to them.
 */
namespace EvolutionData.Services.NetworkService
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Model;
    using ModelClass;

    #endregion

    public class NetworkService : IDisposable
    {
        #region Methods

        /// <summary>
        /// Looks up by panelId, not by the idNetwork key, and returns that network's panelText, or
        /// an empty string when none matches.
        /// </summary>
        public string GetNetworkDescription(byte id)
        {
            string description = string.Empty;

            Network network = EntityModel.entities.Network.Where(x => x.panelId == id).FirstOrDefault();

            if (network != null)
            {
                description = network.panelText;
            }

            return description;
        }

        /// <summary>
        /// Gets all the panels of the system
        /// </summary>
        /// <returns>List of panels</returns>
        public List<Network> GetNetworkCollection()
        {
            List<Network> networks = new List<Network>();

            try
            {
                networks = EntityModel.entities.Network.ToList();
            }
            catch (Exception ex)
            {
                throw;
            }

            return networks;
        }

        /// <summary>
        /// Updates the information of a selected nework.
        /// </summary>
        /// <param name="_networkToUpdate">Updated network information.</param>
        public void UpdateNetwork(Network _networkToUpdate)
        {
            // Set modification date
            _networkToUpdate.modificationDate = DateTime.Now;

            // SaveChanges commits every pending change in the shared context, so edits to other
            // tracked entities are written here as well.
            EntityModel.entities.SaveChanges();
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
        }

        #endregion
    }
}
