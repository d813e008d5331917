/*
 * Draws the shared immediate-mode GUI used by every interface mode: scaled labels, buttons, text
 * fields, dropdown lists, on-screen keys and one large dialog window that switches on a reason
 * value. All sizes pass through links.guiManager.ratio, which SetScreen derives from the screen's
 * shorter side, so SetScreen must run before any drawing or the standard offsets and button sizes
 * stay zero. GUI calls only work inside OnGUI, and the drawing methods expect to be called on
 * every event pass, holding little state beyond scroll fractions, scroll heights and the Android
 * keyboard handle. Touch scrolling flows from Scroll into ScrollList, which moves a 0..1 fraction
 * against a pixel height that list-drawing code publishes. Text entry flows from
 * OpenTouchScreenKeyboard to CheckTouchScreenKeyboard, matched by a mode string.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MonoBehaviour holding the shared drawing helpers. The window flags live on the managers reached
/// through links (guiManager, guiManagerMobile, guiManagerOnline), and the dialog code here opens
/// and closes windows through guiManager's OpenClose methods instead of keeping flags of its own.
/// Being a MonoBehaviour also lets it start the coroutines that some dialog buttons launch.
/// </summary>
public class GUIManagerGeneral : MonoBehaviour {

	// Вспомогательные классы
	public Links links;
	/// <summary>
	/// Texture and style sets read by nearly every draw call; both must be assigned before the
	/// first OnGUI pass, because the anchor-to-style lookups, the dialog frame and the toggle
	/// images dereference them without checks.
	/// </summary>
	public GUITexturesGeneral guitextures;
	public StylesGeneral styles;

	// Значения для скроллов
	public float budget_table_scrollValue;
	/// <summary>
	/// Each *_scrollValue is a fraction that ScrollList clamps to scrollValue_min..scrollValue_max,
	/// and each paired *_scrollHeight is the hidden part of that list in pixels, written by
	/// whatever code lays the list out. Scroll divides the finger's movement by that height, so the
	/// two must describe the same list. A list whose height has not been set yet is pushed straight
	/// to one end by the first drag.
	/// </summary>
	public float budget_table_scrollHeight;
	public float budget_units_scrollValue;
	public float save_list_scrollValue;
	public float save_list_scrollHeight;
	public float load_list_scrollValue;
	public float load_list_scrollHeight;
	public float validateImages_list_scrollValue;
	public float validateImages_scrollHeight;
	public float zipsBrowser_list_scrollValue;
	public float zipsBrowser_list_scrollHeight;
	public float editCollection_table_scrollValue;
	public float editCollection_table_scrollHeight;
	public float editCollections_brands_scrollValue;
	public float editCollections_brands_scrollHeight;
	public float editCollections_collections_scrollValue;
	public float editCollections_collections_scrollHeight;
	public float editCollections_units_scrollValue;
	public float editCollections_types_scrollValue;
	/// <summary>
	/// Scroll passes this field in the height position when dragging the mobile palette; the
	/// palette's fraction itself is guiManager.palette_tics_scrollbarValue, so changing this value
	/// changes how far a drag moves the palette.
	/// </summary>
	public float palette_tics_scrollValue;
	public float changeBrand_list_scrollValue;
	public float changeBrand_list_scrollHeight;
	public float changeCollection_list_scrollValue;
	public float changeCollection_list_scrollHeight;
	public float applicationSettings_main_scrollValue;
	public float applicationSettings_main_scrollHeight;
	public float applicationSettings_designProject_scrollValue;
	public float applicationSettings_designProject_scrollHeight;
	public float applicationSettings_mailSending_scrollValue;
	public float applicationSettings_mailSending_scrollHeight;
	public float applicationSettings_tabletSync_scrollValue;
	public float applicationSettings_tabletSync_scrollHeight;
	public float roomItems_list_scrollHeight;

	// Переменные для прокрутки
	public float scrollValue_min = 0.0f;
	/// <summary>
	/// Range for every scroll fraction: 0 shows the start of a list and 1 its end, because
	/// ShowCombobox turns the fraction into a pixel offset by multiplying it with the list's hidden
	/// height.
	/// </summary>
	public float scrollValue_max = 1.0f;
	/// <summary>
	/// Pixels per second moved by the dropdown arrow buttons, set by SetScreen to 1000 times the
	/// scale ratio. ShowCombobox feeds scrollSpeed * Time.deltaTime to ScrollList, so at ratio 1
	/// and a 0.016 s frame one pass moves the list by 16 px, about 0.03 of a 520 px hidden height.
	/// </summary>
	public float scrollSpeed;
	/// <summary>
	/// Raised by ScrollList on every scroll step; ShowCombobox refuses item clicks while it is true
	/// so that a drag over a row is not read as choosing it. Nothing in this class clears it.
	/// </summary>
	public bool onScroll;

	// Параметры для тегов - текстовых строк
	public const string text_color_white = "ffffff";
	/// <summary>
	/// Hex colors without the leading '#', which ShowLabel and the ShowButton variants add when
	/// wrapping text in a rich-text color tag; passing an empty string instead means no color tag,
	/// so the style's own text color shows.
	/// </summary>
	public const string text_color_gray_67 = "434343";
	public const string text_color_gray_145 = "919191";
	public const string text_color_gray_100 = "646464";
	public const string text_color_blue = "2a80b9";
	public const string text_color_orange = "e77e23";
	/// <summary>
	/// Font sizes are given in base units for the 1382-unit short side that SetScreen measures
	/// against; every draw helper multiplies them by links.guiManager.ratio and rounds, so
	/// fontSize_40 becomes 31 at a ratio of 0.78 and 40 at ratio 1.
	/// </summary>
	public const int fontSize_14 = 14;
	public const int fontSize_16 = 16;
	public const int fontSize_18 = 18;
	public const int fontSize_22 = 22;
	public const int fontSize_24 = 24;
	public const int fontSize_30 = 30;
	public const int fontSize_33 = 33;
	public const int fontSize_36 = 36;
	public const int fontSize_40 = 40;
	public const int fontSize_42 = 42;
	public const int fontSize_44 = 44;
	public const int fontSize_48 = 48;
	public const int fontSize_50 = 50;
	public const int fontSize_60 = 60;

	// Стили для отрисовки элементов GUI
	public GUIStyle currentStyle;
	/// <summary>
	/// Scratch style that ShowButton_InputMouse rebuilds from the caller's style on every call,
	/// replacing its normal state with the hover or active look so the button follows the raw mouse
	/// position. It is public but overwritten before each use, so values set from outside do not
	/// survive.
	/// </summary>
	public GUIStyle style_01;
	/// <summary>
	/// Handle of the open Android system keyboard. OpenTouchScreenKeyboard replaces it and
	/// CheckTouchScreenKeyboard drops it on done or cancel, so only one system keyboard is tracked
	/// at a time and a second open abandons the first.
	/// </summary>
	private TouchScreenKeyboard keyboard_01;

	// Стандартные размеры для некоторых элементов GUI
	public float standartOffset_01;
	/// <summary>
	/// Standard spacings and button sizes, all zero until SetScreen computes them from the scale
	/// ratio. The dialog window stacks buttons with standartOffset_01 between them and keeps
	/// standartOffset_02 as the margin to the window edges.
	/// </summary>
	public float standartOffset_02;
	public float standartOffset_03;
	public float standartButton_width_01;
	public float standartButton_height_01;
	/// <summary>
	/// Upper bound for dialog widths: the screen width less 100 scaled units. ShowDialogWindow_01
	/// clamps every chosen width to it, so a 1500-unit dialog on a narrow screen shrinks instead of
	/// running off the edges.
	/// </summary>
	public float windows_maxWidth;
	public float windows_maxHeight;

	// Текст и параметры для окна с сообщением после заказа
	public string textForOrderPostInfo_Window_01 = string.Empty;
	/// <summary>
	/// Overrides for the order result window and its follow-up link prompt. While a field is empty
	/// ShowDialogWindow_01 falls back to the translated default for that piece, so setting one
	/// field replaces only that part of the text.
	/// </summary>
	public string textForOrderPostInfo_Window_02 = string.Empty;
	public string textForOrderPostInfo_ExternalLinks_Text_01 = string.Empty;
	public string textForOrderPostInfo_ExternalLinks_Button_01 = string.Empty;

	// Положения окон
	public Rect actionsForBrandWindow_rect;
	/// <summary>
	/// Copies of the last drawn action window rects, written each time ShowDialogWindow_01 draws
	/// the ActionsForBrand or ActionsForCollection reason; Rect is a struct, so later changes to
	/// the window rect do not reach these fields.
	/// </summary>
	public Rect actionsForCollectionWindow_rect;



	// Основные методы класса для отрисовки графических элементов GUI с учётом текущего масштаба
	public void ShowLabel (Rect _label_rect, string _label_text, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor = TextAnchor.UpperLeft) {
		
		// The short ShowLabel overloads all end in the eight-argument version; passing null for
		// both styles lets it choose a label style from the anchor alone, with word wrap left off
		// here.
		ShowLabel (_label_rect, _label_text, null, null, _label_color, _label_fontSize, _label_textAnchor, false);
	}

	/// <summary>
	/// Adds the word-wrap choice: with _wordWrap true the label uses the label_wordWrap_* style for
	/// the same anchor, so long text breaks onto further rows inside the rect instead of staying on
	/// one row.
	/// </summary>
	public void ShowLabel (Rect _label_rect, string _label_text, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor, bool _wordWrap) {
		
		ShowLabel (_label_rect, _label_text, null, null, _label_color, _label_fontSize, _label_textAnchor, _wordWrap);
	}

	/// <summary>
	/// Draws a label inside its own group, so the text rect can start at 0,0 and anything outside
	/// _label_rect is clipped. A caller-supplied _label_style wins; otherwise the anchor and wrap
	/// flag pick one of eighteen styles from the style set, and a null result falls back to
	/// GUIStyle.none. _back_style, when given, paints the group's background under the text.
	/// </summary>
	public void ShowLabel (Rect _label_rect, string _label_text, GUIStyle _back_style, GUIStyle _label_style, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor = TextAnchor.UpperLeft, bool _wordWrap = false) {
		if (_label_style == null) {
			if (_wordWrap) {
				if (_label_textAnchor == TextAnchor.UpperLeft) _label_style = styles.label_wordWrap_ul;
				if (_label_textAnchor == TextAnchor.UpperCenter) _label_style = styles.label_wordWrap_uc;
				if (_label_textAnchor == TextAnchor.UpperRight) _label_style = styles.label_wordWrap_ur;
				if (_label_textAnchor == TextAnchor.MiddleLeft) _label_style = styles.label_wordWrap_ml;
				if (_label_textAnchor == TextAnchor.MiddleCenter) _label_style = styles.label_wordWrap_mc;
				if (_label_textAnchor == TextAnchor.MiddleRight) _label_style = styles.label_wordWrap_mr;
				if (_label_textAnchor == TextAnchor.LowerLeft) _label_style = styles.label_wordWrap_ll;
				if (_label_textAnchor == TextAnchor.LowerCenter) _label_style = styles.label_wordWrap_lc;
				if (_label_textAnchor == TextAnchor.LowerRight) _label_style = styles.label_wordWrap_lr;
			} else {
				if (_label_textAnchor == TextAnchor.UpperLeft) _label_style = styles.label_ul;
				if (_label_textAnchor == TextAnchor.UpperCenter) _label_style = styles.label_uc;
				if (_label_textAnchor == TextAnchor.UpperRight) _label_style = styles.label_ur;
				if (_label_textAnchor == TextAnchor.MiddleLeft) _label_style = styles.label_ml;
				if (_label_textAnchor == TextAnchor.MiddleCenter) _label_style = styles.label_mc;
				if (_label_textAnchor == TextAnchor.MiddleRight) _label_style = styles.label_mr;
				if (_label_textAnchor == TextAnchor.LowerLeft) _label_style = styles.label_ll;
				if (_label_textAnchor == TextAnchor.LowerCenter) _label_style = styles.label_lc;
				if (_label_textAnchor == TextAnchor.LowerRight) _label_style = styles.label_lr;
			}
		}
		// Scales the base font size to the screen, for example 30 at ratio 0.78 gives 23.4 and
		// rounds to 23. A size of 0 stays 0 and later skips the size tag, so the style's own font
		// size is used.
		_label_fontSize = Mathf.RoundToInt(_label_fontSize * links.guiManager.ratio);
		if (_back_style != null) {
			GUI.BeginGroup(_label_rect, _back_style);
		} else {
			GUI.BeginGroup(_label_rect);
		}
			// Nothing is written for an empty string or a zero-width rect, but the group is still
			// opened and closed, so a given back style is painted even without text.
			if (_label_text != string.Empty && _label_rect.width != 0) {
				// Color is wrapped first and size outside it, giving
				// <size=N><color=#hex>text</color></size>. The tags only take effect where the
				// style has rich text on, and the caller's text is inserted unescaped.
				if (_label_color != string.Empty) _label_text = "<color=#" + _label_color + ">" + _label_text + "</color>";
				if (_label_fontSize != 0) _label_text = "<size=" + _label_fontSize.ToString() + ">" + _label_text + "</size>";
				// The label fills the group, whose origin is _label_rect's corner, so anchors
				// place text relative to the caller's rect.
				GUI.Label(new Rect(0, 0, _label_rect.width, _label_rect.height), _label_text, _label_style != null ? _label_style : GUIStyle.none);
			}
		GUI.EndGroup();
	}

	/// <summary>
	/// Short overload: an invisible, unstyled click area the size of _button_rect, with no icon and
	/// no label, since the empty icon and label rects in the forwarded call switch both overlays
	/// off.
	/// </summary>
	public bool ShowButton(Rect _button_rect) {

		return ShowButton(_button_rect, false);
	}

	public bool ShowButton(Rect _button_rect, bool _isRepeatButton) {

		return ShowButton(_button_rect, null, string.Empty, null, string.Empty, 0, TextAnchor.UpperLeft, false, new Rect(), new Rect(), true, _isRepeatButton);
	}

	/// <summary>
	/// Icon-only variant: the icon rect covers the whole button and is drawn with ScaleToFit, so a
	/// non-square texture keeps its proportions and is centered inside, while the empty label rect
	/// suppresses any text.
	/// </summary>
	public bool ShowButton(Rect _button_rect, Texture2D _icon_texture, GUIStyle _button_style) {

		return ShowButton(_button_rect, _icon_texture, string.Empty, _button_style, string.Empty, 0, TextAnchor.UpperLeft, false, new Rect(0, 0, _button_rect.width, _button_rect.height), new Rect(), true, false);
	}

	public bool ShowButton(Rect _button_rect, Texture2D _icon_texture, GUIStyle _button_style, bool _isRepeatButton) {

		return ShowButton(_button_rect, _icon_texture, string.Empty, _button_style, string.Empty, 0, TextAnchor.UpperLeft, false, new Rect(0, 0, _button_rect.width, _button_rect.height), new Rect(), true, _isRepeatButton);
	}

	/// <summary>
	/// Text-only variant: the label rect spans the whole button and the anchor defaults to
	/// MiddleCenter; the empty icon rect hides the icon even if one were set.
	/// </summary>
	public bool ShowButton(Rect _button_rect, string _label_text, GUIStyle _button_style, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor = TextAnchor.MiddleCenter) {

		return ShowButton(_button_rect, null, _label_text, _button_style, _label_color, _label_fontSize, _label_textAnchor, false, new Rect(), new Rect(0, 0, _button_rect.width, _button_rect.height), true, false);
	}

	public bool ShowButton(Rect _button_rect, string _label_text, GUIStyle _button_style, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor, bool _isRepeatButton) {

		return ShowButton(_button_rect, null, _label_text, _button_style, _label_color, _label_fontSize, _label_textAnchor, false, new Rect(), new Rect(0, 0, _button_rect.width, _button_rect.height), true, _isRepeatButton);
	}

	/// <summary>
	/// Lets callers place icon and label in rects of their own, given relative to the button's
	/// top-left corner; word wrap is forced off. ShowCombobox uses it with the last argument true
	/// to turn its scroll arrows into repeat buttons.
	/// </summary>
	public bool ShowButton(Rect _button_rect, Texture2D _icon_texture, string _label_text, GUIStyle _button_style, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor, Rect _icon_rect, Rect _label_rect = default(Rect), bool _isRepeatButton = false) {

		return ShowButton(_button_rect, _icon_texture, _label_text, _button_style, _label_color, _label_fontSize, _label_textAnchor, false, _icon_rect, _label_rect, true, _isRepeatButton);
	}

	/// <summary>
	/// Core button. The interaction comes from GUI.Button or GUI.RepeatButton with empty content,
	/// and the icon and label are overlaid afterwards in a group at _button_rect, so their rects
	/// are relative to the button's corner and clipped to it. The styled button is drawn first, so
	/// its background lies under the overlays. The return value is the IMGUI result: a plain button
	/// reports one click, a repeat button reports true while held.
	/// </summary>
	public bool ShowButton(Rect _button_rect, Texture2D _icon_texture, string _label_text, GUIStyle _button_style, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor, bool _wordWrap, Rect _icon_rect, Rect _label_rect, bool _isButton = true, bool _isRepeatButton = false) {
		// Label style from anchor and wrap flag, the same lookup as in ShowLabel; callers cannot
		// pass a label style here, so text appearance is controlled only by anchor, wrap, color
		// and size.
		GUIStyle _label_style = GUIStyle.none;
		if (_wordWrap) {
			if (_label_textAnchor == TextAnchor.UpperLeft) _label_style = styles.label_wordWrap_ul;
			if (_label_textAnchor == TextAnchor.UpperCenter) _label_style = styles.label_wordWrap_uc;
			if (_label_textAnchor == TextAnchor.UpperRight) _label_style = styles.label_wordWrap_ur;
			if (_label_textAnchor == TextAnchor.MiddleLeft) _label_style = styles.label_wordWrap_ml;
			if (_label_textAnchor == TextAnchor.MiddleCenter) _label_style = styles.label_wordWrap_mc;
			if (_label_textAnchor == TextAnchor.MiddleRight) _label_style = styles.label_wordWrap_mr;
			if (_label_textAnchor == TextAnchor.LowerLeft) _label_style = styles.label_wordWrap_ll;
			if (_label_textAnchor == TextAnchor.LowerCenter) _label_style = styles.label_wordWrap_lc;
			if (_label_textAnchor == TextAnchor.LowerRight) _label_style = styles.label_wordWrap_lr;
		} else {
			if (_label_textAnchor == TextAnchor.UpperLeft) _label_style = styles.label_ul;
			if (_label_textAnchor == TextAnchor.UpperCenter) _label_style = styles.label_uc;
			if (_label_textAnchor == TextAnchor.UpperRight) _label_style = styles.label_ur;
			if (_label_textAnchor == TextAnchor.MiddleLeft) _label_style = styles.label_ml;
			if (_label_textAnchor == TextAnchor.MiddleCenter) _label_style = styles.label_mc;
			if (_label_textAnchor == TextAnchor.MiddleRight) _label_style = styles.label_mr;
			if (_label_textAnchor == TextAnchor.LowerLeft) _label_style = styles.label_ll;
			if (_label_textAnchor == TextAnchor.LowerCenter) _label_style = styles.label_lc;
			if (_label_textAnchor == TextAnchor.LowerRight) _label_style = styles.label_lr;
		}
		_label_fontSize = Mathf.RoundToInt(_label_fontSize * links.guiManager.ratio);
		// Проверка, нажата ли кнопка
		bool _returnValue = false;
		// RepeatButton keeps returning true while the pointer is held over the button, which the
		// dropdown arrows use for continuous scrolling; GUI.Button reports a single click.
		if (_isRepeatButton) {
			_returnValue = GUI.RepeatButton(_button_rect, string.Empty, _button_style != null ? _button_style : GUIStyle.none);
		} else {
			_returnValue = GUI.Button(_button_rect, string.Empty, _button_style != null ? _button_style : GUIStyle.none);
		}
		// The group is opened after the button, and the texture and label drawn in it take no
		// input, so the overlays never swallow the click that the button already evaluated.
		GUI.BeginGroup(_button_rect);
			// A zero-width icon rect is the switch that hides the icon, which is why the text-only
			// overloads pass new Rect() for it.
			if (_icon_texture != null && _icon_rect.width != 0) {
				GUI.DrawTexture(_icon_rect, _icon_texture, ScaleMode.ScaleToFit);
			}
			// The same switch for text: the icon-only overloads pass an empty label rect, so no
			// text appears even when _label_text is set.
			if (_label_text != string.Empty && _label_rect.width != 0) {
				if (_label_color != string.Empty) _label_text = "<color=#" + _label_color + ">" + _label_text + "</color>";
				if (_label_fontSize != 0) _label_text = "<size=" + _label_fontSize.ToString() + ">" + _label_text + "</size>";
				GUI.Label(_label_rect, _label_text, _label_style != null ? _label_style : GUIStyle.none);
			}
		GUI.EndGroup();
		return _returnValue;
	}

	/// <summary>
	/// The _InputMouse family mirrors ShowButton but decides the click itself from Input and
	/// Event.current instead of GUI.Button; every overload forwards the enclosing groups' rects so
	/// the full version can place the button in screen coordinates.
	/// </summary>
	public bool ShowButton_InputMouse(Rect _button_rect, Rect[] _parentRects) {

		return ShowButton_InputMouse(_button_rect, false, _parentRects);
	}
	
	public bool ShowButton_InputMouse(Rect _button_rect, bool _isRepeatButton, Rect[] _parentRects) {
	
		return ShowButton_InputMouse(_button_rect, null, string.Empty, null, string.Empty, 0, TextAnchor.UpperLeft, false, new Rect(), new Rect(), true, _isRepeatButton, _parentRects);
    }
	
	public bool ShowButton_InputMouse(Rect _button_rect, Texture2D _icon_texture, GUIStyle _button_style, Rect[] _parentRects) {

		return ShowButton_InputMouse(_button_rect, _icon_texture, string.Empty, _button_style, string.Empty, 0, TextAnchor.UpperLeft, false, new Rect(0, 0, _button_rect.width, _button_rect.height), new Rect(), true, false, _parentRects);
	}

	public bool ShowButton_InputMouse(Rect _button_rect, Texture2D _icon_texture, GUIStyle _button_style, bool _isRepeatButton, Rect[] _parentRects) {

		return ShowButton_InputMouse(_button_rect, _icon_texture, string.Empty, _button_style, string.Empty, 0, TextAnchor.UpperLeft, false, new Rect(0, 0, _button_rect.width, _button_rect.height), new Rect(), true, _isRepeatButton, _parentRects);
	}

	public bool ShowButton_InputMouse(Rect _button_rect, string _label_text, GUIStyle _button_style, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor, Rect[] _parentRects) {
		
		return ShowButton_InputMouse(_button_rect, null, _label_text, _button_style, _label_color, _label_fontSize, _label_textAnchor, false, new Rect(), new Rect(0, 0, _button_rect.width, _button_rect.height), true, false, _parentRects);
	}

	public bool ShowButton_InputMouse(Rect _button_rect, string _label_text, GUIStyle _button_style, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor, bool _isRepeatButton, Rect[] _parentRects) {
		
		return ShowButton_InputMouse(_button_rect, null, _label_text, _button_style, _label_color, _label_fontSize, _label_textAnchor, false, new Rect(), new Rect(0, 0, _button_rect.width, _button_rect.height), true, _isRepeatButton, _parentRects);
	}

	public bool ShowButton_InputMouse(Rect _button_rect, Texture2D _icon_texture, string _label_text, GUIStyle _button_style, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor, Rect _icon_rect, Rect _label_rect, bool _isRepeatButton, params Rect[] _parentRects) {

		return ShowButton_InputMouse(_button_rect, _icon_texture, _label_text, _button_style, _label_color, _label_fontSize, _label_textAnchor, false, _icon_rect, _label_rect, true, _isRepeatButton, _parentRects);
    }

	/// <summary>
	/// Draws a button whose hit test bypasses IMGUI control handling: the button rect plus the xMin
	/// and yMin of every rect in _parentRects gives its screen position, which is compared with the
	/// mouse flipped to GUI coordinates. Only those offsets are summed, so the result is right only
	/// when the caller lists every enclosing group. The style's normal state is swapped for hover
	/// or active by hand and the button is painted as a label.
	/// </summary>
	public bool ShowButton_InputMouse(Rect _button_rect, Texture2D _icon_texture, string _label_text, GUIStyle _button_style, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor, bool _wordWrap, Rect _icon_rect, Rect _label_rect, bool _isButton, bool _isRepeatButton, Rect[] _parentRects) {
		// The raw Input checks below would still fire with the GUI disabled, so the method returns
		// false first; the button is then not drawn at all while GUI.enabled is false.
		if (GUI.enabled == false) return false;
		GUIStyle _label_style = GUIStyle.none;
		if (_wordWrap) {
			if (_label_textAnchor == TextAnchor.UpperLeft) _label_style = styles.label_wordWrap_ul;
			if (_label_textAnchor == TextAnchor.UpperCenter) _label_style = styles.label_wordWrap_uc;
			if (_label_textAnchor == TextAnchor.UpperRight) _label_style = styles.label_wordWrap_ur;
			if (_label_textAnchor == TextAnchor.MiddleLeft) _label_style = styles.label_wordWrap_ml;
			if (_label_textAnchor == TextAnchor.MiddleCenter) _label_style = styles.label_wordWrap_mc;
			if (_label_textAnchor == TextAnchor.MiddleRight) _label_style = styles.label_wordWrap_mr;
			if (_label_textAnchor == TextAnchor.LowerLeft) _label_style = styles.label_wordWrap_ll;
			if (_label_textAnchor == TextAnchor.LowerCenter) _label_style = styles.label_wordWrap_lc;
			if (_label_textAnchor == TextAnchor.LowerRight) _label_style = styles.label_wordWrap_lr;
		} else {
			if (_label_textAnchor == TextAnchor.UpperLeft) _label_style = styles.label_ul;
			if (_label_textAnchor == TextAnchor.UpperCenter) _label_style = styles.label_uc;
			if (_label_textAnchor == TextAnchor.UpperRight) _label_style = styles.label_ur;
			if (_label_textAnchor == TextAnchor.MiddleLeft) _label_style = styles.label_ml;
			if (_label_textAnchor == TextAnchor.MiddleCenter) _label_style = styles.label_mc;
			if (_label_textAnchor == TextAnchor.MiddleRight) _label_style = styles.label_mr;
			if (_label_textAnchor == TextAnchor.LowerLeft) _label_style = styles.label_ll;
			if (_label_textAnchor == TextAnchor.LowerCenter) _label_style = styles.label_lc;
			if (_label_textAnchor == TextAnchor.LowerRight) _label_style = styles.label_lr;
		}
		_label_fontSize = Mathf.RoundToInt(_label_fontSize * links.guiManager.ratio);
		// Проверка, нажата ли кнопка
		bool _returnValue = false;
		// Example: a button at (20, 30) inside groups at (100, 200) and (5, 5) lands at (125, 235)
		// on screen; the parents' order does not matter because only sums are taken.
		float _outerX = _button_rect.xMin;
		float _outerY = _button_rect.yMin;
		foreach (var _parentRect in _parentRects) {
			_outerX += _parentRect.xMin;
			_outerY += _parentRect.yMin;
		}
		Rect _clippedButtonRect = new Rect(_outerX, _outerY, _button_rect.width, _button_rect.height);
		// Input.mousePosition counts y up from the bottom of the screen while GUI rects count down
		// from the top, so y is flipped: on a 1080-pixel-high screen a mouse at y 1000 maps to GUI
		// y 80.
		Vector2 _mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		// A plain button is true only on the left button's MouseDown event, so it fires once and
		// on press, while GUI.Button fires on release. A repeat button reads Input.GetMouseButton,
		// a per-frame state, so it is true on every OnGUI pass of every frame the button is held
		// inside the rect, possibly several calls per frame.
		if ((_isRepeatButton ? Input.GetMouseButton(0) : (Event.current.type == EventType.MouseDown && Event.current.button == 0)) && _clippedButtonRect.Contains(_mousePosition)) {
			_returnValue = true;
		}
		GUI.BeginGroup(_button_rect);
			if (_button_style != null) {
				// The copy keeps the caller's style untouched; only the copy's normal background
				// and text color are replaced, because the button is drawn as a label and this
				// swap is what shows hover and press.
				style_01 = new GUIStyle(_button_style);
				if (_clippedButtonRect.Contains(_mousePosition)) {
					if (Input.GetMouseButton(0)) {
						// The active look is used only when it differs from the defaults, a
						// background set or a text color other than black; otherwise a pressed
						// button keeps showing its hover look.
						if (_button_style.active.background != null || _button_style.active.textColor != Color.black) {
							style_01.normal.background = _button_style.active.background;
							style_01.normal.textColor = _button_style.active.textColor;
						} else {
							style_01.normal.background = _button_style.hover.background;
							style_01.normal.textColor = _button_style.hover.textColor;
						}
					} else {
						style_01.normal.background = _button_style.hover.background;
						style_01.normal.textColor = _button_style.hover.textColor;
					}
				} else {
					style_01.normal.background = _button_style.normal.background;
					style_01.normal.textColor = _button_style.normal.textColor;
				}
				// An empty label fills the button with the swapped style; it only paints, since
				// the click was decided above.
				GUI.Label(new Rect(0, 0, _button_rect.width, _button_rect.height), string.Empty, style_01);
			}
			if (_icon_texture != null && _icon_rect.width != 0) {
				GUI.DrawTexture(_icon_rect, _icon_texture, ScaleMode.ScaleToFit);
			}
			if (_label_text != string.Empty && _label_rect.width != 0) {
				if (_label_color != string.Empty) _label_text = "<color=#" + _label_color + ">" + _label_text + "</color>";
				if (_label_fontSize != 0) _label_text = "<size=" + _label_fontSize.ToString() + ">" + _label_text + "</size>";
				GUI.Label(_label_rect, _label_text, _label_style != null ? _label_style : GUIStyle.none);
			}
		GUI.EndGroup();
		return _returnValue;
	}
	
	/// <summary>
	/// Single-line text field that returns the edited text. A label style is picked from the anchor
	/// and wrap flag as in ShowLabel, and an empty label with it is drawn over the field after the
	/// field itself.
	/// </summary>
	public string ShowTextfield(Rect _field_rect, string _label_text, GUIStyle _field_style, string _label_color, int _label_fontSize, TextAnchor _label_textAnchor, bool _wordWrap) {
		GUIStyle _label_style = GUIStyle.none;
		if (_wordWrap) {
			if (_label_textAnchor == TextAnchor.UpperLeft) _label_style = styles.label_wordWrap_ul;
			if (_label_textAnchor == TextAnchor.UpperCenter) _label_style = styles.label_wordWrap_uc;
			if (_label_textAnchor == TextAnchor.UpperRight) _label_style = styles.label_wordWrap_ur;
			if (_label_textAnchor == TextAnchor.MiddleLeft) _label_style = styles.label_wordWrap_ml;
			if (_label_textAnchor == TextAnchor.MiddleCenter) _label_style = styles.label_wordWrap_mc;
			if (_label_textAnchor == TextAnchor.MiddleRight) _label_style = styles.label_wordWrap_mr;
			if (_label_textAnchor == TextAnchor.LowerLeft) _label_style = styles.label_wordWrap_ll;
			if (_label_textAnchor == TextAnchor.LowerCenter) _label_style = styles.label_wordWrap_lc;
			if (_label_textAnchor == TextAnchor.LowerRight) _label_style = styles.label_wordWrap_lr;
		} else {
			if (_label_textAnchor == TextAnchor.UpperLeft) _label_style = styles.label_ul;
			if (_label_textAnchor == TextAnchor.UpperCenter) _label_style = styles.label_uc;
			if (_label_textAnchor == TextAnchor.UpperRight) _label_style = styles.label_ur;
			if (_label_textAnchor == TextAnchor.MiddleLeft) _label_style = styles.label_ml;
			if (_label_textAnchor == TextAnchor.MiddleCenter) _label_style = styles.label_mc;
			if (_label_textAnchor == TextAnchor.MiddleRight) _label_style = styles.label_mr;
			if (_label_textAnchor == TextAnchor.LowerLeft) _label_style = styles.label_ll;
			if (_label_textAnchor == TextAnchor.LowerCenter) _label_style = styles.label_lc;
			if (_label_textAnchor == TextAnchor.LowerRight) _label_style = styles.label_lr;
		}
		_label_fontSize = Mathf.RoundToInt(_label_fontSize * links.guiManager.ratio);
		// returnValue is taken before the tags are added, so the field edits and returns the plain
		// text with no markup in it.
		string returnValue = _label_text;
		if (_label_color != string.Empty) _label_text = "<color=#" + _label_color + ">" + _label_text + "</color>";
		if (_label_fontSize != 0) _label_text = "<size=" + _label_fontSize.ToString() + ">" + _label_text + "</size>";
		returnValue = GUI.TextField(_field_rect, returnValue, _field_style != null ? _field_style : GUIStyle.none);
		GUI.Label(_field_rect, string.Empty, _label_style);
		return returnValue;
	}

	/// <summary>
	/// Terminal-style input: the visible field is a button showing _displayedText_01, a space and
	/// _dispayedText_02. A click opens the keyboard under _keyboardName, and every call then polls
	/// it, writing finished text, or live text with _realtime, back into _displayedText_01. The
	/// return value is the poll's result: true only on the call in which input completes, not on
	/// the click.
	/// </summary>
	public bool ShowTextfield_Terminal(Rect _field_rect, Rect _label_rect, GUIStyle _style, string _text_color, int _fontSize, TextAnchor _textAnchor, bool _allowUnderline, ref string _displayedText_01, string _dispayedText_02, string _keyboardName, string _keyboardDescription = "", int _keyboardType = 1, bool _autocorrection = false, bool _multiline = false, bool _secure = false, bool _alert = false, bool _realtime = false) {
		bool _buttonClick = false;
		// A label rect with width lets the text sit in part of the field; width 0 takes the
		// text-only overload, where the label fills the whole field.
		if (_label_rect.width != 0) {
			if (ShowButton(_field_rect, null, _displayedText_01 + " " + _dispayedText_02, _style, _text_color, _fontSize, _textAnchor, new Rect(), _label_rect, false)) {
				OpenTouchScreenKeyboard(_keyboardName, _displayedText_01, _dispayedText_02, _keyboardType, _autocorrection, _multiline, _secure, _alert, string.Empty, _keyboardDescription);
			}
		} else {
			if (ShowButton(_field_rect, _displayedText_01 + " " + _dispayedText_02, _style, _text_color, _fontSize, _textAnchor)) {
				OpenTouchScreenKeyboard(_keyboardName, _displayedText_01, _dispayedText_02, _keyboardType, _autocorrection, _multiline, _secure, _alert, string.Empty, _keyboardDescription);
			}
		}
		// Polling runs on every call, open or not; CheckTouchScreenKeyboard ignores a keyboard
		// opened under another mode name, so several such fields can share the one keyboard
		// without taking each other's text.
		_buttonClick = CheckTouchScreenKeyboard(_keyboardName, ref _displayedText_01, _realtime);
		if (_allowUnderline) {
			// In horizontal orientation the underline uses the field rect itself; in vertical it
			// is a 5 px strip starting 70 scaled units below the field's top edge, so at ratio 1
			// it begins at the field's y plus 70.
			DrawDottedUnderline(links.guiManager.orientation == Orientation.Horizontal ? _field_rect : new Rect(_field_rect.xMin, _field_rect.yMin + 70 * links.guiManager.ratio, _field_rect.width, 5));
		}
		return _buttonClick;
	}



	// Отрисовка фонов с учётом текущего масштаба
	public void DrawFadeBackground() {

		// Full-screen dimming behind modal windows; ShowDialogWindow_01 draws it only in Terminal
		// and Mobile modes.
		DrawFadeBackground(new Rect(0, 0, Screen.width, Screen.height));
	}

	/// <summary>
	/// StretchToFill lets one small texture cover a rect of any size and proportion.
	/// </summary>
	public void DrawFadeBackground(Rect _rect) {

		GUI.DrawTexture(_rect, guitextures.dialogFadeBackground, ScaleMode.StretchToFill);
	}

	/// <summary>
	/// Draws two shadow strips, right of and below the window, each 11 scaled units thick and
	/// shifted by the same amount along the window edge, so they meet near the lower right corner
	/// without covering the window. At ratio 1 the right strip is 11 px wide and starts 11 px below
	/// the window's top.
	/// </summary>
	public void DrawShadowForWindow (Rect _window_rect) {

		// Справа
		float _shadow_offset = 11 * links.guiManager.ratio;
		Rect _shadow_rect = new Rect(_window_rect.xMax, _window_rect.yMin + _shadow_offset, _shadow_offset, _window_rect.height);
		GUI.DrawTexture(_shadow_rect, guitextures.window_shadow, ScaleMode.StretchToFill);

		// Снизу
		_shadow_rect = new Rect(_window_rect.xMin + _shadow_offset, _window_rect.yMax, _window_rect.width, _shadow_offset);
		GUI.DrawTexture(_shadow_rect, guitextures.window_shadow, ScaleMode.StretchToFill);
	}
	
	/// <summary>
	/// Imitates a dashed underline with a label of spaced underscores aligned to the bottom-left of
	/// _rect; the font is 36 in horizontal orientation and 50 in vertical, both then scaled by
	/// ratio inside ShowLabel.
	/// </summary>
	public void DrawDottedUnderline (Rect _rect) {

		GUI.BeginGroup(_rect);
			int _fontSize = 0;
			// For any other orientation value the size stays 0 and ShowLabel leaves out the size
			// tag.
			if (links.guiManager.orientation == Orientation.Horizontal) _fontSize = fontSize_36;
			if (links.guiManager.orientation == Orientation.Vertical) _fontSize = fontSize_50;
			ShowLabel(new Rect(0, 0, _rect.width, _rect.height), "_ _ _ _ _ _ _ _ _ _ _ _", text_color_blue, _fontSize, TextAnchor.LowerLeft);
		GUI.EndGroup();
	}



	// Прокрутка списков касанием
	public void Scroll() {
		// Touch-drag scrolling for the lists. It acts only for exactly one held touch in the
		// MainOnline state, with no virtual keyboard shown and the application not blocked; in
		// every other case all scroll values stay as they are.
		if (links.inputManager.touches.Count != 1 || !links.inputManager.leftStay || links.general.currentState != SanvizState.MainOnline || links.guiManager.onShowVirtualKeyboard || links.general.applicationBlocked) {
			return;
		}
		// The first touch's movement, as recorded by InputManager; only one touch can be present
		// here, because of the guard above.
		Vector2 _touchDelta = links.inputManager.touches[0].touchDeltaPosition;
		float _deltaX = _touchDelta.x;
		float _signX = Mathf.Sign(_deltaX);
		float _deltaY = _touchDelta.y;
		float _signY = Mathf.Sign(_deltaY);
		// Vertical lists follow the y movement with its sign negated, so with ScrollList's
		// subtraction a positive y delta raises the fraction. Example: value 0.5, y delta 40,
		// hidden height 400 gives 0.5 - 40/400 * -1 = 0.6.
		float _scrollValue = _deltaY;
		float _scrollSign = -_signY;
		// Movements of 3 px or less are ignored, so the small jitter of a tap neither scrolls nor
		// sets onScroll, and the tap still reaches the row under it.
		if (Mathf.Abs(_deltaY) > 3) {
			// The else-if chain moves at most one list, the first whose leftDown flag InputManager
			// has raised, so branch order is the priority when flags overlap. The brand and
			// collection dropdowns are skipped while their actions window is open, so a long press
			// does not also scroll them.
			if (links.inputManager.leftDown_fileBrowser_directoriesList) {
				ScrollList(ref links.guiManager.fileBrowser_directories_scrollValue, _scrollValue, _scrollSign, links.guiManager.fileBrowser_directories_scrollHeight);
			} else if (links.inputManager.leftDown_fileBrowser_filesList) {
				ScrollList(ref links.guiManager.fileBrowser_files_scrollValue, _scrollValue, _scrollSign, links.guiManager.fileBrowser_files_scrollHeight);
			} else if (links.inputManager.leftDown_budget_table) {
				ScrollList(ref budget_table_scrollValue, _scrollValue, _scrollSign, budget_table_scrollHeight);
			} else if (links.inputManager.leftDown_editCollection_table) {
				ScrollList(ref editCollection_table_scrollValue, _scrollValue, _scrollSign, editCollection_table_scrollHeight);
			} else if (links.inputManager.leftDown_editCollection_brandsComboboxList && !links.guiManager.onShowActionsForBrandWindow) {
				ScrollList(ref editCollections_brands_scrollValue, _scrollValue, _scrollSign, editCollections_brands_scrollHeight);
			} else if (links.inputManager.leftDown_editCollection_collectionsComboboxList && !links.guiManager.onShowActionsForCollectionWindow) {
				ScrollList(ref editCollections_collections_scrollValue, _scrollValue, _scrollSign, editCollections_collections_scrollHeight);
			} else if (links.inputManager.leftDown_save_list) {
				ScrollList(ref save_list_scrollValue, _scrollValue, _scrollSign, save_list_scrollHeight);
			} else if (links.inputManager.leftDown_load_list) {
				ScrollList(ref load_list_scrollValue, _scrollValue, _scrollSign, load_list_scrollHeight);
			} else if (links.inputManager.leftDown_changeCollectionWindowCollectionsList) {
				ScrollList(ref changeCollection_list_scrollValue, _scrollValue, _scrollSign, changeCollection_list_scrollHeight);
			} else if (links.inputManager.leftDown_changeBrandWindowBrandsList) {
				ScrollList(ref changeBrand_list_scrollValue, _scrollValue, _scrollSign, changeBrand_list_scrollHeight);
			} else if (links.inputManager.leftDown_zipsBrowserList) {
				ScrollList(ref zipsBrowser_list_scrollValue, _scrollValue, _scrollSign, zipsBrowser_list_scrollHeight);
			} else if (links.inputManager.leftDown_validateImagesWindow) {
				ScrollList(ref validateImages_list_scrollValue, _scrollValue, _scrollSign, validateImages_scrollHeight);
			}
		}
		// The palette scrolls only when the mobile manager exists; the Unity object test is false
		// for a missing or destroyed manager.
		if (links.guiManagerMobile) {
			// In vertical orientation the palette follows the x movement with the x sign as it is;
			// in horizontal it follows y negated, like the lists above.
			_scrollValue = links.guiManager.orientation == Orientation.Vertical ? _deltaX : _deltaY;
			_scrollSign = links.guiManager.orientation == Orientation.Vertical ? _signX : -_signY;
			if (Mathf.Abs(_scrollValue) > 3 && links.inputManager.leftDown_palette_tics) {
				// Besides starting on the palette ticks, the touch must currently be over the
				// palette or the logo rect of the mobile manager.
				if (links.guiManagerMobile.palette_rect.Contains(links.inputManager.mousePositionInGUI) || links.guiManagerMobile.prinevelLogo_rect.Contains(links.inputManager.mousePositionInGUI)) {
					ScrollList(ref links.guiManager.palette_tics_scrollbarValue, _scrollValue, _scrollSign, palette_tics_scrollValue);
				}
			}
		}
	}

	/// <summary>
	/// Moves a scroll fraction by a pixel distance: the distance is made positive, divided by the
	/// list's hidden height and applied with _scrollSign, where +1 moves toward 0 and -1 toward 1,
	/// then clamped to the fraction range. Example: 0.2 - 30/300 * 1 = 0.1. A zero height makes the
	/// step infinite, and the clamp turns that into an end position.
	/// </summary>
	public void ScrollList(ref float _value, float _scrollValue, float _scrollSign, float _scrollHeight) {
		_value = _value - Mathf.Abs(_scrollValue) / _scrollHeight * _scrollSign;
		_value = Mathf.Clamp(_value, scrollValue_min, scrollValue_max);
		onScroll = true;
	}



	// Обработчики выпадающих списков в редакторе коллекций
	private void Combobox_BrandsEditCollection_AddItem_Click() {
		// Both guards compare the one entered password with two stored passwords: the first
		// applies when the mobile-editor password setting is on, the second under a version flag.
		// Failing either returns silently, with no message and no dialog.
		if (links.settingsManager.allowPasswordForMobileCollectionEditor && links.settingsManager.enteredDalrodorPassword != links.general.mobileEditor_password) return;
		if (links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword != links.general.dalrodor_password) return;
		// Adding a brand implies adding a collection and tiles, so all three flags go up;
		// ChangeAddTilesMode checks onAddBrand first and so routes to naming the brand.
		links.collectionEditor.onAddBrand = true;
		links.collectionEditor.onAddCollection = true;
		links.collectionEditor.onAddTile = true;
		// Only opens the source-choice dialog; the brand is created later, in the
		// ShowDialogWindow_01 steps that follow that choice.
		links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
	}

	/// <summary>
	/// Resolves the chosen name against the editor's working list brandsTemp_01, not the main brand
	/// list, and makes that brand current in the edit window.
	/// </summary>
	private void Combobox_BrandsEditCollection_Item_Click(string _item) {
		links.collectionEditor.ChangeBrandForEditCollectionWindow(links.parser.GetBrandByName(_item, links.parser.brandsTemp_01));
	}

	/// <summary>
	/// Same two password guards as for adding a brand.
	/// </summary>
	private void Combobox_CollectionsEditCollection_AddItem_Click() {
		if (links.settingsManager.allowPasswordForMobileCollectionEditor && links.settingsManager.enteredDalrodorPassword != links.general.mobileEditor_password) return;
		if (links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword != links.general.dalrodor_password) return;
		links.collectionEditor.onAddCollection = true;
		links.collectionEditor.onAddTile = true;
		// With addCollectionToCurrentBrand set, ChangeAddTilesMode goes straight to naming the new
		// collection instead of opening brand selection first.
		links.collectionEditor.addCollectionToCurrentBrand = true;
		links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
	}

	private void Combobox_CollectionsEditCollection_Item_Click(string _item) {
		// Looks up the collection by its name under the editor's current brand, searching the
		// collections of every brand in brandsTemp_01; brandForEditCollectionWindow must be
		// non-null here.
		links.collectionEditor.ChangeCollectionForEditCollectionWindow(links.parser.GetCollectionByNameAndBrand(_item, links.collectionEditor.brandForEditCollectionWindow.brandName, Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01)));
	}

	/// <summary>
	/// Stores the unit string as given, without recalculating the budget, unlike
	/// Combobox_UnitsBudget_Item_Click.
	/// </summary>
	private void Combobox_UnitsEditCollection_Item_Click(string _item, TileInCollection _tic) {
		_tic.ticUnits = _item;
	}

	private void Combobox_TypeEditCollection_Item_Click(string _item, TileInCollection _tic) {
		// Converts the chosen display name back into a type; whenever GetTicTypeNativeName yields
		// Other, the tile keeps its current type.
		TicType _ticType = links.parser.GetTicTypeNativeName(_item);
		if (_ticType == TicType.Other) _ticType = _tic.ticType;
		_tic.ticType = _ticType;
		// The Russian name is refreshed from the stored type, so the two fields agree even when
		// the type did not change.
		_tic.ticType_russianName = links.parser.GetTicTypeRussianName(_tic.ticType);
		// The orientation is reset to vertical after every pick, even when the type stayed the
		// same.
		_tic.ticOrientation = LayoutOrientation.Vertical;
	}

	/// <summary>
	/// Budget variant: after storing the units it flags the budget for recalculation through the
	/// budgeter.
	/// </summary>
	private void Combobox_UnitsBudget_Item_Click(string _item, TileInCollection _tic) {
		_tic.ticUnits = _item;
		links.budgeter.TurnNeedCalculateBudget(true);
	}



	// Выпадающий список: заголовок списка на месте строки-заголовка и строки элементов под ним (со стрелками прокрутки, если не помещаются)
	// _headRow_rect - строка-заголовок в координатах текущей группы, _headRow_rect_screen - она же в экранных координатах,
	// _combobox_rect и _comboboxList_rect - весь список и его строки в экранных координатах (для InputManager)
	public void ShowCombobox(Rect _headRow_rect, ComboboxReason _reason, ref bool _opened, ref float _scrollValue, ref Rect _combobox_rect, ref Rect _comboboxList_rect, TileInCollection _tic, Rect _headRow_rect_screen, string _title) {
		// Draws an open dropdown over its head row: a title row, optional scroll arrows and up to
		// eight visible item rows, plus an add row for the editor's brand and collection lists. It
		// draws in group coordinates but also reports screen rects through the ref parameters and
		// onto each Brand or Collection, for hit tests elsewhere. A click applies the row through
		// ComboboxItem_Click or an add handler and sets _opened false. _selectedIndex comes back
		// -1 when nothing matches, and no row is highlighted then.
		int _selectedIndex = -1;
		List<string> _items = GetComboboxItems(_reason, _tic, out _selectedIndex);
		string _addItem_text = string.Empty;
		if (_reason == ComboboxReason.Brands_editCollection) _addItem_text = Translator.GetString("Добавить фабрику");
		if (_reason == ComboboxReason.Collections_editCollection) _addItem_text = Translator.GetString("Добавить коллекцию");
		// The add row is appended after the items, so its index equals _items.Count; reasons
		// without add text have no such row.
		int _rowsCount = _items.Count + (_addItem_text != string.Empty ? 1 : 0);

		// Размеры
		float _groupOffset_x = _headRow_rect_screen.xMin - _headRow_rect.xMin;
		// Difference between the head row's screen and group positions; adding it to any rect of
		// this dropdown gives screen coordinates, provided the caller's two head rects describe
		// the same row.
		float _groupOffset_y = _headRow_rect_screen.yMin - _headRow_rect.yMin;
		// Row, text indent and arrow strip sizes in scaled units: 80, 30 and 60 at ratio 1.
		float _row_height = 80 * links.guiManager.ratio;
		float _row_textOffset = 30 * links.guiManager.ratio;
		float _scrollArrow_height = 60 * links.guiManager.ratio;
		// Dropdowns tied to a tile (type and units) are as wide as the head row; the others are at
		// least 700 scaled units wide. The clamp then keeps the right edge standartOffset_02
		// inside the screen, but never below 1 px.
		float _width = _tic != null ? _headRow_rect.width : Mathf.Max(_headRow_rect.width, 700 * links.guiManager.ratio);
		_width = Mathf.Clamp(_width, 1, Screen.width - _headRow_rect_screen.xMin - standartOffset_02);
		float _list_fullHeight = _row_height * _rowsCount;
		// Visible height is the least of all rows, eight rows and the room below the head row down
		// to the bottom margin. Example at ratio 1: 13 rows of 80 give 1040, eight rows 640, and
		// with the head row ending at y 300 on a 1382-high screen the room is 1067, so 640 wins.
		float _list_height = Mathf.Min(_list_fullHeight, _row_height * 8, Screen.height - _headRow_rect_screen.yMax - standartOffset_02);
		bool _scrollEnabled = _list_fullHeight > _list_height;
		// If not all rows fit, the two arrow strips are carved out of that height, keeping at
		// least one row: 640 - 2 * 60 = 520 in the example.
		if (_scrollEnabled) _list_height = Mathf.Max(_list_height - _scrollArrow_height * 2, _row_height);
		// Hidden pixels: 1040 - 520 = 520 in the example; the scroll fraction maps onto this
		// range, so 0.5 shifts the rows up by 260.
		float _scrollHeight = _list_fullHeight - _list_height;
		// Without scrolling the offset is forced to 0, so a fraction left over from a longer list
		// has no effect; the clamp also limits fractions outside 0..1.
		float _list_offset = _scrollEnabled ? Mathf.Clamp(_scrollHeight * _scrollValue, 0, _scrollHeight) : 0;
		// Only the editor's brand and collection dropdowns publish their hidden height; Scroll
		// uses those two fields as divisors when these lists are dragged by touch.
		if (_reason == ComboboxReason.Brands_editCollection) editCollections_brands_scrollHeight = _scrollHeight;
		if (_reason == ComboboxReason.Collections_editCollection) editCollections_collections_scrollHeight = _scrollHeight;

		// Rects stack down from the box top: title, up arrow, list, down arrow. With scrolling off
		// both arrows have zero height and the list follows the title directly.
		Rect _title_rect = new Rect(0, 0, _width, _headRow_rect.height);
		Rect _scrollArrowUp_rect = new Rect(0, _title_rect.yMax, _width, _scrollEnabled ? _scrollArrow_height : 0);
		Rect _list_rect = new Rect(0, _scrollArrowUp_rect.yMax, _width, _list_height);
		Rect _scrollArrowDown_rect = new Rect(0, _list_rect.yMax, _width, _scrollArrowUp_rect.height);
		// The box starts at the head row and its height is the down arrow's yMax, the sum of all
		// stacked parts.
		Rect _box_rect = new Rect(_headRow_rect.xMin, _headRow_rect.yMin, _width, _scrollArrowDown_rect.yMax);
		// The arrow icon is 400 by 48 scaled units, centered in each arrow strip; ScaleToFit keeps
		// the texture's proportions within it.
		Rect _arrowIcon_rect = new Rect(_width / 2 - 400 * links.guiManager.ratio / 2, _scrollArrow_height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio);
		// Screen rects handed back to the caller: the list area alone and the whole box, both
		// moved by the group offset.
		_comboboxList_rect = new Rect(_groupOffset_x + _box_rect.xMin + _list_rect.xMin, _groupOffset_y + _box_rect.yMin + _list_rect.yMin, _list_rect.width, _list_rect.height);
		_combobox_rect = new Rect(_groupOffset_x + _box_rect.xMin, _groupOffset_y + _box_rect.yMin, _box_rect.width, _box_rect.height);

		// Места брендов и коллекций на экране - для вызова действий над ними долгим нажатием
		List<Brand> _brands = new List<Brand>();
		List<Collection> _collections = new List<Collection>();
		if (_reason == ComboboxReason.Brands_editCollection || _reason == ComboboxReason.Collections_editCollection) {
			// Every brand's and collection's on-screen rect in the working list is cleared first,
			// so only rows drawn in this pass carry a rect and rows scrolled out of view cannot be
			// hit.
			foreach (Brand _brand in links.parser.brandsTemp_01) {
				_brand.rect_changeCollectionWindow = new Rect();
				foreach (Collection _collection in _brand.collections) _collection.rect_changeCollectionWindow = new Rect();
			}
			// Row i of a brand list is brand i of the same list that GetComboboxItems walked, so
			// indexes line up; the add row, at index _items.Count, is beyond both lists and never
			// gets a rect.
			if (_reason == ComboboxReason.Brands_editCollection) _brands = GetComboboxBrands(_reason);
			if (_reason == ComboboxReason.Collections_editCollection) _collections = GetComboboxCollections(_reason);
		}

		// The shadow goes down before the window so the window frame is painted over its edge.
		DrawShadowForWindow(_box_rect);
		GUI.BeginGroup(_box_rect, string.Empty, styles.window);
			GUI.Box(_title_rect, string.Empty, styles.comboboxHeadItem);
			ShowLabel(new Rect(_row_textOffset, 0, _title_rect.width - _row_textOffset, _title_rect.height), _title, text_color_gray_67, fontSize_40, TextAnchor.MiddleLeft);
			// The arrows are repeat buttons: each pass while held moves the fraction by
			// scrollSpeed * deltaTime pixels, the up arrow toward 0 and the down arrow toward 1.
			// The fraction is the caller's ref, so it persists only if the caller keeps it between
			// frames.
			if (_scrollEnabled) {
				if (ShowButton(_scrollArrowUp_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, _arrowIcon_rect, new Rect(), true)) {
					ScrollList(ref _scrollValue, scrollSpeed * Time.deltaTime, 1, _scrollHeight);
				}
				if (ShowButton(_scrollArrowDown_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, _arrowIcon_rect, new Rect(), true)) {
					ScrollList(ref _scrollValue, scrollSpeed * Time.deltaTime, -1, _scrollHeight);
				}
			}
			// The inner group clips rows to the list area, so a partly scrolled row is cut at the
			// group's edges.
			GUI.BeginGroup(_list_rect);
				for (int i = 0; i < _rowsCount; i++) {
					// Row i sits at i times the row height minus the scroll offset; with the
					// example offset of 260, row 3 spans -20 to 60.
					Rect _item_rect = new Rect(0, i * _row_height - _list_offset, _list_rect.width, _row_height);
					// Rows wholly above or below the list are skipped, which also leaves their
					// stored rects empty from the reset above.
					if (_item_rect.yMax <= 0 || _item_rect.yMin >= _list_rect.height) continue;
					float _visible_yMin = Mathf.Max(_item_rect.yMin, 0);
					// Screen rect of only the visible part of the row: in the example row 3 starts
					// at the list top and is 60 tall, so hit tests cannot reach its clipped part.
					Rect _item_rect_screen = new Rect(_comboboxList_rect.xMin, _comboboxList_rect.yMin + _visible_yMin, _item_rect.width, Mathf.Min(_item_rect.yMax, _list_rect.height) - _visible_yMin);
					if (i < _brands.Count) _brands[i].rect_changeCollectionWindow = _item_rect_screen;
					if (i < _collections.Count) _collections[i].rect_changeCollectionWindow = _item_rect_screen;
					// Even rows get a background texture for striping; the pattern follows the row
					// index rather than the visible position, so each row keeps its stripe while
					// scrolling.
					if (i % 2 == 0) GUI.DrawTexture(_item_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
					bool _isAddItem = i >= _items.Count;
					// Add row orange, the selected row blue, all others gray.
					string _item_color = _isAddItem ? text_color_orange : (i == _selectedIndex ? text_color_blue : text_color_gray_100);
					// A click counts only while no scroll step has been recorded and neither
					// actions window is open, so a drag or a long-press menu does not also pick
					// the row.
					if (ShowButton(_item_rect, null, _isAddItem ? "+ " + _addItem_text : _items[i], null, _item_color, fontSize_40, TextAnchor.MiddleLeft, new Rect(), new Rect(_row_textOffset, 0, _item_rect.width - _row_textOffset, _item_rect.height), false)
						&& !onScroll && !links.guiManager.onShowActionsForBrandWindow && !links.guiManager.onShowActionsForCollectionWindow) {
						if (_isAddItem) {
							if (_reason == ComboboxReason.Brands_editCollection) Combobox_BrandsEditCollection_AddItem_Click();
							if (_reason == ComboboxReason.Collections_editCollection) Combobox_CollectionsEditCollection_AddItem_Click();
						} else {
							ComboboxItem_Click(_reason, i, _tic);
						}
						// Every accepted click closes the list, whether it picked an item or
						// started an add.
						_opened = false;
					}
				}
			GUI.EndGroup();
		GUI.EndGroup();
	}

	// Элементы выпадающего списка (подписи) по его назначению - общие для выпадающих списков всех режимов GUI
	public List<string> GetComboboxItems(ComboboxReason _reason, TileInCollection _tic, out int _selectedIndex) {
		// Builds the row labels for a dropdown and reports which row matches the current value.
		// Brands compare by name, collections by brand and collection name, types by enum, units
		// case-insensitively against the unit string, and stores through IndexOf. With several
		// matches the loops keep the last one while IndexOf keeps the first; -1 means no match.
		List<string> _items = new List<string>();
		_selectedIndex = -1;
		if (_reason == ComboboxReason.Brands_palette || _reason == ComboboxReason.Brands_editCollection) {
			string _selectedBrandName = string.Empty;
			// For the palette the selected brand is the left panel's brand, or the selected
			// collection's brand when that is empty.
			if (_reason == ComboboxReason.Brands_palette) _selectedBrandName = GetComboboxBrandNameForPalette();
			if (_reason == ComboboxReason.Brands_editCollection && links.collectionEditor.brandForEditCollectionWindow != null) _selectedBrandName = links.collectionEditor.brandForEditCollectionWindow.brandName;
			// Walks the same list that ShowCombobox and ComboboxItem_Click index into, which keeps
			// row numbers and brands in step.
			foreach (Brand _brand in GetComboboxBrands(_reason)) {
				if (_brand.brandName == _selectedBrandName) _selectedIndex = _items.Count;
				_items.Add(_brand.brandName);
			}
		}
		if (_reason == ComboboxReason.Collections_palette || _reason == ComboboxReason.Collections_editCollection) {
			// The palette compares with the parser's selected collection, the editor with its
			// edit-window collection; a null collection highlights nothing.
			Collection _selectedCollection = _reason == ComboboxReason.Collections_palette ? links.parser.selectedCollection : links.collectionEditor.collectionForEditCollectionWindow;
			foreach (Collection _collection in GetComboboxCollections(_reason)) {
				if (_selectedCollection != null && _collection.brandName == _selectedCollection.brandName && _collection.collectionName == _selectedCollection.collectionName) _selectedIndex = _items.Count;
				_items.Add(_collection.collectionName);
			}
		}
		if (_reason == ComboboxReason.Type_editCollection) {
			// Five fixed types in comboboxTicTypes order, labelled with their Russian names;
			// ComboboxItem_Click maps a row number back through the same array.
			foreach (TicType _ticType in comboboxTicTypes) {
				if (_tic != null && _tic.ticType == _ticType) _selectedIndex = _items.Count;
				_items.Add(links.parser.GetTicTypeRussianName(_ticType));
			}
		}
		if (_reason == ComboboxReason.Units_editCollection) {
			foreach (Units _units in comboboxTicUnits) {
				if (_tic != null && string.Equals(_tic.ticUnits, UnitsManager.GetUnitStringByEnum(_units), System.StringComparison.OrdinalIgnoreCase)) _selectedIndex = _items.Count;
				// The square-metre row's label is whatever
				// UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) returns, while pieces and
				// boxes use their plain unit strings; the value stored on a pick is always
				// GetUnitStringByEnum, not this label.
				_items.Add(_units == Units.sqm ? UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) : UnitsManager.GetUnitStringByEnum(_units));
			}
		}
		if (_reason == ComboboxReason.OrderStores) {
			_items.AddRange(links.settingsManager.storesList);
			// The store names are copied in list order; a current store missing from the list
			// gives -1.
			_selectedIndex = _items.IndexOf(links.settingsManager.currentStore);
		}
		return _items;
	}

	// Выбор элемента выпадающего списка по его номеру в GetComboboxItems
	public void ComboboxItem_Click(ComboboxReason _reason, int _index, TileInCollection _tic) {
		// Applies the row picked in a dropdown. _index must be a row number from GetComboboxItems
		// for the same reason, and the lists are fetched again here, so they must not have changed
		// between drawing and the click. The palette choices run as coroutines on this
		// MonoBehaviour and finish over later frames; the editor choices apply at once.
		if (_reason == ComboboxReason.Brands_palette) {
			StartCoroutine(links.general.ChangeBrandForLeftPanelOfMainScreen(GetComboboxBrands(_reason)[_index]));
		}
		if (_reason == ComboboxReason.Collections_palette) {
			StartCoroutine(links.general.ChangeCollectionWrapper_Online(GetComboboxCollections(_reason)[_index], false, true, false));
		}
		if (_reason == ComboboxReason.Brands_editCollection) {
			Combobox_BrandsEditCollection_Item_Click(GetComboboxBrands(_reason)[_index].brandName);
		}
		if (_reason == ComboboxReason.Collections_editCollection) {
			Combobox_CollectionsEditCollection_Item_Click(GetComboboxCollections(_reason)[_index].collectionName);
		}
		if (_reason == ComboboxReason.Type_editCollection) {
			// The type travels as its Russian name and is converted back inside the handler, which
			// keeps the tile's type whenever that conversion yields Other.
			Combobox_TypeEditCollection_Item_Click(links.parser.GetTicTypeRussianName(comboboxTicTypes[_index]), _tic);
		}
		// _tic must be non-null here, since its budget flag decides which handler runs.
		if (_reason == ComboboxReason.Units_editCollection) {
			// Тот же список единиц открывается и в смете (мобильной), там смена единиц пересчитывает смету
			if (_tic.opened_comboboxUnits_budget) {
				Combobox_UnitsBudget_Item_Click(UnitsManager.GetUnitStringByEnum(comboboxTicUnits[_index]), _tic);
			} else {
				Combobox_UnitsEditCollection_Item_Click(UnitsManager.GetUnitStringByEnum(comboboxTicUnits[_index]), _tic);
			}
		}
		// Picks by index in storesList, matching the order in which GetComboboxItems copied it.
		if (_reason == ComboboxReason.OrderStores) {
			links.settingsManager.currentStore = links.settingsManager.storesList[_index];
		}
	}

	/// <summary>
	/// These arrays fix the rows of the type and unit dropdowns; GetComboboxItems and
	/// ComboboxItem_Click both index into them, so reordering changes labels and picks together.
	/// </summary>
	private static readonly TicType[] comboboxTicTypes = new TicType[] { TicType.Face, TicType.Floor, TicType.Decor, TicType.Border, TicType.Other };
	private static readonly Units[] comboboxTicUnits = new Units[] { Units.sqm, Units.pcs, Units.box };

	private string GetComboboxBrandNameForPalette() {
		// The left panel's brand wins when non-empty; otherwise parser.selectedCollection must be
		// non-null.
		return links.guiManager.brandForLeftPanelOfMainScreen != string.Empty ? links.guiManager.brandForLeftPanelOfMainScreen : links.parser.selectedCollection.brandName;
	}

	private List<Brand> GetComboboxBrands(ComboboxReason _reason) {
		// The editor reasons work on brandsTemp_01, the editable working list; the palette reasons
		// read links.parser.brands.
		return _reason == ComboboxReason.Brands_editCollection || _reason == ComboboxReason.Collections_editCollection ? links.parser.brandsTemp_01 : links.parser.brands;
	}

	/// <summary>
	/// Collections of the brand a dropdown belongs to: the brand named by
	/// GetComboboxBrandNameForPalette for the palette, otherwise the editor's current brand, each
	/// looked up by name in the matching list. A missing brand yields a new empty list, so the
	/// dropdown then shows only its add row, if it has one.
	/// </summary>
	private List<Collection> GetComboboxCollections(ComboboxReason _reason) {
		Brand _brand = null;
		if (_reason == ComboboxReason.Collections_palette) {
			_brand = links.parser.GetBrandByName(GetComboboxBrandNameForPalette(), GetComboboxBrands(_reason));
		} else if (links.collectionEditor.brandForEditCollectionWindow != null) {
			_brand = links.parser.GetBrandByName(links.collectionEditor.brandForEditCollectionWindow.brandName, GetComboboxBrands(_reason));
		}
		return _brand != null ? _brand.collections : new List<Collection>();
	}



	// Универсальное диалоговое окно
	public void ShowDialogWindow_01(DialogWindowReason _reason) {
		// Draws one modal dialog chosen by _reason and handles its buttons; it is called on every
		// OnGUI pass while the dialog should stay open. It runs in four stages: title and
		// description, a button layout code, window size and button rects from that code, then the
		// content and per-reason buttons, most of which close the dialog through a guiManager
		// OpenClose call. Two reasons hand over to the mode managers and return before drawing.
		// Online and PC modes first dim the rest of the GUI through FadeGUI.
		if (links.guiManager.guiMode == GUIMode.Online || links.guiManager.guiMode == GUIMode.PC) {
			links.guiManager.FadeGUI();
		}
		// Read once at the start; the ChangeAddTilesMode layout code and its button positions both
		// use it, so they agree for the whole pass.
		bool _isAddingBrandOrCollection = links.collectionEditor.onAddBrand || links.collectionEditor.onAddCollection;
		// Default sizes in scaled units; several reasons widen the window below, and the final
		// width is clamped to windows_maxWidth.
		float _window_width = 1200 * links.guiManager.ratio;
		float _title_height = 130 * links.guiManager.ratio;
		string _title_text = string.Empty;
		string _description_text = string.Empty;
		float _verticalButton_width = 700 * links.guiManager.ratio;
		float _horizontalButton_width = 200 * links.guiManager.ratio;
		// Button height comes from SetScreen, 150 scaled units.
		float _button_height = standartButton_height_01;
		float _textField_height = 155 * links.guiManager.ratio;
		string _button_textColor = text_color_white;
		int _button_fontSize = fontSize_44;
		// These flags only add height; the toggles and the password field themselves are drawn per
		// reason further down.
		bool _hasToggles = false;
		bool _hasPasswordField = false;
		float _toggleLabel_width = 440 * links.guiManager.ratio;
		float _textField_sideOffset = 70 * links.guiManager.ratio;

		// Заголовок и описание
		if (_reason == DialogWindowReason.BorderLayoutMode) {
			_title_text = Translator.GetString("Как положить эту плитку?");
			_description_text = Translator.GetString("Выберите способ укладки плитки");
		}
		if (_reason == DialogWindowReason.BorderReplaceMode) {
			_title_text = Translator.GetString("Как заменить этот бордюр?");
			_description_text = Translator.GetString("Выберите способ укладки бордюра");
		}
		if (_reason == DialogWindowReason.OverDecor) {
			_title_text = Translator.GetString("Как положить эту плитку?");
			_description_text = Translator.GetString("Выберите способ укладки декора");
		}
		if (_reason == DialogWindowReason.Estrella) {
			_title_text = Translator.GetString("Как положить эту плитку?");
			_description_text = Translator.GetString("Выберите способ укладки плитки");
		}
		if (_reason == DialogWindowReason.BadSizeOneBorder) {
			_title_text = Translator.GetString("Бордюр не подходит");
			_description_text = Translator.GetString("Бордюр не подходит по размеру к этой плитке");
		}
		if (_reason == DialogWindowReason.BadSizeWindowWarning_window) {
			_title_text = Translator.GetString("Стена слишком маленькая для окна");
			_description_text = Translator.GetString("Длина стены меньше, чем ширина окна");
		}
		if (_reason == DialogWindowReason.ExistsOneWindowWarning_window) {
			_title_text = Translator.GetString("На этой стене уже есть окно");
			_description_text = Translator.GetString("На одной стене может быть только одно окно");
		}
		if (_reason == DialogWindowReason.ExistsOneDoorWarning_window) {
			_title_text = Translator.GetString("Невозможно установить окно на стену с дверью");
			_description_text = Translator.GetString("На одной стене может быть либо дверь, либо окно");
		}
		if (_reason == DialogWindowReason.BadSizeDoorWarning_door) {
			_title_text = Translator.GetString("Стена слишком маленькая для двери");
			_description_text = Translator.GetString("Длина стены меньше, чем ширина двери");
		}
		if (_reason == DialogWindowReason.ExistsOneWindowWarning_door) {
			_title_text = Translator.GetString("Невозможно установить дверь на стену с окном");
			_description_text = Translator.GetString("На одной стене может быть либо дверь, либо окно");
		}
		if (_reason == DialogWindowReason.ExistsOneDoorWarning_door) {
			_title_text = Translator.GetString("На этой стене уже есть дверь");
			_description_text = Translator.GetString("На одной стене может быть только одна дверь");
		}
		if (_reason == DialogWindowReason.RoomSelfIntersectWarning) {
			_title_text = Translator.GetString("Взаимопересечения стен недопустимы");
			_description_text = Translator.GetString("Постройте комнату заново");
		}
		if (_reason == DialogWindowReason.BadSizeTicSelect) {
			_title_text = Translator.GetString("Размер этой плитки другой");
			_description_text = Translator.GetString("Можно положить новую плитку только\nполностью заменив старую. Заменить?");
			_window_width = 1300 * links.guiManager.ratio;
		}
		if (_reason == DialogWindowReason.Wait) {
			_title_text = Translator.GetString("Подождите");
			// The wait text is read from guiManager.textForWaitWindow, so whoever opens the wait
			// window sets that field.
			_description_text = links.guiManager.textForWaitWindow;
		}
		if (_reason == DialogWindowReason.BadSizeTileReplace) {
			_title_text = Translator.GetString("Размер этой плитки другой");
			_description_text = Translator.GetString("Можно положить новую плитку только\nполностью заменив старую. Заменить?");
			_window_width = 1300 * links.guiManager.ratio;
			_hasToggles = true;
		}
		if (_reason == DialogWindowReason.FloorTileOnWallWarning) {
			_title_text = Translator.GetString("Плитка предназначена для укладки на пол");
			_description_text = Translator.GetString("Данный вид плитки рекомендован для укладки на пол");
			_window_width = 1300 * links.guiManager.ratio;
		}
		if (_reason == DialogWindowReason.WallTileOnFloorWarning) {
			_title_text = Translator.GetString("Плитка предназначена для укладки на стену");
			_description_text = Translator.GetString("Данный вид плитки рекомендован для укладки на стену");
			_window_width = 1300 * links.guiManager.ratio;
		}
		if (_reason == DialogWindowReason.DecorOnEmptyWallWarning) {
			_title_text = Translator.GetString("Декор");
			_description_text = Translator.GetString("Данная плитка - декор. Декор не предназначен для укладки всей стены");
			_window_width = 1300 * links.guiManager.ratio;
		}
		if (_reason == DialogWindowReason.TurnOrientation) {
			_title_text = Translator.GetString("Раскладка плитки будет сброшена");
			_description_text = Translator.GetString("Поменять ориентацию раскладки?");
			_hasToggles = true;
		}
		if (_reason == DialogWindowReason.SaveDesignProjectPostInfo) {
			_title_text = Translator.GetString("Дизайн-проект сохранён");
			// The saved-project message shows the prints folder path as the parser holds it.
			_description_text = Translator.GetString("В папку") + " " + links.parser.printsFolderUri;
			_window_width = 1500 * links.guiManager.ratio;
		}
		if (_reason == DialogWindowReason.SendDesignProjectPostInfo) {
			// On success only the title is set; on failure the mail status text becomes the
			// description.
			_title_text = links.social.mailSendDone ? Translator.GetString("Письмо успешно отправлено") : Translator.GetString("Письмо не было отправлено");
			if (!links.social.mailSendDone) _description_text = links.social.mailSendStatus;
		}
		if (_reason == DialogWindowReason.ResetLayout) {
			_title_text = Translator.GetString("Раскладка плитки будет сброшена");
			_description_text = Translator.GetString("Сбросить раскладку?");
			_hasToggles = true;
		}
		if (_reason == DialogWindowReason.CreateNewLayout) {
			_title_text = Translator.GetString("Раскладка плитки будет создана");
			_description_text = Translator.GetString("Создать раскладку?");
			_hasToggles = true;
		}
		if (_reason == DialogWindowReason.ResourceUnavailable) {
			_title_text = Translator.GetString("Ресурс недоступен");
			_description_text = Translator.GetString("Возможно, у вас ограничены права");
		}
		if (_reason == DialogWindowReason.PannoTilesDeficit) {
			_title_text = Translator.GetString("Панно не поместится");
			_description_text = Translator.GetString("Размер панно больше, чем размер стены");
		}
		if (_reason == DialogWindowReason.BadSizePanno) {
			_title_text = Translator.GetString("Это панно и оно\nне подходит по размеру");
			_description_text = Translator.GetString("Панно не соответствует по размеру плитке, на которую его перетащили");
		}
		if (_reason == DialogWindowReason.SaveForExit) {
			_title_text = Translator.GetString("Сохранить проект?");
		}
		if (_reason == DialogWindowReason.RenameCreatedBrand) {
			_title_text = Translator.GetString("Имя бренда");
			_description_text = Translator.GetString("Задайте имя создаваемому бренду");
		}
		if (_reason == DialogWindowReason.RenameCreatedCollection) {
			_title_text = Translator.GetString("Имя коллекции");
			_description_text = Translator.GetString("Задайте имя создаваемой коллекции");
		}
		if (_reason == DialogWindowReason.RenameBrand) {
			_title_text = Translator.GetString("Имя бренда");
			_description_text = Translator.GetString("Введите новое имя бренда");
		}
		if (_reason == DialogWindowReason.RenameCollection) {
			_title_text = Translator.GetString("Имя коллекции");
			_description_text = Translator.GetString("Введите новое имя коллекции");
		}
		if (_reason == DialogWindowReason.DeleteBrand) {
			_title_text = Translator.GetString("Удалить бренд?");
			_description_text = Translator.GetString("Подтвердите удаление");
		}
		if (_reason == DialogWindowReason.DeleteCollection) {
			_title_text = Translator.GetString("Удалить коллекцию?");
			_description_text = Translator.GetString("Подтвердите удаление");
		}
		if (_reason == DialogWindowReason.DeleteTiles) {
			_title_text = Translator.GetString("Удалить плитку?");
			_description_text = Translator.GetString("Подтвердите удаление");
		}
		// The action windows have no title and are narrower; the title row then gets no height
		// further down.
		if (_reason == DialogWindowReason.ActionsForBrand) {
			_title_text = string.Empty;
			_window_width = 780 * links.guiManager.ratio;
		}
		if (_reason == DialogWindowReason.ActionsForCollection) {
			_title_text = string.Empty;
			_window_width = 780 * links.guiManager.ratio;
		}
		if (_reason == DialogWindowReason.AddTilesFromExternalBrowser) {
			if (links.guiManagerMobile) {
				links.guiManagerMobile.ShowDialogWindow_AddTilesFromExternalBrowser();
			} else if (links.guiManagerOnline) {
				links.guiManagerOnline.ShowDialogWindow_AddTilesFromExternalBrowser();
			}
			// Hands the whole dialog to the mobile or online manager and returns before any layout
			// or drawing in this method.
			return;
		}
		// The source-choice dialog uses narrower buttons inside a narrower window.
		if (_reason == DialogWindowReason.ChangeAddTilesMode) {
			_title_text = string.Empty;
			_verticalButton_width = 680 * links.guiManager.ratio;
			_window_width = 780 * links.guiManager.ratio;
		}
		if (_reason == DialogWindowReason.ChangeBrowser) {
			_title_text = Translator.GetString("Выберите браузер");
			_description_text = Translator.GetString("Какой браузер вы хотите использовать");
		}
		if (_reason == DialogWindowReason.SendProjectToEmail) {
			if (links.guiManager.guiMode == GUIMode.Mobile) {
				links.guiManagerMobile.ShowDialogWindow_SendDesignProject_Mobile();
			} else if (links.guiManager.guiMode == GUIMode.Terminal) {
				if (links.guiManagerMobile.terminalSendDesignProjectToMailWindow) {
					links.guiManagerMobile.ShowDialogWindow_SendDesignProject_Mobile();
				} else {
					links.guiManagerMobile.ShowDialogWindow_SendDesignProject_Terminal();
				}
			}
			// Delegates to the mobile manager in Mobile and Terminal modes and draws nothing in
			// other modes; the method returns in every mode.
			return;
		}
		if (_reason == DialogWindowReason.ShopStatus_01) {
			// For a pro version that is not activated, all three shop reasons switch to an
			// activation message while keeping the shop button layout.
			if (links.general.proVersion && links.general.activationState_mobile != ActivationState.Activated) {
				_title_text = Translator.GetString("Активация Pro-версии");
				_description_text = Translator.GetString("Ваша Pro-версия не активирована") + ".\n" + Translator.GetString("Вы можете прочитать инструкцию по её активации в управлении счётом") + ".";
			} else {
				_title_text = Translator.GetString("Состояние счёта");
				_description_text = Translator.GetString("Вам доступно для добавления") + " " + links.general.additionTilesLimit_current + " " + Translator.GetString("плиток.\nВы можете увеличить это количество, перейдя в управление счётом.");
			}
		}
		if (_reason == DialogWindowReason.ShopStatus_02) {
			if (links.general.proVersion && links.general.activationState_mobile != ActivationState.Activated) {
				_title_text = Translator.GetString("Активация Pro-версии");
				_description_text = Translator.GetString("Ваша Pro-версия не активирована, поэтому вы не можете добавить новые плитки.");
			} else {
				_title_text = Translator.GetString("Состояние счёта");
				// The remaining count is computed in place: with a limit of 100 and 30 tiles to
				// add, the text says 70 would remain.
				_description_text = Translator.GetString("Вы хотите добавить") + " " + links.general.countAdditionTilesForApplyBase + " " + Translator.GetString("плиток. Вам доступно для добавления") + " " + links.general.additionTilesLimit_current + " " + Translator.GetString("плиток.\nВ результате завершения операции останется доступно для добавления") + " " + (links.general.additionTilesLimit_current - links.general.countAdditionTilesForApplyBase).ToString() + " " + Translator.GetString("плиток. Продолжить операцию?");
			}
		}
		if (_reason == DialogWindowReason.ShopStatus_03) {
			if (links.general.proVersion && links.general.activationState_mobile != ActivationState.Activated) {
				_title_text = Translator.GetString("Активация Pro-версии");
				_description_text = Translator.GetString("Ваша Pro-версия не активирована, поэтому вы не можете добавить новые плитки.");
			} else {
				_title_text = Translator.GetString("Состояние счёта");
				// The current limit appears twice here, as the count available and as the number
				// of tiles that would be kept.
				_description_text = Translator.GetString("Вы хотите добавить") + " " + links.general.countAdditionTilesForApplyBase + " " + Translator.GetString("плиток. Вам доступно для добавления лишь") + " " + links.general.additionTilesLimit_current + " " + Translator.GetString("плиток.\nВы можете продолжить операцию — тогда будут сохранены только первые") + " " + links.general.additionTilesLimit_current + " " + Translator.GetString("плиток.\nТакже можете увеличить количество добавляемых плиток,\nперейдя в управление вашим счётом.");
			}
		}
		if (_reason == DialogWindowReason.ShopMailWarning) {
			_title_text = Translator.GetString("Отсутствует e-mail");
			_description_text = Translator.GetString("Введите ваш e-mail в окне управления счётом. Это необходимо для последующей технической поддержки, если таковая потребуется.");
		}
		if (_reason == DialogWindowReason.FullVersionInfo) {
			_title_text = Translator.GetString("Демонстрационная версия");
			_description_text = Translator.GetString("Это демонстрационная версия. Она имеет следующие ограничения:\n1. Изменения в коллекциях не будут сохраняться;\n2. Вместо реального дизайн-проекта будет сохраняться заранее созданный.");
			_window_width = 1500 * links.guiManager.ratio;
		}
		if (_reason == DialogWindowReason.Update) {
			// The update title appends the available version; only PC and Terminal get a
			// description, so in other modes the description row has no height.
			_title_text = Translator.GetString("Доступна новая версия программы: ") + links.general.actualVersion;
			if (links.guiManager.guiMode == GUIMode.PC) {
				_description_text = Translator.GetString("На нашем сайте, в разделе \"Для клиентов → Скачать СанВиз PC\"");
			} else if (links.guiManager.guiMode == GUIMode.Terminal) {
				_description_text = Translator.GetString("На нашем сайте, в разделе \"Для клиентов → Скачать СанВиз \"");
			}
		}
		if (_reason == DialogWindowReason.ShopStatusUnknownWarning) {
			_title_text = Translator.GetString("Состояние счёта");
			_description_text = Translator.GetString("Не удалось получить состояние счёта. Покупка невозможна.");
		}
		if (_reason == DialogWindowReason.ChangeBorderWallsCount) {
			_title_text = Translator.GetString("Способ укладки бордюра");
			_description_text = Translator.GetString("Уложить бордюр только на эту стену или на все стены?");
		}
		if (_reason == DialogWindowReason.ChangeRemoveBorderWallsCount) {
			_title_text = Translator.GetString("Способ удаления бордюра");
			_description_text = Translator.GetString("Удалять бордюр только на этой стене или на всех стенах?");
		}
		if (_reason == DialogWindowReason.ChangeReplaceBorderWallsCount) {
			_title_text = Translator.GetString("Способ замены бордюра");
			_description_text = Translator.GetString("Заменить бордюр только на этой стене или на всех стенах?");
		}
		if (_reason == DialogWindowReason.SelectMeasurementSystem) {
			_title_text = Translator.GetString("Выберите систему измерений");
		}
		if (_reason == DialogWindowReason.ContentObsolete) {
			_title_text = Translator.GetString("Коллекции в общей папке обновлены");
			_description_text = Translator.GetString("Вы можете выйти и получить их\nчерез «Синхронизатор коллекций»");
		}
		if (_reason == DialogWindowReason.DesignProjectLink) {
			_title_text = Translator.GetString("Ваш дизайн-проект опубликован");
			_description_text = Translator.GetString("Для перехода к нему нажмите кнопку «Посмотреть»");
		}
		if (_reason == DialogWindowReason.ApplicationPassword) {
			_title_text = Translator.GetString("Введите пароль приложения");
			_hasPasswordField = true;
		}
		if (_reason == DialogWindowReason.PreReset) {
			// Seconds until the reset: the full interval minus the time since the last touch,
			// formatted with no decimals, so with a 60 s interval and the last touch 50 s ago it
			// shows 10.
			float _secondsLeft = links.general.GetResetApplicationInterval_full() - (Time.realtimeSinceStartup - links.inputManager.lastTouchTime);
			_title_text = Translator.GetString("Планировка и раскладка будут сброшены через") + " " + _secondsLeft.ToString("f0") + " сек.";
			_description_text = Translator.GetString("Коснитесь экрана, чтобы отменить сброс");
			_window_width = 1400 * links.guiManager.ratio;
		}
		if (_reason == DialogWindowReason.DoneScreenshot) {
			string _screenshotsFolder = string.Empty;
			// On Android the screenshot folder is shown under persistentDataPath; elsewhere the
			// folder URI is shown as stored.
			if (Application.platform == RuntimePlatform.Android) {
				_screenshotsFolder = Application.persistentDataPath + links.parser.screenshotsFolderUri;
			} else {
				_screenshotsFolder = links.parser.screenshotsFolderUri;
			}
			if (links.general.screenshotSaved) {
				_title_text = Translator.GetString("Скриншот сохранён");
				_description_text = Translator.GetString("в папку") + " " + _screenshotsFolder;
			} else {
				_title_text = Translator.GetString("Скриншот не был сохранён");
			}
		}
		// Without the extra-text setting this reason keeps an empty title and description, so the
		// window shows only its close button.
		if (_reason == DialogWindowReason.PrintWarning && links.settingsManager.allowExtraTextForPrint) {
			_title_text = Translator.GetString("Печать проекта завершена");
			_description_text = links.settingsManager.extraTextForPrint;
		}
		if (_reason == DialogWindowReason.ActivationStatus) {
			_title_text = Translator.GetString("Активация СанВиза");
			if (links.activator.activationStatus == ActivationStatus.Activated) {
				_description_text = Translator.GetString("Программа активирована");
			} else if (links.activator.activationError == ActivationError.ActivationNotFound) {
				_description_text = Translator.GetString("СанВиз не активирован.\nАктивируйте СанВиз или\nобратитесь к техподдержке СанВиза через support@prinevel.ru");
			} else if (links.activator.activationError == ActivationError.UserNotFound) {
				_description_text = Translator.GetString("Не удалось активировать СанВиз: пользователь с такими данными не найден.\nИзмените данные или\nобратитесь к техподдержке СанВиза через support@prinevel.ru");
			} else if (links.activator.activationError == ActivationError.ListError) {
				_description_text = Translator.GetString("СанВиз не активирован: ошибка чтения списка.\nОбратитесь к техподдержке СанВиза через support@prinevel.ru");
			} else if (links.activator.activationError == ActivationError.ServerError) {
				_description_text = Translator.GetString("СанВиз не активирован: сервер недоступен.\nПовторите попытку или\nобратитесь к техподдержке СанВиза через support@prinevel.ru");
			} else if (links.activator.activationError == ActivationError.NoAvailableLicenses) {
				_description_text = Translator.GetString("СанВиз не активирован: у пользователя нет свободных лицензий.\nОбратитесь к техподдержке СанВиза через support@prinevel.ru");
			}
		}
		if (_reason == DialogWindowReason.Print) {
			_title_text = Translator.GetString("Распечатать дизайн-проект?");
		}
		if (_reason == DialogWindowReason.Fullscreen) {
			_title_text = Screen.fullScreen ? Translator.GetString("Вы хотите\nотменить полноэкранный режим?") : Translator.GetString("Вы хотите\nперейти в полноэкранный режим?");
		}
		if (_reason == DialogWindowReason.OrderPostInfo) {
			if (links.requester.orderAccepted) {
				_title_text = textForOrderPostInfo_Window_01 == string.Empty ? Translator.GetString("Ваш заказ принят") : textForOrderPostInfo_Window_01;
				// The default text includes the order number, an extra phrase under a settings
				// flag, and a phone: the online order phone when set, else the general store
				// phone. The two custom window texts replace title and description separately.
				_description_text = textForOrderPostInfo_Window_02 == string.Empty ? Translator.GetString("Номер вашего заказа: ") + links.parser.orderIndex + "\n" + Translator.GetString("Наши менеджеры перезвонят вам") + (links.settingsManager.isbelletroVersion ? Translator.GetString(" в течение часа") : string.Empty) + Translator.GetString(" для уточнения деталей и времени доставки.\nТакже вы можете узнать о состоянии вашего заказа по номеру ") + (links.settingsManager.onlineOrderStorePhone != string.Empty ? links.settingsManager.onlineOrderStorePhone : links.settingsManager.storePhone) + Translator.GetString(".\nДизайн-проект выслан на ваш e-mail.") : textForOrderPostInfo_Window_02;
				_window_width = 1500 * links.guiManager.ratio;
			} else {
				_title_text = Translator.GetString("Ваш заказ не принят");
				_description_text = textForOrderPostInfo_Window_02 == string.Empty ? Translator.GetString("Причина") + ": " + links.requester.orderServerAnswer : textForOrderPostInfo_Window_02;
				_window_width = 1500 * links.guiManager.ratio;
			}
			// A settings flag then replaces both texts after the accepted/rejected choice,
			// whatever the order result was.
			if (links.settingsManager.isPelroRoOnlineVersion) {
				_title_text = Translator.GetString("Сохранение в списке покупок");
				_description_text = Translator.GetString("Плитки успешно сохранены в списке покупок");
				_window_width = 1500 * links.guiManager.ratio;
			}
		}
		if (_reason == DialogWindowReason.SyvadexDesignProjectMailPostInfo) {
			_title_text = Translator.GetString("Отправка дизайн-проекта на email");
			_description_text = links.social.syvadex_mailSendDescription;
			_window_width = 1500 * links.guiManager.ratio;
		}
		// This reason gets text only when the upload was rejected; when accepted, the window would
		// show only its close button.
		if (_reason == DialogWindowReason.UploadDesignProjectStatus && !links.requester.uploadDesignProjectAccepted) {
			_title_text = Translator.GetString("Дизайн-проект не был принят сервером");
			_description_text = Translator.GetString("Причина") + ": " + links.requester.uploadDesignProjectServerAnswer;
			_window_width = 1500 * links.guiManager.ratio;
		}
		if (_reason == DialogWindowReason.EmptyOrder) {
			_title_text = Translator.GetString("Ваш заказ пуст");
			_description_text = Translator.GetString("Для создания заказа в дизайн-проекте должна использоваться хотя бы одна плитка");
		}
		if (_reason == DialogWindowReason.EmptyCustomer) {
			_title_text = Translator.GetString("Неполные контактные данные");
			// A settings flag drops the delivery address from the listed required fields.
			_description_text = links.settingsManager.isWelrivexVersion ? Translator.GetString("Для создания заказа должны быть указаны хотя бы имя, e-mail и телефон") : Translator.GetString("Для создания заказа должны быть указаны хотя бы имя, e-mail, телефон и адрес доставки");
		}
		if (_reason == DialogWindowReason.MinimumCostOrderWarning) {
			_title_text = Translator.GetString("Минимальная сумма заказа");
			// The minimum order sum is followed by the money unit for the current units and
			// language.
			_description_text = Translator.GetString("Минимальная сумма заказа составляет") + " " + links.settingsManager.minimumCostOrder.ToString() + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language);
		}
		if (_reason == DialogWindowReason.BugReportPostInfo) {
			_title_text = Translator.GetString("Ваше сообщение отправлено");
		}
		if (_reason == DialogWindowReason.CrackWarning) {
			_title_text = Translator.GetString("Домен отсутствует в списке разрешённых для СанВиза");
			_description_text = Translator.GetString("Верхняя панель отключена.\nЕсли вы администрация сайта, то свяжитесь с разработчиками СанВиза\nЕсли вы покупатель плитки, то свяжитесь с администрацией сайта.");
		}

		// Расположение кнопок: v - вертикально, h - горизонтально, цифра - количество кнопок, f - с полем ввода
		string _buttonsLayout = "v0";
		// Reasons missing from this list keep v0 and get no room for buttons. The code only sizes
		// the window; each reason's drawing block below places its own buttons in the matching
		// rects, so changing a reason's buttons needs both places edited.
		if (_reason == DialogWindowReason.BorderLayoutMode) _buttonsLayout = "v3";
		if (_reason == DialogWindowReason.BorderReplaceMode) _buttonsLayout = "v3";
		if (_reason == DialogWindowReason.OverDecor) _buttonsLayout = "v3";
		if (_reason == DialogWindowReason.Estrella) _buttonsLayout = "v4";
		// The wait window gets a cancel button only when guiManager allows cancelling; the drawing
		// block checks the same flag.
		if (_reason == DialogWindowReason.Wait) _buttonsLayout = links.guiManager.allowCancelWaitWindow ? "v1" : "v0";
		if (_reason == DialogWindowReason.BadSizeTileReplace) _buttonsLayout = "h2";
		if (_reason == DialogWindowReason.FloorTileOnWallWarning) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.WallTileOnFloorWarning) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.DecorOnEmptyWallWarning) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.BadSizeWindowWarning_window) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.ExistsOneWindowWarning_window) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.ExistsOneDoorWarning_window) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.BadSizeDoorWarning_door) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.ExistsOneWindowWarning_door) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.ExistsOneDoorWarning_door) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.RoomSelfIntersectWarning) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.TurnOrientation) _buttonsLayout = "h2";
		if (_reason == DialogWindowReason.SaveDesignProjectPostInfo) _buttonsLayout = "v2";
		if (_reason == DialogWindowReason.SendDesignProjectPostInfo) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.ResetLayout) _buttonsLayout = "h2";
		if (_reason == DialogWindowReason.CreateNewLayout) _buttonsLayout = "h2";
		if (_reason == DialogWindowReason.ResourceUnavailable) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.PannoTilesDeficit) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.BadSizePanno) _buttonsLayout = "v1";
		// The exit dialog's button count follows the mode, matching the buttons drawn per mode
		// below: four on Terminal, three on Mobile, two on PC.
		if (_reason == DialogWindowReason.SaveForExit) {
			if (links.guiManager.guiMode == GUIMode.Terminal) {
				_buttonsLayout = "v4";
			} else if (links.guiManager.guiMode == GUIMode.Mobile) {
				_buttonsLayout = "v3";
			} else if (links.guiManager.guiMode == GUIMode.PC) {
				_buttonsLayout = "v2";
			}
		}
		if (_reason == DialogWindowReason.RenameCreatedBrand) _buttonsLayout = "v2f";
		if (_reason == DialogWindowReason.RenameCreatedCollection) _buttonsLayout = "v2f";
		if (_reason == DialogWindowReason.RenameBrand) _buttonsLayout = "v2f";
		if (_reason == DialogWindowReason.RenameCollection) _buttonsLayout = "v2f";
		if (_reason == DialogWindowReason.DeleteBrand) _buttonsLayout = "h2";
		if (_reason == DialogWindowReason.DeleteCollection) _buttonsLayout = "h2";
		if (_reason == DialogWindowReason.DeleteTiles) _buttonsLayout = "h2";
		if (_reason == DialogWindowReason.ActionsForBrand) _buttonsLayout = "v2";
		if (_reason == DialogWindowReason.ActionsForCollection) _buttonsLayout = "v3";
		// One button more when adding a brand or collection, for installing from the shared base;
		// Mobile adds one more again for the photo option.
		if (_reason == DialogWindowReason.ChangeAddTilesMode) {
			if (links.guiManager.guiMode == GUIMode.Terminal) {
				_buttonsLayout = _isAddingBrandOrCollection ? "v4" : "v3";
			} else if (links.guiManager.guiMode == GUIMode.Mobile) {
				_buttonsLayout = _isAddingBrandOrCollection ? "v5" : "v4";
			} else if (links.guiManager.guiMode == GUIMode.PC) {
				_buttonsLayout = _isAddingBrandOrCollection ? "v4" : "v3";
			}
		}
		if (_reason == DialogWindowReason.ChangeBrowser) _buttonsLayout = "v3";
		if (_reason == DialogWindowReason.ShopStatus_01) _buttonsLayout = "v2";
		if (_reason == DialogWindowReason.ShopStatus_02) _buttonsLayout = "v2";
		if (_reason == DialogWindowReason.ShopStatus_03) _buttonsLayout = "v3";
		if (_reason == DialogWindowReason.ShopMailWarning) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.FullVersionInfo) _buttonsLayout = "v2";
		if (_reason == DialogWindowReason.Update) _buttonsLayout = "v2";
		if (_reason == DialogWindowReason.ShopStatusUnknownWarning) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.ChangeBorderWallsCount) _buttonsLayout = "v3";
		if (_reason == DialogWindowReason.ChangeRemoveBorderWallsCount) _buttonsLayout = "v3";
		if (_reason == DialogWindowReason.ChangeReplaceBorderWallsCount) _buttonsLayout = "v3";
		if (_reason == DialogWindowReason.ApplicationPassword) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.PreReset) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.DoneScreenshot) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.PrintWarning) _buttonsLayout = "v1";
		// The button count follows the activation result, mirroring the drawing block for this
		// reason.
		if (_reason == DialogWindowReason.ActivationStatus) {
			if (links.activator.activationStatus == ActivationStatus.Activated) {
				_buttonsLayout = "v1";
			} else if (links.activator.activationError == ActivationError.ActivationNotFound) {
				_buttonsLayout = "v2";
			} else if (links.activator.activationError == ActivationError.UserNotFound) {
				_buttonsLayout = "v2";
			} else if (links.activator.activationError == ActivationError.ListError) {
				_buttonsLayout = "v1";
			} else if (links.activator.activationError == ActivationError.ServerError) {
				_buttonsLayout = "v2";
			} else if (links.activator.activationError == ActivationError.NoAvailableLicenses) {
				_buttonsLayout = "v1";
			}
		}
		if (_reason == DialogWindowReason.SelectMeasurementSystem) _buttonsLayout = "h2";
		if (_reason == DialogWindowReason.ContentObsolete) _buttonsLayout = "v2";
		if (_reason == DialogWindowReason.DesignProjectLink) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.Print) _buttonsLayout = "v3";
		if (_reason == DialogWindowReason.Fullscreen) _buttonsLayout = "h2";
		if (_reason == DialogWindowReason.OrderPostInfo) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.SyvadexDesignProjectMailPostInfo) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.UploadDesignProjectStatus) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.EmptyOrder) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.EmptyCustomer) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.MinimumCostOrderWarning) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.BugReportPostInfo) _buttonsLayout = "v1";
		if (_reason == DialogWindowReason.CrackWarning) _buttonsLayout = "v1";

		// Размеры окна
		_window_width = Mathf.Clamp(_window_width, 1, windows_maxWidth);
		// A dialog without a title gives the title row no height, so the description moves up to
		// the top.
		if (_title_text == string.Empty) _title_height = 0;
		// The description area is a fixed 230 scaled units whatever the text length; longer text
		// relies on word wrap inside it.
		float _description_height = _description_text == string.Empty ? 0 : 230 * links.guiManager.ratio;
		// Example at ratio 1 with title, description and v3: 130 + 230 + 2 * 15 = 390, plus 3 *
		// 150 + 2 * 5 = 460 for the buttons, giving 850.
		float _window_height = _title_height + _description_height + standartOffset_02 * 2;
		// h2 and v1 both add one button row, since the two horizontal buttons share a row.
		if (_buttonsLayout == "h2" || _buttonsLayout == "h3" || _buttonsLayout == "v1") _window_height += _button_height;
		if (_buttonsLayout == "v2") _window_height += _button_height * 2 + standartOffset_01;
		if (_buttonsLayout == "v3") _window_height += _button_height * 3 + standartOffset_01 * 2;
		if (_buttonsLayout == "v4") _window_height += _button_height * 4 + standartOffset_01 * 3;
		if (_buttonsLayout == "v5") _window_height += _button_height * 5 + standartOffset_01 * 4;
		// Field layouts also add the text field's height and two more small gaps above the
		// buttons.
		if (_buttonsLayout == "v2f") _window_height += _button_height * 2 + standartOffset_01 + _textField_height + standartOffset_01 * 2;
		if (_buttonsLayout == "v3f") _window_height += _button_height * 3 + standartOffset_01 * 2 + _textField_height + standartOffset_01 * 2;
		// Toggles reserve 60 scaled units and the password field 130.
		if (_hasToggles) _window_height += 60 * links.guiManager.ratio;
		if (_hasPasswordField) _window_height += 130 * links.guiManager.ratio;
		// Fullscreen always gets 100 more for its optional toggle, even in fullscreen where the
		// toggle is hidden.
		if (_reason == DialogWindowReason.Fullscreen) _window_height += 100 * links.guiManager.ratio;
		// The cap keeps 100 scaled units of screen free; because the title is anchored to the top
		// and the buttons to the bottom, a squeezed window brings them closer together.
		_window_height = Mathf.Clamp(_window_height, 0, Screen.height - 100 * links.guiManager.ratio);

		// Centered on screen; the rects below are relative to this window.
		Rect _window_rect = new Rect(Screen.width / 2f - _window_width / 2, Screen.height / 2f - _window_height / 2, _window_width, _window_height);
		Rect _title_rect = new Rect(0, 0, _window_width, _title_height);
		Rect _description_rect = new Rect(0, _title_rect.yMax, _window_width, _description_height);
		// Horizontal pair: two 200-unit buttons on the bottom row, centered with a gap of twice
		// standartOffset_02 between them.
		Rect _leftButton_rect = new Rect(_window_rect.width / 2 - _horizontalButton_width - standartOffset_02, _window_rect.height - _button_height - standartOffset_02, _horizontalButton_width, _button_height);
		Rect _rightButton_rect = new Rect(_window_rect.width / 2 + standartOffset_02, _leftButton_rect.yMin, _leftButton_rect.width, _button_height);
		// Vertical buttons are numbered from the bottom: _button_rect_01 is the lowest and each
		// next one sits one button height plus standartOffset_01 higher, so a v3 dialog uses 01 to
		// 03 with 03 on top.
		Rect _button_rect_01 = new Rect(_window_rect.width / 2 - _verticalButton_width / 2, _window_rect.height - _button_height - standartOffset_02, _verticalButton_width, _button_height);
		Rect _button_rect_02 = new Rect(_button_rect_01.xMin, _button_rect_01.yMin - standartOffset_01 - _button_height, _verticalButton_width, _button_height);
		Rect _button_rect_03 = new Rect(_button_rect_01.xMin, _button_rect_02.yMin - standartOffset_01 - _button_height, _verticalButton_width, _button_height);
		Rect _button_rect_04 = new Rect(_button_rect_01.xMin, _button_rect_03.yMin - standartOffset_01 - _button_height, _verticalButton_width, _button_height);
		Rect _button_rect_05 = new Rect(_button_rect_01.xMin, _button_rect_04.yMin - standartOffset_01 - _button_height, _verticalButton_width, _button_height);

		// The mobile manager keeps copies of the password and update window rects; Rect is a
		// struct, so later changes here do not reach them.
		if (links.guiManagerMobile) {
			if (_reason == DialogWindowReason.ApplicationPassword) {
				links.guiManagerMobile.applicationPasswordWindow_rect = new Rect(_window_rect);
			} else if (_reason == DialogWindowReason.Update) {
				links.guiManagerMobile.updateWindow_rect = new Rect(_window_rect);
			}
		}
		// Only Terminal and Mobile draw the dimming layer and the drop shadow here; Online and PC
		// were dimmed by FadeGUI above.
		if (links.guiManager.guiMode == GUIMode.Terminal || links.guiManager.guiMode == GUIMode.Mobile) {
			DrawFadeBackground();
			DrawShadowForWindow(_window_rect);
		}

		// Everything inside is in window coordinates, and the window style provides the frame and
		// background.
		GUI.BeginGroup(_window_rect, string.Empty, styles.window);
			if (_title_text != string.Empty) {
				GUI.DrawTexture(_title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
				ShowLabel(_title_rect, _title_text, text_color_gray_67, fontSize_50, TextAnchor.MiddleCenter);
			}
			// The description uses the centered word-wrap style through the full ShowLabel
			// overload.
			if (_description_text != string.Empty) {
				ShowLabel(_description_rect, _description_text, null, null, text_color_gray_67, fontSize_30, TextAnchor.MiddleCenter, true);
			}

			// Border placement: cancel on top, a whole row in the middle, a single border at the
			// bottom.
			if (_reason == DialogWindowReason.BorderLayoutMode) {
				if (ShowButton(_button_rect_03, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseChangeBorderLayoutModeWindow(false);
				}
				if (ShowButton(_button_rect_02, Translator.GetString("Ряд бордюров"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					// On a floor the row follows the moved tile's orientation. On a wall a
					// vertical tile lays a vertical row at once, while a horizontal one opens a
					// second dialog asking for this wall or all walls, handled under
					// ChangeBorderWallsCount.
					if (links.inputManager.hitTile_global.tileWall.isFloor) {
						if (links.inputManager.movedTic_global.ticOrientation == LayoutOrientation.Horizontal) {
							links.layouter.InstallHorizontalBorderRow_HitTile(links.inputManager.hitTile_global, links.inputManager.hitPoint_global, links.inputManager.movedTic_global);
						} else if (links.inputManager.movedTic_global.ticOrientation == LayoutOrientation.Vertical) {
							links.layouter.InstallVerticalBorderRow_HitTile(links.inputManager.hitTile_global, links.inputManager.hitPoint_global, links.inputManager.movedTic_global);
						}
					} else if (links.inputManager.movedTic_global.ticOrientation == LayoutOrientation.Vertical) {
						links.layouter.InstallVerticalBorderRow_HitTile(links.inputManager.hitTile_global, links.inputManager.hitPoint_global, links.inputManager.movedTic_global);
					} else {
						links.guiManager.OpenCloseChangeBorderWallsCountWindow(true);
					}
					links.guiManager.OpenCloseChangeBorderLayoutModeWindow(false);
				}
				// Both orientations make the same call, placing one border at the hit point.
				if (ShowButton(_button_rect_01, Translator.GetString("Одиночный бордюр"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					if (links.inputManager.movedTic_global.ticOrientation == LayoutOrientation.Horizontal) {
						links.layouter.InstallOneBorderForHit(links.inputManager.hitTile_global, links.inputManager.movedTic_global, links.inputManager.hitPoint_global);
					} else if (links.inputManager.movedTic_global.ticOrientation == LayoutOrientation.Vertical) {
						links.layouter.InstallOneBorderForHit(links.inputManager.hitTile_global, links.inputManager.movedTic_global, links.inputManager.hitPoint_global);
					}
					links.guiManager.OpenCloseChangeBorderLayoutModeWindow(false);
				}
			}
			// Border replacement: a vertical border row is replaced at once; other rows go to the
			// wall-count dialog first.
			if (_reason == DialogWindowReason.BorderReplaceMode) {
				if (ShowButton(_button_rect_03, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseChangeBorderReplaceModeWindow(false);
				}
				if (ShowButton(_button_rect_02, Translator.GetString("Весь ряд"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					if (links.inputManager.hitTile_global.tileType == TileType.VerticalBorder) {
						links.layouter.ReplaceBorderRow_HitTile(links.inputManager.hitTile_global, links.inputManager.movedTic_global);
					} else {
						links.guiManager.OpenCloseChangeReplaceBorderWallsCountWindow(true);
					}
					links.guiManager.OpenCloseChangeBorderReplaceModeWindow(false);
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Одну плитку"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					// Replaces only the hit tile with the moved tile, keeping the hit tile's tile
					// type.
					links.layouter.ReplaceTileTIC(links.inputManager.hitTile_global, null, links.inputManager.movedTic_global, null, links.inputManager.hitTile_global.tileType, false, true, 0);
					links.guiManager.OpenCloseChangeBorderReplaceModeWindow(false);
				}
			}
			if (_reason == DialogWindowReason.OverDecor) {
				if (ShowButton(_button_rect_03, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseOverDecorWindow(false);
				}
				if (ShowButton(_button_rect_02, Translator.GetString("Поверх плитки"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.layouter.CreateOverDecor(links.inputManager.movedTic_global, links.inputManager.hitTile_global);
					links.guiManager.OpenCloseOverDecorWindow(false);
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Замостить все стены или пол"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.layouter.SelectOthersizeTic(links.guiManager.tic_otherSize_global, links.guiManager.tic_otherSize_ticType_global, links.inputManager.hitTile_global.tileWall.layoutOrientation);
					links.guiManager.OpenCloseOverDecorWindow(false);
				}
			}
			if (_reason == DialogWindowReason.Estrella) {
				if (ShowButton(_button_rect_04, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseEstrellaWindow(false);
				}
				if (ShowButton(_button_rect_03, Translator.GetString("Поверх плитки"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.layouter.CreateOverDecor(links.inputManager.movedTic_global, links.inputManager.hitTile_global);
					links.guiManager.OpenCloseEstrellaWindow(false);
				}
				if (ShowButton(_button_rect_02, Translator.GetString("Между плиток"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.layouter.CreateEstrella(links.inputManager.movedTic_global, links.inputManager.hitTile_global, links.inputManager.hitPoint_global);
					links.guiManager.OpenCloseEstrellaWindow(false);
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Замостить все стены или пол"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.layouter.SelectOthersizeTic(links.guiManager.tic_otherSize_global, links.guiManager.tic_otherSize_ticType_global, links.inputManager.hitTile_global.tileWall.layoutOrientation);
					links.guiManager.OpenCloseEstrellaWindow(false);
				}
			}
			// Cancel only raises the static stop flag for the current wait reason, which the
			// running work has to observe; for zip installs and brand-list fetches the parser's
			// brand-list request is cancelled as well.
			if (_reason == DialogWindowReason.Wait && links.guiManager.allowCancelWaitWindow && ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				if (links.guiManager.waitReason == WaitReason.LoadImagesFromWeb) {
					General.onStopLoadImagesFromWeb = true;
				}
				if (links.guiManager.waitReason == WaitReason.LoadTilesImages) {
					General.onStopLoadTilesImages = true;
				}
				if (links.guiManager.waitReason == WaitReason.InstallZipCollection) {
					General.onStopInstallZipCollection = true;
					links.parser.CancelGetBrandsList_fromPrinevelRu();
				}
				if (links.guiManager.waitReason == WaitReason.GetBrandsFromPrinevelRu) {
					General.onStopGetBrandsFromPrinevelRu = true;
					links.parser.CancelGetBrandsList_fromPrinevelRu();
				}
			}
			// The toggles are two image buttons acting as a radio pair: the upper sets the
			// all-walls flag, the lower clears it, and each shows the on image when its choice is
			// current. The pair is hidden when the hit tile lies on a floor.
			if (_reason == DialogWindowReason.BadSizeTileReplace) {
				// Toggle rows start 60 scaled units above the description's bottom, the label
				// centered and the 40-unit toggle right of it; the second row sits 10 units lower.
				Rect _toggleAllLabel_rect = new Rect(_window_rect.width / 2 - _toggleLabel_width / 2, _description_rect.yMax - 60 * links.guiManager.ratio, _toggleLabel_width, 40 * links.guiManager.ratio);
				Rect _toggleAll_rect = new Rect(_toggleAllLabel_rect.xMax, _toggleAllLabel_rect.yMin, 40 * links.guiManager.ratio, 40 * links.guiManager.ratio);
				Rect _toggleOneLabel_rect = new Rect(_toggleAllLabel_rect.xMin, _toggleAllLabel_rect.yMax + 10 * links.guiManager.ratio, _toggleAllLabel_rect.width, _toggleAllLabel_rect.height);
				Rect _toggleOne_rect = new Rect(_toggleAll_rect.xMin, _toggleOneLabel_rect.yMin, _toggleAll_rect.width, _toggleAll_rect.height);
				if (!links.inputManager.hitTile_global.tileWall.isFloor) {
					ShowLabel(_toggleAllLabel_rect, Translator.GetString("Применить ко всем стенам"), text_color_gray_67, fontSize_30, TextAnchor.MiddleLeft);
					if (ShowButton(_toggleAll_rect, links.layouter.applyForAllWalls_replaceTilesByOtherSize ? guitextures.toggle_01_on : guitextures.toggle_01_off, null, false)) {
						links.layouter.applyForAllWalls_replaceTilesByOtherSize = true;
					}
					ShowLabel(_toggleOneLabel_rect, Translator.GetString("Применить к выбранной стене"), text_color_gray_67, fontSize_30, TextAnchor.MiddleLeft);
					if (ShowButton(_toggleOne_rect, links.layouter.applyForAllWalls_replaceTilesByOtherSize ? guitextures.toggle_01_off : guitextures.toggle_01_on, null, false)) {
						links.layouter.applyForAllWalls_replaceTilesByOtherSize = false;
					}
				}
				if (ShowButton(_leftButton_rect, Translator.GetString("Да"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.layouter.SelectOthersizeTic(links.guiManager.tic_otherSize_global, links.guiManager.tic_otherSize_ticType_global, links.inputManager.hitTile_global.tileWall.layoutOrientation);
					links.guiManager.OpenCloseBadSizeTileReplaceWarningWindow(false);
				}
				if (ShowButton(_rightButton_rect, Translator.GetString("Нет"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseBadSizeTileReplaceWarningWindow(false);
				}
			}
			if (_reason == DialogWindowReason.FloorTileOnWallWarning && ShowButton(_button_rect_01, "Закрыть", styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseFloorTileOnWallWarningWindow(false);
			}
			if (_reason == DialogWindowReason.WallTileOnFloorWarning && ShowButton(_button_rect_01, "Закрыть", styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseWallTileOnFloorWarningWindow(false);
			}
			if (_reason == DialogWindowReason.DecorOnEmptyWallWarning && ShowButton(_button_rect_01, "Закрыть", styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseDecorOnEmptyWallWarningWindow(false);
			}
			if (_reason == DialogWindowReason.BadSizeWindowWarning_window && ShowButton(_button_rect_01, "Закрыть", styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseBadSizeWindowWarningWindow_window(false);
			}
			if (_reason == DialogWindowReason.ExistsOneWindowWarning_window && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseExistsOneWindowWarningWindow_window(false);
			}
			if (_reason == DialogWindowReason.ExistsOneDoorWarning_window && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseExistsOneDoorWarningWindow_window(false);
			}
			if (_reason == DialogWindowReason.BadSizeDoorWarning_door && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseBadSizeDoorWarningWindow_door(false);
			}
			if (_reason == DialogWindowReason.ExistsOneWindowWarning_door && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseExistsOneWindowWarningWindow_door(false);
			}
			if (_reason == DialogWindowReason.ExistsOneDoorWarning_door && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseExistsOneDoorWarningWindow_door(false);
			}
			if (_reason == DialogWindowReason.RoomSelfIntersectWarning && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseRoomSelfIntersectWarningWindow(false);
			}
			// Same radio pair, here for the orientation flag and keyed on the layouter's selected
			// wall.
			if (_reason == DialogWindowReason.TurnOrientation) {
				Rect _toggleAllLabel_rect = new Rect(_window_rect.width / 2 - _toggleLabel_width / 2, _description_rect.yMax - 60 * links.guiManager.ratio, _toggleLabel_width, 40 * links.guiManager.ratio);
				Rect _toggleAll_rect = new Rect(_toggleAllLabel_rect.xMax, _toggleAllLabel_rect.yMin, 40 * links.guiManager.ratio, 40 * links.guiManager.ratio);
				Rect _toggleOneLabel_rect = new Rect(_toggleAllLabel_rect.xMin, _toggleAllLabel_rect.yMax + 10 * links.guiManager.ratio, _toggleAllLabel_rect.width, _toggleAllLabel_rect.height);
				Rect _toggleOne_rect = new Rect(_toggleAll_rect.xMin, _toggleOneLabel_rect.yMin, _toggleAll_rect.width, _toggleAll_rect.height);
				if (!links.layouter.selectedWall.isFloor) {
					ShowLabel(_toggleAllLabel_rect, Translator.GetString("Применить ко всем стенам"), text_color_gray_67, fontSize_30, TextAnchor.MiddleLeft);
					if (ShowButton(_toggleAll_rect, links.layouter.applyForAllWalls_turnLayoutOrientation ? guitextures.toggle_01_on : guitextures.toggle_01_off, null, false)) {
						links.layouter.applyForAllWalls_turnLayoutOrientation = true;
					}
					ShowLabel(_toggleOneLabel_rect, Translator.GetString("Применить к выбранной стене"), text_color_gray_67, fontSize_30, TextAnchor.MiddleLeft);
					if (ShowButton(_toggleOne_rect, links.layouter.applyForAllWalls_turnLayoutOrientation ? guitextures.toggle_01_off : guitextures.toggle_01_on, null, false)) {
						links.layouter.applyForAllWalls_turnLayoutOrientation = false;
					}
				}
				if (ShowButton(_leftButton_rect, Translator.GetString("Да"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.layouter.TurnLayoutOrientation(LayoutReason.TurnOrientation, LayoutOrientation.None);
					links.guiManager.OpenCloseWarningTurnOrientationWindow(false);
				}
				if (ShowButton(_rightButton_rect, Translator.GetString("Нет"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseWarningTurnOrientationWindow(false);
				}
			}
			// The folder button is hidden in Mobile mode, leaving its slot of the v2 layout empty.
			if (_reason == DialogWindowReason.SaveDesignProjectPostInfo) {
				if (links.guiManager.guiMode != GUIMode.Mobile && ShowButton(_button_rect_02, Translator.GetString("Перейти в папку"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.exporter.OpenPrintsDirectory();
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseSaveDesignProjectPostInfo(false);
				}
			}
			if (_reason == DialogWindowReason.SendDesignProjectPostInfo && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseSendDesignProjectPostInfo(false);
			}
			// Unlike the other toggle dialogs, this pair is shown on floors too.
			if (_reason == DialogWindowReason.ResetLayout) {
				Rect _toggleAllLabel_rect = new Rect(_window_rect.width / 2 - _toggleLabel_width / 2, _description_rect.yMax - 60 * links.guiManager.ratio, _toggleLabel_width, 40 * links.guiManager.ratio);
				Rect _toggleAll_rect = new Rect(_toggleAllLabel_rect.xMax, _toggleAllLabel_rect.yMin, 40 * links.guiManager.ratio, 40 * links.guiManager.ratio);
				Rect _toggleOneLabel_rect = new Rect(_toggleAllLabel_rect.xMin, _toggleAllLabel_rect.yMax + 10 * links.guiManager.ratio, _toggleAllLabel_rect.width, _toggleAllLabel_rect.height);
				Rect _toggleOne_rect = new Rect(_toggleAll_rect.xMin, _toggleOneLabel_rect.yMin, _toggleAll_rect.width, _toggleAll_rect.height);
				ShowLabel(_toggleAllLabel_rect, Translator.GetString("Применить ко всем стенам"), text_color_gray_67, fontSize_30, TextAnchor.MiddleLeft);
				if (ShowButton(_toggleAll_rect, links.layouter.applyForAllWalls_resetLayout ? guitextures.toggle_01_on : guitextures.toggle_01_off, null, false)) {
					links.layouter.applyForAllWalls_resetLayout = true;
				}
				ShowLabel(_toggleOneLabel_rect, Translator.GetString("Применить к выбранной стене"), text_color_gray_67, fontSize_30, TextAnchor.MiddleLeft);
				if (ShowButton(_toggleOne_rect, links.layouter.applyForAllWalls_resetLayout ? guitextures.toggle_01_off : guitextures.toggle_01_on, null, false)) {
					links.layouter.applyForAllWalls_resetLayout = false;
				}
				if (ShowButton(_leftButton_rect, Translator.GetString("Да"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					// Two flags decide the reset: resetLayoutFull chooses ResetLayoutToNull over
					// ResetLayoutToStandart, and the all-walls toggle chooses the whole room over
					// the selected wall.
					if (links.layouter.resetLayoutFull) {
						if (links.layouter.applyForAllWalls_resetLayout) {
							links.layouter.CreateLayoutForRoom_room(LayoutReason.ResetLayoutToNull);
						} else {
							links.layouter.CreateLayoutForRoom_oneWall(LayoutReason.ResetLayoutToNull, links.layouter.selectedWall);
						}
					} else if (links.layouter.applyForAllWalls_resetLayout) {
						links.layouter.CreateLayoutForRoom_room(LayoutReason.ResetLayoutToStandart);
					} else {
						links.layouter.CreateLayoutForRoom_oneWall(LayoutReason.ResetLayoutToStandart, links.layouter.selectedWall);
					}
					links.guiManager.OpenCloseWarningResetLayout(false);
				}
				if (ShowButton(_rightButton_rect, Translator.GetString("Нет"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseWarningResetLayout(false);
				}
			}
			if (_reason == DialogWindowReason.CreateNewLayout) {
				Rect _toggleAllLabel_rect = new Rect(_window_rect.width / 2 - _toggleLabel_width / 2, _description_rect.yMax - 60 * links.guiManager.ratio, _toggleLabel_width, 40 * links.guiManager.ratio);
				Rect _toggleAll_rect = new Rect(_toggleAllLabel_rect.xMax, _toggleAllLabel_rect.yMin, 40 * links.guiManager.ratio, 40 * links.guiManager.ratio);
				Rect _toggleOneLabel_rect = new Rect(_toggleAllLabel_rect.xMin, _toggleAllLabel_rect.yMax + 10 * links.guiManager.ratio, _toggleAllLabel_rect.width, _toggleAllLabel_rect.height);
				Rect _toggleOne_rect = new Rect(_toggleAll_rect.xMin, _toggleOneLabel_rect.yMin, _toggleAll_rect.width, _toggleAll_rect.height);
				if (!links.layouter.selectedWall.isFloor) {
					ShowLabel(_toggleAllLabel_rect, Translator.GetString("Применить ко всем стенам"), text_color_gray_67, fontSize_30, TextAnchor.MiddleLeft);
					if (ShowButton(_toggleAll_rect, links.layouter.applyForAllWalls_replaceTilesByOtherSize ? guitextures.toggle_01_on : guitextures.toggle_01_off, null, false)) {
						links.layouter.applyForAllWalls_replaceTilesByOtherSize = true;
					}
					ShowLabel(_toggleOneLabel_rect, Translator.GetString("Применить к выбранной стене"), text_color_gray_67, fontSize_30, TextAnchor.MiddleLeft);
					if (ShowButton(_toggleOne_rect, links.layouter.applyForAllWalls_replaceTilesByOtherSize ? guitextures.toggle_01_off : guitextures.toggle_01_on, null, false)) {
						links.layouter.applyForAllWalls_replaceTilesByOtherSize = false;
					}
				}
				if (ShowButton(_leftButton_rect, Translator.GetString("Да"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.layouter.SelectOthersizeTic(links.inputManager.movedTic_global, links.inputManager.hitTic_global.ticType, links.inputManager.hitTile_global.tileWall.layoutOrientation);
					links.guiManager.OpenCloseWarningCreateNewLayout(false);
				}
				if (ShowButton(_rightButton_rect, Translator.GetString("Нет"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseWarningCreateNewLayout(false);
				}
			}
			if (_reason == DialogWindowReason.ResourceUnavailable && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseResourceUnavailableWindow(false);
			}
			if (_reason == DialogWindowReason.PannoTilesDeficit && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenClosePannoTilesDeficitWindow(false);
			}
			if (_reason == DialogWindowReason.BadSizePanno && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseBadSizePannoWindow(false);
			}
			// The exit buttons depend on which manager exists, mobile first, then online.
			if (_reason == DialogWindowReason.SaveForExit) {
				if (links.guiManagerMobile) {
					if (links.guiManager.guiMode == GUIMode.Terminal) {
						if (ShowButton(_button_rect_04, Translator.GetString("Сохранить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
							links.guiManager.OpenCloseSaveForExitWindow(false);
							links.guiManager.OpenCloseSaveProjectWindow(true);
						}
						// When the application is blocked, the statements around this button set
						// GUI.enabled true and then back to false, so this block/unblock button
						// takes input while the others keep whatever state the GUI had.
						if (links.general.applicationBlocked) GUI.enabled = true;
						if (ShowButton(_button_rect_03, links.general.applicationBlocked ? Translator.GetString("Разблокировать") : Translator.GetString("Заблокировать"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
							links.guiManager.OpenCloseSaveForExitWindow(false);
							links.general.BlockPrinevel();
						}
						if (links.general.applicationBlocked) GUI.enabled = false;
					} else if (links.guiManager.guiMode == GUIMode.Mobile && ShowButton(_button_rect_03, Translator.GetString("Сохранить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.guiManager.OpenCloseSaveForExitWindow(false);
						links.guiManager.OpenCloseSaveProjectWindow(true);
					}
					// Exit starts the quit coroutine and closes the window in the same pass.
					if (ShowButton(_button_rect_02, Translator.GetString("Выйти"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						StartCoroutine(links.general.QuitPrinevel(true));
						links.guiManager.OpenCloseSaveForExitWindow(false);
					}
					if (ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.guiManager.OpenCloseSaveForExitWindow(false);
					}
				} else if (links.guiManagerOnline) {
					if (ShowButton(_button_rect_02, Translator.GetString("Сохранить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.guiManager.OpenCloseSaveForExitWindow(false);
						links.guiManager.OpenCloseSaveProjectWindow(true);
					}
					if (ShowButton(_button_rect_01, Translator.GetString("Выйти"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.guiManager.OpenCloseSaveForExitWindow(false);
						// The online exit sets forceQuit before calling Application.Quit, which
						// Unity ignores in the editor.
						links.general.forceQuit = true;
						Application.Quit();
					}
				}
			}
			if (_reason == DialogWindowReason.RenameCreatedBrand) {
				float _field_width = _window_width - _textField_sideOffset * 2;
				Rect _field_rect = new Rect(_window_width / 2 - _field_width / 2, _button_rect_02.yMin - standartOffset_01 - _textField_height, _field_width, _textField_height);
				// Online mode edits the name with GUI.TextField. Mobile mode shows a button; a tap
				// opens the touch keyboard under a mode name, and each pass polls it and stores
				// the result.
				if (links.guiManagerOnline) {
					links.collectionEditor.nameForCreatedBrand = GUI.TextField(_field_rect, links.collectionEditor.nameForCreatedBrand, styles.textField);
				} else if (links.guiManagerMobile) {
					// The name is copied into a local because CheckTouchScreenKeyboard needs a ref
					// to a variable; the copy changes only when input finishes and is written back
					// either way.
					string _enteredText = links.collectionEditor.nameForCreatedBrand;
					if (ShowButton(_field_rect, null, links.collectionEditor.nameForCreatedBrand, styles.textField_01, text_color_gray_67, fontSize_50, TextAnchor.MiddleLeft, new Rect(), new Rect(45 * links.guiManager.ratio, 0, _field_rect.width - 55 * links.guiManager.ratio, _field_rect.height), false)) {
						OpenTouchScreenKeyboard("nameForCreatedBrand", links.collectionEditor.nameForCreatedBrand, "имя бренда", 0, false, false, false, false, string.Empty, "имя бренда");
					}
					// The mode string must equal the one passed to OpenTouchScreenKeyboard above,
					// or the result is never picked up.
					CheckTouchScreenKeyboard("nameForCreatedBrand", ref _enteredText, false);
					links.collectionEditor.nameForCreatedBrand = _enteredText;
				}
				if (ShowButton(_button_rect_02, Translator.GetString("Сохранить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					// The brand is added to the working list and made current before the next
					// step, because the collection naming that may follow adds into
					// brandForEditCollectionWindow.
					Brand _brand = links.collectionEditor.AddBrand(true, false, false, links.parser.brandsTemp_01);
					links.guiManager.OpenCloseRenameCreatedBrandWindow(false);
					links.collectionEditor.ChangeBrandForEditCollectionWindow(_brand);
					// Next comes naming a collection when one is being added; otherwise the tile
					// source chosen in the mode dialog opens directly.
					if (links.collectionEditor.onAddCollection) {
						links.guiManager.OpenCloseRenameCreatedCollectionWindow(true);
					} else if (links.collectionEditor.addTileMode == AddTileMode.Web) {
						links.guiManager.OpenCloseAddTilesFromExternalBrowserWindow(true);
					} else if (links.collectionEditor.addTileMode == AddTileMode.Photo) {
						links.guiManager.OpenClosePhotoWindow(true);
					} else if (links.collectionEditor.addTileMode == AddTileMode.File) {
						links.guiManager.OpenCloseFileBrowser(true, FileBrowserMode.TilesImages);
					} else if (links.collectionEditor.addTileMode == AddTileMode.Install) {
						links.guiManager.OpenCloseZipsBrowser(true);
					}
					// Only the brand flag is cleared; the collection and tile flags remain for the
					// following steps.
					links.collectionEditor.onAddBrand = false;
				}
				// Cancel clears all three flags, ending the whole add sequence.
				if (ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseRenameCreatedBrandWindow(false);
					links.collectionEditor.onAddBrand = false;
					links.collectionEditor.onAddCollection = false;
					links.collectionEditor.onAddTile = false;
				}
			}
			if (_reason == DialogWindowReason.RenameCreatedCollection) {
				float _field_width = _window_width - _textField_sideOffset * 2;
				Rect _field_rect = new Rect(_window_width / 2 - _field_width / 2, _button_rect_02.yMin - standartOffset_01 - _textField_height, _field_width, _textField_height);
				if (links.guiManagerOnline) {
					links.collectionEditor.nameForCreatedCollection = GUI.TextField(_field_rect, links.collectionEditor.nameForCreatedCollection, styles.textField);
				} else if (links.guiManagerMobile) {
					string _enteredText = links.collectionEditor.nameForCreatedCollection;
					if (ShowButton(_field_rect, null, links.collectionEditor.nameForCreatedCollection, styles.textField_01, text_color_gray_67, fontSize_50, TextAnchor.MiddleLeft, new Rect(), new Rect(45 * links.guiManager.ratio, 0, _field_rect.width - 55 * links.guiManager.ratio, _field_rect.height), false)) {
						OpenTouchScreenKeyboard("nameForCreatedCollection", links.collectionEditor.nameForCreatedCollection, "имя коллекции", 0, false, false, false, false, string.Empty, "имя коллекции");
					}
					CheckTouchScreenKeyboard("nameForCreatedCollection", ref _enteredText, false);
					links.collectionEditor.nameForCreatedCollection = _enteredText;
				}
				if (ShowButton(_button_rect_02, Translator.GetString("Сохранить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					// The collection goes into the current edit brand's list, so
					// brandForEditCollectionWindow must be non-null when this button is pressed.
					Collection _collection = links.collectionEditor.AddCollection(true, links.collectionEditor.brandForEditCollectionWindow.collections);
					links.guiManager.OpenCloseRenameCreatedCollectionWindow(false);
					links.collectionEditor.ChangeCollectionForEditCollectionWindow(_collection);
					// The tile source follows addTileMode; the brand and collection flags are
					// cleared while onAddTile stays set for that next step.
					if (links.collectionEditor.onAddCollection) {
						if (links.collectionEditor.addTileMode == AddTileMode.Web) {
							links.guiManager.OpenCloseAddTilesFromExternalBrowserWindow(true);
						} else if (links.collectionEditor.addTileMode == AddTileMode.Photo) {
							links.guiManager.OpenClosePhotoWindow(true);
						} else if (links.collectionEditor.addTileMode == AddTileMode.File) {
							links.guiManager.OpenCloseFileBrowser(true, FileBrowserMode.TilesImages);
						} else if (links.collectionEditor.addTileMode == AddTileMode.Install) {
							links.guiManager.OpenCloseZipsBrowser(true);
						}
					}
					links.collectionEditor.onAddBrand = false;
					links.collectionEditor.onAddCollection = false;
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseRenameCreatedCollectionWindow(false);
					links.collectionEditor.onAddBrand = false;
					links.collectionEditor.onAddCollection = false;
					links.collectionEditor.onAddTile = false;
				}
			}
			// Renames the brand chosen in the actions window; the field starts from whatever
			// guiManager holds in brandNameFieldValue_renameBrand.
			if (_reason == DialogWindowReason.RenameBrand) {
				Brand _brand = links.collectionEditor.brandForActions_editCollection;
				float _field_width = _window_width - _textField_sideOffset * 2;
				Rect _field_rect = new Rect(_window_width / 2 - _field_width / 2, _button_rect_02.yMin - standartOffset_01 - _textField_height, _field_width, _textField_height);
				if (links.guiManagerOnline) {
					links.guiManager.brandNameFieldValue_renameBrand = GUI.TextField(_field_rect, links.guiManager.brandNameFieldValue_renameBrand, styles.textField);
				} else if (links.guiManagerMobile) {
					string _enteredText = links.guiManager.brandNameFieldValue_renameBrand;
					if (ShowButton(_field_rect, null, links.guiManager.brandNameFieldValue_renameBrand, styles.textField_01, text_color_gray_67, fontSize_50, TextAnchor.MiddleLeft, new Rect(), new Rect(45 * links.guiManager.ratio, 0, _field_rect.width - 55 * links.guiManager.ratio, _field_rect.height), false)) {
						OpenTouchScreenKeyboard("brandNameFieldValue_renameBrand", links.guiManager.brandNameFieldValue_renameBrand, "имя бренда", 0, false, false, false, false, string.Empty, "имя бренда");
					}
					CheckTouchScreenKeyboard("brandNameFieldValue_renameBrand", ref _enteredText, false);
					links.guiManager.brandNameFieldValue_renameBrand = _enteredText;
				}
				if (ShowButton(_button_rect_02, Translator.GetString("Сохранить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					// Rename is done by the parser; the dialog then closes without checking the
					// name.
					links.parser.RenameBrand(_brand, links.guiManager.brandNameFieldValue_renameBrand);
					links.guiManager.OpenCloseRenameBrandWindow(false);
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseRenameBrandWindow(false);
				}
			}
			// Same pattern for collections, using collectionNameFieldValue_renameCollection.
			if (_reason == DialogWindowReason.RenameCollection) {
				Collection _collection = links.collectionEditor.collectionForActions_editCollection;
				float _field_width = _window_width - _textField_sideOffset * 2;
				Rect _field_rect = new Rect(_window_width / 2 - _field_width / 2, _button_rect_02.yMin - standartOffset_01 - _textField_height, _field_width, _textField_height);
				if (links.guiManagerOnline) {
					links.guiManager.collectionNameFieldValue_renameCollection = GUI.TextField(_field_rect, links.guiManager.collectionNameFieldValue_renameCollection, styles.textField);
				} else if (links.guiManagerMobile) {
					string _enteredText = links.guiManager.collectionNameFieldValue_renameCollection;
					if (ShowButton(_field_rect, null, links.guiManager.collectionNameFieldValue_renameCollection, styles.textField_01, text_color_gray_67, fontSize_50, TextAnchor.MiddleLeft, new Rect(), new Rect(45 * links.guiManager.ratio, 0, _field_rect.width - 55 * links.guiManager.ratio, _field_rect.height), false)) {
						OpenTouchScreenKeyboard("collectionNameFieldValue_renameCollection", links.guiManager.collectionNameFieldValue_renameCollection, "имя коллекции", 0, false, false, false, false, string.Empty, "имя коллекции");
					}
					CheckTouchScreenKeyboard("collectionNameFieldValue_renameCollection", ref _enteredText, false);
					links.guiManager.collectionNameFieldValue_renameCollection = _enteredText;
				}
				if (ShowButton(_button_rect_02, Translator.GetString("Сохранить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.parser.RenameCollection(_collection, links.guiManager.collectionNameFieldValue_renameCollection);
					links.guiManager.OpenCloseRenameCollectionWindow(false);
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseRenameCollectionWindow(false);
				}
			}
			// After deleting, the first remaining brand becomes current; with none left a new
			// brand is created, so the editor is not left without a current brand.
			if (_reason == DialogWindowReason.DeleteBrand) {
				if (ShowButton(_leftButton_rect, Translator.GetString("Да"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					Brand _brand = links.collectionEditor.brandForActions_editCollection;
					links.parser.DeleteBrand(_brand, links.parser.brandsTemp_01);
					if (links.parser.brandsTemp_01.Count > 0) {
						links.collectionEditor.ChangeBrandForEditCollectionWindow(links.parser.brandsTemp_01[0]);
					} else {
						links.collectionEditor.AddBrand(false, true, true, links.parser.brandsTemp_01);
					}
					links.guiManager.OpenCloseDeleteBrandWindow(false);
				}
				if (ShowButton(_rightButton_rect, Translator.GetString("Нет"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseDeleteBrandWindow(false);
				}
			}
			// Deleting a brand's last collection also deletes the brand, then falls back as in
			// DeleteBrand.
			if (_reason == DialogWindowReason.DeleteCollection) {
				if (ShowButton(_leftButton_rect, Translator.GetString("Да"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					Collection _collection = links.collectionEditor.collectionForActions_editCollection;
					Brand _brand = links.parser.GetBrandByName(links.collectionEditor.collectionForActions_editCollection.brandName, links.parser.brandsTemp_01);
					links.parser.DeleteCollection(_collection, _brand.collections);
					if (_brand.collections.Count > 0) {
						links.collectionEditor.ChangeCollectionForEditCollectionWindow(_brand.collections[0]);
					} else {
						links.parser.DeleteBrand(_brand, links.parser.brandsTemp_01);
						if (links.parser.brandsTemp_01.Count > 0) {
							links.collectionEditor.ChangeBrandForEditCollectionWindow(links.parser.brandsTemp_01[0]);
						} else {
							links.collectionEditor.AddBrand(false, true, true, links.parser.brandsTemp_01);
						}
					}
					links.guiManager.OpenCloseDeleteCollectionWindow(false);
				}
				if (ShowButton(_rightButton_rect, Translator.GetString("Нет"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseDeleteCollectionWindow(false);
				}
			}
			if (_reason == DialogWindowReason.DeleteTiles) {
				if (ShowButton(_leftButton_rect, Translator.GetString("Да"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					// The tile's collection is found by its collection and brand names in the
					// working list, and the tile is removed from it by reference.
					Collection _collection = links.parser.GetCollectionByNameAndBrand(links.collectionEditor.ticForDelete_editCollection.ticCollectionName, links.collectionEditor.ticForDelete_editCollection.ticBrandName, Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01));
					if (_collection != null && links.collectionEditor.ticForDelete_editCollection != null) {
						_collection.tics.Remove(links.collectionEditor.ticForDelete_editCollection);
					}
					links.guiManager.OpenCloseDeleteTilesWindow(false);
				}
				if (ShowButton(_rightButton_rect, Translator.GetString("Нет"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseDeleteTilesWindow(false);
				}
			}
			// The window rect is kept, and both buttons are disabled under a version flag when the
			// entered password differs; DisableGUI returns a state that EnableGUI restores, so
			// each call must be paired.
			if (_reason == DialogWindowReason.ActionsForBrand) {
				actionsForBrandWindow_rect = new Rect(_window_rect);
				GUIState _state = links.guiManager.DisableGUI(links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword != links.general.dalrodor_password, links.guiManager.fadeColor_02);
					if (ShowButton(_button_rect_02, Translator.GetString("Переименовать"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						// With the editor window closed, it is opened and the brand is looked up
						// again by name in brandsTemp_01, so the following rename or delete acts
						// on the working list's brand of that name.
						if (!links.guiManager.onShowEditCollectionWindow) {
							links.guiManager.OpenCloseEditCollectionWindow(true);
							Brand _brand = links.parser.GetBrandByName(links.collectionEditor.brandForActions_editCollection.brandName, links.parser.brandsTemp_01);
							links.collectionEditor.brandForActions_editCollection = _brand;
							links.collectionEditor.ChangeBrandForEditCollectionWindow(_brand);
						}
						links.guiManager.OpenCloseRenameBrandWindow(true);
						links.guiManager.OpenCloseActionsForBrandWindow(false);
						links.guiManager.OpenCloseChangeBrandWindow(false);
						links.guiManager.OpenCloseChangeCollectionWindow(false);
					}
					if (ShowButton(_button_rect_01, Translator.GetString("Удалить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						if (!links.guiManager.onShowEditCollectionWindow) {
							links.guiManager.OpenCloseEditCollectionWindow(true);
							Brand _brand = links.parser.GetBrandByName(links.collectionEditor.brandForActions_editCollection.brandName, links.parser.brandsTemp_01);
							links.collectionEditor.brandForActions_editCollection = _brand;
							links.collectionEditor.ChangeBrandForEditCollectionWindow(_brand);
						}
						links.guiManager.OpenCloseDeleteBrandWindow(true);
						links.guiManager.OpenCloseActionsForBrandWindow(false);
						links.guiManager.OpenCloseChangeBrandWindow(false);
						links.guiManager.OpenCloseChangeCollectionWindow(false);
					}
				links.guiManager.EnableGUI(_state);
			}
			// Same guard and lookups for a collection, with a move option between rename and
			// delete.
			if (_reason == DialogWindowReason.ActionsForCollection) {
				actionsForCollectionWindow_rect = new Rect(_window_rect);
				GUIState _state = links.guiManager.DisableGUI(links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword != links.general.dalrodor_password, links.guiManager.fadeColor_02);
					if (ShowButton(_button_rect_03, Translator.GetString("Переименовать"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						if (!links.guiManager.onShowEditCollectionWindow) {
							links.guiManager.OpenCloseEditCollectionWindow(true);
							Collection _collection = links.parser.GetCollectionByNameAndBrand(links.collectionEditor.collectionForActions_editCollection.collectionName, links.collectionEditor.collectionForActions_editCollection.brandName, Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01));
							links.collectionEditor.collectionForActions_editCollection = _collection;
							links.collectionEditor.ChangeCollectionForEditCollectionWindow(_collection);
						}
						links.guiManager.OpenCloseRenameCollectionWindow(true);
						links.guiManager.OpenCloseActionsForCollectionWindow(false);
						links.guiManager.OpenCloseChangeBrandWindow(false);
						links.guiManager.OpenCloseChangeCollectionWindow(false);
					}
					if (ShowButton(_button_rect_02, Translator.GetString("Переместить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						// Move raises onMoveCollection and opens brand selection instead of a
						// confirmation dialog.
						links.collectionEditor.onMoveCollection = true;
						if (!links.guiManager.onShowEditCollectionWindow) {
							links.guiManager.OpenCloseEditCollectionWindow(true);
							Collection _collection = links.parser.GetCollectionByNameAndBrand(links.collectionEditor.collectionForActions_editCollection.collectionName, links.collectionEditor.collectionForActions_editCollection.brandName, Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01));
							links.collectionEditor.collectionForActions_editCollection = _collection;
							links.collectionEditor.ChangeCollectionForEditCollectionWindow(_collection);
						}
						links.guiManager.OpenCloseChangeBrandWindow(true);
						links.guiManager.OpenCloseChangeCollectionWindow(false);
						links.guiManager.OpenCloseActionsForCollectionWindow(false);
					}
					if (ShowButton(_button_rect_01, Translator.GetString("Удалить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						if (!links.guiManager.onShowEditCollectionWindow) {
							links.guiManager.OpenCloseEditCollectionWindow(true);
							Collection _collection = links.parser.GetCollectionByNameAndBrand(links.collectionEditor.collectionForActions_editCollection.collectionName, links.collectionEditor.collectionForActions_editCollection.brandName, Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01));
							links.collectionEditor.collectionForActions_editCollection = _collection;
							links.collectionEditor.ChangeCollectionForEditCollectionWindow(_collection);
						}
						links.guiManager.OpenCloseDeleteCollectionWindow(true);
						links.guiManager.OpenCloseActionsForCollectionWindow(false);
						links.guiManager.OpenCloseChangeBrandWindow(false);
						links.guiManager.OpenCloseChangeCollectionWindow(false);
					}
				links.guiManager.EnableGUI(_state);
			}
			if (_reason == DialogWindowReason.ChangeAddTilesMode) {
				// Вариант расположения кнопок в зависимости от режима и добавляемого объекта
				int _layoutVariant = 0;
				// Variants 0 and 1 serve Terminal and PC, 2 and 3 Mobile; the even ones, for
				// adding a brand or collection, include the install-from-base button, and Mobile
				// adds a photo button. Other modes keep variant 0. Rects are chosen per variant so
				// the stack stays contiguous: variant 2 puts web, photo, file and install in 05
				// down to 02, cancel in 01.
				if (links.guiManager.guiMode == GUIMode.Terminal || links.guiManager.guiMode == GUIMode.PC) {
					_layoutVariant = _isAddingBrandOrCollection ? 0 : 1;
				} else if (links.guiManager.guiMode == GUIMode.Mobile) {
					_layoutVariant = _isAddingBrandOrCollection ? 2 : 3;
				}
				Rect _modeButton_rect = new Rect();
				if (_layoutVariant == 0) {
					_modeButton_rect = _button_rect_04;
				} else if (_layoutVariant == 1) {
					_modeButton_rect = _button_rect_03;
				} else if (_layoutVariant == 2) {
					_modeButton_rect = _button_rect_05;
				} else if (_layoutVariant == 3) {
					_modeButton_rect = _button_rect_04;
				}
				// Each source button routes the same way: a new brand is named first, a new
				// collection is named (or a brand picked first when it is not for the current
				// brand), and only a plain tile add or photo change opens the source at once.
				// addTileMode records the choice so the naming dialogs can open the source
				// afterwards.
				if (ShowButton(_modeButton_rect, Translator.GetString("Скачать с сайта автоматически"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					if (links.collectionEditor.onAddBrand) {
						links.guiManager.OpenCloseRenameCreatedBrandWindow(true);
					} else if (links.collectionEditor.onAddCollection) {
						if (links.collectionEditor.addCollectionToCurrentBrand) {
							links.guiManager.OpenCloseRenameCreatedCollectionWindow(true);
						} else {
							links.guiManager.OpenCloseChangeBrandWindow(true);
						}
					} else if (links.collectionEditor.onAddTile) {
						links.guiManager.OpenCloseAddTilesFromExternalBrowserWindow(true);
					} else if (links.collectionEditor.onChangeTilePhoto) {
						links.guiManager.OpenCloseAddTilesFromExternalBrowserWindow(true);
					}
					links.collectionEditor.addTileMode = AddTileMode.Web;
					links.guiManager.OpenCloseChangeAddTilesModeWindow(false);
				}
				if (_layoutVariant == 0) {
					_modeButton_rect = _button_rect_03;
				} else if (_layoutVariant == 1) {
					_modeButton_rect = _button_rect_03;
				} else if (_layoutVariant == 2) {
					_modeButton_rect = _button_rect_04;
				} else if (_layoutVariant == 3) {
					_modeButton_rect = _button_rect_03;
				}
				// The photo button exists only in the Mobile variants.
				if (_layoutVariant == 2 || _layoutVariant == 3) {
					if (ShowButton(_modeButton_rect, Translator.GetString("Сфотографировать"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						if (links.collectionEditor.onAddBrand) {
							links.guiManager.OpenCloseRenameCreatedBrandWindow(true);
						} else if (links.collectionEditor.onAddCollection) {
							if (links.collectionEditor.addCollectionToCurrentBrand) {
								links.guiManager.OpenCloseRenameCreatedCollectionWindow(true);
							} else {
								links.guiManager.OpenCloseChangeBrandWindow(true);
							}
						} else if (links.collectionEditor.onAddTile) {
							links.guiManager.OpenClosePhotoWindow(true);
						} else if (links.collectionEditor.onChangeTilePhoto) {
							links.guiManager.OpenClosePhotoWindow(true);
						}
						links.collectionEditor.addTileMode = AddTileMode.Photo;
						links.guiManager.OpenCloseChangeAddTilesModeWindow(false);
					}
				}
				if (_layoutVariant == 0) {
					_modeButton_rect = _button_rect_03;
				} else if (_layoutVariant == 1) {
					_modeButton_rect = _button_rect_02;
				} else if (_layoutVariant == 2) {
					_modeButton_rect = _button_rect_03;
				} else if (_layoutVariant == 3) {
					_modeButton_rect = _button_rect_02;
				}
				if (ShowButton(_modeButton_rect, Translator.GetString("Загрузить файл текстуры"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					if (links.collectionEditor.onAddBrand) {
						links.guiManager.OpenCloseRenameCreatedBrandWindow(true);
					} else if (links.collectionEditor.onAddCollection) {
						if (links.collectionEditor.addCollectionToCurrentBrand) {
							links.guiManager.OpenCloseRenameCreatedCollectionWindow(true);
						} else {
							links.guiManager.OpenCloseChangeBrandWindow(true);
						}
					} else if (links.collectionEditor.onAddTile) {
						links.guiManager.OpenCloseFileBrowser(true, FileBrowserMode.TilesImages);
					} else if (links.collectionEditor.onChangeTilePhoto) {
						links.guiManager.OpenCloseFileBrowser(true, FileBrowserMode.TilesImages);
					}
					links.collectionEditor.addTileMode = AddTileMode.File;
					links.guiManager.OpenCloseChangeAddTilesModeWindow(false);
				}
				// Install from the shared base opens the zips browser whichever flag is set.
				if (_layoutVariant == 0 || _layoutVariant == 2) {
					if (ShowButton(_button_rect_02, Translator.GetString("Загрузить\nиз общей базы СанВиза"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						if (links.collectionEditor.onAddBrand) {
							links.guiManager.OpenCloseZipsBrowser(true);
						} else if (links.collectionEditor.onAddCollection) {
							links.guiManager.OpenCloseZipsBrowser(true);
						} else if (links.collectionEditor.onAddTile) {
							links.guiManager.OpenCloseZipsBrowser(true);
						} else if (links.collectionEditor.onChangeTilePhoto) {
							links.guiManager.OpenCloseZipsBrowser(true);
						}
						links.collectionEditor.addTileMode = AddTileMode.Install;
						links.guiManager.OpenCloseChangeAddTilesModeWindow(false);
					}
				}
				// Cancel clears every add flag and the mode, ending the sequence.
				if (ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.collectionEditor.onAddBrand = false;
					links.collectionEditor.onAddCollection = false;
					links.collectionEditor.onAddTile = false;
					links.collectionEditor.onChangeTilePhoto = false;
					links.collectionEditor.addTileMode = AddTileMode.None;
					links.guiManager.OpenCloseChangeAddTilesModeWindow(false);
				}
			}
			// Browser choice: the external option opens the external browser window, the built-in
			// one the internal browser.
			if (_reason == DialogWindowReason.ChangeBrowser) {
				if (ShowButton(_button_rect_03, Translator.GetString("Внешний"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseAddTilesFromExternalBrowserWindow(true);
					links.guiManager.OpenCloseChangeBrowserWindow(false);
				}
				if (ShowButton(_button_rect_02, Translator.GetString("Встроенный"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseInternalBrowser(true);
					links.guiManager.OpenCloseChangeBrowserWindow(false);
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseChangeBrowserWindow(false);
				}
			}
			// The buy button opens a fixed web page; in the online case the page depends on the
			// language, and an unlisted language opens nothing.
			if (_reason == DialogWindowReason.FullVersionInfo) {
				if (links.guiManagerMobile) {
					if (ShowButton(_button_rect_02, Translator.GetString("Купить"), styles.standartButton_04, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						Application.OpenURL("http://vendor.example/buy.html");
					}
					if (ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.guiManager.OpenCloseFullVersionWindow(false);
					}
				} else if (links.guiManagerOnline) {
					if (ShowButton(_button_rect_02, Translator.GetString("Купить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						if (Translator.language == Language.Ru) {
							Application.OpenURL("http://vendor.example/buy.html");
						} else if (Translator.language == Language.En) {
							Application.OpenURL("http://vendor-intl.example/pc/en/");
						}
					}
					if (ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.guiManager.OpenCloseFullVersionWindow(false);
					}
				}
			}
			if (_reason == DialogWindowReason.ShopStatus_01) {
				if (ShowButton(_button_rect_02, Translator.GetString("Управление\nсчётом"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseShopStatus_01(false);
					links.guiManager.OpenCloseShopWindow(true);
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseShopStatus_01(false);
				}
			}
			// Continue closes the window and starts the parser's ApplyBase as a coroutine.
			if (_reason == DialogWindowReason.ShopStatus_02) {
				if (ShowButton(_button_rect_02, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseShopStatus_02(false);
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Продолжить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseShopStatus_02(false);
					StartCoroutine(links.parser.ApplyBase());
				}
			}
			if (_reason == DialogWindowReason.ShopStatus_03) {
				if (ShowButton(_button_rect_03, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseShopStatus_03(false);
				}
				if (ShowButton(_button_rect_02, Translator.GetString("Управление\nсчётом"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseShopStatus_03(false);
					links.guiManager.OpenCloseShopWindow(true);
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Продолжить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseShopStatus_03(false);
					StartCoroutine(links.parser.ApplyBase());
				}
			}
			if (_reason == DialogWindowReason.ShopMailWarning && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseShopMailWarning(false);
			}
			if (_reason == DialogWindowReason.ShopStatusUnknownWarning && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseShopStatusUnknownWarning(false);
			}
			// Mobile shows only a close button; the online manager also offers a download page.
			if (_reason == DialogWindowReason.Update) {
				if (links.guiManagerMobile) {
					if (ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.guiManager.OpenCloseUpdaterWindow(false);
					}
				} else if (links.guiManagerOnline) {
					if (ShowButton(_button_rect_02, Translator.GetString("Скачать"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						Application.OpenURL("http://vendor.example/down/client-pc.html");
					}
					if (ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.guiManager.OpenCloseUpdaterWindow(false);
					}
				}
			}
			// "This wall" lays a row only for a horizontal moved tile; the window closes either
			// way.
			if (_reason == DialogWindowReason.ChangeBorderWallsCount) {
				if (ShowButton(_button_rect_03, Translator.GetString("На эту стену"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					if (links.inputManager.movedTic_global.ticOrientation == LayoutOrientation.Horizontal) {
						links.layouter.InstallHorizontalBorderRow_HitTile(links.inputManager.hitTile_global, links.inputManager.hitPoint_global, links.inputManager.movedTic_global);
					}
					links.guiManager.OpenCloseChangeBorderWallsCountWindow(false);
				}
				// "All walls" is disabled on a mini wall; DisableGUI and EnableGUI bracket only
				// that button.
				GUIState _state = links.guiManager.DisableGUI(links.inputManager.hitTile_global.tileWall.isMiniWall, links.guiManager.fadeColor_02);
					if (ShowButton(_button_rect_02, Translator.GetString("На все стены"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						if (links.inputManager.movedTic_global.ticOrientation == LayoutOrientation.Horizontal) {
							links.layouter.InstallHorizontalBorderRow_HitTile_AllWalls(links.inputManager.hitTile_global, links.inputManager.hitPoint_global, links.inputManager.movedTic_global);
						}
						links.guiManager.OpenCloseChangeBorderWallsCountWindow(false);
					}
				links.guiManager.EnableGUI(_state);
				if (ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseChangeBorderWallsCountWindow(false);
				}
			}
			// Removal acts on the layouter's selected tile, not the hit tile.
			if (_reason == DialogWindowReason.ChangeRemoveBorderWallsCount) {
				if (ShowButton(_button_rect_03, Translator.GetString("На этой стене"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.layouter.RemoveBorderRow(links.layouter.selectedTile.tileWall, links.layouter.selectedTile.borderRow);
					links.guiManager.OpenCloseChangeRemoveBorderWallsCountWindow(false);
				}
				GUIState _state = links.guiManager.DisableGUI(links.layouter.selectedTile.tileWall.isMiniWall, links.guiManager.fadeColor_02);
					if (ShowButton(_button_rect_02, Translator.GetString("На всех стенах"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.layouter.RemoveHorizontalBorderRow_AllWalls(links.layouter.selectedTile.borderAlign, links.layouter.selectedTile, links.layouter.selectedTile.tileWall.isFloor);
						links.guiManager.OpenCloseChangeRemoveBorderWallsCountWindow(false);
					}
				links.guiManager.EnableGUI(_state);
				if (ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseChangeRemoveBorderWallsCountWindow(false);
				}
			}
			// Replacement uses the hit tile and has no mini-wall restriction.
			if (_reason == DialogWindowReason.ChangeReplaceBorderWallsCount) {
				if (ShowButton(_button_rect_03, Translator.GetString("На этой стене"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.layouter.ReplaceBorderRow_HitTile(links.inputManager.hitTile_global, links.inputManager.movedTic_global);
					links.guiManager.OpenCloseChangeReplaceBorderWallsCountWindow(false);
				}
				if (ShowButton(_button_rect_02, Translator.GetString("На всех стенах"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.layouter.ReplaceBorderRow_HitTile_AllWalls(links.inputManager.hitTile_global, links.inputManager.movedTic_global);
					links.guiManager.OpenCloseChangeReplaceBorderWallsCountWindow(false);
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseChangeReplaceBorderWallsCountWindow(false);
				}
			}
			if (_reason == DialogWindowReason.ApplicationPassword) {
				if (_hasPasswordField) {
					// The password label starts at the bottom button's left edge, one margin below
					// the title.
					Rect _passwordLabel_rect = new Rect(_button_rect_01.xMin, _title_rect.yMax + standartOffset_02, 240 * links.guiManager.ratio, 80 * links.guiManager.ratio);
					Rect _passwordField_rect = new Rect(_passwordLabel_rect.xMax, _passwordLabel_rect.yMin, 400 * links.guiManager.ratio, 80 * links.guiManager.ratio);
					ShowLabel(_passwordLabel_rect, Translator.GetString("Пароль") + ":", text_color_gray_67, fontSize_60, TextAnchor.UpperLeft);
					string _enteredPassword = links.guiManager.enteredPassword;
					// Tapping opens keyboard type 1: numeric on the virtual keyboard, and on
					// Android a layout chosen by the measurement system. The field shows the
					// entered text itself.
					if (ShowButton(_passwordField_rect, links.guiManager.enteredPassword == string.Empty ? Translator.GetString("не введён") : links.guiManager.enteredPassword, null, text_color_blue, fontSize_60, TextAnchor.UpperLeft)) {
						OpenTouchScreenKeyboard("enteredPassword", links.guiManager.enteredPassword, "пароль", 1, false, false, false, false, string.Empty, "пароль");
					}
					CheckTouchScreenKeyboard("enteredPassword", ref _enteredPassword, false);
					links.guiManager.enteredPassword = _enteredPassword;
				}
				// Applying exists only with the mobile manager, which checks the password.
				if (links.guiManagerMobile && ShowButton(_button_rect_01, Translator.GetString("Применить пароль"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManagerMobile.ApplicationPasswordWindow_ApplyPasswordButton_Click();
				}
			}
			if (_reason == DialogWindowReason.PreReset && ShowButton(_button_rect_01, Translator.GetString("Отменить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenClosePreResetWindow(false);
			}
			if (_reason == DialogWindowReason.DoneScreenshot && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseDoneScreenshotWindow(false);
			}
			if (_reason == DialogWindowReason.PrintWarning && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenClosePrintWarningWindow(false);
			}
			// Buttons per activation result mirror the layout codes chosen above.
			if (_reason == DialogWindowReason.ActivationStatus) {
				if (links.activator.activationStatus == ActivationStatus.Activated) {
					if (ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.guiManager.OpenCloseActivationStatusWindow(false);
					}
				} else if (links.activator.activationError == ActivationError.ActivationNotFound) {
					if (ShowButton(_button_rect_02, Translator.GetString("Активировать"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.activator.SetActivationStep(ActivationStep.InputData);
						links.activator.SetActivationError(ActivationError.None);
						links.guiManager.OpenCloseActivationStatusWindow(false);
						links.guiManager.OpenCloseActivationWindow(true);
					}
					if (ShowButton(_button_rect_01, Translator.GetString("Выйти"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						StartCoroutine(links.general.QuitPrinevel(true));
					}
				} else if (links.activator.activationError == ActivationError.UserNotFound) {
					if (ShowButton(_button_rect_02, Translator.GetString("Изменить данные"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.activator.SetActivationStep(ActivationStep.InputData);
						links.activator.SetActivationError(ActivationError.None);
						links.guiManager.OpenCloseActivationStatusWindow(false);
						links.guiManager.OpenCloseActivationWindow(true);
					}
					if (ShowButton(_button_rect_01, Translator.GetString("Выйти"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						StartCoroutine(links.general.QuitPrinevel(true));
					}
				} else if (links.activator.activationError == ActivationError.ListError) {
					if (ShowButton(_button_rect_01, Translator.GetString("Выйти"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						StartCoroutine(links.general.QuitPrinevel(true));
					}
				} else if (links.activator.activationError == ActivationError.ServerError) {
					if (ShowButton(_button_rect_02, Translator.GetString("Повторить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						links.guiManager.OpenCloseActivationStatusWindow(false);
						links.activator.SetActivationError(ActivationError.None);
						// Retry restarts the activation check as a coroutine, passing whether the
						// current step is the first check.
						StartCoroutine(links.activator.CheckActivation(links.activator.activationStep == ActivationStep.FirstCheck));
					}
					if (ShowButton(_button_rect_01, Translator.GetString("Выйти"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
						StartCoroutine(links.general.QuitPrinevel(true));
					}
				} else if (links.activator.activationError == ActivationError.NoAvailableLicenses && ShowButton(_button_rect_01, Translator.GetString("Выйти"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					StartCoroutine(links.general.QuitPrinevel(true));
				}
			}
			if (_reason == DialogWindowReason.SelectMeasurementSystem) {
				// The measurement choice is saved at once through SaveSettings before the window
				// closes.
				if (ShowButton(_leftButton_rect, Translator.GetString("Метрическая"), styles.standartButton_01, _button_textColor, fontSize_22, TextAnchor.MiddleCenter)) {
					links.general.ChangeMeasurementSystem(MeasurementSystem.Metric);
					links.settingsManager.SaveSettings();
					links.guiManager.OpenCloseSelectMeasurementSystemWindow(false);
				}
				if (ShowButton(_rightButton_rect, Translator.GetString("Английская\n(простые дроби)"), styles.standartButton_01, _button_textColor, fontSize_22, TextAnchor.MiddleCenter)) {
					links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialFractal);
					links.settingsManager.SaveSettings();
					links.guiManager.OpenCloseSelectMeasurementSystemWindow(false);
				}
			}
			if (_reason == DialogWindowReason.ContentObsolete) {
				if (ShowButton(_button_rect_02, Translator.GetString("Продолжить"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseContentObsoleteWindow(false);
					StartCoroutine(links.parser.LoadBase());
				}
				if (ShowButton(_button_rect_01, Translator.GetString("Выйти"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseContentObsoleteWindow(false);
					Application.Quit();
				}
			}
			if (_reason == DialogWindowReason.DesignProjectLink && ShowButton(_button_rect_01, Translator.GetString("Посмотреть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseDesignProjectLinkWindow(false);
				Application.OpenURL(links.social.createdProjectUri_full);
			}
			if (_reason == DialogWindowReason.Print) {
				if (ShowButton(_leftButton_rect, Translator.GetString("Да"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					// Yes starts the export as a coroutine, to a file or the printer by
					// guiManager's flag, with the configured pages.
					StartCoroutine(links.exporter.LaunchExport(links.guiManager.onShowAskPrintToFile ? PrintTarget.File : PrintTarget.Print, links.settingsManager.pagesForPrint, true));
					links.guiManager.OpenCloseAskPrintWindow(false);
				}
				if (ShowButton(_rightButton_rect, Translator.GetString("Нет"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseAskPrintWindow(false);
				}
			}
			if (_reason == DialogWindowReason.Fullscreen) {
				float _clearModeLabel_width = 300 * links.guiManager.ratio;
				Rect _clearModeLabel_rect = new Rect(_window_rect.width / 2 - _clearModeLabel_width / 2, _description_rect.yMax + 30 * links.guiManager.ratio, _clearModeLabel_width, 40 * links.guiManager.ratio);
				Rect _clearModeToggle_rect = new Rect(_clearModeLabel_rect.xMax, _clearModeLabel_rect.yMin, 40 * links.guiManager.ratio, 40 * links.guiManager.ratio);
				// The clear-mode toggle appears only when entering fullscreen and flips its flag
				// on each click.
				if (!Screen.fullScreen) {
					ShowLabel(_clearModeLabel_rect, Translator.GetString("Скрыть все панели"), text_color_gray_67, fontSize_30, TextAnchor.MiddleLeft);
					if (ShowButton(_clearModeToggle_rect, links.guiManager.isFullscreenClearMode ? guitextures.toggle_01_on : guitextures.toggle_01_off, null, false)) {
						links.guiManager.isFullscreenClearMode = !links.guiManager.isFullscreenClearMode;
					}
				}
				if (ShowButton(_leftButton_rect, Translator.GetString("Да"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.general.ChangeFullscreen();
					links.guiManager.OpenCloseAskFullscreenWarningWindow(false);
				}
				if (ShowButton(_rightButton_rect, Translator.GetString("Нет"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
					links.guiManager.OpenCloseAskFullscreenWarningWindow(false);
				}
			}
			// Close clears the buy flag, closes, offers the post-order page when set, opens the
			// upload status when the upload was rejected, and only then clears the order number
			// that the description above reads.
			if (_reason == DialogWindowReason.OrderPostInfo && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.onBuyProcess = false;
				links.guiManager.OpenCloseOrderPostInfoWindow(false);
				if (links.settingsManager.postPageUri != string.Empty) {
					links.general.OpenURL_Web(links.settingsManager.postPageUri, string.Empty, textForOrderPostInfo_ExternalLinks_Text_01 == string.Empty ? Translator.GetString("Перейти к странице заказа?") : textForOrderPostInfo_ExternalLinks_Text_01, textForOrderPostInfo_ExternalLinks_Button_01 == string.Empty ? Translator.GetString("Перейти") : textForOrderPostInfo_ExternalLinks_Button_01, string.Empty);
				}
				if (!links.requester.uploadDesignProjectAccepted) {
					links.guiManager.OpenCloseUploadDesignProjectStatusWindow(true);
				}
				links.parser.orderIndex = string.Empty;
			}
			if (_reason == DialogWindowReason.SyvadexDesignProjectMailPostInfo && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseSyvadexDesignProjectMailPostInfoWindow(false);
			}
			if (_reason == DialogWindowReason.UploadDesignProjectStatus && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseUploadDesignProjectStatusWindow(false);
			}
			if (_reason == DialogWindowReason.EmptyOrder && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseEmptyOrderWindow(false);
			}
			if (_reason == DialogWindowReason.EmptyCustomer && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseEmptyCustomerWindow(false);
			}
			if (_reason == DialogWindowReason.MinimumCostOrderWarning && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseMinimumCostOrderWarningWindow(false);
			}
			if (_reason == DialogWindowReason.BugReportPostInfo && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseBugReportPostInfoWindow(false);
			}
			if (_reason == DialogWindowReason.SaveDesignProjectPostInfo && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseSaveDesignProjectPostInfo(false);
			}
			if (_reason == DialogWindowReason.CrackWarning && ShowButton(_button_rect_01, Translator.GetString("Закрыть"), styles.standartButton_01, _button_textColor, _button_fontSize, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseCrackedWindow(false);
			}
		// Closes the window group opened at the start of drawing.
		GUI.EndGroup();
	}



	// Определение ориентации экрана и стандартных размеров элементов GUI
	public void SetScreen() {
		// Decides orientation and the global scale ratio, then derives the standard sizes. A
		// square screen counts as horizontal. Both branches divide the screen's shorter side by
		// 1382, so 1920x1080 landscape and 1080x1920 portrait both give 1080 / 1382, about 0.78.
		// The results are stored in fields, so this must run before drawing and again after the
		// screen size changes.
		if (Screen.height > Screen.width) {
			links.guiManager.orientation = Orientation.Vertical;
		} else {
			links.guiManager.orientation = Orientation.Horizontal;
		}
		float _baseWidth = 0;
		float _baseHeight = 0;
		if (links.guiManager.orientation == Orientation.Vertical) {
			_baseWidth = 1382;
			_baseHeight = 2048;
		} else {
			_baseWidth = 2048;
			_baseHeight = 1382;
		}
		if (links.guiManager.orientation == Orientation.Vertical) {
			links.guiManager.ratio = Screen.width / _baseWidth;
		} else {
			links.guiManager.ratio = Screen.height / _baseHeight;
		}
		// At ratio 0.78 the offsets are about 3.9 and 11.7; standartOffset_03 stays 1 whatever the
		// ratio.
		standartOffset_01 = 5 * links.guiManager.ratio;
		standartOffset_02 = 15 * links.guiManager.ratio;
		standartOffset_03 = 1;
		standartButton_width_01 = 510 * links.guiManager.ratio;
		standartButton_height_01 = 150 * links.guiManager.ratio;
		// Dialog caps leave 100 scaled units of screen on each axis.
		windows_maxWidth = Screen.width - 100 * links.guiManager.ratio;
		windows_maxHeight = Screen.height - 100 * links.guiManager.ratio;
		// Arrow scroll speed, 1000 scaled units per second.
		scrollSpeed = 1000 * links.guiManager.ratio;
	}



	// Отрисовка клавиш виртуальной клавиатуры
	public void ShowVirtualKeys(Rect _windowRect, float _yMin) {
		// Draws the on-screen keys in a window of width _windowRect.width, starting at _yMin; key
		// presses append to guiManager's virtual keyboard text. The Numbers type shows the digit
		// row with its extra characters, backspace and space; Standart adds three letter rows,
		// shift, language, copy and paste. Characters come from the row strings by index, so each
		// row has exactly one rect per character.
		string _numbersRow = "1234567890" + (links.guiManager.virtualKeyboardType == VirtualKeyboardType.Standart ? "-" : "/-.");
		string _enRow_01 = "qwertyuiop#&";
		string _enRow_02 = "asdfghjkl?@";
		string _enRow_03 = "zxcvbnm:./";
		string _ruRow_01 = "йцукенгшщзхъ#&";
		string _ruRow_02 = "фывапролджэ?@";
		string _ruRow_03 = "ячсмитьбю:./";
		// The language setting chooses between the two letter row sets; the language key below
		// flips it.
		string _lettersRow_01 = links.guiManager.virtualKeyboardLanguage == Language.Ru ? _ruRow_01 : _enRow_01;
		string _lettersRow_02 = links.guiManager.virtualKeyboardLanguage == Language.Ru ? _ruRow_02 : _enRow_02;
		string _lettersRow_03 = links.guiManager.virtualKeyboardLanguage == Language.Ru ? _ruRow_03 : _enRow_03;
		// Keys are 80 by 60 scaled units with 10-unit gaps; shift and language keys are 90 wide,
		// copy and paste 150.
		float _key_height = 60 * links.guiManager.ratio;
		float _key_width = 80 * links.guiManager.ratio;
		float _shiftKey_width = 90 * links.guiManager.ratio;
		float _wideKey_width = 150 * links.guiManager.ratio;
		float _key_space = 10 * links.guiManager.ratio;

		// Ряд цифр с местом под клавишу удаления
		float _numbersRow_width = _key_width * (_numbersRow.Length + 1) + _key_space * _numbersRow.Length;
		// The digit row has one slot more than its characters, for backspace: the standard row of
		// 11 characters is 12 * 80 + 11 * 10 = 1070 units wide and the Numbers row of 13 is 14 *
		// 80 + 13 * 10 = 1250, each centered.
		Rect _numbersRow_rect = new Rect(_windowRect.width / 2 - _numbersRow_width / 2, _yMin, _numbersRow_width, _key_height);
		List<Rect> _numbersKeys_rects = new List<Rect>();
		for (int i = 0; i < _numbersRow.Length; i++) {
			_numbersKeys_rects.Add(new Rect(_numbersRow_rect.xMin + _key_width * i + _key_space * i, _numbersRow_rect.yMin, _key_width, _key_height));
		}

		// Ряды букв
		float _lettersRow_01_width = _key_width * _lettersRow_01.Length + _key_space * (_lettersRow_01.Length - 1);
		float _lettersRow_02_width = _key_width * _lettersRow_02.Length + _key_space * (_lettersRow_02.Length - 1);
		float _lettersRow_03_width = _key_width * _lettersRow_03.Length + _key_space * (_lettersRow_03.Length - 1);
		// Letter rows are centered one by one with n keys and n - 1 gaps, so rows of different
		// lengths are staggered; each sits 10 units below the previous one.
		Rect _lettersRow_01_rect = new Rect(_windowRect.width / 2 - _lettersRow_01_width / 2, _numbersRow_rect.yMax + _key_space, _lettersRow_01_width, _key_height);
		Rect _lettersRow_02_rect = new Rect(_windowRect.width / 2 - _lettersRow_02_width / 2, _lettersRow_01_rect.yMax + _key_space, _lettersRow_02_width, _key_height);
		Rect _lettersRow_03_rect = new Rect(_windowRect.width / 2 - _lettersRow_03_width / 2, _lettersRow_02_rect.yMax + _key_space, _lettersRow_03_width, _key_height);
		List<Rect> _lettersKeys_01_rects = new List<Rect>();
		List<Rect> _lettersKeys_02_rects = new List<Rect>();
		List<Rect> _lettersKeys_03_rects = new List<Rect>();
		for (int i = 0; i < _lettersRow_01.Length; i++) {
			_lettersKeys_01_rects.Add(new Rect(_lettersRow_01_rect.xMin + _key_width * i + _key_space * i, _lettersRow_01_rect.yMin, _key_width, _key_height));
		}
		for (int i = 0; i < _lettersRow_02.Length; i++) {
			_lettersKeys_02_rects.Add(new Rect(_lettersRow_02_rect.xMin + _key_width * i + _key_space * i, _lettersRow_02_rect.yMin, _key_width, _key_height));
		}
		for (int i = 0; i < _lettersRow_03.Length; i++) {
			_lettersKeys_03_rects.Add(new Rect(_lettersRow_03_rect.xMin + _key_width * i + _key_space * i, _lettersRow_03_rect.yMin, _key_width, _key_height));
		}

		// Служебные клавиши
		Rect _backspaceKey_rect = new Rect(_numbersRow_rect.xMax - _key_width, _numbersRow_rect.yMin, _key_width, _key_height);
		// Shift sits left of the second letter row and language left of the third; copy and paste
		// sit right of the same rows.
		Rect _shiftKey_rect = new Rect(_lettersRow_02_rect.xMin - _key_space - _shiftKey_width, _lettersRow_02_rect.yMin, _shiftKey_width, _key_height);
		Rect _languageKey_rect = new Rect(_lettersRow_03_rect.xMin - _key_space - _shiftKey_width, _lettersRow_03_rect.yMin, _shiftKey_width, _key_height);
		Rect _copyKey_rect = new Rect(_lettersRow_02_rect.xMax + _key_space, _lettersRow_02_rect.yMin, _wideKey_width, _key_height);
		Rect _pasteKey_rect = new Rect(_lettersRow_03_rect.xMax + _key_space, _lettersRow_03_rect.yMin, _wideKey_width, _key_height);
		// The standard space bar goes below the third letter row; the Numbers space bar goes right
		// under the digit row, since no letter rows are drawn.
		Rect _spaceKey_rect = links.guiManager.virtualKeyboardType == VirtualKeyboardType.Standart ? new Rect(_windowRect.width / 2 - 500 * links.guiManager.ratio / 2, _lettersRow_03_rect.yMax + _key_space, 500 * links.guiManager.ratio, _key_height) : new Rect(_windowRect.width / 2 - 500 * links.guiManager.ratio / 2, _numbersRow_rect.yMax + _key_space, 500 * links.guiManager.ratio, _key_height);

		// Digit keys are drawn for both types and are not affected by shift.
		for (int i = 0; i < _numbersKeys_rects.Count; i++) {
			if (ShowButton(_numbersKeys_rects[i], _numbersRow[i].ToString(), styles.standartButton_01, text_color_white, fontSize_33, TextAnchor.MiddleCenter, false)) {
				links.guiManager.AddStringToVirtualKeyboard(_numbersRow[i].ToString());
			}
		}
		if (links.guiManager.virtualKeyboardType == VirtualKeyboardType.Standart) {
			for (int i = 0; i < _lettersKeys_01_rects.Count; i++) {
				// Shift changes case through ToUpper and ToLower, leaving symbols as they are; it
				// stays on until pressed again.
				string _key = links.guiManager.onVirtualKeyboardShift ? _lettersRow_01[i].ToString().ToUpper() : _lettersRow_01[i].ToString().ToLower();
				if (ShowButton(_lettersKeys_01_rects[i], _key, styles.standartButton_01, text_color_white, fontSize_33, TextAnchor.MiddleCenter, false)) {
					links.guiManager.AddStringToVirtualKeyboard(_key);
				}
			}
			for (int i = 0; i < _lettersKeys_02_rects.Count; i++) {
				string _key = links.guiManager.onVirtualKeyboardShift ? _lettersRow_02[i].ToString().ToUpper() : _lettersRow_02[i].ToString().ToLower();
				if (ShowButton(_lettersKeys_02_rects[i], _key, styles.standartButton_01, text_color_white, fontSize_33, TextAnchor.MiddleCenter, false)) {
					links.guiManager.AddStringToVirtualKeyboard(_key);
				}
			}
			for (int i = 0; i < _lettersKeys_03_rects.Count; i++) {
				string _key = links.guiManager.onVirtualKeyboardShift ? _lettersRow_03[i].ToString().ToUpper() : _lettersRow_03[i].ToString().ToLower();
				if (ShowButton(_lettersKeys_03_rects[i], _key, styles.standartButton_01, text_color_white, fontSize_33, TextAnchor.MiddleCenter, false)) {
					links.guiManager.AddStringToVirtualKeyboard(_key);
				}
			}
		}
		// Backspace fills the extra slot at the right end of the digit row.
		if (ShowButton(_backspaceKey_rect, guitextures.virtualKeyboard_backspaceIcon, styles.standartButton_01)) {
			links.guiManager.RemoveLastCharFromVirtualKeyboard();
		}
		if (links.guiManager.virtualKeyboardType == VirtualKeyboardType.Standart) {
			// The shift key shows the alternate button style while shift is on.
			if (ShowButton(_shiftKey_rect, "Shift", links.guiManager.onVirtualKeyboardShift ? styles.standartButton_04 : styles.standartButton_01, text_color_white, fontSize_33, TextAnchor.MiddleCenter, false)) {
				links.guiManager.onVirtualKeyboardShift = !links.guiManager.onVirtualKeyboardShift;
			}
			if (ShowButton(_languageKey_rect, links.guiManager.virtualKeyboardLanguage == Language.Ru ? "RU" : "EN", styles.standartButton_01, text_color_white, fontSize_33, TextAnchor.MiddleCenter, false)) {
				if (links.guiManager.virtualKeyboardLanguage == Language.Ru) {
					links.guiManager.virtualKeyboardLanguage = Language.En;
				} else {
					links.guiManager.virtualKeyboardLanguage = Language.Ru;
				}
			}
			// Copy and paste are disabled in Mobile mode, with DisableGUI and EnableGUI bracketing
			// only those two keys.
			GUIState _state = links.guiManager.DisableGUI(links.guiManager.guiMode == GUIMode.Mobile, links.guiManager.fadeColor_02);
				if (ShowButton(_copyKey_rect, Translator.GetString("Копиров."), styles.standartButton_01, text_color_white, fontSize_33, TextAnchor.MiddleCenter, false)) {
					links.guiManager.CopyFromVirtualKeyboard();
				}
				if (ShowButton(_pasteKey_rect, Translator.GetString("Вставить"), styles.standartButton_01, text_color_white, fontSize_33, TextAnchor.MiddleCenter, false)) {
					links.guiManager.PasteToVirtualKeyboard();
				}
			links.guiManager.EnableGUI(_state);
			// The space bar has no label.
			if (ShowButton(_spaceKey_rect, string.Empty, styles.standartButton_01, text_color_white, fontSize_33, TextAnchor.MiddleCenter, false)) {
				links.guiManager.AddStringToVirtualKeyboard(" ");
			}
		} else if (links.guiManager.virtualKeyboardType == VirtualKeyboardType.Numbers && ShowButton(_spaceKey_rect, string.Empty, styles.standartButton_01, text_color_white, fontSize_33, TextAnchor.MiddleCenter, false)) {
			// In Numbers mode the space bar is the only key besides digits and backspace.
			links.guiManager.AddStringToVirtualKeyboard(" ");
		}
	}



	// Открытие экранной клавиатуры: системной на Android, виртуальной на остальных платформах
	public void OpenTouchScreenKeyboard(string _mode, string _startValue, string _units, int _keyboardType, bool _autocorrection, bool _multiline, bool _secure, bool _alert, string _defaultValue, string _virtualKeyboardTitleWord) {
		// Opens text input for one named field: the system keyboard on Android, the in-app virtual
		// keyboard elsewhere, primed with _startValue. _mode names the field and must be passed
		// unchanged to CheckTouchScreenKeyboard; opening another field replaces the mode, so only
		// the latest field receives a result. _keyboardType is 0 plain, 1 numeric, 2 URL, 3
		// e-mail.
		links.guiManager.virtualKeyboardTitleWord = _virtualKeyboardTitleWord;
		if (Application.platform == RuntimePlatform.Android) {
			TouchScreenKeyboardType _type = TouchScreenKeyboardType.Default;
			if (_keyboardType == 0) _type = TouchScreenKeyboardType.Default;
			// Numeric input on Android follows the measurement system: metric uses
			// NumbersAndPunctuation, both imperial systems use the URL layout; other _keyboardType
			// values keep Default.
			if (_keyboardType == 1) {
				if (General.measurementSystem == MeasurementSystem.Metric) {
					_type = TouchScreenKeyboardType.NumbersAndPunctuation;
				} else if (General.measurementSystem == MeasurementSystem.ImperialDecimal || General.measurementSystem == MeasurementSystem.ImperialFractal) {
					_type = TouchScreenKeyboardType.URL;
				}
			}
			if (_keyboardType == 2) _type = TouchScreenKeyboardType.URL;
			if (_keyboardType == 3) _type = TouchScreenKeyboardType.EmailAddress;
			// _defaultValue goes into the system keyboard's placeholder slot; the other flags pass
			// straight through.
			keyboard_01 = TouchScreenKeyboard.Open(_startValue, _type, _autocorrection, _multiline, _secure, _alert, _defaultValue);
		} else {
			// Off Android, types 0, 2 and 3 share the standard layout and 1 the numeric one; other
			// values keep the previous type.
			if (_keyboardType == 0) links.guiManager.virtualKeyboardType = VirtualKeyboardType.Standart;
			if (_keyboardType == 1) links.guiManager.virtualKeyboardType = VirtualKeyboardType.Numbers;
			if (_keyboardType == 2) links.guiManager.virtualKeyboardType = VirtualKeyboardType.Standart;
			if (_keyboardType == 3) links.guiManager.virtualKeyboardType = VirtualKeyboardType.Standart;
			// The done flag is cleared before opening, so a result left from an earlier field is
			// not delivered to this one.
			links.guiManager.SetVirtualKeyboardDone(false);
			links.guiManager.virtualKeyboard_text = _startValue;
			links.guiManager.OpenCloseVirtualKeyboard(true);
		}
		// Mode and units are stored on both paths; CheckTouchScreenKeyboard compares against this
		// mode.
		links.guiManager.keyboard_01_mode = _mode;
		links.guiManager.virtualKeyboard_units = _units;
	}

	// Проверка завершения ввода с экранной клавиатуры
	public bool CheckTouchScreenKeyboard(string _mode, ref string _finalText, bool _realtime = false) {
		// Polls the keyboard opened for _mode and returns true once, in the call where input is
		// confirmed, writing the text into _finalText. With _realtime the current text is copied
		// on every call as well. Calls for other modes return false and leave _finalText alone.
		bool _done = false;
		if (Application.platform == RuntimePlatform.Android) {
			// On Android the handle is dropped on done or cancel, while the mode string stays set.
			if (keyboard_01 != null && links.guiManager.keyboard_01_mode == _mode) {
				// Realtime copying runs before the done check, so a cancelled input can leave its
				// partial text in the caller's variable.
				if (_realtime) _finalText = keyboard_01.text;
				if (keyboard_01.done) {
					_finalText = keyboard_01.text;
					keyboard_01 = null;
					_done = true;
				} else if (keyboard_01.wasCanceled) {
					// A cancel returns false, and without realtime _finalText keeps its old value.
					keyboard_01 = null;
				}
			}
		} else if (links.guiManager.keyboard_01_mode == _mode) {
			// The virtual keyboard path reports only completion; a cancel is not seen here.
			if (_realtime) _finalText = links.guiManager.virtualKeyboard_text;
			if (links.guiManager.virtualKeyboard_done) {
				_finalText = links.guiManager.virtualKeyboard_text;
				// Setting the mode to "none" and clearing the done flag ensures the result is
				// delivered once.
				links.guiManager.keyboard_01_mode = "none";
				_done = true;
				links.guiManager.SetVirtualKeyboardDone(false);
			}
		}
		// True only in the call that delivered finished input.
		return _done;
	}

	// Поворот плитки в ячейке
	public void TicBlock_RotateButton_Click(TicCell _ticCell, TileInCollection tic) {
		// Flips the cell's orientation and swaps its tile for the parser's variant in the new
		// orientation, using the type of the passed tic rather than that of the cell's current
		// tile.
		_ticCell.isTicCellVertical = !_ticCell.isTicCellVertical;
		if (_ticCell.isTicCellVertical) {
			_ticCell.tic = links.parser.GetHorizontalVerticalTic(_ticCell.tic, LayoutOrientation.Vertical, tic.ticType);
		} else {
			_ticCell.tic = links.parser.GetHorizontalVerticalTic(_ticCell.tic, LayoutOrientation.Horizontal, tic.ticType);
		}
	}

}
