using System;
using System.Collections.Generic;
using UnityEngine;

public class Budgeter : MonoBehaviour {
	public Links links;
	public List<UsedTic> budgetTics = new List<UsedTic> ();
    public bool need_updateBudget { get; set; }
    public int need_updateBudget_frame { get; set; }
    public bool collectionsMixed { get; set; }
    public bool allowColorForScaprs = false;
	public bool allowScrapsForFaces = false;
	public bool allowScrapsForDecors = false;
    public bool allowScrapsForBorders = false;

    public bool allowDiscount = false; // не используется??
    public float discountValue; // не используется??


    public void ProcessLateUpdate() {
        if (need_updateBudget && Time.frameCount - need_updateBudget_frame > 2) {
            CheckMixedCollections();
            CalculateBudget();
        }
    }

    void CalculateBudget() {
        links.layouter.ClearNullsInUsedTics(); //чистим usedTics от мусора, вдруг tile уже удален (например при удалении плитки в CreateControl)

		// Созводим tic из usedTics
		budgetTics.Clear ();
		foreach (UsedTic uT in links.layouter.usedTics) {
			bool f = false;
			foreach (UsedTic budget_uT in budgetTics) {
				if (uT.tic.ticID == budget_uT.tic.ticID && uT.tic.ticCollectionIndex == budget_uT.tic.ticCollectionIndex) {
					budget_uT.tiles.AddRange (uT.tiles);
					f = true;
                }
			}
			if (!f && !uT.tic.ticIsDummy) {
				UsedTic new_uT = new UsedTic ();
				new_uT.tic = uT.tic;
				new_uT.tiles = new List<Tile> (uT.tiles);
				budgetTics.Add (new_uT);
            }
        }

        ApplyScraps();



        List<Panno> pannoIndexes = new List<Panno> ();
        // Считаем количество плитки
        foreach (UsedTic bT in budgetTics) {
            foreach (Tile bTile in bT.tiles) {

                if (bTile == null) continue; // Tile мог быть уже удален из layouter.usedTics, но остался в UsedTic.tiles
                if (bTile.isTileHidden) continue; // Скрытые под обкладками панносы считать не надо
				if (bTile.isTileSmall) continue; // Плитка меньше 30% в панно считать не надо. Она не отображается в list of tiles.

				if (bTile.pannoIndex > -1) { // для панно
					if (pannoIndexes.IndexOf (bTile.panno) != -1) continue; // панно учтено, ничего не делаем
					else pannoIndexes.Add (bTile.panno); // панно не было подсчитано, подсчитываем
                }

				bT.countTiles_withoutReserve++; // Обычная плитка
            }
		}

		// Удаляем bTic, в которых нет культи
		for (int i = 0; i < budgetTics.Count; i++) {
			if (budgetTics [i].countTiles_withoutReserve == 0) {
				budgetTics.RemoveAt (i);
				i--;
			}
		}

		// Расчет запаса плитки
		foreach (UsedTic bT in budgetTics) {
			if (bT.tic.ticAllowDefaultReservePercent) {
				bT.tic.ChangeReserveCount (0); // По умолчанию reserve убирается
				bT.tic.ticAllowDefaultReservePercent = false;
            }
            bT.countTiles_reserve = bT.tic.ticReserveCountTiles;
            bT.countTiles_withReserve = bT.countTiles_withoutReserve + bT.countTiles_reserve;
        }

		// Округляем кол-во плиток исходя полного количество упаковок
		if (links.settingsManager.allowRoundTilesCountToBoxes) { 
			foreach (UsedTic bT in budgetTics) {
				float tileArea = bT.tic.ticSize.x * bT.tic.ticSize.y;
				if (bT.tic.ticCountInBox != 0) {
					bT.countTiles_withReserve = CeilCountToBoxes (bT.countTiles_withReserve, bT.tic.ticCountInBox);
					bT.areaTiles_withReserve = tileArea * bT.countTiles_withReserve;
				} else if (bT.tic.ticCountInBox_fromArea != 0) {
					bT.countTiles_withReserve = CeilCountToBoxes(bT.countTiles_withReserve, bT.tic.ticCountInBox_fromArea);
					bT.areaTiles_withReserve = tileArea * bT.countTiles_withReserve;
				} else if (bT.tic.ticAreaInBox != 0) {
					bT.areaTiles_withReserve = CeilAreaToBoxes (tileArea * bT.countTiles_withReserve, bT.tic.ticAreaInBox);
					bT.countTiles_withReserve = Mathf.CeilToInt (bT.areaTiles_withReserve / tileArea);
				}
			}
		}

		foreach (UsedTic bT in budgetTics) {
			float tileArea = bT.tic.GetArea ();
			bT.areaTiles_withoutReserve = tileArea * bT.countTiles_withoutReserve;
			bT.areaTiles_reserve = tileArea * bT.tic.ticReserveCountTiles;
			bT.areaTiles_withReserve = tileArea * bT.countTiles_withReserve;

			bT.countBoxes_withReserve = 0;

			if (bT.tic.ticCountInBox != 0) { // В коробке указано кол-во плиток
				bT.countBoxes_withoutReserve = Mathf.CeilToInt ((float)bT.countTiles_withoutReserve / (float)bT.tic.ticCountInBox);
				bT.countBoxes_reserve = Mathf.CeilToInt ((float)bT.countTiles_reserve / (float)bT.tic.ticCountInBox);
				bT.countBoxes_withReserve = Mathf.CeilToInt ((float)bT.countTiles_withReserve / (float)bT.tic.ticCountInBox);
			} else if (bT.tic.ticCountInBox_fromArea != 0) { // В коробке указана площадь
				bT.countBoxes_withoutReserve = Mathf.CeilToInt ((float)bT.countTiles_withoutReserve / (float)bT.tic.ticCountInBox_fromArea);
				bT.countBoxes_reserve = Mathf.CeilToInt ((float)bT.countTiles_reserve / (float)bT.tic.ticCountInBox_fromArea);
				bT.countBoxes_withReserve = Mathf.CeilToInt ((float)bT.countTiles_withReserve / (float)bT.tic.ticCountInBox_fromArea);
			} else if (bT.tic.ticAreaInBox != 0) { // В коробке площадь плитки
				bT.countBoxes_withoutReserve = Mathf.CeilToInt (bT.areaTiles_withoutReserve / bT.tic.ticAreaInBox);
				bT.countBoxes_reserve = Mathf.CeilToInt (bT.areaTiles_reserve / bT.tic.ticAreaInBox);
				bT.countBoxes_withReserve = Mathf.CeilToInt (bT.areaTiles_withReserve / bT.tic.ticAreaInBox);
			}

			if (links.settingsManager.allowCeilAreaAndCost) {
				bT.areaTiles_reserve = Tools.CeilFloat (bT.areaTiles_reserve, 2); //Округляем до сотых, чтобы не было ошибки в 0.0000000001, когда прибавляем 1.00 к 15.66
				bT.areaTiles_withReserve = Tools.CeilFloat (bT.areaTiles_withReserve, 2);
			}
		}

		// Отмечаем плитки в Layouter которые продаются в законченных коробках
		if (links.settingsManager.isQuavirixVersion) {
			foreach (UsedTic bT in budgetTics) {
				float count = 0f;
				if (bT.tic.ticUnits == UnitsManager.GetUnitStringByEnum (Units.sqm)) {
					count = bT.areaTiles_withReserve;
				} else if (bT.tic.ticUnits == UnitsManager.GetUnitStringByEnum (Units.box)) {
					count = bT.countBoxes_withReserve;
				} else {
					count = bT.countTiles_withReserve;
				}

				bT.ticRemainingCountInStoreDone = bT.tic.ticRemainingCountInStore > count; // B остатках в магазине количество больше потраченного - плитка должна быть бежевой
			}
		}

		// Считаем стоимость
		foreach (UsedTic bT in budgetTics) {
			if (bT.tic.ticUnits == UnitsManager.GetUnitStringByEnum (Units.sqm)) {
				bT.costTiles_withoutReserve = bT.areaTiles_withoutReserve * bT.tic.ticPrice;
				bT.costTiles_reserve = bT.areaTiles_reserve * bT.tic.ticPrice;
				bT.costTiles_withReserve = bT.areaTiles_withReserve * bT.tic.ticPrice;
			} else if (bT.tic.ticUnits == UnitsManager.GetUnitStringByEnum (Units.pcs)) {
				bT.costTiles_withoutReserve = bT.countTiles_withoutReserve * bT.tic.ticPrice;
				bT.costTiles_reserve = bT.countTiles_reserve * bT.tic.ticPrice;
				bT.costTiles_withReserve = bT.countTiles_withReserve * bT.tic.ticPrice;
			} else if (bT.tic.ticUnits == UnitsManager.GetUnitStringByEnum (Units.box)) {
				bT.costTiles_withoutReserve = bT.countBoxes_withoutReserve * bT.tic.ticPrice;
				bT.costTiles_reserve = bT.countBoxes_reserve * bT.tic.ticPrice;
				bT.costTiles_withReserve = bT.countBoxes_withReserve * bT.tic.ticPrice;
			}
			if (links.settingsManager.allowCeilAreaAndCost) {
				bT.costTiles_withReserve = Tools.CeilFloat(bT.costTiles_withReserve, 2);
			}
		}


        // Назначаем клеи
        foreach (UsedTic bT in budgetTics) {
            bT.tic.AllowedGlues = links.glueManager.GetGluesForTic(bT);
        }

		// Отсортируем список
		List<UsedTic> newTics = new List<UsedTic>();
		newTics.AddRange(GetBudgetTicsByType(TicType.Face));
		newTics.AddRange(GetBudgetTicsByType(TicType.Decor));
		newTics.AddRange(GetBudgetTicsByType(TicType.Border));
		newTics.AddRange(GetBudgetTicsByType(TicType.Floor));
		budgetTics = new List<UsedTic>(newTics);

        // Поиск и назначение клея
        if (links.settingsManager.isPelroRoOnlineVersion) {
            links.glueManager.CalculateGlueForAllBudgetTics();
        }


        TurnNeedCalculateBudget(false);
	} // CalculateBudget


    void ApplyScraps() {
        // Помечаем плитки разрешенные для скраппинга
        // Сначала чистим null - плитки
        foreach (UsedTic bT in budgetTics) {
            for (int bi = 0; bi < bT.tiles.Count; bi++) {
                Tile bTile = bT.tiles[bi];
                if (bTile == null) {
                    bT.tiles.RemoveAt(bi);
                    bi--;
                }
            }
        }
        foreach (UsedTic bT in budgetTics) {
            bool scrapAllowedForUsedTic = true;
            foreach (Tile bTile in bT.tiles) {
                if (!Tools.Apr_01(bTile.tileWall.tilesRootCurrentAngle, 0f)) {
                    scrapAllowedForUsedTic = false;
                    break;
                }
            }
            foreach (Tile bTile in bT.tiles) {
                bTile.allowScrap = scrapAllowedForUsedTic;
                // Для наглядности красим плитки, на которые нельзя применить скраппинг
                if (allowColorForScaprs) {
                    bTile.GetComponent<Renderer>().material.color = Color.white;
                }
            }
        }



        // Подсчет scraps
        foreach (UsedTic bT in budgetTics) {
            bT.scraps = new List<Scrap>();

            foreach (Tile bTile in bT.tiles) {
                if (bTile == null) continue; // Tile мог быть уже удален из layouter.usedTics, но остался в UsedTic.tiles
                if (bTile.isTileHidden) continue; // Скрытые под обкладками панносы считать не надо
                if (bTile.isTileSmall) continue; // Плитка меньше 30% в панно считать не надо
                if (!bTile.allowScrap) continue; // На природные камни, плитку с гранью и плитку без погрешности низ, не распространяем скрап

                bool scrapAllow = false;
                if (allowScrapsForFaces && (bTile.tic.ticType == TicType.Face || bTile.tic.ticType == TicType.Floor)) scrapAllow = true;
                if (allowScrapsForDecors && bTile.tic.ticType == TicType.Decor) scrapAllow = true;
                if (allowScrapsForBorders && bTile.tic.ticType == TicType.Border) scrapAllow = true;
                if (!scrapAllow) continue;


                float deltaW = bTile.tic.ticSize.x - bTile.tileSize.x;
                float deltaH = bTile.tic.ticSize.y - bTile.tileSize.y;

                // Бежевая плитка
                if (deltaW > links.layouter.minTileWidthHeight || deltaH > links.layouter.minTileWidthHeight) {
                    Scrap _scrap = new Scrap ();

                    // Обрезается только одна сторона
                    if (deltaW > links.layouter.minTileWidthHeight) {
                        _scrap.scrapSize = new Vector3(deltaW, bTile.tic.ticSize.y, 0);
                    }
                    if (deltaH > links.layouter.minTileWidthHeight) {
                        _scrap.scrapSize = new Vector3(bTile.tic.ticSize.x, deltaH, 0);
                    }

                    // Обрезаются две стороны, выбираем горизонталь с большим обрезом
                    if (deltaW > links.layouter.minTileWidthHeight && deltaH > links.layouter.minTileWidthHeight) {
                        if (deltaW > deltaH) {
                            _scrap.scrapSize = new Vector3(deltaW, bTile.tic.ticSize.y, 0);
                        }
                        if (deltaW < deltaH) {
                            _scrap.scrapSize = new Vector3(bTile.tic.ticSize.x, deltaH, 0);
                        }
                        if (deltaW == deltaH) {
                            _scrap.scrapSize = new Vector3(deltaW, bTile.tic.ticSize.y, 0);
                        }
                    }

                    // Для наглядности красим плитки
                    if (allowColorForScaprs)
                        bTile.GetComponent<Renderer>().material.color = Color.red;
                    _scrap.scrapTIC = bTile.tic;
                    _scrap.scrapTile = bTile;
                    bT.scraps.Add(_scrap);
                }
			}
        }



        foreach (UsedTic bT in budgetTics) {
            for (int bi = 0; bi < bT.tiles.Count; bi++) {
                Tile bTile = bT.tiles[bi];
                if (bTile == null) continue; // Tile мог быть уже удален из layouter.usedTics, но остался в UsedTic.tiles
                if (bTile.isTileHidden) continue; // Скрытые под обкладками панносы считать не надо
                if (bTile.isTileSmall) continue; // Плитка меньше 30% в панно считать не надо

                bool scrapAllow = false;
                if (allowScrapsForFaces && (bTile.tic.ticType == TicType.Face || bTile.tic.ticType == TicType.Floor)) scrapAllow = true;
                if (allowScrapsForDecors && bTile.tic.ticType == TicType.Decor) scrapAllow = true;
                if (allowScrapsForBorders && bTile.tic.ticType == TicType.Border) scrapAllow = true;
                if (!scrapAllow) continue;
                if (!bTile.allowScrap) continue; // Разрешаем сделать плитку скрапом, например угловую обрезную - запрещено

                float deltaW = bTile.tic.ticSize.x - bTile.tileSize.x;
                float deltaH = bTile.tic.ticSize.y - bTile.tileSize.y;
                if (Tools.LessEqual_01(deltaW, 0) && Tools.LessEqual_01(deltaH, 0)) continue;


                for (int i = 0; i < bT.scraps.Count; i++) {
                    Scrap _scrap = bT.scraps[i];
                    if (_scrap.scrapTIC == bTile.tic 
                        && _scrap.scrapTile != bTile // Создаваемая плитка не должна быть скрапом для себя же. Нельзя вычитать из бежевой плитки саму себя
                        && Tools.MoreEqual_01(_scrap.scrapSize.x, bTile.tileSize.x) // Размер бежевой плитку должен быть больше или равен текущей созданной плитке
                        && Tools.MoreEqual_01(_scrap.scrapSize.y, bTile.tileSize.y)
                        ) { // Строки в usedTic.scaraps и usedTic.tiles соответствуют друг другу. Обрабатываем только случаи, когда обрезается одна или две стороны. Когда в обрезке все 3 стороны - пропускаем
                        if (allowColorForScaprs)
                            bTile.GetComponent<Renderer>().material.color = Color.green;

                        // Вычитаем из общего количества 1 плитку
                        bT.tiles.RemoveAt(bi);
                        bi--;

                        // Уменьшаем ширину/высоту скрапа
                        if (Tools.More_01(_scrap.scrapSize.x, bTile.tileSize.x) && Tools.MoreEqual_01(_scrap.scrapSize.y, bTile.tileSize.y)) { // Скрап больше по ширине
                            _scrap.scrapSize.x -= bTile.tileSize.x;
                        } else if (Tools.MoreEqual_01(_scrap.scrapSize.y, bTile.tileSize.y) && Tools.MoreEqual_01(_scrap.scrapSize.x, bTile.tileSize.x)) { // Скрап больше по высоте
                            _scrap.scrapSize.y -= bTile.tileSize.y;
                        }

                        // Сразу запрещаем выполнять скрап. Плитка свою цель выполнила
                        _scrap.scrapTile.allowScrap = false;

                        // Стираем scraps, если скрап нам больше не нужен
                        for (int j = 0; j < bT.scraps.Count; j++) {
                            if (bT.scraps[j].scrapTile == bTile || (bT.scraps[j].scrapSize.x <= links.layouter.minTileWidthHeight || bT.scraps[j].scrapSize.y <= links.layouter.minTileWidthHeight)) {
                                bT.scraps.RemoveAt(j);
                                j--;
                            }
                        }

                        break; // Изменений в tiles может быть только 1. Выход из цикла
                    }
                }
            }
        }
    } // ApplyScraps

    public List<UsedTic> GetBudgetTicsByType(TicType _ticType) {
		List<UsedTic> _budgetTics = new List<UsedTic>();
		foreach (UsedTic _budgetTic in budgetTics) {
			if (_budgetTic.tic.ticType == _ticType) _budgetTics.Add(_budgetTic);
		}
		return _budgetTics;
    }


	public void ChangeReserveCount(int _diff, UsedTic _budgetTic) {
		Debug.Log ("ChangeReserveCount: " + _diff);
        int reservesCount = _budgetTic.tic.ticReserveCountTiles + _diff;
        reservesCount = Mathf.Clamp(reservesCount, (_budgetTic.countTiles_withReserve - reservesCount) * (-1) + 1, 10000); // Минимальное количество плиток с учетом запаса должно быть не меньше 1
        _budgetTic.tic.ChangeReserveCount(reservesCount);

		_budgetTic.tic.ticAllowDefaultReservePercent = false; // Отменяем стандартный процент запаса

        TurnNeedCalculateBudget (true);
    }
    public void ResetReserveCounts() {
		foreach (UsedTic bT in links.budgeter.budgetTics) {
			bT.tic.ticAllowDefaultReservePercent = true;
		}
		TurnNeedCalculateBudget (true);
	}

    public void TurnNeedCalculateBudget(bool _value) {
        need_updateBudget = _value;
        need_updateBudget_frame = Time.frameCount; // Элементы находятя в разных раундах Update(), поэтому гарантированно пересчет Budget будет вызван только когда all_updateFrameCounter вернулся к 0
    }

    public float GetTotalTilesArea() {
        float totalArea = 0;
        for (int i = 0; i < budgetTics.Count; i++) {
            UsedTic bT = budgetTics[i];
            totalArea += bT.areaTiles_withReserve;
        }
        if (links.settingsManager.allowCeilAreaAndCost) {
            totalArea = Tools.CeilFloat (totalArea, 2);
        }
        return totalArea;
    }
    public float GetTotalTilesCost()
    {
        float totalCost = 0;
        foreach (UsedTic bT in budgetTics)
        {
            totalCost += bT.costTiles_withReserve;
            if (links.settingsManager.isPelroRoOnlineVersion)
            {
                if (bT.tic.GlueSelected) {
                    totalCost += bT.tic.BudgetGlue.cost;
				}
			}

        }
        if (links.settingsManager.allowCeilAreaAndCost)
        {
            totalCost = Tools.CeilFloat(totalCost, 2);
        }
        return totalCost;
    }



    public void CheckMixedCollections () {
        collectionsMixed = false;

        List<string> allCollections = new List<string> ();

        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini)) {
            foreach (Tile tile in wall.tiles) {
                string fullName = tile.tic.ticBrandName + "_-_" + tile.tic.ticCollectionName; // полное имя коллекции
                int i = allCollections.IndexOf (fullName);
                if (!tile.tic.ticIsDummy && i == -1) allCollections.Add (fullName);
            }
        }
        if (allCollections.Count > 1) collectionsMixed = true;
    } // CheckMixedCollections

    public string GetCheckSumForDesignProject() {
		string _string = string.Empty;
		for (int i = 0; i < budgetTics.Count; i++) {
			UsedTic _bT = budgetTics [i];
			_string += _bT.countTiles_withReserve;
			_string += _bT.costTiles_reserve;
		}
		_string += GetTotalTilesCost();
		return _string;
	}




    #region СЛУЖЕБНЫЕ МЕТОДЫ

    int CeilCountToBoxes(int _count, int _countInBox) {
        if (_countInBox == 0) return _count;
        float t = (float)_count / (float)_countInBox;
        int boxNum = Mathf.CeilToInt(t);
        int _newCount = boxNum * _countInBox;
        return _newCount;
    } // CeilCountToBoxes

    float CeilAreaToBoxes(float _count, float _areaInBox) {
		if (_areaInBox == 0f) return _count;
        // Округление вверх
		float t = _count / _areaInBox;
		t = Mathf.Ceil(t);
		float _newCount = t * _areaInBox;
		return _newCount;
	} // CeilAreaToBoxes

    #endregion

} // Class Budgeter
