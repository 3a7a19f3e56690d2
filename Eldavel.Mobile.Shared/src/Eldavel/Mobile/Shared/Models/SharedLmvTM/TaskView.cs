namespace Eldavel.Mobile.Shared.Models.SharedLmvTM
{
    /// <summary>
    /// A task row as listed under its asset.
    /// </summary>
    public class TaskView
    {
        public int TaskID { get; set; }
        public int TaskStatusID { get; set; }
        public string TaskPlanTitle { get; set; }
        public string TaskDescription { get; set; }
        public string DueDate { get; set; }
        public int? Priority { get; set; }
    }

    /// <summary>
    /// An asset with the names of its building, type, space and area, and the organisation of
    /// its tasks.
    /// </summary>
    public class AssetRecord
    {
        public int AssetID { get; set; }
        public string AssetName { get; set; }
        public string Barcode { get; set; }
        public string Building { get; set; }
        public string AssetType { get; set; }
        public string Space { get; set; }
        public string Area { get; set; }
        public int? OrgID { get; set; }
    }

    /// <summary>
    /// A question of a task: the task's observation link with the question and its answer set.
    /// </summary>
    public class AssetTaskObservation
    {
        public int TaskObsID { get; set; }
        public int ObservationID { get; set; }
        public string Observation { get; set; }
        public string ResponseList { get; set; }
    }

    public class SysDocumentType
    {
        public int DocumentTypeID { get; set; }
        public string DocumentTypeName { get; set; }
        public int DocumentCategoryID { get; set; }
    }

    /// <summary>
    /// A matrix type; the download marks the default one with IsDefault, stored as
    /// IsDefaultMatrixType (1 or 0).
    /// </summary>
    public class SysMatrixType
    {
        public int MatrixTypeId { get; set; }
        public string MatrixType { get; set; }
        public int IsDefaultMatrixType { get; set; }
        public bool IsDefault { get; set; }
    }
}
