/*
 * Pet levels in order; they carry no numbers, so Bronze is 0, Yellow 1 and Silver 2.
 */
namespace Scripts.Entity
{
    public enum PetLevel
    {
        Bronze,
        Yellow,
        Silver,
    }
}
