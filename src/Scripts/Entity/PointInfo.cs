using UnityEngine;

namespace Scripts.Entity
{
    /// <summary>
    /// One of the eight places on the home ring (pointIndex 1-8): its position, the curve's control point
    /// towards the next place and the scale of a button standing there.
    /// </summary>
    public class PointInfo
    {
        public int pointIndex { get; set; }
        public float scaleValue { get; set; }
        public Vector3 curPointPos { get; set; }
        public Vector3 curControlPos { get; set; }
        public PointInfo nextPointInfo { get; set; }
        public PointInfo prePointInfo { get; set; }
    }
}
