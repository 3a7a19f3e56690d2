/*
 * Shared model enumerations, callback delegates and two small interfaces. RAG lists the rating
 * colours, with alias names sharing their values. ErrorCode holds numeric error codes, with a
 * separate LIMS range. MIMEType numbers media types and attaches MIME strings to some members.
 * Apps, LoggedApp, EnumNotesSaveType and Range list app and UI choices.
 */
using System;
using System.ComponentModel;

namespace Eldavel.Mobile.Shared.Models
{
    public enum RAG
    {
        /// <summary>
        /// Red to NoRAGResult take the implicit values 0 to 4.
        /// </summary>
        Red,
        Amber,
        Green,
        Blue,
        NoRAGResult,
        /// <summary>
        /// The alias names reuse existing values (Red 0, Amber 1, Green 2), so converting one of
        /// these values to text may yield either name.
        /// </summary>
        RedStatusColour = Red,
        /// <summary>
        /// An unanswered text or number is amber, and an answer with no red or amber rating is
        /// green, as CustomEditText rates them.
        /// </summary>
        DefaultStausColour = Amber,
        UnknownStatusColour = Green
    }

    #region Core Models

    public enum ErrorCode
    {
        /// <summary>
        /// The two negative codes sit apart from the server ranges 851 to 857 and 11111 to 11117.
        /// </summary>
        WEBREQUESTFAILED = -1,
        WEBREQUESTERROR = -2,
        BADREQUEST = 851,
        EXCEPTION = 852,
        ACCCOULDNOTSEND = 853,
        ACCNOTFOUND = 854,
        ACCLOCKED = 855,
        ACCRETIRED = 856,
        ACCNEVERBEENSIGNEDIN = 857,

        // LIMS EXCEPTION
        BADREQUEST_LIMS = 11111,
        EXCEPTION_LIMS = 11112,
        /// <summary>
        /// 11117 is declared third, so the LIMS codes do not follow declaration order, and they are
        /// no fixed offset from the codes above.
        /// </summary>
        ACCCOULDNOTSEND_LIMS = 11117,
        ACCNOTFOUND_LIMS = 11113,
        ACCLOCKED_LIMS = 11114,
        ACCRETIRED_LIMS = 11115,
        ACCNEVERBEENSIGNEDIN_LIMS = 11116
    }


    /// <summary>
    /// MIME (Multi-purpose Internet Mail Extensions) types to specify
    /// the media type of data attached to messages or uploaded to the webportal
    /// </summary>
    public enum MIMEType
    {
        /// <summary>
        /// Values 1 to 12 carry no Description attribute; from 13 on, each member's Description
        /// holds its MIME type string.
        /// </summary>
        Base64 = 1,
        Plain = 2,
        Html = 3,

        // For Image Files
        Jpeg = 4,
        Png = 5,

        // For Audio files
        AudioMpeg = 6,
        AudioOgg = 7,
        Audio = 8,

        // For Video files
        VideoMp4 = 9,

        // For application file e.g. PDF
        Application = 10,

        // For JSON files
        Json = 11,

        // For .NET Imagemodel
        OctetStream = 12,

        // Auditing documents
        [Description("application/pdf")]
        Application_Pdf = 13,
        [Description("application/vnd.ms-powerpoint")]
        Application_Powerpoint = 14,
        [Description("application/vnd.openxmlformats-officedocument.presentationml.presentation")]
        Application_Presentation = 15,
        [Description("application/vnd.ms-excel")]
        Application_Excel = 16,
        [Description("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet")]
        Application_Spreadsheet = 17,
        [Description("application/vnd.openxmlformats-officedocument.wordprocessingml.document")]
        Application_WordprocessingDocument = 18,
        [Description("application/msword")]
        Application_Msword = 19,

        [Description("image/png")]
        Image_Png = 20,
        [Description("image/jpeg")]
        Image_Jpeg = 21,
        [Description("text/plain")]
        Text_Plain = 22

    }

    #region Delegate Methods
    /// <summary>
    /// getCheckBox and getText pass an answer with its RAG rating and recommendation as strings;
    /// getOption and getRecommendations pass model objects instead.
    /// </summary>
    public delegate void getCheckBox(string tag, string text, string value, string rec, string rag, bool isChecked);
    public delegate void getText(string value, int observationID, string RAGResult, string recommendation, int typeID);
    public delegate void getOption(string tag, Option option);
    public delegate void getRecommendations(Recommendations recommendation);
    #endregion Delegate Methods

    public interface ICustomControl
    {
        bool IsValidate { get; }
        bool ReadOnly { get; set; }
    }

    /// <summary>
    /// Values are explicit and not contiguous: 1 and 3 are unassigned.
    /// </summary>
    public enum Apps
    {
        Legionella = 2,
        AssetAuditor = 4,
        TaskManager = 5,
        IncidentManager = 6,
        Manager = 7,
        LIMS = 8
    }

    /// <summary>
    /// These take implicit values 0 and 1, unlike Apps.Manager (7) and Apps.LIMS (8), so a cast
    /// between the two enums does not map one to the other.
    /// </summary>
    public enum LoggedApp
    {
        MANAGER,
        LIMS
    }

    public enum EnumNotesSaveType
    {
        Create,
        Alter
    }

    public enum Range
    {
        Today,
        Yesterday,
        Last7,
        Last30,
        ThisMonth,
        LastMonth,
        Other
    }
    #endregion Core Models

    #region DownloadItem

    public interface IDownloadItemBase
    {
        bool HasData();
        bool HasTasks();
        int[] RemoveTasks { get; set; }
    }

    #endregion DownloadItem
}
