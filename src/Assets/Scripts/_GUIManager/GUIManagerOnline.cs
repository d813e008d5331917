using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class GUIManagerOnline : MonoBehaviour
{
	private void ShowBudgetWindow()
	{
		bool onShowWaitWindow = links.guiManager.onShowWaitWindow;
		if (!onShowWaitWindow)
		{
			links.guiManager.FadeGUI();
		}
		GUIState currentState = links.guiManager.DisableGUI(links.guiManager.onShowUnitMoneyWindow || links.guiManager.onShowScrapsSettingsWindow);
		if (links.settingsManager.isWelrivexVersion)
		{
			float num = (float)Screen.width - 50f;
			float num2 = (float)Screen.height - 20f;
			num = Mathf.Clamp(num, 1f, 950f);
			num2 = Mathf.Clamp(num2, 1f, 300f);
			Rect rect = new Rect((float)Screen.width / 2f - num / 2f, (float)Screen.height / 2f - num2 / 2f, num, num2);
			GUI.BeginGroup(rect, string.Empty, styles.window);
			string text = string.Empty;
			text = Translator.GetString("Вам предоставлена специальная скидка за самостоятельную разработку проекта.\nПри оформлении заказа вам будет выслано письмо с дизайн-проектом и расчётом.");
			Rect rect2 = new Rect(50f, 20f, 70f, briefs_height);
			Rect rect3 = new Rect(rect2.xMin, rect2.yMax, num - 50f, 50f);
			Rect rect4 = new Rect(rect2.xMin, rect3.yMax + 40f, num - 50f, 50f);
			Rect rect5 = new Rect(rect4.xMin, rect4.yMax, rect4.width, rect4.height);
			Rect rect6 = new Rect(rect.width - mainButton_width - 5f, rect.height - mainButton_height - 5f, mainButton_width, mainButton_height);
			Rect rect7 = new Rect(rect.width - 150f - 5f, rect.height - mainButton_height - 5f, 150f, mainButton_height);
			Rect rect8 = new Rect(rect7.xMin - 120f - 5f, rect7.yMin, 120f, mainButton_height);
			GUI.Box(rect2, Translator.GetString("Смета"), styles.label_02);
			GUI.Box(rect3, text, styles.label_01);
			GUI.Box(rect4, Translator.GetString("Стоимость заказа: ") + links.budgeter.GetTotalTilesCost().ToString("f2") + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), styles.label_15);
			if (links.budgeter.allowDiscount)
			{
				GUI.Box(rect5, Translator.GetString("Стоимость заказа (со скидкой): ") + (links.budgeter.GetTotalTilesCost() * links.budgeter.discountValue).ToString("f2") + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), styles.label_15);
			}
			if (links.guiManager.onBuyProcess)
			{
				if (GUI.Button(rect8, Translator.GetString("Отмена"), styles.standartBlueButton_02))
				{
					links.guiManager.onBuyProcess = false;
					links.guiManager.OpenCloseBudgetWindow(false);
				}
				if (GUI.Button(rect7, (links.settingsManager.textForBuyButton_02 == string.Empty) ? Translator.GetString("Оформить заказ") : links.settingsManager.textForBuyButton_02, styles.standartOrangeButton_02))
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
					else
					{
						links.guiManager.OpenCloseOrderFormWindow(true);
					}
				}
			}
			else if (GUI.Button(rect6, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
			{
				links.guiManager.OpenCloseBudgetWindow(false);
			}
			GUI.EndGroup();
		}
		else
		{
			GUIStyle gUIStyle = (!links.settingsManager.isSyvadexDravoraOnlineVersion) ? styles.standartBlueButton_02 : styles.syraviaButtonForIcon_green_02;
			GUIStyle gUIStyle2 = (!links.settingsManager.isSyvadexDravoraOnlineVersion) ? styles.standartOrangeButton_02 : styles.syraviaButtonForIcon_orange_02;
			bool flag = false;
			if (links.guiManager.onBuyProcess || links.guiManager.guiMode == GUIMode.PC)
			{
				if (!links.settingsManager.isQuavirixVersion)
				{
					flag = true;
				}
			}
			float num3 = (float)Screen.width - 50f;
			float num4 = (float)Screen.height - 20f;
			num3 = Mathf.Clamp(num3, 1f, 1200f);
			num4 = Mathf.Clamp(num4, 1f, 830f);
			Rect rect9 = new Rect((float)Screen.width / 2f - num3 / 2f, (float)Screen.height / 2f - num4 / 2f, num3, num4);
			GUI.BeginGroup(rect9, string.Empty, styles.window);
			Rect rect10 = new Rect(50f, 20f, 70f, briefs_height);
			float num5;
			if (links.layouter.layoutRotated)
			{
				num5 = 165f;
			}
			else
			{
				num5 = 105f;
			}
			if (links.settingsManager.isSyvadexDravoraOnlineVersion)
			{
				num5 += 20f;
				if (links.layouter.layoutRotated)
				{
					num5 -= 30f;
				}
			}
			Rect rect11 = new Rect(rect10.xMin, rect10.yMax, num3 - 100f, num5);
			float num6 = 95f;
			float num7 = 40f;
			Rect rect12 = new Rect(num7, (!flag) ? rect10.yMax : rect11.yMax, rect9.width - num7 * 2f, 45f);
			float num8 = 30f;
			float num9 = 140f;
			float num10 = (!flag) ? 125f : 0f;
			float num11 = (!flag) ? 0f : 200f;
			float num12 = 135f;
			float num13 = (!links.budgeter.allowDiscount) ? 0f : 135f;
			float num15 = rect12.width - (num8 + num9 + num10 + num11 + num12 + num13);
			float num16 = 2f;
			Rect rect13 = new Rect(rect12.xMin, rect12.yMin, num8, rect12.height);
			Rect rect14 = new Rect(rect13.xMax + num16, rect12.yMin, num15, rect12.height);
			Rect rect15 = new Rect(rect14.xMax + num16, rect12.yMin, num9, rect12.height);
			Rect rect16 = new Rect(rect15.xMax + num16, rect12.yMin, num10, rect12.height);
			Rect rect17 = new Rect(rect16.xMax + num16, rect12.yMin, num11, rect12.height);
			Rect rect18 = new Rect(rect17.xMax + num16, rect12.yMin, num12, rect12.height);
			Rect rect19 = new Rect(rect18.xMax + num16, rect12.yMin, num13, rect12.height);
			Rect rect20 = new Rect(rect13.xMin + rect13.width / 2f - 12.5f, rect12.yMin + 10f, 25f, 14f);
			Rect rect21 = new Rect(rect14.xMin + budgetIcon_width + 15f, rect12.yMin + 10f, 90f, rect20.height);
			Rect rect22 = new Rect(rect15.xMin + rect15.width / 2f - 15.5f, rect21.yMin, 31f, rect20.height);
			Rect rect23 = new Rect(rect16.xMin + rect16.width / 2f - 30f, rect21.yMin, 60f, rect20.height * 2.5f);
			Rect rect24 = new Rect(rect17.xMin + rect17.width / 2f - 19f, rect21.yMin, 38f, rect20.height);
			Rect rect25 = default(Rect);
			Rect rect26 = default(Rect);
			if (links.budgeter.allowDiscount)
			{
				rect25 = new Rect(rect18.xMin + rect18.width / 2f - 30f, rect21.yMin, 60f, rect20.height);
				rect26 = new Rect(rect19.xMin + (rect19.width - standartScrollbar_width) / 2f - 35f, rect21.yMin, 70f, rect20.height * 2f);
			}
			else
			{
				rect25 = new Rect(rect18.xMin + (rect18.width - standartScrollbar_width) / 2f - 30f, rect21.yMin, 60f, rect20.height);
				rect26 = new Rect(0f, 0f, 0f, 0f);
			}
			Rect rect27 = new Rect(num7, (!flag) ? (rect10.yMax + 5f) : (rect11.yMax + 5f), rect12.width, 2f);
			Rect rect28 = new Rect(num7, rect12.yMax, rect12.width, 2f);
			Rect rect29 = new Rect(rect13.xMax, rect12.yMin + 6f, 2f, rect12.height - 13f);
			Rect rect30 = new Rect(rect14.xMax, rect29.yMin, rect29.width, rect29.height);
			Rect rect31 = new Rect(rect15.xMax, rect29.yMin, rect29.width, rect29.height);
			Rect rect32 = new Rect(rect16.xMax, rect29.yMin, rect29.width, rect29.height);
			Rect rect33 = new Rect(rect17.xMax, rect29.yMin, rect29.width, rect29.height);
			Rect rect34 = new Rect(rect18.xMax, rect29.yMin, rect29.width, rect29.height);
			GUI.Box(rect27, string.Empty, styles.horizontalSeparator);
			GUI.Box(rect28, string.Empty, styles.horizontalSeparator);
			GUI.Box(rect29, string.Empty, styles.verticalSeparator);
			GUI.Box(rect30, string.Empty, styles.verticalSeparator);
			GUI.Box(rect31, string.Empty, styles.verticalSeparator);
			if (flag)
			{
				GUI.Box(rect33, string.Empty, styles.verticalSeparator);
			}
			else
			{
				GUI.Box(rect32, string.Empty, styles.verticalSeparator);
			}
			if (links.budgeter.allowDiscount)
			{
				GUI.Box(rect34, string.Empty, styles.verticalSeparator);
			}
			GUI.Box(rect20, "№", styles.label_04);
			GUI.Box(rect21, Translator.GetString("Наименование"), styles.label_04);
			GUI.Box(rect22, Translator.GetString("Цена"), styles.label_04);
			if (!flag)
			{
				GUI.Box(rect23, Translator.GetString("Кол-во"), styles.label_04);
			}
			if (flag)
			{
				GUI.Box(rect24, Translator.GetString("Кол-во"), styles.label_04);
			}
			GUI.Box(rect25, Translator.GetString("Стоимость"), styles.label_04);
			if (links.budgeter.allowDiscount)
			{
				GUI.Box(rect26, Translator.GetString("Стоимость\nсо скидкой"), styles.label_04);
			}
			Rect rect35 = new Rect(rect9.width - mainButton_width - 5f, rect9.height - mainButton_height - 5f, mainButton_width, mainButton_height);
			float num17 = (!links.settingsManager.isSyvadexDravoraOnlineVersion) ? 150f : 210f;
			Rect rect36 = new Rect(rect9.width - num17 - 5f, rect9.height - mainButton_height - 5f, num17, mainButton_height);
			num17 = ((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? 120f : 190f);
			Rect rect37 = new Rect(rect36.xMin - num17 - 5f, rect36.yMin, num17, mainButton_height);
			num17 = ((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? 300f : 270f);
			Rect rect38 = new Rect(((!links.guiManager.onBuyProcess) ? rect35.xMin : rect37.xMin) - num17 - 5f, rect37.yMin, num17, mainButton_height);
			num17 = ((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? 200f : 200f);
			Rect rect39 = new Rect(((!links.guiManager.onBuyProcess) ? rect35.xMin : rect38.xMin) - num17 - 5f, rect37.yMin, num17, mainButton_height);
			num17 = ((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? 230f : 170f);
			Rect rect40 = new Rect(((!flag) ? ((!links.guiManager.onBuyProcess) ? rect35.xMin : rect37.xMin) : rect38.xMin) - num17 - 5f, rect38.yMin, num17, rect38.height);
			Rect rect41 = new Rect(rect9.width - 40f, 8f, 32f, 32f);
			float num18 = mainButton_height - 16f;
			Rect rect42 = new Rect(rect36.xMin + 5f, rect36.yMin + 8f, 107f * (num18 / 103f), num18);
			int num19 = Mathf.FloorToInt((num4 - rect12.yMax - (rect9.height - rect35.yMin) - 40f) / num6);
			Rect rect43 = new Rect(rect12.xMin, rect12.yMax + 2f, rect12.width, (float)num19 * num6 + 2f * (float)(num19 - 1));
			budgetRowsArea_rect = new Rect(rect9.xMin + rect43.xMin, rect9.yMin + rect43.yMin, rect43.width, rect43.height);
			int num20 = Mathf.Min(links.budgeter.budgetTics.Count + links.glueManager.GetAllBudgetGlues().Count, num19);
			Rect rect44 = new Rect(((!links.budgeter.allowDiscount) ? rect18.xMax : rect19.xMax) - 200f, rect43.yMin + num6 * (float)num20 + 15f, 200f, 25f);
			Rect rect45 = new Rect(rect44.xMin - 118f, rect44.yMax, rect44.width + 118f, rect44.height);
			GUI.BeginGroup(new Rect(rect43), string.Empty);
			int num21 = links.budgeter.budgetTics.Count;
			if (links.settingsManager.isSyvadexDravoraOnlineVersion)
			{
				num21 += links.glueManager.GetAllBudgetGlues().Count;
			}
			bool flag2 = false;
			if (num21 > num19)
			{
				flag2 = true;
			}
			float num22 = 0f;
			if (flag2)
			{
				float num23 = num6 * (float)num21 + 2f * (float)(num19 - 1) - rect43.height;
				num22 = num23 * budget_table_scrollValue;
				num22 = Mathf.Clamp(num22, 0f, num23);
			}
			Rect rect46 = new Rect(rect43.width - standartScrollbar_width, 0f, standartScrollbar_width, rect43.height);
			if (flag2)
			{
				ShowVerticalScrollbar(rect46, ref budget_table_scrollValue, links.guiManagerGeneral.scrollValue_min, links.guiManagerGeneral.scrollValue_max);
			}
			List<Rect> list = new List<Rect>();
			for (int i = 0; i < links.budgeter.budgetTics.Count; i++)
			{
				Rect lastRect = Tools.GetLastRect(list);
				Rect item = default(Rect);
				if (i == 0)
				{
					item = new Rect(0f, 2f - num22, rect12.width, num6);
				}
				else
				{
					item = new Rect(0f, lastRect.yMax + 2f, lastRect.width, lastRect.height);
				}
				list.Add(item);
			}
			for (int j = 0; j < list.Count; j++)
			{
				UsedTic usedTic = links.budgeter.budgetTics[j];
				if (j != list.Count - 1)
				{
					Rect position = new Rect(0f, list[j].yMax, rect43.width - 27f, 2f);
					GUI.Box(position, string.Empty, styles.horizontalSeparator);
				}
				Texture2D texture2D = null;
				if (usedTic.tic.ticTexture_vertical != null)
				{
					texture2D = usedTic.tic.ticTexture_vertical;
				}
				else
				{
					texture2D = links.parser.tileTextureDefault;
				}
				ShowBudgetRow(list[j], j, usedTic, null, texture2D, flag, links.budgeter.allowDiscount, num8, num15, num9, num10, num11, num12, num13);
			}
			if (links.settingsManager.isSyvadexDravoraOnlineVersion)
			{
				int count = list.Count;
				for (int k = 0; k < links.glueManager.GetAllBudgetGlues().Count; k++)
				{
					Rect lastRect2 = Tools.GetLastRect(list);
					Rect item2 = new Rect(0f, lastRect2.yMax + 2f, lastRect2.width, lastRect2.height);
					list.Add(item2);
				}
				for (int l = count; l < list.Count; l++)
				{
					int num24 = l - count;
					if (links.glueManager.GetAllBudgetGlues().Count <= num24)
					{
						Debug.Log("index: " + num24 + " / " + l + " / " + list.Count);
						break;
					}
					BudgetGlue budgetGlue = links.glueManager.GetAllBudgetGlues()[num24];
					if (num24 == 0)
					{
						Rect position2 = new Rect(0f, list[l].yMin, rect43.width - 27f, 2f);
						GUI.Box(position2, string.Empty, styles.horizontalSeparator);
					}
					if (l != list.Count - 1)
					{
						Rect position3 = new Rect(0f, list[l].yMax, rect43.width - 27f, 2f);
						GUI.Box(position3, string.Empty, styles.horizontalSeparator);
					}
					Texture2D texture2D2 = null;
					if (budgetGlue.glue.image != null)
					{
						texture2D2 = budgetGlue.glue.image;
					}
					ShowBudgetRow(list[l], l, null, budgetGlue, texture2D2, flag, links.budgeter.allowDiscount, num8, num15, num9, num10, num11, num12, num13);
				}
			}
			GUI.EndGroup();
			GUI.Box(rect10, Translator.GetString("Смета"), styles.label_02);
			if (flag)
			{
				string text2 = string.Empty;
				if (Translator.language == Language.En)
				{
					text2 = Translator.GetString("Программа рассчитала количество плитки с максимальной эффективностью укладки и без учета возможных сколов во время укладки. Плитка является хрупким товаром и мы рекомендуем делать запас в размере 5% на базовую плитку.\nПри расчёте количества плитки не учитывается её рисунок. Рекомендуем вам перепроверить количество.");
				}
				else if (links.layouter.layoutRotated)
				{
					float num25 = styles.label_01.fontSize;
					if (!links.settingsManager.isSyvadexDravoraOnlineVersion)
					{
						num25 += 2f;
					}
					string text3 = "<size=" + num25 + ">";
					if (links.settingsManager.isSyvadexDravoraOnlineVersion || links.general.isWebGL)
					{
						text3 = string.Empty;
					}
					text2 = Translator.GetString(text3 + "<b>Для плиток, участвующих в диагональной раскладке, при расчёте количества на всех стенах каждый кусочек считается как отдельная плитка, обрезки не используются. Поэтому рассчитанное количество плиток может быть больше действительно необходимого.</b></size>\nЕсли для плитки указано \"Обрезки используются\", то программа пытается использовать остатки одних плиток для укладки других. В этом расчёте могут быть неточности. Рисунок при этом не учитывается.\nЕсли для плитки указано \"Обрезки не используются\", то каждый кусочек считается как отдельная плитка, обрезки не используются. Поэтому рассчитанное количество плиток может быть больше действительно необходимого.\nТак же, расчёт идёт без учета возможных сколов во время укладки. Плитка является хрупким товаром и мы рекомендуем делать запас в размере 5% на базовую плитку.\nРекомендуем вам перепроверить количество самостоятельно.");
					if (links.settingsManager.isSyvadexDravoraOnlineVersion || links.general.isWebGL)
					{
						text2 = text2.Replace("<b>", string.Empty).Replace("</b>", string.Empty).Replace("</size>", string.Empty);
					}
				}
				else
				{
					text2 = Translator.GetString("Если для плитки указано \"Обрезки используются\", то программа пытается использовать остатки одних плиток для укладки других. В этом расчёте могут быть неточности. Рисунок при этом не учитывается.\nЕсли указано \"Обрезки не используются\", то каждый кусочек считается как отдельная плитка, обрезки не используются. Поэтому рассчитанное количество плиток может быть больше действительно необходимого.\nТак же, расчёт идёт без учета возможных сколов во время укладки. Плитка является хрупким товаром и мы рекомендуем делать запас в размере 5% на базовую плитку.\nРекомендуем вам перепроверить количество самостоятельно.");
				}
				if (links.settingsManager.isSyvadexDravoraOnlineVersion)
				{
					text2 = text2 + "\n" + Translator.GetString("Перед заказом уточните наличие и цену плитки в магазине");
				}
				GUI.Box(rect11, text2, styles.label_01);
			}
			GUI.Box(rect44, Translator.GetString("Итого") + ": " + links.budgeter.GetTotalTilesCost().ToString("f2") + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), styles.label_15);
			if (links.budgeter.allowDiscount)
			{
				GUI.Box(rect45, Translator.GetString("Итого (со скидкой)") + ": " + (links.budgeter.GetTotalTilesCost() * links.budgeter.discountValue).ToString("f2") + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), styles.label_15);
			}
			if (links.settingsManager.isCallaTixVersion && GUI.Button(rect39, (!links.settingsManager.isSyvadexDravoraOnlineVersion) ? Translator.GetString("Изменить денежные единицы") : Translator.GetString("Изменить денежные единицы"), gUIStyle))
			{
				links.guiManager.OpenCloseUnitMoneyWindow(true);
			}
			if (flag && GUI.Button(rect38, Translator.GetString((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? "Вернуть количество, расчитанное программой без учета запаса" : "Количество, рассчитанное\nбез учёта запаса"), gUIStyle))
			{
				links.budgeter.ResetReserveCounts();
			}
			if (GUI.Button(rect40, Translator.GetString((!links.settingsManager.isSyvadexDravoraOnlineVersion) ? "Настроить использование обрезков" : "Использование\nобрезков"), gUIStyle))
			{
				links.guiManager.OpenCloseScrapsSettingsWindow(true);
			}
			if (links.guiManager.onBuyProcess)
			{
				if (links.settingsManager.isSyvadexDravoraOnlineVersion && GUI.Button(rect41, string.Empty, styles.closeButton))
				{
					links.guiManager.onBuyProcess = false;
					links.guiManager.OpenCloseBudgetWindow(false);
				}
				if (!links.settingsManager.isSyvadexDravoraOnlineVersion && GUI.Button(rect37, (!links.settingsManager.isSyvadexDravoraOnlineVersion) ? Translator.GetString("Отмена") : Translator.GetString("Скачать версию\nдля печати"), gUIStyle))
				{
					if (links.settingsManager.isSyvadexDravoraOnlineVersion)
					{
						StartCoroutine(links.social.DownloadPrintableBudgetToDrive_Syvadex());
					}
					else
					{
						links.guiManager.onBuyProcess = false;
						links.guiManager.OpenCloseBudgetWindow(false);
					}
				}
				if (GUI.Button(rect36, (links.settingsManager.textForBuyButton_02 == string.Empty) ? Translator.GetString("Оформить заказ") : links.settingsManager.textForBuyButton_02, gUIStyle2))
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
			else if (GUI.Button(rect35, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
			{
				links.guiManager.OpenCloseBudgetWindow(false);
			}
			if (links.settingsManager.isSyvadexDravoraOnlineVersion)
			{
				GUI.DrawTexture(rect42, guitextures.SyraviaButtonIcon_List, ScaleMode.ScaleToFit);
			}
			GUI.EndGroup();
		}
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
