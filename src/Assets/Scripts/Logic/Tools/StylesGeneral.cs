/*
 * Holds GUI styles set in the inspector and derives alignment variants from two of them. Each time
 * the component is enabled, the eight other label styles and the eight other word-wrap label
 * styles are rebuilt as copies of the upper-left ones, differing only in text alignment. Edits
 * meant for a whole label family must therefore go on its upper-left style. SetFontsForSyravia
 * runs separately when called. It changes three button style objects in place, so any code holding
 * those objects sees the new backgrounds and font.
 */
using System.Collections.Generic;
using UnityEngine;

public class StylesGeneral : MonoBehaviour
{
    // текстуры и шрифты для фирменных кнопок
    public Texture2D normalTextureForSyraviaGreenButton;
    public Texture2D hoverTextureForSyraviaGreenButton;
    public Texture2D normalTextureForSyraviaOrangeButton;
    public Texture2D hoverTextureForSyraviaOrangeButton;
    public Font SyraviaFont;
    public Font SyraviaUpperFont;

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

    public GUIStyle standartButton_01;
    public GUIStyle standartButton_02;

    public GUIStyle window;

    public GUIStyle scrollArrow;

    public GUIStyle comboboxHeadItem;

    public GUIStyle textField;
    public GUIStyle textField_01;
    public GUIStyle standartButton_04;

    // стили, к которым будут применяться фон зеленой кнопки и фирменный шрифт
    private List<GUIStyle> stylesForSyraviaGreenButton = new List<GUIStyle>();
    // стили, к которым будут применяться фон оранжевой кнопки и фирменный шрифт
    private List<GUIStyle> stylesForSyraviaOrangeButton = new List<GUIStyle>();

    /// <summary>
    /// Each call appends to both lists again, so repeated calls grow them with duplicates that only
    /// reapply the same assignments.
    /// </summary>
    public void SetFontsForSyravia()
    {
        stylesForSyraviaGreenButton.AddRange(new GUIStyle[] { standartButton_01, standartButton_02, standartButton_04 });
        stylesForSyraviaOrangeButton.AddRange(new GUIStyle[] { });

        foreach (GUIStyle style in stylesForSyraviaGreenButton)
        {
            style.normal.background = normalTextureForSyraviaGreenButton;
            style.hover.background = hoverTextureForSyraviaGreenButton;
            // The pressed state reuses the hover texture, so a held button looks the same as a
            // hovered one.
            style.active.background = hoverTextureForSyraviaGreenButton;
            style.font = SyraviaUpperFont;
        }

        foreach (GUIStyle style in stylesForSyraviaOrangeButton)
        {
            style.normal.background = normalTextureForSyraviaOrangeButton;
            style.hover.background = hoverTextureForSyraviaOrangeButton;
            style.active.background = hoverTextureForSyraviaOrangeButton;
            style.font = SyraviaUpperFont;
        }
    }

    /// <summary>
    /// Runs on every enable, so the derived styles are rebuilt then and any inspector values given
    /// to them are replaced.
    /// </summary>
    void OnEnable()
    {
        CreateStyles();
    }

    void CreateStyles()
    {
        // label_ul stays as configured and serves as the template; for example, label_mc takes its
        // font, size and colors but gets MiddleCenter alignment.
        label_uc = CloneStyle(label_ul, TextAnchor.UpperCenter);
        label_ur = CloneStyle(label_ul, TextAnchor.UpperRight);
        label_ml = CloneStyle(label_ul, TextAnchor.MiddleLeft);
        label_mc = CloneStyle(label_ul, TextAnchor.MiddleCenter);
        label_mr = CloneStyle(label_ul, TextAnchor.MiddleRight);
        label_ll = CloneStyle(label_ul, TextAnchor.LowerLeft);
        label_lc = CloneStyle(label_ul, TextAnchor.LowerCenter);
        label_lr = CloneStyle(label_ul, TextAnchor.LowerRight);

        // Same scheme for the word-wrap family, with label_wordWrap_ul as the template.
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
    /// new GUIStyle(_source) builds a separate style from the source's settings, so setting the
    /// alignment on the copy leaves the template unchanged.
    /// </summary>
    private GUIStyle CloneStyle(GUIStyle _source, TextAnchor _alignment)
    {
        GUIStyle guiStyle = new GUIStyle(_source);

        guiStyle.alignment = _alignment;

        return guiStyle;
    }
}
