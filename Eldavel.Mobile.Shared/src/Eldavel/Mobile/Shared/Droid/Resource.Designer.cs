// The library's resource ids (what the Xamarin build generates as Resource.designer.cs). Every name that the app's
// Resource.Designer.cs also has keeps the app's value, as the build merging the library into the app would give it;
// the others have the same value in the app's Resource.Added.cs, so one id means one name everywhere.
namespace Eldavel.Mobile.Shared.Droid
{
    public partial class Resource
    {
        public partial class Color
        {
            public const int colorPrimaryRed = 0x7f060000;
            public const int subLayerBlueGrey = 0x7f060001;
        }

        public partial class Drawable
        {
            public const int png = 0x7f020000;
        }

        public partial class Id
        {
            public const int analysisType = 0x7f090045;
            public const int Btn_Clear = 0x7f090005;
            public const int Btn_Save = 0x7f090006;
            public const int btnApply = 0x7f09004f;
            public const int btnBack = 0x7f090050;
            public const int btnCancel = 0x7f090052;
            public const int btncsCancel = 0x7f09005e;
            public const int btncsOk = 0x7f09005f;
            public const int btnImgPhotoDelete = 0x7f090053;
            public const int btnMenu = 0x7f090054;
            public const int btnNoteImgDelete = 0x7f090055;
            public const int btnResetPassword = 0x7f090056;
            public const int ckBoxList = 0x7f090068;
            public const int ConfirmMessage = 0x7f090009;
            public const int datepicker = 0x7f090074;
            public const int editTextNotesContent = 0x7f09007f;
            public const int edtTxt_Name = 0x7f090082;
            public const int edtTxt_SampleDate = 0x7f090083;
            public const int edtTxt_SampleTime = 0x7f090084;
            public const int edtTxt_Temperature = 0x7f090085;
            public const int errorLineAnalysisType = 0x7f09008a;
            public const int errorLineMatrixType = 0x7f09008f;
            public const int errorLineSampleDate = 0x7f090091;
            public const int errorLineSampleTime = 0x7f090092;
            public const int errorLineTemperature = 0x7f090093;
            public const int errorTextView = 0x7f090095;
            public const int fab = 0x7f09009b;
            public const int ForgotPassword = 0x7f09000d;
            public const int galleryList = 0x7f0900a2;
            public const int imageBtn_Cancel = 0x7f0900ac;
            public const int imageBtn_Save = 0x7f0900b2;
            public const int imageBtnNoteSave = 0x7f0900ab;
            public const int imageRow = 0x7f0900b5;
            public const int imageView = 0x7f0900b6;
            public const int imgCalendar = 0x7f0900bd;
            public const int imgDownArrow = 0x7f0900c0;
            public const int imgEnlarge = 0x7f0900c1;
            public const int imgRightArrow = 0x7f0900c4;
            public const int layoutConfirmMessage = 0x7f0900cb;
            public const int layoutforgetpwd = 0x7f0900d3;
            public const int Lin_Signature = 0x7f090010;
            public const int linearLayout1 = 0x7f0900e5;
            public const int linkSignIn = 0x7f0900e9;
            public const int listViewNotes = 0x7f0900ec;
            public const int Login = 0x7f090012;
            public const int Logo = 0x7f090013;
            public const int lstDateRange = 0x7f0900ef;
            public const int matrixType = 0x7f0900f4;
            public const int Msgbox = 0x7f090019;
            public const int NoImage = 0x7f09001c;
            public const int NotesTempleteTextView = 0x7f09001d;
            public const int one = 0x7f090218;
            public const int Password = 0x7f09001f;
            public const int radioListGroup = 0x7f09010b;
            public const int rbtnNegative = 0x7f09010e;
            public const int rbtnPositive = 0x7f09010f;
            public const int spinner = 0x7f090136;
            public const int SubTitleText = 0x7f090193;
            public const int textView = 0x7f090149;
            public const int textView_Error = 0x7f090151;
            public const int TitleText = 0x7f090029;
            public const int two = 0x7f090225;
            public const int txtAnswer = 0x7f090163;
            public const int txtBack = 0x7f090167;
            public const int txtDateRange = 0x7f09016a;
            public const int txtQuestion = 0x7f090173;
            public const int txtRangeItem = 0x7f090175;
            public const int txtTitle = 0x7f090179;
            public const int txtUsername = 0x7f09017a;
            public const int Username = 0x7f09002b;
        }

        public partial class Layout
        {
            public const int ActionBar = 0x7f0b001d;
            public const int CalendarSelection = 0x7f0b0027;
            public const int CustomCheckBox = 0x7f0b002a;
            public const int CustomEditText = 0x7f0b002c;
            public const int CustomRadioButton = 0x7f0b002d;
            public const int CustomRadioButtonList = 0x7f0b002e;
            public const int CustomRecommendationLabel = 0x7f0b002f;
            public const int CustomSpinner = 0x7f0b0030;
            public const int DateRange = 0x7f0b0031;
            public const int DateRangeRow = 0x7f0b0032;
            public const int DtRangePopup = 0x7f0b0041;
            public const int ForgotPassword = 0x7f0b0043;
            public const int Login = 0x7f0b0046;
            public const int Note = 0x7f0b004c;
            public const int NoteList = 0x7f0b004d;
            public const int PhotoList = 0x7f0b005e;
            public const int PhotoListRow = 0x7f0b005f;
            public const int PhotoView = 0x7f0b0060;
            public const int SamplesTaken = 0x7f0b0062;
            public const int SignaturePad = 0x7f0b0066;
            public const int TempleteNoteList = 0x7f0b006c;
        }

        public partial class Menu
        {
            public const int MenuList = 0x7f0c0002;
        }
    }
}
