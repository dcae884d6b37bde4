namespace Scripts.Entity
{
    /// <summary>
    /// UserProfile.usertype values. CollectivePatients hold a lifetime card: a course is activated again after
    /// each review.
    /// </summary>
    public enum UserType
    {
        CollectivePatients = 5,
    }
}
