// Resource names the app's code uses that Resource.Designer.cs lacks; values are new and unique in the
// designer's ranges (app additions start at 0x7f020080, 0x7f060080, 0x7f090200, 0x7f0b0090, 0x7f0c0010).
namespace Eldavel.Mobile.TM.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            /// <summary>
            /// Each class's additions count up by one from the start named in the comment above, so
            /// the four drawables take 0x7f020080 to 0x7f020083 and the next one added takes
            /// 0x7f020084. A value repeated within a class would make two names give the same
            /// resource.
            /// </summary>
            public const int buttonBackgroundConfirmation = 0x7f020080;
            public const int customborder = 0x7f020081;
            public const int task_status_fail = 0x7f020082;
            public const int task_status_pass = 0x7f020083;
        }

        public partial class Color
        {
            /// <summary>
            /// Colour additions begin at 0x7f060080, clear of 0x7f060000 and 0x7f060001. The
            /// library names at the end of this file hold those two values in the same class.
            /// </summary>
            public const int cardview_shadow_end_color = 0x7f060080;
            public const int redish = 0x7f060081;
            public const int textcolor = 0x7f060082;
        }

        public partial class Id
        {
            /// <summary>
            /// The 41 ids run without a gap from 0x7f090200 to 0x7f090228, since 0x28 is 40 steps
            /// past the start, so a new id takes 0x7f090229.
            /// </summary>
            public const int areaTextView = 0x7f090200;
            public const int btnNewBarcode = 0x7f090201;
            public const int btnnoaccessasset_savebutton = 0x7f090202;
            public const int buttonCancel = 0x7f090203;
            public const int buttonSign = 0x7f090204;
            public const int commenttext = 0x7f090205;
            public const int confirmButton = 0x7f090206;
            public const int deleteButton = 0x7f090207;
            public const int editBarcode = 0x7f090208;
            public const int editTextInput = 0x7f090209;
            public const int idText = 0x7f09020a;
            public const int imgBtnDescription = 0x7f09020b;
            public const int imgStatus = 0x7f09020c;
            public const int layoutNotes = 0x7f09020d;
            public const int layoutObservations = 0x7f09020e;
            public const int layoutPhoto = 0x7f09020f;
            public const int lblDueDate = 0x7f090210;
            public const int lblPriority = 0x7f090211;
            public const int lblTaskPlanTitle = 0x7f090212;
            public const int lvAssetList = 0x7f090213;
            public const int noaccessasset_camerasymbol = 0x7f090214;
            public const int noaccessasset_imageCamera = 0x7f090215;
            public const int noaccessasset_photocount = 0x7f090216;
            public const int noaccessasset_txtphotocnt_cmrsymb = 0x7f090217;
            public const int one = 0x7f090218;
            public const int reason = 0x7f090219;
            public const int rowNoResult = 0x7f09021a;
            public const int sampleButton = 0x7f09021b;
            public const int ScollViewRecommedations = 0x7f09021c;
            public const int spinntext = 0x7f09021d;
            public const int spnrnoaccessasset_reason = 0x7f09021e;
            public const int tasksListview = 0x7f09021f;
            public const int textViewError = 0x7f090220;
            public const int textViewLocAreaCode = 0x7f090221;
            public const int textViewLocation = 0x7f090222;
            public const int textViewLocCode = 0x7f090223;
            public const int textViewType = 0x7f090224;
            public const int two = 0x7f090225;
            public const int txtnoaccessasset_comment = 0x7f090226;
            public const int txtNoteCount = 0x7f090227;
            public const int validation_reason = 0x7f090228;
        }

        public partial class Layout
        {
            /// <summary>
            /// Three layouts, 0x7f0b0090 to 0x7f0b0092; the next one takes 0x7f0b0093.
            /// </summary>
            public const int AssetDetailsHeader = 0x7f0b0090;
            public const int asset_details_footer = 0x7f0b0091;
            public const int layout_task = 0x7f0b0092;
        }

        public partial class Menu
        {
            /// <summary>
            /// The one menu addition sits at the start of its range.
            /// </summary>
            public const int navigation_menu_main = 0x7f0c0010;
        }
    }
}

// library names (kept in step with the library's Resource)
namespace Eldavel.Mobile.TM.Droid
{
    public partial class Resource
    {
        public partial class Color
        {
            /// <summary>
            /// These values follow the library's Resource rather than the ranges above, and they
            /// have to change when it does. A name declared both here and in another part of the
            /// partial class Resource.Color is a compile error.
            /// </summary>
            public const int colorPrimaryRed = 0x7f060000;
            public const int subLayerBlueGrey = 0x7f060001;
        }

        public partial class Drawable
        {
            public const int png = 0x7f020000;
        }

        public partial class Id
        {
            /// <summary>
            /// 0x7f090193 lies below the app's id additions at 0x7f090200, so ids added above,
            /// counting up from there, do not reach it.
            /// </summary>
            public const int SubTitleText = 0x7f090193;
        }
    }
}
