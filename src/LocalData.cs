/*
 * Holds the lobby's live state and raises events on every set, so views can refresh for one key or
 * on any change. Load fills coin and free spins from the account record. The bet helpers move Bet
 * along GameSessionData.bets, which Game.Awake has to fill first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using DataPersistence;

/// <summary>
/// The lobby's live values. Each set raises onSet(key) and then OnSet, even when the value is unchanged.
/// </summary>
public static class LocalData
{
    static Dictionary<string, UnityEvent> _events = new Dictionary<string, UnityEvent>();

    public static UnityEvent OnSet = new UnityEvent();

    /// <summary>
    /// Creates each key's event on first request, so listeners can subscribe before the value is
    /// ever set.
    /// </summary>
    public static UnityEvent onSet(string key)
    {
        if (!_events.ContainsKey(key))
        {
            _events[key] = new UnityEvent();
        }
        return _events[key];
    }

    /// <summary>
    /// The field is written before the events fire, so listeners read the new value through the
    /// property.
    /// </summary>
    static void Set<T>(ref T field, T value, string key)
    {
        field = value;
        onSet(key).Invoke();
        OnSet.Invoke();
    }

    static long _coin, _gem, _bet;
    static int _freeSpins;
    /// <summary>
    /// canSpin starts true so that the first spin is allowed.
    /// </summary>
    static bool _canSpin = true, _isAutoSpin;
    static StopButtonState _canStop;
    static string _featureForDev = "";

    public static long coin { get { return _coin; } set { Set(ref _coin, value, "coin"); } }
    public static long gem { get { return _gem; } set { Set(ref _gem, value, "gem"); } }
    public static long Bet { get { return _bet; } set { Set(ref _bet, value, "bet"); } }
    public static bool canSpin { get { return _canSpin; } set { Set(ref _canSpin, value, "can_spin"); } }
    public static int freeSpins { get { return _freeSpins; } set { Set(ref _freeSpins, value, "free_spins"); } }
    public static StopButtonState canStop { get { return _canStop; } set { Set(ref _canStop, value, "can_stop"); } }
    public static bool isAutoSpin { get { return _isAutoSpin; } set { Set(ref _isAutoSpin, value, "is_auto_spin"); } }
    public static string featureForDev { get { return _featureForDev; } set { Set(ref _featureForDev, value, "feature_for_dev"); } }

    /// <summary>
    /// Steps through the game's bet list and stays at its ends.
    /// </summary>
    public static void IncreaseBet()
    {
        // With bets 100, 200, 500 and Bet 200 this gives 500; from 500 nothing is larger, so the
        // bet stays at the last value, 500.
        Bet = GameSessionData.bets.FirstOrDefault(b => b > Bet, GameSessionData.bets.Last());
    }

    public static void DecreaseBet()
    {
        // A bet that is not in the list moves to the nearest one below it, or to the first if none
        // is below.
        Bet = GameSessionData.bets.LastOrDefault(b => b < Bet, GameSessionData.bets.First());
    }

    public static void SetMaxBet()
    {
        Bet = GameSessionData.bets.Last();
    }

    public static void Load()
    {
        // Needs an account record, so it must run after a server answer has stored the account.
        coin = SingletonRecordData<AccountRecord>.record.GetLong("coin");
        freeSpins = AccountRecord.GetInteger("free_spins");
    }
}
