/*
 * Applies graphics settings: each setter stores the requested flag in settingsManager and, when
 * asked to apply, may override it before writing the result to Unity quality settings, the lights
 * or the camera's ambient-occlusion component. Old-graphics mode turns applied effects off and
 * replaces all tile materials with one material.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class GraphicsSettingsManager : MonoBehaviour
{
    //===================== Start =====================
    public Links links;

    //реализация интервалов и заготовок белых швов через текстуры или простые объекты
    public bool intervalsAsTexture = false;
    public bool itemsAsTexture = false;
    public NormalMapsLoadingMode normalsLoadingMode;

    //функции объединения плиток в одну
    public bool allowCombineTiles = false;

    //функции альфа перехода плиток
    public bool alphaBorderForTiles = false;


    public void SetOldGraphic()
    {
        // The flag is set before ApplyEffects so that every setter sees old-graphics mode and
        // switches its effect off.
        links.general.isOldGraphic = true;
        ApplyEffects();

        SetOldTilesMaterial();
    }

    public void SetOldTilesMaterial()
    {
        Material newMaterial;
        // WebGL builds use the _02 old-graphics material and other builds use _01; that one
        // material then fills all four gloss, matte, wall and floor slots.
        if (links.general.isWebGL)
            newMaterial = links.layouter.tileMaterial_oldGraphic_02;
        else
            newMaterial = links.layouter.tileMaterial_oldGraphic_01;
        
        links.layouter.tileMaterial_gloss = newMaterial;
        links.layouter.tileMaterial_gloss_floor = newMaterial;

        links.layouter.tileMaterial_mat = newMaterial;
        links.layouter.tileMaterial_mat_floor = newMaterial;

        // This is a static field, so the texture property name changes for all Layouter code, not
        // only this instance.
        Layouter.tileMaterial_mainTexture_name = "_MainTex";
    }






    //=============================================
    //                   ЭФФЕКТЫ =
    //=============================================

    public void ApplyEffects()
    {
        // Each stored flag is passed back unchanged, so this only reapplies the current
        // preferences.
        SetPostEffects_allow(links.settingsManager.postEffects_allow, true);
        SetShadows_allow(links.settingsManager.shadows_allow, true);
        SetAntiAliasing_allow(links.settingsManager.antiAliasing_allow, true);
        SetPixelLights_allow(links.settingsManager.pixelLights_allow, true);
    }


    public void SetPostEffects_allow(bool _value, bool _applyEffect)
    {
        // The preference is stored before any override, so it keeps the requested value even when
        // the applied effect is forced off.
        links.settingsManager.postEffects_allow = _value;

        if (_applyEffect)
        {
            if (links.general.isOldGraphic)
                _value = false;

            if (links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Online)
                _value = false;


            _value = false;

            ScreenSpaceAmbientOcclusion ssao = links.cameraManager.camera_in.GetComponent<ScreenSpaceAmbientOcclusion>();


            ssao.enabled = _value;
        }
    }




    public void SetShadows_allow(bool _value, bool _applyEffect)
    {
        links.settingsManager.shadows_allow = _value;

        if (_applyEffect)
        {
            if (links.general.isOldGraphic)
                _value = false;


            _value = false;

            if (_value)
            {
                foreach (Light light in links.cameraManager.lightsWithShadows)
                    light.shadows = LightShadows.Soft;
            }
            else
                foreach (Light light in links.cameraManager.lightsWithShadows)
                    light.shadows = LightShadows.None;
        }
    }


    public void SetAntiAliasing_allow(bool _value, bool _applyEffect)
    {
        links.settingsManager.antiAliasing_allow = _value;

        if (_applyEffect)
        {
            if (links.general.isOldGraphic)
                _value = false;


            // Mobile mode disables anti-aliasing, but Online mode does not.
            if (links.guiManager.guiMode == GUIMode.Mobile)
                _value = false;

            // A value of 2 asks Unity for 2x multisampling, and 0 turns multisampling off.
            if (_value)
                QualitySettings.antiAliasing = 2;
            else
                QualitySettings.antiAliasing = 0;
        }

    }

    public void SetPixelLights_allow(bool _value, bool _applyEffect)
    {
        links.settingsManager.pixelLights_allow = _value;

        if (_applyEffect)
        {
            if (links.general.isOldGraphic)
                _value = false;

            // Allowing pixel lights sets Unity's per-pixel light limit to 4, and disallowing them
            // sets it to 0.
            if (_value)
                QualitySettings.pixelLightCount = 4;
            else
                QualitySettings.pixelLightCount = 0;
        }
    }

    
}
