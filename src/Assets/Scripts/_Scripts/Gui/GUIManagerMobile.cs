/*
 * Draws one row of the tile budget list with Unity's immediate-mode GUI, inside the row's own
 * group: a numbered title with the tile's size, an editable price field, a label saying whether
 * scraps are used, minus and plus buttons around the reserved quantity, and the row's total cost.
 * Layout rectangles are rebuilt on every call from the shared `ratio` and the current orientation.
 * A committed price edit is written back to the tile and flags the budgeter to recalculate.
 * Quantity changes go to the arrow click handlers, and the price-value rectangle is recorded in
 * `rectsComboboxes_budget_01` in outer coordinates.
 */
using System;
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour {

    /// <summary>
    /// Renders one budget entry; `_index` is zero-based and only used for the visible numbering,
    /// while `_budgetTic` supplies both the tile data and the precomputed reserve quantities and
    /// cost.
    /// </summary>
    private void ShowBudgetRow(Rect _rectRow, UsedTic _budgetTic, int _index) {
        TileInCollection _tic = _budgetTic.tic;
        string s_countMeters = String.Empty;
        string s_valueMeters = String.Empty;

        // Tiles whose unit string matches the box unit show a whole box count; every other tile
        // shows its reserve area converted from square metres to square feet with two decimals.
        if (string.Equals(_tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box))) {
            s_countMeters = _budgetTic.countBoxes_withReserve.ToString();
            s_valueMeters = UnitsManager.GetUnitStringByEnum(Units.box);
        } else {
            s_countMeters = UnitsManager.GetStringFromFloat(
                UnitsManager.GetSquare_from_sqm(_budgetTic.areaTiles_withReserve, Units.sqft), 2, 2);
            s_valueMeters = UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft);
        }

        // The visible numbering is one-based, so index 0 becomes "1. ".
        string s_number = (_index + 1).ToString() + ". ";

        // `ticSize` is multiplied by 1000 before `GetLength_from_mm`, so the size is scaled into
        // millimetres and then converted to inches. For example, 0.3 becomes 300 mm before the
        // conversion.
        string s_count_collection_name =
            s_number + _tic.ticBrandName + " - " +
                                           _tic.ticCollectionName + " - " + _tic.ticName + "\n" +
                                           _tic.ticType_russianName + " " + UnitsManager.GetStringFromFloat(
                UnitsManager.GetLength_from_mm(_tic.ticSize.x * 1000, Units.inch), 0, 2) + "x" +
                                           UnitsManager.GetStringFromFloat(
                                               UnitsManager.GetLength_from_mm(_tic.ticSize.y * 1000, Units.inch), 0,
                                               2) + " " + UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch);


        Rect rect_count, rect_price, rect_textfieldPrice, rect_cost, rect_countArea, rect_valueArea, rect_separator,
            rect_arrowLeft, rect_arrowRight, rect_priceValue, rect_countPieces;
        // Both orientations share the title and price-field rectangles. They differ in where the
        // price value, arrows and cost block sit, and every offset is scaled by `ratio`.
        if (links.guiManager.orientation == Orientation.Horizontal) {
            rect_count = new Rect(13 * links.guiManager.ratio, 20 * links.guiManager.ratio, _rectRow.width - 13 * links.guiManager.ratio, 115 * links.guiManager.ratio);
            rect_textfieldPrice = new Rect(rect_count.xMin, rect_count.yMax, 230 * links.guiManager.ratio, 74 * links.guiManager.ratio);

            // In horizontal layout the price value sits to the right of the text field on the same
            // row, and the scraps label spans from the field's left edge to the value's right
            // edge.
            rect_priceValue = new Rect(rect_textfieldPrice.xMax + links.guiManagerGeneral.standartOffset_02, rect_textfieldPrice.yMin + 10 * links.guiManager.ratio, 330 * links.guiManager.ratio, rect_textfieldPrice.height - 10 * links.guiManager.ratio);
            rect_price = new Rect(rect_textfieldPrice.xMin, rect_textfieldPrice.yMax, rect_priceValue.xMax - rect_textfieldPrice.xMin, rect_textfieldPrice.height);

            rect_arrowLeft = new Rect(rect_priceValue.xMax + 120 * links.guiManager.ratio, 175 * links.guiManager.ratio, 90 * links.guiManager.ratio, 90*links.guiManager.ratio);
            rect_countArea = new Rect(rect_arrowLeft.xMax, rect_arrowLeft.yMin, 375 * links.guiManager.ratio, rect_textfieldPrice.height);
            rect_countPieces = new Rect(rect_countArea.xMin, rect_countArea.yMax, rect_countArea.width, rect_countArea.height);
            rect_arrowRight = new Rect(rect_countArea.xMax, rect_arrowLeft.yMin, rect_arrowLeft.width, rect_arrowLeft.height);
            rect_cost = new Rect(rect_arrowRight.xMax + 160 * links.guiManager.ratio, 145 * links.guiManager.ratio, 240 * links.guiManager.ratio, 55 * links.guiManager.ratio);
            rect_valueArea = new Rect(rect_cost.xMin, rect_cost.yMax, 380 * links.guiManager.ratio, rect_countArea.height);

            rect_separator = new Rect(0f, _rectRow.height - 2, _rectRow.width, 2f);
        } else {
            rect_count = new Rect(13 * links.guiManager.ratio, 20 * links.guiManager.ratio, _rectRow.width - 13 * links.guiManager.ratio, 115 * links.guiManager.ratio);
            rect_textfieldPrice = new Rect(rect_count.xMin, rect_count.yMax, 230 * links.guiManager.ratio, 74 * links.guiManager.ratio);

            // In vertical layout the price value drops below the text field, so the scraps label
            // moves under it and stretches to the right arrow.
            rect_priceValue = new Rect(rect_textfieldPrice.xMin, rect_textfieldPrice.yMax + 20 * links.guiManager.ratio, 290 * links.guiManager.ratio, rect_textfieldPrice.height);
            rect_arrowLeft = new Rect(rect_priceValue.xMax + 50 * links.guiManager.ratio, 175 * links.guiManager.ratio, 90 * links.guiManager.ratio, 90*links.guiManager.ratio);
            rect_countArea = new Rect(rect_arrowLeft.xMax, rect_arrowLeft.yMin, 320 * links.guiManager.ratio, 72*links.guiManager.ratio);
            rect_countPieces = new Rect(rect_countArea.xMin, rect_countArea.yMax, rect_countArea.width, rect_countArea.height);
            rect_arrowRight = new Rect(rect_countArea.xMax, rect_arrowLeft.yMin, rect_arrowLeft.width, rect_arrowLeft.height);
            rect_price = new Rect(rect_textfieldPrice.xMin, rect_priceValue.yMax, rect_arrowRight.xMax - rect_textfieldPrice.xMin, rect_textfieldPrice.height);
            rect_cost = new Rect(rect_arrowRight.xMax + 20 * links.guiManager.ratio, rect_textfieldPrice.yMin, 240 * links.guiManager.ratio, 55 * links.guiManager.ratio);
            rect_valueArea = new Rect(rect_cost.xMin, rect_cost.yMax, 380 * links.guiManager.ratio, 140  * links.guiManager.ratio);

            rect_separator = new Rect(0f, _rectRow.height - 2, _rectRow.width, 2f);
        }

        // All rectangles above are relative to `_rectRow` from here until `EndGroup`. The
        // separator's y of `height - 2` places a 2-pixel line at the row's bottom.
        GUI.BeginGroup(_rectRow);
        links.guiManagerGeneral.ShowLabel(rect_count, s_count_collection_name, "646464", 48);

        // The field is refilled from `ticPrice` on every draw, so unsaved typing is not held in
        // this local variable. The field key includes `ticID` so each row's field stays distinct.
        string s_price = _tic.ticPrice.ToString("f2");

        bool pressedEnter = links.guiManagerGeneral.ShowTextfield_Terminal(rect_textfieldPrice, default(Rect), null,
            "2a80b9", 60, TextAnchor.UpperLeft, true, ref s_price, string.Empty, "ticPrice_budget_" + _tic.ticID, "цена", 1);

        links.guiManagerGeneral.ShowLabel(rect_price, _budgetTic.scraps.Count == 0 ? Translator.GetString("Обрезки не используются") : Translator.GetString("Обрезки используются"), "646464", 44);

        // The edit is only applied when the text field call returns true.
        if (pressedEnter) {

            // The trimmed text is parsed with `Convert.ToSingle`, which follows the current
            // culture's number format. On success the new price is stored and a budget
            // recalculation is requested.
            s_price = Tools.TrimStringToFloat(s_price, "f2");
            try {
                _tic.ticPrice = Convert.ToSingle(s_price);
                links.budgeter.TurnNeedCalculateBudget(true);
            } catch (Exception ex) {
                print("Exception on convert: " + ex.Message);
            }
        }

        // The group makes coordinates local, so the row's origin is added back to store the
        // price-value area in the caller's coordinate space.
        rectsComboboxes_budget_01.Add(new Rect(_rectRow.xMin + rect_priceValue.xMin, _rectRow.yMin + rect_priceValue.yMin,
            rect_priceValue.width, rect_priceValue.height));

        // The minus and plus buttons only forward the entry to their handlers; any quantity change
        // happens there.
        if (links.guiManagerGeneral.ShowButton(rect_arrowLeft, guitextures.minusIcon, styles.standartButton_01)) {
            BudgetRow_ArrowLeftButton_Click(_budgetTic);
        }

        links.guiManagerGeneral.ShowLabel(rect_countArea, s_countMeters + " " + s_valueMeters, "646464", 48,
            TextAnchor.MiddleCenter);

        // The piece count under the area or box figure uses the reserve tile count.
        links.guiManagerGeneral.ShowLabel(rect_countPieces,
            Translator.GetString("это") + " " + _budgetTic.countTiles_withReserve.ToString() + " " +
            UnitsManager.GetUnitStringByEnum(Units.pcs), "919191", 36, TextAnchor.UpperCenter);

        if (links.guiManagerGeneral.ShowButton(rect_arrowRight, guitextures.plusIcon, styles.standartButton_01)) {
            BudgetRow_ArrowRightButton_Click(_budgetTic);
        }

        links.guiManagerGeneral.ShowLabel(rect_cost, Translator.GetString("Стоимость"), "646464", 48);

        // `s_price` is reused here for the cost text. The currency suffix is wrapped in rich-text
        // tags with its size scaled by `ratio`; for example, a ratio of 0.5 gives size 24.
        // Horizontal layout keeps it on one line, while vertical layout breaks before the
        // currency.
        s_price = _budgetTic.costTiles_withReserve.ToString("f2") + (links.guiManager.orientation == Orientation.Horizontal ? " " : "\n") +
                  "<color=#646464><size=" + Mathf.RoundToInt(48*links.guiManager.ratio).ToString() + ">" + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language).Trim() +
                  "</size></color>";
        links.guiManagerGeneral.ShowLabel(rect_valueArea, s_price, "646464", 60);

        GUI.DrawTexture(rect_separator, guitextures.separator);
        GUI.EndGroup();
    }
}
