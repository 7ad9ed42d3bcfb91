#pragma warning disable 1591

namespace BXMobileClientFramework {
	
	
	/// <summary>
	///  Fake class to mirror the Android resource class
	///  This is part of the design time binding solution
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}


		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Color {
			// aapt resource value: 0x7f040018
			public static int actionbar_pop_up_menu_background = 2130968600;
			
			// aapt resource value: 0x7f040017
			public static int actionbar_selected_background = 2130968599;
			
			// aapt resource value: 0x7f040000
			public static int activity_background = 2130968576;
			
			// aapt resource value: 0x7f040001
			public static int activity_fore = 2130968577;
			
			// aapt resource value: 0x7f040002
			public static int activity_title = 2130968578;
			
			// aapt resource value: 0x7f040014
			public static int button_background = 2130968596;
			
			// aapt resource value: 0x7f040011
			public static int button_border = 2130968593;
			
			// aapt resource value: 0x7f040016
			public static int button_disabled_background = 2130968598;
			
			// aapt resource value: 0x7f040013
			public static int button_disabled_border = 2130968595;
			
			// aapt resource value: 0x7f040010
			public static int button_disabled_foreground = 2130968592;
			
			// aapt resource value: 0x7f04000e
			public static int button_foreground = 2130968590;
			
			// aapt resource value: 0x7f040015
			public static int button_pressed_background = 2130968597;
			
			// aapt resource value: 0x7f040012
			public static int button_pressed_border = 2130968594;
			
			// aapt resource value: 0x7f04000f
			public static int button_pressed_foreground = 2130968591;
			
			// aapt resource value: 0x7f040019
			public static int dialog_title_background_normal = 2130968601;
			
			// aapt resource value: 0x7f04001a
			public static int dialog_title_divider = 2130968602;
			
			// aapt resource value: 0x7f040008
			public static int edittext_background = 2130968584;
			
			// aapt resource value: 0x7f04000a
			public static int edittext_background_disabled = 2130968586;
			
			// aapt resource value: 0x7f040009
			public static int edittext_background_selected = 2130968585;
			
			// aapt resource value: 0x7f04000b
			public static int edittext_border = 2130968587;
			
			// aapt resource value: 0x7f04000c
			public static int edittext_border_focused = 2130968588;
			
			// aapt resource value: 0x7f04000d
			public static int edittext_fore = 2130968589;
			
			// aapt resource value: 0x7f040022
			public static int label_underline = 2130968610;
			
			// aapt resource value: 0x7f040003
			public static int listview_background_normal = 2130968579;
			
			// aapt resource value: 0x7f040004
			public static int listview_background_selected = 2130968580;
			
			// aapt resource value: 0x7f040006
			public static int listview_border = 2130968582;
			
			// aapt resource value: 0x7f040005
			public static int listview_divider = 2130968581;
			
			// aapt resource value: 0x7f040007
			public static int listview_fore = 2130968583;
			
			// aapt resource value: 0x7f04001c
			public static int mainmenu_background_normal = 2130968604;
			
			// aapt resource value: 0x7f04001b
			public static int mainmenu_background_selected = 2130968603;
			
			// aapt resource value: 0x7f04001d
			public static int mainmenu_border = 2130968605;
			
			// aapt resource value: 0x7f040020
			public static int switch_thumb_background_background_normal = 2130968608;
			
			// aapt resource value: 0x7f04001e
			public static int switch_thumb_background_disabled = 2130968606;
			
			// aapt resource value: 0x7f04001f
			public static int switch_thumb_background_selected = 2130968607;
			
			// aapt resource value: 0x7f040021
			public static int switch_thumb_border = 2130968609;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Dimension {
			
			// aapt resource value: 0x7f050000
			public static int font_size_normal = 2131034112;
			
			// aapt resource value: 0x7f050001
			public static int font_size_small = 2131034113;
			
			// aapt resource value: 0x7f050006
			public static int margin_extra_large = 2131034118;
			
			// aapt resource value: 0x7f05000a
			public static int margin_extra_small = 2131034122;
			
			// aapt resource value: 0x7f050007
			public static int margin_large = 2131034119;
			
			// aapt resource value: 0x7f050008
			public static int margin_normal = 2131034120;
			
			// aapt resource value: 0x7f050009
			public static int margin_small = 2131034121;
			
			// aapt resource value: 0x7f050002
			public static int padding_large = 2131034114;
			
			// aapt resource value: 0x7f050005
			public static int padding_listview = 2131034117;
			
			// aapt resource value: 0x7f050003
			public static int padding_normal = 2131034115;
			
			// aapt resource value: 0x7f050004
			public static int padding_small = 2131034116;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public static int action_button_overflow_white = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int actionbar_item_background = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int actionbar_tab_background = 2130837506;
			
			// aapt resource value: 0x7f020003
			public static int background_actionbar = 2130837507;
			
			// aapt resource value: 0x7f020004
			public static int background_dialog_header = 2130837508;
			
			// aapt resource value: 0x7f020005
			public static int button = 2130837509;
			
			// aapt resource value: 0x7f020006
			public static int button_background_disabled = 2130837510;
			
			// aapt resource value: 0x7f020007
			public static int button_background_normal = 2130837511;
			
			// aapt resource value: 0x7f020008
			public static int button_background_pressed = 2130837512;
			
			// aapt resource value: 0x7f020009
			public static int icon_arrowdown = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public static int icon_arrowright = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public static int icon_arrowup = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public static int icon_arrowyellow = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public static int icon_calendar = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public static int icon_camera = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public static int icon_cancel = 2130837519;
			
			// aapt resource value: 0x7f020010
			public static int icon_clock = 2130837520;
			
			// aapt resource value: 0x7f020011
			public static int icon_email = 2130837521;
			
			// aapt resource value: 0x7f020012
			public static int icon_email_white = 2130837522;
			
			// aapt resource value: 0x7f020013
			public static int icon_error = 2130837523;
			
			// aapt resource value: 0x7f020014
			public static int icon_help = 2130837524;
			
			// aapt resource value: 0x7f020015
			public static int icon_info = 2130837525;
			
			// aapt resource value: 0x7f020016
			public static int icon_location = 2130837526;
			
			// aapt resource value: 0x7f020017
			public static int icon_picker = 2130837527;
			
			// aapt resource value: 0x7f020018
			public static int icon_refresh = 2130837528;
			
			// aapt resource value: 0x7f020019
			public static int icon_search = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public static int icon_telephone = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public static int icon_warning = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public static int icon_web = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public static int itemselector_background = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public static int label_background = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public static int listview_background = 2130837535;
			
			// aapt resource value: 0x7f020020
			public static int listview_item_background = 2130837536;
			
			// aapt resource value: 0x7f020021
			public static int mainmenu_background = 2130837537;
			
			// aapt resource value: 0x7f020022
			public static int mainmenu_item_background = 2130837538;
			
			// aapt resource value: 0x7f020023
			public static int spinner_item_custom = 2130837539;
			
			// aapt resource value: 0x7f020024
			public static int static_text_background = 2130837540;
			
			// aapt resource value: 0x7f020025
			public static int switch_thumb_background = 2130837541;
			
			// aapt resource value: 0x7f020026
			public static int text_background = 2130837542;
			
			// aapt resource value: 0x7f020027
			public static int toast_error_background = 2130837543;
			
			// aapt resource value: 0x7f020028
			public static int toast_info_background = 2130837544;
			
			// aapt resource value: 0x7f020029
			public static int toast_warning_background = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public static int up_indicator_white = 2130837546;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f080009
			public static int Button1 = 2131230729;
			
			// aapt resource value: 0x7f08000a
			public static int Button2 = 2131230730;
			
			// aapt resource value: 0x7f080005
			public static int ButtonCancel = 2131230725;
			
			// aapt resource value: 0x7f080004
			public static int ButtonOK = 2131230724;
			
			// aapt resource value: 0x7f080011
			public static int CheckBoxCustomized = 2131230737;
			
			// aapt resource value: 0x7f080001
			public static int CustomizationLayout = 2131230721;
			
			// aapt resource value: 0x7f080003
			public static int DatePicker = 2131230723;
			
			// aapt resource value: 0x7f080000
			public static int DetailsLayout = 2131230720;
			
			// aapt resource value: 0x7f080012
			public static int ExpandableListControls = 2131230738;
			
			// aapt resource value: 0x7f080002
			public static int ExtraInfoLayout = 2131230722;
			
			// aapt resource value: 0x7f080007
			public static int ImageIcon = 2131230727;
			
			// aapt resource value: 0x7f080013
			public static int ListEvents = 2131230739;
			
			// aapt resource value: 0x7f08000c
			public static int PlaceHolder = 2131230732;
			
			// aapt resource value: 0x7f080010
			public static int TextEventName = 2131230736;
			
			// aapt resource value: 0x7f080006
			public static int TextHeader = 2131230726;
			
			// aapt resource value: 0x7f080008
			public static int TextMessage = 2131230728;
			
			// aapt resource value: 0x7f08000d
			public static int TextParameterName = 2131230733;
			
			// aapt resource value: 0x7f08000e
			public static int TextParameterType = 2131230734;
			
			// aapt resource value: 0x7f08000f
			public static int TextParameterValue = 2131230735;
			
			// aapt resource value: 0x7f08000b
			public static int TimePicker = 2131230731;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public static int CustomizationHelper = 2130903040;
			
			// aapt resource value: 0x7f030001
			public static int Dialog_DatePicker = 2130903041;
			
			// aapt resource value: 0x7f030002
			public static int Dialog_MessageBox_Framework = 2130903042;
			
			// aapt resource value: 0x7f030003
			public static int Dialog_TimePicker = 2130903043;
			
			// aapt resource value: 0x7f030004
			public static int Row_CustomizationControl = 2130903044;
			
			// aapt resource value: 0x7f030005
			public static int Row_CustomizationEvent = 2130903045;
			
			// aapt resource value: 0x7f030006
			public static int Screen_ControlCustomizationAssist = 2130903046;
			
			// aapt resource value: 0x7f030007
			public static int Screen_CustomizationExternalDataScreen = 2130903047;
			
			// aapt resource value: 0x7f030008
			public static int Screen_EventCustomizationAssist = 2130903048;
			
			// aapt resource value: 0x7f030009
			public static int SubRow_CustomizationControl = 2130903049;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}

		public partial class String {			
			// aapt resource value: 0x7f060012
			public static int Alert = 2131099666;
			
			// aapt resource value: 0x7f060009
			public static int Cancel = 2131099657;
			
			// aapt resource value: 0x7f06000a
			public static int ChooseADate = 2131099658;
			
			// aapt resource value: 0x7f06000b
			public static int ChooseATime = 2131099659;
			
			// aapt resource value: 0x7f060002
			public static int Customization = 2131099650;
			
			// aapt resource value: 0x7f060003
			public static int CustomizationAssist = 2131099651;
			
			// aapt resource value: 0x7f060006
			public static int CustomizationScreenTabFirst = 2131099654;
			
			// aapt resource value: 0x7f060007
			public static int CustomizationScreenTabSecond = 2131099655;
			
			// aapt resource value: 0x7f060005
			public static int Demo = 2131099653;
			
			// aapt resource value: 0x7f06000c
			public static int Error = 2131099660;
			
			// aapt resource value: 0x7f060010
			public static int Information = 2131099664;
			
			// aapt resource value: 0x7f06000f
			public static int Loading = 2131099663;
			
			// aapt resource value: 0x7f060013
			public static int No = 2131099667;
			
			// aapt resource value: 0x7f060004
			public static int Offline = 2131099652;
			
			// aapt resource value: 0x7f060008
			public static int Ok = 2131099656;
			
			// aapt resource value: 0x7f060015
			public static int Phonenumber = 2131099669;
			
			// aapt resource value: 0x7f060001
			public static int SendLog = 2131099649;
			
			// aapt resource value: 0x7f060000
			public static int SendLogToSupport = 2131099648;
			
			// aapt resource value: 0x7f06000d
			public static int SignatureCaptionText = 2131099661;
			
			// aapt resource value: 0x7f06000e
			public static int SignaturePromptText = 2131099662;
			
			// aapt resource value: 0x7f060016
			public static int SimpleWorkTimeMode = 2131099670;
			
			// aapt resource value: 0x7f060011
			public static int Warning = 2131099665;
			
			// aapt resource value: 0x7f060014
			public static int Yes = 2131099668;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}

		public partial class Style {
			
			// aapt resource value: 0x7f070007
			public static int actionbar_default = 2131165191;

			// aapt resource value: 0x7f070005
			public static int actionbar_overflow_button = 2131165189;

			// aapt resource value: 0x7f070008
			public static int actionbar_textstyle = 2131165192;

			// aapt resource value: 0x7f070004
			public static int activity_animation = 2131165188;

			// aapt resource value: 0x7f070036
			public static int background_custom_alert = 2131165238;

			// aapt resource value: 0x7f070014
			public static int bx_button = 2131165204;

			// aapt resource value: 0x7f070016
			public static int bx_button_next = 2131165206;

			// aapt resource value: 0x7f070015
			public static int bx_button_smalltext = 2131165205;

			// aapt resource value: 0x7f070017
			public static int bx_button_smalltext_next = 2131165207;

			// aapt resource value: 0x7f070025
			public static int bx_checkbox = 2131165221;

			// aapt resource value: 0x7f070010
			public static int bx_edittext = 2131165200;

			// aapt resource value: 0x7f070011
			public static int bx_edittext_small = 2131165201;

			// aapt resource value: 0x7f070013
			public static int bx_itemselector = 2131165203;

			// aapt resource value: 0x7f070012
			public static int bx_photo = 2131165202;

			// aapt resource value: 0x7f07003d
			public static int bx_spinner = 2131165245;

			// aapt resource value: 0x7f07001a
			public static int customization_layout = 2131165210;

			// aapt resource value: 0x7f070037
			public static int default_date_picker = 2131165239;

			// aapt resource value: 0x7f07003b
			public static int default_switch = 2131165243;

			// aapt resource value: 0x7f07003c
			public static int default_switch_small = 2131165244;

			// aapt resource value: 0x7f070038
			public static int default_time_picker = 2131165240;

			// aapt resource value: 0x7f070034
			public static int dialog_content_layout = 2131165236;

			// aapt resource value: 0x7f070035
			public static int dialog_custom_alert = 2131165237;

			// aapt resource value: 0x7f070031
			public static int dialog_layout = 2131165233;

			// aapt resource value: 0x7f070032
			public static int dialog_text_title = 2131165234;

			// aapt resource value: 0x7f070033
			public static int dialog_title_divider = 2131165235;

			// aapt resource value: 0x7f07001b
			public static int horizontal_layout = 2131165211;
			
			// aapt resource value: 0x7f07001d
			public static int horizontal_layout_buttons = 2131165213;
			
			// aapt resource value: 0x7f07001c
			public static int horizontal_layout_next = 2131165212;
			
			// aapt resource value: 0x7f070009
			public static int label_textview = 2131165193;
			
			// aapt resource value: 0x7f07000a
			public static int label_textview_small = 2131165194;
			
			// aapt resource value: 0x7f07001f
			public static int listview_header = 2131165215;
			
			// aapt resource value: 0x7f070020
			public static int listview_header_spinner = 2131165216;
			
			// aapt resource value: 0x7f070019
			public static int main_layout = 2131165209;
			
			// aapt resource value: 0x7f070024
			public static int multiple_choice_listview = 2131165220;
			
			// aapt resource value: 0x7f07000b
			public static int normal_textview = 2131165195;
			
			// aapt resource value: 0x7f07001e
			public static int placeholder = 2131165214;
			
			// aapt resource value: 0x7f07002f
			public static int row_horizontal_layout = 2131165231;
			
			// aapt resource value: 0x7f070030
			public static int row_horizontal_layout_next = 2131165232;
			
			// aapt resource value: 0x7f070028
			public static int row_image = 2131165224;
			
			// aapt resource value: 0x7f070026
			public static int row_layout = 2131165222;
			
			// aapt resource value: 0x7f070027
			public static int row_layout_checkable = 2131165223;
			
			// aapt resource value: 0x7f070029
			public static int row_sub_layout = 2131165225;
			
			// aapt resource value: 0x7f07002d
			public static int row_text_detail = 2131165229;
			
			// aapt resource value: 0x7f07002e
			public static int row_text_detail_next = 2131165230;
			
			// aapt resource value: 0x7f07002a
			public static int row_text_header = 2131165226;
			
			// aapt resource value: 0x7f07002c
			public static int row_text_header_next = 2131165228;
			
			// aapt resource value: 0x7f07002b
			public static int row_text_header_small = 2131165227;
			
			// aapt resource value: 0x7f070018
			public static int scrollable_view = 2131165208;
			
			// aapt resource value: 0x7f070021
			public static int single_choice_listview = 2131165217;
			
			// aapt resource value: 0x7f070022
			public static int single_choice_listview_next = 2131165218;
			
			// aapt resource value: 0x7f070023
			public static int single_choice_listview_wrap = 2131165219;
			
			// aapt resource value: 0x7f07000c
			public static int static_textview = 2131165196;
			
			// aapt resource value: 0x7f07000e
			public static int static_textview_next = 2131165198;
			
			// aapt resource value: 0x7f07000d
			public static int static_textview_small = 2131165197;
			
			// aapt resource value: 0x7f07000f
			public static int static_textview_small_next = 2131165199;
			
			// aapt resource value: 0x7f070001
			public static int text_appearance_normal = 2131165185;
			
			// aapt resource value: 0x7f070000
			public static int text_appearance_small = 2131165184;
			
			// aapt resource value: 0x7f070039
			public static int text_simple = 2131165241;
			
			// aapt resource value: 0x7f07003a
			public static int text_simple_message = 2131165242;
			
			// aapt resource value: 0x7f070003
			public static int theme_default = 2131165187;
			
			// aapt resource value: 0x7f070006
			public static int theme_dialog = 2131165190;
			
			// aapt resource value: 0x7f070002
			public static int theme_splash = 2131165186;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
