/*
 * Binds the slot game's shared controls (bet, spin, auto-spin, stop, max bet and buy buttons) to
 * LocalData. Button clicks change LocalData or call the scene's Game. LocalData.onSet events for
 * bet, can_spin, free_spins, can_stop, is_auto_spin and feature_for_dev call the matching Render
 * methods, and OnDestroy removes the same handlers. Start wires the handlers first, forces
 * auto-spin off and the stop button hidden, then renders every view once. A debug input for
 * choosing a spin feature is shown only in debug builds or after the secret switch fires.
 */
using DataPersistence;
using I2.Loc;
using NumberExtension;
using Stores;
using UnityEngine;
using JALNERA;
using UnityEngine.Events;
using AccountSystem;
using UnityEngine.UI;
using System;

public class CommonUI : MonoBehaviour
{

    [SerializeField]
    private Text txtBetAmount, txtSpin, txtAutoSpin;
    [SerializeField]
    private Button btnToSpin, btnToStopAuto, btnMaxBet, btnBetIncrease, btnBetDecrease, btnStop;
    [SerializeField]
    private InputField inputDebugFeature;
    [SerializeField]
    private SecretSwitch SecretSwitch;
    [SerializeField]
    private Text txtGameVersion;

    Game theGame;

	#region Init

    void Start()
    {
        SetupUIHandlers();
        SetupDataEvents();

        // force to reset game status
        LocalData.isAutoSpin = false;
        LocalData.canStop = StopButtonState.Hidden;

        inputDebugFeature.gameObject.SetActive(Debug.isDebugBuild);

        // A Game must be in the scene, because the next lines read its dataFile and version.
        theGame = FindObjectOfType<Game>();

        Debug.Log("theGame test data: " + theGame.dataFile.text);

        txtGameVersion.text = theGame.version;

        RenderAll();
    }

    void SetupUIHandlers()
    {
        // Typed text is stored as LocalData.featureForDev. ResetSpinFeature writes that value back
        // into this field when it is set.
        inputDebugFeature.onValueChanged.AddListener((feature) =>
        {
            LocalData.featureForDev = feature;
            Debug.Log("LocalData.FeatureForDev: " + LocalData.featureForDev);
        });

        btnBetIncrease.onClick.AddListener(LocalData.IncreaseBet);
        btnBetDecrease.onClick.AddListener(LocalData.DecreaseBet);
        btnMaxBet.onClick.AddListener(LocalData.SetMaxBet);

        btnToStopAuto.onClick.AddListener(() =>
        {
            LocalData.isAutoSpin = false;
        });

        // Stop hides its own button and then calls theGame.Spin().
        btnStop.onClick.AddListener(() =>
        {
            LocalData.canStop = StopButtonState.Hidden;
            theGame.Spin();
            
        });

        Helper.FindButton("BtnBuyGem", () =>
        {
            BuyTable.Show("gem");
        });

        Helper.FindButton("BtnBuyCoin", () =>
        {
            BuyTable.Show("coin");
        });

        // Reveals the debug input even outside debug builds.
        SecretSwitch.onTrigger.AddListener(() =>
        {
            inputDebugFeature.gameObject.SetActive(true);
        });
    }

    void SetupDataEvents()
    {
        LocalData.onSet("bet").AddListener(RenderBetAmount);
        LocalData.onSet("can_spin").AddListener(RenderCanSpin);
        LocalData.onSet("free_spins").AddListener(RenderSpinButton);
        LocalData.onSet("can_stop").AddListener(RenderStopButton);
        LocalData.onSet("is_auto_spin").AddListener(RenderSpinButton);
        LocalData.onSet("feature_for_dev").AddListener(ResetSpinFeature);
    }
    void OnDestroy()
    {
        LocalData.onSet("bet").RemoveListener(RenderBetAmount);
        LocalData.onSet("can_spin").RemoveListener(RenderCanSpin);
        LocalData.onSet("free_spins").RemoveListener(RenderSpinButton);
        LocalData.onSet("can_stop").RemoveListener(RenderStopButton);
        LocalData.onSet("is_auto_spin").RemoveListener(RenderSpinButton);
        LocalData.onSet("feature_for_dev").RemoveListener(ResetSpinFeature);
    }

	#endregion

    void RenderAll()
    {
        RenderBetAmount();
        RenderCanSpin();
        RenderSpinButton();
        RenderStopButton();
    }

    void ResetSpinFeature()
    {
       	inputDebugFeature.text = LocalData.featureForDev;
    }

    void RenderBetAmount()
    {
        txtBetAmount.text = LocalData.Bet.ToThousandFormatString();
    }

    void RenderCanSpin()
    {
        btnToSpin.interactable = LocalData.canSpin;
        // btnToStopAuto's visibility follows isAutoSpin, as in RenderSpinButton.
        btnToStopAuto.interactable = LocalData.canSpin;
        btnToStopAuto.gameObject.SetActive(LocalData.isAutoSpin);

        btnMaxBet.interactable = LocalData.canSpin;

    }

    void RenderSpinButton()
    {
        if(LocalData.freeSpins>0){
            // With 5 free spins, both labels show the localized "freespin_btn_txt" text with {N}
            // replaced by 5.
            txtSpin.text = ScriptLocalization.Get("freespin_btn_txt").Replace("{N}", LocalData.freeSpins.ToString());
            txtAutoSpin.text = ScriptLocalization.Get("freespin_btn_txt").Replace("{N}", LocalData.freeSpins.ToString());
        }else
        {
            txtSpin.text = ScriptLocalization.Get("spin");
            txtAutoSpin.text = ScriptLocalization.Get("auto");
        }

        bool isAutoSpin = LocalData.isAutoSpin;
        Debug.Log("LocalData.isAutoSpin: " + isAutoSpin);


        // Exactly one of the spin and stop-auto buttons is active, chosen by isAutoSpin.
        btnToSpin.gameObject.SetActive(!isAutoSpin);
        btnToStopAuto.gameObject.SetActive(isAutoSpin);
    }

    void RenderStopButton()
    {
        if (Debug.isDebugBuild)
            Debug.Log("LocalData.canStop -> " + LocalData.canStop + "|" + Time.time);
        // Enabled also makes the spin button non-interactable. Hidden and Disabled leave it
        // untouched, so it changes again only through RenderCanSpin.
        switch (LocalData.canStop)
        {
            case StopButtonState.Hidden:
                btnStop.gameObject.SetActive(false);
                break;
            case StopButtonState.Enabled:
                btnStop.gameObject.SetActive(true);
                btnStop.interactable = true;

                btnToSpin.interactable = false;
                break;
            case StopButtonState.Disabled:
                btnStop.gameObject.SetActive(true);
                btnStop.interactable = false;
                break;
        }

    }
}
