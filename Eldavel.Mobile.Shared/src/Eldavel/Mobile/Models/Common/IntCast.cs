namespace Eldavel.Mobile.Models.Common
{
    /// <summary>
    /// One integer column of a query, selected AS PropInt.
    /// </summary>
    public class IntCast
    {
        public int PropInt { get; set; }
    }
}
