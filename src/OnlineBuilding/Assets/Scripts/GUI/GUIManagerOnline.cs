/*
 * Draws parts of the online building GUI with Unity's immediate-mode GUI: budget table rows for
 * tiles and glue, a panel for changing a tile's reserve, and modal windows for money units, scrap
 * usage, glue basis and glue choice. Each method runs on every GUI pass, rebuilds its rectangles
 * and strings from the current state, and writes user changes straight into the budgeter, glue
 * manager and settings manager reached through links. The windows fade the screen only when no
 * wait window is showing, draw inside a group centred on the screen, and close through the
 * matching guiManager OpenClose call; the glue basis window hands over to the glue selector
 * window. State kept between frames is a timestamp that throttles both reserve arrows and a scroll
 * fraction for the glue list, and every BeginGroup must be matched by EndGroup in the same pass.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GUIManagerOnline : MonoBehaviour {
	/// <summary>
	/// Builds the cell texts for one budget row and draws them in columns inside _rectBlock, left
	/// to right, with a 2 px gap between columns. Only one of _budgetTic and _budgetGlue is used.
	/// In edit mode the count column takes the alternative width and holds the reserve control
	/// panel instead of a plain count text.
	/// </summary>
	void ShowBudgetRow(Rect _rectBlock, int _rowIndex, UsedTic _budgetTic, BudgetGlue _budgetGlue, Texture2D _texture, bool _budgetWithEditMode, bool _allowDiscount, float _columnWidth_rowIndex, float _columnWidth_ticName, float _columnWidth_ticPrice, float _columnWidth_ticCount, float _columnWidth_ticCount_alt, float _columnWidth_ticCost, float _columnWidth_ticCost_withDiscount) {
		// The row type comes from which argument is non-null. The tile is checked first, so if
		// both are passed the glue is ignored.
		string _type = string.Empty;
		if (_budgetTic != null) {
			_type = "tic";
		} else if (_budgetGlue != null) {
			_type = "glue";
		} else {
			// Returning here, before BeginGroup, leaves no group open when both arguments are
			// null.
			return;
		}

		string _rowIndex_Text = string.Empty;
		string _ticName_Text = string.Empty;
		string _ticAditionalInfo_Text = string.Empty;
		string _ticPrice_Text = string.Empty;
		string _ticArea_Text = string.Empty;
		string _ticCost_Text = string.Empty;
		string _ticCost_withDiscount_Text = string.Empty;

		// The shown index is 1-based: _rowIndex 0 is displayed as "1".
		_rowIndex_Text = ( _rowIndex + 1 ).ToString();

		if ( _type == "tic" ) {
			// A tile counts as priced per box only when its unit string equals the box unit
			// string. This choice decides between a box count and an area in the count column.
			bool _pricePerBox = string.Equals( _budgetTic.tic.ticUnits, UnitsManager.GetUnitStringByEnum( Units.box ) );

			Vector2 _sizeInBox = _budgetTic.tic.ticSize;
			// ticSize is divided by the parser's sizeScale before the mm conversion, so it is
			// stored scaled. Width and height are converted and formatted the same way.
			string _width_text = UnitsManager.GetStringFromFloat( UnitsManager.GetLength_from_mm( _sizeInBox.x / links.parser.sizeScale, Units.inch ), 0, 2, 32 );
			string _height_text = UnitsManager.GetStringFromFloat( UnitsManager.GetLength_from_mm( _sizeInBox.y / links.parser.sizeScale, Units.inch ), 0, 2, 32 );

			_ticAditionalInfo_Text = string.Empty;
			// With this settings flag, the name gets stock remaining, the box multiple
			// (ticAreaInBox) and whether stock suffices, taken from ticRemainingCountInStoreDone.
			if ( links.settingsManager.isQuavirixVersion )
				_ticAditionalInfo_Text = ". Остаток: " + _budgetTic.tic.ticRemainingCountInStore + ", кратность: " + _budgetTic.tic.ticAreaInBox + ". " + ( _budgetTic.ticRemainingCountInStoreDone ? "Плиток достаточно" : "Плиток не хватает" );

			// The name cell has several lines: name with any extra info, size, collection, brand
			// only when allowDisplayBrand is set, and a scraps line. An empty scraps list means
			// scraps are reported as not used.
			_ticName_Text = _budgetTic.tic.ticName + _ticAditionalInfo_Text + "\n" + _width_text + "x" + _height_text + " " + UnitsManager.ChangeUnitsBetween( Units.mm, Units.inch ) + "\n" + Translator.GetString( "Коллекция: " ) + _budgetTic.tic.ticCollectionName + "\n" + ( links.guiManager.allowDisplayBrand ? Translator.GetString( "Фабрика: " ) + _budgetTic.tic.ticBrandName + "\n" : string.Empty ) + ( _budgetTic.scraps.Count == 0 ? Translator.GetString( "Обрезки не используются" ) : Translator.GetString( "Обрезки используются" ) );

			// With this settings flag, an article line is appended to the name cell.
			if ( links.settingsManager.isPelroRoOnlineVersion )
				_ticName_Text += "\n" + Translator.GetString( "Артикул" ) + ": " + _budgetTic.tic.ticArticle;

			// The price is shown with two decimals, then the current money unit, then the per-unit
			// suffix that UnitsManager picks for this tile.
			_ticPrice_Text = _budgetTic.tic.ticPrice.ToString( "f2" ) + " " + UnitsManager.GetUnitsMoneyStringByEnum( links.general.currentUnits_money, Translator.language ) + "/" + UnitsManager.GetUnitsSquareForTile( _budgetTic.tic );

			string _ticCount_Text = string.Empty;
			string _ticCount_countUnits_Text = string.Empty;
			string _ticCount_alt_Text = string.Empty;
			// The "this is N pcs" hint is skipped whenever the article flag is set. It is also
			// skipped for box-priced tiles when the other version flag is set, so it can stay
			// empty.
			if ( !links.settingsManager.isPelroRoOnlineVersion ) {
				if ( !_pricePerBox || !links.settingsManager.isTorrizaVersion )
					_ticCount_alt_Text = Translator.GetString( "это" ) + " " + _budgetTic.countTiles_withReserve.ToString() + " " + UnitsManager.GetUnitStringByEnum( Units.pcs );
			}

			// Box-priced tiles show a whole box count with reserve; all others show the reserved
			// area converted from sqm with UnitsManager.
			if ( _pricePerBox ) {
				_ticCount_countUnits_Text = UnitsManager.GetUnitStringByEnum( Units.box );
				_ticCount_Text = _budgetTic.countBoxes_withReserve.ToString();
			} else {
				_ticCount_countUnits_Text = UnitsManager.ChangeUnitsBetween( Units.sqm, Units.sqft );
				_ticCount_Text = UnitsManager.GetStringFromFloat( UnitsManager.GetSquare_from_sqm( _budgetTic.areaTiles_withReserve, Units.sqft ), 2, 2, 32 );
			}
			// The count cell reads: count, unit, a blank line, then the piece hint, which may be
			// empty.
			_ticArea_Text = _ticCount_Text + " " + _ticCount_countUnits_Text + "\n\n" + _ticCount_alt_Text;

			_ticCost_Text = _budgetTic.costTiles_withReserve.ToString( "f2" ) + " " + UnitsManager.GetUnitsMoneyStringByEnum( links.general.currentUnits_money, Translator.language );
			// discountValue acts as a multiplier: a cost of 1000.00 with a discountValue of 0.9
			// shows 900.00. For glue rows this text stays empty.
			_ticCost_withDiscount_Text = ( _budgetTic.costTiles_withReserve * links.budgeter.discountValue ).ToString( "f2" ) + " " + UnitsManager.GetUnitsMoneyStringByEnum( links.general.currentUnits_money, Translator.language );
		} else {
			// Glue rows show article, amount, price and cost with two decimals and no unit or
			// currency suffixes.
			_ticName_Text = _budgetGlue.glue.article;
			_ticArea_Text = _budgetGlue.countGlue.ToString( "f2" );
			_ticPrice_Text = _budgetGlue.glue.price.ToString( "f2" );
			_ticCost_Text = _budgetGlue.cost.ToString( "f2" );
		}

		// From here on, all rectangles are relative to the top-left corner of _rectBlock.
		GUI.BeginGroup( _rectBlock, string.Empty );

		float _offset = 2f;

		Rect _rect_rowIndexLabel = new Rect(0f, 0f, _columnWidth_rowIndex, _rectBlock.height);
		// Each column starts at the previous column's xMax plus _offset. For example, a row-index
		// width of 40 puts the name column at x = 42.
		Rect _rect_nameLabel = new Rect( _rect_rowIndexLabel.xMax + _offset, 0f, _columnWidth_ticName, _rectBlock.height );
		Rect _rect_priceLabel = new Rect( _rect_nameLabel.xMax + _offset, 0f, _columnWidth_ticPrice, _rectBlock.height );
		// The plain count rect stops 20 px above the row bottom. The alternative rect is a 20 px
		// strip for tiles and takes the full height for glue.
		Rect _rect_countLabel = new Rect( _rect_priceLabel.xMax + _offset, 0f, _columnWidth_ticCount, _rectBlock.height - 20f );
		Rect _rect_countLabel_alt = new Rect( _rect_priceLabel.xMax + _offset, 0f, _columnWidth_ticCount_alt, (_type == "tic") ? 20f : _rectBlock.height );
		// In edit mode the cost column follows the alternative count column, otherwise the plain
		// one, so its x matches the count cell that is actually used.
		Rect _rect_costLabel = new Rect( ( _budgetWithEditMode ? _rect_countLabel_alt.xMax : _rect_countLabel.xMax) + _offset, 0f, _columnWidth_ticCost, _rectBlock.height );
		Rect _rect_costLabel_withDiscount = new Rect( _rect_costLabel.xMax + _offset, 0f, _columnWidth_ticCost_withDiscount, _rectBlock.height );

		// Separators start 9 px down and are 21 px shorter than the row. Each sits in the 2 px gap
		// at its column's right edge.
		Rect _rect_separator_01 = new Rect( _rect_rowIndexLabel.xMax, 9f, _offset, _rectBlock.height - 21f );
		Rect _rect_separator_02 = new Rect( _rect_nameLabel.xMax, _rect_separator_01.yMin, _rect_separator_01.width, _rect_separator_01.height );
		Rect _rect_separator_03 = new Rect( _rect_priceLabel.xMax, _rect_separator_01.yMin, _rect_separator_01.width, _rect_separator_01.height );
		Rect _rect_separator_04 = new Rect( _rect_countLabel.xMax, _rect_separator_01.yMin, _rect_separator_01.width, _rect_separator_01.height );
		Rect _rect_separator_05 = new Rect( _rect_countLabel_alt.xMax, _rect_separator_01.yMin, _rect_separator_01.width, _rect_separator_03.height );
		Rect _rect_separator_06 = new Rect( _rect_costLabel.xMax, _rect_separator_01.yMin, _rect_separator_01.width, _rect_separator_03.height );

		// The icon sits at the left of the name column and is budgetIcon_width wide. The name text
		// starts 15 px after the icon's right edge.
		Rect _rect_texture = new Rect( _rect_nameLabel.xMin, 1f, budgetIcon_width, _rect_nameLabel.height - 4f );
		Rect _rect_name_label_02 = new Rect( _rect_texture.xMax + 15f, 0f, _rect_nameLabel.width - _rect_texture.xMax - 18f - 5f, _rect_nameLabel.height );

		GUI.Box( _rect_separator_01, string.Empty, styles.verticalSeparator );
		GUI.Box( _rect_separator_02, string.Empty, styles.verticalSeparator );
		GUI.Box( _rect_separator_03, string.Empty, styles.verticalSeparator );
		// Only the separator after the count column in use is drawn, because the two count columns
		// have different widths.
		if ( _budgetWithEditMode ) {
			GUI.Box( _rect_separator_05, string.Empty, styles.verticalSeparator );
		} else {
			GUI.Box( _rect_separator_04, string.Empty, styles.verticalSeparator );
		}
		// The discount column and its leading separator appear together, and only when
		// _allowDiscount is true.
		if ( _allowDiscount )
			GUI.Box( _rect_separator_06, string.Empty, styles.verticalSeparator );

		GUI.Box( _rect_rowIndexLabel, _rowIndex_Text, styles.label_05 );
		GUI.DrawTexture( _rect_texture, _texture, ScaleMode.ScaleToFit );
		GUI.Box( _rect_name_label_02, _ticName_Text, styles.label_01 );
		GUI.Box( _rect_priceLabel, _ticPrice_Text, styles.label_05 );
		GUI.Box( _rect_costLabel, _ticCost_Text, styles.label_05 );
		if ( _allowDiscount )
			GUI.Box( _rect_costLabel_withDiscount, _ticCost_withDiscount_Text, styles.label_05 );

		// In edit mode a tile row gets the reserve panel, placed 5 px inside and 15 px below the
		// alternative count rect, with 32x35 arrows. Glue rows always draw their amount in the
		// alternative rect, so they are never editable here.
		if ( _budgetWithEditMode && _type == "tic" ) {
			Rect _rect_reserveLeftArrow = new Rect( _rect_countLabel_alt.xMin + 5f, _rect_countLabel_alt.yMin + 15f, 32f, 35f );

			ShowReserveControlPanel( _budgetTic, _rect_reserveLeftArrow );
		} else if ( _type == "tic" ) {
			GUI.Box( _rect_countLabel, _ticArea_Text, styles.label_05 );
		} else {
			GUI.Box( _rect_countLabel_alt, _ticArea_Text, styles.label_05 );
		}

		GUI.EndGroup();
	}

	/// <summary>
	/// Lays out, in one row, a left arrow, a 130 px value label and a right arrow, with a 25 px
	/// converted-value line underneath that spans all three. It builds the count text much as
	/// ShowBudgetRow does, then lets the arrows change the tile's reserve through the budgeter.
	/// </summary>
	private void ShowReserveControlPanel( UsedTic _budgetTic, Rect _rectReserveLeftArrow ) {
		Rect _rectReserveValueLabel = new Rect( _rectReserveLeftArrow.xMax, _rectReserveLeftArrow.yMin, 130f, _rectReserveLeftArrow.height );
		Rect _rectReserveRightArrow = new Rect( _rectReserveValueLabel.xMax, _rectReserveLeftArrow.yMin, _rectReserveLeftArrow.width, _rectReserveLeftArrow.height );
		Rect _rectReserveConvertedValueLabel = new Rect( _rectReserveLeftArrow.xMin, _rectReserveLeftArrow.yMax, _rectReserveRightArrow.xMax - _rectReserveLeftArrow.xMin, 25f );

		bool _pricePerBox = string.Equals( _budgetTic.tic.ticUnits, UnitsManager.GetUnitStringByEnum( Units.box ) );

		string _ticCount_Text = string.Empty;
		string _ticCount_countUnits_Text = string.Empty;
		string _ticCount_alt_Text = string.Empty;
		if ( !links.settingsManager.isPelroRoOnlineVersion ) {
			if ( !_pricePerBox || !links.settingsManager.isTorrizaVersion )
				_ticCount_alt_Text = Translator.GetString( "это" ) + " " + _budgetTic.countTiles_withReserve.ToString() + " " + UnitsManager.GetUnitStringByEnum( Units.pcs );
		}

		if ( _pricePerBox ) {
			_ticCount_countUnits_Text = UnitsManager.GetUnitStringByEnum( Units.box );
			_ticCount_Text = _budgetTic.countBoxes_withReserve.ToString();

			// A box-priced tile with one piece per box and zero area in box shows the pieces unit,
			// even though the number is still countBoxes_withReserve.
			if ( _budgetTic.tic.ticCountInBox == 1 && _budgetTic.tic.ticAreaInBox == 0f ) {
				_ticCount_countUnits_Text = UnitsManager.GetUnitStringByEnum( Units.pcs );
			}
		} else if ( !links.settingsManager.isPelroRoOnlineVersion ) {
			_ticCount_countUnits_Text = UnitsManager.ChangeUnitsBetween( Units.sqm, Units.sqft );
			_ticCount_Text = UnitsManager.GetStringFromFloat( UnitsManager.GetSquare_from_sqm( _budgetTic.areaTiles_withReserve, Units.sqft ), 2, 2, 32 );
		} else {
			if ( string.Equals( _budgetTic.tic.ticUnits, UnitsManager.GetUnitStringByEnum( Units.sqm ) ) ) {
				_ticCount_countUnits_Text = UnitsManager.ChangeUnitsBetween( Units.sqm, Units.sqft );
				_ticCount_Text = UnitsManager.GetStringFromFloat( UnitsManager.GetSquare_from_sqm( _budgetTic.areaTiles_withReserve, Units.sqft ), 2, 2, 32 );
			} else if ( string.Equals( _budgetTic.tic.ticUnits, UnitsManager.GetUnitStringByEnum( Units.pcs ) ) ) {
				_ticCount_countUnits_Text = UnitsManager.GetUnitStringByEnum( Units.pcs );
				_ticCount_Text = _budgetTic.countTiles_withReserve.ToString();
			}
		}

		// register change count in collection or not box
		int _valChangesCount = 1;
		// Each press changes the reserve by 1. Box-priced tiles under the version flag step by
		// ticCountInBox, or by ticCountInBox_fromArea when that is the only positive value; with 8
		// pieces per box, each press moves the reserve by 8.
		if ( _pricePerBox && links.settingsManager.isTorrizaVersion ) {
			if ( _budgetTic.tic.ticCountInBox > 0 ) {
				_valChangesCount = _budgetTic.tic.ticCountInBox;
			} else if ( _budgetTic.tic.ticCountInBox_fromArea > 0 ) {
				_valChangesCount = _budgetTic.tic.ticCountInBox_fromArea;
			}
		}

		// RepeatButton returns true on every frame while held. The timestamp check limits changes
		// to one per intervalPressChangeReserveButton seconds, and both arrows share
		// lastTimePressChangeReserveButton; an interval of 0.2 s would give about five steps per
		// second.
		if ( GUI.RepeatButton( _rectReserveLeftArrow, string.Empty, styles.reserveArrowLeftButton ) && Time.realtimeSinceStartup - lastTimePressChangeReserveButton > intervalPressChangeReserveButton ) {
			// The left arrow passes a negative step. How far the reserve can go down is decided
			// inside budgeter.ChangeReserveCount.
			links.budgeter.ChangeReserveCount( -_valChangesCount, _budgetTic );
			lastTimePressChangeReserveButton = Time.realtimeSinceStartup;
		}
		if ( GUI.RepeatButton( _rectReserveRightArrow, string.Empty, styles.reserveArrowRightButton ) && Time.realtimeSinceStartup - lastTimePressChangeReserveButton > intervalPressChangeReserveButton ) {
			links.budgeter.ChangeReserveCount( _valChangesCount, _budgetTic );
			lastTimePressChangeReserveButton = Time.realtimeSinceStartup;
		}

		// The texts were built before the buttons were handled, so in the frame of a change the
		// label still shows the value from before that change.
		GUI.Label( _rectReserveValueLabel, _ticCount_Text + " " + _ticCount_countUnits_Text, styles.reserveValueLabel );

		// The converted line is drawn only when the piece hint was built, which the flags above
		// can prevent.
		if ( _ticCount_alt_Text != string.Empty )
			GUI.Label( _rectReserveConvertedValueLabel, _ticCount_alt_Text, styles.reserveConvertedValueLabel );
	}

	/// <summary>
	/// Shows a 500x300 window in which two arrows cycle through the MoneyUnits values, applying
	/// each change at once.
	/// </summary>
	void ShowUnitMoneyWindow() {
		// FadeGUI is called only when onShowWaitWindow is false.
		bool _fade_isActive = links.guiManager.onShowWaitWindow;

		if ( !_fade_isActive )
			links.guiManager.FadeGUI();

		float _box_width = 500f;

		// The window is centred horizontally, and its top is 270 px above the screen's vertical
		// centre.
		Rect _rect_window = new Rect( Screen.width * 0.5f - _box_width * 0.5f, Screen.height * 0.5f - 270f, _box_width, 300f );

		GUI.BeginGroup( _rect_window, string.Empty, styles.window );

		Rect _rect_subLabel = new Rect( 120f, 55f, 505f, briefs_height );

		// The 75 px unit label is centred in the window, below the subtitle, with a gap equal to
		// standartScrollbar_width.
		Rect _rect_units = new Rect( _rect_window.width * 0.5f - 75f * 0.5f, _rect_subLabel.yMax + standartScrollbar_width, 75f, 50f );
		Rect _rect_arrowLeft = new Rect( _rect_units.xMin - 35f, _rect_units.yMin, 35f, _rect_units.height );
		Rect _rect_arrowRight = new Rect( _rect_units.xMax, _rect_units.yMin, _rect_arrowLeft.width, _rect_units.height);

		Rect _rect_mainButton = new Rect( _rect_window.width - mainButton_width - 5f, _rect_window.height - mainButton_height - 5f, mainButton_width, mainButton_height );

		GUI.Box( _rect_subLabel, Translator.GetString( "Выберите денежные единицы" ), styles.label_02 );

		GUI.Label(_rect_units, UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), styles.textField);
		if (GUI.Button(_rect_arrowLeft, string.Empty, styles.textFieldArrowLeft_02)) {
			// Stepping left wraps from 0 to the last index, counted from the enum's names, which
			// relies on MoneyUnits values running 0..n-1. With three units, 0 goes to 2.
			int _intMoney = (int)links.general.currentUnits_money;
			_intMoney--;
			if (_intMoney < 0)
				_intMoney = System.Enum.GetNames(typeof(MoneyUnits)).Length - 1;

			// The new unit is applied through SetUnitMoney and read back from
			// general.currentUnits_money on the next frame.
			links.settingsManager.SetUnitMoney((MoneyUnits)_intMoney);
		}
		if (GUI.Button(_rect_arrowRight, string.Empty, styles.textFieldArrowRight_02)) {
			int _intMoney = (int)links.general.currentUnits_money;
			_intMoney++;
			// Stepping right wraps from the last index back to 0.
			if (_intMoney >= System.Enum.GetNames(typeof(MoneyUnits)).Length)
				_intMoney = 0;

			links.settingsManager.SetUnitMoney((MoneyUnits)_intMoney);
		}

		// The close button only hides the window, because each arrow press has already applied its
		// unit.
		if ( GUI.Button( _rect_mainButton, Translator.GetString( "Сохранить и закрыть" ), styles.standartOrangeButton_02 ) ) {
			links.guiManager.OpenCloseUnitMoneyWindow( false );
		}

		GUI.EndGroup();
	}
	/// <summary>
	/// Shows a 650x580 window with three label and toggle rows bound to the budgeter's scrap flags,
	/// for faces, decors and borders.
	/// </summary>
	void ShowScrapsSettingsWindow() {
		bool _fade_isActive = links.guiManager.onShowWaitWindow;

		if ( !_fade_isActive )
			links.guiManager.FadeGUI();

		float _box_width = 650f;
		float _box_height = 580f;

		Rect _rect_window = new Rect( Screen.width * 0.5f - _box_width * 0.5f, Screen.height * 0.5f - _box_height * 0.5f, _box_width, _box_height );

		Rect _rect_subLabel = new Rect( 120f, links.guiManagerGeneral.standartOffset_02, _rect_window.width, 60f );

		float _rect_container_padding = 30f;
		float _rect_block_height = 38f;
		float _rect_toggle_size = 30f;
		float _rect_toggle_offset = 20f;
		float _rect_block_offset = 15f;

		Rect _rect_mainButton = new Rect( _rect_window.width - mainButton_width - 5f, _rect_window.height - mainButton_height - 5f, mainButton_width, mainButton_height );

		// The content container is inset 30 px on each side and runs from the subtitle bottom to
		// twice standartOffset_01 above the main button.
		Rect _rect_MainContainer = new Rect( _rect_container_padding, _rect_subLabel.yMax, _box_width - _rect_container_padding * 2f, _rect_mainButton.yMin - _rect_subLabel.yMax - links.guiManagerGeneral.standartOffset_01 * 2f );

		// The rows are 38 px high with 15 px between them, and each 30 px toggle sits 20 px right
		// of its 500 px label.
		Rect _rect_block_01_label = new Rect( 0f, 0f, 500f, _rect_block_height );
		Rect _rect_block_02_toggle = new Rect( _rect_block_01_label.xMax + _rect_toggle_offset, _rect_block_01_label.yMin, _rect_toggle_size, _rect_toggle_size );

		Rect _rect_block_03_label = new Rect( _rect_block_01_label.xMin, _rect_block_01_label.yMax + _rect_block_offset, _rect_block_01_label.width, _rect_block_height );
		Rect _rect_block_04_toggle = new Rect( _rect_block_03_label.xMax + _rect_toggle_offset, _rect_block_03_label.yMin, _rect_toggle_size, _rect_toggle_size );

		Rect _rect_block_05_label = new Rect( _rect_block_01_label.xMin, _rect_block_03_label.yMax + _rect_block_offset, _rect_block_01_label.width, _rect_block_height );
		Rect _rect_block_06_toggle = new Rect( _rect_block_05_label.xMax + _rect_toggle_offset, _rect_block_05_label.yMin, _rect_toggle_size, _rect_toggle_size );

		GUIStyle _reserveLabel = styles.label_01;
		GUIStyle _reserveToggle = styles.toggle_01;

		GUI.BeginGroup( _rect_window, string.Empty, styles.window );

		GUI.Box( _rect_subLabel, Translator.GetString( "Настройка использования обрезков" ), styles.label_02 );

		GUI.BeginGroup( _rect_MainContainer );

		GUI.Label( _rect_block_01_label, Translator.GetString( "Использовать для настенных и напольных плиток" ), _reserveLabel );
		GUI.Label( _rect_block_03_label, Translator.GetString( "Использовать для декоров" ), _reserveLabel );
		GUI.Label( _rect_block_05_label, Translator.GetString( "Использовать для бордюров" ), _reserveLabel );

		bool _s = false;
		// GUI.Toggle returns the value after any click. The budget is only flagged for
		// recalculation when a value really changes, not on every frame.
		_s = GUI.Toggle( _rect_block_02_toggle, links.budgeter.allowScrapsForFaces, string.Empty, _reserveToggle );
		if (_s != links.budgeter.allowScrapsForFaces) {
			links.budgeter.allowScrapsForFaces = _s;
			links.budgeter.TurnNeedCalculateBudget(true);
		}
		_s = GUI.Toggle( _rect_block_04_toggle, links.budgeter.allowScrapsForDecors, string.Empty, _reserveToggle );
		if (_s != links.budgeter.allowScrapsForDecors) {
			links.budgeter.allowScrapsForDecors = _s;
			links.budgeter.TurnNeedCalculateBudget(true);
		}
		_s = GUI.Toggle( _rect_block_06_toggle, links.budgeter.allowScrapsForBorders, string.Empty, _reserveToggle );
		if (_s != links.budgeter.allowScrapsForBorders) {
			links.budgeter.allowScrapsForBorders = _s;
			links.budgeter.TurnNeedCalculateBudget(true);
		}

		// The inner group is closed before the button is drawn, so the button rect is measured in
		// window coordinates.
		GUI.EndGroup();

		if ( GUI.Button( _rect_mainButton, Translator.GetString( "Сохранить и закрыть" ), styles.standartOrangeButton_02 ) ) {
			links.guiManager.OpenCloseScrapsSettingsWindow( false );
		}

		GUI.EndGroup();
	}
	/// <summary>
	/// Shows an 850x640 window with four toggles in a 2x2 grid that act as a single choice of glue
	/// basis. "Forward" moves on to the glue selector window.
	/// </summary>
	void ShowGlueBasisWindow() {
		bool _fade_isActive = links.guiManager.onShowWaitWindow;

		if ( !_fade_isActive )
			links.guiManager.FadeGUI();

		float _box_width = 850f;

		Rect _rect_window = new Rect( Screen.width * 0.5f - _box_width * 0.5f, Screen.height * 0.5f - 320f, _box_width, 640f );

		GUI.BeginGroup( _rect_window, string.Empty, styles.window );

		Rect _rect_subLabel = new Rect( 120f, 55f, 505f, briefs_height );

		float _block_width = 330f;
		float _block_height = 200f;

		// Blocks 1 and 2 form the left column, one under the other, and blocks 3 and 4 form the
		// right column 30 px further right.
		Rect _rect_block_01 = new Rect (50f, _rect_subLabel.yMax, _block_width, _block_height);
		Rect _rect_block_02 = new Rect (_rect_block_01.xMin, _rect_block_01.yMax, _block_width, _block_height);
		Rect _rect_block_03 = new Rect (_rect_block_01.xMax + 30f, _rect_block_01.yMin, _block_width, _block_height);
		Rect _rect_block_04 = new Rect (_rect_block_03.xMin, _rect_block_02.yMin, _block_width, _block_height);

		Rect _rect_mainButton = new Rect( _rect_window.width - mainButton_width - 5f, _rect_window.height - mainButton_height - 5f, mainButton_width, mainButton_height );

		GUI.Box( _rect_subLabel, Translator.GetString( "Выберите материал укладки плитки" ), styles.label_02 );

		// Each toggle is rebuilt from CurrentGlueBasis every frame. Unchecking the current basis
		// therefore reverts on the next frame, so exactly one toggle shows as on.
		bool _valueToggle_mineral = (links.glueManager.CurrentGlueBasis == GlueBasis.Mineral);
		bool _valueToggle_synth = (links.glueManager.CurrentGlueBasis == GlueBasis.Synth);
		bool _valueToggle_wood = (links.glueManager.CurrentGlueBasis == GlueBasis.Wood);
		bool _valueToggle_custom = (links.glueManager.CurrentGlueBasis == GlueBasis.Custom);
		ShowGlueBasisBlock (_rect_block_01, Translator.GetString ("Минеральное\n(бетон, кирпич, цемент)"), ref _valueToggle_mineral);
		ShowGlueBasisBlock (_rect_block_02, Translator.GetString ("Синтетическое\n(гипс, наливной пол, ГВЛ, ГКЛ)"), ref _valueToggle_synth);
		ShowGlueBasisBlock (_rect_block_03, Translator.GetString ("Деревянное\n(фанера, ДВП, ДСП, OSB)"), ref _valueToggle_wood);
		ShowGlueBasisBlock (_rect_block_04, Translator.GetString ("Нестандартное\n(краска, старая плитки,\nбитумная/полимерная гидроизоляция)"), ref _valueToggle_custom);

		// Only a toggle that has just turned on, and differs from the current basis, sets _set. If
		// several did in one frame, the last one checked wins (mineral, synth, wood, then custom);
		// the Custom default is never applied without _set.
		GlueBasis _newGlueBasis = GlueBasis.Custom; bool _set = false;
		if (_valueToggle_mineral && links.glueManager.CurrentGlueBasis != GlueBasis.Mineral) {
			_newGlueBasis = GlueBasis.Mineral; _set = true;
		}
		if (_valueToggle_synth && links.glueManager.CurrentGlueBasis != GlueBasis.Synth) {
			_newGlueBasis = GlueBasis.Synth; _set = true;
		}
		if (_valueToggle_wood && links.glueManager.CurrentGlueBasis != GlueBasis.Wood) {
			_newGlueBasis = GlueBasis.Wood; _set = true;
		}
		if (_valueToggle_custom && links.glueManager.CurrentGlueBasis != GlueBasis.Custom) {
			_newGlueBasis = GlueBasis.Custom; _set = true;
		}
		if (_set) {
			links.glueManager.CurrentGlueBasis = _newGlueBasis;
		}

		// One click closes this window and opens the glue selector, so the basis is chosen first.
		if ( GUI.Button( _rect_mainButton, Translator.GetString( "Вперёд" ), styles.standartOrangeButton_02 ) ) {
			links.guiManager.OpenCloseGlueBasisWindow( false );
			links.guiManager.OpenCloseGlueSelectorWindow (true);
		}

		GUI.EndGroup();
	}
	/// <summary>
	/// Draws a 30 px toggle whose top is at the block's vertical middle, with the label filling the
	/// rest of the block's width. The ref parameter passes the toggle result back to the caller.
	/// </summary>
	void ShowGlueBasisBlock(Rect block_Rect, string text, ref bool value) {
		Rect _rect_mineralToggle = new Rect (block_Rect.xMin, block_Rect.yMin + block_Rect.height / 2f, 30f, 30f);
		Rect _rect_mineralLabel = new Rect (_rect_mineralToggle.xMax, block_Rect.yMin, block_Rect.width - _rect_mineralToggle.width, block_Rect.height);

		value = GUI.Toggle(_rect_mineralToggle, value, string.Empty, styles.toggle_01);
		GUI.Label(_rect_mineralLabel, text, styles.label_06);
	}

	/// <summary>
	/// Shows an 850x640 window listing one 190 px block per budget tile. A vertical scrollbar
	/// appears once there are more than two tiles.
	/// </summary>
	void ShowGlueSelectorWindow() {
		bool _fade_isActive = links.guiManager.onShowWaitWindow;

		if ( !_fade_isActive )
			links.guiManager.FadeGUI();

		float _box_width = 850f;

		Rect _rect_window = new Rect( Screen.width * 0.5f - _box_width * 0.5f, Screen.height * 0.5f - 320f, _box_width, 640f );

		float _rect_padding = 50f;
		Rect _rect_mainButton = new Rect( _rect_window.width - mainButton_width - 5f, _rect_window.height - mainButton_height - 5f, mainButton_width, mainButton_height );

		int _ticsCount = links.budgeter.budgetTics.Count;

		float _rect_countBoxBlock_height = 190f;

		int _showTiles_maxCount_inWindow = 2;

		Rect _rect_tilesTitle = new Rect (_rect_padding, 20f, _rect_window.width - _rect_padding * 2f, _rect_mainButton.yMin - 20f - 20f);
		Rect _rect_showRecommendationGlue = new Rect (_rect_tilesTitle.xMin, _rect_tilesTitle.yMax + 20f, 450f, 30f);

		// Unlike the group-relative rects, glueSelectorArea_rect is stored in screen coordinates
		// by adding the window's origin, and it is rewritten every frame.
		glueSelectorArea_rect = new Rect( _rect_window.xMin + _rect_tilesTitle.xMin, _rect_window.yMin + _rect_tilesTitle.yMin, _rect_tilesTitle.width, _rect_tilesTitle.height );
		bool _scrollbarActive = false;
		if ( _ticsCount > _showTiles_maxCount_inWindow )
			_scrollbarActive = true;

		float _scrollValue = 0f;
		if ( _scrollbarActive ) {
			// The scroll range is total content height minus visible height, and
			// glueSelector_scrollValue is used as a fraction of that range. For example, 3 tiles
			// in a 400 px area give a range of 170, so a fraction of 0.5 scrolls 85 px.
			float _scrollMaxValue = _rect_countBoxBlock_height * _ticsCount - _rect_tilesTitle.height;
			_scrollValue = glueSelector_scrollValue * _scrollMaxValue;
			_scrollValue = Mathf.Clamp( _scrollValue, 0f, _scrollMaxValue );

			if (Input.GetKeyDown (KeyCode.J))
				Debug.Log (_scrollMaxValue + " / " + _scrollValue);
		}

		// The scrollbar sits at the right edge of the list group and spans its full height.
		Rect _rect_scrollbar = new Rect( _rect_tilesTitle.width - standartScrollbar_width, 0f, standartScrollbar_width, _rect_tilesTitle.height );

		GUI.BeginGroup( _rect_window, string.Empty, styles.window );

		GUI.BeginGroup( _rect_tilesTitle );

		if ( _scrollbarActive )
			ShowVerticalScrollbar( _rect_scrollbar, ref glueSelector_scrollValue, links.guiManagerGeneral.scrollValue_min, links.guiManagerGeneral.scrollValue_max );

		for ( int _ticIndex = 0; _ticIndex < _ticsCount; _ticIndex++ ) {
			UsedTic _budgetTic = links.budgeter.budgetTics [_ticIndex];

			// Each block is placed at index times 190, minus the scroll offset. The enclosing
			// group clips the parts that fall outside the visible list.
			Rect _rect_block_tileTitle = new Rect( 0f, ( _rect_countBoxBlock_height * _ticIndex ) - _scrollValue, _rect_window.width - _rect_padding * 2f, _rect_countBoxBlock_height );

			ShowGlueSelectorBlockA (_budgetTic, _rect_block_tileTitle);
		}

		GUI.EndGroup();

		// This note is drawn after the list group is closed, so its rect is in window coordinates,
		// 20 px below the list area.
		GUI.Label( _rect_showRecommendationGlue, Translator.GetString( "Расчеты действительны только для ровных стен" ), styles.label_02 );

		if ( GUI.Button( _rect_mainButton, Translator.GetString( "Сохранить и закрыть" ), styles.standartOrangeButton_02 ) ) {
			links.guiManager.OpenCloseGlueSelectorWindow( false );
		}

		GUI.EndGroup();
	}
	/// <summary>
	/// Draws one tile's glue block: a title with the tile name, a row of glue options, then either
	/// the required glue amount with arrows or a "no glue chosen" label.
	/// </summary>
	void ShowGlueSelectorBlockA(UsedTic budgetTic, Rect block_Rect) {
		List<Glue> glueOptions = budgetTic.tic.AllowedGlues;

		GUI.BeginGroup (block_Rect);

		float _offset = 100f;

		Rect _rect_left_label = new Rect (0f, 0f, 300f, 20f);
		Rect _rect_left_label_01 = new Rect (_rect_left_label.xMin, _rect_left_label.yMax, _rect_left_label.width, 20f);
		// The options are placed in one horizontal row, 100 px each at x = 100 * index, with no
		// wrapping.
		for (int _glueIndex = 0; _glueIndex < glueOptions.Count; _glueIndex++) {
			float _rect_blockWidth = 100f;
			Rect _rect_glueOptionBlock = new Rect (_rect_blockWidth * _glueIndex, _rect_left_label_01.yMax + 10f, _rect_blockWidth, _offset);
			ShowGlueSelectorBlockB (budgetTic, glueOptions [_glueIndex], _rect_glueOptionBlock);
		}

		// The amount row starts 160 px from the block top: two 20 px title lines, the 100 px
		// option row and a 20 px gap.
		Rect _rect_right_label = new Rect (_rect_left_label.xMin, _rect_left_label_01.yMax + _offset + 20f, 240f, 30f);
		Rect _rect_rigth_inputField = new Rect (_rect_right_label.xMax + 35f + 5f, _rect_right_label.yMin - 6f, 140f, _rect_right_label.height);
		Rect _rect_rigth_arrowLeft = new Rect( _rect_rigth_inputField.xMin - 35f, _rect_rigth_inputField.yMin, 35f, _rect_rigth_inputField.height);
		Rect _rect_rigth_arrowRight = new Rect( _rect_rigth_inputField.xMax, _rect_rigth_inputField.yMin, _rect_rigth_arrowLeft.width, _rect_rigth_arrowLeft.height);
		Rect _rect_rigth_label = new Rect (_rect_rigth_arrowRight.xMax + 5f, _rect_right_label.yMin, 200f, _rect_right_label.height);

		GUI.Label (_rect_left_label, Translator.GetString ("Клея, подходящие для плитки"), styles.label_02);
		GUI.Label (_rect_left_label_01, " «" + budgetTic.tic.ticName + "»", styles.label_18);

		// The amount row appears only after a glue has been chosen. The arrows call DecreaseCount
		// and IncreaseCount on the tile's BudgetGlue, which sets the allowed range.
		if (budgetTic.tic.GlueSelected) {
			GUI.Label (_rect_right_label, Translator.GetString ("Для вашего проекта нужно"), styles.label_02);

			GUI.Label (_rect_rigth_label, Translator.GetString ("клея") + " «" + budgetTic.tic.BudgetGlue.glue.article + "»", styles.label_02);

			GUI.Label (_rect_rigth_inputField, budgetTic.tic.BudgetGlue.countBoxes.ToString ("f0") + " " + Translator.GetString ("уп."), styles.textField);
			if (GUI.Button (_rect_rigth_arrowLeft, string.Empty, styles.textFieldArrowLeft_02)) {
				budgetTic.tic.BudgetGlue.DecreaseCount ();
			}
			if (GUI.Button (_rect_rigth_arrowRight, string.Empty, styles.textFieldArrowRight_02)) {
				budgetTic.tic.BudgetGlue.IncreaseCount ();
			}
		} else {
			GUI.Label (_rect_right_label, Translator.GetString ("Клей не выбран"), styles.label_02);
		}

		GUI.EndGroup();
	}
	/// <summary>
	/// Draws one glue option as an invisible button covering the whole block, with the image and a
	/// title strip drawn over it. A click selects that glue for the tile through glueManager.
	/// </summary>
	void ShowGlueSelectorBlockB(UsedTic budgetTic, Glue glue, Rect block_Rect) {
		GUI.BeginGroup (block_Rect);

		// The title is the article, then the price rounded to a whole number, then a per-pack
		// currency suffix.
		string _buttonTitle = glue.article + "\n" + glue.price.ToString ("f0") + Translator.GetString (" руб./уп.");

		float _titleHeight = 33f;

		Rect _rect_mainButton = new Rect (0f, 0f, block_Rect.width, block_Rect.height);
		Rect _rect_image = new Rect (0f, 0f, block_Rect.width, block_Rect.height - _titleHeight);
		Rect _rect_title = new Rect (0f, _rect_image.yMax, _rect_image.width, _titleHeight);

		// The button is drawn first with GUIStyle.none, so it takes clicks while the image and
		// title are drawn on top of it.
		if (GUI.Button(_rect_mainButton, string.Empty, GUIStyle.none)) {
			links.glueManager.SelectGlueForBudgetTic (budgetTic, glue);
		}
		// The implicit bool check on a Unity Texture is false for a null texture, and then an
		// empty box stands in for the image.
		if (glue.image)
			GUI.DrawTexture (_rect_image, glue.image, ScaleMode.StretchToFill);
		else
			GUI.Box (_rect_image, string.Empty);

		GUI.Box (_rect_title, _buttonTitle, styles.label_18);

		GUI.EndGroup();
	}
}
