/*
 * Binds developer keyboard shortcuts that directly edit player resources, account level, combine
 * and produce counts, invention levels, cooldowns, game speed and stage, and trigger equipment
 * loots. Everything is wired inside Start: each shortcut is an UniRx stream that polls a key
 * predicate every frame and runs a handler against the shared UserProperty, GameHost.GameDB and
 * App.Instance state. Handlers that use GetKey fire on every frame the keys are held, while those
 * using GetKeyDown fire once per press. Two pairs of captured locals, an index and a key snapshot,
 * give the equipment and invention pickers a cursor that survives between key presses.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class DeveloperCheat : MonoBehaviour
{
    /// <summary>
    /// Each block uses EveryUpdate, Where, First and Repeat: First completes on the first matching
    /// frame and Repeat resubscribes, so the handler runs once for every frame the predicate is
    /// true. Modifier combos do not exclude the plain key, so Shift+1, Shift+2 and Shift+3 also
    /// satisfy the Alpha1, Alpha2 and Alpha3 predicates in the same frame.
    /// </summary>
    private void Start()
    {
        // 현재 계정 레벨 경험치 획득
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.L))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Adds the EXP value of the AccountDic entry for the current account level, read
                // at the moment of the press.
                GameHost.AddExp(GameHost.GameDB.AccountDic[UserProperty.AccountLevel.Value].EXP);
            }
        );

        // 계정 레벨 199
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.Alpha0))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.AccountLevel.Value = 199;
                // The level is written first so that the lookup below uses the entry for level
                // 199.
                GameHost.AddExp(GameHost.GameDB.AccountDic[UserProperty.AccountLevel.Value].EXP);
            }
        );

        // 고기 + 50
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.Alpha1))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // GetKey repeats this every frame the key is held, so at 60 frames per second
                // holding 1 adds about 3000 meat a second.
                UserProperty.Meat.Value += 50;
            }
        );

        // 골드 + 1000000000
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.Alpha2))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Held for one second at 60 frames per second this adds 60,000,000,000 gold, which
                // is why the literal is typed long.
                UserProperty.Gold.Value += 1000000000L;
            }
        );

        // 캔디 + 10000
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.Alpha3))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.Candy.Value += 10000L;
            }
        );


        // 고기 == 0 (강제)
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.Alpha1))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Because the Alpha1 handler also runs while Shift+1 is held, meat is both zeroed
                // and raised by 50 in the same frames.
                UserProperty.Meat.Value = 0;
            }
        );

        // 골드 == 0 (강제)
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.Alpha2))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.Gold.Value = 0;
            }
        );

        // 캔디 == 0 (강제)
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.Alpha3))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.Candy.Value = 0;
            }
        );

        // 승급확률 100% 모드
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.M))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Flips the flag and reports the new value in the splash, so each M press
                // alternates between on and off.
                GameHost.GameDB.IsCheatModeMutantChance = !GameHost.GameDB.IsCheatModeMutantChance;
                App.Instance.UI.ShowSplash($"Mutant Chance 100% 모드 : {GameHost.GameDB.IsCheatModeMutantChance}");
            }
        );

        // 합체수 -1
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftBracket))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // The count is changed without any lower or upper bound, so repeated presses can
                // take it below zero.
                UserProperty.BeastUnionCount.Value -= 1;
                App.Instance.UI.ShowSplash($"합체 수 1- , 현재 : {UserProperty.BeastUnionCount}");
            }
        );

        // 합체수 -50
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftBracket))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.BeastUnionCount.Value -= 50;
                App.Instance.UI.ShowSplash($"합체 수 50- , 현재 : {UserProperty.BeastUnionCount}");
            }
        );

        // 합체수 -1000
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.LeftBracket))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Left Alt pairs with the bracket keys for steps of 1000, Left Control for 50 and
                // Left Shift for 1.
                UserProperty.BeastUnionCount.Value -= 1000;
                App.Instance.UI.ShowSplash($"합체 수 1000- , 현재 : {UserProperty.BeastUnionCount}");
            }
        );

        // 합체수 +1
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.RightBracket))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.BeastUnionCount.Value += 1;
                App.Instance.UI.ShowSplash($"합체 수 1+ , 현재 : {UserProperty.BeastUnionCount}");
            }
        );

        // 합체수 +50
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.RightBracket))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.BeastUnionCount.Value += 50;
                App.Instance.UI.ShowSplash($"합체 수 50+ , 현재 : {UserProperty.BeastUnionCount}");
            }
        );

        // 합체수 +1000
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.RightBracket))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.BeastUnionCount.Value += 1000;
                App.Instance.UI.ShowSplash($"합체 수 1000+ , 현재 : {UserProperty.BeastUnionCount}");
            }
        );

        // 생산수 -1
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.Comma))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Produce counts use Comma to decrease and Period to increase, with the same
                // Shift, Control and Alt steps as the union count.
                UserProperty.BeastSummonCount.Value -= 1;
                App.Instance.UI.ShowSplash($"생산 수 1- , 현재 : {UserProperty.BeastSummonCount}");
            }
        );

        // 생산수 -50
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.Comma))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.BeastSummonCount.Value -= 50;
                App.Instance.UI.ShowSplash($"생산 수 50- , 현재 : {UserProperty.BeastSummonCount}");
            }
        );

        // 생산수 -1000
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.Comma))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.BeastSummonCount.Value -= 1000;
                App.Instance.UI.ShowSplash($"생산 수 1000- , 현재 : {UserProperty.BeastSummonCount}");
            }
        );

        // 생산수 +1
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.Period))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.BeastSummonCount.Value += 1;
                App.Instance.UI.ShowSplash($"생산 수 1+ , 현재 : {UserProperty.BeastSummonCount}");
            }
        );

        // 생산수 +50
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.Period))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.BeastSummonCount.Value += 50;
                App.Instance.UI.ShowSplash($"생산 수 50+ , 현재 : {UserProperty.BeastSummonCount}");
            }
        );

        // 생산수 +1000
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.Period))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                UserProperty.BeastSummonCount.Value += 1000;
                App.Instance.UI.ShowSplash($"생산 수 1000+ , 현재 : {UserProperty.BeastSummonCount}");
            }
        );

        // 스플래시 테스트
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.Alpha8))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Random.value is drawn separately for each test, so one line appears with 30%
                // probability, two lines with 0.7 × 0.7 = 49% and three lines with the remaining
                // 21%.
                if (Random.value > 0.7f)
                {
                    App.Instance.UI.ShowSplash("스플래시 테스트");
                }
                else if (Random.value > 0.3f)
                {
                    App.Instance.UI.ShowSplash("스플래시 테스트\n스플래시 테스트");
                }
                else
                {
                    App.Instance.UI.ShowSplash("스플래시 테스트\n스플래시 테스트\n스플래시 테스트");
                }
            }
        );

        // 배속 0.1
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.Q))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // This is an absolute set, not a step, so Q always drops to 0.1 whatever E has
                // raised the speed to.
                Time.timeScale = 0.1f;
            }
        );

        // 배속 버프
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.W))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Only passes true; this shortcut never turns the buff off.
                GameHost.GameDB.SetGameSpeedBuff(true);
            }
        );

        // 배속 상승
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.E))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // The check happens before the step, so the scale can end up past 20. Starting
                // from 0.1, forty presses reach 20.1 and then further presses have no effect.
                if (Time.timeScale < 20f)
                {
                    Time.timeScale += 0.5f;
                }
            }
        );

        // 유실물 강제 루팅
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.I))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                GameHost.LobbyRuler.LootEquipItem(Random.Range(1, 6), -1);
            }
        );

        // 특정 인덱스 유실물 선택
        var targetEquipIDIndex = 0;
        var equipItemKeys = new List<int>(GameHost.GameDB.EquipItemDic.Keys);
        // 뒤로 이동
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.O))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                targetEquipIDIndex--;
                // Wraps backwards: from index 0 the decrement gives -1, which becomes Count - 1,
                // the last key.
                targetEquipIDIndex = targetEquipIDIndex < 0 ? equipItemKeys.Count - 1 : targetEquipIDIndex;
                var targetEquipID = equipItemKeys[targetEquipIDIndex];
                // The equipment ID is used directly as the localisation key for the displayed
                // name.
                var word = App.Instance.Lang.Word(targetEquipID);
                App.Instance.UI.ShowSplash($"선택된 유실물 :\n{word}({targetEquipID})");
            }
        );

        // 앞으로 이동
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.P))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                targetEquipIDIndex++;
                // Wraps forwards: stepping past the last index, Count - 1 + 1 == Count, returns to
                // 0.
                targetEquipIDIndex = targetEquipIDIndex == equipItemKeys.Count ? 0 : targetEquipIDIndex;
                var targetEquipID = equipItemKeys[targetEquipIDIndex];
                var word = App.Instance.Lang.Word(targetEquipID);
                App.Instance.UI.ShowSplash($"선택된 유실물 :\n{word}({targetEquipID})");
            }
        );

        // 선택된 유실물 루팅
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.I))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Reads whichever key the O and P handlers last selected, or the first key if
                // neither has been pressed.
                var targetEquipID = equipItemKeys[targetEquipIDIndex];
                GameHost.LobbyRuler.LootEquipItem(5, targetEquipID);
            }
        );

        // 모든 발명 레벨 90
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.V))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Walks every declared eInvent value rather than the InventLevel keys, and sets
                // each level without touching Type, LastLevelUpTime or the reload calls used by
                // the single-level handlers below.
                foreach(eInvent invent in System.Enum.GetValues(typeof(eInvent)))
                {
                    UserProperty.InventLevel[invent].Level = 90;
                }
                App.Instance.UI.ShowSplash("모들 발명 레벨 90");
            }
        );

        // 발명 레벨업 선택
        var inventIndex = 0;
        // A separate snapshot from the enum list above; the B, N and V handlers index into it
        // through the shared inventIndex.
        var inventKeys = new List<eInvent>(UserProperty.InventLevel.Keys);
        // 뒤로 이동
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.B))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                inventIndex--;
                inventIndex = inventIndex < 0 ? inventKeys.Count - 1 : inventIndex;
                // The enum value cast to int serves as the localisation key for the invention
                // name.
                var targetInvent = (int)inventKeys[inventIndex];
                var word = App.Instance.Lang.Word(targetInvent);
                App.Instance.UI.ShowSplash($"발명 타겟 선택 : {word}");
            }
        );

        // 앞으로 이동
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.N))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                inventIndex++;
                inventIndex = inventIndex == inventKeys.Count ? 0 : inventIndex;
                var targetInvent = (int)inventKeys[inventIndex];
                var word = App.Instance.Lang.Word(targetInvent);
                App.Instance.UI.ShowSplash($"발명 타겟 선택 : {word}");
            }
        );

        // 발명 레벨업
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.V))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Plain V also fires on Shift+V and Ctrl+V, so Ctrl+V adds 1 here and 10 below in
                // the same frame, 11 in total, still capped at 100.
                var inventType = inventKeys[inventIndex];
                var word = App.Instance.Lang.Word((int)inventType);
                UserProperty.InventLevel[inventType].Level += 1;
                // Caps at 100, so from level 95 a Ctrl+V press gives 96 here and then 100 below
                // instead of 106.
                if (UserProperty.InventLevel[inventType].Level > 100)
                {
                    UserProperty.InventLevel[inventType].Level = 100;
                }
                // Type and LastLevelUpTime are filled in alongside the level so that the entry is
                // fully populated even if it was never levelled normally.
                UserProperty.InventLevel[inventType].Type = inventType;
                UserProperty.InventLevel[inventType].LastLevelUpTime = App.Instance.CurrentTime;
                // The invention view and the derived status values are reloaded after the level is
                // written, so both read the new level. Swapping these lines with the writes above
                // would show stale values.
                GameHost.LobbyRuler.LevelInvent.ReloadInfo();
                GameHost.GameDB.ReloadStatusValues();
                App.Instance.UI.ShowSplash($"발명 [{word}] 레벨업. Lv.{UserProperty.InventLevel[inventType].Level}");
            }
        );
        // 발명 레벨업 +10
        Observable.EveryUpdate().Where(x => Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.V))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                var inventType = inventKeys[inventIndex];
                var word = App.Instance.Lang.Word((int)inventType);
                // Same flow as the single-step handler, with a step of 10 and the same cap of 100.
                UserProperty.InventLevel[inventType].Level += 10;
                if (UserProperty.InventLevel[inventType].Level > 100)
                {
                    UserProperty.InventLevel[inventType].Level = 100;
                }
                UserProperty.InventLevel[inventType].Type = inventType;
                UserProperty.InventLevel[inventType].LastLevelUpTime = App.Instance.CurrentTime;
                GameHost.LobbyRuler.LevelInvent.ReloadInfo();
                GameHost.GameDB.ReloadStatusValues();
                App.Instance.UI.ShowSplash($"발명 [{word}] 레벨업. Lv.{UserProperty.InventLevel[inventType].Level}");
            }
        );

        // 모든 쿨타임 초기화
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.R))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                foreach(eCoolTime cool in System.Enum.GetValues(typeof(eCoolTime)))
                {
                    // Setting each finish time to the current time makes every cooldown end now,
                    // including eCoolTime values that had no entry before.
                    UserProperty.CoolTimeFinishDic[cool] = App.Instance.CurrentTime;
                }
                App.Instance.UI.ShowSplash("쿨탐 리셋");
            }
        );

        // 스테이지 변경
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.F5))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Goes through the regular StageChange path with true, while F6 and F7 call a
                // separate cheat method with a stage count.
                GameHost.StageChange(true);
            }
        );

        // 스테이지 변경 +10
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.F6))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                // Passes a step of 10 stages. F7 below uses the same call with 100.
                GameHost.StageChangeByCheat(10);
            }
        );

        // 스테이지 변경 +100
        Observable.EveryUpdate().Where(x => Input.GetKeyDown(KeyCode.F7))
        .First().Repeat().Subscribe
        (
            _ =>
            {
                GameHost.StageChangeByCheat(100);
            }
        );
    }
}
