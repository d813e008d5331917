/*
 * Draws two parts of the online collection editor with Unity's immediate-mode GUI: one editable
 * row of the collection table for a TileInCollection, and a window for choosing among images held
 * by links.webParser. Both methods run on every GUI pass, so all layout is recomputed each time
 * from links.guiManager.ratio and the orientation. Between passes the only carried state is in
 * fields: partial-class fields such as lastTimeSizeChangedByButton, the scroll values and the
 * window rects, and the per-tile text-field strings. The row method first reads each control into
 * a local string and, at its end, parses those strings and writes them back into the tile unless
 * links.parser.onApplyCollections is set. Button clicks in both methods are handed to the matching
 * _Click handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Ionic.Zip;
using System.Text;


public partial class GUIManagerOnline: MonoBehaviour
{
    /// <summary>
    /// Lays out one table row in three columns: name and image, then price and box data, then size
    /// fields. It commits the edited values into _tic at the end of the same call. _row_yMin is in
    /// the coordinates of the enclosing rows area, and _rowIndex is only used for the visible "N. "
    /// number.
    /// </summary>
    private void ShowEditCollectionTableRow(float _row_yMin, TileInCollection _tic, Rect _area_rect, float _row_height, List<TileInCollection> _displayedTics, float _rowIndex)
    {
        // A null tile draws nothing, not even the row underline, so the row slot stays empty.
        if (_tic == null)
        {
            return;
        }
        float xpos_right;
        float xpos_imageButton;

        // Fixed widths of the two right-hand columns, scaled by ratio; landscape gets the wider
        // pair.
        if (links.guiManager.orientation == Orientation.Horizontal)
        {
            xpos_right = 320 * links.guiManager.ratio;
            xpos_imageButton = 510 * links.guiManager.ratio;
        }
        else
        {
            xpos_right = 260 * links.guiManager.ratio;
            xpos_imageButton = 445 * links.guiManager.ratio;
        }

        // The name/image column takes what is left. For example, landscape at ratio 1 with an area
        // 1800 wide gives 1800 - 320 - 510 = 970.
        float xpos_center = _area_rect.width - xpos_right - xpos_imageButton;

        string ticName = string.Empty;

        // ticSize is in metres, so these hold whole millimetres as text. A height of 0.3 becomes
        // "300". Buttons and field commits below replace these strings before they are parsed
        // back.
        string ticHeight = (_tic.ticSize.y * 1000).ToString("f0");
        string ticWidth = (_tic.ticSize.x * 1000).ToString("f0");
        string ticPrice = string.Empty;

        // These stay empty unless the tile is sold by the box, because only that branch draws
        // fields that fill them.
        string imagesOnBox = string.Empty;
        string area = string.Empty;
        // Minimum seconds between two size-step clicks, and the step size in millimetres, divided
        // by 1000 below to match the metre-based ticSize.
        float buttonSizeChangeTimeout = 0.2f;
        float buttonChangeSizeStepInMM = 10f;

        // in row for tic

        float verticalAreaOffsetY = 23 * links.guiManager.ratio;
        float horizontalOffset_leftImageArea = 13 * links.guiManager.ratio;

        Rect center_rect = new Rect(0, _row_yMin, xpos_center, _row_height);
        Rect xpos_right_rect = new Rect(center_rect.xMax, _row_yMin, xpos_right, _row_height);
        Rect xpos_imageButton_rect = new Rect(xpos_right_rect.xMax, _row_yMin, xpos_imageButton, _row_height);

        // A 1-pixel line along the bottom of the row, spanning all three columns.
        Rect row_underline_rect = new Rect(center_rect.xMin, center_rect.yMax - 1, xpos_imageButton_rect.xMax - center_rect.xMin, 1f);
        GUI.DrawTexture(row_underline_rect, guitextures.underline_black);

        // The image box is inset by verticalAreaOffsetY at top and bottom, so its height follows
        // the row height.
        float verticalImageArea_height = _row_height - verticalAreaOffsetY * 2;
        float verticalImageArea_width = links.guiManager.orientation == Orientation.Horizontal ? 195 * links.guiManager.ratio : 150 * links.guiManager.ratio;

        Rect leftVerticalImageArea_rect = new Rect(center_rect.xMin, _row_yMin + verticalAreaOffsetY, verticalImageArea_width, verticalImageArea_height);
        // Tiles without a vertical texture show links.parser.tileTextureDefault instead.
        Texture2D tic_tex_vertical = _tic != null && _tic.ticTexture_vertical != null ? _tic.ticTexture_vertical : links.parser.tileTextureDefault;
        GUI.DrawTexture(leftVerticalImageArea_rect, tic_tex_vertical, ScaleMode.ScaleToFit);
        // With ScaleToFit the drawn image can be smaller than its box, so the corner buttons are
        // placed on the rect the image actually covers. Delete sits top-left and change-photo
        // bottom-right, each 45 units square.
        Rect realIconRect = GetRealIconRect(leftVerticalImageArea_rect, tic_tex_vertical);
        Rect deleteButtonRect = new Rect(realIconRect.xMin, realIconRect.yMin, 45 * links.guiManager.ratio, 45 * links.guiManager.ratio);

        // delete
        GUIState gui_state = links.guiManager.DisableGUI(links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword != links.general.dalrodor_password, links.guiManager.fadeColor_02);
        if (links.guiManagerGeneral.ShowButton(deleteButtonRect, guitextures.editCollection_deleteIcon, styles.standartButton_06))
        {
            EditCollectionTableRow_DeleteButton_Click(_tic);
        }
        links.guiManager.EnableGUI(gui_state);

        gui_state = links.guiManager.DisableGUI(links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword != links.general.dalrodor_password, links.guiManager.fadeColor_02);

        Rect changeImageButtonRect = new Rect(realIconRect.xMax - 45 * links.guiManager.ratio, realIconRect.yMax - 45 * links.guiManager.ratio, 45 * links.guiManager.ratio, 45 * links.guiManager.ratio);

        // The change-photo button is not drawn at all unless the mobile activation state is
        // Activated.
        if (links.general.activationState_mobile == ActivationState.Activated && links.guiManagerGeneral.ShowButton(changeImageButtonRect, guitextures.editCollection_editIcon, styles.standartButton_01))
        {
            EditCollectionTableRow_ChangePhotoButton_Click(_tic);
        } links.guiManager.EnableGUI(gui_state);

        // Despite its name this value is used as the width of the duplicate button, wider in
        // landscape.
        float ticName_rowHeight = links.guiManager.orientation == Orientation.Horizontal ? 195 * links.guiManager.ratio : 90 * links.guiManager.ratio;

        Rect horizontalImageArea_rect = new Rect(leftVerticalImageArea_rect.xMax + horizontalOffset_leftImageArea, _row_yMin + verticalAreaOffsetY, center_rect.xMax - leftVerticalImageArea_rect.xMax - horizontalOffset_leftImageArea, _row_height - verticalAreaOffsetY * 2);

        Rect rowNumberLabelRect = new Rect(horizontalImageArea_rect.xMin + links.guiManagerGeneral.standartOffset_01, horizontalImageArea_rect.yMin, 100 * links.guiManager.ratio, 60 * links.guiManager.ratio);
        Rect typeLabelRect = new Rect(horizontalImageArea_rect.xMin + links.guiManagerGeneral.standartOffset_02, horizontalImageArea_rect.yMax - 75 * links.guiManager.ratio, 100 * links.guiManager.ratio, 65 * links.guiManager.ratio);
        // The type area gets 330 units but is clamped so that the duplicate button, with its width
        // and two offsets, still fits inside the centre column. On a narrow row the clamp can
        // shrink it to 0.
        Rect ticType_rect = new Rect(typeLabelRect.xMax, typeLabelRect.yMin, Mathf.Clamp(330 * links.guiManager.ratio, 0, center_rect.xMax - typeLabelRect.xMax - links.guiManagerGeneral.standartOffset_03 * 2 - ticName_rowHeight), typeLabelRect.height);
        Rect ticName_rect = new Rect(horizontalImageArea_rect.xMin, horizontalImageArea_rect.yMin, horizontalImageArea_rect.width, typeLabelRect.yMin - horizontalImageArea_rect.yMin);
        Rect ticCopyButton_rect = new Rect(ticType_rect.xMax + links.guiManagerGeneral.standartOffset_03, ticType_rect.yMin, ticName_rowHeight, typeLabelRect.height);

        ticName = _tic.ticName;
        GUI.DrawTexture(horizontalImageArea_rect, guitextures.editCollection_ticName_background);
        // The field shows _tic.ticName on each pass, so typed text survives into the next pass
        // only because the commit block below writes it back into ticName.
        ticName = GUI.TextField(ticName_rect, _tic.ticName, styles.textField);
        // remove number from textfield if it's been added automatically
        ticName = ticName.Replace((_rowIndex + 1).ToString() + ". ", string.Empty);
        // On a rename, the tile is flagged imageEdited and its image path is recomputed. The
        // vertical texture, when there is one, is written there as PNG. This runs whether or not
        // the commit block is skipped.
        if (_tic.ticName != ticName)
        {
            _tic.imageEdited = true;
            _tic.ticImageUri = links.parser.GetPathTicImage(_tic, true);
            if (_tic.ticTexture_vertical)
            {
                Tools.WriteAllBytes(_tic.ticImageUri, _tic.ticTexture_vertical.EncodeToPNG());
            }
        }

        // The row number is drawn over the name background at the top-left, separately from the
        // name text.
        links.guiManagerGeneral.ShowLabel(rowNumberLabelRect, (_rowIndex + 1).ToString() + ". ", null, null, "646464", 50, TextAnchor.UpperLeft, false);
        links.guiManagerGeneral.ShowLabel(typeLabelRect, Translator.GetString("Тип") + ":", "434343", 40, TextAnchor.MiddleLeft);

        gui_state = links.guiManager.DisableGUI(links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword != links.general.dalrodor_password, links.guiManager.fadeColor_02);
        if (links.guiManagerGeneral.ShowButton(ticCopyButton_rect, links.guiManager.orientation == Orientation.Horizontal ? Translator.GetString("Дублировать") : Translator.GetString("Дубл."), styles.standartButton_01, "ffffff", links.guiManager.orientation == Orientation.Horizontal ? 30 : 24))
        {
            EditCollectionTableRow_TicCopyButton_Click(_tic);
        } links.guiManager.EnableGUI(gui_state);

        // Nothing is drawn at ticType_rect in this method. Its rect is only appended to
        // comboboxes_editCollection_01_rects, and likewise the rect below is appended to the _02
        // list.
        comboboxes_editCollection_01_rects.Add(ticType_rect);

        // Price field on top, leaving 80 units on its right for the currency label. The combobox
        // slot below spans the full width including that label.
        Rect topRightFieldsRect = new Rect(xpos_right_rect.xMin + horizontalOffset_leftImageArea, _row_yMin + verticalAreaOffsetY, xpos_right_rect.width - horizontalOffset_leftImageArea * 2 - 80 * links.guiManager.ratio, 60 * links.guiManager.ratio);
        Rect ticComboboxRect = new Rect(topRightFieldsRect.xMin, topRightFieldsRect.yMax + horizontalOffset_leftImageArea, topRightFieldsRect.width + 80 * links.guiManager.ratio, 50 * links.guiManager.ratio);
        Rect dollarLabelRect = new Rect(topRightFieldsRect.xMax, topRightFieldsRect.yMin, 80 * links.guiManager.ratio, topRightFieldsRect.height);

        // The price is shown with two decimals. Parsing it back happens in the commit block.
        ticPrice = GUI.TextField(topRightFieldsRect, _tic.ticPrice.ToString("f2"), styles.textField);
        links.guiManagerGeneral.ShowLabel(dollarLabelRect, UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), null, null, "919191", 36, TextAnchor.UpperCenter, false);

        comboboxes_editCollection_02_rects.Add(ticComboboxRect);

        Rect boxCountTitleRect = new Rect(ticComboboxRect.xMin, ticComboboxRect.yMax + horizontalOffset_leftImageArea, ticComboboxRect.width, 40 * links.guiManager.ratio);
        Rect boxCountFieldRect = new Rect(boxCountTitleRect.xMin, boxCountTitleRect.yMax + horizontalOffset_leftImageArea, topRightFieldsRect.width, ticComboboxRect.height);
        Rect piecesLabelRect = new Rect(boxCountFieldRect.xMax, boxCountFieldRect.yMin, dollarLabelRect.width, boxCountFieldRect.height);
        Rect boxAreaFieldRect = new Rect(boxCountFieldRect.xMin, boxCountFieldRect.yMax + horizontalOffset_leftImageArea, boxCountFieldRect.width, boxCountFieldRect.height);
        Rect sqmLabelRect = new Rect(boxAreaFieldRect.xMax, boxAreaFieldRect.yMin, dollarLabelRect.width, boxAreaFieldRect.height);
        // Count-per-box and area-per-box fields appear only when the tile's unit string equals the
        // one UnitsManager gives for Units.box.
        if (_tic.ticUnits == UnitsManager.GetUnitStringByEnum(Units.box))
        {
            links.guiManagerGeneral.ShowLabel(boxCountTitleRect, Translator.GetString("Кол-во в кор."), null, null, "646464", 30, TextAnchor.UpperLeft, false);
            imagesOnBox = GUI.TextField(boxCountFieldRect, _tic.ticCountInBox.ToString(), styles.textField);
            area = GUI.TextField(boxAreaFieldRect, _tic.ticAreaInBox.ToString("f2"), styles.textField);
            links.guiManagerGeneral.ShowLabel(piecesLabelRect, UnitsManager.GetUnitStringByEnum(Units.pcs), null, null, "919191", 36, TextAnchor.UpperCenter, false);
            links.guiManagerGeneral.ShowLabel(sqmLabelRect, UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft), null, null, "919191", 36, TextAnchor.UpperCenter, false);
        }
        else
        {
            // Without box fields, this rect is replaced by the combobox slot so the apply-price
            // button moves up directly under the combobox.
            boxAreaFieldRect = new Rect(ticComboboxRect);
        }

        // Unlike delete and duplicate, this button is not gated by the password check.
        Rect applyPriceToTypeButtonRect = new Rect(ticComboboxRect.xMin, boxAreaFieldRect.yMax + horizontalOffset_leftImageArea, ticComboboxRect.width, 70 * links.guiManager.ratio);

        if (links.guiManagerGeneral.ShowButton(applyPriceToTypeButtonRect, links.guiManager.orientation == Orientation.Horizontal ? Translator.GetString("Применить цену ко всем\nплиткам такого типа") : Translator.GetString("Применить ко всем\nплиткам такого типа"), styles.standartButton_01, "ffffff", 24))
        {
            EditCollectionTableRow_ApplyPriceToTypeButton_Click(_tic, _displayedTics);
        }

        float textFieldsWidth = 75 * links.guiManager.ratio;

        Rect textFieldHeight_rect;
        Rect label_inch_height_rect;
        Rect minusHeight_rect;
        Rect plusHeight_rect;

        Rect textFieldWidth_rect;
        Rect label_inch_width_rect;
        Rect minusWidth_rect;
        Rect plusWidth_rect;

        // two columns
        if (links.guiManager.orientation == Orientation.Horizontal)
        {
            // Landscape: the height and width fields sit side by side, each with a unit label.
            // Their minus/plus pairs sit below them on the combobox row.
            textFieldHeight_rect = new Rect(xpos_imageButton_rect.xMin + horizontalOffset_leftImageArea, _row_yMin + verticalAreaOffsetY, xpos_imageButton_rect.width / 2 - textFieldsWidth, topRightFieldsRect.height);
            label_inch_height_rect = new Rect(textFieldHeight_rect.xMax + links.guiManagerGeneral.standartOffset_01, textFieldHeight_rect.yMin + 5 * links.guiManager.ratio, textFieldsWidth, textFieldHeight_rect.height);

            minusHeight_rect = new Rect(textFieldHeight_rect.xMin, ticComboboxRect.yMin, 50 * links.guiManager.ratio, 50 * links.guiManager.ratio);
            plusHeight_rect = new Rect(minusHeight_rect.xMax + horizontalOffset_leftImageArea, minusHeight_rect.yMin, minusHeight_rect.width, minusHeight_rect.height);

            textFieldWidth_rect = new Rect(label_inch_height_rect.xMax, textFieldHeight_rect.yMin, xpos_imageButton_rect.width / 2 - textFieldsWidth, topRightFieldsRect.height);
            label_inch_width_rect = new Rect(textFieldWidth_rect.xMax + links.guiManagerGeneral.standartOffset_01, label_inch_height_rect.yMin, textFieldsWidth, textFieldWidth_rect.height);

            minusWidth_rect = new Rect(textFieldWidth_rect.xMin, minusHeight_rect.yMin, plusHeight_rect.width, plusHeight_rect.height);
            plusWidth_rect = new Rect(minusWidth_rect.xMax + horizontalOffset_leftImageArea, minusHeight_rect.yMin, plusHeight_rect.width, plusHeight_rect.height);
        }
        // one column
        else
        {
            // Portrait: the height field sits above the width field, with minus/plus to the right
            // of each. Unit-label rects are computed but not drawn in this orientation.
            textFieldHeight_rect = new Rect(xpos_imageButton_rect.xMin, _row_yMin + verticalAreaOffsetY, 95 * links.guiManager.ratio, topRightFieldsRect.height);
            label_inch_height_rect = new Rect(textFieldHeight_rect.xMin, textFieldHeight_rect.yMax, textFieldsWidth, 40 * links.guiManager.ratio);

            minusHeight_rect = new Rect(textFieldHeight_rect.xMax + links.guiManagerGeneral.standartOffset_01, textFieldHeight_rect.yMin, 60 * links.guiManager.ratio, 60 * links.guiManager.ratio);
            plusHeight_rect = new Rect(minusHeight_rect.xMax + horizontalOffset_leftImageArea, minusHeight_rect.yMin, minusHeight_rect.width, minusHeight_rect.height);

            textFieldWidth_rect = new Rect(textFieldHeight_rect.xMin, textFieldHeight_rect.yMax + links.guiManagerGeneral.standartOffset_01, textFieldHeight_rect.width, topRightFieldsRect.height);
            label_inch_width_rect = new Rect(textFieldWidth_rect.xMin, textFieldWidth_rect.yMax, textFieldsWidth, label_inch_height_rect.height);

            minusWidth_rect = new Rect(textFieldWidth_rect.xMax + links.guiManagerGeneral.standartOffset_01, textFieldWidth_rect.yMin, minusHeight_rect.width, minusHeight_rect.height);
            plusWidth_rect = new Rect(minusWidth_rect.xMax + horizontalOffset_leftImageArea, minusWidth_rect.yMin, minusHeight_rect.width, minusHeight_rect.height);
        }

        // The displayed length text is stored on the tile and rebuilt from ticSize only when the
        // reset flag is set. A value applied to ticSize therefore refreshes the field one pass
        // later, while the user's partial typing is otherwise left alone.
        if (_tic.textfieldvalue_editcollection_ticSizeY_needReset)
        {
            float val = UnitsManager.GetLength_from_mm(_tic.ticSize.y * 1000, Units.inch);
            string str = UnitsManager.GetStringFromFloat(val, 0, 2, 32);
            _tic.textfieldvalue_editcollection_ticSizeY = str;
            _tic.textfieldvalue_editcollection_ticSizeY_needReset = false;
        }
        _tic.textfieldvalue_editcollection_ticSizeY = GUI.TextField(textFieldHeight_rect, _tic.textfieldvalue_editcollection_ticSizeY, styles.textField);
        // Typed text takes effect only on a mouse-down outside this field. GetWorldRect receives
        // the enclosing window and rows-area rects so the field's rect can be compared with
        // eventMousePosition.
        Rect worldRect = GetWorldRect(new Rect[] { editCollectionWindow_rect, editCollectionRowsArea_rect }, textFieldHeight_rect);
        if (eventType == EventType.MouseDown && worldRect.Contains(eventMousePosition) == false)
        {
            // The text is converted back to millimetres through UnitsManager. It replaces
            // ticHeight only when Tools.Apr does not call it equal to the current height within
            // 0.5, so a click elsewhere does not re-apply rounding noise.
            float cm = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_tic.textfieldvalue_editcollection_ticSizeY), Units.mm);
            bool isSameSize = Tools.Apr(cm, Tools.TrimStringToFloat_float(ticHeight), 0.5f);
            if (isSameSize == false)
            {
                ticHeight = cm.ToString("f0");
            }
        }
        if (links.guiManager.orientation == Orientation.Horizontal)
        {
            links.guiManagerGeneral.ShowLabel(label_inch_height_rect, UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch), "919191", 36, TextAnchor.UpperLeft);
        }
        // Both axes and every row share lastTimeSizeChangedByButton, so at most one step is taken
        // per 0.2 seconds across the whole table.
        if (links.guiManagerGeneral.ShowButton(minusHeight_rect, guitextures.minusIcon, styles.standartButton_01))
        {
            if (Time.realtimeSinceStartup - lastTimeSizeChangedByButton > buttonSizeChangeTimeout)
            {
                lastTimeSizeChangedByButton = Time.realtimeSinceStartup;
                // For a height of 0.3, minus gives (0.3 - 0.01) * 1000 = "290", which the commit
                // block turns into 0.29. The reset flag then makes the field show the new length.
                ticHeight = ((_tic.ticSize.y - buttonChangeSizeStepInMM / 1000) * 1000).ToString("f0");
                _tic.textfieldvalue_editcollection_ticSizeY_needReset = true;
            }
        }
        if (links.guiManagerGeneral.ShowButton(plusHeight_rect, guitextures.plusIcon, styles.standartButton_01))
        {
            if (Time.realtimeSinceStartup - lastTimeSizeChangedByButton > buttonSizeChangeTimeout)
            {
                lastTimeSizeChangedByButton = Time.realtimeSinceStartup;
                ticHeight = ((_tic.ticSize.y + buttonChangeSizeStepInMM / 1000) * 1000).ToString("f0");
                _tic.textfieldvalue_editcollection_ticSizeY_needReset = true;
            }
        }

        // Same text-field, commit and step logic as the height above, applied to ticSize.x.
        if (_tic.textfieldvalue_editcollection_ticSizeX_needReset)
        {
            float val = UnitsManager.GetLength_from_mm(_tic.ticSize.x * 1000, Units.inch);
            string str = UnitsManager.GetStringFromFloat(val, 0, 2, 32);
            _tic.textfieldvalue_editcollection_ticSizeX = str;
            _tic.textfieldvalue_editcollection_ticSizeX_needReset = false;
        }
        _tic.textfieldvalue_editcollection_ticSizeX = GUI.TextField(textFieldWidth_rect, _tic.textfieldvalue_editcollection_ticSizeX, styles.textField);
        worldRect = GetWorldRect(new Rect[] { editCollectionWindow_rect, editCollectionRowsArea_rect }, textFieldWidth_rect);
        if (eventType == EventType.MouseDown && worldRect.Contains(eventMousePosition) == false)
        {
            float cm = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_tic.textfieldvalue_editcollection_ticSizeX), Units.mm);
            bool isSameSize = Tools.Apr(cm, Tools.TrimStringToFloat_float(ticWidth), 0.5f);
            if (isSameSize == false)
            {
                ticWidth = cm.ToString("f0");
            }
        }
        if (links.guiManager.orientation == Orientation.Horizontal)
        {
            links.guiManagerGeneral.ShowLabel(label_inch_width_rect, UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch), "919191", 36, TextAnchor.UpperLeft);
        }

        if (links.guiManagerGeneral.ShowButton(minusWidth_rect, guitextures.minusIcon, styles.standartButton_01))
        {
            if (Time.realtimeSinceStartup - lastTimeSizeChangedByButton > buttonSizeChangeTimeout)
            {
                lastTimeSizeChangedByButton = Time.realtimeSinceStartup;
                ticWidth = ((_tic.ticSize.x - buttonChangeSizeStepInMM / 1000) * 1000).ToString("f0");
                _tic.textfieldvalue_editcollection_ticSizeX_needReset = true;
            }
        }
        if (links.guiManagerGeneral.ShowButton(plusWidth_rect, guitextures.plusIcon, styles.standartButton_01))
        {
            if (Time.realtimeSinceStartup - lastTimeSizeChangedByButton > buttonSizeChangeTimeout)
            {
                lastTimeSizeChangedByButton = Time.realtimeSinceStartup;
                ticWidth = ((_tic.ticSize.x + buttonChangeSizeStepInMM / 1000) * 1000).ToString("f0");
                _tic.textfieldvalue_editcollection_ticSizeX_needReset = true;
            }
        }

        // Placed under the minus/plus row in landscape or under the width field in portrait. It
        // spans from the height field to the right edge of the row.
        Rect applySizeToTypeButtonRect = new Rect(textFieldHeight_rect.xMin, links.guiManager.orientation == Orientation.Horizontal ? minusHeight_rect.yMax + horizontalOffset_leftImageArea : textFieldWidth_rect.yMax + horizontalOffset_leftImageArea, xpos_imageButton_rect.xMax - textFieldHeight_rect.xMin, applyPriceToTypeButtonRect.height);

        if (links.guiManagerGeneral.ShowButton(applySizeToTypeButtonRect, links.guiManager.orientation == Orientation.Horizontal ? Translator.GetString("Применить размер ко всем\nплиткам такого типа") : Translator.GetString("Применить ко всем\nплиткам такого типа"), styles.standartButton_01, "ffffff", 24))
        {
            EditCollectionTableRow_ApplySizeToTypeButton_Click(_tic, _displayedTics);
        }

        // changing values
        if (links.parser.onApplyCollections == false && _tic != null)
        {
            // Commit block. Each string is normalised by Tools.TrimStringToFloat with its display
            // format before conversion, millimetre sizes with no decimals, and price and area with
            // two.
            ticHeight = Tools.TrimStringToFloat(ticHeight, "f0");
            ticWidth = Tools.TrimStringToFloat(ticWidth, "f0");
            ticPrice = Tools.TrimStringToFloat(ticPrice, "f2");
            imagesOnBox = Tools.TrimStringToFloat(imagesOnBox, "f0");
            area = Tools.TrimStringToFloat(area, "f2");

            // Characters listed in disabledCharsForNames are removed, the ends trimmed, and tabs
            // and line breaks dropped. The result becomes both the name and the ID.
            ticName = Tools.RemoveDisabledCharsInString(ticName, links.collectionEditor.disabledCharsForNames);
            ticName = ticName.Trim().Replace("\t", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty);

            try
            {
                _tic.ticName = ticName;
                _tic.ticID = _tic.ticName;
            }
            catch { }

            // With an imperial measurement system, a changed size is snapped to a matching size of
            // another tile in collectionForEditCollectionWindow. Sizes converted from inches then
            // line up with existing tiles. Conversion errors are swallowed and leave the size
            // unchanged.
            if (General.measurementSystem == MeasurementSystem.ImperialDecimal || General.measurementSystem == MeasurementSystem.ImperialFractal)
            {
                // Tolerance in metres, that is 5 mm.
                float difference_threshold = 0.005f;

                try
                {
                    // Millimetre text is rounded and turned into metres: "305" gives 0.305.
                    // Nothing happens unless Tools.Apr_01 says it differs from the stored height.
                    float value = Mathf.Round(System.Convert.ToSingle(ticHeight)) / 1000;
                    if (Tools.Apr_01(value, _tic.ticSize.y) == false)
                    {
                        // The first other tile whose height, or failing that whose width,
                        // Tools.Apr accepts within the tolerance supplies the value. For example,
                        // 0.305 could take another tile's 0.302. The tile itself is skipped so it
                        // cannot match its old size.
                        foreach (TileInCollection otherTic in links.collectionEditor.collectionForEditCollectionWindow.tics)
                        {
                            if (otherTic == _tic)
                            {
                                continue;
                            }
                            if (Tools.Apr(value, otherTic.ticSize.y, difference_threshold))
                            {
                                value = otherTic.ticSize.y;
                                break;
                            }
                            else if (Tools.Apr(value, otherTic.ticSize.x, difference_threshold))
                            {
                                value = otherTic.ticSize.x;
                                break;
                            }
                        }
                        // Setting the reset flag makes the field show the snapped value on the
                        // next pass.
                        _tic.ticSize.y = value;
                        _tic.textfieldvalue_editcollection_ticSizeY_needReset = true;
                    }
                }
                catch { }
                try
                {
                    float value = Mathf.Round(System.Convert.ToSingle(ticWidth)) / 1000;
                    if (Tools.Apr_01(value, _tic.ticSize.x) == false)
                    {
                        // For the width, the other tiles' widths are tried before their heights,
                        // the reverse of the height search.
                        foreach (TileInCollection otherTic in links.collectionEditor.collectionForEditCollectionWindow.tics)
                        {
                            if (otherTic == _tic)
                            {
                                continue;
                            }
                            if (Tools.Apr(value, otherTic.ticSize.x, difference_threshold))
                            {
                                value = otherTic.ticSize.x;
                                break;
                            }
                            else if (Tools.Apr(value, otherTic.ticSize.y, difference_threshold))
                            {
                                value = otherTic.ticSize.y;
                                break;
                            }
                        }
                        _tic.ticSize.x = value;
                        _tic.textfieldvalue_editcollection_ticSizeX_needReset = true;
                    }
                }
                catch { }
            }
            else
            {
                // Metric systems apply the rounded value directly, with no snapping and no
                // try/catch around the conversion.
                float value = Mathf.Round(System.Convert.ToSingle(ticHeight)) / 1000;
                // Writing only on a real change keeps the reset flag from being set on every pass.
                // If it were set each pass, the field would be rebuilt from ticSize continuously.
                if (Tools.Apr_01(value, _tic.ticSize.y) == false)
                {
                    _tic.ticSize.y = value;
                    _tic.textfieldvalue_editcollection_ticSizeY_needReset = true;
                }
                value = Mathf.Round(System.Convert.ToSingle(ticWidth)) / 1000;
                if (Tools.Apr_01(value, _tic.ticSize.x) == false)
                {
                    _tic.ticSize.x = value;
                    _tic.textfieldvalue_editcollection_ticSizeX_needReset = true;
                }
            }

            // A price that fails to convert leaves the old price and only logs the message.
            try
            {
                _tic.ticPrice = System.Convert.ToSingle(ticPrice);
            }
            catch (Exception exception)
            {
                print("Exception on convert: " + exception.Message);
            }
            // Both conversions share one try. If the count fails, the area is not updated either.
            try
            {
                _tic.ticCountInBox = Mathf.RoundToInt(System.Convert.ToSingle(imagesOnBox));
                _tic.ticAreaInBox = System.Convert.ToSingle(area);
            }
            catch (Exception exception)
            {
                print("Exception on convert: " + exception.Message);
            }

        }
    }

    /// <summary>
    /// Draws a centred window showing links.webParser.images as a scrolling grid of fixed-size
    /// cells. Each cell can be clicked, cropped or marked as selected, and Save and Cancel buttons
    /// close the window.
    /// </summary>
    private void ShowValidateImagesFromWebWindow()
    {
        float margin = 70 * links.guiManager.ratio;
        float topMargin = 50 * links.guiManager.ratio;
        float padding = 12 * links.guiManager.ratio;
        // The window leaves 70 units on each side and 50 at top and bottom, and the next line
        // centres it on screen.
        float width = Screen.width - 140 * links.guiManager.ratio;
        float height = Screen.height - 100 * links.guiManager.ratio;
        validateImagesWindow_rect = new Rect(Screen.width / 2f - width / 2, Screen.height / 2f - height / 2, width, height);
        // The header is taller in portrait, so it can fit the wrapped instruction text.
        Rect header_rect = new Rect(0, 0, width, links.guiManager.orientation == Orientation.Horizontal ? 150 * links.guiManager.ratio : 200 * links.guiManager.ratio);

        // Bottom-right button slot, used for Save; the next rect mirrors it at the bottom-left for
        // Cancel.
        Rect null_rect = new Rect(width - links.guiManagerGeneral.standartButton_width_01 - margin, height - links.guiManagerGeneral.standartButton_height_01 - topMargin, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        Rect null_02_rect = new Rect(margin, null_rect.yMin, null_rect.width, null_rect.height);
        float arrows_width = 210 * links.guiManager.ratio;
        float arrows_height = 210 * links.guiManager.ratio;
        float arrows_padding = 45 * links.guiManager.ratio;
        float scrollArrows_height = 85 * links.guiManager.ratio;
        // Scroll arrows span the grid width, one just under the header and one just above the
        // bottom buttons.
        Rect up_rect = new Rect(margin, header_rect.yMax + links.guiManagerGeneral.standartOffset_02, width - margin * 2, scrollArrows_height);
        Rect down_rect = new Rect(up_rect.xMin, null_rect.yMin - scrollArrows_height - links.guiManagerGeneral.standartOffset_02, up_rect.width, up_rect.height);

        // The grid area starts topMargin below the header and ends one offset above the bottom
        // buttons.
        float scrollArea_height = header_rect.yMax + topMargin;
        Rect scroll_rect = new Rect(margin, scrollArea_height, width - margin * 2, null_rect.yMin - scrollArea_height - links.guiManagerGeneral.standartOffset_02);

        // get columns number

        int columns_validateImagesFromWebWindow = 0;

        // Counts how many 210-unit cells fit across: padding before the first, arrows_padding
        // between the others. At ratio 1 with a width of 1500 the ends run 222, 477, 732, 987,
        // 1242 and 1497, then 1752 fails, giving 6 columns.
        for (float xpos_counter = 0; xpos_counter < scroll_rect.width; )
        {
            if (columns_validateImagesFromWebWindow != 0)
            {
                xpos_counter += arrows_padding;
            }
            else
            {
                xpos_counter += padding;
            }
            xpos_counter += arrows_width;
            if (xpos_counter < scroll_rect.width)
            {
                columns_validateImagesFromWebWindow++;
            }
        }

        // get rows number

        int rows_validateImagesFromWebWindow = 0;

        // The same count for visible rows, but without the leading padding. It is used only to
        // decide whether scrolling is needed.
        for (float ypos_counter = 0; ypos_counter < scroll_rect.height; )
        {
            if (rows_validateImagesFromWebWindow != 0)
            {
                ypos_counter += arrows_padding;
            }
            ypos_counter += arrows_height;
            if (ypos_counter < scroll_rect.height)
            {
                rows_validateImagesFromWebWindow++;
            }
        }

        float scrollHeightMax = 0;

        // Rows needed for all images, rounded up. For example, 14 images in 6 columns need 3 rows.
        int rowsOfImages = Mathf.CeilToInt((float)links.webParser.images.Count / (float)columns_validateImagesFromWebWindow);

        // Total grid height is one cell per row plus a gap between rows. Three rows give 3 * 210 +
        // 2 * 45 = 720.
        for (int c = 0; c < rowsOfImages; c++)
        {
            scrollHeightMax += arrows_height;
            if (c != rowsOfImages - 1)
            {
                scrollHeightMax += arrows_padding;
            }

        }
        // How far the content overflows the visible area; with no images or few rows this is
        // negative. It is stored for ScrollList, which the arrow buttons call.
        float scrollHeightMaxCorrect = scrollHeightMax - scroll_rect.height;


        validateImages_scrollHeight = scrollHeightMaxCorrect;
        // validateImages_list_scrollValue is scaled by the overflow and clamped, and is used only
        // when more rows exist than fit. With 220 of overflow, a value of 0.5 shifts the grid up
        // by 110.
        float scrollValue = rowsOfImages > rows_validateImagesFromWebWindow ? Mathf.Clamp(scrollHeightMaxCorrect * validateImages_list_scrollValue, 0, scrollHeightMaxCorrect) : 0;

        List<Rect> arrows_rects = new List<Rect>();
        // Cell rects cover every slot of every row, including empty slots in the last row. They
        // are relative to the grid group and shifted up by the scroll offset.
        for (int r = 0; r < rowsOfImages; r++)
        {
            for (int c = 0; c < columns_validateImagesFromWebWindow; c++)
            {
                arrows_rects.Add(new Rect(padding + (arrows_width * c) + (arrows_padding * c), padding + arrows_height * r + arrows_padding * r - scrollValue, arrows_width, arrows_height));
            }
        }

        // While the crop window is open, this whole window is disabled and faded.
        GUIState gui_state = links.guiManager.DisableGUI(links.guiManager.onShowCropImageWindow, links.guiManager.fadeColor_02);

        GUI.BeginGroup(validateImagesWindow_rect, string.Empty, styles.window);
        // The arrow image is centred in the button at 400 by 48 units. Down passes -1 and up
        // passes 1 as the scroll direction, each step scaled by scrollSpeed and frame time.
        if (links.guiManagerGeneral.ShowButton(down_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(down_rect.width / 2 - 400 * links.guiManager.ratio / 2, down_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio)))
        {
            links.guiManagerGeneral.ScrollList(ref validateImages_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, validateImages_scrollHeight);
        }
        if (links.guiManagerGeneral.ShowButton(up_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(up_rect.width / 2 - 400 * links.guiManager.ratio / 2, up_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio)))
        {
            links.guiManagerGeneral.ScrollList(ref validateImages_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, validateImages_scrollHeight);
        }

        GUI.DrawTexture(header_rect, guitextures.window_title_background);
        // The header text depends on onChangeTilePhoto: choosing one new photo for a tile, or
        // choosing several images to build tile textures from.
        links.guiManagerGeneral.ShowLabel(header_rect, links.collectionEditor.onChangeTilePhoto ? Translator.GetString("Ниже показаны изображения, загруженные с введенного вами адреса.\nВыберите новое изображение для плитки.") : Translator.GetString("Ниже показаны изображения, загруженные с введенного вами адреса.\nВыберите необходимые. На основе выбранных изображений будут созданы текстуры плитки."), "434343", 36, TextAnchor.MiddleCenter);

        // This nested group clips the cells, so rows shifted by scrolling are cut off at the grid
        // edges.
        GUI.BeginGroup(scroll_rect, string.Empty);

        for (int k = 0; k < arrows_rects.Count; k++)
        {
            // Stops at the first empty slot of the last row.
            if (links.webParser.images.Count <= k)
            {
                break;
            }

            Texture2D currentText = links.webParser.images[k];
            Rect cropButton_rect = new Rect(arrows_rects[k].xMax - 45 * links.guiManager.ratio, arrows_rects[k].yMin, 45 * links.guiManager.ratio, 45 * links.guiManager.ratio);

            GUI.DrawTexture(arrows_rects[k], currentText, ScaleMode.ScaleToFit);
            // Selected images get an orange outline on all four sides. Selection lives in
            // links.webParser.imagesSelected, not in this window.
            if (links.webParser.imagesSelected.Contains(currentText))
            {
                links.guiManager.DrawOutline(arrows_rects[k], padding, guitextures.underline_orange, "lrtb");
            }

            // The crop button opens the crop window on this texture and records its index in the
            // images list, so the cropped result can be matched back to it.
            if (links.guiManagerGeneral.ShowButton(cropButton_rect, guitextures.editCollection_editIcon, styles.standartButton_01))
            {
                links.guiManager.OpenCloseCropImageWindow(true, currentText);
                links.collectionEditor.onCropWebImage = true;
                links.collectionEditor.indexCroppedWebImage = k;
            }

            // The whole cell acts as an invisible button, drawn after the crop button that lies
            // over its top-right corner.
            if (links.guiManagerGeneral.ShowButton(arrows_rects[k]))
            {
                ValidateImagesFromWebWindow_Image_Click(currentText);
            }
        }
        GUI.EndGroup();

        // In change-photo mode no Save button is shown, so the window is left through Cancel or
        // the image click handler.
        if (links.collectionEditor.onChangeTilePhoto == false && links.guiManagerGeneral.ShowButton(null_rect, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44))
        {
            ValidateImagesFromWebWindow_DoneButton_Click();
        }
        if (links.guiManagerGeneral.ShowButton(null_02_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44))
        {
            ValidateImagesFromWebWindow_CancelButton_Click();
        }


        // Closes the window group, and the next line restores the GUI state saved before it.
        GUI.EndGroup();

        links.guiManager.EnableGUI(gui_state);
    }
}
