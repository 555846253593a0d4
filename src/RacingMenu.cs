/*
 * Race selection menu for network play. Once matchmaking reports the track list, it makes one
 * RaceButton per race state, places each at the next entry of iconPositions, and removes the
 * loading logo. Each frame, the buttons' vote counts are refreshed from the race states at the
 * same index. Pressing a button checks only that button and selects its race in matchmaking.
 * Showing the menu reconnects and hides buttonsToHide; hiding restores them, destroys the race
 * buttons and cancels the game.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

using S;
using AssemblyCSharp;

/// <summary>
/// Manage race menu.
/// </summary>
public class RacingMenu : Photon.MonoBehaviour
{
    public Action OnMenuShow, OnMenuHide;
    
    public List<Vector2> iconPositions = new List<Vector2>();
    /// <summary>
    /// Points to the next unused entry of iconPositions; it resets to 0 on hide, along with the
    /// buttons it placed.
    /// </summary>
    private int iconPositionFreeIndex;
    
    public RaceButton raceButtonPrototype;
    public Transform raceButtonsParent;
    public UIWindow raceButtonsWindow;

    public GameObject[] buttonsToHide;
    public Transform loadingIndicatorPosition;
    public GameObject loadingLogoPrefab;

    List<RaceButton> raceButtons = new List<RaceButton>();

    private MatchMaking matchMaking;
    GameObject loadingLogo;

    void Awake()
    {
        loadingLogo = Instantiate(loadingLogoPrefab) as GameObject;
        var tr = loadingLogo.transform;
        tr.parent = loadingIndicatorPosition;
        tr.localPosition = Vector3.zero;
        tr.localScale = Vector3.one;

        matchMaking = Global.MatchMaking;
        matchMaking.onTrackListReady += MakeRaceButtons;
    }

    void OnDestroy()
    {
        matchMaking.onTrackListReady -= MakeRaceButtons;

        for (int i = 0; i < raceButtons.Count; i++)
        {
            raceButtons[i].OnPressButton -= ShowRaceInfo;
        }
    }

    void OnShow()
    {
        matchMaking.ReconnectToGame();
        ToggleButtons(false);
        ActionsUtil.TryCall(OnMenuShow);
    }

    void OnHide()
    {
        ToggleButtons(true);
        iconPositionFreeIndex = 0;
        for (int i = 0; i < raceButtons.Count; i++)
        {
            raceButtons[i].OnPressButton -= ShowRaceInfo;
            Destroy(raceButtons[i].gameObject);
        }
        raceButtons.Clear();
        matchMaking.CancelGame();
        ActionsUtil.TryCall(OnMenuHide);
    }

    void Update()
    {
        List<RaceState> raceStates = matchMaking.raceStates;
        // The loop stops at the shorter of the two lists, so states and buttons are paired by
        // position.
        for (int i = 0; i < raceStates.Count && i < raceButtons.Count; i++)
        {
            // update vote count every frame
            RaceButton raceButton = raceButtons[i];
            raceButton.VotesCurrent = raceStates[i].voters.Count;
            raceButton.VotesTotal = matchMaking.PlayerCount;
        }
    }

    void MakeRaceButtons()
    {
        List<RaceState> raceStates = matchMaking.raceStates;
        foreach (RaceState raceState in raceStates)
        {
            // Single throws unless exactly one entry of RaceData has the race's id.
            var raceData = GameSettings.instance.RaceData.Single(x => x.id == raceState.raceId);
            var raceButton = (RaceButton)Instantiate(raceButtonPrototype);
            raceButton.transform.parent = raceButtonsParent;
            raceButton.transform.localScale = Vector3.one;
            raceButton.RaceData = raceData;
            raceButton.checkbox.startsChecked = false;
            raceButton.OnPressButton += ShowRaceInfo;
            
            UIWindowAnchor anchor = raceButton.GetComponent<UIWindowAnchor>();
            anchor.uiWindow = raceButtonsWindow;
            // Each new button takes the next position, so iconPositions needs at least as many
            // entries as there are race states.
            anchor.relativeOffset = iconPositions[iconPositionFreeIndex++];
            
            raceButtons.Add(raceButton);
        }
        // The logo is removed once the buttons exist; Awake created it.
        Destroy(loadingLogo);
    }

    void ShowRaceInfo(RaceData raceData)
    {
        for (int i = 0; i < raceButtons.Count; i++)
        {
            // Reference comparison checks the button holding this RaceData and unchecks the rest.
            raceButtons[i].Checked = (raceButtons[i].RaceData == raceData);
        }
        matchMaking.SelectRace(raceData.id);
    }

    void ToggleButtons(bool isOn)
    {
        foreach (var button in buttonsToHide)
        {
            button.SetActive(isOn);
        }
    }
}
