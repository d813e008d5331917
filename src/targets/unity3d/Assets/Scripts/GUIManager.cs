/*
 * Draws two modal windows of GUIManagerOnline with Unity's immediate-mode GUI, so all layout math,
 * control drawing and value binding run again on every GUI pass. The application settings window
 * lays out a scrolled column of labelled rows inside a centred panel. It binds toggles and text
 * fields directly to fields of links.settingsManager, routes graphics toggles and unit cycling
 * through setter methods, and checks the numeric text only when the apply button is pressed. The
 * activation window is a two-step form driven by links.activator.activationStep: a login step that
 * writes the typed credentials into the activator and starts its check coroutine, and a summary
 * step that shows per-platform license counts from links.activator.foundedUser. Both windows use
 * mainButton_width and mainButton_height for a bottom-right button pair and close themselves
 * through links.guiManager.
 */
using UnityEngine;
using System;
using Ionic.Zip;
using System.Net.Mail;
using HtmlAgilityPack;
using System.Text;

public partial class GUIManagerOnline : MonoBehaviour {

	////////////////////////////////////////////////////////////////////////////////////////////////////
	private void ShowApplicationSettingsWindow()
	{
		// Skipped while links.guiManager.onShowWaitWindow is true; otherwise FadeGUI is called on
		// every GUI pass for as long as this window is shown.
		if(!links.guiManager.onShowWaitWindow) links.guiManager.FadeGUI();
		
		float windowSize_x = 650F;
		float windowSize_y = 580F;
		// Centres a fixed 650x580 panel on screen; for example, on a 1920x1080 screen it starts at
		// x = 960 - 325 = 635 and y = 540 - 290 = 250.
		Rect windowRect = new Rect(Screen.width/2F - windowSize_x/2, Screen.height/2F - windowSize_y/2, windowSize_x, windowSize_y);
		
		float localOffset_x = 30F;
		float localOffset_y = 30F;
		
		float toggleWidth = 300F;
		float toggleWidth_01 = 180F;
		
		float toggleHeight = 33F;
		float checkBoxSize = 20F;
		float belowOffset = 15F;
		
		// Scaled by links.guiManager.ratio and used as the height of the two scroll-arrow strips;
		// with ratio 1 each strip is 85 units tall.
		float minilogoWidth = 85F * links.guiManager.ratio;
		
		
		// These rects are relative to the window group opened below, not to the screen: the main
		// button sits 5 units in from the window's bottom-right corner, and the cancel button sits
		// 5 units to its left with the same size.
		Rect mainButton = new Rect(windowRect.width - mainButton_width - 5F, windowRect.height - mainButton_height - 5F, mainButton_width, mainButton_height);
		Rect cancelButton = new Rect(mainButton.xMin - 5F - mainButton_width, mainButton.yMin, mainButton_width, mainButton_height);
		
		// The top arrow strip spans the window width minus a 30-unit margin on each side and sits
		// standartOffset_02 below the window top.
		Rect topScrollArrow = new Rect(windowRect.width * 0F + localOffset_x, links.guiManagerGeneral.standartOffset_02, windowRect.width - localOffset_x * 2F, minilogoWidth);
		// The bottom arrow strip sits above the button row, with standartOffset_02 between them,
		// so its position depends on mainButton_height.
		Rect bottomScrollArrow = new Rect(topScrollArrow.xMin, mainButton.yMin - minilogoWidth - links.guiManagerGeneral.standartOffset_02, topScrollArrow.width, topScrollArrow.height);
		// The scroll viewport fills the space between the two arrow strips, leaving a
		// standartOffset_01 gap against each strip; its height therefore shrinks if the buttons or
		// the ratio-scaled strips grow.
		Rect scrollRect = new Rect(localOffset_x, topScrollArrow.yMax + links.guiManagerGeneral.standartOffset_01, topScrollArrow.width, bottomScrollArrow.yMin - topScrollArrow.yMax - links.guiManagerGeneral.standartOffset_01 * 2F);
		
		// This fixed count drives the scroll extent below; it is not derived from the rows built
		// afterwards, so adding or removing a row does not change the scroll range unless this
		// number is changed too.
		int settingsCount = 18;
		float settingHeight = toggleHeight + belowOffset;
		// Counts how many 48-unit settings (33 + 15) fit in the viewport; for example, a 300-unit
		// viewport gives floor(300 / 48) = 6.
		int fitSettingsCount = Mathf.FloorToInt(scrollRect.height / settingHeight);
		
		float scrollOffset = 0F;
		// When every setting fits, scrollOffset stays 0 and applicationSettings_main_scrollHeight
		// keeps whatever value it already had.
		if(settingsCount > fitSettingsCount) // Если есть куда скроллить
		{
			// The scrollable overflow is the total height of settingsCount entries, each
			// settingHeight plus standartOffset_03, minus the visible height; for example, with
			// standartOffset_03 = 5 and a 300-unit viewport it is 53 * 18 - 300 = 654.
			float scrollHeight = (settingHeight + links.guiManagerGeneral.standartOffset_03)  *  (settingsCount)  -  scrollRect.height;
			// Stored in a field so the arrow buttons can pass it to ScrollList, including on later
			// passes.
			applicationSettings_main_scrollHeight = scrollHeight;
			
			// applicationSettings_main_scrollValue is treated as a fraction of the overflow, and
			// the clamp keeps the offset within [0, scrollHeight] even if that value leaves 0..1;
			// with 654 overflow and a value of 0.5 the rows shift up by 327.
			scrollOffset = Mathf.Clamp(scrollHeight * applicationSettings_main_scrollValue, 0F, scrollHeight);
		}
		
		
		// The first row starts at the top of the scroll group minus the offset, so every row
		// below, which chains from it, moves up together as the offset grows.
		Rect checkForUpdatesForAllPackagesAtStart_toggleRect = new Rect(0F, 0F - scrollOffset, toggleWidth, 38F);
		// The check box sits checkBoxSize (20) to the right of the 300-wide label area, so at x =
		// 320, and is a 30x30 square (localOffset_y is reused as its size).
		Rect checkForUpdatesForAllPackagesAtStart_boxRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMax + checkBoxSize, checkForUpdatesForAllPackagesAtStart_toggleRect.yMin, localOffset_y, localOffset_y);
		
		// Each later row starts at the previous row's yMax plus belowOffset, giving a 53-unit
		// pitch (38 + 15), and reuses the first row's x.
		Rect allowCheckUpdate_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, checkForUpdatesForAllPackagesAtStart_toggleRect.yMax + belowOffset, toggleWidth, 38F);
		Rect allowCheckUpdate_boxRect = new Rect(allowCheckUpdate_toggleRect.xMax + checkBoxSize, allowCheckUpdate_toggleRect.yMin, localOffset_y, localOffset_y);
		
		Rect alternativePrint_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, allowCheckUpdate_toggleRect.yMax + belowOffset, toggleWidth, 38F);
		Rect alternativePrint_boxRect = new Rect(alternativePrint_toggleRect.xMax + checkBoxSize, alternativePrint_toggleRect.yMin, localOffset_y, localOffset_y);
		
		Rect alternativeInstallWebZipCollections_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, alternativePrint_toggleRect.yMax + belowOffset, toggleWidth, 38F);
		Rect alternativeInstallWebZipCollections_boxRect = new Rect(alternativeInstallWebZipCollections_toggleRect.xMax + checkBoxSize, alternativeInstallWebZipCollections_toggleRect.yMin, localOffset_y, localOffset_y);
		
		Rect alternativeMaterialsForFurniture_01_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, alternativeInstallWebZipCollections_toggleRect.yMax + belowOffset, toggleWidth, 38F);
		Rect alternativeMaterialsForFurniture_01_boxRect = new Rect(alternativeMaterialsForFurniture_01_toggleRect.xMax + checkBoxSize, alternativeMaterialsForFurniture_01_toggleRect.yMin, localOffset_y, localOffset_y);
		
		Rect alternativeMaterialsForFurniture_02_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, alternativeMaterialsForFurniture_01_toggleRect.yMax + belowOffset, toggleWidth, 38F);
		Rect alternativeMaterialsForFurniture_02_boxRect = new Rect(alternativeMaterialsForFurniture_02_toggleRect.xMax + checkBoxSize, alternativeMaterialsForFurniture_02_toggleRect.yMin, localOffset_y, localOffset_y);
		
		Rect postEffects_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, alternativeMaterialsForFurniture_02_toggleRect.yMax + belowOffset, toggleWidth, 38F);;
		Rect postEffects_boxRect = new Rect(postEffects_toggleRect.xMax + checkBoxSize, postEffects_toggleRect.yMin, localOffset_y, localOffset_y);;
		
		Rect shadows_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, postEffects_toggleRect.yMax + belowOffset, toggleWidth, 38F);;
		Rect shadows_boxRect = new Rect(shadows_toggleRect.xMax + checkBoxSize, shadows_toggleRect.yMin, localOffset_y, localOffset_y);;
		
		Rect antiAliasing_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, shadows_toggleRect.yMax + belowOffset, toggleWidth, 38F);;
		Rect antiAliasing_boxRect = new Rect(antiAliasing_toggleRect.xMax + checkBoxSize, antiAliasing_toggleRect.yMin, localOffset_y, localOffset_y);;
		
		Rect extractingCollections_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, antiAliasing_toggleRect.yMax + belowOffset, toggleWidth, 38F);;
		// This row holds a 200-wide action button in place of a check box.
		Rect extractingCollections_buttonRect = new Rect(extractingCollections_toggleRect.xMax + checkBoxSize, extractingCollections_toggleRect.yMin, 200F, localOffset_y);
		
		Rect printingPages_rect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, extractingCollections_toggleRect.yMax + belowOffset, toggleWidth, 38F);
		// Small 15-wide areas for the page digits, nudged 7 units down so the digit lines up with
		// its check box; each digit is followed by its own 30x30 toggle.
		Rect printingPages_01_boxRect = new Rect(printingPages_rect.xMax + checkBoxSize, printingPages_rect.yMin + 7F, 15F, 38F);
		Rect allowPrintPage_01_boxRect = new Rect(printingPages_01_boxRect.xMax, printingPages_rect.yMin, localOffset_y, localOffset_y);
		
		// The second and third digit/toggle pairs continue to the right on the same row, each
		// starting checkBoxSize after the previous toggle.
		Rect printingPages_02_boxRect = new Rect(allowPrintPage_01_boxRect.xMax + checkBoxSize, printingPages_01_boxRect.yMin, printingPages_01_boxRect.width, 38F);
		Rect allowPrintPage_02_boxRect = new Rect(printingPages_02_boxRect.xMax, printingPages_rect.yMin, localOffset_y, localOffset_y);
		
		Rect printingPages_03_boxRect = new Rect(allowPrintPage_02_boxRect.xMax + checkBoxSize, printingPages_01_boxRect.yMin, printingPages_01_boxRect.width, 38F);
		Rect allowPrintPage_03_boxRect = new Rect(printingPages_03_boxRect.xMax, printingPages_rect.yMin, localOffset_y, localOffset_y);
		
		Rect moneyUnits_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, printingPages_rect.yMax + belowOffset, toggleWidth, 38F);;
		// A 14-wide left arrow, a 180-wide value box and a 14-wide right arrow form a selector;
		// the next row builds the same shape for the measurement system.
		Rect moneyUnitsArrowLeft_rect = new Rect(moneyUnits_toggleRect.xMax + checkBoxSize, moneyUnits_toggleRect.yMin, 14F, toggleHeight);
		Rect moneyUnits_textFieldRect = new Rect(moneyUnitsArrowLeft_rect.xMax, moneyUnits_toggleRect.yMin, toggleWidth_01, toggleHeight);
		Rect moneyUnitsArrowRight_rect = new Rect(moneyUnits_textFieldRect.xMax, moneyUnits_toggleRect.yMin, moneyUnitsArrowLeft_rect.width, moneyUnitsArrowLeft_rect.height);
		
		Rect measurementSystem_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, moneyUnits_toggleRect.yMax + belowOffset, toggleWidth, 38F);;
		Rect textFieldArrowLeft_rect = new Rect(measurementSystem_toggleRect.xMax + checkBoxSize, measurementSystem_toggleRect.yMin, 14F, toggleHeight);
		Rect measurementSystem_textFieldRect = new Rect(textFieldArrowLeft_rect.xMax, measurementSystem_toggleRect.yMin, toggleWidth_01, toggleHeight);
		Rect textFieldArrowRight_rect = new Rect(measurementSystem_textFieldRect.xMax, measurementSystem_toggleRect.yMin, moneyUnitsArrowLeft_rect.width, moneyUnitsArrowLeft_rect.height);
		
		Rect qualityDesignProject_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, measurementSystem_toggleRect.yMax + belowOffset, toggleWidth, 38F);;
		// The four remaining rows hold 180-wide text fields instead of check boxes.
		Rect qualityDesignProject_boxRect = new Rect(qualityDesignProject_toggleRect.xMax + checkBoxSize, qualityDesignProject_toggleRect.yMin, toggleWidth_01, toggleHeight);
		
		Rect primerExpense_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, qualityDesignProject_toggleRect.yMax + belowOffset, toggleWidth, 38F);;
		Rect primerExpense_boxRect = new Rect(primerExpense_toggleRect.xMax + checkBoxSize, primerExpense_toggleRect.yMin, toggleWidth_01, toggleHeight);
		
		Rect groutExpense_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, primerExpense_toggleRect.yMax + belowOffset, toggleWidth, 38F);;
		Rect groutExpense_boxRect = new Rect(groutExpense_toggleRect.xMax + checkBoxSize, groutExpense_toggleRect.yMin, toggleWidth_01, toggleHeight);
		
		Rect glueExpense_toggleRect = new Rect(checkForUpdatesForAllPackagesAtStart_toggleRect.xMin, groutExpense_toggleRect.yMax + belowOffset, toggleWidth, 38F);;
		Rect glueExpense_boxRect = new Rect(glueExpense_toggleRect.xMax + checkBoxSize, glueExpense_toggleRect.yMin, toggleWidth_01, toggleHeight);

		GUIStyle labelStyle = styles.label_01;
		
		// Opens the window group, drawing the window background, and makes every later rect,
		// including the arrows and buttons, relative to the window's top-left corner until the
		// matching EndGroup at the end.
		GUI.BeginGroup(windowRect, string.Empty, styles.window);

		// Стрелка вниз
		if(links.guiManagerGeneral.ShowButton(bottomScrollArrow, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(bottomScrollArrow.width/2F - 400F*links.guiManager.ratio/2F, bottomScrollArrow.height/2F - 48F*links.guiManager.ratio/2F, 400F*links.guiManager.ratio, 48F*links.guiManager.ratio), new Rect(), true))
		{
			// The arrow icon is centred in the strip at 400x48 scaled by ratio. Direction -1 is
			// passed for the down arrow and +1 for the up arrow, with a step of scrollSpeed *
			// Time.deltaTime, so the scroll amount per pass scales with frame time.
			links.guiManagerGeneral.ScrollList(ref applicationSettings_main_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1F, applicationSettings_main_scrollHeight);
		}
			// Стрелка вверх
			if(links.guiManagerGeneral.ShowButton(topScrollArrow, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(topScrollArrow.width/2F - 400F*links.guiManager.ratio/2F, topScrollArrow.height/2F - 48F*links.guiManager.ratio/2F, 400F*links.guiManager.ratio, 48F*links.guiManager.ratio), new Rect(), true))
		{
			links.guiManagerGeneral.ScrollList(ref applicationSettings_main_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1F, applicationSettings_main_scrollHeight);
		}
			
		// The inner group clips the rows to the viewport and makes (0, 0) its top-left corner,
		// which is why the row rects start at y = 0 - scrollOffset.
		GUI.BeginGroup(scrollRect);

		// Labels and controls are matched by row position, not by rect name: the row built from
		// each X_toggleRect shows the text and control for the setting of the next name in the
		// list (this row shows the update check, the allowCheckUpdate row shows the print option,
		// and so on).
		GUI.Label(checkForUpdatesForAllPackagesAtStart_toggleRect, Translator.GetString("Проверять обновления при запуске"), labelStyle);
		GUI.Label(allowCheckUpdate_toggleRect, Translator.GetString("Альтернативная печать"), labelStyle);
		GUI.Label(alternativePrint_toggleRect, Translator.GetString("Альтернативная загрузка коллекций из нашей базы"), labelStyle);
		GUI.Label(alternativeInstallWebZipCollections_toggleRect, Translator.GetString("Альтернативные материалы для мебели 01"), labelStyle);
		GUI.Label(alternativeMaterialsForFurniture_01_toggleRect, Translator.GetString("Альтернативные материалы для мебели 02"), labelStyle);
		GUI.Label(alternativeMaterialsForFurniture_02_toggleRect, Translator.GetString("Графика. Постэффекты"), labelStyle);
		GUI.Label(postEffects_toggleRect, Translator.GetString("Графика. Тени"), labelStyle);;
		GUI.Label(shadows_toggleRect, Translator.GetString("Графика. Сглаживание"), labelStyle);;
		GUI.Label(antiAliasing_toggleRect, Translator.GetString("Графика. Пиксельное освещение"), labelStyle);;
		GUI.Label(extractingCollections_toggleRect, Translator.GetString("Расшифровка коллекций"), labelStyle);
		GUI.Label(printingPages_rect, Translator.GetString("Страницы для печати"), labelStyle);
		GUI.Label(moneyUnits_toggleRect, Translator.GetString("Денежные единицы"), labelStyle);;
		GUI.Label(measurementSystem_toggleRect, Translator.GetString("Система измерений"), labelStyle);
		// The label is built from three translated pieces plus the literal bounds 30 and 100, so
		// the text and the clamp used on apply are kept separately.
		GUI.Label(qualityDesignProject_toggleRect, Translator.GetString("Качество дизайн-проекта,\nпроценты") + " " + Translator.GetString("от") + " 30 " + Translator.GetString("до") + " 100", labelStyle);
		// The unit suffix is built from UnitsManager.ChangeUnitsBetween given a metric/imperial
		// pair, per area unit; the same pattern is used for grout and glue with a weight pair.
		GUI.Label(primerExpense_toggleRect, Translator.GetString("Расход грунтовки") + " " + UnitsManager.ChangeUnitsBetween(Units.l, Units.gal) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft), labelStyle);
		GUI.Label(groutExpense_toggleRect, Translator.GetString("Расход затирки") + " " + UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft), labelStyle);
		GUI.Label(glueExpense_toggleRect, Translator.GetString("Расход клея") + " " + UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft), labelStyle);
		
		// Plain toggles write their result straight back to links.settingsManager every pass, so
		// the change is live before either bottom button is pressed.
		links.settingsManager.allowCheckUpdate = GUI.Toggle(checkForUpdatesForAllPackagesAtStart_boxRect, links.settingsManager.allowCheckUpdate, string.Empty, styles.toggle_01);
		links.settingsManager.alternativePrint = GUI.Toggle(allowCheckUpdate_boxRect, links.settingsManager.alternativePrint, string.Empty, styles.toggle_01);
		links.settingsManager.alternativeInstallWebZipCollections = GUI.Toggle(alternativePrint_boxRect, links.settingsManager.alternativeInstallWebZipCollections, string.Empty, styles.toggle_01);
		// The first furniture-materials option is shown as off whenever the second is on, and that
		// shown value is written back; for example, with both true the first becomes false on this
		// pass, so the second wins and the two cannot stay on together.
		links.settingsManager.alternativeMaterialsForFurniture_01 = GUI.Toggle(alternativeInstallWebZipCollections_boxRect, links.settingsManager.alternativeMaterialsForFurniture_01 && !links.settingsManager.alternativeMaterialsForFurniture_02, string.Empty, styles.toggle_01);
		links.settingsManager.alternativeMaterialsForFurniture_02 = GUI.Toggle(alternativeMaterialsForFurniture_01_boxRect, links.settingsManager.alternativeMaterialsForFurniture_02, string.Empty, styles.toggle_01);
		bool onValueChanged = false;
		// Graphics toggles are compared with the stored flag, and the graphicsSettingsManager
		// setter is called only on the pass where the value differs, not on every GUI pass.
		onValueChanged = GUI.Toggle(alternativeMaterialsForFurniture_02_boxRect, links.settingsManager.postEffects_allow, string.Empty, styles.toggle_01);;
		if(onValueChanged != links.settingsManager.postEffects_allow) links.graphicsSettingsManager.SetPostEffects_allow(onValueChanged, false);
		onValueChanged = GUI.Toggle(postEffects_boxRect, links.settingsManager.shadows_allow, string.Empty, styles.toggle_01);;
		if(onValueChanged != links.settingsManager.shadows_allow) links.graphicsSettingsManager.SetShadows_allow(onValueChanged, false);
		onValueChanged = GUI.Toggle(shadows_boxRect, links.settingsManager.antiAliasing_allow, string.Empty, styles.toggle_01);;
		if(onValueChanged != links.settingsManager.antiAliasing_allow) links.graphicsSettingsManager.SetAntiAliasing_allow(onValueChanged, false);
		onValueChanged = GUI.Toggle(antiAliasing_boxRect, links.settingsManager.pixelLights_allow, string.Empty, styles.toggle_01);;
		if(onValueChanged != links.settingsManager.pixelLights_allow) links.graphicsSettingsManager.SetPixelLights_allow(onValueChanged, false);
		// Starts the parser's export coroutine each time the button is pressed; nothing here stops
		// a second press from starting another run.
		if(GUI.Button(extractingCollections_buttonRect, Translator.GetString("Расшифровать"), styles.standartBlueButton_01))
		{
			StartCoroutine(links.parser.ExportCollectionsAsTableWithImages());
		}
		// The digits are fixed text labels and are not translated.
		GUI.Label(printingPages_01_boxRect, "1", labelStyle);
		GUI.Label(printingPages_02_boxRect, "2", labelStyle);
		GUI.Label(printingPages_03_boxRect, "3", labelStyle);
		// Each page toggle is bound to its own allowPrintPage flag.
		links.settingsManager.allowPrintPage_01 = GUI.Toggle(allowPrintPage_01_boxRect, links.settingsManager.allowPrintPage_01, string.Empty, styles.toggle_01);
		links.settingsManager.allowPrintPage_02 = GUI.Toggle(allowPrintPage_02_boxRect, links.settingsManager.allowPrintPage_02, string.Empty, styles.toggle_01);
		links.settingsManager.allowPrintPage_03 = GUI.Toggle(allowPrintPage_03_boxRect, links.settingsManager.allowPrintPage_03, string.Empty, styles.toggle_01);
			// pagesForPrint is rebuilt from scratch every pass as the digits of the enabled pages
			// in order; for example, pages 1 and 3 on give "13", and all off give an empty string.
			links.settingsManager.pagesForPrint = string.Empty;
			if(links.settingsManager.allowPrintPage_01) links.settingsManager.pagesForPrint = links.settingsManager.pagesForPrint + "1";
			if(links.settingsManager.allowPrintPage_02) links.settingsManager.pagesForPrint = links.settingsManager.pagesForPrint + "2";
			if(links.settingsManager.allowPrintPage_03) links.settingsManager.pagesForPrint = links.settingsManager.pagesForPrint + "3";
		// The box shows the current currency name for the current Translator.language and is not
		// editable; it changes only through the arrows.
		GUI.Box(moneyUnits_textFieldRect, UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), styles.textField);
		if(GUI.Button(moneyUnitsArrowLeft_rect, string.Empty, styles.textFieldArrowLeft_01)) // <---
		{
			// Steps back one enum value and wraps to the last one; for example, with three
			// members, index 0 becomes 2. This assumes MoneyUnits values run 0..n-1 with no gaps,
			// because the member-name count is used as the range.
			int moneyUnitsNumber = (int)links.general.currentUnits_money;
			moneyUnitsNumber = moneyUnitsNumber - 1;
			if(moneyUnitsNumber < 0) moneyUnitsNumber = Enum.GetNames(typeof(MoneyUnits)).Length - 1;
			links.settingsManager.SetUnitMoney((MoneyUnits)moneyUnitsNumber);
		}
		if(GUI.Button(moneyUnitsArrowRight_rect, string.Empty, styles.textFieldArrowRight_01)) // --->
		{
			// Steps forward one enum value and wraps past the last index back to 0, under the same
			// assumption of gap-free values.
			int moneyUnitsNumber = (int)links.general.currentUnits_money;
			moneyUnitsNumber = moneyUnitsNumber + 1;
			if(moneyUnitsNumber >= Enum.GetNames(typeof(MoneyUnits)).Length) moneyUnitsNumber = 0;
			links.settingsManager.SetUnitMoney((MoneyUnits)moneyUnitsNumber);
		}

		// The measurement system is read from the static General.measurementSystem but changed
		// through the links.general instance method.
		GUI.Box(measurementSystem_textFieldRect, UnitsManager.GetMeasurementSystemStringByEnum_02(General.measurementSystem), styles.textField);
		if(GUI.Button(textFieldArrowLeft_rect, string.Empty, styles.textFieldArrowLeft_01)) // <---
		{
			// Left arrow cycle: Metric to ImperialFractal to ImperialDecimal and back to Metric;
			// any other value is left unchanged.
			if(General.measurementSystem == MeasurementSystem.Metric)
			{
				links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialFractal);
			}
			else if(General.measurementSystem == MeasurementSystem.ImperialFractal)
			{
				links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialDecimal);
			}
			else if(General.measurementSystem == MeasurementSystem.ImperialDecimal)
			{
				links.general.ChangeMeasurementSystem(MeasurementSystem.Metric);
			}
		}
		if(GUI.Button(textFieldArrowRight_rect, string.Empty, styles.textFieldArrowRight_01)) // --->
		{
			// Right arrow cycle is the reverse: Metric to ImperialDecimal to ImperialFractal and
			// back to Metric.
			if(General.measurementSystem == MeasurementSystem.Metric)
			{
				links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialDecimal);
			}
			else if(General.measurementSystem == MeasurementSystem.ImperialDecimal)
			{
				links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialFractal);
			}
			else if(General.measurementSystem == MeasurementSystem.ImperialFractal)
			{
				links.general.ChangeMeasurementSystem(MeasurementSystem.Metric);
			}
		}

		// These fields hold raw strings, so any text typed is stored as-is until the apply button
		// checks it.
		links.settingsManager.qualityDesignProject = GUI.TextField(qualityDesignProject_boxRect, links.settingsManager.qualityDesignProject, styles.textField);
		links.settingsManager.primerExpense = GUI.TextField(primerExpense_boxRect, links.settingsManager.primerExpense, styles.textField);
		links.settingsManager.groutExpense = GUI.TextField(groutExpense_boxRect, links.settingsManager.groutExpense, styles.textField);
		links.settingsManager.glueExpense = GUI.TextField(glueExpense_boxRect, links.settingsManager.glueExpense, styles.textField);
			
		// Closes the viewport group; the buttons drawn next are placed relative to the window and
		// are not clipped by the scroll area.
		GUI.EndGroup();

		// Кнопка "Отменить"
		if(GUI.Button(cancelButton, Translator.GetString("Отменить"), styles.standartBlueButton_02))
		{
			// CheckSettings runs before the window is closed; toggle changes were already written
			// to settingsManager as they happened.
			links.settingsManager.CheckSettings();
			links.guiManager.OpenCloseApplicationSettingWindow(false);
		}

		// Кнопка Применить и закрыть
		if(GUI.Button(mainButton, Translator.GetString("Применить и закрыть"), styles.standartOrangeButton_02))
		{
			// Parses with Convert.ToSingle under the current culture, clamps to 0..100 and stores
			// it with no decimals; for example, "150.7" becomes "100" and "42.6" becomes "43".
			try {
				float qualityDesignProject = Convert.ToSingle(links.settingsManager.qualityDesignProject);
				qualityDesignProject = Mathf.Clamp(qualityDesignProject, 0F, 100F);
				links.settingsManager.qualityDesignProject = qualityDesignProject.ToString("f0");
			}
			catch {
				// Any parse failure, such as empty or non-numeric text, resets quality to "100".
				links.settingsManager.qualityDesignProject = "100";
			}

			// The parsed expense values are discarded; the parse only checks that the text is
			// numeric, and failing text is replaced with the matching default from
			// settingsManager.
			try {
				float primerExpense = Convert.ToSingle(links.settingsManager.primerExpense);
			}
			catch {
				links.settingsManager.primerExpense = links.settingsManager.primerExpenseDefault;
			}

			try {
				float groutExpense = Convert.ToSingle(links.settingsManager.groutExpense);
			}
			catch {
				links.settingsManager.groutExpense = links.settingsManager.groutExpenseDefault;
			}

			try {
				float glueExpense = Convert.ToSingle(links.settingsManager.glueExpense);
			}
			catch {
				links.settingsManager.glueExpense = links.settingsManager.glueExpenseDefault;
			}

			// The settings are saved only after all four text values have been checked or reset,
			// and the window is closed only after the save.
			links.settingsManager.SaveSettings();
			links.guiManager.OpenCloseApplicationSettingWindow(false);
		}
		
		// Closes the window group opened at the start; it must stay paired with that BeginGroup,
		// or later GUI drawing would be offset and clipped.
		GUI.EndGroup();
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	private void ShowActivationWindow()
	{
		// Only the InputData and SubmitData steps draw anything; for any other step this method
		// draws nothing.
		if(links.activator.activationStep == ActivationStep.InputData)
		{
			if(!links.guiManager.onShowWaitWindow) links.guiManager.FadeGUI();
			
			// Windows settings
			float windowSize_x = 850F;
			float windowSize_y = 580F;
			// Centred like the settings window but 850 wide; unlike the settings window no group
			// is opened, so every rect below is in screen coordinates and is built from
			// windowRect.xMin and yMin.
			Rect windowRect = new Rect(Screen.width/2F - windowSize_x/2, Screen.height/2F - windowSize_y/2, windowSize_x, windowSize_y);

			Rect titleRect = new Rect(windowRect.xMin + 50F, windowRect.yMin + 20F, windowRect.width - 100F, 110F);

			// Draws only the window background and does not clip or offset the controls drawn over
			// it.
			GUI.Box(windowRect, string.Empty, styles.window);

			float textFieldHeight = 33F;
			float localOffset = 20F;
			float belowOffset = 15F;
			float textFieldLabelWidth = 200F;
			// The text fields take the width left after the 200-wide label column and 60 units of
			// margin and gap: 850 - 200 - 60 = 590.
			float textFieldPortWidth = windowSize_x - textFieldLabelWidth - 60F;

			// The form starts 30 units below a 110-unit title area, with label and field rows 15
			// units apart.
			Rect companyLoginLabelRect = new Rect(windowRect.xMin + 30F, titleRect.yMax + 30F, textFieldLabelWidth, 38F);
			Rect companyLoginTextFieldRect = new Rect(companyLoginLabelRect.xMax + localOffset, companyLoginLabelRect.yMin, textFieldPortWidth, textFieldHeight);

			Rect companyPasswordLabelRect = new Rect(companyLoginLabelRect.xMin, companyLoginLabelRect.yMax + belowOffset, textFieldLabelWidth, companyLoginLabelRect.height);
			Rect companyPasswordTextFieldRect = new Rect(companyPasswordLabelRect.xMax + localOffset, companyPasswordLabelRect.yMin, textFieldPortWidth, textFieldHeight);

			Rect howToActivateLabelRect = new Rect(companyLoginLabelRect.xMin, companyPasswordLabelRect.yMax + belowOffset, textFieldLabelWidth, companyLoginLabelRect.height);
			Rect howToActivateSeeButtonRect = new Rect(howToActivateLabelRect.xMax + localOffset, howToActivateLabelRect.yMin, 200F, textFieldHeight);

			// Uses windowRect.xMax and yMax because there is no group here, which gives the same
			// 5-unit bottom-right inset as in the settings window.
			Rect mainButton = new Rect(windowRect.xMax - mainButton_width - 5F, windowRect.yMax - mainButton_height - 5F, mainButton_width, mainButton_height);
			Rect cancelButton = new Rect(mainButton.xMin - 5F - mainButton_width, mainButton.yMin, mainButton_width, mainButton_height);

			GUIStyle labelStyle = styles.label_01;

			// Title Part
			GUI.Box(titleRect, Translator.GetString("Активация СанВиза\nВведите логин и пароль, используемые вами для входа в личный кабинет prinevel.ru\nЕсли у вас их нет, то обратитесь к техподдержке по адресу support@prinevel.ru"), styles.label_02);
			
			// CompanyLogin Part
			GUI.Label(companyLoginLabelRect, Translator.GetString("Логин") + ":", labelStyle);
			// The login and password fields write straight into the activator every pass, so
			// CheckActivation reads whatever was typed at the time Next is pressed.
			links.activator.enteredCompanyLogin = GUI.TextField(companyLoginTextFieldRect, links.activator.enteredCompanyLogin, styles.textField);
			
			// CompanyPassword Part
			GUI.Label(companyPasswordLabelRect, Translator.GetString("Пароль") + ":", labelStyle);
			links.activator.enteredCompanyPassword = GUI.TextField(companyPasswordTextFieldRect, links.activator.enteredCompanyPassword, styles.textField);
			
			// How to activate
			GUI.Label(howToActivateLabelRect, Translator.GetString("Инструкция по активации") + ":", labelStyle);
			// Opens an instructional video page in the system browser, one for the Russian UI
			// language and another for every other language.
			if(GUI.Button(howToActivateSeeButtonRect, Translator.GetString("Посмотреть"), styles.standartBlueButton_01))
			{
				if(Translator.language == Language.Ru) Application.OpenURL("http://www.youtube.com/watch?v=qXPOopWBHE4");
				else Application.OpenURL("https://www.youtube.com/watch?v=XbCcz7fLjok");
			}

			// Exit button
			if(GUI.Button(cancelButton, Translator.GetString("Выйти"), styles.standartBlueButton_02))
			{
				// The exit button starts the application's quit coroutine from links.general,
				// passing true.
				StartCoroutine(links.general.QuitPrinevel(true));
			}

			// Next button
			if(GUI.Button(mainButton, Translator.GetString("Далее"), styles.standartOrangeButton_02))
			{
				// Starts the activation check coroutine without closing the window; the form stays
				// on this step until activationStep is changed.
				StartCoroutine(links.activator.CheckActivation(false));
			}
		}

		///// SubmitData /////
		else if(links.activator.activationStep == ActivationStep.SubmitData)
		{
			// The summary step repeats the fade check and the centred 850x580 window, with a
			// shorter 60-unit title area.
			if(!links.guiManager.onShowWaitWindow) links.guiManager.FadeGUI();

			// Windows settings
			float windowSize_x = 850F;
			float windowSize_y = 580F;
			Rect windowRect = new Rect(Screen.width/2F - windowSize_x/2, Screen.height/2F - windowSize_y/2, windowSize_x, windowSize_y);

			Rect titleRect = new Rect(windowRect.xMin + 50F, windowRect.yMin + 20F, windowRect.width - 100F, 60F);
			
			GUI.Box(windowRect, string.Empty, styles.window);

			float textFieldHeight = 33F;
			float localOffset = 20F;
			float belowOffset = 15F;
			// The wider 380-unit label column leaves 850 - 380 - 60 = 410 units for the value
			// fields.
			float textFieldLabelWidth = 380F;
			float textFieldPortWidth = windowSize_x - textFieldLabelWidth - 60F;

			// Eight rows follow, one terminal row and one PC row for each of four counts, each 53
			// units below the previous (38 + 15).
			Rect companyLicensesCount_terminal_LabelRect = new Rect(windowRect.xMin + 30F, titleRect.yMax + 10F, textFieldLabelWidth, 38F);
			Rect companyLicensesCount_terminal_TextFieldRect = new Rect(companyLicensesCount_terminal_LabelRect.xMax + localOffset, companyLicensesCount_terminal_LabelRect.yMin, textFieldPortWidth, textFieldHeight);

			Rect companyLicensesCount_pc_LabelRect = new Rect(companyLicensesCount_terminal_LabelRect.xMin, companyLicensesCount_terminal_LabelRect.yMax + belowOffset, textFieldLabelWidth, companyLicensesCount_terminal_LabelRect.height);
			Rect companyLicensesCount_pc_TextFieldRect = new Rect(companyLicensesCount_pc_LabelRect.xMax + localOffset, companyLicensesCount_pc_LabelRect.yMin, textFieldPortWidth, textFieldHeight);

			Rect companyActivationCount_terminal_LabelRect = new Rect(companyLicensesCount_terminal_LabelRect.xMin, companyLicensesCount_pc_LabelRect.yMax + belowOffset, textFieldLabelWidth, companyLicensesCount_terminal_LabelRect.height);
			Rect companyActivationCount_terminal_TextFieldRect = new Rect(companyActivationCount_terminal_LabelRect.xMax + localOffset, companyActivationCount_terminal_LabelRect.yMin, textFieldPortWidth, textFieldHeight);

			Rect companyActivationCount_pc_LabelRect = new Rect(companyLicensesCount_terminal_LabelRect.xMin, companyActivationCount_terminal_LabelRect.yMax + belowOffset, textFieldLabelWidth, companyLicensesCount_terminal_LabelRect.height);
			Rect companyActivationCount_pc_TextFieldRect = new Rect(companyActivationCount_pc_LabelRect.xMax + localOffset, companyActivationCount_pc_LabelRect.yMin, textFieldPortWidth, textFieldHeight);

			Rect companyCancelActivationCount_terminal_LabelRect = new Rect(companyLicensesCount_terminal_LabelRect.xMin, companyActivationCount_pc_LabelRect.yMax + belowOffset, textFieldLabelWidth, companyLicensesCount_terminal_LabelRect.height);
			Rect companyCancelActivationCount_terminal_TextFieldRect = new Rect(companyCancelActivationCount_terminal_LabelRect.xMax + localOffset, companyCancelActivationCount_terminal_LabelRect.yMin, textFieldPortWidth, textFieldHeight);

			Rect companyCancelActivationCount_pc_LabelRect = new Rect(companyLicensesCount_terminal_LabelRect.xMin, companyCancelActivationCount_terminal_LabelRect.yMax + belowOffset, textFieldLabelWidth, companyLicensesCount_terminal_LabelRect.height);
			Rect companyCancelActivationCount_pc_TextFieldRect = new Rect(companyCancelActivationCount_pc_LabelRect.xMax + localOffset, companyCancelActivationCount_pc_LabelRect.yMin, textFieldPortWidth, textFieldHeight);

			Rect companyAvailableLicensesCount_terminal_LabelRect = new Rect(companyLicensesCount_terminal_LabelRect.xMin, companyCancelActivationCount_pc_LabelRect.yMax + belowOffset, textFieldLabelWidth, companyLicensesCount_terminal_LabelRect.height);
			Rect companyAvailableLicensesCount_terminal_TextFieldRect = new Rect(companyAvailableLicensesCount_terminal_LabelRect.xMax + localOffset, companyAvailableLicensesCount_terminal_LabelRect.yMin, textFieldPortWidth, textFieldHeight);

			Rect companyAvailableLicensesCount_pc_LabelRect = new Rect(companyLicensesCount_terminal_LabelRect.xMin, companyAvailableLicensesCount_terminal_LabelRect.yMax + belowOffset, textFieldLabelWidth, companyLicensesCount_terminal_LabelRect.height);
			Rect companyAvailableLicensesCount_pc_TextFieldRect = new Rect(companyAvailableLicensesCount_pc_LabelRect.xMax + localOffset, companyAvailableLicensesCount_pc_LabelRect.yMin, textFieldPortWidth, textFieldHeight);

			Rect mainButton = new Rect(windowRect.xMax - mainButton_width - 5F, windowRect.yMax - mainButton_height - 5F, mainButton_width, mainButton_height);
			Rect cancelButton = new Rect(mainButton.xMin - 5F - mainButton_width, mainButton.yMin, mainButton_width, mainButton_height);

			GUIStyle labelStyle = styles.label_01;
			
			// Title Part
			GUI.Box(titleRect, Translator.GetString("Активация СанВиза\nИнформация о количестве лицензий"), styles.label_02);
			
			// Licenses Part
			GUI.Label(companyLicensesCount_terminal_LabelRect, Translator.GetString("Всего лицензий (терминал)") + ":", labelStyle);
			GUI.Label(companyLicensesCount_pc_LabelRect, Translator.GetString("Всего лицензий (PC)") + ":", labelStyle);

			GUI.Label(companyActivationCount_terminal_LabelRect, Translator.GetString("Активировано лицензий (терминал)") + ":", labelStyle);
			GUI.Label(companyActivationCount_pc_LabelRect, Translator.GetString("Активировано лицензий (PC)") + ":", labelStyle);

			GUI.Label(companyCancelActivationCount_terminal_LabelRect, Translator.GetString("Отменено активаций (терминал)") + ":", labelStyle);
			GUI.Label(companyCancelActivationCount_pc_LabelRect, Translator.GetString("Отменено активаций (PC)") + ":", labelStyle);

			GUI.Label(companyAvailableLicensesCount_terminal_LabelRect, Translator.GetString("Осталось лицензий (терминал)") + ":", labelStyle);
			GUI.Label(companyAvailableLicensesCount_pc_LabelRect, Translator.GetString("Осталось лицензий (PC)") + ":", labelStyle);

			// The counts come from links.activator.foundedUser per platform and are drawn as
			// labels in text-field style, so they cannot be edited; foundedUser is read on every
			// pass while this step is shown.
			GUI.Label(companyLicensesCount_terminal_TextFieldRect, links.activator.foundedUser.GetLicensesCount(Platform.Terminal).ToString(), styles.textField);
			GUI.Label(companyLicensesCount_pc_TextFieldRect, links.activator.foundedUser.GetLicensesCount(Platform.PC).ToString(), styles.textField);
				
			GUI.Label(companyActivationCount_terminal_TextFieldRect, links.activator.foundedUser.GetActivationsCount(Platform.Terminal).ToString(), styles.textField);
			GUI.Label(companyActivationCount_pc_TextFieldRect, links.activator.foundedUser.GetActivationsCount(Platform.PC).ToString(), styles.textField);

			GUI.Label(companyCancelActivationCount_terminal_TextFieldRect, links.activator.foundedUser.GetCancelsCount(Platform.Terminal).ToString(), styles.textField);
			GUI.Label(companyCancelActivationCount_pc_TextFieldRect, links.activator.foundedUser.GetCancelsCount(Platform.PC).ToString(), styles.textField);

			GUI.Label(companyAvailableLicensesCount_terminal_TextFieldRect, links.activator.foundedUser.GetAvailableLicensesCount(Platform.Terminal).ToString(), styles.textField);
			GUI.Label(companyAvailableLicensesCount_pc_TextFieldRect, links.activator.foundedUser.GetAvailableLicensesCount(Platform.PC).ToString(), styles.textField);
			
			// Back button
			if(GUI.Button(cancelButton, Translator.GetString("Назад"), styles.standartBlueButton_02))
			{
				// The back button only changes the step, so the login and password typed earlier
				// are kept in the activator.
				links.activator.SetActivationStep(ActivationStep.InputData);
			}

			// Activate button
			if(GUI.Button(mainButton, Translator.GetString("Активировать"), styles.standartOrangeButton_02))
			{
				// The window is closed first, then the same CheckActivation(false) coroutine used
				// by the Next button is started.
				links.guiManager.OpenCloseActivationWindow(false);
				StartCoroutine(links.activator.CheckActivation(false));
			}
		}
	}
}
