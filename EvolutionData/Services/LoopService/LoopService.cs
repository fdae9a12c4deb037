/*
 * Reads loops from a network or from the shared EntityModel.entities context, maps a loop code to
 * its table key, builds a three-level summary tree of loops, point types and points, and saves
 * loop edits. Every query and save goes through that one shared context, so UpdateLoop commits
 * whatever else is pending there too. Dispose has an empty body, so a using block around the
 * service releases nothing.
 */
namespace EvolutionData.Services.LoopService
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Model;
    using ModelClass;
    using Structures;

    #endregion

    public class LoopService : IDisposable
    {
        #region Methods

        public void Dispose()
        {
        }

        /// <summary>
        /// Returns the network's loops as a new list, or an empty list when _network is null, so
        /// callers can iterate without a null check.
        /// </summary>
        public List<Loop> GetLoopCollection(Network _network)
        {
            List<Loop> lstLoop = new List<Loop>();

            try
            {
                if (_network != null)
                {
                    lstLoop = _network.Loop.ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lstLoop;
        }

        /// <summary>
        /// Maps a loop code (loopId) to that loop's table key idLoop, narrowed to byte; returns 0
        /// when no loop has that code.
        /// </summary>
        public byte GetIdLoop(byte _loopId)
        {
            byte loopId = 0;

            Loop loop = EntityModel.entities.Loop.Where(x => x.loopId == _loopId).FirstOrDefault();

            if (loop != null)
            {
                loopId = (byte) loop.idLoop;
            }

            return loopId;
        }

        /// <summary>
        /// Returns the node information ressuming loops: points by point types.
        /// </summary>
        /// <param name="_idNetwork">Network id number.</param>
        /// <returns>List of nodes containind information.</returns>
        public List<Node> GetResume(int _idNetwork)
        {
            List<Node> lstOutputNodes = new List<Node>();

            List<Loop> lstLoops = new List<Loop>();

            try
            {
                lstLoops = EntityModel.entities.Network.Where(x => x.idNetwork == _idNetwork).FirstOrDefault().Loop.ToList();

                if ((lstLoops != null) && (lstLoops.Count > 0))
                {

                    // Each loop becomes a top-level node; a loop with no points still appears,
                    // with an empty Children list.
                    foreach (Loop loop in lstLoops)
                    {
                        Node nodeFirstLevel = new Node(loop.loopText);
                        nodeFirstLevel.Children = new List<Node>();


                        List<Point> lstPoints = loop.Point.ToList();

                        if ((lstPoints != null) && (lstPoints.Count > 0))
                        {


                            // Groups by the PointType entity, keeping groups in the order their
                            // first point appears; each group node shows the type description and
                            // the count, e.g. three points of type Smoke give Smoke (3).
                            foreach (var pointGroup in lstPoints.GroupBy(x => x.PointType).ToList())
                            {
                                List<Point> lstPointValues = pointGroup.ToList();

                                string pointTypeDescValue = pointGroup.Key.description + " (" + lstPointValues.Count + ")";

                                Node newType = new Node(pointTypeDescValue);
                                newType.Children = new List<Node>();

                                // Includes points with no zone as well; these show empty brackets.
                                lstPointValues.ForEach(x => newType.Children.Add(
                                    new Node(x.pointText + " (" + (x.Zone != null ? x.Zone.zoneText : string.Empty) + ")")));


                                nodeFirstLevel.Children.Add(newType);
                            }
                        }

                        lstOutputNodes.Add(nodeFirstLevel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }

            return lstOutputNodes;
        }

        /// <summary>
        /// Stamps modificationDate with local time, then SaveChanges writes every pending change in
        /// the shared context, not only this loop.
        /// </summary>
        public void UpdateLoop(Loop _loopToUpdate)
        {
            // Set modification date
            _loopToUpdate.modificationDate = DateTime.Now;

            EntityModel.entities.SaveChanges();
        }
        #endregion
    }
}
