/*
 * Holds one consent flag in a [Serializable] class; the flag is set through the only constructor,
 * and the class has no parameterless constructor.
 */
using System;

namespace Scripts.Entity
{
	[Serializable]
    public class PrivacyData
    {
        public bool Authorized { get; set; }

        public PrivacyData(bool authorized)
        {
            Authorized = authorized;
        }
    }
}
