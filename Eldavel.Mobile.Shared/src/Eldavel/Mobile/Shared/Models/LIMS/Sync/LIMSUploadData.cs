/*
 * Holds data to upload: top-level arrays of sites, buildings, assets, asset areas, asset spaces
 * and samples. UploadSite, UploadBuilding and UploadingAsset also nest buildings, assets and
 * samples, so the same records can be sent flat or as a tree. ToString renders each top-level
 * array for logging.
 */
using System.Linq;
using Newtonsoft.Json;

namespace Eldavel.Mobile.Shared.Models.LIMS.Sync
{
    public class LIMSUploadData
    {
        public UploadSite[] Sites { get; set; }
        public UploadBuilding[] Buildings { get; set; }
        public UploadingAsset[] Assets { get; set; }
        public UploadingAssetArea[] AssetAreas { get; set; }
        public UploadingAssetSpace[] AssetSpaces { get; set; }
        public UploadSample[] Samples { get; set; }

        public override string ToString()
        {
            // Unlike LIMSDownloadData.ToString, a null array prints as null rather than [], and a
            // closing brace is added. With Sites null and Buildings empty, the text starts
            // {'Sites': null, 'Buildings':[].
            return "{'Sites': "
                   + (Sites != null ? "[" + string.Join(",", Sites?.Select(x => x.ToString())) + "]" : "null")
                   + ", 'Buildings':" + (Buildings != null ? "[" + string.Join(",", Buildings?.Select(x => x.ToString())) + "]" : "null")
                   + ", 'Assets':" + (Assets != null ? "[" + string.Join(",", Assets?.Select(x => x.ToString())) + "]" : "null")
                   + ", 'AssetAreas':" + (AssetAreas != null ? "[" + string.Join(",", AssetAreas?.Select(x => x.ToString())) + "]" : "null")
                   + ", 'AssetSpaces':" + (AssetSpaces != null ? "[" + string.Join(",", AssetSpaces?.Select(x => x.ToString())) + "]" : "null")
                   + ", 'Samples':" + (Samples != null ? "[" + string.Join(",", Samples?.Select(x => x.ToString())) + "]" : "null")
                   + "}";
        }
    }


    public class UploadSite
    {
        public int SiteId { get; set; }
        public string SiteName { get; set; }
        public int OrgId { get; set; }

        public UploadBuilding[] Buildings { get; set; }
    }

    public class UploadBuilding
    {
        public int BuildingId { get; set; }
        public string BuildingName { get; set; }
        public int SiteId { get; set; }
        public int OrgId { get; set; }
        public string Address { get; set; }

        public UploadingAsset[] Assets { get; set; }
    }

    /// <summary>
    /// Inherits through UploadingAssetArea from UploadingAssetSpace. An asset therefore also
    /// carries AreaName, BuildingId, SpaceId, SpaceName, AreaId, AssetId and OrgId alongside its
    /// own name, type id and samples.
    /// </summary>
    public class UploadingAsset: UploadingAssetArea
    {
        public string AssetName { get; set; }
        public int AssetTypeId { get; set; }
        
        public UploadSample[] Samples { get; set; }
    }

    public class UploadingAssetArea: UploadingAssetSpace
    {
        public string AreaName { get; set; }
        public int BuildingId { get; set; }
    }
    public class UploadingAssetSpace
    {
        public int SpaceId { get; set; }
        public string SpaceName { get; set; }
        public int AreaId { get; set; }
        public int AssetId { get; set; }
        public int OrgId { get; set; }
    }

    public class UploadSample
    {
        public int SampleId { get; set; }
        public int AssetId { get; set; }
        public int AnalysisTypeId { get; set; }
        public string DateOfSample { get; set; }
        public int MatrixTypeId { get; set; }
        public int PrimaryOrgId { get; set; }
        public int SecondaryOrgId { get; set; }
        public string CocNo { get; set; }
        /// <summary>
        /// Temperature is a decimal, while DateOfSample is a string that is not parsed here.
        /// </summary>
        public decimal Temperature { get; set; }
        public string ClientReference { get; set; }
        public string Customer { get; set; }
    }
}
