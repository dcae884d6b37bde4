/*
 * Holds five strings about the platform, device model and versions, each a plain get/set over a
 * private field without checks. The class has no access modifier, so it is internal and usable
 * only inside its own assembly. Every value is null until it is set.
 */
namespace Scripts.Entity
{
    class DeviceInfo
    {
        private string platform1;
        private string deviceModel1;
        private string versionInfo1;
        private string configVersion1;
        private string appSubVersion1;


        public string platform
        {
            get { return platform1; }
            set { platform1 = value; }
        }

        public string deviceModel
        {
            get { return deviceModel1; }
            set { deviceModel1 = value; }
        }

        public string versionInfo
        {
            get { return versionInfo1; }
            set { versionInfo1 = value; }
        }

        public string configVersion
        {
            get { return configVersion1; }
            set { configVersion1 = value; }
        }

        public string appSubVersion
        {
            get { return appSubVersion1; }
            set { appSubVersion1 = value; }
        }
    }
}
