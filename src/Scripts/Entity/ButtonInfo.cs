using UnityEngine;

namespace Scripts.Entity
{
    /// <summary>
    /// A training button on the home ring and the place (PointInfo.pointIndex) it stands on.
    /// </summary>
    public class ButtonInfo
    {
        public int buttonIndex { get; set; }
        public GameObject buttonObject { get; set; }
    }
}
