/*
 * Moves the panel's four identification texts between the stored Network records and PanelStrings
 * commands. Reading sends one request for the node. SetCommand writes each answer into the first
 * stored network and saves it through NetworkService. Writing produces one PanelStrings command
 * per stored network, each addressed to that network's panelId.
 */
namespace EvolutionMapper.Panel
{
    using System;
    using System.Collections.Generic;
    using EvolutionMapper.Interfaces;
    using EvolutionData.Model;
    using EvolutionData.Services.NetworkService;
    using EvolutionProtocolDomain.Interfaces;
    using EvolutionProtocolDomain.Commands;
    using EvolutionProtocolDomain;
    using EvolutionData.ModelClass;

    /// <summary>
    /// Descripción breve de PanelMapper.
    /// </summary>
    public class PanelMapper : ICommandMapper
    {
        public PanelMapper()
        {
        }

        #region ICommandMapper Members

        /// <summary>
        /// Calls GetWriteCommand when _set is true and GetReadCommand otherwise; the initial empty
        /// list is always replaced.
        /// </summary>
        public List<ICommandData> GetCommand(byte _node, bool _set)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();

            //Comando de página principal.
            if (_set)
            {
                lstCommands = this.GetWriteCommand(_node);
            }
            else
            {
                lstCommands = this.GetReadCommand(_node);
            }

            return lstCommands;
        }

        /// <summary>
        /// Each PanelStrings response overwrites the same first network with its four strings,
        /// panel text at index 0 through contact phone at 3, and is saved at once. A failed save
        /// sets the result to false while the loop goes on. Responses can only be applied when a
        /// network is stored, since network stays null otherwise.
        /// </summary>
        public bool SetCommand(List<ICommandData> _lstReaded)
        {
            bool result = true;

            if (EntityModel.InitModel())
            {
                NetworkService networkService = new NetworkService();
                Network network = null;

                List<Network> networks = networkService.GetNetworkCollection();

                if (networks != null && networks.Count > 0)
                {
                    network = networks[0];
                }

                List<ICommandData> panelStrings =
                    _lstReaded.FindAll(x => x.GetQueryType() == QueryType.QRY_PANEL_STRINGS);

                foreach (PanelStrings ps in panelStrings)
                {
                    List<string> panelStringsData = ps.GetResponseData();
                    network.panelText = panelStringsData[0];
                    network.installation = panelStringsData[1];
                    network.owner = panelStringsData[2];
                    network.contactPhone = panelStringsData[3];

                    try
                    {
                        networkService.UpdateNetwork(network);
                    }
                    catch (Exception )
                    {
                        result = false;
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;

            
        }
        #endregion

        /// <summary>
        /// Initialises the model with the connection string from the settings rather than with the
        /// parameterless InitModel used in SetCommand.
        /// </summary>
        private List<ICommandData> GetWriteCommand(byte _node)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();
            
            EntityModel.InitModel(new EvolutionMapper.Properties.Settings().connection);
            NetworkService networkService = new NetworkService();

            List<Network> networkList = networkService.GetNetworkCollection();

            foreach (Network network in networkList)
            {
                PanelStrings panelStringCommand = new PanelStrings(
                    _node,
                    true,
                    network.panelText,
                    network.installation,
                    network.owner,
                    network.contactPhone
                );

                // The node given to the constructor is replaced by the network's panelId, so each
                // command carries the stored panel id rather than _node.
                panelStringCommand.Node = (byte)network.panelId;

                lstCommands.Add(panelStringCommand);
            }
            

            return lstCommands;
        }

        /// <summary>
        /// The four empty strings only fill the constructor; the false flag makes it a read
        /// request.
        /// </summary>
        private List<ICommandData> GetReadCommand(byte _node)
        {
            List<ICommandData> lstCommands = new List<ICommandData>();
            PanelStrings panelStringCommand = new PanelStrings(
                _node,
                false,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty
            );

            lstCommands.Add(panelStringCommand);
            return lstCommands;
        }
    }
}
