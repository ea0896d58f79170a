/*
 * Static builders that turn a spin event (JsonData) into a DOTween Sequence of UI, audio and data
 * steps. Most steps are callbacks, so LocalData reloads, window calls and sounds run only when the
 * sequence reaches them. Values read from the event, such as win, times and total_win, are read
 * when the sequence is built. The slots field must be assigned before RenderFreeSpinBegin handles
 * an event with "scatters".
 */
using DG.Tweening;
using Stores;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using NumberExtension;
using LitJson;
using MyExtension;
using System;
using AccountSystem;

public static class CommonView
{
    public static Slots slots;
    public static Sequence RenderBonusGame(JsonData theEvent)
    {
        Debug.Log("bonus game data => " + theEvent.ToJson());
        Sequence sequence = DOTween.Sequence();
        // Spinning is disabled for the whole bonus. The steps are a 0.3 s pause, the begin window,
        // 2 s, the bonus steps from BonusGame and another 0.3 s, and then canSpin is restored.
        sequence.AppendCallback(() =>
        {
            LocalData.canSpin = false;
        });
        sequence.AppendInterval(0.3f);
        sequence.AppendCallback(() =>
        {
            LastWinWindow.Show(ScriptLocalization.Get("bonus_game_begin"));
        });
        sequence.AppendInterval(2);

        sequence = BonusGame.Select_And_Render(sequence, theEvent);

        sequence.AppendInterval(0.3f);
        sequence.AppendCallback(() =>
        {
            LocalData.canSpin = true;
        });

        return sequence;
    }

    public static Sequence RenderAd(JsonData theEvent)
    {
        Sequence steps = DOTween.Sequence();
        steps.AppendCallback(() =>
        {
            Debug.Log("Show Ad IsReady:" + UnityEngine.Advertisements.Advertisement.IsReady());
            // Readiness is checked when the step runs. If no ad is ready, nothing happens and
            // auto-spin stays as it was.
            if (UnityEngine.Advertisements.Advertisement.IsReady())
            {
                LocalData.isAutoSpin = false;
                UnityEngine.Advertisements.Advertisement.Show();
            }
        });
        return steps;
    }

    public static Sequence RenderScore(JsonData theEvent)
    {
        if (Debug.isDebugBuild) Debug.Log("score event: " + theEvent.ToJson());
        long win = theEvent["win"].ToLong();
        string winType = theEvent["win_type"].ToString();

        Sequence steps = DOTween.Sequence();
        // "big" and "mega" add their SuperWin animation before the sound and data reload. Any
        // other win_type adds no animation.
        if (winType == "big")
        {
            steps.Append(SuperWin.ShowBig(win));
        }

        if (winType == "mega")
        {
            steps.Append(SuperWin.ShowMega(win));
        }

        if (win > 0)
        {
            steps.AppendCallback(() =>
            {
                MasterAudio.FireCustomEvent("last_win", Vector3.zero);
            });
        }

        // After any win animation, this reloads LocalData and copies the "gems" integer from
        // AccountRecord into LocalData.gem. A 0.1 s wait follows.
        steps.AppendCallback(() =>
        {
            LocalData.Load();
            LocalData.gem = AccountRecord.GetInteger("gems");
			if(Debug.isDebugBuild)
                Debug.Log("render score: "+Time.time);
        });

		float waitingResultDelay = 0.1f;
        steps.AppendInterval(waitingResultDelay);

        return steps;
    }

    public static Sequence RenderFreeSpinBegin(JsonData theEvent)
    {
        // The count is kept as text and inserted into the localized message at {N}.
        string spins = theEvent["times"].ToString();

        Sequence steps = DOTween.Sequence();
        if(theEvent.ContainsKey("scatters"))
        {
            steps.AppendCallback(() =>
            {
                slots.RenderLineWin(theEvent["scatters"]);
            });
        }
        steps.AppendCallback(() =>
        {
            LocalData.Load();
        });
        steps.AppendCallback(() =>
        {
            MasterAudio.FireCustomEvent("freespin_start", Vector3.zero);
        });
        steps.Append(LastWinWindow.Show(ScriptLocalization.Get("free_spin_begin").Replace("{N}", spins)));
        return steps;
    }

    public static Sequence RenderFreeSpinEnd(JsonData theEvent)
    {

        Debug.Log("free spin end: "+theEvent.ToJson());
        long totalWin = theEvent["total_win"].ToLong();
        Debug.Log("total_win: " + totalWin);
        string title = ScriptLocalization.Get("free_spin_win").Replace("{AMOUNT}", totalWin.ToThousandFormatString());
        Debug.Log("title: " + title);
        Sequence steps = DOTween.Sequence();
        steps.AppendCallback(() =>
        {
            LocalData.Load();
            // Resets both view models' type values to 0 before the total-win window.
            DragonViewModel.Instance.SetInt("dragon_type", 0);
            FiveFrogsViewModel.Instance.SetInt("frog_type", 0);
        });
        steps.Append(LastWinWindow.Show(title));
        steps.AppendCallback(() =>
        {
            MasterAudio.FireCustomEvent("normal_spin", Vector3.zero);
        });
        return steps;
    }

    public static Sequence RenderMissionComplete(JsonData data)
    {
        Sequence steps = DOTween.Sequence();

        // The OK handler reloads data, fetches and shows this game's rank, then calls
        // steps.Play(), so the sequence continues only after the dialog is confirmed.
        steps.AppendCallbackAndPause(() =>
        {
            MasterAudio.FireCustomEvent("celebrate", Vector3.zero);
            DialogBox.Show(ScriptLocalization.Get("mission_complete_title"), ScriptLocalization.Get("mission_complete_description"), ScriptLocalization.Get("ok"), () =>
            {
                LocalData.Load();
                RankData.Fetch(GameSessionData.gameName);
                RankWindow.Show(GameSessionData.gameName, "rank_this_game");
                steps.Play();
            });
        });

        return steps;
    }
}
