/*
 * Holds the GUI styles for the mobile layout, all set in the inspector. When the component is
 * enabled, the label and word-wrap label families are rebuilt from their upper-left styles. Each
 * copy differs from its template only in text alignment. The remaining styles, such as buttons,
 * text fields, tips and arrows, are used exactly as assigned.
 */
using UnityEngine;

public class StylesMobile : MonoBehaviour
{
    public GUIStyle label_ul;
    public GUIStyle label_uc;
    public GUIStyle label_ur;
    public GUIStyle label_ml;
    public GUIStyle label_mc;
    public GUIStyle label_mr;
    public GUIStyle label_ll;
    public GUIStyle label_lc;
    public GUIStyle label_lr;

    public GUIStyle label_wordWrap_ul;
    public GUIStyle label_wordWrap_uc;
    public GUIStyle label_wordWrap_ur;
    public GUIStyle label_wordWrap_ml;
    public GUIStyle label_wordWrap_mc;
    public GUIStyle label_wordWrap_mr;
    public GUIStyle label_wordWrap_ll;
    public GUIStyle label_wordWrap_lc;
    public GUIStyle label_wordWrap_lr;

    /// <summary>
    /// Styles from here down are not touched by CreateStyles, so their inspector settings stay in
    /// effect.
    /// </summary>
    public GUIStyle label_ul_48;
    public GUIStyle label_ml_40;

    public GUIStyle standartButton_01;
    public GUIStyle standartButton_02;
    public GUIStyle standartButton_03;
    public GUIStyle standartButton_04;
    public GUIStyle standartButton_05;
    public GUIStyle standartButton_06;

    public GUIStyle combobox_01;
    public GUIStyle combobox_02;

    public GUIStyle textField_01;
    public GUIStyle textField_02;

    public GUIStyle textfieldArrow_01_left;
    public GUIStyle textfieldArrow_01_right;

    public GUIStyle window;

    public GUIStyle transparentBackground;

    public GUIStyle scrollArrow;

    public GUIStyle virtualKeyboard_textField;

    public GUIStyle learnTip_01;
    public GUIStyle learnTip_03;
    public GUIStyle learnTip_04;
    public GUIStyle learnTip_05;
    public GUIStyle learnTip_disableButton;

    public GUIStyle browserBackButton;
    public GUIStyle browserNextButton;
    public GUIStyle browserRefreshButton;
    public GUIStyle browserYandexButton;
    public GUIStyle browserGoButton;
    public GUIStyle browserParseButton;
    public GUIStyle browserCloseButton;

    public GUIStyle changeCollectionButton_horizontal;
    public GUIStyle changeCollectionButton_vertical;

    public GUIStyle intervalsArrowLeft;
    public GUIStyle intervalsArrowUp;
    public GUIStyle intervalsArrowRight;
    public GUIStyle intervalsArrowDown;
    public GUIStyle intervalsCenter;

    public GUIStyle intervalsRotateLeft;
    public GUIStyle intervalsRotateRight;

    /// <summary>
    /// Runs on every enable, so the sixteen derived label styles are recreated then and inspector
    /// values on them are overwritten.
    /// </summary>
    void OnEnable()
    {
        CreateStyles();
    }

    void CreateStyles()
    {
        // label_ul keeps its own settings and acts as the template; label_lr, for example, copies
        // it with LowerRight alignment.
        label_uc = CloneStyle(label_ul, TextAnchor.UpperCenter);
        label_ur = CloneStyle(label_ul, TextAnchor.UpperRight);
        label_ml = CloneStyle(label_ul, TextAnchor.MiddleLeft);
        label_mc = CloneStyle(label_ul, TextAnchor.MiddleCenter);
        label_mr = CloneStyle(label_ul, TextAnchor.MiddleRight);
        label_ll = CloneStyle(label_ul, TextAnchor.LowerLeft);
        label_lc = CloneStyle(label_ul, TextAnchor.LowerCenter);
        label_lr = CloneStyle(label_ul, TextAnchor.LowerRight);

        // Word-wrap variants are cloned from label_wordWrap_ul in the same way.
        label_wordWrap_uc = CloneStyle(label_wordWrap_ul, TextAnchor.UpperCenter);
        label_wordWrap_ur = CloneStyle(label_wordWrap_ul, TextAnchor.UpperRight);
        label_wordWrap_ml = CloneStyle(label_wordWrap_ul, TextAnchor.MiddleLeft);
        label_wordWrap_mc = CloneStyle(label_wordWrap_ul, TextAnchor.MiddleCenter);
        label_wordWrap_mr = CloneStyle(label_wordWrap_ul, TextAnchor.MiddleRight);
        label_wordWrap_ll = CloneStyle(label_wordWrap_ul, TextAnchor.LowerLeft);
        label_wordWrap_lc = CloneStyle(label_wordWrap_ul, TextAnchor.LowerCenter);
        label_wordWrap_lr = CloneStyle(label_wordWrap_ul, TextAnchor.LowerRight);
    }

    /// <summary>
    /// Creates an independent style from the source's settings and changes only its alignment, so
    /// the template is not altered.
    /// </summary>
    private GUIStyle CloneStyle(GUIStyle _source, TextAnchor _alignment)
    {
        GUIStyle guiStyle = new GUIStyle(_source);

        guiStyle.alignment = _alignment;

        return guiStyle;
    }
}
