/*
 * Holds the app's fixed values in one static class: request codes for screens and system actions,
 * the two task status numbers, named numbers, intent-extra keys, date formats, HTTP names and the
 * texts shown to the user. Every member is const, so its value is compiled into each place that
 * uses it, and a change reaches a caller only when that caller is rebuilt. Texts containing {0}
 * are composite format patterns for string.Format; the others are shown as they stand.
 */
namespace Eldavel.Mobile
{
    /// <summary>
    /// Request codes, status values, intent-extra keys, formats and the texts shown to the user.
    /// </summary>
    public static class Constants
    {
        #region Request codes (distinct)

        /// <summary>
        /// Screen request codes run from 1 to 9, one per screen; a new screen takes the next unused
        /// number, since a repeated code would let one screen's result be taken for another's.
        /// </summary>
        public const int ACT_BARCODEACTIVITY = 1;
        public const int ACT_LVMASSETCOMPLETIONACTIVITY = 2;
        public const int ACT_LVMASSETDETAILSACTIVITY = 3;
        public const int ACT_LVMNOACCESSASSETACTIVITY = 4;
        public const int ACT_NOTEACTIVITY = 5;
        public const int ACT_NOTESLISTACTIVITY = 6;
        public const int ACT_PHOTOLISTACTIVITY = 7;
        public const int ACT_PHOTOVIEWACTIVITY = 8;
        public const int ACT_SIGNATUREACTIVITY = 9;
        /// <summary>
        /// System request codes start at 100, which keeps them clear of the screen codes.
        /// </summary>
        public const int SYS_ACTIONIMAGECAPTURE = 100;
        public const int SYS_GPSSETTINGS = 101;

        #endregion

        #region Numbers

        /// <summary>
        /// Both values come from Models.TaskStatus, so they follow that enum; Asset.AssetStatusID
        /// stores them, so renumbering the enum changes what already stored rows mean.
        /// </summary>
        public const int COMPLETEAUDIT = (int)Models.TaskStatus.Completed;
        public const int NOACCESS = (int)Models.TaskStatus.CompletedWithNoAccess;
        /// <summary>
        /// The per-asset photo limit; ALERT_MAXIMUMASSETPHOTOSREACHED names no number, so changing
        /// this value needs no change to that text.
        /// </summary>
        public const int COUNT_ASSETMAXPHOTO = 10;
        /// <summary>
        /// In seconds.
        /// </summary>
        public const int ONEMINUTE = 60;

        /// <summary>
        /// Each name spells out its value, so a value must not change under its name; a different
        /// number needs a new constant.
        /// </summary>
        public const int MAGICNUMBER_TWO = 2;
        public const int MAGICNUMBER_FOUR = 4;
        public const int MAGICNUMBER_FIVE = 5;
        public const int MAGICNUMBER_SIX = 6;
        public const int MAGICNUMBER_EIGHT = 8;
        public const int MAGICNUMBER_TEN = 10;
        public const int MAGICNUMBER_FIFTEEN = 15;
        public const int MAGICNUMBER_SIXTEEN = 16;
        public const int MAGICNUMBER_THIRTY = 30;
        public const int MAGICNUMBER_THIRTYFIVE = 35;
        public const int MAGICNUMBER_FIFTY = 50;
        public const int MAGICNUMBER_NINETY = 90;
        public const int MAGICNUMBER_ONEFIFTY = 150;
        public const int MAGICNUMBER_TWOFIFTYFIVE = 255;
        /// <summary>
        /// Divider id offset: AssetCompletion's GenerateDivider and SetValidation add it to the
        /// observation id.
        /// </summary>
        public const int MAGICNUMBER_NINETHOUSAND = 9000;

        #endregion

        #region Intent-extra keys (the same literals other screens use)

        /// <summary>
        /// The sending and the receiving screen must use the same constant; keys are compared
        /// exactly, so "actionBarTitle", the one mixed-case key, would not match "actionbartitle".
        /// </summary>
        public const string PARAM_TASKID = "taskid";
        public const string PARAM_ASSETID = "assetid";
        public const string PARAM_ENTITYID = "entityid";
        public const string PARAM_SUBHEADING = "subheading";
        public const string PARAM_HEADING = "heading";
        public const string PARAM_ACTIONBARTITLE = "actionBarTitle";
        public const string PARAM_MENUVISIBILITY = "menuvisibility";
        public const string PARAM_MAXCOUNT = "maxcount";
        public const string PARAM_MAXCOUNTERRORMSG = "maxcounterrormsg";
        public const string PARAM_MIMETYPE = "mimetype";
        public const string PARAM_MANDATORY = "mandatory";
        public const string PARAM_ISNAMESHOWN = "isnameshown";
        public const string PARAM_DATA = "data";
        public const string PARAM_GETNAME = "getname";

        #endregion

        #region Formats and web

        /// <summary>
        /// Sync dates on the wire and in the database, e.g. 2024-05-01T14:30:00.
        /// </summary>
        public const string FORMAT_DATETIMESYNC = "yyyy-MM-ddTHH:mm:ss";
        /// <summary>
        /// Used in file names: no separators a file system refuses, and it sorts by time.
        /// </summary>
        public const string FORMAT_DATETIMEDEFAULT = "yyyyMMdd_HHmmss";
        /// <summary>
        /// The day's log file name.
        /// </summary>
        public const string FORMAT_DATEFILE = "yyyyMMdd";

        /// <summary>
        /// The media type for JSON request bodies.
        /// </summary>
        public const string WEB_CONTENTTYPE_JSON = "application/json";
        /// <summary>
        /// RESTService checks for this header name before adding the signed-in user's bearer token,
        /// so a caller that sets it replaces the token for that call.
        /// </summary>
        public const string HTTP_HEADER_AUTHORIZATION = "Authorization";

        /// <summary>
        /// A six-digit hex RGB colour string for pure red.
        /// </summary>
        public const string RAG_REDCOLOR = "#FF0000";
        public const string NOBARCODE = "No Barcode";

        #endregion

        #region Headings and labels

        /// <summary>
        /// Fixed screen titles; none takes an argument, unlike HEADING_SAMPLESTAKEN.
        /// </summary>
        public const string HEADING_ASSETDETAILSTITLE = "Asset Details";
        public const string HEADING_ASSETNOTELIST = "Asset Notes";
        public const string HEADING_ASSETPHOTOLIST = "Asset Photos";
        public const string HEADING_NOACCESSASSETTITLE = "No Access";
        public const string HEADING_NOTELIST = "Notes";
        public const string HEADING_PHOTOLIST = "Photos";
        /// <summary>
        /// {0} is the asset name.
        /// </summary>
        public const string HEADING_SAMPLESTAKEN = "Samples Taken - {0}";
        public const string HEADING_SIGNATURE = "Signature";

        public const string LABEL_DELETE = "Delete";
        public const string LABEL_CANCEL = "Cancel";
        public const string LABEL_NORECOMMENDATION = "No recommendations";

        /// <summary>
        /// Prompt texts for drop-downs; VALIDATION_SELECTANALYSISTYPE, VALIDATION_SELECTMATRIXTYPE
        /// and VALIDATION_SELECTREASON carry the matching error wording.
        /// </summary>
        public const string DROPDOWN_SELECTANALYSISTYPE = "Select analysis type";
        public const string DROPDOWN_SELECTMATRIXTYPE = "Select matrix type";
        public const string DROPDOWN_SELECTREASON = "Select a reason";

        #endregion

        #region Alerts

        /// <summary>
        /// Texts with {0} need one argument, e.g. string.Format(ALERT_CANNOTCHECKMORE, 3) gives
        /// "You cannot select more than 3 options".
        /// </summary>
        public const string ALERT_ADDBARCODE = "Add a barcode to the asset";
        public const string ALERT_ASSETREQUEST = "A barcode change request already exists for this asset. Replace it?";
        public const string ALERT_CANNOTCHECKMORE = "You cannot select more than {0} options";
        public const string ALERT_CANNOTSENDFORGOTTENPASS = "No network connection: the password reset cannot be sent";
        public const string ALERT_CANNOTSIGNIN = "No network connection: you cannot sign in";
        public const string ALERT_CHANGEBARCODE = "Change the asset's barcode";
        public const string ALERT_CLOSETASKNOACCESSAUDIT = "Close the task as no access?";
        public const string ALERT_CONFIRMDELETEIMAGE = "Are you sure you want to delete this photo?";
        public const string ALERT_CONFIRMDELETENOTE = "Are you sure you want to delete this note?";
        /// <summary>
        /// The four answer-content alerts put the caller's text after the colon, e.g.
        /// string.Format(ALERT_DATASHOULDMATCH, "Yes, No") gives "The answer should be one of: Yes,
        /// No".
        /// </summary>
        public const string ALERT_DATACANNOTINCLUDE = "The answer cannot include: {0}";
        public const string ALERT_DATASHOULDINCLUDE = "The answer should include: {0}";
        public const string ALERT_DATASHOULDMATCH = "The answer should be one of: {0}";
        public const string ALERT_DATASHOULDNOTMATCH = "The answer cannot be any of: {0}";
        public const string ALERT_DELETEPHOTO = "Delete Photo";
        public const string ALERT_ERRORDURINGLOGIN = "An error occurred during sign in. Please try again";
        /// <summary>
        /// ALERT_INTMAXLENGTH and ALERT_INTMINLENGTH speak of a value's size, while ALERT_MAXLENGTH
        /// and ALERT_MINLENGTH speak of a count of characters; pick by what is being checked.
        /// </summary>
        public const string ALERT_INTMAXLENGTH = "The value cannot be more than {0}";
        public const string ALERT_INTMINLENGTH = "The value cannot be less than {0}";
        public const string ALERT_INVALIDEMAILANDPWD = "Invalid e-mail or password";
        public const string ALERT_MAXIMUMASSETPHOTOSREACHED = "The maximum number of photos for this asset has been reached";
        public const string ALERT_MAXLENGTH = "The answer cannot be longer than {0} characters";
        public const string ALERT_MINLENGTH = "The answer must be at least {0} characters";
        public const string ALERT_NOTHINGSAVED = "Nothing has been saved";
        public const string ALERT_ONEMORECLICK = "One more tap to show the app info";
        public const string ALERT_SAVECHANGES = "You have unsaved changes. Leave without saving?";
        public const string ALERT_SELECTANYORGANIZATION = "Please select an organisation";
        /// <summary>
        /// ALERT_SELECTATLEASTMINIMUMOPTION takes the minimum as {0}; ALERT_SELECTATLEASTONEOPTION
        /// is its fixed form for a minimum of one.
        /// </summary>
        public const string ALERT_SELECTATLEASTMINIMUMOPTION = "Please select at least {0} options";
        public const string ALERT_SELECTATLEASTONEOPTION = "Please select at least one option";
        public const string ALERT_TASKNOACCESS = "The task has been closed as no access";

        #endregion

        #region Errors

        /// <summary>
        /// Error texts; none has a placeholder, so they are shown as they stand.
        /// </summary>
        public const string ERR_ACCCOULDNOTSEND = "The password reset could not be sent. Please try again later";
        public const string ERR_ACCNOTFOUND = "No account was found for this e-mail address";
        public const string ERR_ACCLOCKED = "This account is locked";
        public const string ERR_ACCRETIRED = "This account has been retired";
        public const string ERR_ACCNEVERBEENSIGNEDIN = "This account has never been signed in";
        public const string ERR_CONTROLNOTAVAILABLE = "This question type is not available";
        /// <summary>
        /// ERR_EMPTYTEXT reads as a no-results message even though it sits among the errors.
        /// </summary>
        public const string ERR_EMPTYTEXT = "No result found";
        public const string ERR_FUTUREDATE = "The sample date cannot be in the future";
        public const string ERR_IMAGENOTDELETED = "The photo could not be deleted";
        public const string ERR_IMAGENOTLOADED = "The photo could not be loaded";
        public const string ERR_SAMPLEEXIST = "This sample has already been recorded";

        #endregion

        #region Messages

        public const string MSG_ASSETBARCODEDOESNOTMATCH = "No asset matches this barcode";
        /// <summary>
        /// MSG_BUILDINGNOTE and MSG_SINGULARNOTE are the plural and singular of one word, as are
        /// MSG_NOACCESSPHOTO and MSG_SINGULARPHOTO; choose by count, e.g. 1 gives "Note" and 2
        /// gives "Notes".
        /// </summary>
        public const string MSG_BUILDINGNOTE = "Notes";
        public const string MSG_SINGULARNOTE = "Note";
        public const string MSG_CAMERANOTAVAILABLE = "No camera is available";
        public const string MSG_DATERANGECANCELLED = "Date range cancelled";
        public const string MSG_EMPTYINTENT = "No details were found for this asset";
        public const string MSG_EMPTYNOTE = "The note is empty";
        public const string MSG_ENABLEGPS = "Please turn on location (GPS)";
        public const string MSG_ENABLEPERMISSIONFORGPS = "Please allow the app to use your location";
        public const string MSG_ENTEREMAILADDRESS = "Please enter your e-mail address";
        public const string MSG_IMAGENOTAVAILABLE = "The photo is not available";
        public const string MSG_IMAGENOTSAVED = "The photo could not be saved";
        public const string MSG_INVALIDEMAILADDRESS = "Please enter a valid e-mail address";
        public const string MSG_NOACCESSPHOTO = "Photos";
        public const string MSG_SINGULARPHOTO = "Photo";
        public const string MSG_PAGECONSTRUCTING = "This page is under construction";
        public const string MSG_RECORDSAVED = "Record saved";
        public const string MSG_RESETMAILADDRESS = "An e-mail to reset your password has been sent";
        public const string MSG_SELECTANYONEDATERANGE = "Please select a date range";
        public const string MSG_SELECTDATERANGE = "Select date range";
        public const string MSG_SELECTANYOPTION = "Select an option";
        public const string MSG_SELECTITEMS = "Please answer this question";

        #endregion

        #region Validation

        /// <summary>
        /// Validation texts, none with a placeholder.
        /// </summary>
        public const string VALIDATION_BARCODEEXISTS = "This barcode is already used by another asset in the building";
        public const string VALIDATION_COMPLETECOMMENTS = "Please enter a comment";
        public const string VALIDATION_COMPLETEEMAILANDPWD = "Please enter your e-mail and password";
        public const string VALIDATION_SELECTANALYSISTYPE = "Please select an analysis type";
        public const string VALIDATION_SELECTMATRIXTYPE = "Please select a matrix type";
        public const string VALIDATION_SELECTREASON = "Please select a reason";
        public const string VALIDATION_TEMPERATURE = "Please enter a temperature above zero";
        public const string VALIDATION_TODATEGTFROMDATE = "The to date cannot be before the from date";

        #endregion
    }
}
