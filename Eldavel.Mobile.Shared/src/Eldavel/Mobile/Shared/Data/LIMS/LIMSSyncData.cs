/*
 * Moves LIMS data between the device's local database and the sync layer. A download is written
 * into the local tables row by row. Pending work is found through Map_Entity, which tags rows as
 * sites ('S'), buildings ('B') or assets ('A'). GetUploadData builds a single LIMSUploadData tree
 * from those tagged rows, plus samples whose asset has no Map_Entity entry. After an upload,
 * DeleteUploadItemData takes that same object and removes the rows it was built from by walking
 * Map_Entity again.
 */
using System;
using Eldavel.Mobile.Shared.Sync;
using System.Collections.Generic;
using Eldavel.Mobile.Data;
using System.Linq;
using Eldavel.Mobile.Shared.Models.LIMS.DbModel;
using Eldavel.Mobile.Shared.Models.LIMS.Sync;

namespace Eldavel.Mobile.Shared.Data.LIMS
{
    /// <summary>
    /// Items are typed as object for the generic sync interface; every item produced here is a
    /// LIMSUploadData.
    /// </summary>
    public class LIMSSyncData : ISyncData<object>
    {
        /// <summary>
        /// Each table is written with INSERT OR REPLACE, so a row whose key already exists is
        /// overwritten rather than duplicated, and applying the same download twice leaves the
        /// tables unchanged. Text values go through OverrideSingleQuote before being placed inside
        /// quotes in the SQL, while numeric ids are inlined directly.
        /// </summary>
        public static void InsertDownloadedData(LIMSDownloadData download)
        {
            foreach (var org in download.Orgs)
                DataService.ExecuteNonQuery($"INSERT OR REPLACE INTO Org (OrgId, CompanyName, IsClient) VALUES ({org.OrgId}, '{org.CompanyName.OverrideSingleQuote()}', {(org.IsClient ? 1 : 0)});");

            foreach (var site in download.Sites)
                DataService.ExecuteNonQuery($"INSERT OR REPLACE INTO Site (SiteId, SiteName, OrgId) VALUES ({site.SiteId}, '{site.SiteName.OverrideSingleQuote()}', {site.OrgId});");

            foreach (var building in download.Buildings)
                DataService.ExecuteNonQuery($"INSERT OR REPLACE INTO Building (BuildingId, BuildingName, SiteId, OrgId) VALUES ({building.BuildingId}, '{building.BuildingName.OverrideSingleQuote()}', {building.SiteId}, {building.OrgId});");

            foreach (var asset in download.Assets)
                DataService.ExecuteNonQuery($"INSERT OR REPLACE INTO Asset (AssetId, AssetName, BuildingId, AssetTypeId, AreaName, SpaceName, OrgId) VALUES ({asset.AssetId}, '{asset.AssetName.OverrideSingleQuote()}', {asset.BuildingId}, {asset.AssetTypeId}, '{asset.AreaName.OverrideSingleQuote()}', '{asset.SpaceName.OverrideSingleQuote()}', {asset.OrgId});");

            foreach (var assType in download.AssetTypes)
                DataService.ExecuteNonQuery($"INSERT OR REPLACE INTO AssetType (AssetTypeId, AssetTypeName, OrgId) VALUES ({assType.AssetTypeId}, '{assType.AssetTypeName.OverrideSingleQuote()}', {assType.OrgId});");

            foreach (var anType in download.AnalysisTypes)
                DataService.ExecuteNonQuery($"INSERT OR REPLACE INTO AnalysisType (AnalysisTypeId, AnalysisTypeName) VALUES ({anType.AnalysisTypeId}, '{anType.AnalysisTypeName.OverrideSingleQuote()}');");

            foreach (var matType in download.SysMatrixTypes)
                DataService.ExecuteNonQuery($"INSERT OR REPLACE INTO sys_MatrixType (MatrixTypeId, MatrixType) VALUES ({matType.MatrixTypeId}, '{matType.MatrixType.OverrideSingleQuote()}');");
        }

        /// <summary>
        /// Rebuilt from the database on every read; the list holds either zero items or one.
        /// </summary>
        public List<object> UploadItems => GetUploadData();

        /// <summary>
        /// Returns the combined upload object, or null when nothing is pending.
        /// </summary>
        public object GetUploadItem(int id) => GetUploadData(id).FirstOrDefault();

        /// <summary>
        /// True as soon as Asset_Sample has any row at all, whichever asset it belongs to.
        /// </summary>
        public bool HasIncompleteAudit() => DataService.ExecuteScalar<int>("SELECT COUNT(SampleId) FROM Asset_Sample") > 0;

        public bool HasPendingUploads() => DataService.ExecuteScalar<int>("SELECT COUNT(SampleId) FROM Asset_Sample") > 0;

        /// <summary>
        /// Builds four roots: tagged sites with their buildings, assets and samples nested below,
        /// then tagged buildings, then tagged assets, then loose samples. For example, site 5
        /// tagged 'S' with building 12, holding asset 40 with two samples, yields
        /// Sites[0].Buildings[0].Assets[0].Samples with length 2.
        /// </summary>
        private List<object> GetUploadData(int id = 0)
        {
            var data = new List<object>();

            // GROUP BY collapses a site with several 'S' rows into one entry, and the empty-list
            // fallback keeps the loops and Any() below from meeting null.
            var sites = DataService.ExecuteQuery<UploadSite>("SELECT s.SiteId, s.SiteName, s.OrgId FROM Site s JOIN Map_Entity me ON me.SiteId = s.SiteId WHERE me.EntityType ='S' GROUP BY s.SiteId, s.SiteName, s.OrgId") ?? new List<UploadSite>();


            foreach (var site in sites)
            {
                // Child queries filter only by parent id and not by Map_Entity, so every building
                // of a tagged site is included, tagged or not.
                var buildings = DataService.ExecuteQuery<UploadBuilding>($"SELECT BuildingId, BuildingName, SiteId, OrgId, Address FROM Building WHERE SiteId = {site.SiteId}") ?? new List<UploadBuilding>();

                foreach (var building in buildings)
                {
                    var assets = DataService.ExecuteQuery<UploadingAsset>($"SELECT AssetId, AssetName, BuildingId, AssetTypeId, OrgId, AreaName, SpaceName FROM Asset WHERE BuildingId = {building.BuildingId}") ?? new List<UploadingAsset>();

                    foreach (var asset in assets)
                    {
                        var samples = DataService.ExecuteQuery<UploadSample>($"SELECT SampleId, AssetId, AnalysisTypeId, MatrixTypeId, DateOfSample, PrimaryOrgId, SecondaryOrgId, CocNo, Temperature, ClientReference, Customer FROM Asset_Sample WHERE AssetId = {asset.AssetId}") ?? new List<UploadSample>();

                        // Assigning the arrays onto their parents forms the tree that is sent; an
                        // asset with no samples gets an empty array.
                        asset.Samples = samples?.ToArray();
                    }

                    building.Assets = assets?.ToArray();
                }

                site.Buildings = buildings?.ToArray();
            }


            // Buildings tagged 'B' become top-level entries with their assets and samples, and
            // their site is not fetched.
            var buildingsWithOutSite = DataService.ExecuteQuery<UploadBuilding>("SELECT b.BuildingId, b.BuildingName, b.SiteId, b.OrgId, b.Address FROM Building b JOIN Map_Entity me ON me.BuildingId = b.BuildingId WHERE me.EntityType = 'B' GROUP BY b.BuildingId, b.BuildingName, b.SiteId, b.OrgId") ?? new List<UploadBuilding>();

            foreach (var building in buildingsWithOutSite)
            {
                var assets = DataService.ExecuteQuery<UploadingAsset>($"SELECT AssetId, AssetName, BuildingId, AssetTypeId, OrgId, AreaName, SpaceName FROM Asset WHERE BuildingId = {building.BuildingId}") ?? new List<UploadingAsset>();

                foreach (var asset in assets)
                {
                    var samples = DataService.ExecuteQuery<UploadSample>($"SELECT SampleId, AssetId, AnalysisTypeId, MatrixTypeId, DateOfSample, PrimaryOrgId, SecondaryOrgId, CocNo, Temperature, ClientReference, Customer FROM Asset_Sample WHERE AssetId = {asset.AssetId}") ?? new List<UploadSample>();

                    asset.Samples = samples?.ToArray();
                }

                building.Assets = assets?.ToArray();
            }

            // Tagged assets carry only their samples; their building and site are not looked up.
            var assetsWithOutSite = DataService.ExecuteQuery<UploadingAsset>("SELECT a.AssetId, a.AssetName, a.BuildingId, a.AssetTypeId, a.OrgId, a.AreaName, a.SpaceName FROM Asset a JOIN Map_Entity me ON me.AssetId = a.AssetId WHERE me.EntityType = 'A' GROUP BY a.AssetId, a.AssetName, a.BuildingId, a.AssetTypeId, a.OrgId") ?? new List<UploadingAsset>();

            foreach (var asset in assetsWithOutSite)
            {
                var samples = DataService.ExecuteQuery<UploadSample>($"SELECT SampleId, AssetId, AnalysisTypeId, MatrixTypeId, DateOfSample, PrimaryOrgId, SecondaryOrgId, CocNo, Temperature, ClientReference, Customer FROM Asset_Sample WHERE AssetId = {asset.AssetId}") ?? new List<UploadSample>();

                asset.Samples = samples?.ToArray();
            }

            // Samples are picked when their AssetId is not among Map_Entity's AssetId values, so
            // they travel without any parent asset.
            var samplesWithOutSite = DataService.ExecuteQuery<UploadSample>("SELECT SampleId, AssetId, AnalysisTypeId, MatrixTypeId, DateOfSample, PrimaryOrgId, SecondaryOrgId, CocNo, Temperature, ClientReference, Customer FROM Asset_Sample WHERE AssetId NOT IN (SELECT AssetId FROM Map_Entity)") ?? new List<UploadSample>();

            // When all four roots are empty, nothing is added, UploadItems is empty and
            // GetUploadItem returns null.
            if (sites.Any() || buildingsWithOutSite.Any() || assetsWithOutSite.Any() || samplesWithOutSite.Any())
            {
                data.Add(new LIMSUploadData
                {
                    Sites = sites?.ToArray(),
                    Buildings = buildingsWithOutSite?.ToArray(),
                    Assets = assetsWithOutSite?.ToArray(),
                    Samples = samplesWithOutSite?.ToArray()
                });
            }

            return data;
        }

        /// <summary>
        /// Each root of the uploaded item is matched back to its Map_Entity rows by id and tag. For
        /// each row, the ids stored on that row are deleted, child first: samples, asset, building,
        /// site. The map row goes last, so the entity is not gathered again by GetUploadData.
        /// Deletion follows the ids on the Map_Entity rows, not the buildings and assets nested in
        /// the uploaded tree.
        /// </summary>
        public static void DeleteUploadItemData(LIMSUploadData item)
        {
            foreach (var site in item.Sites)
            {
                // A null query result leaves map null and skips this site.
                var map = DataService.ExecuteQuery<MapEntity>($"SELECT EntityId, SiteId, BuildingId, AssetId FROM Map_Entity WHERE SiteId = {site.SiteId} AND EntityType = 'S'")?.ToList();

                if (map != null)
                {
                    foreach (var m in map)
                    {
                        // Samples go before their asset and the map row goes after the entity
                        // rows, so no sample is left pointing at a deleted asset.
                        DataService.ExecuteNonQuery($"DELETE FROM Asset_Sample WHERE AssetId = {m.AssetId};");
                        DataService.ExecuteNonQuery($"DELETE FROM Asset WHERE AssetId = {m.AssetId};");
                        DataService.ExecuteNonQuery($"DELETE FROM Building WHERE BuildingId = {m.BuildingId};");
                        DataService.ExecuteNonQuery($"DELETE FROM Site WHERE SiteId = {m.SiteId};");
                        DataService.ExecuteNonQuery($"DELETE FROM Map_Entity WHERE EntityId = {m.EntityId}");
                    }
                }
            }

            // For 'B' rows the building's site is kept; only the asset, building and map row are
            // removed.
            foreach (var building in item.Buildings)
            {
                var map = DataService.ExecuteQuery<MapEntity>($"SELECT EntityId, SiteId, BuildingId, AssetId FROM Map_Entity WHERE BuildingId = {building.BuildingId} AND EntityType = 'B'")?.ToList();

                if (map != null)
                {
                    foreach (var m in map)
                    {
                        DataService.ExecuteNonQuery($"DELETE FROM Asset_Sample WHERE AssetId = {m.AssetId};");
                        DataService.ExecuteNonQuery($"DELETE FROM Asset WHERE AssetId = {m.AssetId};");
                        DataService.ExecuteNonQuery($"DELETE FROM Building WHERE BuildingId = {m.BuildingId};");
                        DataService.ExecuteNonQuery($"DELETE FROM Map_Entity WHERE EntityId = {m.EntityId}");
                    }
                }
            }

            // For 'A' rows only the samples, the asset and the map row are removed.
            foreach (var asset in item.Assets)
            {
                var map = DataService.ExecuteQuery<MapEntity>($"SELECT EntityId, SiteId, BuildingId, AssetId FROM Map_Entity WHERE AssetId = {asset.AssetId} AND EntityType = 'A'")?.ToList();

                if (map != null)
                {
                    foreach (var m in map)
                    {
                        DataService.ExecuteNonQuery($"DELETE FROM Asset_Sample WHERE AssetId = {m.AssetId};");
                        DataService.ExecuteNonQuery($"DELETE FROM Asset WHERE AssetId = {m.AssetId};");
                        DataService.ExecuteNonQuery($"DELETE FROM Map_Entity WHERE EntityId = {m.EntityId}");
                    }
                }
            }

            // Loose samples are removed by id; for example, ids 7 and 9 give IN (7,9).
            DataService.ExecuteNonQuery($"DELETE FROM Asset_Sample WHERE SampleId IN ({string.Join(',', item.Samples?.Select(x => x.SampleId))})");
        }
    }
}
