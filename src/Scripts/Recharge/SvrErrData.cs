/*
 * Holds a user id and a reason string; it is unrelated to the ActivateAccount type of the same
 * name.
 */
namespace Scripts.Recharge
{
    public class SvrErrData
    {
        public int userid { get; set; }
        public string szReson { get; set; }
    }
}
