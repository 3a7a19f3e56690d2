/*
 * Small item classes for spinner lists, each pairing an id with a name and returning that name
 * from ToString, so views that display items by their string form show the name. Four of them
 * derive from Java.Lang.Object, which lets instances be handed to Java-side APIs. SpinnerArea,
 * SpinnerBuilding and SpinnerSite are plain C# classes.
 */
using System;
using Android.Database;
using Android.Runtime;

namespace Eldavel.Mobile.Shared.Models.ViewModels
{
    public class SpinnerMatrixType : Java.Lang.Object
    {
        public int MatrixTypeId { get; set; }
        public string MatrixType { get; set; }

        public override string ToString()
        {
            // Returns null when MatrixType is unset, and the other item classes behave the same
            // way with their own name properties.
            return MatrixType;
        }
    }

    public class SpinnerDocumentType : Java.Lang.Object
    {
        public int DocumentTypeID { get; set; }
        public string DocumentTypeName { get; set; }

        public override string ToString()
        {
            return DocumentTypeName;
        }
    }

    public class SpinnerArea
    {

        public int AreaID { get; set; }
        public string AreaName { get; set; }

        public override string ToString()
        {
            return AreaName;
        }
    }

    public class SpinnerAssetSpace : Java.Lang.Object
    {
        public int AssetSpaceID { get; set; }
        public string AssetSpaceName { get; set; }

        public override string ToString()
        {
            return AssetSpaceName;
        }
    }

    public class SpinnerAssetType : Java.Lang.Object
    {
        public int AssetTypeID { get; set; }
        public string AssetTypeName { get; set; }

        public override string ToString()
        {
            return AssetTypeName;
        }
    }

    public class SpinnerBuilding
    {

        public int BuildingID { get; set; }
        public string BuildingName { get; set; }

        public override string ToString()
        {
            return BuildingName;
        }

    }

    public class SpinnerSite 
    { 
        
        public int SiteID { get; set; }
        public string SiteName { get; set; }

        public override string ToString()
        {
            return SiteName;
        }

    }
}
