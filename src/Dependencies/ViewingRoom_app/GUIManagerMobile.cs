/*
 * Draws parts of the mobile collection editor with Unity's immediate-mode GUI: one editable row of
 * the edit-collection table for each tile, a window for picking images fetched from the web, and a
 * camera-capture window. Each method rebuilds its rects on every call from links.guiManager.ratio
 * and orientation, draws through links.guiManagerGeneral, and passes clicks to the *_Click
 * handlers of this partial class. The table row also reads back touch-keyboard edits and writes
 * name, size, price and box values into its TileInCollection, but only while
 * links.parser.onApplyCollections is false. The shared field lastTimeSizeChangedByButtons
 * throttles the size stepper buttons across every row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour {

	/// <summary>
	/// Draws one table row for _tic at _row_yMin in three columns: icon, name, type and duplicate
	/// on the left; price, box values and apply-price in the middle; height and width with steppers
	/// and apply-size on the right. It then copies any edited values back into _tic. _displayedTics
	/// is passed only to the apply-to-type handlers. _rowIndex is shown as a "1. " style prefix in
	/// horizontal layout. A null tile draws nothing.
	/// </summary>
	private void ShowEditCollectionTableRow(float _row_yMin, TileInCollection _tic, Rect _area_rect, float _row_height, List<TileInCollection> _displayedTics, float _rowIndex) {
		if (_tic == null) {
			return;
		}
		
		// The two fixed columns scale with ratio and are wider in horizontal orientation. The left
		// column takes whatever width remains.
		float rightWidth = 0;
		float middleWidth = 0;
		if (links.guiManager.orientation == Orientation.Horizontal) {
			rightWidth = 320 * links.guiManager.ratio;
			middleWidth = 325 * links.guiManager.ratio;
		} else {
			rightWidth = 260 * links.guiManager.ratio;
			middleWidth = 260 * links.guiManager.ratio;
		}
		// Example at ratio 1, horizontal, with a 1500 px area: 1500 - 320 - 325 leaves 855 px for
		// the left column.
		float leftWidth = _area_rect.width - rightWidth - middleWidth;
		
		string ticName = string.Empty;
		string ticHeight = string.Empty;
		string ticWidth = string.Empty;
		string ticPrice = string.Empty;
		string countInBox = string.Empty;
		string areaInBox = string.Empty;
		
		// Working copy of the size in metres (x = width, y = height). Index 2 is the minimum
		// seconds between stepper changes and index 3 is the step, here 0.01 m (10 mm) per click.
		// The steppers edit only this copy; _tic.ticSize changes only in the write-back at the
		// end.
		float[] attributes = new float[] { _tic.ticSize.x, _tic.ticSize.y, 0.1f, 0.01f };
		bool onKeyboardInput = false;
		
		float offset = 23*links.guiManager.ratio;
		float largeOffset = 13*links.guiManager.ratio;
		
		//SETUP RECTS
		Rect leftArea_rect = new Rect(0, _row_yMin, leftWidth, _row_height);
		// The middle rect takes rightWidth and the right rect takes middleWidth. Both are 260 in
		// vertical layout and differ by 5 px in horizontal.
		Rect middleArea_rect = new Rect(leftArea_rect.xMax, _row_yMin, rightWidth, _row_height);
		Rect rightArea_rect = new Rect(middleArea_rect.xMax, _row_yMin, middleWidth, _row_height);
		// One-pixel separator along the bottom edge of the row, spanning all three columns.
		Rect line_rect = new Rect(leftArea_rect.xMin, leftArea_rect.yMax-1, rightArea_rect.xMax-leftArea_rect.xMin, 1);
		
		GUI.DrawTexture(line_rect, guitextures.underline_black);
		
		float offsetForTileIcon = _row_height-offset*2;
		float icon_width = links.guiManager.orientation == Orientation.Horizontal ? 195*links.guiManager.ratio : 150*links.guiManager.ratio;
		Rect ticIcon_rect = new Rect(leftArea_rect.xMin, _row_yMin+offset, icon_width, offsetForTileIcon);
		// Falls back to the parser's default tile texture when the tile has no vertical texture,
		// so DrawTexture always gets a texture.
		Texture2D tileIconTexture = _tic != null && _tic.ticTexture_vertical != null ? _tic.ticTexture_vertical : links.parser.tileTextureDefault;
		GUI.DrawTexture(ticIcon_rect, tileIconTexture, ScaleMode.ScaleToFit);
		// The delete and edit buttons are pinned to opposite corners of the rect that
		// GetRealIconRect returns for this icon rect and texture, not to the full ticIcon_rect.
		Rect realIconRect = GetRealIconRect(ticIcon_rect, tileIconTexture);
		
		Rect deleteButton_rect = new Rect(realIconRect.xMin, realIconRect.yMin, 45*links.guiManager.ratio, 45*links.guiManager.ratio);
		if (links.guiManagerGeneral.ShowButton(deleteButton_rect, guitextures.editCollection_deleteIcon, styles.standartButton_06)) {
			EditCollectionTableRow_DeleteButton_Click(_tic);
		}
		
		Rect editButton_rect = new Rect(realIconRect.xMax-45*links.guiManager.ratio, realIconRect.yMax-45*links.guiManager.ratio, 45*links.guiManager.ratio, 45*links.guiManager.ratio);
	    // When the mobile build is not Activated, the && short-circuits, so the change-photo
	    // button is not even drawn.
	    if (links.general.activationState_mobile == ActivationState.Activated && links.guiManagerGeneral.ShowButton(editButton_rect, guitextures.editCollection_editIcon, styles.standartButton_01)) {
			EditCollectionTableRow_ChangePhotoButton_Click(_tic);
		}
		
		float typeComboboxWidth = links.guiManager.orientation == Orientation.Horizontal ? 195*links.guiManager.ratio : 90*links.guiManager.ratio;
		Rect nameArea_rect = new Rect(ticIcon_rect.xMax+largeOffset, _row_yMin+offset, (leftArea_rect.xMax-ticIcon_rect.xMax-largeOffset), _row_height-offset*2);
		Rect typeLabel_rect = new Rect(nameArea_rect.xMin+links.guiManagerGeneral.standartOffset_02, nameArea_rect.yMax-75*links.guiManager.ratio, 100*links.guiManager.ratio, 65*links.guiManager.ratio);
		// The combobox is at most 330*ratio wide and shrinks to fit before the duplicate button
		// and its spacing. The clamp keeps the width from going negative on narrow rows.
		Rect comboBox_01_rect = new Rect(typeLabel_rect.xMax, typeLabel_rect.yMin, Mathf.Clamp((330*links.guiManager.ratio), 0, (leftArea_rect.xMax-typeLabel_rect.xMax-links.guiManagerGeneral.standartOffset_03*2-typeComboboxWidth)), typeLabel_rect.height);
		// The name field fills the name area down to the top of the type label.
		Rect namefield_rect = new Rect(nameArea_rect.xMin, nameArea_rect.yMin, nameArea_rect.width, (typeLabel_rect.yMin-nameArea_rect.yMin));
		Rect copyButton_rect = new Rect(comboBox_01_rect.xMax+links.guiManagerGeneral.standartOffset_03, comboBox_01_rect.yMin, typeComboboxWidth, typeLabel_rect.height);
		
		ticName = _tic.ticName;
		
		GUI.DrawTexture(nameArea_rect, guitextures.editCollection_ticName_background, ScaleMode.StretchToFill);
		// The row number appears only in horizontal layout. Tapping the name hands off to the name
		// click handler, and the edit itself comes back through the touch-keyboard check below.
		if (links.guiManagerGeneral.ShowButton(namefield_rect, null, (links.guiManager.orientation == Orientation.Horizontal ? (_rowIndex+1) + ". " : string.Empty) + _tic.ticName, null, "646464", 50, TextAnchor.UpperLeft, true, default(Rect), new Rect(links.guiManagerGeneral.standartOffset_02, links.guiManagerGeneral.standartOffset_02, namefield_rect.width-links.guiManagerGeneral.standartOffset_02*2, namefield_rect.height-links.guiManagerGeneral.standartOffset_02*2))) {
			EditCollectionTableRow_TicName_Click(_tic);
		}
		// The keyboard id includes editorID, so each row's name edit is tracked on its own. When
		// input arrives, ticName is updated by ref, the image path is recomputed, and the current
		// vertical texture is saved there as PNG.
		onKeyboardInput = links.guiManagerGeneral.CheckTouchScreenKeyboard(string.Format("editCollection_ticName_{0}", _tic.editorID), ref ticName, false);
		if (onKeyboardInput) {
			_tic.imageEdited = true;
			_tic.ticImageUri = links.parser.GetPathTicImage(_tic, true);
			
			// Uses Unity's object-to-bool conversion, so a destroyed or missing texture skips the
			// write.
			if (_tic.ticTexture_vertical) {
				Tools.WriteAllBytes(_tic.ticImageUri, _tic.ticTexture_vertical.EncodeToPNG());
			}
		}
		
		links.guiManagerGeneral.ShowLabel(typeLabel_rect, Translator.GetString("Тип")+":", "434343", 40, TextAnchor.MiddleLeft);
		
		// Greys out and disables the duplicate button while the mobile editor password setting is
		// on and the entered password does not match. The returned state must be handed back to
		// EnableGUI.
		GUIState guiState = links.guiManager.DisableGUI(links.settingsManager.allowPasswordForMobileCollectionEditor && links.settingsManager.enteredDalrodorPassword != links.general.mobileEditor_password, links.guiManager.fadeColor_02);
	    if (links.guiManagerGeneral.ShowButton(copyButton_rect, links.guiManager.orientation == Orientation.Horizontal ? Translator.GetString("Дублировать") : Translator.GetString("Дубл."), styles.standartButton_01, "ffffff", links.guiManager.orientation == Orientation.Horizontal ? 30 : 24, TextAnchor.MiddleCenter)) {
			EditCollectionTableRow_TicCopyButton_Click(_tic);
		}
		// Restores the GUI state saved above, so later controls in the row stay interactive.
		links.guiManager.EnableGUI(guiState);

		// Records this row's combobox rect in a list that outlives this call.
		comboboxes_editCollection_01_rects.Add(comboBox_01_rect);
		
		Rect mainRect_main = new Rect(middleArea_rect.xMin + largeOffset, _row_yMin + offset, middleArea_rect.width - largeOffset*2, 60 * links.guiManager.ratio);
		Rect mainRect = new Rect(mainRect_main.xMin, mainRect_main.yMax + largeOffset, mainRect_main.width, 50 * links.guiManager.ratio);
		// Two decimals, for example 12.5 becomes "12.50". The same string is parsed back into
		// _tic.ticPrice in the write-back.
		ticPrice = _tic.ticPrice.ToString("f2");
		if (links.guiManagerGeneral.ShowButton(mainRect_main, ticPrice + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), null, "2a80b9", 40, TextAnchor.UpperCenter)) {
			EditCollectionTableRow_TicPrice_Click(_tic);
		}
		// The return value is ignored here. An edit matters only through ticPrice, which is read
		// back at the end.
		links.guiManagerGeneral.CheckTouchScreenKeyboard(string.Format("editCollection_ticPrice_{0}", _tic.editorID), ref ticPrice, false);
		links.guiManagerGeneral.DrawDottedUnderline(mainRect_main);

		comboboxes_editCollection_02_rects.Add(mainRect);
		
		Rect countInBoxLabel_rect = new Rect(mainRect.xMin, mainRect.yMax + largeOffset, mainRect.width, 40 * links.guiManager.ratio);
		Rect countInBoxRect_main = new Rect(countInBoxLabel_rect.xMin, countInBoxLabel_rect.yMax + largeOffset, mainRect_main.width, mainRect.height);
		Rect countInBoxRect = new Rect(countInBoxRect_main.xMin, countInBoxRect_main.yMax + largeOffset, countInBoxRect_main.width, countInBoxRect_main.height);
		// The count and area per box fields are shown only for tiles priced by the box. Otherwise
		// countInBox and areaInBox stay empty strings and their conversion at the end runs inside
		// a try/catch.
		if (string.Equals(_tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box))) {
			links.guiManagerGeneral.ShowLabel(countInBoxLabel_rect, Translator.GetString("Кол-во в кор."), null, null, "646464", 30, TextAnchor.UpperLeft, false);
			
			countInBox = _tic.ticCountInBox.ToString();
			if (links.guiManagerGeneral.ShowButton(countInBoxRect_main, countInBox + " " + UnitsManager.GetUnitStringByEnum(Units.pcs), null, "2a80b9", 40, TextAnchor.UpperCenter)) {
				EditCollectionTableRow_TicCountInBox_Click(_tic);
			}
			links.guiManagerGeneral.CheckTouchScreenKeyboard(string.Format("editCollection_ticCountInBox_{0}", _tic.editorID), ref countInBox, false);
			links.guiManagerGeneral.DrawDottedUnderline(countInBoxRect_main);
			
			areaInBox = _tic.ticAreaInBox.ToString("f2");
			if (links.guiManagerGeneral.ShowButton(countInBoxRect, areaInBox + " " + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft), null, "2a80b9", 40, TextAnchor.UpperCenter)) {
				EditCollectionTableRow_TicAreaInBox_Click(_tic);
			}
			links.guiManagerGeneral.CheckTouchScreenKeyboard(string.Format("editCollection_ticAreaInBox_{0}", _tic.editorID), ref areaInBox, false);
			links.guiManagerGeneral.DrawDottedUnderline(countInBoxRect);
		} else {
			// Without box fields, this collapses the box block onto mainRect, so the apply-price
			// button sits directly below it.
			countInBoxRect = new Rect(mainRect);
		}
		
		Rect copyToAllButton_rect = new Rect(mainRect.xMin, countInBoxRect.yMax + largeOffset, mainRect.width, 70 * links.guiManager.ratio);
		
		if (links.guiManagerGeneral.ShowButton(copyToAllButton_rect, links.guiManager.orientation == Orientation.Horizontal ? Translator.GetString("Применить цену ко всем\nплиткам такого типа") : Translator.GetString("Применить ко всем\nплиткам такого типа"), styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter)) {
		    EditCollectionTableRow_ApplyPriceToTypeButton_Click(_tic, _displayedTics);
		}
		
		//SECOND ROW
		
		float arrowsButtons_width = 75*links.guiManager.ratio;
		
		Rect ticLabel_rect;
		Rect ticWidthLabel_rect;
		Rect plusButton_01_rect;
		Rect minusButton_01_rect;
		Rect ticWidthLabel_02_rect;
		Rect plusButton_02_rect;
		Rect minusButton_02_rect;
		Rect plusButton_02_rect_02;
		
		int font_size_m = 40;
		
		// Fractional imperial labels are longer, so the size labels use font 22 instead of 40.
		if (General.measurementSystem == MeasurementSystem.ImperialFractal)
		{
			font_size_m = 22;
		}
		
		// Horizontal layout puts the height and width side by side with steppers below. Vertical
		// layout stacks height above width, with steppers to the right of each.
		if (links.guiManager.orientation == Orientation.Horizontal) {
			ticLabel_rect = new Rect(rightArea_rect.xMin+largeOffset, _row_yMin+offset, rightArea_rect.width/2-arrowsButtons_width, mainRect_main.height);
			ticWidthLabel_rect = new Rect(ticLabel_rect.xMax, ticLabel_rect.yMin + 5*links.guiManager.ratio, arrowsButtons_width, ticLabel_rect.height);
			plusButton_01_rect = new Rect(ticLabel_rect.xMin, mainRect.yMin, 50*links.guiManager.ratio, 50*links.guiManager.ratio);
			minusButton_01_rect = new Rect(plusButton_01_rect.xMax+largeOffset, plusButton_01_rect.yMin, plusButton_01_rect.width, plusButton_01_rect.height);
			
			ticWidthLabel_02_rect = new Rect(ticWidthLabel_rect.xMax, ticLabel_rect.yMin, rightArea_rect.width/2-arrowsButtons_width, mainRect_main.height);
			plusButton_02_rect = new Rect(ticWidthLabel_02_rect.xMax, ticWidthLabel_rect.yMin, arrowsButtons_width, ticWidthLabel_02_rect.height);
			minusButton_02_rect = new Rect(ticWidthLabel_02_rect.xMin, plusButton_01_rect.yMin, plusButton_01_rect.width, plusButton_01_rect.height);
			plusButton_02_rect_02 = new Rect(minusButton_02_rect.xMax+largeOffset, minusButton_02_rect.yMin, plusButton_01_rect.width, plusButton_01_rect.height);
		} else {
			ticLabel_rect = new Rect(rightArea_rect.xMin, _row_yMin+offset, 95*links.guiManager.ratio, mainRect_main.height);
			ticWidthLabel_rect = new Rect(ticLabel_rect.xMin, ticLabel_rect.yMax, arrowsButtons_width, 40*links.guiManager.ratio);
			plusButton_01_rect = new Rect(ticLabel_rect.xMax+links.guiManagerGeneral.standartOffset_01, ticLabel_rect.yMin, 60*links.guiManager.ratio, 60*links.guiManager.ratio);
			minusButton_01_rect = new Rect(plusButton_01_rect.xMax+largeOffset, plusButton_01_rect.yMin, plusButton_01_rect.width, plusButton_01_rect.height);
			
			ticWidthLabel_02_rect = new Rect(ticLabel_rect.xMin, ticLabel_rect.yMax+links.guiManagerGeneral.standartOffset_01, ticLabel_rect.width, mainRect_main.height);
			plusButton_02_rect = new Rect(ticWidthLabel_02_rect.xMin, ticWidthLabel_02_rect.yMax, arrowsButtons_width, ticWidthLabel_rect.height);
			minusButton_02_rect = new Rect(ticWidthLabel_02_rect.xMax+links.guiManagerGeneral.standartOffset_01, ticWidthLabel_02_rect.yMin, plusButton_01_rect.width, plusButton_01_rect.height);
			plusButton_02_rect_02 = new Rect(minusButton_02_rect.xMax+largeOffset, minusButton_02_rect.yMin, plusButton_01_rect.width, plusButton_01_rect.height);
		}
		
		onKeyboardInput = false;
		// Metres to whole millimetres as text, for example 0.6 becomes "600". The label then shows
		// that length in inches through UnitsManager.
		ticHeight = (attributes[1]*1000).ToString("f0");
		float ticHeight_inch = (UnitsManager.GetLength_from_mm(Tools.TrimStringToFloat_float(ticHeight), Units.inch));
		string ticHeightLabel = UnitsManager.GetStringFromFloat(ticHeight_inch, 0, 2, 32);
		if (links.guiManagerGeneral.ShowButton(ticLabel_rect, ticHeightLabel, null, "2a80b9", font_size_m, TextAnchor.MiddleLeft)) {
			EditCollectionTableRow_TicHeight_Click(_tic, ticHeightLabel);
		}
		// A keyboard edit arrives in inches in ticHeightLabel and is converted back to millimetres
		// in ticHeight.
		onKeyboardInput = links.guiManagerGeneral.CheckTouchScreenKeyboard(string.Format("editCollection_ticSizeY_{0}", _tic.editorID), ref ticHeightLabel, false);
		links.guiManagerGeneral.DrawDottedUnderline(ticLabel_rect);
		if (onKeyboardInput) {
			// The unformatted millimetre string is trimmed to "f0" and rounded in the write-back.
			ticHeight = (UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(ticHeightLabel), Units.mm)).ToString();
		}
		if (links.guiManager.orientation == Orientation.Horizontal) {
			links.guiManagerGeneral.ShowLabel(ticWidthLabel_rect, UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch), "919191", 36, TextAnchor.UpperLeft);
		}
		
		// Only the button drawn at plusButton_01_rect (minus icon) lowers the height. It acts only
		// when more than attributes[2] (0.1 s) of real time has passed since the last stepper
		// change in any row. Example: 0.60 m becomes 0.59 m, and ticHeight becomes "590".
		if (links.guiManagerGeneral.ShowButton(plusButton_01_rect, guitextures.minusIcon, styles.standartButton_01, true) && Time.realtimeSinceStartup - lastTimeSizeChangedByButtons > attributes[2]) {
			attributes[1] -= attributes[3];
			lastTimeSizeChangedByButtons = Time.realtimeSinceStartup;
			ticHeight = (attributes[1]*1000).ToString("f0");
		}
		
		// Same throttle. Adds one 10 mm step to the working height.
		if (links.guiManagerGeneral.ShowButton(minusButton_01_rect, guitextures.plusIcon, styles.standartButton_01, true) && Time.realtimeSinceStartup - lastTimeSizeChangedByButtons > attributes[2]) {
			attributes[1] += attributes[3];
			lastTimeSizeChangedByButtons = Time.realtimeSinceStartup;
			ticHeight = (attributes[1]*1000).ToString("f0");
		}
		
		onKeyboardInput = false;
	    // Width follows the same flow as height: millimetre string, inch label, keyboard edit back
	    // to millimetres.
	    ticWidth = (attributes[0]*1000).ToString("f0");
	    float ticWidth_inch = (UnitsManager.GetLength_from_mm(Tools.TrimStringToFloat_float(ticWidth), Units.inch));
	    string ticWidthLabel_string = UnitsManager.GetStringFromFloat(ticWidth_inch, 0, 2, 32);
		if (links.guiManagerGeneral.ShowButton(ticWidthLabel_02_rect, ticWidthLabel_string.ToString(), null, "2a80b9", font_size_m, TextAnchor.MiddleLeft)) {
			EditCollectionTableRow_TicWidth_Click(_tic, ticWidthLabel_string);
		}
		onKeyboardInput = links.guiManagerGeneral.CheckTouchScreenKeyboard(string.Format("editCollection_ticSizeX_{0}", _tic.editorID), ref ticWidthLabel_string, false);
		links.guiManagerGeneral.DrawDottedUnderline(ticWidthLabel_02_rect);
		if (onKeyboardInput) {
			ticWidth = (UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(ticWidthLabel_string),Units.mm)).ToString();
		}
		if (links.guiManager.orientation == Orientation.Horizontal) {
			links.guiManagerGeneral.ShowLabel(plusButton_02_rect, UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch), "919191", 36, TextAnchor.UpperLeft);
		}
		
		// Width steppers share the same time gate and step size as the height steppers.
		if (links.guiManagerGeneral.ShowButton(minusButton_02_rect, guitextures.minusIcon, styles.standartButton_01, true) && Time.realtimeSinceStartup - lastTimeSizeChangedByButtons > attributes[2]) {
			attributes[0] -= attributes[3];
			lastTimeSizeChangedByButtons = Time.realtimeSinceStartup;
			ticWidth = (attributes[0]*1000).ToString("f0");
		}
		
		if (links.guiManagerGeneral.ShowButton(plusButton_02_rect_02, guitextures.plusIcon, styles.standartButton_01, true) && Time.realtimeSinceStartup - lastTimeSizeChangedByButtons > attributes[2]) {
			attributes[0] += attributes[3];
			lastTimeSizeChangedByButtons = Time.realtimeSinceStartup;
			ticWidth = (attributes[0]*1000).ToString("f0");
		}
		
		// Placed below the steppers in horizontal layout and below the width field in vertical
		// layout. It spans to the right edge of the row.
		Rect copyToAll_rect = new Rect(ticLabel_rect.xMin, links.guiManager.orientation == Orientation.Horizontal ? plusButton_01_rect.yMax+largeOffset : ticWidthLabel_02_rect.yMax+largeOffset, rightArea_rect.xMax-ticLabel_rect.xMin, copyToAllButton_rect.height);
		if (links.guiManagerGeneral.ShowButton(copyToAll_rect, links.guiManager.orientation == Orientation.Horizontal ? Translator.GetString("Применить размер ко всем\nплиткам такого типа") : Translator.GetString("Применить ко всем\nплиткам такого типа"), styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter)) {
			EditCollectionTableRow_ApplySizeToTypeButton_Click(_tic, _displayedTics);
		}

		// Write-back runs every time the row is drawn, unless collections are being applied. Each
		// string is normalised first, then parsed into the tile.
		if (!links.parser.onApplyCollections && _tic != null) {
			ticHeight = Tools.TrimStringToFloat(ticHeight, "f0");
			ticWidth = Tools.TrimStringToFloat(ticWidth, "f0");
			ticPrice = Tools.TrimStringToFloat(ticPrice, "f2");
			countInBox = Tools.TrimStringToFloat(countInBox, "f0");
			areaInBox = Tools.TrimStringToFloat(areaInBox, "f2");
			
			// Order matters here: make the name unique within the edited collection, strip the
			// editor's disabled characters, then trim and remove tabs and line breaks. The result
			// becomes both ticName and ticID.
			ticName = links.parser.GetUniqueTicName(_tic, ticName, links.collectionEditor.collectionForEditCollectionWindow.tics);
			ticName = Tools.RemoveDisabledCharsInString(ticName, links.collectionEditor.disabledCharsForNames);
			ticName = ticName.Trim().Replace("\t", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty);
			try {
				_tic.ticName = ticName;
				_tic.ticID = _tic.ticName;
			} catch {
					
			}
			
			// Imperial input converted from inches rarely lands on exact millimetres. A changed
			// size is therefore snapped to an existing size of another tile in the collection when
			// the two are within e (0.005 m) by Tools.Apr.
			if (General.measurementSystem == MeasurementSystem.ImperialDecimal || General.measurementSystem == MeasurementSystem.ImperialFractal) {
				float e = 0.005f;
				
				try {
					// Example: ticHeight "600" gives 0.6 m. If Tools.Apr_01 reports it differs
					// from the current height and another tile has 0.6 within tolerance, that
					// tile's exact value is used.
					float temp = Mathf.Round(Convert.ToSingle(ticHeight)) / 1000;
					if (!Tools.Apr_01(temp, _tic.ticSize.y)) {
						// Skips the tile itself, checks each other tile's height before its width,
						// and stops at the first match. With no match, the rounded value is kept.
						foreach (TileInCollection tic in links.collectionEditor.collectionForEditCollectionWindow.tics) {
							if (tic == _tic) {
								continue;
							}
							if (Tools.Apr(temp, tic.ticSize.y, e)) {
								temp = tic.ticSize.y;
								break;
							} else {
								if (Tools.Apr(temp, tic.ticSize.x, e)) {
									temp = tic.ticSize.x;
									break;
								}
							}
						}
						_tic.ticSize.y = temp;
					}
				} catch {
				
				}
				
				try {
					// Width mirrors the height case, checking another tile's width before its
					// height.
					float temp2 = Mathf.Round(Convert.ToSingle(ticWidth)) / 1000;
					if (!Tools.Apr_01(temp2, _tic.ticSize.x)) {
						foreach (TileInCollection tic in links.collectionEditor.collectionForEditCollectionWindow.tics) {
							if (tic == _tic) {
								continue;
							}
							if (Tools.Apr(temp2, tic.ticSize.x, e)) {
								temp2 = tic.ticSize.x;
								break;
							} else {
								if (Tools.Apr(temp2, tic.ticSize.y, e)) {
									temp2 = tic.ticSize.y;
									break;
								}
							}
						}
						_tic.ticSize.x = temp2;
					}
				} catch {
				
				}
			} else {
				// Metric input is used as entered, rounded to whole millimetres, and assigned only
				// when Tools.Apr_01 reports it differs from the current value.
				float tempSize = Mathf.Round(Convert.ToSingle(ticHeight)) / 1000;
				if (!Tools.Apr_01(tempSize, _tic.ticSize.y)) {
					_tic.ticSize.y = tempSize;
				}

				tempSize = Mathf.Round(Convert.ToSingle(ticWidth)) / 1000;
				if (!Tools.Apr_01(tempSize, _tic.ticSize.x)) {
					_tic.ticSize.x = tempSize;
				}
			}
				
			// A parse failure only prints the message, and the previous price stays.
			try {
				_tic.ticPrice = Convert.ToSingle(ticPrice);
			} catch (Exception e) {
				print("Exception on convert: " + e.Message);
			}
				
			// The count is parsed as a float and rounded, so "12.0" becomes 12. If the count fails
			// to parse, areaInBox is not assigned either.
			try {
				_tic.ticCountInBox = Mathf.RoundToInt(Convert.ToSingle(countInBox));
				_tic.ticAreaInBox = Convert.ToSingle(areaInBox);
			} catch (Exception e) {
				print("Exception on convert: " + e.Message);
			}
		}
	}
	
	/// <summary>
	/// Draws a near-full-screen modal grid of links.webParser.images with scroll arrows. Each cell
	/// has a crop button and is clickable for selection. Done is offered only when not changing a
	/// single tile's photo.
	/// </summary>
	private void ShowValidateImagesFromWebWindow() {
		float leftMargin = 70 * links.guiManager.ratio;
		float offsetForHeader = 50 * links.guiManager.ratio;
		float offsetForScrollbar = 12 * links.guiManager.ratio;
		float windowWidth_temp = Screen.width - 140 * links.guiManager.ratio;
		float windowHeight_temp = Screen.height - 100 * links.guiManager.ratio;
		
		// Centered, with 70*ratio margins left and right and 50*ratio top and bottom. Kept in a
		// field rather than a local.
		validateImagesWindow_rect = new Rect(Screen.width /2f - windowWidth_temp/2, Screen.height/2f - windowHeight_temp/2, windowWidth_temp, windowHeight_temp);
		Rect titleArea_rect = new Rect(0, 0, windowWidth_temp, links.guiManager.orientation == Orientation.Horizontal ? 150*links.guiManager.ratio : 200*links.guiManager.ratio);
		Rect doneButton_rect = new Rect(windowWidth_temp-links.guiManagerGeneral.standartButton_width_01-leftMargin, windowHeight_temp-links.guiManagerGeneral.standartButton_height_01-offsetForHeader,
			links.guiManagerGeneral.standartButton_width_01,
			links.guiManagerGeneral.standartButton_height_01);
		Rect cancelButton_rect = new Rect(leftMargin, doneButton_rect.yMin, doneButton_rect.width, doneButton_rect.height);
		
		float imageWidth = 210 * links.guiManager.ratio;
		float imageHeight = 210 * links.guiManager.ratio;
		float proportionalOffset = 45 * links.guiManager.ratio;
		float arrorButtonHeight = 85 * links.guiManager.ratio;
		Rect scrollUpButton_rect = new Rect(leftMargin, titleArea_rect.yMax + links.guiManagerGeneral.standartOffset_02, windowWidth_temp-leftMargin*2, arrorButtonHeight);
		// The down arrow sits just above the buttons. The image list fills the space between the
		// two arrows.
		Rect scrollDownButton_rect = new Rect(scrollUpButton_rect.xMin, doneButton_rect.yMin - arrorButtonHeight - links.guiManagerGeneral.standartOffset_02, scrollUpButton_rect.width, scrollUpButton_rect.height);
		float imageList_yMin = scrollUpButton_rect.yMax + offsetForHeader;
		Rect imageList_rect = new Rect(leftMargin, imageList_yMin, windowWidth_temp-leftMargin*2, scrollDownButton_rect.yMin-imageList_yMin-links.guiManagerGeneral.standartOffset_02);
		
		int listWidth = 0;
		float probableScrollableWidth = 0;
		// Counts the columns that fit: first the scrollbar offset, then images separated by gaps.
		// Example at ratio 1 with a 1000 px list: 222, 477, 732 and 987 fit, and 1242 does not, so
		// listWidth is 4.
		while (probableScrollableWidth < imageList_rect.width) {
			if (listWidth != 0) {
				probableScrollableWidth += proportionalOffset;
			} else {
				probableScrollableWidth += offsetForScrollbar;
			}
			probableScrollableWidth += imageWidth;
			if (probableScrollableWidth < imageList_rect.width) {
				listWidth ++;
			}
		}
		
		int listHeight = 0;
		float probableScrollableHeight = 0;
		// Counts the rows visible without scrolling. There is no scrollbar offset on this axis.
		while (probableScrollableHeight < imageList_rect.height) {
			if (listHeight != 0) {
				probableScrollableHeight += proportionalOffset;
			}
			probableScrollableHeight += imageHeight;
			if (probableScrollableHeight < imageList_rect.height) {
				listHeight ++;
			}
		}
		
		// Example: 10 images over 4 columns gives 3 rows, and the content height is 3*210 + 2*45 =
		// 720 px at ratio 1.
		int rowsCount = Mathf.CeilToInt(links.webParser.images.Count / (float)listWidth);
		float scrollableHeight = 0;
		for (int row = 0; row < rowsCount; row++) {
			scrollableHeight += imageHeight;
			if (row != rowsCount - 1) {
				scrollableHeight += proportionalOffset;
			}
		}
		// The scrollable overflow. It is stored in guiManagerGeneral so ScrollList can bound the
		// scroll value.
		float imageListScrollviewHeight = scrollableHeight - imageList_rect.height;
		links.guiManagerGeneral.validateImages_scrollHeight = imageListScrollviewHeight;
		// Scrolling applies only when there are more rows than fit. The stored scroll value scales
		// the overflow and is clamped to it.
		float yOffset = rowsCount > listHeight ? Mathf.Clamp(imageListScrollviewHeight * links.guiManagerGeneral.validateImages_list_scrollValue, 0, imageListScrollviewHeight) : 0;
		
		List<Rect> imagePlacesInList_rects = new List<Rect>();
		for (int i = 0; i < rowsCount; i++) {
			for (int j = 0; j < listWidth; j++) {
				// One slot for every cell of the full grid, in coordinates local to the list group
				// and shifted up by yOffset. With 10 images and 4 columns, 12 slots are built.
				imagePlacesInList_rects.Add(new Rect(offsetForScrollbar + imageWidth * j + proportionalOffset * j, offsetForScrollbar + imageHeight * i + proportionalOffset * i - yOffset, imageWidth, imageHeight));
			}
		}
		
		// Input is disabled while the crop window is open over this one. The saved state is
		// restored after both groups end.
		GUIState guiState = links.guiManager.DisableGUI(links.guiManager.onShowCropImageWindow, links.guiManager.fadeColor_02);
		links.guiManagerGeneral.DrawFadeBackground();
		links.guiManagerGeneral.DrawShadowForWindow(validateImagesWindow_rect);
		GUI.BeginGroup(validateImagesWindow_rect, string.Empty, styles.window);
		if (links.guiManagerGeneral.ShowButton(scrollDownButton_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollDownButton_rect.width/2-400*links.guiManager.ratio/2, scrollDownButton_rect.height/2-48*links.guiManager.ratio/2, 400*links.guiManager.ratio, 48*links.guiManager.ratio), default(Rect), true)) {
			// The down arrow scrolls with direction -1 and the up arrow with 1. Speed is
			// multiplied by deltaTime, so scrolling while held does not depend on frame rate.
			links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.validateImages_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, links.guiManagerGeneral.validateImages_scrollHeight);
		}
		if (links.guiManagerGeneral.ShowButton(scrollUpButton_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollUpButton_rect.width/2-400*links.guiManager.ratio/2, scrollUpButton_rect.height/2-48*links.guiManager.ratio/2, 400*links.guiManager.ratio, 48*links.guiManager.ratio), default(Rect), true)) {
			links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.validateImages_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, links.guiManagerGeneral.validateImages_scrollHeight);
		}
		GUI.DrawTexture(titleArea_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel(titleArea_rect, links.collectionEditor.onChangeTilePhoto ? Translator.GetString("Ниже показаны изображения, загруженные с введенного вами адреса.\nВыберите новое изображение для плитки.") : Translator.GetString("Ниже показаны изображения, загруженные с введенного вами адреса.\nВыберите необходимые. На основе выбранных изображений будут созданы текстуры плитки."), "434343", 36, TextAnchor.MiddleCenter);
		
		GUI.BeginGroup(imageList_rect, string.Empty);
		for (int i = 0; i < imagePlacesInList_rects.Count; i++) {
			// The grid can have more slots than images, for example 12 slots for 10 images. The
			// loop stops at the last image.
			if (links.webParser.images.Count <= i) {
				break;
			}
			
			Texture2D img = links.webParser.images[i];
			Rect editImageButton_rect = new Rect(imagePlacesInList_rects[i].xMax-45*links.guiManager.ratio, imagePlacesInList_rects[i].yMin, 45*links.guiManager.ratio, 45*links.guiManager.ratio);
			
			GUI.DrawTexture(imagePlacesInList_rects[i], img, ScaleMode.ScaleToFit);
			
			// Selected images get an orange outline on all four sides.
			if (links.webParser.imagesSelected.Contains(img)) {
				links.guiManager.DrawOutline(imagePlacesInList_rects[i], offsetForScrollbar, guitextures.underline_orange, "lrtb");
			}
			
			// Opens the crop window for this image and records its index, so the cropped result
			// can be matched to the list entry.
			if (links.guiManagerGeneral.ShowButton(editImageButton_rect, guitextures.editCollection_editIcon, styles.standartButton_01)) {
				links.guiManager.OpenCloseCropImageWindow(true, img);
				links.collectionEditor.onCropWebImage = true;
				links.collectionEditor.indexCroppedWebImage = i;
			}
			
			if (links.guiManagerGeneral.ShowButton(imagePlacesInList_rects[i])) {
				ValidateImagesFromWebWindow_Image_Click(img);
			}
		}
		GUI.EndGroup();
		
		// When only a tile photo is being replaced, no save button is drawn and the window is left
		// through Cancel or the image click handler.
		if (!links.collectionEditor.onChangeTilePhoto && links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter) ) {
			ValidateImagesFromWebWindow_DoneButton_Click();
		}
		if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter) ) {
			ValidateImagesFromWebWindow_CancelButton_Click();
		}
		GUI.EndGroup();
		links.guiManager.EnableGUI(guiState);
	}
	
	/// <summary>
	/// Draws a modal window showing the live webcam feed, or a placeholder with an arrow when there
	/// is no webcam texture, with Cancel and capture buttons.
	/// </summary>
	private void ShowPhotoWindow() {
		float leftMargin = 40 * links.guiManager.ratio;
		// Scales with ratio but never exceeds the shared window limits and never drops below 1 px.
		float windowWidth_temp = Mathf.Clamp(1265 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
		float windowHeight_temp = Mathf.Clamp(1170 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
		Rect window_rect = new Rect(Screen.width/2f-windowWidth_temp/2, Screen.height/2f-windowHeight_temp/2, windowWidth_temp, windowHeight_temp);
		Rect titleArea_rect = new Rect(leftMargin, 0, window_rect.width-leftMargin*2, 175*links.guiManager.ratio);
		Rect doneButton_rect = new Rect(windowWidth_temp-links.guiManagerGeneral.standartButton_width_01-leftMargin, windowHeight_temp-links.guiManagerGeneral.standartButton_height_01-leftMargin,
			links.guiManagerGeneral.standartButton_width_01,
			links.guiManagerGeneral.standartButton_height_01);
		Rect cancelButton_rect = new Rect(leftMargin, doneButton_rect.yMin, doneButton_rect.width, doneButton_rect.height);
		Rect mainArea_rect = new Rect(leftMargin, titleArea_rect.yMax, windowWidth_temp-leftMargin*2, doneButton_rect.yMin-titleArea_rect.yMax-leftMargin);
		
		Rect arrows_rect = new Rect(mainArea_rect.xMin+mainArea_rect.width/2-157*links.guiManager.ratio/2, mainArea_rect.yMin+mainArea_rect.height/2-204*links.guiManager.ratio/2, 157*links.guiManager.ratio, 204*links.guiManager.ratio);
		
		links.guiManagerGeneral.DrawFadeBackground();
		links.guiManagerGeneral.DrawShadowForWindow(window_rect);
		GUI.BeginGroup(window_rect, string.Empty, styles.window);
		links.guiManagerGeneral.ShowLabel(titleArea_rect, Translator.GetString("Наведите объектив камеры на плитку\nи сделайте снимок"), "434343", 48, TextAnchor.MiddleLeft);
		
		// The feed is drawn rotated by the camera's reported videoRotationAngle.
		if (links.general.webcamtexture != null) {
			float angle = links.general.webcamtexture.videoRotationAngle;
			
			Rect photoArea_rect = new Rect(mainArea_rect);
			// For a quarter turn, the draw rect swaps width and height but keeps the same centre.
			// Example: a 1000x800 area at (40,175) becomes 800x1000 at (140,75), and both are
			// centred on (540,575).
			if (angle == 90 || angle == 270 || angle == -90) {
				photoArea_rect = new Rect(mainArea_rect.xMin-(mainArea_rect.height-mainArea_rect.width)/2, mainArea_rect.yMin+(mainArea_rect.height-mainArea_rect.width)/2, mainArea_rect.height, mainArea_rect.width);
			}
			
			// Rotates the GUI matrix around the area centre for this one draw, then rotates back
			// so later controls are not rotated.
			GUIUtility.RotateAroundPivot(angle, new Vector2(mainArea_rect.xMin+mainArea_rect.width/2, mainArea_rect.yMin+mainArea_rect.height/2));
			GUI.DrawTexture(photoArea_rect, links.general.webcamtexture, ScaleMode.ScaleToFit);
			GUIUtility.RotateAroundPivot(-angle, new Vector2(mainArea_rect.xMin+mainArea_rect.width/2, mainArea_rect.yMin+mainArea_rect.height/2));
		} else {
			// Placeholder when there is no webcam texture: the default tile texture stretched over
			// the area, with the arrow image centred on it.
			GUI.DrawTexture(mainArea_rect, links.parser.tileTextureDefault, ScaleMode.StretchToFill);
			GUI.DrawTexture(arrows_rect, guitextures.photo_Arrow, ScaleMode.ScaleToFit);
		}
		
		if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter) ) {
			PhotoWindow_CancelButton_Click();
		}
		if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Сделать снимок"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter) ) {
			PhotoWindow_DoneButton_Click();
		}
		
		GUI.EndGroup();
	}
}
