using System.Collections.Generic;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;

namespace Eldavel.Mobile.Shared.Droid.SharedLmvTM
{
    /// <summary>
    /// Samples taken on the device and the lists to choose from. It sits beside
    /// SamplesTakenActivity so that the downloaded-sample model of the same name
    /// (Shared.Models.LMV) stays the only AssetSample that LvmSyncData sees.
    /// </summary>
    public static class AssetSample
    {
        /// <summary>
        /// A new list on every read.
        /// </summary>
        public static List<SysDocumentType> AnalysisTypes => DataQuery.Query<SysDocumentType>("SELECT DocumentTypeID, DocumentTypeName, DocumentCategoryID FROM sys_DocumentType ORDER BY DocumentTypeName");

        public static List<SysMatrixType> MatrixTypes => DataQuery.Query<SysMatrixType>("SELECT MatrixTypeId, MatrixType, IsDefaultMatrixType FROM sys_MatrixType ORDER BY MatrixType");

        public static void InsertSamplesTaken(SamplesTaken sample)
        {
            DataService.ExecuteInsert(sample);
        }

        /// <summary>
        /// How many samples the asset already has with this analysis type, matrix type and time.
        /// </summary>
        public static int CheckExistingSampleData(int analysisTypeId, int matrixTypeId, string dateOfSample, int assetId)
        {
            return DataQuery.Scalar<int>("SELECT COUNT(*) FROM Asset_Sample WHERE AnalysisTypeID = ? AND MatrixTypeId = ? AND DateOfSample = ? AND AssetID = ?",
                analysisTypeId, matrixTypeId, dateOfSample, assetId);
        }
    }
}
