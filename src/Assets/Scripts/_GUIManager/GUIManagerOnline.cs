/*
 * Draws the budget (estimate) window for one immediate-mode Unity GUI pass and handles its button
 * clicks in the same call. When isWelrivexVersion is set, the window is a compact summary holding
 * only the totals and the buttons. Otherwise it is a full table: column widths are worked out from
 * which columns are visible, one row is laid out per budget tic, and in the
 * isSyvadexDravoraOnlineVersion case one row per budget glue follows, each drawn by ShowBudgetRow.
 * Buttons close the window, open follow-up windows or start order coroutines on the requester.
 * After EnableGUI restores the GUI state, the unit-money and scraps-settings child windows are
 * drawn on top.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class GUIManagerOnline : MonoBehaviour
{
	private void ShowBudgetWindow()
	{
		// FadeGUI is skipped while the wait window is showing.
		bool onShowWaitWindow = links.guiManager.onShowWaitWindow;
		if (!onShowWaitWindow)
		{
			links.guiManager.FadeGUI();
		}
		// The returned state is handed back to EnableGUI at the end of the method. The flag passed
		// here is true whenever either child window that is drawn after EnableGUI is open.
		GUIState currentState = links.guiManager.DisableGUI(links.guiManager.onShowUnitMoneyWindow || links.guiManager.onShowScrapsSettingsWindow);
		if (links.settingsManager.isWelrivexVersion)
		{
			// The window size is the screen size minus margins, clamped to at most 950x300. A
			// 1920x1080 screen gives 950x300, and an 800x600 screen gives 750x300.
			float windowWidth = Screen.width - 50f;
			float windowHeight = Screen.height - 20f;
			windowWidth = Mathf.Clamp(windowWidth, 1f, 950f);
			windowHeight = Mathf.Clamp(windowHeight, 1f, 300f);
			// Centers the window on screen. Everything drawn inside BeginGroup uses coordinates
			// relative to this rect.
			Rect windowRect = new Rect(Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight);
			GUI.BeginGroup(windowRect, string.Empty, styles.window);
			string discountInfoText = Translator.GetString("Вам предоставлена специальная скидка за самостоятельную разработку проекта.\nПри оформлении заказа вам будет выслано письмо с дизайн-проектом и расчётом.");
			// The title sits at (50,20) and the text blocks below it stack from its yMax.
			Rect titleRect = new Rect(50f, 20f, 70f, briefs_height);
			Rect discountInfoRect = new Rect(titleRect.xMin, titleRect.yMax, windowWidth - 50f, 50f);
			Rect orderCostRect = new Rect(titleRect.xMin, discountInfoRect.yMax + 40f, windowWidth - 50f, 50f);
			Rect discountedOrderCostRect = new Rect(orderCostRect.xMin, orderCostRect.yMax, orderCostRect.width, orderCostRect.height);
			// The buttons are anchored to the bottom-right corner of the group, using
			// windowRect.width and height rather than the screen size. The cancel button sits 5px
			// left of the order button.
			Rect saveAndCloseButtonRect = new Rect(windowRect.width - mainButton_width - 5f, windowRect.height - mainButton_height - 5f, mainButton_width, mainButton_height);
			Rect orderButtonRect = new Rect(windowRect.width - 150f - 5f, windowRect.height - mainButton_height - 5f, 150f, mainButton_height);
			Rect cancelButtonRect = new Rect(orderButtonRect.xMin - 120f - 5f, orderButtonRect.yMin, 120f, mainButton_height);
			GUI.Box(titleRect, Translator.GetString("Смета"), styles.label_02);
			GUI.Box(discountInfoRect, discountInfoText, styles.label_01);
			// The total comes from GetTotalTilesCost, formatted to two decimals and followed by
			// the currency label for the current money units and language.
			GUI.Box(orderCostRect, Translator.GetString("Стоимость заказа: ") + links.budgeter.GetTotalTilesCost().ToString("f2") + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), styles.label_15);
			if (links.budgeter.allowDiscount)
			{
				// The discounted figure is the total multiplied by discountValue. A total of 1000
				// with a discountValue of 0.9 shows 900.00.
				GUI.Box(discountedOrderCostRect, Translator.GetString("Стоимость заказа (со скидкой): ") + (links.budgeter.GetTotalTilesCost() * links.budgeter.discountValue).ToString("f2") + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), styles.label_15);
			}
			// During a purchase, cancel and order buttons are shown. Otherwise only save-and-close
			// is shown.
			if (links.guiManager.onBuyProcess)
			{
				if (GUI.Button(cancelButtonRect, Translator.GetString("Отмена"), styles.standartBlueButton_02))
				{
					// onBuyProcess is cleared as well as the window closed, so the next opening
					// shows the save-and-close variant.
					links.guiManager.onBuyProcess = false;
					links.guiManager.OpenCloseBudgetWindow(false);
				}
				// The order button uses textForBuyButton_02 when it is set and the translated
				// default label when it is empty.
				if (GUI.Button(orderButtonRect, (links.settingsManager.textForBuyButton_02 == string.Empty) ? Translator.GetString("Оформить заказ") : links.settingsManager.textForBuyButton_02, styles.standartOrangeButton_02))
				{
					// The budget window is closed first, then exactly one follow-up window is
					// opened. An empty tic list opens the empty-order window, a total below
					// minimumCostOrder opens the minimum-cost warning, and anything else opens the
					// order form.
					links.guiManager.OpenCloseBudgetWindow(false);
					if (links.budgeter.budgetTics.Count == 0)
					{
						links.guiManager.OpenCloseEmptyOrderWindow(true);
					}
					else if (links.budgeter.GetTotalTilesCost() < links.settingsManager.minimumCostOrder)
					{
						links.guiManager.OpenCloseMinimumCostOrderWarningWindow(true);
					}
					else
					{
						links.guiManager.OpenCloseOrderFormWindow(true);
					}
				}
			}
			else if (GUI.Button(saveAndCloseButtonRect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
			{
				links.guiManager.OpenCloseBudgetWindow(false);
			}
			GUI.EndGroup();
		}
		else
		{
			// The two button styles are swapped for their syravia variants when
			// isSyvadexDravoraOnlineVersion is set.
			GUIStyle secondaryButtonStyle = (!links.settingsManager.isSyvadexDravoraOnlineVersion) ? styles.standartBlueButton_02 : styles.syraviaButtonForIcon_green_02;
			GUIStyle orderButtonStyle = (!links.settingsManager.isSyvadexDravoraOnlineVersion) ? styles.standartOrangeButton_02 : styles.syraviaButtonForIcon_orange_02;
			// showOrderColumns is true only during a purchase or in PC mode, and never when
			// isQuavirixVersion is set. It decides whether the notes block is shown, where the
			// header starts, which count column is used and whether the reset-reserve button
			// appears.
			bool showOrderColumns = false;
			if (links.guiManager.onBuyProcess || links.guiManager.guiMode == GUIMode.PC)
			{
				if (!links.settingsManager.isQuavirixVersion)
				{
					showOrderColumns = true;
				}
			}
			float windowWidth = Screen.width - 50f;
			float windowHeight = Screen.height - 20f;
			// Same sizing as the compact layout, but clamped to at most 1200x830.
			windowWidth = Mathf.Clamp(windowWidth, 1f, 1200f);
			windowHeight = Mathf.Clamp(windowHeight, 1f, 830f);
			Rect windowRect = new Rect(Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight);
			GUI.BeginGroup(windowRect, string.Empty, styles.window);
			Rect titleRect = new Rect(50f, 20f, 70f, briefs_height);
			// The notes height is 105, or 165 for a rotated layout. The syvadex flag adds 20 and,
			// for a rotated layout, takes away 30, which gives 125 unrotated or 155 rotated.
			float notesHeight;
			if (links.layouter.layoutRotated)
			{
				notesHeight = 165f;
			}
			else
			{
				notesHeight = 105f;
			}
			if (links.settingsManager.isSyvadexDravoraOnlineVersion)
			{
				notesHeight += 20f;
				if (links.layouter.layoutRotated)
				{
					notesHeight -= 30f;
				}
			}
			Rect notesRect = new Rect(titleRect.xMin, titleRect.yMax, windowWidth - 100f, notesHeight);
			float rowHeight = 95f;
			float tableSideMargin = 40f;
			// The header starts directly under the title when the notes are hidden and under the
			// notes block when they are shown.
			Rect headerRect = new Rect(tableSideMargin, (!showOrderColumns) ? titleRect.yMax : notesRect.yMax, windowRect.width - tableSideMargin * 2f, 45f);
			float indexColumnWidth = 30f;
			float priceColumnWidth = 140f;
			// Exactly one count column has a non-zero width: 125 when order columns are hidden,
			// 200 when they are shown.
			float countColumnWidth = (!showOrderColumns) ? 125f : 0f;
			float countAltColumnWidth = (!showOrderColumns) ? 0f : 200f;
			float costColumnWidth = 135f;
			// The discount column shrinks to zero width when discounts are off.
			float discountCostColumnWidth = (!links.budgeter.allowDiscount) ? 0f : 135f;
			// The name column takes whatever width is left. For a 1200-wide window the header is
			// 1120 wide; with order columns hidden and no discount, that leaves 1120 -
			// (30+140+125+135) = 690.
			float nameColumnWidth = headerRect.width - (indexColumnWidth + priceColumnWidth + countColumnWidth + countAltColumnWidth + costColumnWidth + discountCostColumnWidth);
			float columnGap = 2f;
			// The columns are chained left to right, each starting at the previous column's xMax
			// plus the 2px gap. A zero-width column still adds its gap.
			Rect indexColumnRect = new Rect(headerRect.xMin, headerRect.yMin, indexColumnWidth, headerRect.height);
			Rect nameColumnRect = new Rect(indexColumnRect.xMax + columnGap, headerRect.yMin, nameColumnWidth, headerRect.height);
			Rect priceColumnRect = new Rect(nameColumnRect.xMax + columnGap, headerRect.yMin, priceColumnWidth, headerRect.height);
			Rect countColumnRect = new Rect(priceColumnRect.xMax + columnGap, headerRect.yMin, countColumnWidth, headerRect.height);
			Rect countAltColumnRect = new Rect(countColumnRect.xMax + columnGap, headerRect.yMin, countAltColumnWidth, headerRect.height);
			Rect costColumnRect = new Rect(countAltColumnRect.xMax + columnGap, headerRect.yMin, costColumnWidth, headerRect.height);
			Rect discountCostColumnRect = new Rect(costColumnRect.xMax + columnGap, headerRect.yMin, discountCostColumnWidth, headerRect.height);
			// Each header label is centered in its column by subtracting half of the label's fixed
			// width.
			Rect indexHeaderRect = new Rect(indexColumnRect.xMin + indexColumnRect.width / 2f - 12.5f, headerRect.yMin + 10f, 25f, 14f);
			// The name header is shifted right by the icon width plus 15, which lines it up with
			// the row text that follows the icon.
			Rect nameHeaderRect = new Rect(nameColumnRect.xMin + budgetIcon_width + 15f, headerRect.yMin + 10f, 90f, indexHeaderRect.height);
			Rect priceHeaderRect = new Rect(priceColumnRect.xMin + priceColumnRect.width / 2f - 15.5f, nameHeaderRect.yMin, 31f, indexHeaderRect.height);
			Rect countHeaderRect = new Rect(countColumnRect.xMin + countColumnRect.width / 2f - 30f, nameHeaderRect.yMin, 60f, indexHeaderRect.height * 2.5f);
			Rect countAltHeaderRect = new Rect(countAltColumnRect.xMin + countAltColumnRect.width / 2f - 19f, nameHeaderRect.yMin, 38f, indexHeaderRect.height);
			Rect costHeaderRect = default(Rect);
			Rect discountCostHeaderRect = default(Rect);
			// Whichever column is rightmost has the scrollbar width taken out before centering its
			// header. That is the discount column when discounts are on and the cost column
			// otherwise.
			if (links.budgeter.allowDiscount)
			{
				costHeaderRect = new Rect(costColumnRect.xMin + costColumnRect.width / 2f - 30f, nameHeaderRect.yMin, 60f, indexHeaderRect.height);
				discountCostHeaderRect = new Rect(discountCostColumnRect.xMin + (discountCostColumnRect.width - standartScrollbar_width) / 2f - 35f, nameHeaderRect.yMin, 70f, indexHeaderRect.height * 2f);
			}
			else
			{
				costHeaderRect = new Rect(costColumnRect.xMin + (costColumnRect.width - standartScrollbar_width) / 2f - 30f, nameHeaderRect.yMin, 60f, indexHeaderRect.height);
				// With no discount the discount header gets an empty rect and is never drawn.
				discountCostHeaderRect = new Rect(0f, 0f, 0f, 0f);
			}
			// The top separator sits 5px below the title or the notes, matching the header's
			// start.
			Rect headerTopSeparatorRect = new Rect(tableSideMargin, (!showOrderColumns) ? (titleRect.yMax + 5f) : (notesRect.yMax + 5f), headerRect.width, 2f);
			Rect headerBottomSeparatorRect = new Rect(tableSideMargin, headerRect.yMax, headerRect.width, 2f);
			// The vertical separators are inset 6px from the header top and are 13px shorter than
			// the header.
			Rect indexColumnSeparatorRect = new Rect(indexColumnRect.xMax, headerRect.yMin + 6f, 2f, headerRect.height - 13f);
			Rect nameColumnSeparatorRect = new Rect(nameColumnRect.xMax, indexColumnSeparatorRect.yMin, indexColumnSeparatorRect.width, indexColumnSeparatorRect.height);
			Rect priceColumnSeparatorRect = new Rect(priceColumnRect.xMax, indexColumnSeparatorRect.yMin, indexColumnSeparatorRect.width, indexColumnSeparatorRect.height);
			Rect countColumnSeparatorRect = new Rect(countColumnRect.xMax, indexColumnSeparatorRect.yMin, indexColumnSeparatorRect.width, indexColumnSeparatorRect.height);
			Rect countAltColumnSeparatorRect = new Rect(countAltColumnRect.xMax, indexColumnSeparatorRect.yMin, indexColumnSeparatorRect.width, indexColumnSeparatorRect.height);
			Rect costColumnSeparatorRect = new Rect(costColumnRect.xMax, indexColumnSeparatorRect.yMin, indexColumnSeparatorRect.width, indexColumnSeparatorRect.height);
			GUI.Box(headerTopSeparatorRect, string.Empty, styles.horizontalSeparator);
			GUI.Box(headerBottomSeparatorRect, string.Empty, styles.horizontalSeparator);
			GUI.Box(indexColumnSeparatorRect, string.Empty, styles.verticalSeparator);
			GUI.Box(nameColumnSeparatorRect, string.Empty, styles.verticalSeparator);
			GUI.Box(priceColumnSeparatorRect, string.Empty, styles.verticalSeparator);
			// Only the separator after the visible count column is drawn.
			if (showOrderColumns)
			{
				GUI.Box(countAltColumnSeparatorRect, string.Empty, styles.verticalSeparator);
			}
			else
			{
				GUI.Box(countColumnSeparatorRect, string.Empty, styles.verticalSeparator);
			}
			// The separator after the cost column is drawn only when a discount column follows it.
			if (links.budgeter.allowDiscount)
			{
				GUI.Box(costColumnSeparatorRect, string.Empty, styles.verticalSeparator);
			}
			GUI.Box(indexHeaderRect, "№", styles.label_04);
			GUI.Box(nameHeaderRect, Translator.GetString("Наименование"), styles.label_04);
			GUI.Box(priceHeaderRect, Translator.GetString("Цена"), styles.label_04);
			if (!showOrderColumns)
			{
				GUI.Box(countHeaderRect, Translator.GetString("Кол-во"), styles.label_04);
			}
			if (showOrderColumns)
			{
				GUI.Box(countAltHeaderRect, Translator.GetString("Кол-во"), styles.label_04);
			}
			GUI.Box(costHeaderRect, Translator.GetString("Стоимость"), styles.label_04);
			if (links.budgeter.allowDiscount)
			{
				GUI.Box(discountCostHeaderRect, Translator.GetString("Стоимость\nсо скидкой"), styles.label_04);
			}
			// The button row is built right to left from the bottom-right corner. Each button's
			// anchor depends on which buttons to its right are shown.
			Rect saveAndCloseButtonRect = new Rect(windowRect.width - mainButton_width - 5f, windowRect.height - mainButton_height - 5f, mainButton_width, mainButton_height);
			float buttonWidth = (!links.settingsManager.isSyvadexDravoraOnlineVersion) ? 150f : 210f;
			Rect orderButtonRect = new Rect(windowRect.width - buttonWidth - 5f, windowRect.height - mainButton_height - 5f, buttonWidth, mainButton_height);
			buttonWidth = ((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? 120f : 190f);
			Rect cancelButtonRect = new Rect(orderButtonRect.xMin - buttonWidth - 5f, orderButtonRect.yMin, buttonWidth, mainButton_height);
			buttonWidth = ((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? 300f : 270f);
			// The reset-reserve button sits left of save-and-close outside a purchase and left of
			// cancel during one.
			Rect resetReserveButtonRect = new Rect(((!links.guiManager.onBuyProcess) ? saveAndCloseButtonRect.xMin : cancelButtonRect.xMin) - buttonWidth - 5f, cancelButtonRect.yMin, buttonWidth, mainButton_height);
			buttonWidth = ((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? 200f : 200f);
			Rect unitMoneyButtonRect = new Rect(((!links.guiManager.onBuyProcess) ? saveAndCloseButtonRect.xMin : resetReserveButtonRect.xMin) - buttonWidth - 5f, cancelButtonRect.yMin, buttonWidth, mainButton_height);
			buttonWidth = ((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? 230f : 170f);
			// The scraps-settings button goes left of reset-reserve when order columns are shown.
			// Otherwise it goes left of cancel during a purchase, or left of save-and-close
			// outside one.
			Rect scrapsSettingsButtonRect = new Rect(((!showOrderColumns) ? ((!links.guiManager.onBuyProcess) ? saveAndCloseButtonRect.xMin : cancelButtonRect.xMin) : resetReserveButtonRect.xMin) - buttonWidth - 5f, resetReserveButtonRect.yMin, buttonWidth, resetReserveButtonRect.height);
			// The close button is a 32x32 square 8px from the top-right corner.
			Rect closeButtonRect = new Rect(windowRect.width - 40f, 8f, 32f, 32f);
			float listIconHeight = mainButton_height - 16f;
			// The list icon is 16px shorter than the order button, and its width keeps a 107:103
			// ratio to its height.
			Rect listIconRect = new Rect(orderButtonRect.xMin + 5f, orderButtonRect.yMin + 8f, 107f * (listIconHeight / 103f), listIconHeight);
			// This counts how many 95px rows fit between the header bottom and the button row,
			// less 40px of spacing, rounded down. For example, 500px of space gives floor(500/95)
			// = 5 rows.
			int fittingRowCount = Mathf.FloorToInt((windowHeight - headerRect.yMax - (windowRect.height - saveAndCloseButtonRect.yMin) - 40f) / rowHeight);
			// The rows area holds the fitting rows plus 2px gaps between them. Five rows give 5*95
			// + 2*4 = 483.
			Rect rowsAreaRect = new Rect(headerRect.xMin, headerRect.yMax + 2f, headerRect.width, fittingRowCount * rowHeight + 2f * (fittingRowCount - 1));
			// A screen-space copy of the rows area is kept in a field, made by adding the window
			// offset to the group-relative rect.
			budgetRowsArea_rect = new Rect(windowRect.xMin + rowsAreaRect.xMin, windowRect.yMin + rowsAreaRect.yMin, rowsAreaRect.width, rowsAreaRect.height);
			// This count adds the glue rows whether or not the syvadex flag is set. It is used
			// only to place the totals below the last visible row.
			int visibleRowCount = Mathf.Min(links.budgeter.budgetTics.Count + links.glueManager.GetAllBudgetGlues().Count, fittingRowCount);
			// The totals are right-aligned to the last visible column and placed 15px below the
			// visible rows.
			Rect totalRect = new Rect(((!links.budgeter.allowDiscount) ? costColumnRect.xMax : discountCostColumnRect.xMax) - 200f, rowsAreaRect.yMin + rowHeight * visibleRowCount + 15f, 200f, 25f);
			Rect discountTotalRect = new Rect(totalRect.xMin - 118f, totalRect.yMax, totalRect.width + 118f, totalRect.height);
			// This inner group clips the rows to the rows area, so rows scrolled outside it are
			// cut off.
			GUI.BeginGroup(new Rect(rowsAreaRect), string.Empty);
			// Glue rows add to the scroll length only when the syvadex flag is set, which is also
			// the only case where they are drawn.
			int rowCount = links.budgeter.budgetTics.Count;
			if (links.settingsManager.isSyvadexDravoraOnlineVersion)
			{
				rowCount += links.glueManager.GetAllBudgetGlues().Count;
			}
			bool needsScrollbar = false;
			if (rowCount > fittingRowCount)
			{
				needsScrollbar = true;
			}
			float scrollOffset = 0f;
			if (needsScrollbar)
			{
				// The maximum offset is the full content height minus the visible height. With 8
				// rows and 5 that fit: 8*95 + 2*4 - 483 = 285, so a scroll value of 0.5 gives an
				// offset of 142.5.
				float maxScrollOffset = rowHeight * rowCount + 2f * (fittingRowCount - 1) - rowsAreaRect.height;
				scrollOffset = maxScrollOffset * budget_table_scrollValue;
				scrollOffset = Mathf.Clamp(scrollOffset, 0f, maxScrollOffset);
			}
			Rect scrollbarRect = new Rect(rowsAreaRect.width - standartScrollbar_width, 0f, standartScrollbar_width, rowsAreaRect.height);
			if (needsScrollbar)
			{
				// The scrollbar updates budget_table_scrollValue by reference after the offset was
				// already computed, so a drag takes effect on the next frame.
				ShowVerticalScrollbar(scrollbarRect, ref budget_table_scrollValue, links.guiManagerGeneral.scrollValue_min, links.guiManagerGeneral.scrollValue_max);
			}
			List<Rect> rowRects = new List<Rect>();
			// Rows are built as rects first. The first row starts at 2 minus the scroll offset,
			// and each later row sits 2px below the previous one, so scrolling shifts every row
			// together.
			for (int i = 0; i < links.budgeter.budgetTics.Count; i++)
			{
				Rect lastRowRect = Tools.GetLastRect(rowRects);
				Rect rowRect = default(Rect);
				if (i == 0)
				{
					rowRect = new Rect(0f, 2f - scrollOffset, headerRect.width, rowHeight);
				}
				else
				{
					rowRect = new Rect(0f, lastRowRect.yMax + 2f, lastRowRect.width, lastRowRect.height);
				}
				rowRects.Add(rowRect);
			}
			for (int j = 0; j < rowRects.Count; j++)
			{
				UsedTic usedTic = links.budgeter.budgetTics[j];
				// Every row except the last gets a separator along its bottom edge. The separator
				// stops 27px short of the right edge, which leaves space for the scrollbar.
				if (j != rowRects.Count - 1)
				{
					Rect separatorRect = new Rect(0f, rowRects[j].yMax, rowsAreaRect.width - 27f, 2f);
					GUI.Box(separatorRect, string.Empty, styles.horizontalSeparator);
				}
				Texture2D ticTexture = null;
				// The tic's vertical texture is used when present, with the parser's default tile
				// texture as the fallback.
				if (usedTic.tic.ticTexture_vertical != null)
				{
					ticTexture = usedTic.tic.ticTexture_vertical;
				}
				else
				{
					ticTexture = links.parser.tileTextureDefault;
				}
				// Tic rows pass a null glue. The row index j is the tic's position in budgetTics.
				ShowBudgetRow(rowRects[j], j, usedTic, null, ticTexture, showOrderColumns, links.budgeter.allowDiscount, indexColumnWidth, nameColumnWidth, priceColumnWidth, countColumnWidth, countAltColumnWidth, costColumnWidth, discountCostColumnWidth);
			}
			if (links.settingsManager.isSyvadexDravoraOnlineVersion)
			{
				// Glue rows are appended after the tic rows, so their row indices continue from
				// the tic count.
				int firstGlueRow = rowRects.Count;
				for (int k = 0; k < links.glueManager.GetAllBudgetGlues().Count; k++)
				{
					Rect lastRowRect = Tools.GetLastRect(rowRects);
					Rect rowRect = new Rect(0f, lastRowRect.yMax + 2f, lastRowRect.width, lastRowRect.height);
					rowRects.Add(rowRect);
				}
				for (int l = firstGlueRow; l < rowRects.Count; l++)
				{
					int glueIndex = l - firstGlueRow;
					// If the glue list turns out shorter than the rows already built, the index is
					// logged and drawing stops.
					if (links.glueManager.GetAllBudgetGlues().Count <= glueIndex)
					{
						Debug.Log("index: " + glueIndex + " / " + l + " / " + rowRects.Count);
						break;
					}
					BudgetGlue budgetGlue = links.glueManager.GetAllBudgetGlues()[glueIndex];
					// The first glue row gets a top separator, because the last tic row was drawn
					// without a bottom one.
					if (glueIndex == 0)
					{
						Rect glueTopSeparatorRect = new Rect(0f, rowRects[l].yMin, rowsAreaRect.width - 27f, 2f);
						GUI.Box(glueTopSeparatorRect, string.Empty, styles.horizontalSeparator);
					}
					if (l != rowRects.Count - 1)
					{
						Rect separatorRect = new Rect(0f, rowRects[l].yMax, rowsAreaRect.width - 27f, 2f);
						GUI.Box(separatorRect, string.Empty, styles.horizontalSeparator);
					}
					Texture2D glueTexture = null;
					// Unlike tic rows, a glue row gets no fallback texture; a glue without an
					// image passes null.
					if (budgetGlue.glue.image != null)
					{
						glueTexture = budgetGlue.glue.image;
					}
					ShowBudgetRow(rowRects[l], l, null, budgetGlue, glueTexture, showOrderColumns, links.budgeter.allowDiscount, indexColumnWidth, nameColumnWidth, priceColumnWidth, countColumnWidth, countAltColumnWidth, costColumnWidth, discountCostColumnWidth);
				}
			}
			GUI.EndGroup();
			// The title is drawn after the rows group has ended, so it uses window coordinates and
			// is not clipped.
			GUI.Box(titleRect, Translator.GetString("Смета"), styles.label_02);
			if (showOrderColumns)
			{
				string notesText = string.Empty;
				// English always gets the single general note. Other languages get the longer
				// rich-text note for a rotated layout and the shorter note otherwise.
				if (Translator.language == Language.En)
				{
					notesText = Translator.GetString("Программа рассчитала количество плитки с максимальной эффективностью укладки и без учета возможных сколов во время укладки. Плитка является хрупким товаром и мы рекомендуем делать запас в размере 5% на базовую плитку.\nПри расчёте количества плитки не учитывается её рисунок. Рекомендуем вам перепроверить количество.");
				}
				else if (links.layouter.layoutRotated)
				{
					// The size tag uses the label's font size, plus 2 unless the syvadex flag is
					// set.
					float notesFontSize = styles.label_01.fontSize;
					if (!links.settingsManager.isSyvadexDravoraOnlineVersion)
					{
						notesFontSize += 2f;
					}
					string sizeTag = "<size=" + notesFontSize + ">";
					if (links.settingsManager.isSyvadexDravoraOnlineVersion || links.general.isWebGL)
					{
						sizeTag = string.Empty;
					}
					notesText = Translator.GetString(sizeTag + "<b>Для плиток, участвующих в диагональной раскладке, при расчёте количества на всех стенах каждый кусочек считается как отдельная плитка, обрезки не используются. Поэтому рассчитанное количество плиток может быть больше действительно необходимого.</b></size>\nЕсли для плитки указано \"Обрезки используются\", то программа пытается использовать остатки одних плиток для укладки других. В этом расчёте могут быть неточности. Рисунок при этом не учитывается.\nЕсли для плитки указано \"Обрезки не используются\", то каждый кусочек считается как отдельная плитка, обрезки не используются. Поэтому рассчитанное количество плиток может быть больше действительно необходимого.\nТак же, расчёт идёт без учета возможных сколов во время укладки. Плитка является хрупким товаром и мы рекомендуем делать запас в размере 5% на базовую плитку.\nРекомендуем вам перепроверить количество самостоятельно.");
					if (links.settingsManager.isSyvadexDravoraOnlineVersion || links.general.isWebGL)
					{
						notesText = notesText.Replace("<b>", string.Empty).Replace("</b>", string.Empty).Replace("</size>", string.Empty);
					}
				}
				else
				{
					notesText = Translator.GetString("Если для плитки указано \"Обрезки используются\", то программа пытается использовать остатки одних плиток для укладки других. В этом расчёте могут быть неточности. Рисунок при этом не учитывается.\nЕсли указано \"Обрезки не используются\", то каждый кусочек считается как отдельная плитка, обрезки не используются. Поэтому рассчитанное количество плиток может быть больше действительно необходимого.\nТак же, расчёт идёт без учета возможных сколов во время укладки. Плитка является хрупким товаром и мы рекомендуем делать запас в размере 5% на базовую плитку.\nРекомендуем вам перепроверить количество самостоятельно.");
				}
				if (links.settingsManager.isSyvadexDravoraOnlineVersion)
				{
					// The syvadex variant appends an extra translated line to whichever note was
					// chosen.
					notesText = notesText + "\n" + Translator.GetString("Перед заказом уточните наличие и цену плитки в магазине");
				}
				GUI.Box(notesRect, notesText, styles.label_01);
			}
			// The total is always shown, and the discounted total is added below it only when
			// discounts are on.
			GUI.Box(totalRect, Translator.GetString("Итого") + ": " + links.budgeter.GetTotalTilesCost().ToString("f2") + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), styles.label_15);
			if (links.budgeter.allowDiscount)
			{
				GUI.Box(discountTotalRect, Translator.GetString("Итого (со скидкой)") + ": " + (links.budgeter.GetTotalTilesCost() * links.budgeter.discountValue).ToString("f2") + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), styles.label_15);
			}
			// The money-units button is shown only when isCallaTixVersion is set, and it opens the
			// unit-money child window drawn at the end.
			if (links.settingsManager.isCallaTixVersion && GUI.Button(unitMoneyButtonRect, (!links.settingsManager.isSyvadexDravoraOnlineVersion) ? Translator.GetString("Изменить денежные единицы") : Translator.GetString("Изменить денежные единицы"), secondaryButtonStyle))
			{
				links.guiManager.OpenCloseUnitMoneyWindow(true);
			}
			// The reset-reserve button appears only with order columns. Clicking it calls
			// ResetReserveCounts on the budgeter.
			if (showOrderColumns && GUI.Button(resetReserveButtonRect, Translator.GetString((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? "Вернуть количество, расчитанное программой без учета запаса" : "Количество, рассчитанное\nбез учёта запаса"), secondaryButtonStyle))
			{
				links.budgeter.ResetReserveCounts();
			}
			// The scraps-settings button is always available in the table layout and opens its
			// child window.
			if (GUI.Button(scrapsSettingsButtonRect, Translator.GetString((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? "Настроить использование обрезков" : "Использование\nобрезков"), secondaryButtonStyle))
			{
				links.guiManager.OpenCloseScrapsSettingsWindow(true);
			}
			if (links.guiManager.onBuyProcess)
			{
				// With the syvadex flag, the top-right close button ends the purchase and takes
				// the place of the cancel button.
				if (links.settingsManager.isSyvadexDravoraOnlineVersion && GUI.Button(closeButtonRect, string.Empty, styles.closeButton))
				{
					links.guiManager.onBuyProcess = false;
					links.guiManager.OpenCloseBudgetWindow(false);
				}
				if (!links.settingsManager.isSyvadexDravoraOnlineVersion && GUI.Button(cancelButtonRect, (!links.settingsManager.isSyvadexDravoraOnlineVersion) ? Translator.GetString("Отмена") : Translator.GetString("Скачать версию\nдля печати"), secondaryButtonStyle))
				{
					if (links.settingsManager.isSyvadexDravoraOnlineVersion)
					{
						StartCoroutine(links.social.DownloadPrintableBudgetToDrive_Syvadex());
					}
					else
					{
						// Cancel clears onBuyProcess as well as closing the window, so the next
						// opening shows save-and-close.
						links.guiManager.onBuyProcess = false;
						links.guiManager.OpenCloseBudgetWindow(false);
					}
				}
				// Order routing checks are tried in order: an empty tic list, then a total below
				// minimumCostOrder, then the quavirix coroutine, then the syvadex coroutines (old
				// or new, chosen by syvadexOrderViaRequest), then a direct CreateOrder when the
				// form may be skipped, and finally the order form.
				if (GUI.Button(orderButtonRect, (links.settingsManager.textForBuyButton_02 == string.Empty) ? Translator.GetString("Оформить заказ") : links.settingsManager.textForBuyButton_02, orderButtonStyle))
				{
					links.guiManager.OpenCloseBudgetWindow(false);
					if (links.budgeter.budgetTics.Count == 0)
					{
						links.guiManager.OpenCloseEmptyOrderWindow(true);
					}
					else if (links.budgeter.GetTotalTilesCost() < links.settingsManager.minimumCostOrder)
					{
						links.guiManager.OpenCloseMinimumCostOrderWarningWindow(true);
					}
					else if (links.settingsManager.isQuavirixVersion)
					{
						StartCoroutine(links.requester.CreateOrder_quavirix());
					}
					else if (links.settingsManager.isSyvadexDravoraOnlineVersion)
					{
						if (links.settingsManager.syvadexOrderViaRequest)
						{
							StartCoroutine(links.requester.CreateOrder_Syvadex_Old());
						}
						else
						{
							StartCoroutine(links.requester.CreateOrder_Syvadex());
						}
					}
					else if (links.settingsManager.allowSkipOrderForm)
					{
						StartCoroutine(links.requester.CreateOrder());
					}
					else
					{
						links.guiManager.OpenCloseOrderFormWindow(true);
					}
				}
			}
			else if (GUI.Button(saveAndCloseButtonRect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
			{
				links.guiManager.OpenCloseBudgetWindow(false);
			}
			if (links.settingsManager.isSyvadexDravoraOnlineVersion)
			{
				// The list icon is drawn after the order button so that it appears on top of it.
				GUI.DrawTexture(listIconRect, guitextures.SyraviaButtonIcon_List, ScaleMode.ScaleToFit);
			}
			GUI.EndGroup();
		}
		// The GUI state is restored before the child windows are drawn, so they take input on top
		// of the budget window.
		links.guiManager.EnableGUI(currentState);
		if (links.guiManager.onShowUnitMoneyWindow)
		{
			ShowUnitMoneyWindow();
		}
		if (links.guiManager.onShowScrapsSettingsWindow)
		{
			ShowScrapsSettingsWindow();
		}
	}
}
