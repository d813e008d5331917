using UnityEngine;

public class Floor : Wall
{
    public MeshRenderer floorRenderer;
    float oldSize_floor;
    float oldHeight_floor;
    //================УСТАНОВИТЬ ПОЗИЦИЮ-ТАЙЛОВ ПОЛА==========================
    public void FloorProcess(bool _needResetTilesRootRotation) {
        SetTilesRootPosition_floor(_needResetTilesRootRotation);
        CalculateInSize_floor();
    }
    //================УСТАНОВИТЬ ПОЗИЦИЮ-ТАЙЛОВ ПОЛА==========================
    //УСТАНОВИТЬ ПОЗИЦИЮ-АСПЕКТ-ТАЙЛОВ ДЛЯ ОСТАЛЬНЫХ
    public void SetTilesRootPosition_floor(bool _needResetTilesRootRotation) {
        //ТОЧНОЕ ПОЛОЖЕНИЕ ЦЕНТРА СТОРОНЫ ОТНОСИТЕЛЬНО ДОМА
        Vector3 _pos = transform.position + transform.forward * transform.localScale.z / 2 + transform.up * transform.localScale.y / 2;
        tilesRoot_sideBorders.position = tilesRoot.position = _pos;
        //ПРИ ВЫКЛЮЧЕННОМ ПОЛЕ ОТ СТАРТОВЫХ В ОСТАЛЬНЫХ
        if (_needResetTilesRootRotation) {
            //ТОЧНЫЙ УГОЛ ЦЕНТРА СТОРОНЫ ОТНОСИТЕЛЬНО ДОМА
            tilesRoot_sideBorders.eulerAngles =
            tilesRoot.eulerAngles =
            transform.eulerAngles +
            new Vector3(90, 0, 0);
            //СОХРАНЯЕМ ИЗНАЧАЛЬНЫЙ СТАРТОВЫЙ УГОЛ СТОРОННЫ С ПОЛОМ
            tilesRootStartAngle = tilesRoot.localEulerAngles.y;
            tilesRootCurrentAngle = tilesRoot.localEulerAngles.z;
            tilesRootRotated = false;
        }

        if (!_needResetTilesRootRotation) {
            float _sizeDif = transform.localScale.z - oldSize_floor;
            float _heightDif = transform.localScale.y - oldHeight_floor;
            _sizeDif *= -0.5f;
            _heightDif *= -0.5f;
            links.layouter.MoveAllTiles(new Vector2(_sizeDif, _heightDif), this, false);
        }
        links.layouter.SetTilesRootLimits(this);
        oldSize_floor = transform.localScale.z;
        oldHeight_floor = transform.localScale.y;
    }
    //ОПРЕДЕЛИТЬ ВНУТРЕНЮЮ СТОРОНУ ДЛЯ ПОЛА
    void CalculateInSize_floor() {
        inSize = transform.localScale.z;
    }
}
