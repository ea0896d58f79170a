/*
 * Runs the slot game's spin loop. Awake reads the game's name and bets from its data file and sets
 * the first bet. Spin posts a spin to the server, takes the bet from the coins unless a free spin
 * is active, spins the reels, and then plays the answer's events in order as one tween sequence.
 * When the sequence ends, spinning is allowed again, and during auto spin or free spins the next
 * spin starts by itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using LitJson;

public class Game : MonoBehaviour
{
    public TextAsset dataFile;
    public string version;
    public Slots slots;

    void Awake()
    {
        JsonData data = JsonMapper.ToObject(dataFile.text);
        GameSessionData.gameName = data["name"].ToString();
        // Bets stay in file order; LocalData steps through them by value, taking the first larger
        // or the last smaller.
        GameSessionData.bets = Enumerable.Range(0, data["bets"].Count).Select(i => (long)data["bets"][i]).ToArray();
        // The starting bet is the first one in the list; setting it raises LocalData's events.
        LocalData.Bet = GameSessionData.bets[0];
        CommonView.slots = slots;
    }

    /// <summary>
    /// While the reels run this stops them; otherwise it spins when spinning is allowed.
    /// </summary>
    public void Spin()
    {
        // The same button stops running reels, so a press while the reels spin never sends a spin.
        if (slots.Spinning)
        {
            slots.Stop();
            return;
        }
        if (!LocalData.canSpin) { return; }

        // Read before the request, so whether the bet is charged follows the free-spin state at
        // the time of the press.
        bool freeSpin = LocalData.freeSpins > 0;
        Dictionary<string, string> data = new Dictionary<string, string>
        {
            { "game", GameSessionData.gameName },
            { "bet", LocalData.Bet.ToString() },
            { "feature", LocalData.featureForDev }
        };
        AppData.Post("spin", data, (answer) =>
        {
            // The dev feature is sent once and cleared after a successful spin.
            LocalData.featureForDev = "";
            if (!freeSpin)
            {
                // The coin change is made only locally: 5000 coins with a bet of 100 leaves 4900.
                LocalData.coin -= LocalData.Bet;
            }
            slots.Spin(answer["reels"], () => { Play(answer["events"]); });
        }, (error, errorInfo) =>
        {
            // A failed spin ends auto spin, so the loop does not try again.
            LocalData.isAutoSpin = false;
            ErrorHandler.Show(error, errorInfo);
        });
    }

    public void AutoSpin()
    {
        LocalData.isAutoSpin = true;
        Spin();
    }

    void Play(JsonData events)
    {
        Sequence steps = DOTween.Sequence();
        for (int i = 0; i < events.Count; i++)
        {
            steps.Append(Render(events[i]));
        }
        // Runs after every event's sequence, so the next auto or free spin waits until all
        // rendering is done.
        steps.AppendCallback(() =>
        {
            LocalData.canSpin = true;
            if (LocalData.isAutoSpin || LocalData.freeSpins > 0)
            {
                Spin();
            }
        });
    }

    static Sequence Render(JsonData theEvent)
    {
        // An unknown type gives an empty sequence, so playback carries on past it.
        switch (theEvent["type"].ToString())
        {
            case "score": return CommonView.RenderScore(theEvent);
            case "bonus_game": return CommonView.RenderBonusGame(theEvent);
            case "ad": return CommonView.RenderAd(theEvent);
            case "free_spin_begin": return CommonView.RenderFreeSpinBegin(theEvent);
            case "free_spin_end": return CommonView.RenderFreeSpinEnd(theEvent);
            case "mission_complete": return CommonView.RenderMissionComplete(theEvent);
            case "webpage": return WebPage.RenderEvent(theEvent);
            default: return DOTween.Sequence();
        }
    }
}
