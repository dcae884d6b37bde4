/*
 * Describes one game's place in a chapter. gameid and cpid identify it, nextgameid holds another
 * game's id, and lockState and cpstatus are two separate raw uint states, alongside a name and a
 * process name. Every property is a plain get/set over a private field, so nothing checks that
 * nextgameid refers to an existing game or that the states hold any particular value.
 */
namespace Scripts.Entity
{
    public class GameCheckPoint
    {
        private uint gameid1;
        private uint cpid1;
        private uint nextgameid1;
        private uint lockState1;
        private uint cpstatus1;
        private string name1;
        private string szProcessName1;

        public uint gameid
        {
            get { return gameid1; }
            set { gameid1 = value; }
        }

        public uint cpid
        {
            get { return cpid1; }
            set { cpid1 = value; }
        }

        public uint nextgameid
        {
            get { return nextgameid1; }
            set { nextgameid1 = value; }
        }

        public uint lockState
        {
            get { return lockState1; }
            set { lockState1 = value; }
        }

        public uint cpstatus
        {
            get { return cpstatus1; }
            set { cpstatus1 = value; }
        }

        public string name
        {
            get { return name1; }
            set { name1 = value; }
        }

        public string szProcessName
        {
            get { return szProcessName1; }
            set { szProcessName1 = value; }
        }
    }
}
