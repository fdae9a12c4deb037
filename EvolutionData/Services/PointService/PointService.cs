/*
 * Creates, queries and saves device points through the shared EntityModel.entities context. Both
 * add paths only attach a new Point to the context; nothing reaches the database until UpdateAll
 * or UpdatePoint calls SaveChanges. When no option values are supplied, GetPointTypeIdById turns
 * the point-type table key into its catalogue code and SetPointFeatures picks the default flag and
 * option values for that code. Most collection queries keep only points with a zone, and the
 * loop-based ones first reload each of the loop's points from the database so their filters see
 * stored values.
 */
namespace EvolutionData.Services.PointService
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Model;
    using ModelClass;

    #endregion

    /// <summary>
    /// Class to manage devices database operations.
    /// </summary>
    public class PointService : IDisposable
    {
        #region Methods

        /// <summary>
        /// Adds new empty point.
        /// </summary>
        public long AddEmptyPoint(short _pointId, long _idLoop, long _idPointType)
        {
            // stat stays 0 on success and becomes -1 if building or adding the point throws; the
            // new entity itself is not returned.
            long stat = 0;
            try
            {
                Point newPoint = new Point();

                newPoint.pointText = "Default description for point " + _pointId;
                newPoint.idPointType = _idPointType;
                // -1 is the marker that GetPoint and GetPointDescription exclude and that
                // GetUnusedPoints(long) selects.
                newPoint.idLoop = -1; // Not defined loop for the point
                newPoint.pointId = _pointId;
                newPoint.creationDate = DateTime.Now;

                // Converts the table key to the catalogue code that SetPointFeatures switches on;
                // an unknown key yields 0, which takes the default branch.
                byte pointType = GetPointTypeIdById(_idPointType);
                PointFeatures pointFeatures = SetPointFeatures(pointType);

                newPoint.generalFlags = pointFeatures.generalFlag;
                newPoint.sounderOptions = pointFeatures.sounderOptions;
                newPoint.deviceOptions = pointFeatures.deviceOptions;

                // Only adds the point to the context's tracked set; a later SaveChanges through
                // UpdateAll or UpdatePoint persists it.
                EntityModel.entities.Point.Add(newPoint);

            }
            catch (Exception)
            {
                stat = -1;
            }

            return stat;
        }

        /// <summary>
        /// Adds a new point.
        /// </summary>
        public Point AddNewPoint(short _pointId, long _idLoop, long _idPointType, byte _idZone, string _description)
        {
            // Derives the default option values from the point type, then delegates to the
            // overload that takes them explicitly.
            byte pointType = GetPointTypeIdById(_idPointType);
            PointFeatures pointFeatures = SetPointFeatures(pointType);

            return AddNewPoint(_pointId, _idLoop, _idPointType, _idZone, _description, 
                pointFeatures.deviceOptions, pointFeatures.generalFlag, pointFeatures.sounderOptions);
        }

        public Point AddNewPoint(short _pointId, long _idLoop, long _idPointType, byte _idZone, string _description, 
            int deviceOptions, int generalFlags,int sounderOptions)
        {
            // pointId is narrowed to byte with an unchecked cast, so 300 would become 44;
            // creationDate is local time.
            Point newPoint = new Point
            {
                pointText = _description,
                idPointType = _idPointType,
                idLoop = _idLoop,
                pointId = (byte) _pointId,
                idZone = _idZone,
                deviceOptions = deviceOptions,
                generalFlags = generalFlags,
                sounderOptions = sounderOptions,
                creationDate = DateTime.Now
            };

            try
            {
                // Adds without saving; the returned entity is tracked, so edits made to it before
                // the next SaveChanges are persisted too.
                EntityModel.entities.Point.Add(newPoint);
            }
            catch (Exception)
            {
                throw;
            }

            return newPoint;
        }

        /// <summary>
        /// Returns point id type from Point Type model.
        /// </summary>
        public long GetIdPointType(byte _inventoryTypeId)
        {
            // Filters on the key idPointType and returns that key when exactly one row matches,
            // else 0, so for an existing key the result equals the argument.
            long pointTypeId = 0;

            IQueryable<PointType> pointType = EntityModel.entities.PointType.Where(pt => pt.idPointType == _inventoryTypeId);

            if (pointType.Count() == 1)
            {
                pointTypeId = pointType.First().idPointType;
            }

            return pointTypeId;
        }

        /// <summary>
        /// Gets the point information regarding the id (pointId).
        /// </summary>
        /// <param name="pointId">Point id.</param>
        /// <returns>Device information</returns>
        public Point GetPoint(int pointId)
        {
            // Returns the first point with this pointId whose idLoop is not -1, on any loop; null
            // when none matches.
            return EntityModel.entities.Point.Where(x => x.pointId == pointId && x.idLoop != -1).FirstOrDefault();
        }

        /// <summary>
        /// Gets all the devices points.
        /// </summary>
        /// <returns>List of all the devices information</returns>
        public List<Point> GetPointCollection()
        {
            List<Point> doPoint = new List<Point>();

            try
            {
                doPoint = EntityModel.entities.Point.Where(x => x.idZone != null)
                                                        .OrderBy(x => x.pointId).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return doPoint;
        }

        public List<Point> GetPointCollection(Loop _loop)
        {
            List<Point> lstPoints = new List<Point>();

            try
            {
                if (_loop != null)
                {
                    // Reload refreshes each tracked point from the database, overwriting unsaved
                    // in-memory edits, so the zone filter below works on stored values.
                    _loop.Point.ToList().ForEach(x => EntityModel.entities.Entry(x).Reload());

                    lstPoints = _loop.Point.Where(x => x.idZone != null)
                                           .OrderBy(x => x.pointId).ToList();

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lstPoints;
        }

        /// <summary>
        /// Gets all the devices points.
        /// </summary>
        /// <returns>List of point information.</returns>
        public List<Point> GetPointCollection(byte _node)
        {
            // Returns all zoned points across every loop, ordered by pointId.
            return EntityModel.entities.Point.Where(x => x.idZone != null )
                                                    .OrderBy(x => x.pointId).ToList();
        }

        /// <summary>
        /// Gets all input points.
        /// </summary>
        public List<Point> GetPointCollectionInputs()
        {
            List<Point> lstInputPoints = new List<Point>();

            try
            {
                // inputoutputType 0 counts as both input and output, so a type-0 point appears
                // here and in GetPointCollectionOutputs; 1 marks input only.
                lstInputPoints = EntityModel.entities.Point.Where(x => x.idZone != null && (x.PointType.inputoutputType == 0 || x.PointType.inputoutputType == 1))
                                                           .OrderBy(x => x.pointId).ToList();
            }
            catch (Exception)
            {
                
                throw;
            }

            return lstInputPoints;
        }

        /// <summary>
        /// Gets all output points.
        /// </summary>
        public List<Point> GetPointCollectionOutputs()
        {
            List<Point> lstOutputPoints = new List<Point>();

            try
            {
                // Mirrors the input query: types 0 and 2 are kept.
                lstOutputPoints = EntityModel.entities.Point.Where(x => x.idZone != null && (x.PointType.inputoutputType == 0 || x.PointType.inputoutputType == 2))
                                                           .OrderBy(x => x.pointId).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstOutputPoints;
        }
        public string GetPointDescription(short id)
        {
            string description = string.Empty;
            
            Point point = EntityModel.entities.Point.Where(x => x.pointId == id && x.idZone != null && x.idLoop != -1).FirstOrDefault();
           
            if(point != null)
            {
                // Pads the id to three digits, e.g. pointId 7 with text Hall gives 007 - Hall; a
                // point without a zone or loop yields an empty string.
                description = point.pointId.ToString("000") + " - " + point.pointText;
            }
            
            return description;
        }

        /// <summary>
        /// Resumes the information points.
        /// </summary>
        public List<Point> GetPointResumeCollection(Loop _loop)
        {
            List<Point> lstPoints = new List<Point>();

            try 
            {
                if (_loop != null)
                {
                    // Reloads the loop's points before filtering, like GetPointCollection(Loop),
                    // but keeps the loop's own order instead of sorting by pointId.
                    _loop.Point.ToList().ForEach(x => EntityModel.entities.Entry(x).Reload());
                    
                    lstPoints = _loop.Point.Where(x => x.idZone != null).ToList();                  
                }
            }
            catch(Exception ex) 
            {
                throw ex;
            }
            return lstPoints;
        }

        /// <summary>
        /// Gets the point type id.
        /// </summary>
        /// <param name="_inventoryTypeId">Enum with point type information.</param>
        public long GetPointTypeId(byte _inventoryTypeId)
        {
            long pointTypeId = 0;

            // Matches the catalogue code pointTypeId and returns the table key idPointType, or 0
            // unless exactly one row has that code.
            IQueryable<PointType> pointType = EntityModel.entities.PointType.Where(pt => pt.pointTypeId == _inventoryTypeId);

            if (pointType.Count() == 1)
            {
                pointTypeId = pointType.First().idPointType;
            }

            return pointTypeId;
        }

        /// <summary>
        /// Gets all points of the loop who have the specified point type and do not have zone assigned.
        /// </summary>
        public List<Point> GetUnusedPoints(Loop _loop, long _pointTypeId)
        {
            List<Point> doPoint = new List<Point>();
            try
            {
                if (_loop != null)
                {
                    _loop.Point.ToList().ForEach(x => EntityModel.entities.Entry(x).Reload());

                    // Unused here means idZone is null; such points still belong to _loop.
                    doPoint = _loop.Point
                        .Where(x => x.idZone == null && x.idPointType == _pointTypeId).ToList();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return doPoint;
        }

        /// <summary>
        /// Gets all points who have the specified point type and do not have loop assigned.
        /// </summary>
        public List<Point> GetUnusedPoints(long _idPointType)
        {
            List<Point> doPoint = new List<Point>();

            try
            {
                // Selects points that have neither a loop (-1) nor a zone, such as those created
                // by AddEmptyPoint; the result is an empty list, not null, when nothing matches.
                IQueryable<Point> unusedPoints =
                    EntityModel.entities.Point.Where(pt => pt.idPointType == _idPointType & pt.idLoop == -1 & pt.idZone == null);

                if (unusedPoints.Count() > 0)
                {
                    doPoint = unusedPoints.ToList();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return doPoint;
        }

        /// <summary>
        /// Saves all the changes of points in the database.
        /// </summary>
        public void UpdateAll()
        {
            // Commits every pending change in the shared context, including points added with
            // AddEmptyPoint or AddNewPoint.
            EntityModel.entities.SaveChanges();
        }

        public void UpdatePoint(Point _point)
        {
            // Stamps modificationDate, then saves the whole context, so other pending changes are
            // written as well.
            _point.modificationDate = DateTime.Now;

            EntityModel.entities.SaveChanges();
        }

        /// <summary>
        /// Returns point id type from Point Type model.
        /// </summary>
        private byte GetPointTypeIdById(long _idPointType)
        {
            // Reverse of GetPointTypeId: table key in, catalogue code out, 0 unless exactly one
            // row matches.
            byte pointTypeId = 0;

            IQueryable<PointType> pointType = EntityModel.entities.PointType.Where(pt => pt.idPointType == _idPointType);

            if (pointType.Count() == 1)
            {
                pointTypeId = pointType.First().pointTypeId;
            }

            return pointTypeId;
        }

        /// <summary>
        /// Returns a fresh struct of defaults for a catalogue code; every field starts at 0 and
        /// each case sets only what differs, so an unknown code gets generalFlag 1 and zero
        /// options, and the values are copied into the point as they stand.
        /// </summary>
        private PointFeatures SetPointFeatures(byte pointTypeId)
        {
            var pointFeatures = new PointFeatures
            {
                generalFlag = 0,
                deviceOptions = 0,
                sounderOptions = 0
            };

            switch (pointTypeId)
            {
                case 3: // Smoke sensor (C)
                case 4: // Smoke sensor (V)
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 34;
                    break;
                case 5: // Workstation (C)
                case 6: // Workstation (V)
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 136;
                    break;
                case 7: // Heat sensor (C)
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 170;
                    break;
                case 18: // Multicriteria smoke sensor (C)
                case 19: // Multicriteria smoke sensor (V)
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 153;
                    break;
                case 8: // Extinguishing Device
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 34;
                    break;
                case 9: // Alarm module (C)
                case 20: // Alarm module (V)
                    pointFeatures.generalFlag = 1;
                    break;
                case 10: // Control module (X)
                case 11: // Control module (two states) (X)
                case 21: // Signal module (V)
                    pointFeatures.generalFlag = 0;
                    break;
                case 12: // Conventional Ionization sensor (C)
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 1;
                    break;
                case 13: // Conventional Temperature sensor (C)
                    pointFeatures.generalFlag = 1;
                    break;
                case 14: // Conventional Optical sensor (C)
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 1;
                    break;
                case 15: // Deluge Valve
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 1;
                    break;
                case 16: // Echo Unit
                // Code 25 shares the Echo Unit defaults.
                case 25:
                    pointFeatures.generalFlag = 1;
                    break;
                case 17: // Wet Alarm Valve
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 1;
                    break;
                case 22: // LED controller
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 0;
                    break;
                case 23: // Room Controller
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 0;
                    break;
                case 27: // LED beacon
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 0;
                    pointFeatures.sounderOptions = 93;
                    break;
                case 28: // Disablement panel
                    pointFeatures.generalFlag = 1;
                    pointFeatures.deviceOptions = 0;
                    break;
                case 29: // Evac control panel
                    pointFeatures.generalFlag = 1;
                    break;
                default:
                    pointFeatures.generalFlag = 1;
                    break;
            }

            return pointFeatures;
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
        }

        #endregion

        #region Structures

        /// <summary>
        /// Value type, so each call to SetPointFeatures works on its own copy; its fields are
        /// copied into the point's deviceOptions, sounderOptions and generalFlags.
        /// </summary>
        private struct PointFeatures
        {
            public int deviceOptions;

            public int sounderOptions;

            public int generalFlag;
        }

        #endregion
    }
}
