#pragma warning disable 1591

namespace Eldavel.Mobile.TM.Droid {
    
    
    public partial class Resource {
        public partial class Id {
            
            // aapt resource value: 0x7f09002d
            public const int action0 = 2131296301;
            
            // aapt resource value: 0x7f09003f
            public const int actions = 2131296319;
            
            // aapt resource value: 0x7f09002e
            public const int action_bar = 2131296302;
            
            // aapt resource value: 0x7f09002f
            public const int action_bar_activity_content = 2131296303;
            
            // aapt resource value: 0x7f090030
            public const int action_bar_container = 2131296304;
            
            // aapt resource value: 0x7f090031
            public const int action_bar_root = 2131296305;
            
            // aapt resource value: 0x7f090032
            public const int action_bar_spinner = 2131296306;
            
            // aapt resource value: 0x7f090033
            public const int action_bar_subtitle = 2131296307;
            
            // aapt resource value: 0x7f090034
            public const int action_bar_title = 2131296308;
            
            // aapt resource value: 0x7f090035
            public const int action_container = 2131296309;
            
            // aapt resource value: 0x7f090036
            public const int action_context_bar = 2131296310;
            
            // aapt resource value: 0x7f090037
            public const int action_divider = 2131296311;
            
            // aapt resource value: 0x7f090038
            public const int action_image = 2131296312;
            
            // aapt resource value: 0x7f090039
            public const int action_menu_divider = 2131296313;
            
            // aapt resource value: 0x7f09003a
            public const int action_menu_presenter = 2131296314;
            
            // aapt resource value: 0x7f09003b
            public const int action_mode_bar = 2131296315;
            
            // aapt resource value: 0x7f09003c
            public const int action_mode_bar_stub = 2131296316;
            
            // aapt resource value: 0x7f09003d
            public const int action_mode_close_button = 2131296317;
            
            // aapt resource value: 0x7f09003e
            public const int action_text = 2131296318;
            
            // aapt resource value: 0x7f090040
            public const int activity_chooser_view_content = 2131296320;
            
            // aapt resource value: 0x7f090041
            public const int add = 2131296321;
            
            // aapt resource value: 0x7f090042
            public const int alertTitle = 2131296322;
            
            // aapt resource value: 0x7f090043
            public const int all = 2131296323;
            
            // aapt resource value: 0x7f090000
            public const int ALT = 2131296256;
            
            // aapt resource value: 0x7f090044
            public const int always = 2131296324;

            // aapt resource value: 0x7f090045
            public const int analysisType = 2131296325;

            // aapt resource value: 0x7f090046
            public const int appbar = 2131296326;
            
            // aapt resource value: 0x7f090047
            public const int assertName = 2131296327;
            
            // aapt resource value: 0x7f090001
            public const int AssetID = 2131296257;
            
            // aapt resource value: 0x7f090002
            public const int AssetSpace = 2131296258;
            
            // aapt resource value: 0x7f090048
            public const int assetType = 2131296328;
            
            // aapt resource value: 0x7f090003
            public const int AssetType = 2131296259;
            
            // aapt resource value: 0x7f090049
            public const int @async = 2131296329;
            
            // aapt resource value: 0x7f09004a
            public const int auto = 2131296330;
            
            // aapt resource value: 0x7f090004
            public const int BackgroundLayout = 2131296260;
            
            // aapt resource value: 0x7f09004b
            public const int barcode = 2131296331;
            
            // aapt resource value: 0x7f09004c
            public const int beginning = 2131296332;
            
            // aapt resource value: 0x7f09004d
            public const int blocking = 2131296333;
            
            // aapt resource value: 0x7f09004e
            public const int bottom = 2131296334;
            
            // aapt resource value: 0x7f09004f
            public const int btnApply = 2131296335;
            
            // aapt resource value: 0x7f090050
            public const int btnBack = 2131296336;
            
            // aapt resource value: 0x7f090051
            public const int btnCamera = 2131296337;
            
            // aapt resource value: 0x7f090052
            public const int btnCancel = 2131296338;
            
            // aapt resource value: 0x7f09005e
            public const int btncsCancel = 2131296350;
            
            // aapt resource value: 0x7f09005f
            public const int btncsOk = 2131296351;
            
            // aapt resource value: 0x7f090053
            public const int btnImgPhotoDelete = 2131296339;
            
            // aapt resource value: 0x7f090054
            public const int btnMenu = 2131296340;
            
            // aapt resource value: 0x7f090055
            public const int btnNoteImgDelete = 2131296341;
            
            // aapt resource value: 0x7f090056
            public const int btnResetPassword = 2131296342;
            
            // aapt resource value: 0x7f090057
            public const int btnSave = 2131296343;
            
            // aapt resource value: 0x7f090058
            public const int btnSyncDisable = 2131296344;
            
            // aapt resource value: 0x7f090059
            public const int btnSyncNow = 2131296345;
            
            // aapt resource value: 0x7f09005a
            public const int btn_Arrow = 2131296346;
            
            // aapt resource value: 0x7f09005b
            public const int btn_ArrowDescription = 2131296347;
            
            // aapt resource value: 0x7f09005c
            public const int btn_ArrowNotes = 2131296348;
            
            // aapt resource value: 0x7f09005d
            public const int btn_ArrowPhotos = 2131296349;
            
            // aapt resource value: 0x7f090005
            public const int Btn_Clear = 2131296261;
            
            // aapt resource value: 0x7f090006
            public const int Btn_Save = 2131296262;
            
            // aapt resource value: 0x7f090060
            public const int buildingAssetList = 2131296352;
            
            // aapt resource value: 0x7f090061
            public const int buttonPanel = 2131296353;
            
            // aapt resource value: 0x7f090062
            public const int cancel_action = 2131296354;
            
            // aapt resource value: 0x7f090063
            public const int center = 2131296355;
            
            // aapt resource value: 0x7f090064
            public const int center_horizontal = 2131296356;
            
            // aapt resource value: 0x7f090065
            public const int center_vertical = 2131296357;
            
            // aapt resource value: 0x7f090066
            public const int checkbox = 2131296358;
            
            // aapt resource value: 0x7f090067
            public const int chronometer = 2131296359;
            
            // aapt resource value: 0x7f090068
            public const int ckBoxList = 2131296360;
            
            // aapt resource value: 0x7f090069
            public const int clip_horizontal = 2131296361;
            
            // aapt resource value: 0x7f09006a
            public const int clip_vertical = 2131296362;
            
            // aapt resource value: 0x7f09006b
            public const int collapseActionView = 2131296363;
            
            // aapt resource value: 0x7f090008
            public const int CompletedTask = 2131296264;
            
            // aapt resource value: 0x7f09006c
            public const int confirmLabel = 2131296364;
            
            // aapt resource value: 0x7f090009
            public const int ConfirmMessage = 2131296265;
            
            // aapt resource value: 0x7f09006d
            public const int contactList = 2131296365;
            
            // aapt resource value: 0x7f09000a
            public const int ContactTypes = 2131296266;
            
            // aapt resource value: 0x7f09006e
            public const int container = 2131296366;
            
            // aapt resource value: 0x7f09006f
            public const int contentFrame = 2131296367;
            
            // aapt resource value: 0x7f090070
            public const int contentPanel = 2131296368;
            
            // aapt resource value: 0x7f090071
            public const int coordinator = 2131296369;
            
            // aapt resource value: 0x7f090007
            public const int CTRL = 2131296263;
            
            // aapt resource value: 0x7f090072
            public const int custom = 2131296370;
            
            // aapt resource value: 0x7f090073
            public const int customPanel = 2131296371;

            // aapt resource value: 0x7f090074
            public const int datepicker = 2131296372;
            
            // aapt resource value: 0x7f090075
            public const int decor_content_parent = 2131296373;
            
            // aapt resource value: 0x7f090076
            public const int default_activity_button = 2131296374;
            
            // aapt resource value: 0x7f090077
            public const int design_bottom_sheet = 2131296375;
            
            // aapt resource value: 0x7f090078
            public const int design_menu_item_action_area = 2131296376;
            
            // aapt resource value: 0x7f090079
            public const int design_menu_item_action_area_stub = 2131296377;
            
            // aapt resource value: 0x7f09007a
            public const int design_menu_item_text = 2131296378;
            
            // aapt resource value: 0x7f09007b
            public const int design_navigation_view = 2131296379;
            
            // aapt resource value: 0x7f09007c
            public const int disableHome = 2131296380;
            
            // aapt resource value: 0x7f09007d
            public const int drawer_layout = 2131296381;
            
            // aapt resource value: 0x7f09000b
            public const int ECOption = 2131296267;
            
            // aapt resource value: 0x7f09007e
            public const int editTextComments = 2131296382;
            
            // aapt resource value: 0x7f09007f
            public const int editTextNotesContent = 2131296383;
            
            // aapt resource value: 0x7f090080
            public const int edit_query = 2131296384;

            // aapt resource value: 0x7f090081
            public const int edtTxt_Barcode = 2131296385;
            
            // aapt resource value: 0x7f090082
            public const int edtTxt_Name = 2131296386;
            
            // aapt resource value: 0x7f090083
            public const int edtTxt_SampleDate = 2131296387;
            
            // aapt resource value: 0x7f090084
            public const int edtTxt_SampleTime = 2131296388;
            
            // aapt resource value: 0x7f090085
            public const int edtTxt_Temperature = 2131296389;
            
            // aapt resource value: 0x7f090086
            public const int end = 2131296390;
            
            // aapt resource value: 0x7f090087
            public const int end_padder = 2131296391;
            
            // aapt resource value: 0x7f090088
            public const int enterAlways = 2131296392;
            
            // aapt resource value: 0x7f090089
            public const int enterAlwaysCollapsed = 2131296393;
            
            // aapt resource value: 0x7f09008a
            public const int errorLineAnalysisType = 2131296394;
            
            // aapt resource value: 0x7f09008b
            public const int errorLineAssetSpace = 2131296395;
            
            // aapt resource value: 0x7f09008c
            public const int errorLineAssetType = 2131296396;
            
            // aapt resource value: 0x7f09008d
            public const int errorLineBarcode = 2131296397;
            
            // aapt resource value: 0x7f09008e
            public const int errorLineEditText = 2131296398;
            
            // aapt resource value: 0x7f09008f
            public const int errorLineMatrixType = 2131296399;
            
            // aapt resource value: 0x7f090090
            public const int errorLineName = 2131296400;
            
            // aapt resource value: 0x7f090091
            public const int errorLineSampleDate = 2131296401;
            
            // aapt resource value: 0x7f090092
            public const int errorLineSampleTime = 2131296402;
            
            // aapt resource value: 0x7f090093
            public const int errorLineTemperature = 2131296403;
            
            // aapt resource value: 0x7f090094
            public const int errorText = 2131296404;
            
            // aapt resource value: 0x7f090095
            public const int errorTextView = 2131296405;
            
            // aapt resource value: 0x7f090096
            public const int exitUntilCollapsed = 2131296406;
            
            // aapt resource value: 0x7f090098
            public const int expandableListView = 2131296408;
            
            // aapt resource value: 0x7f090099
            public const int expanded_menu = 2131296409;
            
            // aapt resource value: 0x7f090097
            public const int expand_activities_button = 2131296407;
            
            // aapt resource value: 0x7f09009a
            public const int exportDB = 2131296410;

            // aapt resource value: 0x7f09009b
            public const int fab = 2131296411;
            
            // aapt resource value: 0x7f09009c
            public const int fabForward = 2131296412;
            
            // aapt resource value: 0x7f09009d
            public const int fill = 2131296413;
            
            // aapt resource value: 0x7f09009e
            public const int fill_horizontal = 2131296414;
            
            // aapt resource value: 0x7f09009f
            public const int fill_vertical = 2131296415;
            
            // aapt resource value: 0x7f0900a0
            public const int @fixed = 2131296416;
            
            // aapt resource value: 0x7f0900a1
            public const int forever = 2131296417;
            
            // aapt resource value: 0x7f09000d
            public const int ForgotPassword = 2131296269;
            
            // aapt resource value: 0x7f09000c
            public const int FUNCTION = 2131296268;
            
            // aapt resource value: 0x7f0900a2
            public const int galleryList = 2131296418;
            
            // aapt resource value: 0x7f0900a3
            public const int ghost_view = 2131296419;
            
            // aapt resource value: 0x7f0900a4
            public const int group = 2131296420;
            
            // aapt resource value: 0x7f0900a5
            public const int home = 2131296421;
            
            // aapt resource value: 0x7f0900a6
            public const int homeAsUp = 2131296422;
            
            // aapt resource value: 0x7f09000e
            public const int HomePageBaseLinearlayout = 2131296270;
            
            // aapt resource value: 0x7f09000f
            public const int HomePageNoRecordFound = 2131296271;
            
            // aapt resource value: 0x7f0900a7
            public const int icon = 2131296423;
            
            // aapt resource value: 0x7f0900a8
            public const int icon_group = 2131296424;
            
            // aapt resource value: 0x7f0900a9
            public const int ifRoom = 2131296425;
            
            // aapt resource value: 0x7f0900aa
            public const int image = 2131296426;
            
            // aapt resource value: 0x7f0900ab
            public const int imageBtnNoteSave = 2131296427;
            
            // aapt resource value: 0x7f0900ac
            public const int imageBtn_Cancel = 2131296428;
            
            // aapt resource value: 0x7f0900ad
            public const int imageBtn_Confirm = 2131296429;
            
            // aapt resource value: 0x7f0900ae
            public const int imageBtn_Delete = 2131296430;
            
            // aapt resource value: 0x7f0900af
            public const int imageBtn_Menu = 2131296431;
            
            // aapt resource value: 0x7f0900b0
            public const int imageBtn_Ok = 2131296432;
            
            // aapt resource value: 0x7f0900b1
            public const int imageBtn_Sample = 2131296433;
            
            // aapt resource value: 0x7f0900b2
            public const int imageBtn_Save = 2131296434;
            
            // aapt resource value: 0x7f0900b4
            public const int imageBtn_scanBarcode = 2131296436;
            
            // aapt resource value: 0x7f0900b3
            public const int imageBtn_Search = 2131296435;
            
            // aapt resource value: 0x7f0900b5
            public const int imageRow = 2131296437;
            
            // aapt resource value: 0x7f0900b6
            public const int imageView = 2131296438;
            
            // aapt resource value: 0x7f0900b7
            public const int imageView1 = 2131296439;
            
            // aapt resource value: 0x7f0900b8
            public const int imageViewCamera = 2131296440;
            
            // aapt resource value: 0x7f0900b9
            public const int imageViewNotes = 2131296441;
            
            // aapt resource value: 0x7f0900ba
            public const int img = 2131296442;
            
            // aapt resource value: 0x7f0900bb
            public const int imgArea = 2131296443;
            
            // aapt resource value: 0x7f0900bc
            public const int imgBuilding = 2131296444;
            
            // aapt resource value: 0x7f0900bd
            public const int imgCalendar = 2131296445;
            
            // aapt resource value: 0x7f0900be
            public const int imgCamera = 2131296446;
            
            // aapt resource value: 0x7f0900bf
            public const int imgClearBarcodeSearch = 2131296447;
            
            // aapt resource value: 0x7f0900c0
            public const int imgDownArrow = 2131296448;
            
            // aapt resource value: 0x7f0900c1
            public const int imgEnlarge = 2131296449;
            
            // aapt resource value: 0x7f0900c2
            public const int imgHealth = 2131296450;
            
            // aapt resource value: 0x7f0900c3
            public const int imgRecommendation = 2131296451;
            
            // aapt resource value: 0x7f0900c4
            public const int imgRightArrow = 2131296452;
            
            // aapt resource value: 0x7f0900c5
            public const int imgTaskStatus = 2131296453;
            
            // aapt resource value: 0x7f0900c6
            public const int info = 2131296454;
            
            // aapt resource value: 0x7f0900c7
            public const int italic = 2131296455;
            
            // aapt resource value: 0x7f0900c8
            public const int item_touch_helper_previous_elevation = 2131296456;
            
            // aapt resource value: 0x7f0900c9
            public const int ivGroupIndicator = 2131296457;
            
            // aapt resource value: 0x7f0900ca
            public const int largeLabel = 2131296458;
            
            // aapt resource value: 0x7f0900cb
            public const int layoutConfirmMessage = 2131296459;
            
            // aapt resource value: 0x7f0900cc
            public const int layoutDateRange = 2131296460;
            
            // aapt resource value: 0x7f0900d3
            public const int layoutforgetpwd = 2131296467;
            
            // aapt resource value: 0x7f0900cd
            public const int layoutHeaderDateRange = 2131296461;
            
            // aapt resource value: 0x7f0900d4
            public const int layoutlastUpdate = 2131296468;
            
            // aapt resource value: 0x7f0900ce
            public const int layoutObservation = 2131296462;
            
            // aapt resource value: 0x7f0900cf
            public const int layoutSettings = 2131296463;
            
            // aapt resource value: 0x7f0900d5
            public const int layoutstatus = 2131296469;
            
            // aapt resource value: 0x7f0900d0
            public const int layoutSync = 2131296464;
            
            // aapt resource value: 0x7f0900d1
            public const int layoutUpdate = 2131296465;
            
            // aapt resource value: 0x7f0900d2
            public const int layoutWifi = 2131296466;
            
            // aapt resource value: 0x7f0900d6
            public const int lblComments = 2131296470;
            
            // aapt resource value: 0x7f0900d7
            public const int lblInstruction = 2131296471;
            
            // aapt resource value: 0x7f0900de
            public const int lbllastsync = 2131296478;
            
            // aapt resource value: 0x7f0900df
            public const int lbllastsyncMsg = 2131296479;
            
            // aapt resource value: 0x7f0900d8
            public const int lblMsg = 2131296472;
            
            // aapt resource value: 0x7f0900d9
            public const int lblReason = 2131296473;
            
            // aapt resource value: 0x7f0900da
            public const int lblStatus = 2131296474;
            
            // aapt resource value: 0x7f0900db
            public const int lblStatusMsg = 2131296475;
            
            // aapt resource value: 0x7f0900dc
            public const int lblSyncSettings = 2131296476;
            
            // aapt resource value: 0x7f0900dd
            public const int lblWifiSettings = 2131296477;
            
            // aapt resource value: 0x7f0900e0
            public const int left = 2131296480;
            
            // aapt resource value: 0x7f0900e1
            public const int leftDrawerMenu = 2131296481;
            
            // aapt resource value: 0x7f0900e2
            public const int line1 = 2131296482;
            
            // aapt resource value: 0x7f0900e3
            public const int line3 = 2131296483;
            
            // aapt resource value: 0x7f0900e4
            public const int linearLayout = 2131296484;
            
            // aapt resource value: 0x7f0900e5
            public const int linearLayout1 = 2131296485;
            
            // aapt resource value: 0x7f0900e6
            public const int linearLayout2 = 2131296486;
            
            // aapt resource value: 0x7f0900e7
            public const int linearLayoutNoteList = 2131296487;
            
            // aapt resource value: 0x7f0900e8
            public const int linearLayoutPhotoList = 2131296488;
            
            // aapt resource value: 0x7f0900e9
            public const int linkSignIn = 2131296489;
            
            // aapt resource value: 0x7f090010
            public const int Lin_Signature = 2131296272;
            
            // aapt resource value: 0x7f0900ea
            public const int listMode = 2131296490;
            
            // aapt resource value: 0x7f0900eb
            public const int listViewAssets = 2131296491;
            
            // aapt resource value: 0x7f0900ec
            public const int listViewNotes = 2131296492;
            
            // aapt resource value: 0x7f0900ed
            public const int listViewTasks = 2131296493;
            
            // aapt resource value: 0x7f0900ee
            public const int list_item = 2131296494;
            
            // aapt resource value: 0x7f090011
            public const int Location = 2131296273;
            
            // aapt resource value: 0x7f090012
            public const int Login = 2131296274;
            
            // aapt resource value: 0x7f090013
            public const int Logo = 2131296275;
            
            // aapt resource value: 0x7f090014
            public const int Logo1 = 2131296276;
            
            // aapt resource value: 0x7f0900ef
            public const int lstDateRange = 2131296495;
            
            // aapt resource value: 0x7f0900f0
            public const int lstView_AssetRequests = 2131296496;
            
            // aapt resource value: 0x7f0900f1
            public const int lstView_Assets = 2131296497;
            
            // aapt resource value: 0x7f0900f2
            public const int main_content = 2131296498;
            
            // aapt resource value: 0x7f0900f3
            public const int masked = 2131296499;
            
            // aapt resource value: 0x7f0900f4
            public const int matrixType = 2131296500;
            
            // aapt resource value: 0x7f0900f5
            public const int media_actions = 2131296501;
            
            // aapt resource value: 0x7f0900f6
            public const int menu = 2131296502;
            
            // aapt resource value: 0x7f090016
            public const int Menu_Delete = 2131296278;
            
            // aapt resource value: 0x7f090017
            public const int Menu_Edit = 2131296279;
            
            // aapt resource value: 0x7f090018
            public const int Menu_Move = 2131296280;
            
            // aapt resource value: 0x7f0900f7
            public const int message = 2131296503;
            
            // aapt resource value: 0x7f090015
            public const int META = 2131296277;
            
            // aapt resource value: 0x7f0900f8
            public const int middle = 2131296504;
            
            // aapt resource value: 0x7f0900f9
            public const int mini = 2131296505;
            
            // aapt resource value: 0x7f090019
            public const int Msgbox = 2131296281;
            
            // aapt resource value: 0x7f0900fa
            public const int multiply = 2131296506;
            
            // aapt resource value: 0x7f0900fb
            public const int navigation_header_container = 2131296507;
            
            // aapt resource value: 0x7f0900fc
            public const int never = 2131296508;
            
            // aapt resource value: 0x7f09001a
            public const int NoAsset = 2131296282;
            
            // aapt resource value: 0x7f09001b
            public const int NoAssetRequests = 2131296283;
            
            // aapt resource value: 0x7f09001c
            public const int NoImage = 2131296284;
            
            // aapt resource value: 0x7f0900fd
            public const int none = 2131296509;
            
            // aapt resource value: 0x7f0900fe
            public const int normal = 2131296510;
            
            // aapt resource value: 0x7f09001d
            public const int NotesTempleteTextView = 2131296285;
            
            // aapt resource value: 0x7f0900ff
            public const int notification_background = 2131296511;
            
            // aapt resource value: 0x7f090100
            public const int notification_main_column = 2131296512;
            
            // aapt resource value: 0x7f090101
            public const int notification_main_column_container = 2131296513;
            
            // aapt resource value: 0x7f090102
            public const int observationLayout = 2131296514;
            
            // aapt resource value: 0x7f09001e
            public const int OrganisationText = 2131296286;
            
            // aapt resource value: 0x7f090103
            public const int parallax = 2131296515;
            
            // aapt resource value: 0x7f090104
            public const int parentPanel = 2131296516;
            
            // aapt resource value: 0x7f090105
            public const int parent_matrix = 2131296517;
            
            // aapt resource value: 0x7f09001f
            public const int Password = 2131296287;
            
            // aapt resource value: 0x7f090106
            public const int pin = 2131296518;
            
            // aapt resource value: 0x7f090020
            public const int Profile = 2131296288;
            
            // aapt resource value: 0x7f090107
            public const int progress_circular = 2131296519;
            
            // aapt resource value: 0x7f090108
            public const int progress_horizontal = 2131296520;
            
            // aapt resource value: 0x7f090109
            public const int radio = 2131296521;
            
            // aapt resource value: 0x7f090021
            public const int RadioButtonCustom = 2131296289;
            
            // aapt resource value: 0x7f09010a
            public const int radioGroup1 = 2131296522;
            
            // aapt resource value: 0x7f09010b
            public const int radioListGroup = 2131296523;

            // aapt resource value: 0x7f09010c
            public const int rbtnAutomatic = 2131296524;
            
            // aapt resource value: 0x7f09010d
            public const int rbtnManual = 2131296525;
            
            // aapt resource value: 0x7f09010e
            public const int rbtnNegative = 2131296526;
            
            // aapt resource value: 0x7f09010f
            public const int rbtnPositive = 2131296527;
            
            // aapt resource value: 0x7f090110
            public const int relativeFilterLayoutAssets = 2131296528;
            
            // aapt resource value: 0x7f090111
            public const int relativeLayoutObservation = 2131296529;

            // aapt resource value: 0x7f090112
            public const int right = 2131296530;
            
            // aapt resource value: 0x7f090113
            public const int right_icon = 2131296531;
            
            // aapt resource value: 0x7f090114
            public const int right_side = 2131296532;
            
            // aapt resource value: 0x7f090115
            public const int save_image_matrix = 2131296533;
            
            // aapt resource value: 0x7f090116
            public const int save_non_transition_alpha = 2131296534;
            
            // aapt resource value: 0x7f090117
            public const int save_scale_type = 2131296535;
            
            // aapt resource value: 0x7f090024
            public const int ScanBarcodeSearch = 2131296292;
            
            // aapt resource value: 0x7f090118
            public const int screen = 2131296536;
            
            // aapt resource value: 0x7f090119
            public const int scroll = 2131296537;
            
            // aapt resource value: 0x7f09011f
            public const int scrollable = 2131296543;
            
            // aapt resource value: 0x7f09011a
            public const int scrollIndicatorDown = 2131296538;
            
            // aapt resource value: 0x7f09011b
            public const int scrollIndicatorUp = 2131296539;
            
            // aapt resource value: 0x7f09011c
            public const int scrollView = 2131296540;
            
            // aapt resource value: 0x7f09011d
            public const int scrollView1 = 2131296541;
            
            // aapt resource value: 0x7f09011e
            public const int scrollViewRecom = 2131296542;
            
            // aapt resource value: 0x7f090120
            public const int search_badge = 2131296544;
            
            // aapt resource value: 0x7f090121
            public const int search_bar = 2131296545;
            
            // aapt resource value: 0x7f090122
            public const int search_button = 2131296546;
            
            // aapt resource value: 0x7f090123
            public const int search_close_btn = 2131296547;
            
            // aapt resource value: 0x7f090124
            public const int search_edit_frame = 2131296548;
            
            // aapt resource value: 0x7f090125
            public const int search_go_btn = 2131296549;
            
            // aapt resource value: 0x7f090126
            public const int search_mag_icon = 2131296550;
            
            // aapt resource value: 0x7f090127
            public const int search_plate = 2131296551;
            
            // aapt resource value: 0x7f090128
            public const int search_src_text = 2131296552;
            
            // aapt resource value: 0x7f090129
            public const int search_voice_btn = 2131296553;
            
            // aapt resource value: 0x7f09012a
            public const int select_dialog_listview = 2131296554;
            
            // aapt resource value: 0x7f090022
            public const int SHIFT = 2131296290;
            
            // aapt resource value: 0x7f09012b
            public const int shortcut = 2131296555;
            
            // aapt resource value: 0x7f09012c
            public const int showCustom = 2131296556;
            
            // aapt resource value: 0x7f09012d
            public const int showHome = 2131296557;
            
            // aapt resource value: 0x7f09012e
            public const int showTitle = 2131296558;
            
            // aapt resource value: 0x7f09012f
            public const int signouts = 2131296559;
            
            // aapt resource value: 0x7f090130
            public const int smallLabel = 2131296560;
            
            // aapt resource value: 0x7f090131
            public const int snackbar_action = 2131296561;
            
            // aapt resource value: 0x7f090132
            public const int snackbar_text = 2131296562;
            
            // aapt resource value: 0x7f090133
            public const int snap = 2131296563;
            
            // aapt resource value: 0x7f090134
            public const int space = 2131296564;
            
            // aapt resource value: 0x7f090025
            public const int Space = 2131296293;
            
            // aapt resource value: 0x7f090135
            public const int spacer = 2131296565;

            // aapt resource value: 0x7f090136
            public const int spinner = 2131296566;
            
            // aapt resource value: 0x7f090137
            public const int spinnerArea = 2131296567;
            
            // aapt resource value: 0x7f090138
            public const int spinnerBuilding = 2131296568;
            
            // aapt resource value: 0x7f090139
            public const int spinnerOrg = 2131296569;
            
            // aapt resource value: 0x7f09013a
            public const int spinnerReason = 2131296570;
            
            // aapt resource value: 0x7f090026
            public const int SpinnerText = 2131296294;
            
            // aapt resource value: 0x7f09013b
            public const int split_action_bar = 2131296571;
            
            // aapt resource value: 0x7f09013c
            public const int src_atop = 2131296572;
            
            // aapt resource value: 0x7f09013d
            public const int src_in = 2131296573;
            
            // aapt resource value: 0x7f09013e
            public const int src_over = 2131296574;
            
            // aapt resource value: 0x7f09013f
            public const int start = 2131296575;
            
            // aapt resource value: 0x7f090140
            public const int status_bar_latest_event_content = 2131296576;
            
            // aapt resource value: 0x7f090141
            public const int submenuarrow = 2131296577;
            
            // aapt resource value: 0x7f090142
            public const int submit_area = 2131296578;
            
            // aapt resource value: 0x7f090143
            public const int switchWifi = 2131296579;
            
            // aapt resource value: 0x7f090023
            public const int SYM = 2131296291;
            
            // aapt resource value: 0x7f090027
            public const int Sync = 2131296295;
            
            // aapt resource value: 0x7f090144
            public const int tabMode = 2131296580;
            
            // aapt resource value: 0x7f090028
            public const int TemplateCustom = 2131296296;
            
            // aapt resource value: 0x7f090145
            public const int text = 2131296581;
            
            // aapt resource value: 0x7f090146
            public const int text2 = 2131296582;
            
            // aapt resource value: 0x7f090153
            public const int textinput_counter = 2131296595;
            
            // aapt resource value: 0x7f090154
            public const int textinput_error = 2131296596;
            
            // aapt resource value: 0x7f090147
            public const int textSpacerNoButtons = 2131296583;
            
            // aapt resource value: 0x7f090148
            public const int textSpacerNoTitle = 2131296584;
            
            // aapt resource value: 0x7f090149
            public const int textView = 2131296585;
            
            // aapt resource value: 0x7f09014a
            public const int textView1 = 2131296586;
            
            // aapt resource value: 0x7f09014b
            public const int textView3 = 2131296587;
            
            // aapt resource value: 0x7f09014c
            public const int textViewCamera = 2131296588;
            
            // aapt resource value: 0x7f09014d
            public const int textViewNotes = 2131296589;
            
            // aapt resource value: 0x7f09014e
            public const int textViewSpace = 2131296590;
            
            // aapt resource value: 0x7f09014f
            public const int textView_AssetType = 2131296591;
            
            // aapt resource value: 0x7f090150
            public const int textView_Audit = 2131296592;
            
            // aapt resource value: 0x7f090151
            public const int textView_Error = 2131296593;
            
            // aapt resource value: 0x7f090152
            public const int text_input_password_toggle = 2131296594;
            
            // aapt resource value: 0x7f090155
            public const int time = 2131296597;
            
            // aapt resource value: 0x7f090156
            public const int title = 2131296598;
            
            // aapt resource value: 0x7f090157
            public const int titleDividerNoCustom = 2131296599;
            
            // aapt resource value: 0x7f090029
            public const int TitleText = 2131296297;
            
            // aapt resource value: 0x7f090158
            public const int title_template = 2131296600;
            
            // aapt resource value: 0x7f090159
            public const int toolbar = 2131296601;
            
            // aapt resource value: 0x7f09015a
            public const int top = 2131296602;
            
            // aapt resource value: 0x7f09015b
            public const int topPanel = 2131296603;
            
            // aapt resource value: 0x7f09015c
            public const int touch_outside = 2131296604;
            
            // aapt resource value: 0x7f09015d
            public const int tracker_container = 2131296605;
            
            // aapt resource value: 0x7f09015e
            public const int transition_current_scene = 2131296606;
            
            // aapt resource value: 0x7f09015f
            public const int transition_layout_save = 2131296607;
            
            // aapt resource value: 0x7f090160
            public const int transition_position = 2131296608;
            
            // aapt resource value: 0x7f090161
            public const int transition_scene_layoutid_cache = 2131296609;
            
            // aapt resource value: 0x7f090162
            public const int transition_transform = 2131296610;
            
            // aapt resource value: 0x7f090163
            public const int txtAnswer = 2131296611;
            
            // aapt resource value: 0x7f090164
            public const int txtAsset = 2131296612;
            
            // aapt resource value: 0x7f090165
            public const int txtAssetCnt = 2131296613;

            // aapt resource value: 0x7f090166
            public const int txtAuditDetailsLine = 2131296614;
            
            // aapt resource value: 0x7f090167
            public const int txtBack = 2131296615;

            // aapt resource value: 0x7f090168
            public const int txtBarcode = 2131296616;
            
            // aapt resource value: 0x7f090169
            public const int txtComment = 2131296617;
            
            // aapt resource value: 0x7f09016a
            public const int txtDateRange = 2131296618;
            
            // aapt resource value: 0x7f09016b
            public const int txtDescription = 2131296619;
            
            // aapt resource value: 0x7f09016c
            public const int txtHeader = 2131296620;
            
            // aapt resource value: 0x7f09016d
            public const int txtName = 2131296621;
            
            // aapt resource value: 0x7f09016e
            public const int txtNoAccessPhotoCount = 2131296622;
            
            // aapt resource value: 0x7f09016f
            public const int txtNoAsset = 2131296623;
            
            // aapt resource value: 0x7f090170
            public const int txtNoAssetRequest = 2131296624;
            
            // aapt resource value: 0x7f090171
            public const int txtNotesCount = 2131296625;
            
            // aapt resource value: 0x7f090172
            public const int txtPhotoCount = 2131296626;
            
            // aapt resource value: 0x7f090173
            public const int txtQuestion = 2131296627;
            
            // aapt resource value: 0x7f090174
            public const int txtRange = 2131296628;
            
            // aapt resource value: 0x7f090175
            public const int txtRangeItem = 2131296629;
            
            // aapt resource value: 0x7f090176
            public const int txtRecommendationCount = 2131296630;
            
            // aapt resource value: 0x7f090177
            public const int txtRemainderCount = 2131296631;
            
            // aapt resource value: 0x7f090178
            public const int txtSearchAssets = 2131296632;
            
            // aapt resource value: 0x7f090179
            public const int txtTitle = 2131296633;
            
            // aapt resource value: 0x7f09017a
            public const int txtUsername = 2131296634;
            
            // aapt resource value: 0x7f09017b
            public const int txtViewDueDate = 2131296635;
            
            // aapt resource value: 0x7f09017c
            public const int txtViewNoAccess = 2131296636;
            
            // aapt resource value: 0x7f09017d
            public const int txtViewObservations = 2131296637;
            
            // aapt resource value: 0x7f09017e
            public const int txtViewPriority = 2131296638;
            
            // aapt resource value: 0x7f09017f
            public const int txtViewTask = 2131296639;
            
            // aapt resource value: 0x7f090180
            public const int txtView_Area = 2131296640;
            
            // aapt resource value: 0x7f090182
            public const int txtView_Assets = 2131296642;
            
            // aapt resource value: 0x7f090181
            public const int txtView_AssetType = 2131296641;
            
            // aapt resource value: 0x7f090183
            public const int txtView_Barcode = 2131296643;
            
            // aapt resource value: 0x7f090184
            public const int txtView_Building = 2131296644;
            
            // aapt resource value: 0x7f090185
            public const int txtView_Site = 2131296645;
            
            // aapt resource value: 0x7f090186
            public const int txtView_Space = 2131296646;
            
            // aapt resource value: 0x7f09002a
            public const int Type = 2131296298;
            
            // aapt resource value: 0x7f090187
            public const int uniform = 2131296647;
            
            // aapt resource value: 0x7f090188
            public const int up = 2131296648;
            
            // aapt resource value: 0x7f090189
            public const int useLogo = 2131296649;
            
            // aapt resource value: 0x7f09018a
            public const int userDivider = 2131296650;
            
            // aapt resource value: 0x7f09018b
            public const int userImage = 2131296651;
            
            // aapt resource value: 0x7f09018c
            public const int username = 2131296652;
            
            // aapt resource value: 0x7f09002b
            public const int Username = 2131296299;
            
            // aapt resource value: 0x7f09018d
            public const int usernameEmail = 2131296653;
            
            // aapt resource value: 0x7f09018e
            public const int version = 2131296654;
            
            // aapt resource value: 0x7f09002c
            public const int Versions = 2131296300;
            
            // aapt resource value: 0x7f09018f
            public const int view_offset_helper = 2131296655;
            
            // aapt resource value: 0x7f090190
            public const int visible = 2131296656;
            
            // aapt resource value: 0x7f090191
            public const int withText = 2131296657;
            
            // aapt resource value: 0x7f090192
            public const int wrap_content = 2131296658;

            
            static Id() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        
        public partial class Integer {
            
            // aapt resource value: 0x7f0a0000
            public const int abc_config_activityDefaultDur = 2131361792;
            
            // aapt resource value: 0x7f0a0001
            public const int abc_config_activityShortDur = 2131361793;
            
            // aapt resource value: 0x7f0a0002
            public const int app_bar_elevation_anim_duration = 2131361794;
            
            // aapt resource value: 0x7f0a0003
            public const int bottom_sheet_slide_duration = 2131361795;
            
            // aapt resource value: 0x7f0a0004
            public const int cancel_button_image_alpha = 2131361796;
            
            // aapt resource value: 0x7f0a0005
            public const int config_tooltipAnimTime = 2131361797;
            
            // aapt resource value: 0x7f0a0006
            public const int design_snackbar_text_max_lines = 2131361798;
            
            // aapt resource value: 0x7f0a0007
            public const int hide_password_duration = 2131361799;
            
            // aapt resource value: 0x7f0a0008
            public const int show_password_duration = 2131361800;
            
            // aapt resource value: 0x7f0a0009
            public const int status_bar_notification_info_maxnum = 2131361801;
            
            static Integer() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Integer() {
            }
        }
        
        public partial class Layout {
            
            // aapt resource value: 0x7f0b0000
            public const int abc_action_bar_title_item = 2131427328;
            
            // aapt resource value: 0x7f0b0001
            public const int abc_action_bar_up_container = 2131427329;
            
            // aapt resource value: 0x7f0b0002
            public const int abc_action_bar_view_list_nav_layout = 2131427330;
            
            // aapt resource value: 0x7f0b0003
            public const int abc_action_menu_item_layout = 2131427331;
            
            // aapt resource value: 0x7f0b0004
            public const int abc_action_menu_layout = 2131427332;
            
            // aapt resource value: 0x7f0b0005
            public const int abc_action_mode_bar = 2131427333;
            
            // aapt resource value: 0x7f0b0006
            public const int abc_action_mode_close_item_material = 2131427334;
            
            // aapt resource value: 0x7f0b0007
            public const int abc_activity_chooser_view = 2131427335;
            
            // aapt resource value: 0x7f0b0008
            public const int abc_activity_chooser_view_list_item = 2131427336;
            
            // aapt resource value: 0x7f0b0009
            public const int abc_alert_dialog_button_bar_material = 2131427337;
            
            // aapt resource value: 0x7f0b000a
            public const int abc_alert_dialog_material = 2131427338;
            
            // aapt resource value: 0x7f0b000b
            public const int abc_alert_dialog_title_material = 2131427339;
            
            // aapt resource value: 0x7f0b000c
            public const int abc_dialog_title_material = 2131427340;
            
            // aapt resource value: 0x7f0b000d
            public const int abc_expanded_menu_layout = 2131427341;
            
            // aapt resource value: 0x7f0b000e
            public const int abc_list_menu_item_checkbox = 2131427342;
            
            // aapt resource value: 0x7f0b000f
            public const int abc_list_menu_item_icon = 2131427343;
            
            // aapt resource value: 0x7f0b0010
            public const int abc_list_menu_item_layout = 2131427344;
            
            // aapt resource value: 0x7f0b0011
            public const int abc_list_menu_item_radio = 2131427345;
            
            // aapt resource value: 0x7f0b0012
            public const int abc_popup_menu_header_item_layout = 2131427346;
            
            // aapt resource value: 0x7f0b0013
            public const int abc_popup_menu_item_layout = 2131427347;
            
            // aapt resource value: 0x7f0b0014
            public const int abc_screen_content_include = 2131427348;
            
            // aapt resource value: 0x7f0b0015
            public const int abc_screen_simple = 2131427349;
            
            // aapt resource value: 0x7f0b0016
            public const int abc_screen_simple_overlay_action_mode = 2131427350;
            
            // aapt resource value: 0x7f0b0017
            public const int abc_screen_toolbar = 2131427351;
            
            // aapt resource value: 0x7f0b0018
            public const int abc_search_dropdown_item_icons_2line = 2131427352;
            
            // aapt resource value: 0x7f0b0019
            public const int abc_search_view = 2131427353;
            
            // aapt resource value: 0x7f0b001a
            public const int abc_select_dialog_material = 2131427354;
            
            // aapt resource value: 0x7f0b001b
            public const int AccordionList = 2131427355;
            
            // aapt resource value: 0x7f0b001c
            public const int AccordionListItem = 2131427356;
            
            // aapt resource value: 0x7f0b001d
            public const int ActionBar = 2131427357;
            
            // aapt resource value: 0x7f0b001e
            public const int ActionToolBar = 2131427358;
            
            // aapt resource value: 0x7f0b001f
            public const int AssetBarcodesList = 2131427359;
            
            // aapt resource value: 0x7f0b0020
            public const int activity_asset_completion = 2131427360;
            
            // aapt resource value: 0x7f0b0021
            public const int AssetDetailsLayout = 2131427361;
            
            // aapt resource value: 0x7f0b0022
            public const int AssetDetailsPageCore = 2131427362;
            
            // aapt resource value: 0x7f0b0023
            public const int AssetListRow = 2131427363;
            
            // aapt resource value: 0x7f0b0024
            public const int AssetListRowMainPage = 2131427364;
            
            // aapt resource value: 0x7f0b0025
            public const int AssetListLayout = 2131427365;
            
            // aapt resource value: 0x7f0b0026
            public const int AssetTaskRowTemplate = 2131427366;
            
            // aapt resource value: 0x7f0b0027
            public const int CalendarSelection = 2131427367;
            
            // aapt resource value: 0x7f0b0028
            public const int ChangeClient = 2131427368;
            
            // aapt resource value: 0x7f0b0029
            public const int ContactType = 2131427369;
            
            // aapt resource value: 0x7f0b002a
            public const int CustomCheckBox = 2131427370;
            
            // aapt resource value: 0x7f0b002b
            public const int CustomDailog = 2131427371;
            
            // aapt resource value: 0x7f0b002c
            public const int CustomEditText = 2131427372;
            
            // aapt resource value: 0x7f0b002d
            public const int CustomRadioButton = 2131427373;
            
            // aapt resource value: 0x7f0b002e
            public const int CustomRadioButtonList = 2131427374;
            
            // aapt resource value: 0x7f0b002f
            public const int CustomRecommendationLabel = 2131427375;
            
            // aapt resource value: 0x7f0b0030
            public const int CustomSpinner = 2131427376;
            
            // aapt resource value: 0x7f0b0031
            public const int DateRange = 2131427377;
            
            // aapt resource value: 0x7f0b0032
            public const int DateRangeRow = 2131427378;
            
            // aapt resource value: 0x7f0b0033
            public const int design_bottom_navigation_item = 2131427379;
            
            // aapt resource value: 0x7f0b0034
            public const int design_bottom_sheet_dialog = 2131427380;
            
            // aapt resource value: 0x7f0b0035
            public const int design_layout_snackbar = 2131427381;
            
            // aapt resource value: 0x7f0b0036
            public const int design_layout_snackbar_include = 2131427382;
            
            // aapt resource value: 0x7f0b0037
            public const int design_layout_tab_icon = 2131427383;
            
            // aapt resource value: 0x7f0b0038
            public const int design_layout_tab_text = 2131427384;
            
            // aapt resource value: 0x7f0b0039
            public const int design_menu_item_action_area = 2131427385;
            
            // aapt resource value: 0x7f0b003a
            public const int design_navigation_item = 2131427386;
            
            // aapt resource value: 0x7f0b003b
            public const int design_navigation_item_header = 2131427387;
            
            // aapt resource value: 0x7f0b003c
            public const int design_navigation_item_separator = 2131427388;
            
            // aapt resource value: 0x7f0b003d
            public const int design_navigation_item_subheader = 2131427389;
            
            // aapt resource value: 0x7f0b003e
            public const int design_navigation_menu = 2131427390;
            
            // aapt resource value: 0x7f0b003f
            public const int design_navigation_menu_item = 2131427391;
            
            // aapt resource value: 0x7f0b0040
            public const int design_text_input_password_icon = 2131427392;
            
            // aapt resource value: 0x7f0b0041
            public const int DtRangePopup = 2131427393;
            
            // aapt resource value: 0x7f0b0042
            public const int FilterHeader = 2131427394;
            
            // aapt resource value: 0x7f0b0043
            public const int ForgotPassword = 2131427395;
            
            // aapt resource value: 0x7f0b0044
            public const int HomePage = 2131427396;
            
            // aapt resource value: 0x7f0b0045
            public const int HomepageHeader = 2131427397;
            
            // aapt resource value: 0x7f0b0046
            public const int Login = 2131427398;
            
            // aapt resource value: 0x7f0b0047
            public const int Main = 2131427399;
            
            // aapt resource value: 0x7f0b0048
            public const int MainMenuTemplate = 2131427400;
            
            // aapt resource value: 0x7f0b0049
            public const int MainToolBar = 2131427401;
            
            // aapt resource value: 0x7f0b004a
            public const int NoAccessAssetLayout = 2131427402;
            
            // aapt resource value: 0x7f0b004b
            public const int NoRecordFound = 2131427403;
            
            // aapt resource value: 0x7f0b004c
            public const int Note = 2131427404;
            
            // aapt resource value: 0x7f0b004d
            public const int NoteList = 2131427405;
            
            // aapt resource value: 0x7f0b004e
            public const int notification_action = 2131427406;
            
            // aapt resource value: 0x7f0b004f
            public const int notification_action_tombstone = 2131427407;
            
            // aapt resource value: 0x7f0b0050
            public const int notification_media_action = 2131427408;
            
            // aapt resource value: 0x7f0b0051
            public const int notification_media_cancel_action = 2131427409;
            
            // aapt resource value: 0x7f0b0052
            public const int notification_template_big_media = 2131427410;
            
            // aapt resource value: 0x7f0b0053
            public const int notification_template_big_media_custom = 2131427411;
            
            // aapt resource value: 0x7f0b0054
            public const int notification_template_big_media_narrow = 2131427412;
            
            // aapt resource value: 0x7f0b0055
            public const int notification_template_big_media_narrow_custom = 2131427413;
            
            // aapt resource value: 0x7f0b0056
            public const int notification_template_custom_big = 2131427414;
            
            // aapt resource value: 0x7f0b0057
            public const int notification_template_icon_group = 2131427415;
            
            // aapt resource value: 0x7f0b0058
            public const int notification_template_lines_media = 2131427416;
            
            // aapt resource value: 0x7f0b0059
            public const int notification_template_media = 2131427417;
            
            // aapt resource value: 0x7f0b005a
            public const int notification_template_media_custom = 2131427418;
            
            // aapt resource value: 0x7f0b005b
            public const int notification_template_part_chronometer = 2131427419;
            
            // aapt resource value: 0x7f0b005c
            public const int notification_template_part_time = 2131427420;
            
            // aapt resource value: 0x7f0b005d
            public const int ParentLayout = 2131427421;
            
            // aapt resource value: 0x7f0b005e
            public const int PhotoList = 2131427422;
            
            // aapt resource value: 0x7f0b005f
            public const int PhotoListRow = 2131427423;
            
            // aapt resource value: 0x7f0b0060
            public const int PhotoView = 2131427424;
            
            // aapt resource value: 0x7f0b0061
            public const int ProfilePicture = 2131427425;
            
            // aapt resource value: 0x7f0b0062
            public const int SamplesTaken = 2131427426;
            
            // aapt resource value: 0x7f0b0063
            public const int select_dialog_item_material = 2131427427;
            
            // aapt resource value: 0x7f0b0064
            public const int select_dialog_multichoice_material = 2131427428;
            
            // aapt resource value: 0x7f0b0065
            public const int select_dialog_singlechoice_material = 2131427429;
            
            // aapt resource value: 0x7f0b0066
            public const int SignaturePad = 2131427430;
            
            // aapt resource value: 0x7f0b0067
            public const int SpinnerItem = 2131427431;

            // aapt resource value: 0x7f0b0068
            public const int support_simple_spinner_dropdown_item = 2131427432;
            
            // aapt resource value: 0x7f0b0069
            public const int Synchronize = 2131427433;
            
            // aapt resource value: 0x7f0b006a
            public const int TaskNoAccess = 2131427434;
            
            // aapt resource value: 0x7f0b006b
            public const int TaskSignature = 2131427435;
            
            // aapt resource value: 0x7f0b006c
            public const int TempleteNoteList = 2131427436;
            
            // aapt resource value: 0x7f0b006d
            public const int tooltip = 2131427437;
            
            // aapt resource value: 0x7f0b006e
            public const int Version = 2131427438;
            
            // aapt resource value: 0x7f0b006f
            public const int WhiteDivider = 2131427439;
            
            // aapt resource value: 0x7f0b0070
            public const int zxingscanneractivitylayout = 2131427440;
            
            // aapt resource value: 0x7f0b0071
            public const int zxingscannerfragmentlayout = 2131427441;
            
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public partial class Menu {
            
            // aapt resource value: 0x7f0c0000
            public const int AssetMenuList = 2131492864;
            
            // aapt resource value: 0x7f0c0002
            public const int MenuList = 2131492866;
            
            // aapt resource value: 0x7f0c0001
            public const int Menu_AssetDetailPage = 2131492865;
            
            // aapt resource value: 0x7f0c0003
            public const int syncMenu = 2131492867;
            
            static Menu() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu() {
            }
        }
        
        public partial class Mipmap {
            
            // aapt resource value: 0x7f0d0000
            public const int amber_add_new = 2131558400;
            
            // aapt resource value: 0x7f0d0001
            public const int amber_icon = 2131558401;
            
            // aapt resource value: 0x7f0d0002
            public const int arrow_back = 2131558402;
            
            // aapt resource value: 0x7f0d0003
            public const int arrow_forward = 2131558403;
            
            // aapt resource value: 0x7f0d0004
            public const int asset_complete = 2131558404;
            
            // aapt resource value: 0x7f0d0005
            public const int asset_inprogress = 2131558405;
            
            // aapt resource value: 0x7f0d0006
            public const int asset_ready = 2131558406;
            
            // aapt resource value: 0x7f0d0007
            public const int bluegrey_add_new = 2131558407;
            
            // aapt resource value: 0x7f0d0008
            public const int bluegrey_icon = 2131558408;
            
            // aapt resource value: 0x7f0d0009
            public const int burgundy_add_new = 2131558409;
            
            // aapt resource value: 0x7f0d000a
            public const int burgundy_icon = 2131558410;
            
            // aapt resource value: 0x7f0d000b
            public const int chevron_right = 2131558411;
            
            // aapt resource value: 0x7f0d000c
            public const int close = 2131558412;
            
            // aapt resource value: 0x7f0d000d
            public const int filter = 2131558413;
            
            // aapt resource value: 0x7f0d000e
            public const int gps = 2131558414;
            
            // aapt resource value: 0x7f0d000f
            public const int green_add_new = 2131558415;
            
            // aapt resource value: 0x7f0d0010
            public const int green_icon = 2131558416;
            
            // aapt resource value: 0x7f0d0011
            public const int grey_back = 2131558417;
            
            // aapt resource value: 0x7f0d0012
            public const int health_amber = 2131558418;
            
            // aapt resource value: 0x7f0d0013
            public const int health_green = 2131558419;
            
            // aapt resource value: 0x7f0d0014
            public const int health_red = 2131558420;
            
            // aapt resource value: 0x7f0d0015
            public const int key_down = 2131558421;
            
            // aapt resource value: 0x7f0d0016
            public const int key_up = 2131558422;
            
            // aapt resource value: 0x7f0d0017
            public const int lightblue_add_new = 2131558423;
            
            // aapt resource value: 0x7f0d0018
            public const int lightblue_icon = 2131558424;
            
            // aapt resource value: 0x7f0d0019
            public const int login_email = 2131558425;
            
            // aapt resource value: 0x7f0d001a
            public const int login_password = 2131558426;
            
            // aapt resource value: 0x7f0d001b
            public const int login_user = 2131558427;
            
            // aapt resource value: 0x7f0d001c
            public const int logo_icons_white = 2131558428;
            
            // aapt resource value: 0x7f0d001d
            public const int logo_splash = 2131558429;
            
            // aapt resource value: 0x7f0d001e
            public const int logo_splash_assetauditor = 2131558430;
            
            // aapt resource value: 0x7f0d001f
            public const int logo_splash_legionellamonitoring = 2131558431;
            
            // aapt resource value: 0x7f0d0020
            public const int logo_splash_taskmanager = 2131558432;
            
            // aapt resource value: 0x7f0d0021
            public const int menu_barcode = 2131558433;
            
            // aapt resource value: 0x7f0d0022
            public const int menu_bulktask = 2131558434;
            
            // aapt resource value: 0x7f0d0023
            public const int menu_changeclient = 2131558435;
            
            // aapt resource value: 0x7f0d0024
            public const int menu_manageloc = 2131558436;
            
            // aapt resource value: 0x7f0d0025
            public const int menu_riskassess = 2131558437;
            
            // aapt resource value: 0x7f0d0026
            public const int menu_settings = 2131558438;
            
            // aapt resource value: 0x7f0d0027
            public const int menu_signature = 2131558439;
            
            // aapt resource value: 0x7f0d0028
            public const int menu_signout = 2131558440;
            
            // aapt resource value: 0x7f0d0029
            public const int menu_sync = 2131558441;
            
            // aapt resource value: 0x7f0d002a
            public const int more_vertical = 2131558442;
            
            // aapt resource value: 0x7f0d002c
            public const int notes = 2131558444;
            
            // aapt resource value: 0x7f0d002b
            public const int no_access = 2131558443;
            
            // aapt resource value: 0x7f0d002d
            public const int observations = 2131558445;
            
            // aapt resource value: 0x7f0d002e
            public const int photos = 2131558446;
            
            // aapt resource value: 0x7f0d002f
            public const int property_complete = 2131558447;
            
            // aapt resource value: 0x7f0d0030
            public const int property_inprogress = 2131558448;
            
            // aapt resource value: 0x7f0d0031
            public const int property_ready = 2131558449;
            
            // aapt resource value: 0x7f0d0032
            public const int red_add_new = 2131558450;
            
            // aapt resource value: 0x7f0d0033
            public const int red_icon = 2131558451;
            
            // aapt resource value: 0x7f0d0034
            public const int search = 2131558452;
            
            // aapt resource value: 0x7f0d0035
            public const int search_white = 2131558453;
            
            // aapt resource value: 0x7f0d0036
            public const int splash_city = 2131558454;
            
            // aapt resource value: 0x7f0d0037
            public const int sync_black = 2131558455;
            
            // aapt resource value: 0x7f0d0038
            public const int sync_white = 2131558456;
            
            // aapt resource value: 0x7f0d0039
            public const int task_complete = 2131558457;
            
            // aapt resource value: 0x7f0d003a
            public const int task_inprogress = 2131558458;
            
            // aapt resource value: 0x7f0d003b
            public const int task_ready = 2131558459;
            
            // aapt resource value: 0x7f0d003c
            public const int tick = 2131558460;
            
            // aapt resource value: 0x7f0d003d
            public const int tick_mark_green = 2131558461;
            
            static Mipmap() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap() {
            }
        }

        public partial class String {
            
            // aapt resource value: 0x7f0e0002
            public const int abc_action_bar_home_description = 2131623938;
            
            // aapt resource value: 0x7f0e0003
            public const int abc_action_bar_home_description_format = 2131623939;
            
            // aapt resource value: 0x7f0e0004
            public const int abc_action_bar_home_subtitle_description_format = 2131623940;
            
            // aapt resource value: 0x7f0e0005
            public const int abc_action_bar_up_description = 2131623941;
            
            // aapt resource value: 0x7f0e0006
            public const int abc_action_menu_overflow_description = 2131623942;
            
            // aapt resource value: 0x7f0e0007
            public const int abc_action_mode_done = 2131623943;
            
            // aapt resource value: 0x7f0e0009
            public const int abc_activitychooserview_choose_application = 2131623945;
            
            // aapt resource value: 0x7f0e0008
            public const int abc_activity_chooser_view_see_all = 2131623944;
            
            // aapt resource value: 0x7f0e000a
            public const int abc_capital_off = 2131623946;
            
            // aapt resource value: 0x7f0e000b
            public const int abc_capital_on = 2131623947;
            
            // aapt resource value: 0x7f0e000c
            public const int abc_font_family_body_1_material = 2131623948;
            
            // aapt resource value: 0x7f0e000d
            public const int abc_font_family_body_2_material = 2131623949;
            
            // aapt resource value: 0x7f0e000e
            public const int abc_font_family_button_material = 2131623950;
            
            // aapt resource value: 0x7f0e000f
            public const int abc_font_family_caption_material = 2131623951;
            
            // aapt resource value: 0x7f0e0010
            public const int abc_font_family_display_1_material = 2131623952;
            
            // aapt resource value: 0x7f0e0011
            public const int abc_font_family_display_2_material = 2131623953;
            
            // aapt resource value: 0x7f0e0012
            public const int abc_font_family_display_3_material = 2131623954;
            
            // aapt resource value: 0x7f0e0013
            public const int abc_font_family_display_4_material = 2131623955;
            
            // aapt resource value: 0x7f0e0014
            public const int abc_font_family_headline_material = 2131623956;
            
            // aapt resource value: 0x7f0e0015
            public const int abc_font_family_menu_material = 2131623957;
            
            // aapt resource value: 0x7f0e0016
            public const int abc_font_family_subhead_material = 2131623958;
            
            // aapt resource value: 0x7f0e0017
            public const int abc_font_family_title_material = 2131623959;
            
            // aapt resource value: 0x7f0e0019
            public const int abc_searchview_description_clear = 2131623961;
            
            // aapt resource value: 0x7f0e001a
            public const int abc_searchview_description_query = 2131623962;
            
            // aapt resource value: 0x7f0e001b
            public const int abc_searchview_description_search = 2131623963;
            
            // aapt resource value: 0x7f0e001c
            public const int abc_searchview_description_submit = 2131623964;
            
            // aapt resource value: 0x7f0e001d
            public const int abc_searchview_description_voice = 2131623965;
            
            // aapt resource value: 0x7f0e0018
            public const int abc_search_hint = 2131623960;
            
            // aapt resource value: 0x7f0e001e
            public const int abc_shareactionprovider_share_with = 2131623966;
            
            // aapt resource value: 0x7f0e001f
            public const int abc_shareactionprovider_share_with_application = 2131623967;
            
            // aapt resource value: 0x7f0e0020
            public const int abc_toolbar_collapse_description = 2131623968;
            
            // aapt resource value: 0x7f0e0021
            public const int appbar_scrolling_view_behavior = 2131623969;
            
            // aapt resource value: 0x7f0e0000
            public const int ApplicationName = 2131623936;
            
            // aapt resource value: 0x7f0e0022
            public const int area_prompt = 2131623970;
            
            // aapt resource value: 0x7f0e0023
            public const int bottom_sheet_behavior = 2131623971;
            
            // aapt resource value: 0x7f0e0024
            public const int building_prompt = 2131623972;
            
            // aapt resource value: 0x7f0e0025
            public const int character_counter_pattern = 2131623973;
            
            // aapt resource value: 0x7f0e0026
            public const int drawer_close = 2131623974;
            
            // aapt resource value: 0x7f0e0027
            public const int drawer_open = 2131623975;
            
            // aapt resource value: 0x7f0e0001
            public const int Hello = 2131623937;
            
            // aapt resource value: 0x7f0e0028
            public const int password_toggle_content_description = 2131623976;
            
            // aapt resource value: 0x7f0e0029
            public const int path_password_eye = 2131623977;
            
            // aapt resource value: 0x7f0e002a
            public const int path_password_eye_mask_strike_through = 2131623978;
            
            // aapt resource value: 0x7f0e002b
            public const int path_password_eye_mask_visible = 2131623979;
            
            // aapt resource value: 0x7f0e002c
            public const int path_password_strike_through = 2131623980;
            
            // aapt resource value: 0x7f0e002d
            public const int search_menu_title = 2131623981;
            
            // aapt resource value: 0x7f0e002e
            public const int site_prompt = 2131623982;
            
            // aapt resource value: 0x7f0e002f
            public const int status_bar_notification_info_overflow = 2131623983;
            
            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
    }
}
#pragma warning restore 1591
