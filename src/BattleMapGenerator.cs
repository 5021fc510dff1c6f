/*
 * Keeps one map instance for the current stage under the battle map parent. Initialize must run
 * before Prepare. Prepare looks up the stage's map data and rebuilds the map only when none
 * exists, when the map type changed, or when the stage is a boss stage. The remaining members act
 * on the current instance and need Prepare to have made it.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class BattleMapGenerator {
    private GameObject currentStageMapObj;

    private Transform mapParentTransform;

    private eMapType prevStageMapType;

    private GameData gameDB;

    public MapMultiScroll[] MapMultiScrolls {
        get {
            // The true argument also returns inactive children.
            var tmp = currentStageMapObj.GetComponentsInChildren<MapMultiScroll>(true);
            return tmp;
        }
    }

    public float MapLocalPosY => currentStageMapObj.transform.localPosition.y;

    public void Initialize() {
        mapParentTransform = GameHost.Bind.Battle.MapParent;

        // 맵이 변경되는지 체크하는 자료
        prevStageMapType = eMapType.City;

        gameDB = GameHost.GameDB;
    }

    public void Prepare() {
        int currentStageMapID = IDFinder.FindCurrentStageMapID();
        // The dictionary indexer throws if the current stage map ID has no entry.
        var currentMapData = gameDB.MapDic[currentStageMapID];

        if (needCreateNewMap(currentMapData) == false) {
            return;
        }

        destroyPrevStageMap();
        createCurrentStageMapObject(currentMapData);

        prevStageMapType = currentMapData.Type;
    }

    private bool needCreateNewMap(MapDB mapData) {
        // 스테이지에 할당된 맵을 구한 후 이를 생성하도록 한다.
        if (currentStageMapObj == null) {
            // null이면 생성해야한다.
            return true;
        }

        // A boss stage always gets a fresh map, even when the type matches.
        if (mapData.Type == prevStageMapType && (UserProperty.IsBossStage == false)) {
            // 맵 타입이 달라지는 게 아니면 
            // 맵 프리팹을 생성하지 않는다.
            return false;
        }

        return true;
    }

    private void destroyPrevStageMap() {
        if (currentStageMapObj != null) {
            Object.Destroy(currentStageMapObj);
        }
    }

    private void createCurrentStageMapObject(MapDB mapData) {
        GameObject mapPrefab = mapData.Prefab;

        // Created at the prefab's own position, then forced to unit scale and moved onto the
        // battle screen's left-bottom offset.
        currentStageMapObj = GameObjectCreator.Instantiate(mapPrefab, mapPrefab.transform.position, mapParentTransform);
        currentStageMapObj.transform.localScale = Vector3.one;

        // 베틀 화면의 기준 왼쪽아래 좌표값을 가져와서 현재 맵도 이에 맞게 배치한다.
        Vector2 battlePos = GameHost.GameScreen.BattleOffsetLeftBottom;
        currentStageMapObj.transform.position = battlePos;
    }

    public void ListenToStageChangeEvent() {
        Prepare();
    }

    public void SetCurrentStageMapPos(Vector3 mapPos) {
        currentStageMapObj.transform.position = mapPos;
    }
    
    public void StartBossClearFX(Action stageChange) {
        BossClearFXHandler clearHandler = currentStageMapObj.GetComponent<BossClearFXHandler>();
        clearHandler.StartClearFireWork(stageChange);
    }
}
