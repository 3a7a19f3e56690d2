namespace Eldavel.Mobile.Data
{
    /// <summary>
    /// A row of table Asset, shared by the asset auditor and the task manager. Flag 1 means the
    /// barcode was confirmed; AssetStatusID follows the asset's tasks (0, 1,
    /// Constants.COMPLETEAUDIT or Constants.NOACCESS).
    /// </summary>
    [Table("Asset")]
    public class Asset
    {
        [PrimaryKey, AutoIncrement]
        public int AssetID { get; set; }
        public string Name { get; set; }
        public string Barcode { get; set; }
        public string OldBarcode { get; set; }
        public int BuildingID { get; set; }
        public int AssetTypeID { get; set; }
        public int AssetSpaceID { get; set; }
        public int AssetAreaID { get; set; }
        public string Description { get; set; }
        public string FurtherComments { get; set; }
        public int? Flag { get; set; }
        public int? AssetStatusID { get; set; }
        public bool IsAssetExist { get; set; }
        public bool IsAssetComplete { get; set; }
    }
}
