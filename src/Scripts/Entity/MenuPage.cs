/*
 * Menu page ids; HomePage is the only one, with value 0.
 */
namespace Scripts.Entity
{
    public enum MenuPage
    {
        HomePage = 0,
    }
}
