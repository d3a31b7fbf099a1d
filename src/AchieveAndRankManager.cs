/*
 * Connects the game to Google Play Games through Unity's Social API as a singleton that persists
 * across scenes. Awake activates the Play Games platform first, so every later Social call goes to
 * it. Callers sign in, send scores to one fixed leaderboard, unlock achievements chosen by integer
 * keys, and open the platform's leaderboard and achievement screens. The sign-in and score results
 * come back through delegate callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GooglePlayGames;

public class AchieveAndRankManager : SingletonMonoBehaviour<AchieveAndRankManager>
{
    //リーダーボードのIDコレクション
    private static readonly string LEADERBOAD_ID = "LEADERBOARD_ID_PLACEHOLDER";

    //実績の達成IDコレクション
    private static readonly Dictionary<int, string> ACHIEVEMENT_IDs = new Dictionary<int, string>()
    {
        {0,"ACHIEVEMENT_ID_PLACEHOLDER_00"},
        {1,"ACHIEVEMENT_ID_PLACEHOLDER_01"},
        {2,"ACHIEVEMENT_ID_PLACEHOLDER_02"},
        {3,"ACHIEVEMENT_ID_PLACEHOLDER_03"},
        {4,"ACHIEVEMENT_ID_PLACEHOLDER_04"},
        {5,"ACHIEVEMENT_ID_PLACEHOLDER_05"},
        {6,"ACHIEVEMENT_ID_PLACEHOLDER_06"},
        {7,"ACHIEVEMENT_ID_PLACEHOLDER_07"},
        {8,"ACHIEVEMENT_ID_PLACEHOLDER_08"},
        {9,"ACHIEVEMENT_ID_PLACEHOLDER_09"},
        {10,"ACHIEVEMENT_ID_PLACEHOLDER_10"},
        {11,"ACHIEVEMENT_ID_PLACEHOLDER_11"},
        {12,"ACHIEVEMENT_ID_PLACEHOLDER_12"},
        {13,"ACHIEVEMENT_ID_PLACEHOLDER_13"},
        {14,"ACHIEVEMENT_ID_PLACEHOLDER_14"},
        {15,"ACHIEVEMENT_ID_PLACEHOLDER_15"},
        {16,"ACHIEVEMENT_ID_PLACEHOLDER_16"},
        {17,"ACHIEVEMENT_ID_PLACEHOLDER_17"},
        {18,"ACHIEVEMENT_ID_PLACEHOLDER_18"},
        {19,"ACHIEVEMENT_ID_PLACEHOLDER_19"},
        {20,"ACHIEVEMENT_ID_PLACEHOLDER_20"},
        {21,"ACHIEVEMENT_ID_PLACEHOLDER_21"},
        {22,"ACHIEVEMENT_ID_PLACEHOLDER_22"},
        {23,"ACHIEVEMENT_ID_PLACEHOLDER_23"},
        {24,"ACHIEVEMENT_ID_PLACEHOLDER_24"},
        {25,"ACHIEVEMENT_ID_PLACEHOLDER_25"},
        {26,"ACHIEVEMENT_ID_PLACEHOLDER_26"},
        {27,"ACHIEVEMENT_ID_PLACEHOLDER_27"},
        {28,"ACHIEVEMENT_ID_PLACEHOLDER_28"},
        {29,"ACHIEVEMENT_ID_PLACEHOLDER_29"},
        {30,"ACHIEVEMENT_ID_PLACEHOLDER_30"},
        {31,"ACHIEVEMENT_ID_PLACEHOLDER_31"},
        {32,"ACHIEVEMENT_ID_PLACEHOLDER_32"},
        {33,"ACHIEVEMENT_ID_PLACEHOLDER_33"},
        {34,"ACHIEVEMENT_ID_PLACEHOLDER_34"},
        {35,"ACHIEVEMENT_ID_PLACEHOLDER_35"},
        {36,"ACHIEVEMENT_ID_PLACEHOLDER_36"},
        {37,"ACHIEVEMENT_ID_PLACEHOLDER_37"},
        {38,"ACHIEVEMENT_ID_PLACEHOLDER_38"},
        {39,"ACHIEVEMENT_ID_PLACEHOLDER_39"},
        {40,"ACHIEVEMENT_ID_PLACEHOLDER_40"},
    };

    /// <summary>
    /// Callback signature that receives the platform's success flag; _SignIn passes the flag on
    /// unchanged.
    /// </summary>
    public delegate void OnSignIn(bool result);
    private static Action<bool> fr;

    public delegate void OnScoreSend(bool result);

    public void  Awake()
    {
        // A duplicate copy removes only this component, not its GameObject. It returns before
        // DontDestroyOnLoad and activation, so only the registered instance persists and activates
        // the platform.
        if (this != SingletonMonoBehaviour<AchieveAndRankManager>.Instance)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(this.gameObject);

        // Running this in Awake activates the platform before any SignIn or report call can reach
        // Social.
        _Initialization();
    }

	// Use this for initialization
	void Start ()
    {	
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    /// <summary>
    /// サインイン(コールバックは前提の処理が終了してから実行される)
    /// </summary>
    public void SignIn(OnSignIn onSignIn)
    {
        _SignIn(onSignIn);
    }

    /// <summary>
    /// サインアウト
    /// </summary>
    public void SignOut()
    {
        _SignOut();
    }


    //リーダーボードにデータを送信する
    public void ReportScore(long score,OnScoreSend onScoreSend)
    {
        _ReportScore(score, onScoreSend);
    }

    //リーダーボードを表示する
    public void ShowLeaderBoard()
    {
        _ShowLeaderBoard();
    }

    //実績データをアップ
    public void ReportAchievement(int achieveId)
    {
        // The log line indexes ACHIEVEMENT_IDs first, so an unknown key throws here before
        // anything is sent.
        GameDataManager.Log("ID" + ACHIEVEMENT_IDs[achieveId]);
        _ReportAchievement(achieveId);
    }

    //実績の一覧を表示
    public void ShowAchieveMent()
    {
        _ShowAchieveMent();
    }

    private void _Initialization()
    {
        PlayGamesPlatform.Activate();
    }

    private void _SignIn(AchieveAndRankManager.OnSignIn onSignIn)
    {
        // Authentication completes asynchronously, and onSignIn runs only when the platform
        // reports back with true or false.
        Social.localUser.Authenticate((bool success) =>
        {
            GameDataManager.Log("login: " + success);
            onSignIn(success);
        });
    }

    /// <summary>
    /// The cast holds because _Initialization made PlayGamesPlatform the active Social platform.
    /// </summary>
    private void _SignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    private void _ReportScore(long score,AchieveAndRankManager.OnScoreSend onScoreSend)
    {
        // The score is posted to LEADERBOAD_ID, and the platform's success flag goes straight to
        // the caller's callback.
        Social.ReportScore(score, LEADERBOAD_ID, (bool success) =>
        {
            onScoreSend(success);
        });
    }

    private void _ShowLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }

    private void _ReportAchievement(int achieveId)
    {
        // Progress 100.0 unlocks the achievement fully. The result callback is empty, so callers
        // never learn whether the report succeeded.
        Social.ReportProgress(ACHIEVEMENT_IDs[achieveId], 100.0,(bool success)=> {});
    }

    private void _ShowAchieveMent()
    {
        Social.ShowAchievementsUI();
    }
}
