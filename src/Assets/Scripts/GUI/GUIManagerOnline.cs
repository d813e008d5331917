/*
 * Draws two parts of the room editor's immediate-mode GUI: the top navigation bar and the controls
 * laid over the 3D camera area. Each method rebuilds its rectangles on every call, chaining them
 * left to right from fixed sizes, screen size and settings flags, and then draws and handles
 * buttons in the same pass. Both methods use the same bracket: DisableGUI saves a GUIState that
 * the matching EnableGUI call must restore. Between those calls they write shared state that other
 * code reads: tab button rects, camera-move panel rects, side-control rects, tooltips and the logo
 * hand-cursor flag.
 */
using System;

using UnityEngine;

public partial class GUIManagerOnline : MonoBehaviour {

	//Верхняя панель
	void ShowTopPanel(){

		// Despite its name, this flag decides whether the buy button is drawn in online mode and
		// whether the budget and create-order rects get widened below; the create-order button
		// itself is gated by the terminal flag instead.
		bool allowShowCreateOrderButton = !links.settingsManager.disableCreateOrderButton && !links.settingsManager.isSyvadexDravoraOnlineVersion;
		
		// Everything drawn until the EnableGUI call at the end is disabled when the parsed domain
		// is not allowed, or in PC mode before activation; the returned state must be restored or
		// later GUI stays disabled.
		GUIState guiState = links.guiManager.DisableGUI(!links.parser.isAllowedDomain || (links.guiManager.guiMode == GUIMode.PC && links.activator.activationStatus == ActivationStatus.NotActivated));
		
		//Логотипы и ссылки
		Rect prinevelLabel_rect = new Rect(30f, 3f, 218f, 17f);
		// Online mode starts the logo at y 20, leaving the top strip for the technology label at y
		// 3; the demo and Syvadex flags then override it, and the Syvadex flag wins because it is
		// checked last.
		Rect navigationLogo_rect = new Rect(30f, links.guiManager.guiMode == GUIMode.Online ? 20f : 5f, 218f, 67f);
		if(links.settingsManager.isOnlineDemoVersion){
			navigationLogo_rect = new Rect(30f, 5f, 255f, 80f);
		}
		if(links.settingsManager.isSyvadexDravoraOnlineVersion){
			navigationLogo_rect = new Rect(0f, 0f, 315f, 87f);
		}
		
		// Sits at y 87, the same height the disabled-state fade covers at the end, so the bar is
		// visually closed off at that line.
		Rect horizontalSeparator_rect = new Rect(0f, 87f, Screen.width,  2f);
		
		// Anchored on collectionPanel_rect, so that field must already hold this frame's value;
		// the tab buttons below use the same anchor.
		Rect verticalSeparator_rect = new Rect(collectionPanel_rect.xMax, 22f, 2f, 53f);
		
		if(links.guiManager.guiMode == GUIMode.PC){
			// In PC mode the label moves under the logo: y = logo yMax - 2, which with the default
			// logo rect is 5 + 67 - 2 = 70.
			prinevelLabel_rect = new Rect(prinevelLabel_rect.xMin, navigationLogo_rect.yMax-2f, prinevelLabel_rect.width, prinevelLabel_rect.height);
		}
		
		float interboxWidth = 1f;
		
		// These tab rects are fields, not locals, so other code sees this frame's positions. Each
		// button starts at the previous xMax plus a 1 px gap: with a collection panel ending at
		// 300, change-room spans 304 to 429 and edit-sizes spans 430 to 550.
		changeRoomButton_rect = new Rect(collectionPanel_rect.xMax + 4f, 17f, 125f, 60f);
		editRoomSizesButton_rect = new Rect(changeRoomButton_rect.xMax + interboxWidth, changeRoomButton_rect.yMin, 120f, changeRoomButton_rect.height);
		
		// Outside bathroom mode the room-items button gets zero size at the same x, so it takes no
		// space and the buttons after it close up on the sizes button.
		placeRoomItemsButton_rect = links.roomCreator.roomMode == RoomMode.Bathroom ? new Rect(editRoomSizesButton_rect.xMax + interboxWidth, changeRoomButton_rect.yMin, 135f, changeRoomButton_rect.height) : new Rect(editRoomSizesButton_rect.xMax + interboxWidth, changeRoomButton_rect.yMin, 0f, 0f);
		
		float budgetButtonWidth = links.settingsManager.isSyvadexDravoraOnlineVersion ? 125f : 105f;
		Rect showBudgetButton_rect = new Rect(placeRoomItemsButton_rect.xMax + interboxWidth, changeRoomButton_rect.yMin, budgetButtonWidth, changeRoomButton_rect.height);
		
		// The terminal version gets width 0, so the create-order slot collapses and the buy button
		// starts right after the previous button.
		float createButtonWidth = links.settingsManager.isSyvadexDravoraOnlineVersion ? 145f : links.settingsManager.isQuavirixTerminalVersion ? 0f : 125f;
		// Anchored on the budget button only when the budget is shown, so a hidden budget button
		// leaves no gap.
		Rect createOrderButton_rect = new Rect((links.settingsManager.allowShowBudget ? showBudgetButton_rect.xMax : placeRoomItemsButton_rect.xMax) + interboxWidth, changeRoomButton_rect.yMin, createButtonWidth, changeRoomButton_rect.height);
		
		float buyButtonWidth = links.settingsManager.isQuavirixVersion ? 160f : 185f;
		Rect buyButton_rect = new Rect(createOrderButton_rect.xMax + interboxWidth, changeRoomButton_rect.yMin, buyButtonWidth, changeRoomButton_rect.height);
		
		// Used only in PC mode, where the print button takes the slot after the budget button that
		// online mode gives to create-order.
		Rect printButton_rect = new Rect(showBudgetButton_rect.xMax + interboxWidth, changeRoomButton_rect.yMin, 135f, changeRoomButton_rect.height);
		// Zero width except in the terminal version, where it follows the buy button.
		Rect closePrinevelButton_rect = new Rect(buyButton_rect.xMax + interboxWidth, changeRoomButton_rect.yMin, links.settingsManager.isQuavirixTerminalVersion ? 145f : 0f, changeRoomButton_rect.height); 

		// Shares the slot after the buy button; it is drawn only for the Welrivex flag on wide
		// screens.
		Rect priceArrow_rect = new Rect(buyButton_rect.xMax + interboxWidth, changeRoomButton_rect.yMin, 117f, 68f);
		
		// With the buy button hidden online, budget grows by 20 px and create-order shifts right
		// 20 px and grows 20 px. Buy, print, close and arrow rects were computed earlier and keep
		// their positions.
		if(!allowShowCreateOrderButton && links.guiManager.guiMode == GUIMode.Online){
			float additionalOffset = 20f;
			showBudgetButton_rect = new Rect(showBudgetButton_rect.xMin, showBudgetButton_rect.yMin, showBudgetButton_rect.width + additionalOffset, showBudgetButton_rect.height);
			createOrderButton_rect = new Rect(createOrderButton_rect.xMin + additionalOffset, createOrderButton_rect.yMin, createOrderButton_rect.width + additionalOffset, createOrderButton_rect.height);
		}
		
		// Icons sit 10 px left of their button (15 for budget) and share the 63x60 size; the
		// button texts start with spaces so the icon does not cover them.
		Rect changeRoomButtonIcon_rect = new Rect(changeRoomButton_rect.xMin - 10f, changeRoomButton_rect.yMin, 63f, 60f);
		Rect editRoomSizesButtonIcon_rect = new Rect(editRoomSizesButton_rect.xMin - 10f, editRoomSizesButton_rect.yMin, changeRoomButtonIcon_rect.width, changeRoomButtonIcon_rect.height);
		Rect placeRoomItemsButtonIcon_rect = links.roomCreator.roomMode == RoomMode.Bathroom ? new Rect(placeRoomItemsButton_rect.xMin - 10f, placeRoomItemsButton_rect.yMin, changeRoomButtonIcon_rect.width, changeRoomButtonIcon_rect.height) : new Rect(placeRoomItemsButton_rect.xMin - 10f, placeRoomItemsButton_rect.yMin, 0f, 0f);
		Rect showBudgetButtonIcon_rect = new Rect(showBudgetButton_rect.xMin - 15f, showBudgetButton_rect.yMin, changeRoomButtonIcon_rect.width, changeRoomButtonIcon_rect.height);
		// With the Syvadex flag the create-order icon gets zero size, so no icon shows in that
		// slot.
		Rect createOrderButtonIcon_rect = links.settingsManager.isSyvadexDravoraOnlineVersion ? new Rect(createOrderButton_rect.xMin + 7f, createOrderButton_rect.yMin + 17f, 0f, 0f) : new Rect(createOrderButton_rect.xMin - 10f, createOrderButton_rect.yMin, changeRoomButtonIcon_rect.width, changeRoomButtonIcon_rect.height);
		// Right-aligned inside the close button: x = button xMax - 63.
		Rect closePrinevelButtonIcon_rect = new Rect(closePrinevelButton_rect.xMax-changeRoomButtonIcon_rect.width, closePrinevelButton_rect.yMin, changeRoomButtonIcon_rect.width, changeRoomButtonIcon_rect.height);
		
		// Stays an empty rect in any mode other than PC or Online. Online right-aligns the 270 px
		// label to the buy button's right edge: x = buy xMax - 270.
		Rect versionLabel_rect = new Rect();
		if(links.guiManager.guiMode == GUIMode.PC){
			float versionLabelWidth = 270f;
			versionLabel_rect = new Rect(170f, 2f, versionLabelWidth, 15f);
		} else if(links.guiManager.guiMode == GUIMode.Online){
			float versionLabelWidth = 270f;
			versionLabel_rect = new Rect(buyButton_rect.xMax - versionLabelWidth, 2f, versionLabelWidth, 15f);
		}
		
		if(links.guiManager.guiMode == GUIMode.Online && !links.settingsManager.isOnlineDemoVersion && !links.settingsManager.isSyvadexDravoraOnlineVersion){
			GUI.Label(prinevelLabel_rect, Translator.GetString("Использует технологию prinevel.ru"), styles.label_01);
		}
		
		// The logo block runs in PC mode, for the belletro flag, or when the parser found a logo.
		// The texture depends on mode and language and stays null for a mode that is neither PC
		// nor Online.
		if(links.guiManager.guiMode == GUIMode.PC || links.settingsManager.isbelletroVersion || links.parser.logoFounded){
			Texture2D logo_texture = null;
			if(links.guiManager.guiMode == GUIMode.PC){
				if(Translator.language == Language.Ru){
					logo_texture = guitextures.sanvizLogo_ru;
				} else {
					logo_texture = guitextures.sanvizLogo_en;
				}
			} else if(links.guiManager.guiMode == GUIMode.Online){
				if(Translator.language == Language.Ru){
					logo_texture = guitextures.ourstoreLogo_ru;
				} else {
					logo_texture = guitextures.ourstoreLogo_en;
				}
			}
			// GUIStyle.none makes the logo texture a borderless clickable image.
			if(GUI.Button(navigationLogo_rect, logo_texture, GUIStyle.none)){
				if(links.guiManager.guiMode == GUIMode.Online){
					// Online target is the store domain, with "t/" appended for the terminal
					// version and a fixed address for the demo. The Syvadex flag opens nothing.
					// OpenURL_Web receives a translated confirmation question and button caption
					// along with the address.
					string newPage = links.settingsManager.storeDomain;

					if(links.settingsManager.isQuavirixTerminalVersion)
						newPage = newPage + "t/";

					if(links.settingsManager.isOnlineDemoVersion){
						newPage = "http://vendor.example/site/en";
					}

					if(!links.settingsManager.isSyvadexDravoraOnlineVersion){
						links.general.OpenURL_Web(newPage, string.Empty, Translator.GetString("Перейти на сайт ") + newPage + "?", Translator.GetString("Перейти"), string.Empty);
					}
				} else if(links.guiManager.guiMode == GUIMode.PC) {
					// PC mode opens an address chosen by language; a language other than Ru or En
					// opens nothing.
					if(Translator.language == Language.Ru){
						Application.OpenURL("http://vendor.example/pc");
					} else if(Translator.language == Language.En){
						Application.OpenURL("http://vendor.example/pc/en");
					}
				}
			}
			GUI.Label(prinevelLabel_rect, Translator.GetString("Использует технологию prinevel.ru"), styles.label_01);
		}
		
		
		
		GUI.Box(horizontalSeparator_rect, string.Empty, styles.horizontalSeparator);
		
		GUI.Box(verticalSeparator_rect, string.Empty, styles.verticalSeparator);
		

		//Вкладки
		if(GUI.Button(changeRoomButton_rect, Translator.GetString("Планировка"), links.general.currentState == SanvizState.ChangeRoom ? styles.navigationButtonCurrentStep : styles.navigationButton)){
			// In bathroom mode this tab opens the change-room window. Other modes reuse the sizes
			// window and switch the kitchen step to DrawWalls.
			if(links.roomCreator.roomMode == RoomMode.Bathroom){
				links.guiManager.OpenCloseChangeRoomWindow(true);
			} else {
                links.guiManager.OpenCloseRoomSizesWindow(true);
                links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.DrawWalls);
			}
		}

		// Both modes open the sizes window; kitchen mode also switches the step to TuneWalls. The
		// highlighted style is picked by comparing the general state with the tab's state.
		if(GUI.Button(editRoomSizesButton_rect, Translator.GetString("Размеры"), links.general.currentState == SanvizState.EditRoomSizes ? styles.navigationButtonCurrentStep : styles.navigationButton)){
			if(links.roomCreator.roomMode == RoomMode.Bathroom){
				links.guiManager.OpenCloseRoomSizesWindow(true);
			} else {
                links.guiManager.OpenCloseRoomSizesWindow(true);
                links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.TuneWalls);
            }
		}

		// Outside bathroom mode the rect is zero-sized, so the button has no area to click.
		if(GUI.Button(placeRoomItemsButton_rect, " " + Translator.GetString("Сантехника"), links.general.currentState == SanvizState.PlaceRoomItems ? styles.navigationButtonCurrentStep : styles.navigationButton)){
			links.guiManager.OpenCloseRoomItemsWindow(true);
		}
		
		if(links.settingsManager.allowShowBudget){
			// With the Syvadex flag the budget tab sets onBuyProcess before opening the budget
			// window, as the buy button does.
			if(GUI.Button(showBudgetButton_rect, "  " + Translator.GetString("Смета"), styles.navigationButton)){
				if(links.settingsManager.isSyvadexDravoraOnlineVersion){
					links.guiManager.onBuyProcess = true;
				}
				links.guiManager.OpenCloseBudgetWindow(true);
			}
			// Icons are drawn after their buttons so they render on top of them.
			GUI.Box(showBudgetButtonIcon_rect, guitextures.navigationIcons[3], GUIStyle.none);
		}
		
		// All three icons are drawn unconditionally; the room-items icon is zero-sized outside
		// bathroom mode.
		GUI.Box(changeRoomButtonIcon_rect, guitextures.navigationIcons[0], GUIStyle.none);
		GUI.Box(editRoomSizesButtonIcon_rect, guitextures.navigationIcons[1], GUIStyle.none);
		GUI.Box(placeRoomItemsButtonIcon_rect, guitextures.navigationIcons[2], GUIStyle.none);
		
		// The arrow sits to the right of the buy button, so it is drawn only when the screen is
		// wider than 1250 px.
		if(links.settingsManager.isWelrivexVersion && Screen.width > 1250f){
			GUI.DrawTexture(priceArrow_rect, guitextures.pricesArrow, ScaleMode.ScaleToFit);
		}

		if(links.guiManager.guiMode == GUIMode.Online){
			///Навигация онлайн
			string createButtonText = string.Empty;
			// The caption depends on the version flags; the order of checks decides which flag
			// wins when several are set.
			if(links.settingsManager.isTorrizaVersion || links.settingsManager.isPrivanixVersion){
				createButtonText = Translator.GetString("Сохранить и распечатать");
			} else if(links.settingsManager.isSyvadexDravoraOnlineVersion){
				createButtonText = Translator.GetString("Сохранить в\nсписке покупок");
			} else {
				createButtonText = Translator.GetString("Сохранить");
			}

			string buyButtonText = string.Empty;
			// Only an exactly empty setting selects a built-in caption; any other value from
			// settings is used as is.
			if(links.settingsManager.textForBuyButton_01 == string.Empty){
				if(links.settingsManager.isWelrivexVersion){
					buyButtonText = Translator.GetString("Купить эту плитку по специальной цене");
				} else if(links.settingsManager.isTorrizaVersion){
					buyButtonText = Translator.GetString("Отправить заказ");
				} else if (links.settingsManager.isQuavirixVersion) {
					buyButtonText = Translator.GetString("Добавить в корзину");
				} else {
					buyButtonText = Translator.GetString("Отправить дизайн-проект на e-mail и заказать доставку");
				}
			} else {
				buyButtonText = links.settingsManager.textForBuyButton_01;
			}

			// Short-circuit evaluation means the terminal version never creates this button. On
			// the Syvadex path, an empty budget opens the empty-order window first, then the cost
			// check runs; for example, a minimum of 5000 and a total of 4200 opens the warning,
			// and only a total at or above the minimum starts the CreateOrder_Syvadex coroutine.
			if(!links.settingsManager.isQuavirixTerminalVersion && GUI.Button(createOrderButton_rect, createButtonText, styles.navigationButton)){
				if(links.settingsManager.isSyvadexDravoraOnlineVersion){
					// Clicking here ends the learning tip that points at this button.
					if(links.guiManager.currentLearntip == Learntip.CreateDesignProject){
						links.guiManager.ChangeCurrentLearntip(Learntip.None);
					}
					if(links.budgeter.budgetTics.Count == 0){
						links.guiManager.OpenCloseEmptyOrderWindow(true);
					} else if(links.budgeter.GetTotalTilesCost() < links.settingsManager.minimumCostOrder) {
						links.guiManager.OpenCloseMinimumCostOrderWarningWindow(true);
					} else {
						StartCoroutine(links.requester.CreateOrder_Syvadex());
					}
				} else {
					// Other versions open either the fast full-project save window or the
					// design-project save window, depending on the settings flag.
					if(links.settingsManager.allowFastSaveFullProject){
						links.guiManager.OpenCloseFastSaveFullProjectWindow(true);
					} else {
						links.guiManager.OpenCloseSaveDesignProjectWindow(true);
					}
				}
			}
			
			if(allowShowCreateOrderButton){
				// Marks that the budget window was opened to buy, then opens it.
				if(GUI.Button(buyButton_rect, buyButtonText, styles.buyButton)){
					links.guiManager.onBuyProcess = true;
					links.guiManager.OpenCloseBudgetWindow(true);
				}
			}

			if(links.settingsManager.isQuavirixTerminalVersion){
				if(GUI.Button(closePrinevelButton_rect, Translator.GetString("Закрыть\nСанВиз"), styles.navigationButton)){
					// Asks the hosting web page to run its ClosePrinevel function through
					// Application.ExternalCall.
					Application.ExternalCall("ClosePrinevel");
				}
				GUI.Box(closePrinevelButtonIcon_rect, guitextures.navigationIcons[5], GUIStyle.none);
			}

			// The Syvadex flag uses its own save icon, which is drawn into the zero-sized rect
			// computed above.
			Texture2D createOrderIcon = links.settingsManager.isSyvadexDravoraOnlineVersion ? guitextures.SyraviaButtonIcon_Save :  guitextures.navigationIcons[4];
			GUI.Box(createOrderButtonIcon_rect, createOrderIcon, GUIStyle.none);
		} else if(links.guiManager.guiMode == GUIMode.PC){
			// PC mode has no order buttons; printing goes through a confirmation window instead.
			if(GUI.Button(printButton_rect, Translator.GetString("Распечатать\nдизайн-проект"), styles.buyButton)){
				links.guiManager.OpenCloseAskPrintWindow(true);
			}
		}

		string infoText = string.Empty;
		// The label text is the version plus the parser's options; the Quavirix version appends
		// the store name, or a fixed text when the store is empty.
		infoText = Translator.GetString("Версия ") + links.general.currentVersion + " "  + links.parser.versionOptions;

		if(links.settingsManager.isQuavirixVersion){
			if(links.settingsManager.quavirixStore != string.Empty){
				infoText = infoText + " склад: " + links.settingsManager.quavirixStore;
			} else {
				infoText = infoText + " неизвестный склад";
			}
		}

		if(!links.settingsManager.isSyvadexDravoraOnlineVersion){
			GUI.Label(versionLabel_rect, infoText, styles.label_11);
		}

		// GUI.enabled is still false here if DisableGUI disabled it at the top, so the fade covers
		// the whole bar (height 87) before the state is restored.
		if(!GUI.enabled){
			links.guiManager.FadeGUI(new Rect(0f, 0f, Screen.width, 87f));
		}
		links.guiManager.EnableGUI(guiState);

		// Input.mousePosition counts y from the bottom while GUI rects count from the top, hence
		// Screen.height - y; for example, height 800 and mouse y 760 give GUI y 40. This runs
		// after EnableGUI, so GUI.enabled reflects the restored state.
		if(!links.settingsManager.isSyvadexDravoraOnlineVersion && navigationLogo_rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) && GUI.enabled){
			onCursourHand_logo = true;
		} else {
			onCursourHand_logo = false;
		}
	}
	
	/// <summary>
	/// Saves GUI.color at the start and restores it after the side controls, because those change
	/// the global tint and alpha.
	/// </summary>
	void ShowMiddlePanel(){

		Color guiColor = GUI.color;		
		
		// The info box sits 47 px above the camera area, and its width leaves 340 px plus the
		// right panel width free.
		Rect totalPositionInfo_rect = new Rect(cameraArea_rect.xMin, cameraArea_rect.yMin - 47f, Screen.width - 340f - rightPanel_width, 74f);
			
		float margin = 3f;
		
		float cameraZoomingButtonWidth = 32f;
		float cameraZoomingButtonHeight = 36f;
		float fullscreenButtonWidth = 32f;

		float resetLayoutButtonWidth = 32f;

		float turnOrientationButtonWidth = Translator.language == Language.Ru ? 180f : 130f;
		float resetLayoutButtonWidth2 = Translator.language == Language.Ru ? 135f : 125f;
		float intervalsSettingsButtonWidth = Translator.language == Language.Ru ? 135f : 125f;
		float switchRoomModeButtonWidth = Translator.language == Language.Ru ? 160f : 165f;

		bool enabledCameraControlsIcons = false;

		// This is the width needed to fit the button row with icons. In Russian: 32 + 32 + 32 +
		// 180 + 135 + 160 + 18 = 589. The intervals-settings width is not counted. If the camera
		// area is narrower, the three text buttons shrink (Russian: 142, 115, 130) and their icons
		// are not drawn.
		float cameraMovingPanelWidth = cameraZoomingButtonWidth + fullscreenButtonWidth + resetLayoutButtonWidth + turnOrientationButtonWidth + resetLayoutButtonWidth2 + switchRoomModeButtonWidth + margin * 6;

		if(cameraArea_rect.width > cameraMovingPanelWidth)
			enabledCameraControlsIcons = true;

		if(!enabledCameraControlsIcons){
			turnOrientationButtonWidth -= 38;
			resetLayoutButtonWidth2 -= 20;
			switchRoomModeButtonWidth -= 30;
		}

		//Zoom controls
		float offsetTop = links.settingsManager.isSyvadexDravoraOnlineVersion ? cameraArea_rect.yMax - 40f : cameraArea_rect.yMin + 5f;
		// With the Syvadex flag the zoom group moves to the bottom right: x = area xMax - 36*3 - 9
		// = xMax - 117, y = yMax - 40. Otherwise it sits at the top left of the camera area.
		Rect cameraZoomInButton_rect = links.settingsManager.isSyvadexDravoraOnlineVersion ? new Rect(cameraArea_rect.xMax - cameraZoomingButtonHeight * 3f - margin * 3f, offsetTop, cameraZoomingButtonWidth, cameraZoomingButtonHeight) : new Rect(cameraArea_rect.xMin + margin, offsetTop, cameraZoomingButtonWidth, cameraZoomingButtonHeight);
		Rect cameraZoomOutButton_rect = new Rect(cameraZoomInButton_rect.xMax + margin, offsetTop, fullscreenButtonWidth, cameraZoomInButton_rect.height);
		Rect fullscreenButton_rect = new Rect(cameraZoomOutButton_rect.xMax + margin, offsetTop, resetLayoutButtonWidth, cameraZoomOutButton_rect.height);

		float offsetButtonTop = cameraArea_rect.yMin + 5f;
		// With the Syvadex flag the text-button row starts at the area's left edge, because the
		// zoom group has moved away; otherwise it continues after the fullscreen button.
		float offsetButtonLeft = links.settingsManager.isSyvadexDravoraOnlineVersion ? cameraArea_rect.xMin + margin : fullscreenButton_rect.xMax + margin;
		//Orientation turning/ Symmetry
		Rect turnOrientationButton_rect = new Rect(offsetButtonLeft, offsetButtonTop, turnOrientationButtonWidth + 18f, cameraZoomOutButton_rect.height);
		Rect resetLayoutButton_rect = new Rect(turnOrientationButton_rect.xMax + margin, offsetButtonTop, resetLayoutButtonWidth2, cameraZoomOutButton_rect.height);
		// Without the Syvadex flag this is a copy of the reset rect, so anchoring on it gives the
		// same position as anchoring on reset.
		Rect intervalsSettingsButton_rect = links.settingsManager.isSyvadexDravoraOnlineVersion ? new Rect(resetLayoutButton_rect.xMax + margin, offsetButtonTop, intervalsSettingsButtonWidth, cameraZoomOutButton_rect.height) : new Rect(resetLayoutButton_rect);
		bool allowShowBlueGlueButton = !links.settingsManager.syvadexWithoutGlue;

		// Screen width above which the next button stays on the same row: 950 or 750 with the
		// Syvadex flag, depending on the glue button, and 1230 otherwise. Below that width it
		// wraps under the row at the anchor's x, with y = intervals yMax + 3.
		float middlePanelWithOneLine = links.settingsManager.isSyvadexDravoraOnlineVersion ? allowShowBlueGlueButton ? 950f : 750f : 1230f;

		Rect switchRoomModeButton_rect = Screen.width > middlePanelWithOneLine ? new Rect((allowShowBlueGlueButton ? intervalsSettingsButton_rect.xMax : resetLayoutButton_rect.xMax) + margin, offsetButtonTop, switchRoomModeButtonWidth, cameraZoomOutButton_rect.height) : new Rect(allowShowBlueGlueButton ? intervalsSettingsButton_rect.xMin : resetLayoutButton_rect.xMin, intervalsSettingsButton_rect.yMax + margin, switchRoomModeButtonWidth, cameraZoomOutButton_rect.height);
	
		//Icons
		Rect turnOrientationButtonIcon_rect = new Rect(turnOrientationButton_rect.xMin - 3f, turnOrientationButton_rect.yMin, cameraZoomingButtonHeight, cameraZoomingButtonHeight);
		Rect resetLayoutButtonIcon_rect = new Rect(resetLayoutButton_rect.xMin - 3f, resetLayoutButton_rect.yMin, cameraZoomingButtonHeight, cameraZoomingButtonHeight);
		// This icon belongs to the button drawn in switchRoomModeButton_rect, which opens the
		// intervals settings window, so it follows that rect wherever the row wraps.
		Rect intervalsSettingsButtonIcon_rect = new Rect(switchRoomModeButton_rect.xMin, switchRoomModeButton_rect.yMin, cameraZoomingButtonHeight, cameraZoomingButtonHeight);

		//Switch Kitchen\Bathroom
		Rect switchRoomModeButton_rect2 = new Rect(cameraZoomInButton_rect.xMin, cameraZoomInButton_rect.yMax + 2f, 120f, cameraZoomInButton_rect.height);

		// Tooltips are added again on each call, each key paired with the rect given here, and
		// carry the current GUI.enabled.
		links.guiManager.tooltips.Add(new Tooltip("cameraZoomOut", Translator.GetString("Отдаление камеры"), cameraZoomInButton_rect, GUI.enabled, false));
		links.guiManager.tooltips.Add(new Tooltip("cameraZoomIn", Translator.GetString("Приближение камеры"), cameraZoomOutButton_rect, GUI.enabled, false));
		links.guiManager.tooltips.Add(new Tooltip("fullscreen", Translator.GetString("Полноэкранный\nрежим"), fullscreenButton_rect, GUI.enabled, false));
		links.guiManager.tooltips.Add(new Tooltip("turnOrientation", Translator.GetString("Смена ориентации\nраскладки"), turnOrientationButton_rect, GUI.enabled, false));
		
		//Camera movement rects
		if(links.settingsManager.isSyvadexDravoraOnlineVersion){
			cameraMovePanel_rect_01 = new Rect(cameraZoomInButton_rect.xMin, cameraZoomInButton_rect.yMin, fullscreenButton_rect.xMax - cameraZoomInButton_rect.xMin, cameraZoomInButton_rect.yMax - cameraZoomInButton_rect.yMin);
			cameraMovePanel_rect_02 = new Rect(turnOrientationButtonIcon_rect.xMin, turnOrientationButtonIcon_rect.yMin, switchRoomModeButton_rect.xMax - turnOrientationButtonIcon_rect.xMin, turnOrientationButtonIcon_rect.yMax - turnOrientationButtonIcon_rect.yMin);
			cameraMovePanel_rect_03 = new Rect();
		} else {
			cameraMovePanel_rect_01 = new Rect(cameraZoomInButton_rect.xMin, cameraZoomInButton_rect.yMin, switchRoomModeButton_rect.xMax - cameraZoomInButton_rect.xMin, cameraZoomInButton_rect.yMax - cameraZoomInButton_rect.yMin);
			cameraMovePanel_rect_02 = new Rect(switchRoomModeButton_rect);
			cameraMovePanel_rect_03 = new Rect(switchRoomModeButton_rect2);
		}

		//Camera side controls rects
		float side1and2_width = 80f * (Screen.height / 600f);
		float side3and4_height = side1and2_width;
		Rect cameraSideControl_1_rect = new Rect(cameraArea_rect.xMin, cameraArea_rect.yMin, side1and2_width, cameraArea_rect.height);
		Rect cameraSideControl_2_rect = new Rect(cameraArea_rect.xMin, cameraArea_rect.yMin, cameraArea_rect.width, side3and4_height);
		Rect cameraSideControl_3_rect = new Rect(cameraArea_rect.xMax - side1and2_width, cameraArea_rect.yMin, side1and2_width, cameraArea_rect.height);
		Rect cameraSideControl_4_rect = new Rect(cameraArea_rect.xMin, cameraArea_rect.yMax - side3and4_height, cameraArea_rect.width, side3and4_height);

		// Published to guiManager in the order left, top, right, bottom, so the array needs at
		// least four slots.
		links.guiManager.cameraSideControlsRects[0] = cameraSideControl_1_rect;
		links.guiManager.cameraSideControlsRects[1] = cameraSideControl_2_rect;
		links.guiManager.cameraSideControlsRects[2] = cameraSideControl_3_rect;
		links.guiManager.cameraSideControlsRects[3] = cameraSideControl_4_rect;

		//Camera side controls symbols rects
		float arrowSize = 230f * (cameraSideControl_1_rect.width / 111f);
		Rect arrow_rect_01 = new Rect(cameraSideControl_1_rect.xMin, cameraSideControl_1_rect.yMin + cameraSideControl_1_rect.height/2 - arrowSize/2, cameraSideControl_1_rect.width, arrowSize);
		Rect arrow_rect_02 = new Rect(cameraSideControl_2_rect.xMin + cameraSideControl_2_rect.width/2 - arrowSize/2, cameraSideControl_2_rect.yMin, arrowSize, cameraSideControl_2_rect.height);
		Rect arrow_rect_03 = new Rect(cameraSideControl_3_rect.xMin, cameraSideControl_3_rect.yMin + cameraSideControl_3_rect.height/2 - arrowSize/2, cameraSideControl_3_rect.width , arrowSize);
		Rect arrow_rect_04 = new Rect(cameraSideControl_4_rect.xMin + cameraSideControl_4_rect.width/2 - arrowSize/2, cameraSideControl_4_rect.yMin, arrowSize, cameraSideControl_4_rect.height);

		Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

		// -1 means no strip is hovered. The loop stops at the first hit, so in overlapping corners
		// left beats top and top beats right and bottom.
		int controlIndex = -1;
		for(int i = 0; i < links.guiManager.cameraSideControlsRects.Length; i++) {

			Rect r = links.guiManager.cameraSideControlsRects[i];

			if(r.Contains(mousePos) == true) {
				
				controlIndex = i;
				cameraSideControlLastSelectedIndex = i;
				alphaForCameraSidesControls_firstProcess = false;

				break;

			}

		}

		// Hovering resets alpha to the start value and sets the in-process flag. This method never
		// lowers alpha; it only resets it here and in the branch that skips drawing.
		if(controlIndex != -1) {

			alphaForCameraSidesControls = alphaForCameraSidesControls_startValue;

			alphaForCameraSidesControls_onProcess = true;

		}

		// Side controls are disabled while either palette combobox is open; the saved state is
		// restored after drawing.
		GUIState _guiState = links.guiManager.DisableGUI(links.guiManager.openedComboboxBrands_palette || links.guiManager.openedComboboxCollections_palette);
		
		// Strips are drawn only while one is hovered or a fade is in process, the mouse is outside
		// the camera button panels, the learn-tip and tip rects, no context menu is open and GUI
		// is enabled. Otherwise alpha returns to its start value.
		if((controlIndex != -1 || alphaForCameraSidesControls_onProcess) &&
		   !cameraMovePanel_rect_01.Contains(mousePos) && !cameraMovePanel_rect_02.Contains(mousePos) && !cameraMovePanel_rect_03.Contains(mousePos) && 
		   !links.guiManager.rectCurrentLearntip.Contains(mousePos) && !links.guiManager.rectSyraviaTip.Contains(mousePos)
		   && !links.guiManager.onShowContextMenu && GUI.enabled) {

			float _alpha = alphaForCameraSidesControls;
			
			// The hovered strip gets full alpha and the others half; for example, a start value of
			// 0.8 gives 0.8 and 0.4.
			if(controlIndex == 0) {

				_alpha = alphaForCameraSidesControls;
			
			} else {
				
				_alpha = alphaForCameraSidesControls / 2;
			
			}

			GUI.color = new Color(1f, 1f, 1f, _alpha);

			// A RepeatButton exists only for the hovered strip, during the first process, or for
			// the last selected strip while fading. It returns true on every frame it is held, so
			// RotateCamera runs continuously; the directions are left (-1,0), top (0,1), right
			// (1,0) and bottom (0,-1).
			if(controlIndex == 0 || alphaForCameraSidesControls_firstProcess || (alphaForCameraSidesControls_onProcess && cameraSideControlLastSelectedIndex == 0)) {
					
				if(GUI.RepeatButton(cameraSideControl_1_rect, string.Empty, styles.cameraControlSideButton)){

					links.cameraManager.RotateCamera(new Vector2(-1, 0));

				}

			}
			
			// The hovered strip's arrow is tinted orange at the same alpha; the other arrows stay
			// white.
			if(controlIndex == 0) {

				GUI.color = new Color(1f, 0.42f, 0f, _alpha);
			
			}

			GUI.DrawTexture(arrow_rect_01, guitextures.cameraSideControlsArrows[0], ScaleMode.ScaleToFit);

			if(controlIndex == 1) {

				_alpha = alphaForCameraSidesControls;
			
			} else {
				
				_alpha = alphaForCameraSidesControls / 2;
			
			}

			GUI.color = new Color(1f, 1f, 1f, _alpha);

			// Top strip: same pattern as the left strip, rotating with (0,1).
			if(controlIndex == 1 || alphaForCameraSidesControls_firstProcess || (alphaForCameraSidesControls_onProcess && cameraSideControlLastSelectedIndex == 1)) {

				if(GUI.RepeatButton(cameraSideControl_2_rect, string.Empty, styles.cameraControlSideButton)){
					
					links.cameraManager.RotateCamera(new Vector2(0, 1));

				}

			}

			if(controlIndex == 1) {

				GUI.color = new Color(1f, 0.42f, 0f, _alpha);
			
			}

			GUI.DrawTexture(arrow_rect_02, guitextures.cameraSideControlsArrows[1], ScaleMode.ScaleToFit);

			if(controlIndex == 2) {

				_alpha = alphaForCameraSidesControls;
			
			} else {
				
				_alpha = alphaForCameraSidesControls / 2;
			
			}

			GUI.color = new Color(1f, 1f, 1f, _alpha);

			// Right strip: same pattern, rotating with (1,0).
			if(controlIndex == 2 || alphaForCameraSidesControls_firstProcess || (alphaForCameraSidesControls_onProcess && cameraSideControlLastSelectedIndex == 2)) {

				if(GUI.RepeatButton(cameraSideControl_3_rect, string.Empty, styles.cameraControlSideButton)){

					links.cameraManager.RotateCamera(new Vector2(1, 0));

				}

			}

			if(controlIndex == 2) {

				GUI.color = new Color(1f, 0.42f, 0f, _alpha);
			
			}

			GUI.DrawTexture(arrow_rect_03, guitextures.cameraSideControlsArrows[2], ScaleMode.ScaleToFit);

			if(controlIndex == 3) {

				_alpha = alphaForCameraSidesControls;
			
			} else {
				
				_alpha = alphaForCameraSidesControls / 2;
			
			}

			GUI.color = new Color(1f, 1f, 1f, _alpha);

			// Bottom strip: same pattern, rotating with (0,-1).
			if(controlIndex == 3 || alphaForCameraSidesControls_firstProcess || (alphaForCameraSidesControls_onProcess && cameraSideControlLastSelectedIndex == 3)) {

				if(GUI.RepeatButton(cameraSideControl_4_rect, string.Empty, styles.cameraControlSideButton)){

					links.cameraManager.RotateCamera(new Vector2(0,-1));

				}

			}

			if(controlIndex == 3) {

				GUI.color = new Color(1f, 0.42f, 0f, _alpha);
			
			}

			GUI.DrawTexture(arrow_rect_04, guitextures.cameraSideControlsArrows[3], ScaleMode.ScaleToFit);

		} else {

			alphaForCameraSidesControls = alphaForCameraSidesControls_startValue;

		}

		// Restores the colour so later GUI code is not drawn with the strips' tint and alpha.
		GUI.color = guiColor;

		links.guiManager.EnableGUI(_guiState);

		GUIState guiState = null;

		//Camera controls
		if(links.settingsManager.isSyvadexDravoraOnlineVersion){
			guiState = links.guiManager.DisableGUI(false);
		} else {
			// The Syvadex flag never disables these controls. Other versions disable them during
			// the four step learn tips, in PC mode before activation, and while a palette combobox
			// is open.
			guiState = links.guiManager.DisableGUI(links.guiManager.currentLearntip == Learntip.ChangeRoom || 
		                                       links.guiManager.currentLearntip == Learntip.EditRoomSizes || 
		                                       links.guiManager.currentLearntip == Learntip.PlaceRoomItems || 
		                                       links.guiManager.currentLearntip == Learntip.CreateDesignProject || 
		                                       (links.guiManager.guiMode == GUIMode.PC && links.activator.activationStatus == ActivationStatus.NotActivated) || 
		                                       links.guiManager.openedComboboxBrands_palette || 
		                                       links.guiManager.openedComboboxCollections_palette);
		}
		// In fullscreen clear mode only the zoom and fullscreen buttons are drawn. The first
		// button zooms with +1 and the second with -1, while each button is held.
		if(Screen.fullScreen && links.guiManager.isFullscreenClearMode){
			if(GUI.RepeatButton(cameraZoomInButton_rect, string.Empty, styles.cameraControlZoomOut)){
				links.cameraManager.ZoomCamera(1f, links.cameraManager.camera_in);
			}
			if(GUI.RepeatButton(cameraZoomOutButton_rect, string.Empty, styles.cameraControlZoomIn)){
				links.cameraManager.ZoomCamera(-1f, links.cameraManager.camera_in);
			}

			if(GUI.Button(fullscreenButton_rect, string.Empty, styles.cameraControlFullscreen)){
				links.guiManager.OpenCloseAskFullscreenWarningWindow(true);
			}
		} else {
			if(GUI.RepeatButton(cameraZoomInButton_rect, string.Empty, styles.cameraControlZoomOut)){
				links.cameraManager.ZoomCamera(1f, links.cameraManager.camera_in);
			}
			if(GUI.RepeatButton(cameraZoomOutButton_rect, string.Empty, styles.cameraControlZoomIn)){
				links.cameraManager.ZoomCamera(-1f, links.cameraManager.camera_in);
			}
			
			if(GUI.Button(fullscreenButton_rect, string.Empty, styles.cameraControlFullscreen)){
				links.guiManager.OpenCloseAskFullscreenWarningWindow(true);
			}
			
			//Orientation turning/ Symmetry
			if(GUI.Button(turnOrientationButton_rect, Translator.GetString("Ориентация раскладки"), styles.turnOrientationButton)){
				// The layouter flag is set before each warning window opens, false for orientation
				// and true for reset, so it records which button was pressed.
				links.layouter.resetLayoutFull = false;
				links.guiManager.OpenCloseWarningTurnOrientationWindow(true);
			}

			//Orientation turning/ Symmetry
			if(GUI.Button(resetLayoutButton_rect, Translator.GetString("Сброс раскладки"), styles.turnOrientationButton)){
				links.layouter.resetLayoutFull = true;
				links.guiManager.OpenCloseWarningResetLayout(true);
			}

			if(links.settingsManager.isSyvadexDravoraOnlineVersion){
				// The glue button exists only for the Syvadex flag, and only when glue is not
				// turned off.
				if(allowShowBlueGlueButton){
					if(GUI.Button(intervalsSettingsButton_rect, Translator.GetString("Подбор клея"), styles.standartBlueButton_01)){
						links.guiManager.OpenCloseGlueBasisWindow(true);
					}
				}
			}


			if(GUI.Button(switchRoomModeButton_rect, Translator.GetString("Цвет и ширина швов"), styles.turnOrientationButton)){
				links.guiManager.OpenCloseIntervalsSettingsWindow(true);
			}

			// Shown only when the measurement system's numeric value is 0 and the Syvadex flag is
			// off. The caption names the other room mode, and a click passes that other mode.
			if((int)General.measurementSystem == 0 && !links.settingsManager.isSyvadexDravoraOnlineVersion){
				if(GUI.Button(switchRoomModeButton_rect2, links.roomCreator.roomMode == RoomMode.Kitchen ? Translator.GetString("Ванная") : Translator.GetString("Кухонный фартук"), styles.roomModeButton)){
					RightPanel_ChangeRoomModeButton_Click(links.roomCreator.roomMode == RoomMode.Kitchen ? RoomMode.Bathroom : RoomMode.Kitchen);
				}
			}

			// Icons are drawn only when the full-width row fits, matching the narrowed widths
			// chosen above.
			if(enabledCameraControlsIcons){
				GUI.Box(turnOrientationButtonIcon_rect, guitextures.cameraControlIcons[0], GUIStyle.none);
				GUI.Box(resetLayoutButtonIcon_rect, guitextures.cameraControlIcons[1], GUIStyle.none);
				GUI.Box(intervalsSettingsButtonIcon_rect, guitextures.cameraControlIcons[2], GUIStyle.none);
			}
		}
		
		links.guiManager.EnableGUI(guiState);

		// Starts true and becomes false if any budget item needs more than the store has. The
		// quantity compared depends on the unit: square metres use area with reserve, boxes use
		// box count, anything else uses tile count. For example, 12 boxes needed with 10 remaining
		// gives false.
		bool arith_tilesCount = true;
		foreach(UsedTic ticWithFinalCount in  links.budgeter.budgetTics){
			float finalUsedTicsCount = 0;
			if(string.Equals(ticWithFinalCount.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.sqm))){
				finalUsedTicsCount = ticWithFinalCount.areaTiles_withReserve;
			} else if(string.Equals(ticWithFinalCount.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box))){
				finalUsedTicsCount = ticWithFinalCount.countBoxes_withReserve;
			} else {
				finalUsedTicsCount = ticWithFinalCount.countTiles_withReserve;
			}
			
			//Сравнение
			if(ticWithFinalCount.tic.ticRemainingCountInStore < finalUsedTicsCount){
				arith_tilesCount = false;
			}
		}

		// A null tile gives an empty title and skips the box entirely. The brand part is added
		// only when brand display is allowed.
		TileInCollection tileForTitle = links.exporter.GetTicForTopTitle();
		string positionInfoString = tileForTitle != null ? Translator.GetString("Коллекция") + " «" + tileForTitle.ticCollectionName + "» " + (links.guiManager.allowDisplayBrand ? Translator.GetString("фабрики") + " «" + tileForTitle.ticBrandName + "»\n" : string.Empty) : string.Empty;
		// The stock verdict is appended only for the Quavirix flag and a non-empty budget, so the
		// initial true on an empty list never shows.
		if(links.settingsManager.isQuavirixVersion && links.budgeter.budgetTics.Count > 0){
			positionInfoString = positionInfoString + (arith_tilesCount ? Translator.GetString("Плиток достаточно") : Translator.GetString("Плиток не хватает"));
		}
		if(tileForTitle != null)
			GUI.Box(totalPositionInfo_rect, positionInfoString, styles.label_02);
	}
}
