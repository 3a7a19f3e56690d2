using System;

namespace Eldavel.Mobile.Shared.Models.SharedLmvTM
{
    /// <summary>
    /// A barcode change waiting to be sent.
    /// </summary>
    [Table("Asset_Request")]
    public class AssetRequest
    {
        [PrimaryKey, AutoIncrement]
        public int AssetRequestID { get; set; }
        public int AssetID { get; set; }
        public string Barcode { get; set; }
        public DateTime RequestedDatetime { get; set; }
    }

    /// <summary>
    /// A saved answer: the task manager keys it by asset and TaskObsID, the asset auditor by asset
    /// and ObservationID. Response is the JSON of a ResponseModel.
    /// </summary>
    [Table("Asset_Response")]
    public class Asset_Response
    {
        [PrimaryKey, AutoIncrement]
        public int ResponseID { get; set; }
        public int AssetID { get; set; }
        public int ObservationID { get; set; }
        public int TaskObsID { get; set; }
        public string Response { get; set; }
        public string RAGResult { get; set; }
    }

    /// <summary>
    /// A signature taken for a task; Map_Signature_Task links it to the task.
    /// </summary>
    [Table("Signature")]
    public class Signature
    {
        [PrimaryKey, AutoIncrement]
        public int SignatureID { get; set; }
        public int TaskID { get; set; }
        public string SignatureBase { get; set; }
        public string SignedPerson { get; set; }
        public DateTime SignedDatetime { get; set; }
    }

    /// <summary>
    /// A sample recorded on the device (DateOfSample in Constants.FORMAT_DATETIMESYNC).
    /// </summary>
    [Table("Asset_Sample")]
    public class SamplesTaken
    {
        [PrimaryKey, AutoIncrement]
        public int SampleID { get; set; }
        public int AssetID { get; set; }
        public int AnalysisTypeID { get; set; }
        public int SampleResultID { get; set; }
        public int MatrixTypeId { get; set; }
        public string DateOfSample { get; set; }
        public decimal Temperature { get; set; }
    }
}
