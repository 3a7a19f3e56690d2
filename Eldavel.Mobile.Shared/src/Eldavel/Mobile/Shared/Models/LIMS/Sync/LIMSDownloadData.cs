/*
 * Holds one downloaded sync payload: a LastSyncDate string, an Alert, and arrays of orgs, sites,
 * buildings, assets, asset types, analysis types and matrix types. Each element type is a plain
 * property class. ToString flattens the arrays into a loggable string, and HasData reports whether
 * anything other than Orgs arrived. Any array may be null, and both methods treat null the same as
 * empty.
 */
using System.Linq;
using Newtonsoft.Json;

namespace Eldavel.Mobile.Shared.Models.LIMS.Sync
{
    public class LIMSDownloadData
    {
        /// <summary>
        /// Kept as a string; no parsing happens here.
        /// </summary>
        public string LastSyncDate { get; set; }
        public Org[] Orgs { get; set; }
        public Site[] Sites { get; set; }
        public Building[] Buildings { get; set; }
        public Asset[] Assets { get; set; }
        public AssetType[] AssetTypes { get; set; }
        public AnalysisType[] AnalysisTypes { get; set; }
        public SysMatrixType[] SysMatrixTypes { get; set; }

        public SyncAlert Alert { get; set; }

        /// <summary>
        /// Null arrays print as empty lists, so logging never throws. Orgs is included but
        /// LastSyncDate and Alert are not, and no closing brace is appended.
        /// </summary>
        public override string ToString()
        {
            // Each element's own ToString is used. With Orgs null and two sites, the output starts
            // {'Orgs':[], 'Sites':[s1,s2], where s1 and s2 are those elements' strings.
            return "{"
                   + "'Orgs':[" + string.Join(",", Orgs?.Select(x => x.ToString()).ToArray() ?? new string[0]) +
                   "], 'Sites':[" + string.Join(",", Sites?.Select(x => x.ToString()).ToArray() ?? new string[0]) +
                   "], 'Buildings':[" + string.Join(",", Buildings?.Select(x => x.ToString()).ToArray() ?? new string[0]) +
                   "], 'Assets':[" + string.Join(",", Assets?.Select(x => x.ToString()).ToArray() ?? new string[0]) +
                   "], 'AssetTypes':[" + string.Join(",", AssetTypes?.Select(x => x.ToString()).ToArray() ?? new string[0]) +
                   "], 'AnalysisTypes':[" + string.Join(",", AnalysisTypes?.Select(x => x.ToString()).ToArray() ?? new string[0]) +
                   "], 'SysMatrixTypes':[" + string.Join(",", SysMatrixTypes?.Select(x => x.ToString()).ToArray() ?? new string[0]) +
                   "]";
        }

        /// <summary>
        /// True when any array has at least one item; null and empty arrays hold no data. Orgs is
        /// not checked.
        /// </summary>
        public bool HasData()
        {
            // Sites?.Length is null for a null array, and null > 0 is false, so a missing array
            // falls through to the next check. Example: Orgs with three items and every other
            // array null returns false.
            if (Sites?.Length > 0)
                return true;
            if (Buildings?.Length > 0)
                return true;
            if (Assets?.Length > 0)
                return true;
            if (AssetTypes?.Length > 0)
                return true;
            if (AnalysisTypes?.Length > 0)
                return true;
            if (SysMatrixTypes?.Length > 0)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Download element types follow, each a bag of properties with no behaviour. Site and Asset
    /// match SiteTable and AssetTable field for field, and Building matches BuildingTable without
    /// Address.
    /// </summary>
    public class Org
    {
        public int OrgId { get; set; }
        public string CompanyName { get; set; }
        public bool IsClient { get; set; }
    }
    public class Site
    {
        public int SiteId { get; set; }
        public string SiteName { get; set; }
        public int OrgId { get; set; }
    }
    public class Building
    {
        public int BuildingId { get; set; }
        public string BuildingName { get; set; }
        public int SiteId { get; set; }
        public int OrgId { get; set; }
    }
    public class Asset
    {
        public int AssetId { get; set; }
        public string AssetName { get; set; }
        public int BuildingId { get; set; }
        public int AssetTypeId { get; set; }
        public string AreaName { get; set; }
        public string SpaceName { get; set; }
        public int OrgId { get; set; }
    }
    public class AssetType
    {
        public int AssetTypeId { get; set; }
        public string AssetTypeName { get; set; }
        public int OrgId { get; set; }
    }
    public class AnalysisType
    {
        public int AnalysisTypeId { get; set; }
        public string AnalysisTypeName { get; set; }
    }
    public class SysMatrixType
    {
        public int MatrixTypeId { get; set; }
        public string MatrixType { get; set; }
    }
}
