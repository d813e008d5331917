/*
 * Holds the IMGUI styles, fonts and button textures assigned in the inspector, and can restyle
 * them in place for the Syravia look. OnEnable derives the eight other alignments of the plain and
 * word-wrapped labels by copying label_ul and label_wordWrap_ul. SetFontsForSyravia walks every
 * instance field by reflection and changes the font, size and padding of each GUIStyle that has a
 * font. It then gives the button groups new backgrounds and points several fields, plus two
 * textures on guiManagerOnline, at their _syravia counterparts. Each call applies the padding and
 * font-size changes again, so repeated calls accumulate them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class StylesOnline : MonoBehaviour
{
	public GUIManagerOnline guiManagerOnline;
	/// <summary>
	/// Backgrounds given to the green button group by SetFontsForSyravia; the hover texture also
	/// replaces an existing pressed background.
	/// </summary>
	public Texture2D normalTextureForSyraviaGreenButton;
	public Texture2D hoverTextureForSyraviaGreenButton;
	public Texture2D normalTextureForSyraviaOrangeButton;
	public Texture2D hoverTextureForSyraviaOrangeButton;

	/// <summary>
	/// SyraviaFont goes to every styled GUIStyle in the reflection pass, and SyraviaUpperFont then
	/// overrides it on the green and orange button groups.
	/// </summary>
	public Font SyraviaFont;
	public Font SyraviaUpperFont;

	public GUIStyle label_01;
	public GUIStyle label_02;
	public GUIStyle label_03;
	public GUIStyle label_04;
	public GUIStyle label_05;
	public GUIStyle label_06;
	public GUIStyle label_07;
	public GUIStyle label_09;
	public GUIStyle label_11;
	public GUIStyle label_12;
	public GUIStyle label_13;
	public GUIStyle label_14;
	public GUIStyle label_15;
	public GUIStyle label_16;
	public GUIStyle label_17;
	public GUIStyle label_18;
	/// <summary>
	/// Source for label_uc through label_lr, which OnEnable rebuilds as copies that differ only in
	/// alignment.
	/// </summary>
	public GUIStyle label_ul;
	public GUIStyle label_uc;
	public GUIStyle label_ur;
	public GUIStyle label_ml;
	public GUIStyle label_mc;
	public GUIStyle label_mr;
	public GUIStyle label_ll;
	public GUIStyle label_lc;
	public GUIStyle label_lr;
	/// <summary>
	/// Source for the other eight word-wrapped alignments built in OnEnable.
	/// </summary>
	public GUIStyle label_wordWrap_ul;
	public GUIStyle label_wordWrap_uc;
	public GUIStyle label_wordWrap_ur;
	public GUIStyle label_wordWrap_ml;
	public GUIStyle label_wordWrap_mc;
	public GUIStyle label_wordWrap_mr;
	public GUIStyle label_wordWrap_ll;
	public GUIStyle label_wordWrap_lc;
	public GUIStyle label_wordWrap_lr;
	public GUIStyle label_ul_48;
	public GUIStyle label_ml_40;

	public GUIStyle standartBlueButton_01;
	public GUIStyle standartBlueButton_02;
	public GUIStyle standartOrangeButton_01;
	public GUIStyle standartOrangeButton_02;
	public GUIStyle standartGrayButton_01;
	public GUIStyle standartGrayButton_02;

	public GUIStyle standartButton_01;
	public GUIStyle standartButton_02;
	public GUIStyle standartButton_03;
	public GUIStyle standartButton_04;
	public GUIStyle standartButton_05;
	public GUIStyle standartButton_06;

	public GUIStyle textField;
	public GUIStyle textField_selected;
	public GUIStyle textField_02;
	public GUIStyle textFieldWallSize;
	public GUIStyle textFieldWallSize_selected;
	public GUIStyle textFieldWallSize_small;
	public GUIStyle textFieldWallSize_small_selected;
	public GUIStyle textFieldArrowLeft_01;
	public GUIStyle textFieldArrowRight_01;
	/// <summary>
	/// The _syravia styles are swapped into their matching base fields at the end of
	/// SetFontsForSyravia.
	/// </summary>
	public GUIStyle textFieldArrowLeft_01_syravia;
	public GUIStyle textFieldArrowRight_01_syravia;
	public GUIStyle textFieldArrowLeft_02;
	public GUIStyle textFieldArrowRight_02;
	public GUIStyle textFieldArrowLeft_02_syravia;
	public GUIStyle textFieldArrowRight_02_syravia;
	public GUIStyle textField_01;
	public GUIStyle textfieldArrow_01_left;
	public GUIStyle textfieldArrow_01_right;

	public GUIStyle window_socialWindow;
	public GUIStyle window;
	public GUIStyle closeButton;
	public GUIStyle closeButton_socialWindow;

	public GUIStyle comboboxItem;
	public GUIStyle comboboxHeadItem;
	public GUIStyle combobox_01;
	public GUIStyle combobox_02;

	public GUIStyle toggle_01;
	public GUIStyle toggle_01_on;
	public GUIStyle toggle_01_off;

	public GUIStyle verticalSeparator;
	public GUIStyle horizontalSeparator;

	public GUIStyle background_01;
	public GUIStyle background_02;

	public GUIStyle verticalScrollbar;
	public GUIStyle verticalScrollbar_thumb;
	public GUIStyle verticalScrollbar_buttonUp;
	public GUIStyle verticalScrollbar_buttonDown;

	public GUIStyle horizontalScrollbar;
	public GUIStyle horizontalScrollbar_thumb;
	public GUIStyle horizontalScrollbar_buttonRight;
	public GUIStyle horizontalScrollbar_buttonLeft;

	public GUIStyle scrollArrow;

	public GUIStyle virtualKeyboard_textField;

	public GUIStyle tooltip;

	public GUIStyle ticFullName;

	public GUIStyle learnTip;
	public GUIStyle learnTip_syravia;
	public GUIStyle learnTip_closeAllButton;
	public GUIStyle learnTip_closeAllButton_syravia;
	public GUIStyle syraviaTip_closeButton;

	public GUIStyle intervalsArrowLeft;
	public GUIStyle intervalsArrowUp;
	public GUIStyle intervalsArrowRight;
	public GUIStyle intervalsArrowDown;
	public GUIStyle intervalsRotateLeft;
	public GUIStyle intervalsRotateRight;
	public GUIStyle intervalsArrowLeft_syravia;
	public GUIStyle intervalsArrowUp_syravia;
	public GUIStyle intervalsArrowRight_syravia;
	public GUIStyle intervalsArrowDown_syravia;
	public GUIStyle intervalsRotateLeft_syravia;
	public GUIStyle intervalsRotateRight_syravia;

	public GUIStyle cameraControlZoomOut;
	public GUIStyle cameraControlZoomIn;
	public GUIStyle cameraControlSideButton;
	public GUIStyle cameraControlZoomOut_syravia;
	public GUIStyle cameraControlZoomIn_syravia;
	public GUIStyle cameraControlSideButton_syravia;
	public GUIStyle cameraControlFullscreen;
	public GUIStyle cameraControlFullscreen_syravia;

	public GUIStyle turnOrientationButton;
	public GUIStyle roomModeButton;
	public GUIStyle navigationButton;
	public GUIStyle navigationButtonCurrentStep;
	public GUIStyle buyButton;

	public GUIStyle vkontakte;
	public GUIStyle facebook;
	public GUIStyle twitter;
	public GUIStyle odnoklassniki;

	public GUIStyle vkontakte_syravia;
	public GUIStyle facebook_syravia;
	public GUIStyle odnoklassniki_syravia;

	public GUIStyle selectionFrame_orangeGradient;
	public GUIStyle selectionFrame_green;

	public GUIStyle reserveArrowLeftButton;
	public GUIStyle reserveArrowRightButton;
	public GUIStyle reserveArrowLeftButton_syravia;
	public GUIStyle reserveArrowRightButton_syravia;
	public GUIStyle reserveValueLabel;
	public GUIStyle reserveConvertedValueLabel;

	public GUIStyle contextMenuTitleRow;
	public GUIStyle contextMenuNormalRow;
	public GUIStyle contextMenuNormalRow_syravia;

	public GUIStyle rotateTileIconButton;
	public GUIStyle rotateTileIconButton_syravia;

	public GUIStyle renderButton;
	public GUIStyle renderButton_en;

	public GUIStyle tipTransparentBox_01;

	public GUIStyle syraviaButtonForIcon_green_01;
	public GUIStyle syraviaButtonForIcon_green_02;
	public GUIStyle syraviaButtonForIcon_orange_02;

	/// <summary>
	/// Filled by SetFontsForSyravia with AddRange and never cleared here, so each call appends the
	/// same styles again.
	/// </summary>
	private List<GUIStyle> stylesForSyraviaGreenButton = new List<GUIStyle>();
	private List<GUIStyle> stylesForSyraviaOrangeButton = new List<GUIStyle>();
	private List<GUIStyle> stylesForSyraviaBlackFont = new List<GUIStyle>();

	//===============================================================
	public void SetFontsForSyravia()
	{
		// NonPublic brings in the private lists, and Instance leaves out statics. Null field
		// values are dropped before the loop.
		BindingFlags _flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		List<object> _guiStyles = GetType().GetFields(_flags).Select(_field => _field.GetValue(this)).Where(_value => _value != null).ToList();

		foreach (object _guiStyle in _guiStyles)
		{
			try
			{
				// Fields holding textures, fonts, the manager or the lists fail this cast. The
				// empty catch swallows the exception, so only GUIStyle values go on to be changed.
				GUIStyle _currentGUIStyle = (GUIStyle)_guiStyle;

				// Only styles with a font assigned are changed, and a style named learnTip_syravia
				// is left alone. Example: fontSize 14 becomes 13, and padding.top 5 becomes 9.
				if (_currentGUIStyle.font && _currentGUIStyle.name != "learnTip_syravia")
				{
					_currentGUIStyle.font = SyraviaFont;

					// A fontSize of 0 means the font's default size, so it stays at 0 instead of
					// going to −1.
					if (_currentGUIStyle.fontSize != 0)
					{
						_currentGUIStyle.fontSize -= 1;
					}

					_currentGUIStyle.padding.top += 4;
				}
			}
			catch
			{

			}
		}

		// These four are adjusted on top of the loop, so a text field that has a font ends up 8
		// higher at the top and 4 lower at the bottom. For example, padding 2/6 becomes 10/2.
		textField.padding.top += 4;
		textField_01.padding.top += 4;
		textField_02.padding.top += 4;
		textField_selected.padding.top += 4;

		textField.padding.bottom -= 4;
		textField_01.padding.bottom -= 4;
		textField_02.padding.bottom -= 4;
		textField_selected.padding.bottom -= 4;

		// The green group is thirteen button styles that share the green textures.
		stylesForSyraviaGreenButton.AddRange(new GUIStyle[] {
				standartBlueButton_01,
				standartBlueButton_02,
				standartButton_01,
				standartButton_02,
				standartButton_03,
				standartButton_04,
				standartButton_05,
				standartButton_06,
				navigationButton,
				navigationButtonCurrentStep,
				turnOrientationButton,
				syraviaButtonForIcon_green_01,
				syraviaButtonForIcon_green_02
			});

		stylesForSyraviaOrangeButton.AddRange(new GUIStyle[] { standartOrangeButton_01, standartOrangeButton_02, syraviaButtonForIcon_orange_02 });

		stylesForSyraviaBlackFont.AddRange(new GUIStyle[] { label_02, label_12, reserveValueLabel, reserveConvertedValueLabel });

		foreach (GUIStyle _guiStyle in stylesForSyraviaGreenButton)
		{
			_guiStyle.normal.background = normalTextureForSyraviaGreenButton;
			_guiStyle.hover.background = hoverTextureForSyraviaGreenButton;

			// A pressed background is replaced only if one was already set, so styles without a
			// pressed look keep none.
			if (_guiStyle.active.background != null)
			{
				_guiStyle.active.background = hoverTextureForSyraviaGreenButton;
			}

			// Replaces the SyraviaFont given to these styles in the reflection pass.
			_guiStyle.font = SyraviaUpperFont;
		}

		foreach (GUIStyle _guiStyle in stylesForSyraviaOrangeButton)
		{
			_guiStyle.normal.background = normalTextureForSyraviaOrangeButton;
			_guiStyle.hover.background = hoverTextureForSyraviaOrangeButton;

			if (_guiStyle.active.background != null)
			{
				_guiStyle.active.background = hoverTextureForSyraviaOrangeButton;
			}

			_guiStyle.font = SyraviaUpperFont;
		}

		foreach (GUIStyle _guiStyle in stylesForSyraviaBlackFont)
		{
			// These labels take label_01's normal text colour.
			_guiStyle.normal.textColor = label_01.normal.textColor;
		}

		// From here on, the base fields are reassigned to the _syravia styles, which the
		// reflection pass above has already restyled if they have a font. Code that reads the base
		// fields afterwards gets the new styles.
		cameraControlZoomOut = cameraControlZoomOut_syravia;
		cameraControlZoomIn = cameraControlZoomIn_syravia;
		cameraControlFullscreen = cameraControlFullscreen_syravia;

		reserveArrowLeftButton = reserveArrowLeftButton_syravia;
		reserveArrowRightButton = reserveArrowRightButton_syravia;

		textFieldArrowLeft_01 = textFieldArrowLeft_01_syravia;
		textFieldArrowRight_01 = textFieldArrowRight_01_syravia;
		textFieldArrowLeft_02 = textFieldArrowLeft_02_syravia;
		textFieldArrowRight_02 = textFieldArrowRight_02_syravia;

		rotateTileIconButton = rotateTileIconButton_syravia;

		// Requires guiManagerOnline and its guitextures to be assigned.
		guiManagerOnline.guitextures.helpArrowMoveTic = guiManagerOnline.guitextures.helpArrowMoveTic_syravia;

		guiManagerOnline.guitextures.contextMenuIcons = guiManagerOnline.guitextures.contextMenuIcons_syravia;

		intervalsArrowLeft = intervalsArrowLeft_syravia;
		intervalsArrowUp = intervalsArrowUp_syravia;
		intervalsArrowRight = intervalsArrowRight_syravia;
		intervalsArrowDown = intervalsArrowDown_syravia;
		intervalsRotateLeft = intervalsRotateLeft_syravia;
		intervalsRotateRight = intervalsRotateRight_syravia;

		contextMenuNormalRow = contextMenuNormalRow_syravia;
	}

	/// <summary>
	/// Runs on each enable and replaces any serialized values of the derived fields with fresh
	/// copies of label_ul and label_wordWrap_ul, including any changes already made to those two
	/// sources.
	/// </summary>
	void OnEnable()
	{
		label_uc = CloneStyle(label_ul, TextAnchor.UpperCenter);
		label_ur = CloneStyle(label_ul, TextAnchor.UpperRight);

		label_ml = CloneStyle(label_ul, TextAnchor.MiddleLeft);
		label_mc = CloneStyle(label_ul, TextAnchor.MiddleCenter);
		label_mr = CloneStyle(label_ul, TextAnchor.MiddleRight);

		label_ll = CloneStyle(label_ul, TextAnchor.LowerLeft);
		label_lc = CloneStyle(label_ul, TextAnchor.LowerCenter);
		label_lr = CloneStyle(label_ul, TextAnchor.LowerRight);

		label_wordWrap_uc = CloneStyle(label_wordWrap_ul, TextAnchor.UpperCenter);
		label_wordWrap_ur = CloneStyle(label_wordWrap_ul, TextAnchor.UpperRight);

		label_wordWrap_ml = CloneStyle(label_wordWrap_ul, TextAnchor.MiddleLeft);
		label_wordWrap_mc = CloneStyle(label_wordWrap_ul, TextAnchor.MiddleCenter);
		label_wordWrap_mr = CloneStyle(label_wordWrap_ul, TextAnchor.MiddleRight);

		label_wordWrap_ll = CloneStyle(label_wordWrap_ul, TextAnchor.LowerLeft);
		label_wordWrap_lc = CloneStyle(label_wordWrap_ul, TextAnchor.LowerCenter);
		label_wordWrap_lr = CloneStyle(label_wordWrap_ul, TextAnchor.LowerRight);
	}

	/// <summary>
	/// Returns a new GUIStyle copied from the source with only the alignment changed. Because it is
	/// a separate object, the reflection pass visits it on its own.
	/// </summary>
	GUIStyle CloneStyle(GUIStyle _source, TextAnchor _alignment)
	{
		return new GUIStyle(_source) { alignment = _alignment };
	}
}
