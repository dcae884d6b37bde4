/*
 * Training directions with fixed values 0 to 2, from left to right.
 */
namespace Scripts.Entity
{
    public enum TrainDirection
    {
        Left = 0,
        Middle = 1,
        Right = 2,
    }
}
