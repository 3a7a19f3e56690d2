using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Interface for click event Listner
    /// </summary>
    public interface ICustomClickEventListener
    {
        /// <summary>
        /// value is optional and defaults to null when the caller does not supply it.
        /// </summary>
        void OnClickListner(int position, View view, string value = null);
    }

    /// <summary>
    /// Display list to full or Half
    /// </summary>
    public enum DisplayAssetList
    {
        Full,
        Half,
        List
    }


    /// <summary>
    /// Types of order by
    /// </summary>
    public enum OrderByAssetTypes
    {
        Location,
        AssetType,
        ByName,
        ByLocationcode
    }
}
