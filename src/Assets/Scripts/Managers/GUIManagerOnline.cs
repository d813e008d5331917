/*
 * Draws the main screen's pop-up windows and the right-hand side panel of a Unity immediate-mode
 * GUI, taking its decisions from flags and settings on the shared links object. ShowMainScreen
 * tests one visibility flag per window on links.guiManager. For each set flag it either calls a
 * window method of this class or passes a DialogWindowReason to
 * links.guiManagerGeneral.ShowDialogWindow_01. ShowRightPanel picks a panel variant from the
 * terminal setting and the GUI mode. ShowRightPanel_Online or ShowRightPanel_PC then computes its
 * rectangles from Screen size and rightPanel_width before drawing. Both variants wrap part of
 * their controls in DisableGUI and EnableGUI, and both rewrite onCursourHand_banner.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GUIManagerOnline : MonoBehaviour
{
	//-------------------------------------------------------------------------------------------------------------------------------------------
	// ----------------------------------------------------------------- GUIMain scene -------------------------------------------------------
	//-------------------------------------------------------------------------------------------------------------------------------------------

	void ShowMainScreen()
	{
		// Each flag is tested on its own, so several windows can be requested in one call, and
		// they are called in the order written below.
		if (links.guiManager.onShowEditWallLayoutWindow)
			ShowEditWallLayoutWindow();

		if (links.guiManager.onShowIntervalsSettingsWindow)
			ShowSetIntervalsWindow();

		if (links.guiManager.onShowBudgetWindow)
			ShowBudgetWindow();

		if (links.guiManager.onShowRenderWindow)
			ShowRenderWindow();

		if (links.guiManager.onShowGlueBasisWindow)
			ShowGlueBasisWindow();

		if (links.guiManager.onShowGlueSelectorWindow)
			ShowGlueSelectorWindow();


		// The orientation and fullscreen warnings have no guards, so both dialogs are requested if
		// both flags are set.
		if (links.guiManager.onShowWarningTurnOrientationWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.TurnOrientation);

		if (links.guiManager.onShowFullscreenWarningWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.Fullscreen);


		// The border dialogs form an else-if chain, so at most one is shown per call. Priority
		// follows this order: layout mode, replace mode, walls count, remove count, replace count.
		// If the replace-mode and walls-count flags are both set, only BorderReplaceMode is
		// requested.
		if (links.guiManager.onShowChangeBorderLayoutModeWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BorderLayoutMode);
		else if (links.guiManager.onShowChangeBorderReplaceModeWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BorderReplaceMode);
		else if (links.guiManager.onShowChangeBorderWallsCountWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ChangeBorderWallsCount);
		else if (links.guiManager.onShowChangeRemoveBorderWallsCountWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ChangeRemoveBorderWallsCount);
		else if (links.guiManager.onShowChangeReplaceBorderWallsCountWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ChangeReplaceBorderWallsCount);


		// The bad-size replace warning waits while any of the three placement warnings (decor on
		// empty wall, floor tile on wall, wall tile on floor) is flagged. It appears on a later
		// call once those flags are clear.
		if (links.guiManager.onShowBadSizeTileReplaceWarningWindow && (!links.guiManager.onShowDecorOnEmptyWallWarningWindow && !links.guiManager.onShowFloorTileOnWallWarningWindow && !links.guiManager.onShowWallTileOnFloorWarningWindow))
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BadSizeTileReplace);

		// These two placement warnings have no such guard and can be requested together.
		if (links.guiManager.onShowFloorTileOnWallWarningWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.FloorTileOnWallWarning);

		if (links.guiManager.onShowWallTileOnFloorWarningWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.WallTileOnFloorWarning);


		if (links.guiManager.onShowDecorOnEmptyWallWarningWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.DecorOnEmptyWallWarning);

		// OverDecor is held back while the decor-on-empty-wall warning is flagged, and Estrella
		// below uses the same guard.
		if (links.guiManager.onShowOverDecorWindow && !links.guiManager.onShowDecorOnEmptyWallWarningWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.OverDecor);

		if (links.guiManager.onShowEstrellaWindow && !links.guiManager.onShowDecorOnEmptyWallWarningWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.Estrella);


		if (links.guiManager.onShowMoveRowWindow)
			ShowMoveRowWindow();


		if (links.guiManager.onShowPannoTilesDeficit)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.PannoTilesDeficit);

		if (links.guiManager.onShowBadSizePanno)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BadSizePanno);

		if (links.guiManager.onShowBadSizeOneBorderWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BadSizeOneBorder);


		if (links.guiManager.onShowSaveDesignProjectWindow)
			ShowSaveDesignProjectWindow();

		if (links.guiManager.onShowFastSaveFullProjectWindow)
			ShowFastSaveFullProjectWindow();

		if (links.guiManager.onShowDesignProjectLinkWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.DesignProjectLink);

		if (links.guiManager.onShowAskPrintWindow)
			ShowDialogWindow_PrintDesignProject();

		if (links.guiManager.onShowSaveForExitWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.SaveForExit);


		if (links.guiManager.onShowSaveProjectWindow)
			ShowSaveProjectWindow();

		if (links.guiManager.onShowLoadProjectWindow)
			ShowLoadProjectWindow();


		if (links.guiManager.onShowBugReportFormWindow)
			ShowBugReportFormWindow();

		if (links.guiManager.onShowBugReportPostInfoWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BugReportPostInfo);


		if (links.guiManager.onShowOrderFormWindow)
			ShowOrderFormWindow();

		if (links.guiManager.onShowSyraviaProjectCodeWindow)
			ShowSyraviaProjectCodeWindow();

		if (links.guiManager.onShowOrderPostInfoWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.OrderPostInfo);

		// The mail post-info dialog takes precedence. Upload status is requested only when the
		// mail flag is off.
		if (links.guiManager.onShowSyvadexDesignProjectMailPostInfoWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.SyvadexDesignProjectMailPostInfo);
		else if (links.guiManager.onShowUploadDesignProjectStatusWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.UploadDesignProjectStatus);

		if (links.guiManager.onShowEmptyOrderWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.EmptyOrder);

		if (links.guiManager.onShowEmptyCustomerWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.EmptyCustomer);

		if (links.guiManager.onShowMinimumCostOrderWarningWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.MinimumCostOrderWarning);

		if (links.guiManager.onShowBaseEditorWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BaseEditor);


		// The file browser is drawn from here only in the save, load and print directory modes.
		// Other modes draw nothing in this method even when onShowFileBrowser is set.
		if (links.guiManager.onShowFileBrowser)
		{
			if (links.fileBrowser.fileBrowserMode == FileBrowserMode.SaveDirectory || links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadDirectory || links.fileBrowser.fileBrowserMode == FileBrowserMode.PrintDirectory)
			{
				ShowFileBrowserWindow_Old();
			}
		}

		if (links.guiManager.onShowPrintersWindow)
			ShowPrintersWindow();

		if (links.guiManager.onShowSaveDesignProjectPostInfo)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.SaveDesignProjectPostInfo);

		if (links.guiManager.onShowSendDesignProjectPostInfo)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.SendDesignProjectPostInfo);


		if (links.guiManager.onShowWarningResetLayout)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ResetLayout);

		// Same guard as the bad-size replace warning: the create-new-layout warning waits while
		// any placement warning is flagged.
		if (links.guiManager.onShowWarningCreateNewLayout && (!links.guiManager.onShowDecorOnEmptyWallWarningWindow && !links.guiManager.onShowFloorTileOnWallWarningWindow && !links.guiManager.onShowWallTileOnFloorWarningWindow))
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.CreateNewLayout);



		if (links.guiManager.onShowApplicationSettingsWindow)
			ShowApplicationSettingsWindow();
	}

	/// <summary>
	/// Chooses the panel variant on every call from the terminal setting and the current guiMode.
	/// </summary>
	void ShowRightPanel()
	{
		// Terminal builds get no panel. Zeroing rightPanel_width makes Screen.width -
		// rightPanel_width equal the right screen edge, so the panel takes no width.
		if (links.settingsManager.isQuavirixTerminalVersion)
		{
			rightPanel_width = 0f;
			return;
		}

		// GUI modes other than PC and Online draw no panel and leave rightPanel_width unchanged.
		if (links.guiManager.guiMode == GUIMode.PC)
		{
			ShowRightPanel_PC();
		}
		else if (links.guiManager.guiMode == GUIMode.Online)
		{
			ShowRightPanel_Online();
		}
	}

	/// <summary>
	/// Online panel: contacts and help banner at the top, optional banners, manual, save and load,
	/// and collection images in the middle. Share icons, the bug-report line and the order button
	/// are anchored to the bottom.
	/// </summary>
	void ShowRightPanel_Online()
	{
		// For this setting the method returns before any layout, and also before
		// onCursourHand_banner is reset at the end.
		if (links.settingsManager.isSyvadexDravoraOnlineVersion) return;

		// Defaults: contacts, order button and bottom buttons on, banners off. The settings below
		// only clear the first three, and the shop banner is switched on by two settings.
		bool showShopBanner = false;
		bool show3dBanner = false;
		bool showOrderButton = true;
		bool showDownButtons = true;
		bool showContacts = true;
		// With isbelletroVersion the shop banner also needs Screen.height above 560: a height of
		// 600 shows it, 560 does not. isOnlineDemoVersion shows it at any height.
		if (links.settingsManager.isbelletroVersion && Screen.height > 560f) showShopBanner = true;
		if (links.settingsManager.isOnlineDemoVersion) showShopBanner = true;
		if (links.settingsManager.isWelrivexVersion)
		{
			showOrderButton = false;
			showDownButtons = false;
		}
		if (links.settingsManager.isCallaTixVersion)
		{
			showOrderButton = false;
			showDownButtons = false;
		}
		if (links.settingsManager.isTalraniaVersion)
		{
			showOrderButton = false;
			showDownButtons = false;
		}
		// isSoltatroVersion keeps the bug-report line and hides only the order button.
		if (links.settingsManager.isSoltatroVersion)
		{
			showOrderButton = false;
		}
		if (links.settingsManager.isSyvadexDravoraOnlineVersion)
		{
			showOrderButton = false;
			showContacts = false;
			showShopBanner = false;
		}
		// contactsDisabled hides the contact block, which also moves the help banner up (see
		// r_banner_help).
		if (links.settingsManager.contactsDisabled)
		{
			showContacts = false;
		}


		// Panel left edge. Every rectangle below is placed from it or from Screen size, so
		// changing rightPanel_width shifts the whole panel.
		float panel_xMin = Screen.width - rightPanel_width;

		// The schedule label starts 50 px right of the panel edge, leaving 40 px for the contacts
		// icon plus a 10 px gap. Its height follows the text: 0 when empty, 35 with a line break,
		// 19 otherwise. With rightPanel_width 250 the label is 200 px wide.
		Rect r_storeShedule = new Rect(panel_xMin + 40f + 10f, 90f, Screen.width - (panel_xMin + 40f) - 10f, links.settingsManager.storeShedule == string.Empty ? 0f : links.settingsManager.storeShedule.Contains("\n") ? 35f : 19f);
		Rect r_storePhone = new Rect(r_storeShedule.xMin, r_storeShedule.yMax, r_storeShedule.width, 30f);
		// The 40x35 contacts icon sits left of the labels, with its bottom aligned to the bottom
		// of the phone row.
		Rect r_contactsTorus = new Rect(panel_xMin, r_storePhone.yMax - 35f, 40f, 35f);
		// The mail rect is as wide as the mail text measured in label_09, so the 1 px underline
		// below it spans exactly the link text.
		Rect r_storeMail = new Rect(r_storeShedule.xMin, r_storePhone.yMax, styles.label_09.CalcSize(new GUIContent(links.settingsManager.storeMail)).x, 18f);
		Rect r_underline = new Rect(r_storeMail.xMin, r_storeMail.yMax, r_storeMail.width, 1f);
		// With contacts shown, the help banner starts 10 px below the mail underline. Without them
		// it takes the schedule's top at y 90, pulling everything stacked under it upward.
		Rect r_banner_help = new Rect(panel_xMin, showContacts == true ? r_underline.yMax + 10f : r_storeShedule.yMin, 228f, (68f));

		// The bottom block hangs from the screen bottom. With Screen.height 768 the bug-report
		// line spans y 698 to 724. The 28x12 link sits at its right end at y 711, with its
		// underline at 723, and the order button sits at y 734.
		Rect r_downButtonsLine = new Rect(panel_xMin, Screen.height - 70f, rightPanel_width - 21f, 26f);
		Rect r_bugReportLink = new Rect(r_downButtonsLine.xMax - 28f, r_downButtonsLine.yMax - 13f, 28f, 12f);
		Rect r_underlineBugReportLink = new Rect(r_bugReportLink.xMin, r_bugReportLink.yMax, r_bugReportLink.width, 1f);
		Rect r_orderButton = new Rect(panel_xMin + rightPanel_width - 180f, r_downButtonsLine.yMax + 10f, 160f, 25f);
		// The share row sits 50 px above the bug-report line when bottom buttons are shown,
		// otherwise 50 px above the screen bottom.
		Rect r_share = new Rect(panel_xMin, showDownButtons == true ? r_downButtonsLine.yMin - 50f : Screen.height - 50f, rightPanel_width, 40f);
		// In the online demo the caption rect has zero size, so the first share icon starts 10 px
		// from the panel edge instead of after a 73 px caption.
		Rect r_share_text = links.settingsManager.isOnlineDemoVersion == true ? new Rect(r_share.xMin, r_share.yMin, 0f, 0f) : new Rect(r_share.xMin, r_share.yMin + 10f, 73f, 30f);
		Rect r_share_vkontakte = new Rect();
		Rect r_share_facebook = new Rect();
		Rect r_share_twitter = new Rect();
		Rect r_share_odnoklassniki = new Rect();

		// There are two share layouts. In this branch three 151x31 buttons stack down with 3 px
		// gaps, starting 105 px above the bug-report line, and r_share_twitter keeps zero width.
		// In the other branch four 33x34 icons sit in a row 10 px apart after the caption.
		if (links.settingsManager.isSyvadexDravoraOnlineVersion)
		{
			r_share_vkontakte = new Rect(Screen.width - 165f, r_downButtonsLine.yMin - 105f, 151f, 31f);
			r_share_odnoklassniki = new Rect(r_share_vkontakte.xMin, r_share_vkontakte.yMax + 3f, r_share_vkontakte.width, r_share_vkontakte.height);
			r_share_facebook = new Rect(r_share_vkontakte.xMin, r_share_odnoklassniki.yMax + 3f, r_share_vkontakte.width, r_share_vkontakte.height);
		}
		else
		{
			r_share_vkontakte = new Rect(r_share_text.xMax + 10f, r_share.yMin + 3f, 33f, 34f);
			r_share_facebook = new Rect(r_share_vkontakte.xMax + 10f, r_share_vkontakte.yMin, r_share_vkontakte.width, r_share_vkontakte.height);
			r_share_twitter = new Rect(r_share_facebook.xMax + 10f, r_share_vkontakte.yMin, r_share_vkontakte.width, r_share_vkontakte.height);
			r_share_odnoklassniki = new Rect(r_share_twitter.xMax + 10f, r_share_vkontakte.yMin, r_share_vkontakte.width, r_share_vkontakte.height);
		}

		// r_viewRoom1 holds the shop banner and r_viewRoom2 the 3D banner, both stacked under the
		// help banner.
		Rect r_viewRoom1 = new Rect(panel_xMin + 10f, r_banner_help.yMax + 10f, 226f, 169f);
		Rect r_viewRoom2 = new Rect(r_viewRoom1.xMin, r_viewRoom1.yMax + 10f, 224f, 273f);


		// The manual bar takes the slot under the help banner. With isWelrivexVersion, save and
		// load move below it; otherwise save starts 1 px under the help banner.
		Rect r_openSaveLoadBar = new Rect(panel_xMin, r_banner_help.yMax + 10f, r_banner_help.width, 30f);
		Rect r_saveProject = new Rect(panel_xMin, links.settingsManager.isWelrivexVersion ? r_openSaveLoadBar.yMax + 1f : r_banner_help.yMax + 1f, r_openSaveLoadBar.width, r_openSaveLoadBar.height);
		Rect r_loadProject = new Rect(panel_xMin, r_saveProject.yMax + 1f, r_openSaveLoadBar.width, r_openSaveLoadBar.height);

		float collection_img_height = 200f;
		// Collection column: a 20 px caption row, then a scroll area running from 2 px below the
		// caption to 7 px above the screen bottom. Its width equals collection_img_height, so the
		// tiles are square.
		Rect r_collectionImages = new Rect(panel_xMin, r_loadProject.yMax + 9f, 200f, 20f);
		Rect r_collection_image_area = new Rect(panel_xMin, r_collectionImages.yMax + 2f, collection_img_height, Screen.height - r_collectionImages.yMax - 7f);
		// Stored in a class field: the image area widened by the scrollbar.
		collectionImages_rect = new Rect(r_collection_image_area.xMin, r_collection_image_area.yMin, (r_collection_image_area.width + standartScrollbar_width), r_collection_image_area.height);
		Rect r_collection_scrollbar = new Rect(r_collection_image_area.xMax, r_collection_image_area.yMin, standartScrollbar_width, r_collection_image_area.height);
		// Scrollable overflow: n tiles of 200 px plus n-1 gaps of 2 px plus 40 px padding, minus
		// the visible height, clamped to 0..1000000. Three images in a 400 px area give
		// 600+4+40-400 = 244. A result at or below zero means everything fits.
		float totalHeight = Mathf.Clamp(collection_img_height * links.parser.selectedCollection.collectionImages.Count + (2f * (links.parser.selectedCollection.collectionImages.Count - 1)) + 20f + 20f - r_collection_image_area.height, 0f, 1000000f);
		// Maps collectionImages_scrollValue onto 0..totalHeight. With totalHeight 244 a value of
		// 0.5 gives paintY 122, and out-of-range products are clamped.
		float paintY = Mathf.Clamp(totalHeight * collectionImages_scrollValue, 0f, totalHeight);
		List<Rect> r_collectionImages_list = new List<Rect>();
		for (int i = 0; i < links.parser.selectedCollection.collectionImages.Count; i++)
		{
			// Tile rects are relative to the group: tile i starts at 202*i - paintY and is 198 px
			// square. With paintY 122, tile 1 starts at y 80.
			Rect r_selectedImage = new Rect(0f, (collection_img_height * i) + (2f * i) - paintY, collection_img_height - 2f, collection_img_height - 2f);
			r_collectionImages_list.Add(r_selectedImage);
		}


		// Controls drawn between here and EnableGUI are disabled while the EditRoomSizes or
		// CreateDesignProject learntip is current. The returned state must go back to EnableGUI so
		// GUI.enabled is restored for the rest of the panel.
		GUIState savedGUIState = links.guiManager.DisableGUI((links.guiManager.currentLearntip == Learntip.EditRoomSizes || links.guiManager.currentLearntip == Learntip.CreateDesignProject));


		if (showContacts) GUI.DrawTexture(r_contactsTorus, guitextures.contacts, ScaleMode.ScaleToFit);
		GUI.DrawTexture(r_banner_help, Translator.language == Language.Ru ? guitextures.onlineHelp_ru : guitextures.onlineHelp_en, ScaleMode.ScaleToFit);

		if (showShopBanner)
		{
			GUI.DrawTexture(r_viewRoom1, Translator.language == Language.Ru ? guitextures.onlineBanner_02_ru : guitextures.onlineBanner_02_en, ScaleMode.ScaleToFit);
			// An invisible button over the banner makes it clickable. Languages other than Ru and
			// En get no action on click.
			if (GUI.Button(r_viewRoom1, string.Empty, GUIStyle.none))
			{
				if (Translator.language == Language.Ru)
				{
					links.general.OpenURL_Web("http://www.roomplanner.example", string.Empty, Translator.GetString("Перейти на сайт") + " roomplanner.example?", Translator.GetString("Перейти"), string.Empty);
				}
				else if (Translator.language == Language.En)
				{
					links.general.OpenURL_Web("http://roomplanner-global.example", string.Empty, Translator.GetString("Перейти на сайт") + " roomplanner-global.example?", Translator.GetString("Перейти"), string.Empty);
				}
			}
		}

		if (show3dBanner)
		{
			GUI.DrawTexture(r_viewRoom2, guitextures.onlineBanner_03_ru, ScaleMode.ScaleToFit);
			if (GUI.Button(r_viewRoom2, string.Empty, GUIStyle.none))
			{
                links.general.OpenURL_Web("http://tileshop.example/foto-rabot-po-remontu/", string.Empty, Translator.GetString("Перейти на сайт") + " tileshop.example?", Translator.GetString("Перейти"), string.Empty);
            }
		}

		if (showContacts)
		{
			GUI.Label(r_storeShedule, links.settingsManager.storeShedule, styles.label_01);
			GUI.Label(r_storePhone, links.settingsManager.storePhone, styles.label_15);
			// The mail link also ignores clicks during the CreateDesignProject learntip, in
			// addition to the disabled state set above.
			if (GUI.Button(r_storeMail, links.settingsManager.storeMail, styles.label_09) && links.guiManager.currentLearntip != Learntip.CreateDesignProject)
			{
				links.general.OpenURL_Web("mailto:" + links.settingsManager.storeMail, string.Empty, Translator.GetString("Перейти к отправке письма?"), Translator.GetString("Перейти"), string.Empty);
			}
			// Input.mousePosition counts y from the bottom while GUI rects count from the top,
			// hence Screen.height minus y. The underline is orange on hover, otherwise green for
			// isCallaTixVersion and blue for the rest.
			GUI.DrawTexture(r_underline, r_storeMail.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) ? guitextures.underline_orange : links.settingsManager.isCallaTixVersion ? guitextures.underline_green : guitextures.underline_blue, ScaleMode.StretchToFill);
		}

		if (links.settingsManager.isWelrivexVersion)
		{
			// An empty welrivexHelpUri hides the manual button and leaves its slot blank above the
			// save button.
			if (links.settingsManager.welrivexHelpUri != string.Empty)
			{
				if (GUI.Button(r_openSaveLoadBar, Translator.GetString("Руководство"), styles.standartBlueButton_01))
				{
					// On WebGL the page opens directly; other platforms go through OpenURL_Web
					// with a prompt text and a button caption.
					if (Application.platform == RuntimePlatform.WebGLPlayer)
					{
						Application.OpenURL(links.settingsManager.welrivexHelpUri);
					}
					else
					{
						links.general.OpenURL_Web(links.settingsManager.welrivexHelpUri, string.Empty, "Перейти к руководству пользователя?", "Перейти", string.Empty);
					}
				}
			}

			// Collection images appear only in this build, and only when the selected collection
			// has at least one entry.
			if (r_collectionImages_list.Count > 0)
			{
				GUI.Label(r_collectionImages, "ПРИМЕРЫ РАСКЛАДКИ: ", styles.label_01);
				// Inside the group, coordinates are relative to the area and anything outside it
				// is clipped, so tiles below the visible part need no extra test.
				GUI.BeginGroup(r_collection_image_area, string.Empty);
				for (int i = 0; i < r_collectionImages_list.Count; i++)
				{
					// Null entries keep their slot, so the tiles after them do not move up.
					if (links.parser.selectedCollection.collectionImages[i] != null)
					{
						// Tiles scrolled fully above the area (yMax at or below 0) are skipped.
						if (r_collectionImages_list[i].yMax > 0f)
						{
							GUI.DrawTexture(r_collectionImages_list[i], links.parser.selectedCollection.collectionImages[i], ScaleMode.ScaleToFit);
							if (GUI.Button(r_collectionImages_list[i], string.Empty, GUIStyle.none))
							{
								// The tile index goes to the render-window coroutine so it opens
								// that image.
								StartCoroutine(links.guiManager.OpenCloseRenderWindow(true, i));
							}

							// Tooltip rects are in screen space: the group offset is added back
							// and the tile's vertical span is clamped to the area. With area top
							// 300, a tile at yMin -80 and height 198 gets a tooltip from 300 to
							// 418, covering only its visible part.
							float ctooltip_yMin = Mathf.Clamp(r_collection_image_area.yMin + r_collectionImages_list[i].yMin, r_collection_image_area.yMin, r_collection_image_area.yMax);
							float ctooltip_yMax = Mathf.Clamp(r_collection_image_area.yMin + r_collectionImages_list[i].yMin + r_collectionImages_list[i].height, r_collection_image_area.yMin, r_collection_image_area.yMax);
							Rect ctooltip_rect = new Rect(r_collection_image_area.xMin + r_collectionImages_list[i].xMin, ctooltip_yMin, r_collectionImages_list[i].width, (ctooltip_yMax - ctooltip_yMin));
							links.guiManager.tooltips.Add(new Tooltip("collectionImages_" + i, "Открывает фотографию интерьера с этой коллекцией", ctooltip_rect, GUI.enabled, true));
						}
					}
				}
				GUI.EndGroup();

				// The scrollbar is drawn only when content overflows, with its range taken from
				// links.guiManagerGeneral.
				if (totalHeight > 0f)
				{
					ShowVerticalScrollbar(r_collection_scrollbar, ref collectionImages_scrollValue, links.guiManagerGeneral.scrollValue_min, links.guiManagerGeneral.scrollValue_max);
				}
			}
		}

		// Save and load need allowSaveAndLoadProjectForOnline or isWelrivexVersion. The share
		// block below requires both to be false, so the two never appear together.
		if (links.settingsManager.allowSaveAndLoadProjectForOnline || links.settingsManager.isWelrivexVersion)
		{
			if (GUI.Button(r_saveProject, Translator.GetString("Сохранить 3D проект"), styles.standartBlueButton_01))
			{
				links.guiManager.OpenCloseSaveProjectWindow(true);
				// Without a stored user name, the username window is opened as well as the save
				// window; the load button below does the same.
				if (links.saver.userName == string.Empty) links.guiManager.OpenCloseUsernameWindow(true);
			}
			if (GUI.Button(r_loadProject, Translator.GetString("Загрузить 3D проект"), styles.standartBlueButton_01))
			{
				links.guiManager.OpenCloseLoadProjectWindow(true);
				if (links.saver.userName == string.Empty) links.guiManager.OpenCloseUsernameWindow(true);
			}
		}



		// Controls from here on use the restored GUI state, so they stay usable during those two
		// learntips.
		links.guiManager.EnableGUI(savedGUIState);


		// The share row appears only when none of isWelrivexVersion, isCallaTixVersion,
		// isTalraniaVersion or allowSaveAndLoadProjectForOnline is set.
		if (!links.settingsManager.isWelrivexVersion && !links.settingsManager.isCallaTixVersion && !links.settingsManager.isTalraniaVersion && !links.settingsManager.allowSaveAndLoadProjectForOnline)
		{
			if (!links.settingsManager.isSyvadexDravoraOnlineVersion)
			{
				GUI.Label(r_share_text, links.settingsManager.isbelletroVersion == true ? Translator.GetString("Рассказать о belletro.ru:") : Translator.GetString("Поделиться:"), styles.label_11);
			}

			// Zero width marks a share rect the chosen layout does not place, and its button is
			// skipped.
			if (r_share_vkontakte.width != 0f)
			{
				if (GUI.Button(r_share_vkontakte, string.Empty, links.settingsManager.isSyvadexDravoraOnlineVersion == true ? styles.vkontakte_syravia : styles.vkontakte))
				{
					// Each share button starts links.social.ShareAboutPrinevel as a coroutine on
					// this component, passing its ShareTarget.
					StartCoroutine(links.social.ShareAboutPrinevel(ShareTarget.Vkontakte));
				}
			}

			if (r_share_facebook.width != 0f)
			{
				if (GUI.Button(r_share_facebook, string.Empty, links.settingsManager.isSyvadexDravoraOnlineVersion == true ? styles.facebook_syravia : styles.facebook))
				{
					StartCoroutine(links.social.ShareAboutPrinevel(ShareTarget.Facebook));
				}
			}
			if (r_share_twitter.width != 0f)
			{
				if (GUI.Button(r_share_twitter, string.Empty, styles.twitter))
				{
					StartCoroutine(links.social.ShareAboutPrinevel(ShareTarget.Twitter));
				}
			}
			if (r_share_odnoklassniki.width != 0f)
			{
				if (GUI.Button(r_share_odnoklassniki, string.Empty, links.settingsManager.isSyvadexDravoraOnlineVersion == true ? styles.odnoklassniki_syravia : styles.odnoklassniki))
				{
					StartCoroutine(links.social.ShareAboutPrinevel(ShareTarget.Odnoklassniki));
				}
			}

			// Tooltips are registered for all four share rects on every pass through this block,
			// zero-size ones included.
			links.guiManager.tooltips.Add(new Tooltip("vkontakte", "Вконтакте", r_share_vkontakte, GUI.enabled, false));
			links.guiManager.tooltips.Add(new Tooltip("facebook", "Facebook", r_share_facebook, GUI.enabled, false));
			links.guiManager.tooltips.Add(new Tooltip("twitter", "Twitter", r_share_twitter, GUI.enabled, false));
			links.guiManager.tooltips.Add(new Tooltip("odnoklassniki", "Odnoklassniki", r_share_odnoklassniki, GUI.enabled, false));
		}


		if (showDownButtons == true)
		{
			// The 28x12 link rect lies over the bottom right corner of this two-line label.
			GUI.Label(r_downButtonsLine, Translator.GetString("Если вы нашли ошибку,\nто сообщите нам об этом здесь"), styles.label_11);
			if (GUI.Button(r_bugReportLink, Translator.GetString("здесь"), styles.label_12))
			{
				links.guiManager.OpenCloseBugReportFormWindow(true);
			}
			if (!links.settingsManager.isSyvadexDravoraOnlineVersion)
			{
				GUI.DrawTexture(r_underlineBugReportLink, r_bugReportLink.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) ? guitextures.underline_orange : links.settingsManager.isCallaTixVersion ? guitextures.underline_green : guitextures.underline_blue, ScaleMode.StretchToFill);
			}
		}

		if (showOrderButton)
		{
			if (GUI.Button(r_orderButton, Translator.GetString("Купить сервис «СанВиз»\nдля своего интернет-магазина"), styles.label_12))
			{
				if (Translator.language == Language.Ru)
				{
					links.general.OpenURL_Web("http://roomplanner.example/buy.html", string.Empty, Translator.GetString("Перейти на сайт") + " roomplanner.example?", Translator.GetString("Перейти"), string.Empty);
				}
				else if (Translator.language == Language.En)
				{
					links.general.OpenURL_Web("http://roomplanner-global.example/site/en/", string.Empty, Translator.GetString("Перейти на сайт") + " roomplanner-global.example?", Translator.GetString("Перейти"), string.Empty);
				}
			}
		}

		// Cleared on each call and set again only when GUI is enabled and the mouse is over a
		// banner that is shown.
		onCursourHand_banner = false;
		if (GUI.enabled)
		{
			if (showShopBanner)
			{
				if (r_viewRoom1.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) onCursourHand_banner = true;
			}
			if (show3dBanner)
			{
				if (r_viewRoom2.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) onCursourHand_banner = true;
			}
		}
	}

	/// <summary>
	/// Desktop panel: a fixed column starting at y 90 with the banner, the help image, then 30 px
	/// buttons separated by 1 px.
	/// </summary>
	void ShowRightPanel_PC()
	{
		// Both banner flags start false. They only affect r_viewRoom2's position and the hover
		// test at the end.
		bool showBanner_01 = false;
		bool showBanner_02 = false;
		float panel_xMin = Screen.width - rightPanel_width;

		Rect r_viewRoom1 = new Rect(panel_xMin + 10f, 90f, 226f, 171f);
		Rect r_viewRoom2 = new Rect(r_viewRoom1.xMin, showBanner_01 == true ? r_viewRoom1.yMax + 5f : r_viewRoom1.yMin, 226f, 169f);
		// Column positions: banner 90..261, help 266..334, toggle 344..374, save 375..405, load
		// 406..436, collection editor 437..467, manual 468..498. Settings sits at 499 with
		// version_full, or at 468 in the manual's slot without it, and the buy button goes 1 px
		// below settings.
		float banner_maxHeight = r_viewRoom1.yMax + 5f;
		Rect r_helpLabel = new Rect(r_viewRoom1.xMin, banner_maxHeight, 228f, (68f));
		Rect r_learntipsToggle = new Rect(r_helpLabel.xMin, r_helpLabel.yMax + 10f, r_helpLabel.width, 30f);
		// Shares the toggle's slot and is referenced only by r_saveProject's non-PC branch.
		Rect r_openSaveLoadBar = new Rect(r_learntipsToggle.xMin, r_helpLabel.yMax + 10f, r_learntipsToggle.width, r_learntipsToggle.height);
		// In PC mode, save sits 1 px under the learntips toggle; the other branches follow the
		// online layout.
		Rect r_saveProject = new Rect(r_learntipsToggle.xMin, links.guiManager.guiMode == GUIMode.PC ? r_learntipsToggle.yMax + 1f : links.settingsManager.isWelrivexVersion ? r_openSaveLoadBar.yMax + 1f : r_helpLabel.yMax + 1f, r_learntipsToggle.width, r_learntipsToggle.height);
		Rect r_loadProject = new Rect(r_learntipsToggle.xMin, r_saveProject.yMax + 1f, r_learntipsToggle.width, r_learntipsToggle.height);
		Rect r_editCollections = new Rect(r_learntipsToggle.xMin, r_loadProject.yMax + 1f, r_learntipsToggle.width, r_learntipsToggle.height);
		Rect r_manual = new Rect(r_learntipsToggle.xMin, r_editCollections.yMax + 1f, r_learntipsToggle.width, r_learntipsToggle.height);
		Rect r_settings = new Rect(r_helpLabel.xMin, version_full == true ? r_manual.yMax + 1f : r_editCollections.yMax + 1f, r_helpLabel.width, r_learntipsToggle.height);
		Rect r_buyPrineVel = new Rect(r_learntipsToggle.xMin, r_settings.yMax + 1f, r_learntipsToggle.width, r_learntipsToggle.height);


		// Both images are drawn before DisableGUI, so only the banner's click handler is covered
		// by the learntip disabling.
		GUI.DrawTexture(r_viewRoom1, Translator.language == Language.Ru ? guitextures.onlineBanner_02_ru : guitextures.onlineBanner_02_en, ScaleMode.ScaleToFit);
		GUI.DrawTexture(r_helpLabel, Translator.language == Language.Ru ? guitextures.onlineHelp_ru : guitextures.onlineHelp_en, ScaleMode.ScaleToFit);


		GUIState savedGUIState = links.guiManager.DisableGUI((links.guiManager.currentLearntip == Learntip.EditRoomSizes || links.guiManager.currentLearntip == Learntip.CreateDesignProject));

		// Unlike the online panel, this banner opens the site directly with Application.OpenURL.
		if (GUI.Button(r_viewRoom1, string.Empty, GUIStyle.none))
		{
			if (Translator.language == Language.Ru)
			{
				Application.OpenURL("http://www.roomplanner.example");
			}
			else if (Translator.language == Language.En)
			{
				Application.OpenURL("http://roomplanner-global.example");
			}
		}

		links.guiManager.EnableGUI(savedGUIState);


		// Caption and style reflect the current allowLearntips value, and a click passes the
		// opposite value to TurnLearntips.
		if (GUI.Button(r_learntipsToggle, links.settingsManager.allowLearntips == true ? Translator.GetString("Выключить подсказки насовсем") : Translator.GetString("Включить подсказки"), links.settingsManager.allowLearntips == true ? styles.standartOrangeButton_01 : styles.standartBlueButton_01))
		{
			if (links.settingsManager.allowLearntips == true)
			{
				links.general.TurnLearntips(false);
			}
			else
			{
				links.general.TurnLearntips(true);
			}
		}

		if (GUI.Button(r_saveProject, Translator.GetString("Сохранить проект"), styles.standartBlueButton_01))
		{
			links.guiManager.OpenCloseSaveProjectWindow(true);
		}
		if (GUI.Button(r_loadProject, Translator.GetString("Загрузить проект"), styles.standartBlueButton_01))
		{
			links.guiManager.OpenCloseLoadProjectWindow(true);
		}
		if (GUI.Button(r_editCollections, Translator.GetString("Редактор коллекций"), styles.standartBlueButton_01))
		{
			links.guiManager.OpenCloseEditCollectionWindow(true);

			// Falls back to the first collection of the first brand when the selected one does not
			// exist, provided such a collection is loaded. If none exists even then, the editor
			// window opens without a collection change.
			Collection currentCollection = links.parser.selectedCollection;
			if (!Collection.Exists(currentCollection) && links.parser.brands.Count > 0 && links.parser.brands[0].collections.Count > 0) currentCollection = links.parser.brands[0].collections[0];
			// The editor gets the collection with the same name and brand, looked up among
			// collections built from links.parser.brandsTemp_01, not the selected object itself.
			if (Collection.Exists(currentCollection)) links.collectionEditor.ChangeCollectionForEditCollectionWindow( links.parser.GetCollectionByNameAndBrand(currentCollection.collectionName, currentCollection.brandName, Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01)));
			// The application menu window closes once the collection editor is opened.
			links.guiManager.OpenCloseApplicationMenuWindow(false);
		}

		// The manual button exists only with version_full, and r_settings already shifts up when
		// it is absent.
		if (version_full == true)
		{
			if (GUI.Button(r_manual, Translator.GetString("Открыть справку"), styles.standartBlueButton_01))
			{
				OpenReadme();
			}
		}

		if (GUI.Button(r_settings, Translator.GetString("Настройки"), styles.standartBlueButton_01))
		{
			links.guiManager.OpenCloseApplicationSettingWindow(true);
		}
		// version_demo adds the purchase button just under settings.
		if (version_demo == true)
		{
			if (GUI.Button(r_buyPrineVel, Translator.GetString("Купить СанВиз"), styles.standartOrangeButton_01))
			{
				if (Translator.language == Language.Ru)
				{
					Application.OpenURL("http://roomplanner.example/buy.html");
				}
				else if (Translator.language == Language.En)
				{
					Application.OpenURL("http://roomplanner-global.example/pc/en/");
				}
			}
		}

        // The hand-cursor flag is set only when a banner flag is on, the flipped mouse position
        // lies over that banner and GUI is enabled; every other case clears it.
        if ((showBanner_01 == true && r_viewRoom1.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) || (showBanner_02 == true && r_viewRoom2.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))))
        {
            if (GUI.enabled)
			{
				onCursourHand_banner = true;
			}
			else
			{
				onCursourHand_banner = false;
			}
		}
		else
		{
			onCursourHand_banner = false;
		}
	}
}
