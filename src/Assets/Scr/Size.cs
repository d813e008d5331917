/*
 * Holds the state of one on-screen dimension: its typed text, edit flags and the transforms of its
 * extension lines, arrows, middle line and outer line. Typed characters come in through AddString
 * and RemoveLastCharacterFromRoomSize, and both go through SetSizeText, which raises
 * textfieldvalue_size_needReset so the text-field copy can be resynced. TuneVisiblitySizes reads
 * the app state and GUI flags from links to pick a SizeVisibility, and SetRendererEnabled applies
 * it to the six line renderers.
 */
using UnityEngine;
using TouchScript;
using System;
using System.Collections.Generic;

public class Size : MonoBehaviour {

    public Links links;

    public Transform extensionLineLeft;
    public Transform extensionLineRight;
    public Transform sizeLineArrowLeft;
    public Transform sizeLineArrowRight;
    public Transform sizeLineMiddle;
    public Transform outSizeLine;

    public Transform sizeField;

    public bool sizeLineArrowIsOut;
    public bool isOutSize;

    public int movedSizePosition;
    public int showOrder;

    public bool isDoorSize;
    public bool isWindowSize;

    /// <summary>
    /// While false, the next AddString call clears the old text before appending, so typing
    /// replaces the shown value instead of extending it.
    /// </summary>
    public bool textReseted;

    public bool nowEdit;

    public string sizeText = string.Empty;
    /// <summary>
    /// Not serialized by Unity, so this text-field copy and its reset flag start empty or false on
    /// each load.
    /// </summary>
    [NonSerialized]
    public string textfieldvalue_size = string.Empty;
    [NonSerialized]
    public bool textfieldvalue_size_needReset;

    public bool sizeEditedInCurrentFrameByMouse;

    public Rect guiSizeRect = new Rect();

    public bool isFinished;
    public void AddString(string _s) {
        // Accepts input while the text is under four characters, or when the text is about to be
        // cleared anyway. For example, "1234" ignores a fifth digit unless textReseted is still
        // false.
        if(sizeText.Length<4 || textReseted == false) {
            if(textReseted==false) {
                SetSizeText(string.Empty);
                textReseted = true;
            }
            // Rejects a leading "0" unless a DoorSize or WindowSize component is present. For
            // example, "" plus "0" stays "", while "12" plus "0" becomes "120".
            if(sizeText.Length>0 || _s != "0" || GetComponent<DoorSize>()!=null || GetComponent<WindowSize>()!=null) {
                SetSizeText(sizeText + _s);
            }
        }
    }

    public void RemoveLastCharacterFromRoomSize () {
		if(sizeText.Length>0) SetSizeText(sizeText.Remove(sizeText.Length-1)); 

        // Set even when the text was already empty, so the next typed digit appends rather than
        // wiping the text.
        textReseted = true;
    }

    // после введенного размера: раскладка сбрасывается, размеры на экране обновляются (как в Wall.SetWallSize_drawed)
    protected void ResetLayoutAndUpdateVisualSizes() {
        links.general.SetNeedResetLayout(true, true);
        // Passes true only when the GUI mode is neither Desktop nor Mobile.
        links.cameraManager.UpdateAllVisualSizes(!(links.guiManager.guiMode == GUIMode.Desktop || links.guiManager.guiMode == GUIMode.Mobile));
    }

    public void TuneVisiblitySizes() {
        SizeVisibility _sizeVisibility = SizeVisibility.None;

        // Sizes are hidden outside EditRoomSizes and while a window or door is being added.
        if((links.general.currentState==SanvizState.EditRoomSizes && links.guiManager.onAddWindow == false  && links.guiManager.onAddDoor == false)) {
            // While a room is being drawn, a plain inner wall size stays None, and only outer or
            // door and window sizes show.
            if(links.guiManager.onDrawRoom) {
                if(isDoorSize || isWindowSize) {
                    if(isOutSize) {
                        _sizeVisibility = SizeVisibility.Full;
                    } else {
                        _sizeVisibility = SizeVisibility.WithoutOut;
                    }
                }
                else if(isOutSize) {
                    _sizeVisibility = SizeVisibility.OnlyOut;
                }
            } else {
                if(isOutSize) {
                    _sizeVisibility = SizeVisibility.Full;
                } else {
                    _sizeVisibility = SizeVisibility.WithoutOut;
                }
            }
        } else {
            _sizeVisibility = SizeVisibility.None;
        }

        SetRendererEnabled(_sizeVisibility);
    }

    /// <summary>
    /// Each SizeVisibility value sets all six renderers explicitly, so a call fully overrides the
    /// previous visibility.
    /// </summary>
    private void SetRendererEnabled (SizeVisibility _value) {
        if(_value == SizeVisibility.None) {
            extensionLineLeft.GetComponent<Renderer>().enabled = false;
            extensionLineRight.GetComponent<Renderer>().enabled = false;
            sizeLineArrowLeft.GetComponent<Renderer>().enabled = false;
            sizeLineArrowRight.GetComponent<Renderer>().enabled = false;
            sizeLineMiddle.GetComponent<Renderer>().enabled = false;
            outSizeLine.GetComponent<Renderer>().enabled = false;
        } else if(_value == SizeVisibility.WithoutOut) {
            extensionLineLeft.GetComponent<Renderer>().enabled = true;
            extensionLineRight.GetComponent<Renderer>().enabled = true;
            sizeLineArrowLeft.GetComponent<Renderer>().enabled = true;
            sizeLineArrowRight.GetComponent<Renderer>().enabled = true;
            sizeLineMiddle.GetComponent<Renderer>().enabled = true;
            outSizeLine.GetComponent<Renderer>().enabled = false;
        } else if(_value == SizeVisibility.Full) {
            extensionLineLeft.GetComponent<Renderer>().enabled = true;
            extensionLineRight.GetComponent<Renderer>().enabled = true;
            sizeLineArrowLeft.GetComponent<Renderer>().enabled = true;
            sizeLineArrowRight.GetComponent<Renderer>().enabled = true;
            sizeLineMiddle.GetComponent<Renderer>().enabled = true;
            outSizeLine.GetComponent<Renderer>().enabled = true;
        } else if(_value == SizeVisibility.OnlyOut) {
            extensionLineLeft.GetComponent<Renderer>().enabled = false;
            extensionLineRight.GetComponent<Renderer>().enabled = false;
            sizeLineArrowLeft.GetComponent<Renderer>().enabled = false;
            sizeLineArrowRight.GetComponent<Renderer>().enabled = false;
            sizeLineMiddle.GetComponent<Renderer>().enabled = false;
            outSizeLine.GetComponent<Renderer>().enabled = true;
        }
    }

    public void SetSizeText (string _value) {
        sizeText = _value;
        // Every text change, including clears and backspaces, flags the text-field copy for reset.
        SetTexfieldvalue_size_needReset(true);
    }

    public void SetTexfieldvalue_size (string _value) {
        textfieldvalue_size = _value;
    }

    public void SetTexfieldvalue_size_needReset (bool _value) {
        textfieldvalue_size_needReset = _value;
    }

    public void SetNowEdit (bool _value) {
        nowEdit = _value;
    }
}
