/*
 * Runs the lobby's automatic union. The feature starts when its lobby function level is above
 * zero; otherwise the object is hidden. A coroutine fills a progress bar over a database interval,
 * then tries to unite two matching idle beasts near their midpoint. A button toggles the stored
 * on/off flag, and the loop stalls while the app is paused or the flag is off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIAutoUnion : UIAutoFunc
{
    const float ticTime = 0.1f;

    public UIAutoUnion() { }

    public override void Initialze()
    {
        base.Initialze();

        int level = UserProperty.LobbyFuncLevel[eLobbyStatus.AutoUnion].Value;
        if (level > 0) {
            StartAuto();
        }
        else {
            gameObject.SetActive(false);
        }
        SetAutoState();
        // Each click flips the stored flag and reapplies it; AutoAction picks up the new value at
        // its next wait check.
        ActiveButton.onClick.AddListener(()=> {
            UserProperty.ActiveAutoUnion = !UserProperty.ActiveAutoUnion;
            SetAutoState();
        });
    }

    public void SetAutoState()
    {
        if(UserProperty.ActiveAutoUnion) {
            EnableAuto();
        }
        else {
            DisableAuto();
        }
    }

    public override IEnumerator AutoAction()
    {
        
        float elapsedTime = 0.0f;
        float autoUnionTime = GameHost.GameDB.LobbyStatusDic[eLobbyStatus.AutoUnion];

        Process.value = 0.0f;
        while (true) {

            // 시간 재기/인터벌
            while (elapsedTime < autoUnionTime) {
                yield return new WaitForSecondsRealtime(ticTime);
                elapsedTime += ticTime;

                // updateTime
                autoUnionTime = GameHost.GameDB.LobbyStatusDic[eLobbyStatus.AutoUnion];
                float proceed = (elapsedTime / autoUnionTime);
                Process.value = proceed;
                
                // 일시 정지 되고
                while (App.Instance.IsPaused) {
                    yield return null;
                }

                // 정지 상태면.. 기다려준다
                while (!UserProperty.ActiveAutoUnion) {
                    yield return null;
                }
            } // 시간재기 끝

            // 합성 가능 여부 체크하고
            ExecuteAutoUnion(true,false);
            // 시간 재기
            elapsedTime = 0.0f;
            yield return null;

            // 합성 다 했으면.. 시간 표시 바꿔주고 대기
            Process.value = 0.0f;
            // 일시 정지 되고
            while (App.Instance.IsPaused) {
                yield return null;
            }

            // 정지 상태면.. 기다려준다
            while (!UserProperty.ActiveAutoUnion) {
                yield return null;
            }
        } // while... end

    }

    /// <summary>
    /// showWarning decides whether a state text reports the outcome. isOverClock skips the meat
    /// check, and its inverse is passed as RequestUnion's last argument.
    /// </summary>
    public void ExecuteAutoUnion(bool showWarning,bool isOverClock)
    {

        BeastSpirit[] unionableSpirits = FindUnionableSpirits();
        bool canUnion = true;

        if(unionableSpirits == null) {
            canUnion = false;
            if(showWarning) {
                StateString.ChangeStringID(51_3_0_00_5_1);
                ShowStateText();
            }
        } 
        else if( ! isOverClock && ! GameHost.LobbyRuler.IsEnoughMeatUnion(unionableSpirits[0])) {
            canUnion = false;
            if(showWarning) {
                StateString.ChangeStringID(51_3_0_00_5_2);
                ShowStateText();
            }
        }
        
        if(canUnion) {
            Vector2 posA = unionableSpirits[0].transform.position;
            Vector2 posB = unionableSpirits[1].transform.position;
            Vector2 pos = Vector2.Lerp(posA, posB, 0.5f);
            // The spot is the pair's midpoint shifted by up to 3 units on each axis; a random 0.75
            // adds 1.5 to x.
            pos.x += (UnityEngine.Random.value - 0.5f) * 2 * 3;
            pos.y += (UnityEngine.Random.value - 0.5f) * 2 * 3;

            GameHost.LobbyRuler.RequestUnion(unionableSpirits[0], unionableSpirits[1], pos, false,!isOverClock);
            
            if(showWarning) {
                StateString.ChangeStringID(51_3_0_00_5_0);
                ShowStateText();
            }
        }

    }

    /// <summary>
    /// Walks beast IDs from the default new beast ID up to the highest known ID, in GetNextBeastID
    /// order. It stops at the first available beast of a unionable grade for which FindSameSpirit,
    /// called with 50, finds a partner, and returns that pair or null.
    /// </summary>
    BeastSpirit[] FindUnionableSpirits()
    {
        int findID = GameHost.GameDB.DeafaultNewBeastID;
        int lastID = UserProperty.BeastKnownMaxID;
        BeastSpirit targetSpirit = null;
        BeastSpirit matchingPair = null;

        LobbyRuler ruler = GameHost.LobbyRuler;
        // 못찾았고
        while (matchingPair == null && findID <= lastID) {

            // 해당 ID가 있는지 찾고
            targetSpirit = GetAnySpirit(findID);
            // The next ID is computed before the check, so the loop always advances even when no
            // beast has this ID.
            findID = GetNextBeastID(findID);
            
            //있고, 해당 등급 일때 같은 동물 찾기.
            if (targetSpirit != null && ruler.IsStageUnionableBeastGrade(targetSpirit.ID)) {
                matchingPair = ruler.FindSameSpirit(targetSpirit, 50f);
            }

        } // 개수 만큼 돌면서 같은 동물 없으면 통과.


        if (matchingPair == null) {
            return null;
        }
        else {
            return new BeastSpirit[] { targetSpirit, matchingPair };
        }
    }

    /// <summary>
    /// Returns the first lobby beast with this ID that is unlocked and whose data is in the user's
    /// lobby set, or null.
    /// </summary>
    BeastSpirit GetAnySpirit(int findID)
    {
        // 아무거나 하나, ID가 같으면서 getter가 아닌, 로비에서 휴식중인 친구 가져옴.
        List<BeastSpirit> babies = GameHost.LobbyRuler.Babies;
        BeastSpirit targetSpirit = babies.Find((BeastSpirit b) => {
            if (b.SelfData.IsLock) {
                return false;
            }
            else if(! UserProperty.BeastInLobby.Contains(b.SelfData)) {
                return false;
            }
            else if (b.ID == findID) { return true; }
            else { return false; }
        });

        return targetSpirit;
    }

    /// <summary>
    /// The step alternates: from a multiple of 10 it goes up by 1, otherwise by 9, e.g. 10, 11, 20,
    /// 21, 30.
    /// </summary>
    int GetNextBeastID(int current)
    {
        // 10단위에서 1씩 커지고
        // 1단위는 10씩 커짐.
        if(current % 10 == 0) {
            current++;
        }
        else {
            current += 9;
        }
        return current;

    }

}
