/*
 * Entity for a device point on a loop, with text, an operating mode byte, long option fields and
 * optional links to zone, point type and operating mode.
 */
using System;

namespace EvolutionData.Model
{
    public partial class Point
    {
        public long idPoint { get; set; }
        public short pointId { get; set; }
        public string pointText { get; set; }
        /// <summary>
        /// Byte operating mode stored alongside the separate long key idOperatingMode.
        /// </summary>
        public Nullable<byte> operatingMode { get; set; }
        public Nullable<long> deviceOptions { get; set; }
        public Nullable<long> sounderOptions { get; set; }
        public Nullable<long> generalFlags { get; set; }
        public Nullable<long> idPointType { get; set; }
        public Nullable<long> idZone { get; set; }
        /// <summary>
        /// Only required key: every point must sit on a loop.
        /// </summary>
        public long idLoop { get; set; }
        public Nullable<long> idOperatingMode { get; set; }
        public Nullable<System.DateTime> creationDate { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }

        public virtual Loop Loop { get; set; }
        public virtual OperationMode OperationMode { get; set; }
        public virtual Zone Zone { get; set; }
        public virtual PointType PointType { get; set; }
    }
}
