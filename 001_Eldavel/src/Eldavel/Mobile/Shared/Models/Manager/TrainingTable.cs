namespace Eldavel.Mobile.Shared.Models.Manager
{
    /// <summary>
    /// A course of the user's training list.
    /// </summary>
    public class TrainingTable
    {
    }
}
