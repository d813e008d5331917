/*
 * Draws the online-mode overlays with Unity's immediate-mode GUI: numbered tutorial tips, delayed
 * hover tooltips and full tile names, a video tip panel, two on-screen keyboards, and a combobox
 * with its own scrollbar. It also holds helpers for rich-text sizing, icon fitting, nested-group
 * coordinates, a fake text caret, a hand cursor and fade alphas. Each draw method uses GUI calls
 * that Unity only allows during OnGUI, so they run once per GUI event and keep nothing between
 * calls except fields: hover start times, the caret blink times, the alphas and the shared state
 * on links.guiManager. Font scaling needs SaveDefaultFontSizes(true) to run before SetScreen can
 * rescale anything.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TouchScript;
using System;
using System.Linq;

public partial class GUIManagerOnline : MonoBehaviour
{
  #region показ подсказок для учебника
  /// <summary>
  /// Builds the text and rect for the current tutorial tip, draws it with a close button and a
  /// "disable tips" button, and turns a click on the tip body into opening the window that step
  /// refers to. Step numbers come from a counter that rises after each tip check: FirstMoveTile 0,
  /// ChangeRoom 1, EditRoomSizes 2, PlaceRoomItems 3, ChangeBrand 4, then ChangeCollection 5,
  /// MoveTile 6, ContextMenu 7, CreateDesignProject 8. When isPelroRoOnlineVersion is set, the
  /// counter skips one increment, so ChangeCollection also shows 4 and the later steps drop by one.
  /// </summary>
  private void ShowLearnTips()
  {
    Learntip _learntip = links.guiManager.currentLearntip;
    if (_learntip == Learntip.None)
    {
      return;
    }

    // Resets the stored tip area to a 1x1 rect at the origin. The rect of the tip actually drawn
    // replaces it further down.
    links.guiManager.rectCurrentLearntip = new Rect(0f, 0f, 1f, 1f);

    // All tips share a base height of 150. The width stays zero until one of the placement cases
    // below sets it.
    Rect rectTip = new Rect(0f, 0f, 0f, 150f);

    string tipText = string.Empty;
    int step = 0;
    if (_learntip == Learntip.FirstMoveTile)
    {
      tipText = Translator.GetString("Шаг") + " " + step + ". " + Translator.GetString("Перенесите плитку из палитры на стену");
    }
    step++;

    if (_learntip == Learntip.ChangeRoom)
    {
      tipText = Translator.GetString("Шаг") + " " + step + ". " + Translator.GetString("Выберите вашу планировку");
    }
    step++;

    if (_learntip == Learntip.EditRoomSizes)
    {
      tipText = Translator.GetString("Шаг") + " " + step + ". " + Translator.GetString("Задайте размеры комнаты");
    }
    step++;

    if (_learntip == Learntip.PlaceRoomItems)
    {
      tipText = Translator.GetString("Шаг") + " " + step + ". " + Translator.GetString("Расставьте сантехнику");
    }
    step++;

    if (_learntip == Learntip.ChangeBrand)
    {
      tipText = Translator.GetString("Шаг") + " " + step + ". " + Translator.GetString("Выберите производителя плитки");
    }
    // This increment is skipped when isPelroRoOnlineVersion is set, so the step numbers after
    // ChangeBrand shift down by one in that version.
    if (!links.settingsManager.isPelroRoOnlineVersion)
    {
      step++;
    }

    if (_learntip == Learntip.ChangeCollection)
    {
      tipText = Translator.GetString("Шаг") + " " + step + ". " + Translator.GetString("Выберите коллекцию плитки");
    }
    step++;

    if (_learntip == Learntip.MoveTile)
    {
      tipText = Translator.GetString("Шаг") + " " + step + ". " + Translator.GetString("Перенесите плитку из палитры на стену");
    }
    step++;

    if (_learntip == Learntip.ContextMenu)
    {
      tipText = Translator.GetString("Шаг") + " " + step + ". " + Translator.GetString("Вызовите контекстное меню,\nкликом правой кнопки мыши");
    }
    step++;

    // The last step's wording depends on both the GUI mode and the version flag. In modes other
    // than Online and PC, tipText stays empty.
    if (_learntip == Learntip.CreateDesignProject)
    {
      if (links.guiManager.guiMode == GUIMode.Online)
      {
        if (links.settingsManager.isPelroRoOnlineVersion)
        {
          tipText = Translator.GetString("Шаг") + " " + step + ". " + Translator.GetString("Сохраните плитки в списке покупок");
        }
        else
        {
          tipText = Translator.GetString("Шаг") + " " + step + ". " + Translator.GetString("Сохраните созданный дизайн-проект\n           или сделайте заказ");
        }
      }
      else if (links.guiManager.guiMode == GUIMode.PC)
      {
        tipText = Translator.GetString("Шаг") + " " + step + ". " + Translator.GetString("Сохраните или распечатайте\nсозданный дизайн-проект");
      }
    }

    // Placement starts here. Most tips are anchored under the bottom-left corner of the button
    // they talk about, using rects that those buttons' draw code stores in fields.
    if (_learntip == Learntip.FirstMoveTile)
    {
      rectTip = new Rect(helpArrowMoveTic_rect.xMin, helpArrowMoveTic_rect.yMax, 560f, rectTip.height);
    }

    if (_learntip == Learntip.ChangeRoom)
    {
      rectTip = new Rect(changeRoomButton_rect.xMin, changeRoomButton_rect.yMax, 430f, rectTip.height);
    }

    if (_learntip == Learntip.EditRoomSizes)
    {
      rectTip = new Rect(editRoomSizesButton_rect.xMin, editRoomSizesButton_rect.yMax, 420f, rectTip.height);
    }

    if (_learntip == Learntip.PlaceRoomItems)
    {
      rectTip = new Rect(placeRoomItemsButton_rect.xMin, placeRoomItemsButton_rect.yMax, 380f, rectTip.height);
    }

    if (_learntip == Learntip.ChangeBrand)
    {
      rectTip = new Rect(90f, collectionPanel_rect.yMax - 75f, 490f, rectTip.height);
    }

    if (_learntip == Learntip.ChangeCollection)
    {
      rectTip = new Rect(90f, collectionPanel_rect.yMax - 20f, 455f, rectTip.height);
    }

    if (_learntip == Learntip.MoveTile)
    {
      rectTip = new Rect(helpArrowMoveTic_rect.xMin, helpArrowMoveTic_rect.yMax, 560f, rectTip.height);
    }

    if (_learntip == Learntip.ContextMenu)
    {
      // This tip is placed near the horizontal middle of the screen: with width 560 and x =
      // Screen.width/2 - 270, its centre sits 10 px right of the screen centre. Its top is two
      // base heights (300 px) above the bottom edge, and it is 30 px taller when the version flag
      // is set.
      rectTip = new Rect(Screen.width / 2f - 270f, Screen.height - rectTip.height * 2f, 560f, rectTip.height + (links.settingsManager.isPelroRoOnlineVersion ? 30f : 0f));
    }

    // The save/order tip gets 20 px of extra height. Its x position depends on the GUI mode and
    // the version flag.
    if (_learntip == Learntip.CreateDesignProject)
    {
      if (links.guiManager.guiMode == GUIMode.Online)
      {
        if (links.settingsManager.isPelroRoOnlineVersion)
        {
          rectTip = new Rect(510f, 80f, 530f, rectTip.height + 20f);
        }
        else
        {
          rectTip = new Rect(570f, 80f, 530f, rectTip.height + 20f);
        }
      }
      else if (links.guiManager.guiMode == GUIMode.PC)
      {
        rectTip = new Rect(420f, 80f, 530f, rectTip.height + 20f);
      }
    }

    if (_learntip == links.guiManager.currentLearntip)
    {
      links.guiManager.rectCurrentLearntip = rectTip;

      // The close button is 18x18 px, 24 px in from the tip's right edge and 55 px down from its
      // top.
      Rect rectCloseButton = new Rect(rectTip.xMax - 24f, rectTip.yMin + 55f, 18f, 18f);

      // The button width fits the translated label in its own style plus 10 px, so it follows the
      // active language. It sits 32 px above the tip's bottom edge, with a 1 px underline just
      // below it.
      Rect rectCloseAllButton = new Rect(rectTip.xMin + 25f, rectTip.yMax - 32f, styles.learnTip_closeAllButton.CalcSize(new GUIContent(Translator.GetString("отключить подсказки"))).x + 10f, 24f);
      Rect rectCloseAllButtonUnderline = new Rect(rectCloseAllButton.xMin, rectCloseAllButton.yMax + 2f, rectCloseAllButton.width, 1f);

      // The arrow rect is recomputed from the palette here, after the tile tips have already used
      // it for their position. So those tips follow the arrow as the previous call left it.
      helpArrowMoveTic_rect = new Rect(palette_rect.xMax - 130, palette_rect.yMin + 110, 204, 39);

      GUIStyle learnTip_style;
      learnTip_style = links.settingsManager.isPelroRoOnlineVersion ? styles.learnTip_syravia : styles.learnTip;

      GUI.Label(rectTip, tipText, learnTip_style);

      // Closing a tip moves to the next Learntip value by adding 1 to the enum, so the enum's
      // declaration order must match the tutorial order. The last step ends the tutorial by
      // setting None.
      if (GUI.Button(rectCloseButton, string.Empty, styles.closeButton))
      {
        if (links.guiManager.currentLearntip != Learntip.CreateDesignProject)
        {
          links.guiManager.ChangeCurrentLearntip(links.guiManager.currentLearntip + 1);
        }
        else
        {
          links.guiManager.ChangeCurrentLearntip(Learntip.None);
        }
      }

      GUIStyle learnTip_closeAllButton_style;
      learnTip_closeAllButton_style = links.settingsManager.isPelroRoOnlineVersion ? styles.learnTip_closeAllButton_syravia : styles.learnTip_closeAllButton;
      if (GUI.Button(rectCloseAllButton, Translator.GetString("отключить подсказки"), learnTip_closeAllButton_style))
      {
        // Turning tips off from this button works only in PC and Online modes. In other modes the
        // click is consumed and has no effect.
        if (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)
        {
          links.general.TurnLearntips(false);
        }
      }

      if (!links.settingsManager.isPelroRoOnlineVersion)
      {
        GUI.DrawTexture(rectCloseAllButtonUnderline, guitextures.underline_orange);
      }

      if (links.guiManager.currentLearntip == Learntip.MoveTile || links.guiManager.currentLearntip == Learntip.FirstMoveTile)
      {
        GUI.DrawTexture(helpArrowMoveTic_rect, guitextures.helpArrowMoveTic, ScaleMode.ScaleToFit, true);
      }

      // This invisible button covers the whole tip and is drawn after the close buttons, which
      // take the mouse event first inside their own rects. GUI.Button is evaluated before
      // isAllowedDomain, so the click is consumed even when the domain check fails.
      if (GUI.Button(rectTip, string.Empty, GUIStyle.none) && links.parser.isAllowedDomain)
      {
        if (_learntip == Learntip.ChangeRoom)
        {
          links.guiManager.OpenCloseChangeRoomWindow(true);
        }
        if (_learntip == Learntip.EditRoomSizes)
        {
          links.guiManager.OpenCloseRoomSizesWindow(true);
        }
        if (_learntip == Learntip.PlaceRoomItems)
        {
          links.guiManager.OpenCloseRoomItemsWindow(true);
        }
        if (_learntip == Learntip.CreateDesignProject)
        {
          if (links.guiManager.guiMode == GUIMode.Online)
          {
            // In Online mode the buy flag is set before the budget window opens. In PC mode the
            // budget window opens without it.
            links.guiManager.onBuyProcess = true;
          }
          links.guiManager.OpenCloseBudgetWindow(true);
        }
      }
    }
  }
  #endregion показ подсказок для учебника

  #region показ тултипов и ярлыков для плиток
  // показ тултипов
  private void ShowTooltips()
  {
    // Input.mousePosition has y pointing up, while GUI rects have y pointing down, so y is flipped
    // against the screen height.
    Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

    bool onTooltip = false;

    // Only the first enabled tooltip whose parent rect holds the pointer is handled. The break
    // stops the search, so overlapping tooltips earlier in the list win.
    foreach (Tooltip tooltip in links.guiManager.tooltips)
    {
      if (tooltip.parentRect.Contains(mousePos) && tooltip.enabled)
      {
        onTooltip = true;
        // A start time of 0 means the pointer was not over a tooltip last call.
        // realtimeSinceStartup is used so the delay ignores Time.timeScale.
        if (startTimeTooltip == 0)
        {
          startTimeTooltip = Time.realtimeSinceStartup;
        }
        // Pressing the left mouse button while hovering hides the tooltip until the pointer leaves
        // every tooltip, which clears the flag.
        if (Input.GetMouseButton(0))
        {
          tooltipClicked = true;
        }
        // The tooltip appears after 0.5 s of continuous hover. It is anchored either to the cursor
        // or to the parent's left edge.
        if (Time.realtimeSinceStartup - startTimeTooltip > 0.5f && !tooltipClicked)
        {
          float _xForShowTooltip = tooltip.onCursour ? mousePos.x : tooltip.parentRect.xMin;
          float _width_tooltip = 140;
          // The tooltip flips to the left side if fewer than 140 px remain to the screen edge. For
          // example, on a 1280 px screen with the cursor at x 1200, 80 < 140, so x becomes 1060.
          if (Screen.width - _xForShowTooltip < _width_tooltip)
          {
            _xForShowTooltip = tooltip.onCursour ? (mousePos.x - _width_tooltip) : (tooltip.parentRect.xMax - _width_tooltip);
          }
          // Height is measured with the blue button style at the 140 px width plus 20 px, while
          // the box itself is drawn with the tooltip style.
          float _height_tooltip = styles.standartBlueButton_01.CalcHeight(new GUIContent(tooltip.tooltipText), _width_tooltip) + 20;
          // The box sits 5 px above the cursor or above the parent rect, so it never covers the
          // hovered control.
          float _yForShowTooltip = tooltip.onCursour ? (mousePos.y - _height_tooltip - 5) : (tooltip.parentRect.yMin - _height_tooltip - 5);
          Rect tooltipRect = new Rect(_xForShowTooltip, _yForShowTooltip, _width_tooltip, _height_tooltip);
          GUI.Box(tooltipRect, tooltip.tooltipText, styles.tooltip);
        }
        break;
      }
    }

    // Leaving all tooltips restarts the delay. It also clears the click flag, which
    // ShowTicCellFullName shares.
    if (!onTooltip)
    {
      startTimeTooltip = 0f;
      tooltipClicked = false;
    }
  }

  // показ названий плиток
  private void ShowTicCellFullName()
  {
    bool onFullName = false;

    // Cleared on every call, so the field holds a cell only while the pointer is over that cell's
    // shortened name in this call.
    links.guiManager.ticCellForFullName = null;
    if (links.general.currentState == SanvizState.MainOnline)
    {
      // Only palette cells that are non-null, have a shortened name and are not hidden are
      // checked, and only in the MainOnline state.
      TicCell[] _ticCellPalette = links.guiManager.ticCellsPalette_all.ToArray();
      for (int i = 0; i < _ticCellPalette.Length; i++)
      {
        if (_ticCellPalette[i] != null)
        {
          if (_ticCellPalette[i].isTicCellWithShortName && !_ticCellPalette[i].isTicCellHidden)
          {
            if (_ticCellPalette[i].ticCellNameRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            {
              onFullName = true;
              links.guiManager.ticCellForFullName = _ticCellPalette[i];
              TicCell _ticCellPalette_01 = _ticCellPalette[i];
              if (startTimeFullName == 0)
              {
                startTimeFullName = Time.realtimeSinceStartup;
              }
              // This uses the same tooltipClicked flag as ShowTooltips. Each method clears it when
              // the pointer is off its own targets, so either one can re-enable the other's
              // popups.
              if (Input.GetMouseButton(0))
              {
                tooltipClicked = true;
              }
              if (Time.realtimeSinceStartup - startTimeFullName > 0.5f && !tooltipClicked)
              {
                // The full name is drawn over the short one at a fixed 250 px width, with the
                // height measured for the wrapped name at that width.
                Rect ticFullNameRect = new Rect(_ticCellPalette_01.ticCellNameRect.xMin, _ticCellPalette_01.ticCellNameRect.yMin, 250f, styles.ticFullName.CalcHeight(new GUIContent(_ticCellPalette_01.tic.ticName), 250f));
                GUI.Label(ticFullNameRect, _ticCellPalette_01.tic.ticName, styles.ticFullName);
              }
              break;
            }
          }
        }
      }
    }

    // When no name is hovered, the 0.5 s delay is reset for the next hover.
    if (!onFullName)
    {
      startTimeFullName = 0f;
      tooltipClicked = false;
    }
  }
  #endregion показ тултипов и ярлыков для плиток

  #region показ подсказки с видеороликом

  // показ подсказки с видеороликом
  private void ShowSyraviaTip()
  {
    // The 341x151 panel sits 40 px from the right edge and 60 px from the bottom of the screen.
    float closeButtonOffset = 12;
    float tipWidth = 341;
    float tipHeight = 151;
    Rect mainRect = new Rect(Screen.width - tipWidth - 40, Screen.height - tipHeight - 60, tipWidth, tipHeight);
    // These are group-local coordinates: a 12x12 button at x = 341 - 35 - 12 = 294, y = 15.
    Rect closeButtonRect = new Rect(tipWidth - 35 - closeButtonOffset, 15, closeButtonOffset, closeButtonOffset);

    // The panel rect is published to links.guiManager so code elsewhere can test the pointer
    // against it.
    links.guiManager.rectSyraviaTip = mainRect;

    GUI.BeginGroup(mainRect);
    {
      GUI.DrawTexture(new Rect(0, 0, mainRect.width, mainRect.height), guitextures.syraviaTip);
      // The close button comes before the full-panel button, so a click on it only hides the tip
      // and does not also open the video prompt.
      if (GUI.Button(closeButtonRect, string.Empty, styles.syraviaTip_closeButton))
      {
        links.guiManager.onShowSyraviaTip = false;
      }
      if (GUI.Button(new Rect(0, 0, mainRect.width, mainRect.height), string.Empty, GUIStyle.none))
      {
        links.guiManager.onShowSyraviaTip = false;
        // Opening goes through OpenURL_Web with a translated confirmation question and button
        // label, after the tip is hidden.
        links.general.OpenURL_Web("https://youtu.be/DA7BwlXJMEQ", string.Empty, Translator.GetString("Перейти к видеоролику?"), Translator.GetString("Перейти"), string.Empty);
      }
    }
    GUI.EndGroup();
  }
  #endregion показ подсказки с видеороликом

  #region показ окна виртуальной клавиатуры и её клавиш

  // показ окна компактной цифровой клавиатуры
  private void ShowVirtualKeyboard_Quavirix()
  {
    // The rest of the GUI is faded unless the wait window is showing.
    if (!links.guiManager.onShowWaitWindow)
    {
      links.guiManager.FadeGUI();
    }

    float virtualKeyboard_width = 260f;
    // The height covers the field, four rows of keys and the close button with its margins.
    float virtualKeyboard_height = 350f + mainButton_height + 30;

    // The keyboard opens at the bottom-right corner of the field that called it and flips to the
    // other side on any axis where it would leave the screen. For example, on a 1280 px screen
    // with parent xMax 1100: 1100 + 260 = 1360 > 1280, so x becomes xMin - 260.
    float xForVirtualKeyboard = virtualKeyboard_parentRect.xMax;
    float yForVirtualKeyboard = virtualKeyboard_parentRect.yMax;

    float tempX = xForVirtualKeyboard + virtualKeyboard_width;
    float tempY = yForVirtualKeyboard + virtualKeyboard_height;

    if (tempX > Screen.width)
    {
      xForVirtualKeyboard = virtualKeyboard_parentRect.xMin - virtualKeyboard_width;
    }
    if (tempY > Screen.height)
    {
      yForVirtualKeyboard = virtualKeyboard_parentRect.yMin - virtualKeyboard_height;
    }

    // The clamp keeps only the top-left corner inside the screen. It does not resize the window.
    xForVirtualKeyboard = Mathf.Clamp(xForVirtualKeyboard, 0, Screen.width);
    yForVirtualKeyboard = Mathf.Clamp(yForVirtualKeyboard, 0, Screen.height);

    Rect virtualKeyboardRect = new Rect(xForVirtualKeyboard, yForVirtualKeyboard, virtualKeyboard_width, virtualKeyboard_height);

    float fieldWidth = virtualKeyboardRect.width - 60f;
    // The field is centred with 30 px on each side, which gives 200 px: exactly the width of three
    // 60 px keys with two 10 px gaps.
    Rect fieldRect = new Rect((virtualKeyboard_width / 2f) - (fieldWidth / 2f), 15f, fieldWidth, 60f);

    Rect closeButtonRect = new Rect(fieldRect.xMin, virtualKeyboard_height - mainButton_height - 15f, fieldRect.width, mainButton_height);

    GUI.BeginGroup(virtualKeyboardRect, string.Empty, styles.window);
    {
      GUI.DrawTexture(new Rect(0, 0, virtualKeyboard_width, virtualKeyboard_height), guitextures.virtualKeyboard_background);
      // Shows the text typed so far, indented 30 px inside the field.
      links.guiManagerGeneral.ShowButton(fieldRect, null, links.guiManager.virtualKeyboard_text, styles.textField_02, "646464", 30, TextAnchor.MiddleLeft, false, new Rect(0f, 0f, fieldRect.width, fieldRect.height), new Rect(30f, 0f, fieldRect.width - 30f, fieldRect.height), false, false);
      if (links.guiManagerGeneral.ShowButton(closeButtonRect, Translator.GetString("Закрыть"), styles.standartButton_04, "ffffff", 30, TextAnchor.MiddleCenter))
      {
        // Marks input as finished before closing, so the value is treated as confirmed. The full
        // keyboard's cancel button skips this call.
        links.guiManager.SetVirtualKeyboardDone(true);
        links.guiManager.OpenCloseVirtualKeyboard(false);
      }
      // Keys start 10 px below the field, in the group's local coordinates.
      ShowVirtualKeys_Quavirix(virtualKeyboardRect, fieldRect.xMin, fieldRect.yMax + 10f);
    }
    GUI.EndGroup();
  }

  // показ клавиш компактной цифровой клавиатуры
  private void ShowVirtualKeys_Quavirix(Rect _windowRect, float _xMin, float _yMin)
  {
    // Lays out the 11 characters in a three-column grid, then places a backspace key to the right
    // of the last key.
    string chars = "1234567890.";
    float height = 60f;
    float width = 60f;
    float offset = 10f;
    List<Rect> rectKeys = new List<Rect>();
    for (int i = 0; i < chars.Length; i++)
    {
      // i / 3 is already integer division, so CeilToInt leaves it unchanged. For example, i = 10
      // ('.') gives row 3, column 1.
      int rowIndex = Mathf.CeilToInt(i / 3);
      int columnIndex = i - (rowIndex * 3);
      // Each step between cells is 70 px (a 60 px key plus a 10 px gap), so rows start at 0, 70,
      // 140 and 210 px below _yMin.
      rectKeys.Add(new Rect(_xMin + (columnIndex * width) + (columnIndex * offset), _yMin + (rowIndex * height) + (rowIndex * offset), width, height));
    }
    // Backspace takes the cell right after '.', which is column 2 of the last row.
    Rect backspaceKeyRect = new Rect((rectKeys[rectKeys.Count - 1]).xMax + offset, (rectKeys[rectKeys.Count - 1]).yMin, width, height);

    for (int i = 0; i < rectKeys.Count; i++)
    {
      if (links.guiManagerGeneral.ShowButton(rectKeys[i], chars[i].ToString(), styles.standartButton_01, "ffffff", 33, TextAnchor.MiddleCenter, false))
      {
        // Each key appends its one character. No length or format check happens here.
        links.guiManager.AddStringToVirtualKeyboard(chars[i].ToString());
      }
    }
    if (links.guiManagerGeneral.ShowButton(backspaceKeyRect, guitextures.virtualKeyboard_backspaceIcon, styles.standartButton_01))
    {
      links.guiManager.RemoveLastCharFromVirtualKeyboard();
    }
  }

  // показ стандартного окна виртуальной клавиатуры
  private void ShowVirtualKeyboard()
  {
    if (!links.guiManager.onShowWaitWindow)
    {
      links.guiManager.FadeGUI();
    }

    // The keyboard spans the full screen width. Its height is 500 or 400 scaled by ratio for text
    // or numbers, and any other type keeps the full screen height.
    float width = Screen.width;
    float height = Screen.height;

    if (links.guiManager.virtualKeyboardType == VirtualKeyboardType.Text)
    {
      height = 500f * links.guiManager.ratio;
    }
    else if (links.guiManager.virtualKeyboardType == VirtualKeyboardType.Numbers)
    {
      height = 400f * links.guiManager.ratio;
    }

    // It is anchored to the bottom edge of the screen.
    Rect virtualKeyboardRect = new Rect(Screen.width / 2f - width / 2f, Screen.height - height, width, height);

    Rect underlineRect = new Rect(0f, 0f, width, 3f);

    float fieldWidth = 1100f * links.guiManager.ratio;
    Rect fieldRect = new Rect((width / 2f - fieldWidth / 2f), 25f * links.guiManager.ratio, fieldWidth, 60f * links.guiManager.ratio);
    // The units label fills the space to the right of the field, leaving one standard offset on
    // each side.
    Rect labelUnitsRect = new Rect(fieldRect.xMax + links.guiManagerGeneral.standartOffset_02, fieldRect.yMin, width - fieldRect.xMax - (links.guiManagerGeneral.standartOffset_02 * 2), fieldRect.height);

    // Both buttons are 240x80 scaled by ratio and sit 30 px (scaled) above the bottom. Close
    // aligns with the field's right edge and Cancel with its left edge.
    Rect closeButtonRect = new Rect(fieldRect.xMax - (240f * links.guiManager.ratio), height - (80f * links.guiManager.ratio) - (30f * links.guiManager.ratio), 240f * links.guiManager.ratio, 80f * links.guiManager.ratio);
    Rect undoButtonRect = new Rect(fieldRect.xMin, closeButtonRect.yMin, closeButtonRect.width, closeButtonRect.height);

    GUI.BeginGroup(virtualKeyboardRect, string.Empty, styles.window);
    {
      GUI.DrawTexture(new Rect(0, 0, width, height), guitextures.virtualKeyboard_background);
      GUI.DrawTexture(underlineRect, guitextures.underline);

      links.guiManagerGeneral.ShowButton(fieldRect, null, links.guiManager.virtualKeyboard_text, styles.textField_02, "646464", 30, TextAnchor.MiddleLeft, false, new Rect(0f, 0f, fieldRect.width, fieldRect.height), new Rect(30f * links.guiManager.ratio, 0f, fieldRect.width - 30f * links.guiManager.ratio, fieldRect.height), false, false);
      links.guiManagerGeneral.ShowLabel(labelUnitsRect, links.guiManager.virtualKeyboard_units, "646464", 30, TextAnchor.MiddleLeft);
      if (links.guiManagerGeneral.ShowButton(closeButtonRect, Translator.GetString("Готово"), styles.standartButton_04, "ffffff", 30, TextAnchor.MiddleCenter))
      {
        links.guiManager.SetVirtualKeyboardDone(true);
        links.guiManager.OpenCloseVirtualKeyboard(false);
      }
      if (links.guiManagerGeneral.ShowButton(undoButtonRect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
      {
        // Cancel closes without calling SetVirtualKeyboardDone, so the input is not marked as
        // finished.
        links.guiManager.OpenCloseVirtualKeyboard(false);
      }

      // Key drawing is delegated to the shared manager, starting 25 px (scaled) below the field.
      links.guiManagerGeneral.ShowVirtualKeys(virtualKeyboardRect, fieldRect.yMax + 25f * links.guiManager.ratio);
    }
    GUI.EndGroup();
  }
  #endregion показ окна виртуальной клавиатуры и её клавиш

  #region индивидуальные модули для 02

  // показ вертикального ползунка прокрутки
  private void ShowVerticalScrollbar(Rect _rect, ref float _value, float _minValue, float _maxValue)
  {
    // Splits the given rect into a square button at each end and a slider track between them, each
    // button standartScrollbar_width on a side.
    Rect verticalScrollbarRect = new Rect(_rect.xMin, _rect.yMin + standartScrollbar_width, _rect.width, _rect.height - standartScrollbar_width * 2);
    Rect verticalScrollbarUpButtonRect = new Rect(_rect.xMin, _rect.yMin, standartScrollbar_width, standartScrollbar_width);
    Rect verticalScrollbarDownButtonRect = new Rect(_rect.xMin, _rect.yMax - standartScrollbar_width, standartScrollbar_width, standartScrollbar_width);

    _value = GUI.VerticalSlider(verticalScrollbarRect, _value, _minValue, _maxValue, styles.verticalScrollbar, styles.verticalScrollbar_thumb);
    // RepeatButton reports true on each call while it is held. Up moves the value toward _minValue
    // and Down toward _maxValue, both scaled by Time.deltaTime.
    if (GUI.RepeatButton(verticalScrollbarUpButtonRect, string.Empty, styles.verticalScrollbar_buttonUp))
    {
      _value = _value - (0.3f * Time.deltaTime);
    }
    if (GUI.RepeatButton(verticalScrollbarDownButtonRect, string.Empty, styles.verticalScrollbar_buttonDown))
    {
      _value = _value + (0.3f * Time.deltaTime);
    }
    // Button steps can go past the range, so the value is clamped last. The caller keeps the value
    // through the ref parameter.
    _value = Mathf.Clamp(_value, _minValue, _maxValue);
  }

  // показ выпадающего списка: строка-заголовок с выбранным элементом, по нажатию - список элементов под ней;
  // элементы и их выбор - общие для всех режимов GUI (GUIManagerGeneral.GetComboboxItems / ComboboxItem_Click)
  // _comboboxRect - список в экранных координатах, _parentRects - группы, внутри которых показан список
  private void ShowCombobox(Rect _rect, ComboboxReason _reason, ref bool _opened, ref float _scrollValue, ref Rect _comboboxRect, List<Rect> _parentRects = null)
  {
    int selectedIndex = -1;
    // A selectedIndex below 0 means nothing is selected, and the header then shows the "not
    // selected" text.
    List<string> items = links.guiManagerGeneral.GetComboboxItems(_reason, null, out selectedIndex);
    Rect[] parentRects = _parentRects != null ? _parentRects.ToArray() : new Rect[0];

    // The arrow is a square as tall as the header, at its right end.
    Rect arrowRect = new Rect(_rect.xMax - _rect.height, _rect.yMin, _rect.height, _rect.height);
    if (GUI.Button(_rect, selectedIndex >= 0 ? items[selectedIndex] : Translator.GetString("Не выбрано"), styles.comboboxHeadItem))
    {
      _opened = !_opened;
    }
    GUI.DrawTexture(arrowRect, _opened ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off, ScaleMode.ScaleToFit);

    if (!_opened)
    {
      // A closed list reports an empty rect, so callers see no list area to test against.
      _comboboxRect = new Rect();
      return;
    }

    float itemHeight = _rect.height;
    Rect headWorldRect = GetWorldRect(parentRects, _rect);
    // The list shows as many rows as fit below the header on screen, clamped to 3..10 and then to
    // the item count. For example, with a screen height of 1080, header bottom at 900 and 40 px
    // rows: floor(180/40) = 4 rows.
    int visibleCount = Mathf.Clamp(Mathf.FloorToInt((Screen.height - headWorldRect.yMax) / itemHeight), 3, 10);
    visibleCount = Mathf.Min(visibleCount, items.Count);
    Rect listRect = new Rect(_rect.xMin, _rect.yMax, _rect.width, itemHeight * visibleCount);
    _comboboxRect = GetWorldRect(parentRects, listRect);

    bool scrollbarActive = items.Count > visibleCount;
    float scrollPosition = 0f;
    if (scrollbarActive)
    {
      // _scrollValue is used as a fraction of the hidden height. With 25 items of 40 px and 4
      // visible rows, the maximum is 1000 - 160 = 840 px, so a value of 0.5 scrolls 420 px.
      float scrollMaxValue = itemHeight * items.Count - listRect.height;
      scrollPosition = Mathf.Clamp(_scrollValue * scrollMaxValue, 0f, scrollMaxValue);
    }

    GUI.BeginGroup(listRect, string.Empty, styles.background_01);
    if (scrollbarActive)
    {
      // The scrollbar edits _scrollValue after scrollPosition was already computed, so a drag
      // shows up in the item positions on the next call.
      ShowVerticalScrollbar(new Rect(listRect.width - standartScrollbar_width, 0f, standartScrollbar_width, listRect.height), ref _scrollValue, links.guiManagerGeneral.scrollValue_min, links.guiManagerGeneral.scrollValue_max);
    }
    for (int i = 0; i < items.Count; i++)
    {
      Rect itemRect = new Rect(0f, itemHeight * i - scrollPosition, listRect.width - (scrollbarActive ? standartScrollbar_width : 0f), itemHeight);
      // Rows fully outside the list are skipped. Rows partly inside are clipped by the group.
      if (itemRect.yMax <= 0f || itemRect.yMin >= listRect.height)
      {
        continue;
      }
      if (GUI.Button(itemRect, items[i], styles.comboboxItem))
      {
        // The click reports the item index to the shared handler and closes the list.
        links.guiManagerGeneral.ComboboxItem_Click(_reason, i, null);
        _opened = false;
      }
    }
    GUI.EndGroup();
  }

  #region масштабирование для 02
  private void SetScreen()
  {
    // The shared manager's screen setup runs first. Fonts are rescaled only once base sizes have
    // been saved, because SetFontSizes reads them by index.
    links.guiManagerGeneral.SetScreen();

    if (startFontSizesForStyles.Count > 0)
    {
      SetFontSizes();
    }
  }

  /// <summary>
  /// Rebuilds the list of scaled styles on every call, but captures their base font sizes and
  /// paddings only when _updateSizes is true. The order of the three styles must stay in step with
  /// the saved lists.
  /// </summary>
  private void SaveDefaultFontSizes(bool _updateSizes)
  {
    listStyles.Clear();
    listStyles.Add(styles.label_ul_48);
    listStyles.Add(styles.label_ml_40);
    listStyles.Add(styles.virtualKeyboard_textField);
    if (_updateSizes)
    {
      startFontSizesForStyles.Clear();
      startPaddingsForStyles.Clear();
      for (int i = 0; i < listStyles.Count; i++)
      {
        startFontSizesForStyles.Add(listStyles[i].fontSize);
      }
      for (int i = 0; i < listStyles.Count; i++)
      {
        // The padding is copied into a new RectOffset because SetFontSizes later replaces each
        // style's padding. The saved base values must stay separate from it.
        startPaddingsForStyles.Add(new RectOffset(listStyles[i].padding.left, listStyles[i].padding.right, listStyles[i].padding.top, listStyles[i].padding.bottom));
      }
    }
  }

  private void SetFontSizes()
  {
    for (int i = 0; i < listStyles.Count; i++)
    {
      // Font sizes are rounded down and paddings up. For example, with ratio 0.75 a 48 px font
      // becomes 36 and a padding of 5 becomes ceil(3.75) = 4. Scaling always starts from the saved
      // base, so repeated calls do not compound.
      listStyles[i].fontSize = Mathf.FloorToInt(startFontSizesForStyles[i] * links.guiManager.ratio);
      listStyles[i].padding = new RectOffset(Mathf.CeilToInt(startPaddingsForStyles[i].left * links.guiManager.ratio), Mathf.CeilToInt(startPaddingsForStyles[i].right * links.guiManager.ratio), Mathf.CeilToInt(startPaddingsForStyles[i].top * links.guiManager.ratio), Mathf.CeilToInt(startPaddingsForStyles[i].bottom * links.guiManager.ratio));
    }
  }
  #endregion масштабирование для 02

  #region кастомные методы
  // рассчитывает размер прямоугольника текста с тегом rich text
  private Vector2 CalcSize_richText(string _label_text, int _label_fontSize)
  {
    // Measures with label_ul. The font size is scaled by ratio and applied as a rich-text size
    // tag, so the measurement matches text drawn the same way.
    GUIStyle _style = styles.label_ul;
    _label_fontSize = Mathf.RoundToInt(_label_fontSize * links.guiManager.ratio);
    // A scaled size of 0, for example 1 * 0.4 rounded, leaves the text untagged, so the style's
    // own size is used.
    if (_label_fontSize != 0)
    {
      _label_text = "<size=" + _label_fontSize.ToString() + ">" + _label_text + "</size>";
    }
    Vector2 sizeText = _style.CalcSize(new GUIContent(_label_text));
    return sizeText;
  }
  // рассчитывает высоту прямоугольника класса Rect
  private float CalcHeight_richText(string _label_text, int _label_fontSize, TextAnchor _label_textAnchor, float _targetWidth, bool _wordWrap)
  {
    // Picks the label style that matches the anchor and wrap setting: nine anchors for each of the
    // two style sets. Then it measures the height at _targetWidth with the same scaled size tag as
    // CalcSize_richText.
    GUIStyle _style = null;
    if (_style == null)
    {
      if (_wordWrap)
      {
        if (_label_textAnchor == TextAnchor.UpperLeft)
        {
          _style = styles.label_wordWrap_ul;
        }
        if (_label_textAnchor == TextAnchor.UpperCenter)
        {
          _style = styles.label_wordWrap_uc;
        }
        if (_label_textAnchor == TextAnchor.UpperRight)
        {
          _style = styles.label_wordWrap_ur;
        }
        if (_label_textAnchor == TextAnchor.MiddleLeft)
        {
          _style = styles.label_wordWrap_ml;
        }
        if (_label_textAnchor == TextAnchor.MiddleCenter)
        {
          _style = styles.label_wordWrap_mc;
        }
        if (_label_textAnchor == TextAnchor.MiddleRight)
        {
          _style = styles.label_wordWrap_mr;
        }
        if (_label_textAnchor == TextAnchor.LowerLeft)
        {
          _style = styles.label_wordWrap_ll;
        }
        if (_label_textAnchor == TextAnchor.LowerCenter)
        {
          _style = styles.label_wordWrap_lc;
        }
        if (_label_textAnchor == TextAnchor.LowerRight)
        {
          _style = styles.label_wordWrap_lr;
        }
      }
      else
      {
        if (_label_textAnchor == TextAnchor.UpperLeft)
        {
          _style = styles.label_ul;
        }
        if (_label_textAnchor == TextAnchor.UpperCenter)
        {
          _style = styles.label_uc;
        }
        if (_label_textAnchor == TextAnchor.UpperRight)
        {
          _style = styles.label_ur;
        }
        if (_label_textAnchor == TextAnchor.MiddleLeft)
        {
          _style = styles.label_ml;
        }
        if (_label_textAnchor == TextAnchor.MiddleCenter)
        {
          _style = styles.label_mc;
        }
        if (_label_textAnchor == TextAnchor.MiddleRight)
        {
          _style = styles.label_mr;
        }
        if (_label_textAnchor == TextAnchor.LowerLeft)
        {
          _style = styles.label_ll;
        }
        if (_label_textAnchor == TextAnchor.LowerCenter)
        {
          _style = styles.label_lc;
        }
        if (_label_textAnchor == TextAnchor.LowerRight)
        {
          _style = styles.label_lr;
        }
      }
    }
    _label_fontSize = Mathf.RoundToInt(_label_fontSize * links.guiManager.ratio);
    if (_label_fontSize != 0)
    {
      _label_text = "<size=" + _label_fontSize.ToString() + ">" + _label_text + "</size>";
    }
    float height = 0f;
    height = _style.CalcHeight(new GUIContent(_label_text), _targetWidth);
    return height;
  }
  // возвращает правильный прямоугольник иконки, вместе с его сжатием, если она вылезает за границы кнопки
  private Rect GetRealIconRect(Rect _rect, Texture2D _tex)
  {
    Rect realIconRect = new Rect(_rect);
    float texW;
    float texH;
    // Positive overflow means the texture is larger than the rect along that axis.
    float xOver = _tex.width - _rect.width;
    float yOver = _tex.height - _rect.height;
    if (xOver > 0 || yOver > 0)
    {
      // The axis that overflows more is shrunk to fit, and the other follows the aspect ratio. For
      // example, a 200x100 texture in a 100x80 rect has overflow 100 versus 20, so it becomes
      // 100x50.
      if (xOver > yOver)
      {
        texW = _rect.width;
        texH = _tex.height / (_tex.width / _rect.width);
      }
      else if (xOver < yOver)
      {
        texH = _rect.height;
        texW = _tex.width / (_tex.height / _rect.height);
      }
      else
      {
        // With equal overflow on both axes, the icon is stretched to the rect's exact size.
        texW = _rect.width;
        texH = _rect.height;
      }
    }
    else
    {
      // A texture that fits keeps its native size.
      texW = _tex.width;
      texH = _tex.height;
    }
    // The result is always centred in _rect.
    realIconRect = new Rect(_rect.xMin + _rect.width / 2f - texW / 2, _rect.yMin + _rect.height / 2f - texH / 2, texW, texH);
    return realIconRect;
  }
  // получение мирового Rect для коллайдера
  public Rect GetWorldRect(Rect[] _parentRects, Rect _rect)
  {
    float width = 0;
    float height = 0;
    float width_copy = _rect.width;
    float height_copy = _rect.height;
    foreach (Rect itrParentRect in _parentRects)
    {
      width += itrParentRect.xMin;
      height += itrParentRect.yMin;
    }
    width += _rect.xMin;
    height += _rect.yMin;
    Rect worldRect = new Rect(width, height, width_copy, height_copy);
    return worldRect;
  }
  #endregion кастомные методы
  #endregion индивидуальные модули для 02

  #region показ курсора в виде руки
  /// <summary>
  /// Hides the system cursor and draws a 22x22 hand texture at the pointer, 8 px to the left of it.
  /// Passing false shows the system cursor again. The visibility checks avoid writing
  /// Cursor.visible on every call.
  /// </summary>
  private void ShowCursourAsHand(bool _value)
  {
    if (_value)
    {
      if (Cursor.visible)
      {
        Cursor.visible = false;
      }
      GUI.DrawTexture(new Rect(Input.mousePosition.x - 8, Screen.height - Input.mousePosition.y, 22, 22), guitextures.cursourHand, ScaleMode.ScaleToFit);
    }
    else
    {
      if (!Cursor.visible)
      {
        Cursor.visible = true;
      }
    }
  }
  #endregion показ курсора в виде руки

  /// <summary>
  /// Draws a blinking caret after the text of a field that only looks editable. The text is assumed
  /// centred in the field, and the caret goes before the " cm" suffix when the text contains it.
  /// </summary>
  public void ShowCursourOnFakeTextField(Rect _rectField, string _text, GUIStyle _style)
  {
    bool _isCm = false;
    if (_text.Contains(UnitsManager.GetUnitStringByEnum(Units.cm)))
    {
      _isCm = true;
    }
    float _unitsWidth = 0;
    if (_isCm)
    {
      _unitsWidth = _style.CalcSize(new GUIContent(" " + UnitsManager.GetUnitStringByEnum(Units.cm))).x;
    }
    float textWidth = _style.CalcSize(new GUIContent(_text)).x;

    // The text's left edge is the field centre minus half the text width, and the caret sits after
    // the text minus the units width, plus 4 px. For example, a field at x 100 with width 200,
    // text width 60 and units width 25 gives 100 + 100 - 30 + 35 + 4 = 209.
    float xForCursour = _rectField.xMin + (_rectField.width / 2f) - (textWidth / 2f) + (textWidth - _unitsWidth) + 4f;

    Rect cursorRect = new Rect(xForCursour, _rectField.yMin + 7f, 2f, _rectField.height - 11f);

    // The caret blinks: it is visible for 0.5 s from lastStartTime, then lastEndTime is set and
    // nothing is drawn for the next 0.5 s.
    float timeToFalse = 0.5f;
    if (Time.realtimeSinceStartup - lastEndTimeTextFieldCursour > timeToFalse)
    {
      if (!textFieldCursour_started)
      {
        lastStartTimeTextFieldCursour = Time.realtimeSinceStartup;
      }
      textFieldCursour_started = true;
      GUI.DrawTexture(cursorRect, guitextures.underline_black, ScaleMode.StretchToFill);
      if (Time.realtimeSinceStartup - lastStartTimeTextFieldCursour > timeToFalse)
      {
        textFieldCursour_started = false;
        lastEndTimeTextFieldCursour = Time.realtimeSinceStartup;
      }
    }
  }

  private void SetAlphaForCameraArrowsAndHelpArrow()
  {
    // Fading runs only after the first automatic layout is done and no tutorial tip is active. In
    // other cases the alpha is only clamped.
    if (!links.layouter.isFirstAutoLayout && links.guiManager.currentLearntip == Learntip.None)
    {
      // On the first fade, the start time is recorded once, so the arrows stay fully visible for
      // 10 s before fading begins.
      if (alphaForCameraSidesControls_firstProcess && Tools.Apr_00(alphaForCameraSidesControls_firstProcess_startTime, 0f))
      {
        alphaForCameraSidesControls_firstProcess_startTime = Time.realtimeSinceStartup;
      }
      if (Tools.More_01(alphaForCameraSidesControls, 0f))
      {
        if (!alphaForCameraSidesControls_firstProcess || Time.realtimeSinceStartup - alphaForCameraSidesControls_firstProcess_startTime > 10f)
        {
          // Fades at 0.5 per second, so the camera arrows go from 1 to 0 in 2 s.
          alphaForCameraSidesControls -= 0.5f * Time.deltaTime;
        }
      }
      else
      {
        if (alphaForCameraSidesControls_onProcess)
        {
          // Once faded out, both flags are cleared, so a later fade starts right away without the
          // 10 s wait.
          alphaForCameraSidesControls_onProcess = false;
          alphaForCameraSidesControls_firstProcess = false;
        }
      }
    }
    alphaForCameraSidesControls = Mathf.Clamp(alphaForCameraSidesControls, 0f, 1f);

    if (!links.layouter.isFirstAutoLayout && links.guiManager.currentLearntip == Learntip.None)
    {
      if (alphaForHelpArrow_firstProcess && Tools.Apr_00(startTimeAlphaForHelpArrow_firstProcess, 0f))
      {
        startTimeAlphaForHelpArrow_firstProcess = Time.realtimeSinceStartup;
      }

      if (Tools.More_01(alphaForHelpArrow, 0f))
      {
        if (!alphaForHelpArrow_firstProcess || Time.realtimeSinceStartup - startTimeAlphaForHelpArrow_firstProcess > 10f)
        {
          // The help arrow fades more slowly, at 0.4 per second, which takes 2.5 s from full
          // alpha.
          alphaForHelpArrow -= 0.4f * Time.deltaTime;
        }
      }
      else
      {
        if (alphaForHelpArrow_onProcess)
        {
          alphaForHelpArrow_onProcess = false;
          alphaForHelpArrow_firstProcess = false;
        }
      }
    }
    // Both alphas are clamped to 0..1 on every call, even when fading is paused.
    alphaForHelpArrow = Mathf.Clamp(alphaForHelpArrow, 0f, 1f);
  }
}
