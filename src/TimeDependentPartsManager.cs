/*
 * Tracks owned tuning parts per car that wait on a timer, and once a second checks which ones are
 * due. A due part leaves the list and goes to ProcessPart, and its info is shown through ShowInfo.
 * If the info cannot be shown yet, it is queued in delayedParts until the active screen allows
 * info and no info window is open. The timing test, the processing and the display are virtual and
 * do nothing here. Checks pause during races: the race start event disables the component and
 * OnMenuStart enables it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TimeDependentPartsManager : MonoBehaviour
{
    public Action<S.TuningCat> OnElementAdd;
    public Action<S.TuningCat> OnElementRemove;
    public Action OnListCleared;
    protected Dictionary<S.Car, List<S.TuningElementData>> elementsInList = new Dictionary<S.Car, List<S.TuningElementData>>();

    protected List<KeyValuePair<S.Car, S.TuningElementData>> delayedParts = new List<KeyValuePair<S.Car, S.TuningElementData>>();
    protected bool isInited = false;
    private float updateTime = 1.0f;
    private float timePassed = 0;

    protected OkPopupWindow infoWindow;

    private void Awake()
    {
        MatchMaking matchMaking = GetComponent<MatchMaking>();
        // Requires a MatchMaking component on the same object.
        matchMaking.onRaceStart += OnRaceStart;
    }

    private void Start()
    {
        Global.CallAfterInit(Init);
    }

    public virtual void Init()
    {
        // Repeat calls do nothing; until the first call, Update returns at once.
        if (isInited) return;

        isInited = true;
    }

    /// <summary>
    /// Every updateTime seconds, each listed part whose time has passed leaves the list, is
    /// processed and reported; infos that could not be shown before are tried again.
    /// </summary>
    private void Update()
    {
        if (!isInited) return;

        timePassed += Time.deltaTime;
        if (timePassed < updateTime) return;
        // The counter is reset to zero rather than reduced by updateTime, so leftover time is
        // dropped.
        timePassed = 0;

        // Loops over a copy because TryShowInfo removes shown entries from delayedParts.
        foreach (KeyValuePair<S.Car, S.TuningElementData> element in delayedParts.ToList())
        {
            TryShowInfo(element);
        }

        foreach (KeyValuePair<S.Car, List<S.TuningElementData>> pair in elementsInList.ToList())
        {
            // Loops over a copy because due elements are removed here; a car's list may end up
            // empty, but its key stays.
            foreach (S.TuningElementData element in pair.Value.ToList())
            {
                if (IsElementTimePassed(element))
                {
                    pair.Value.Remove(element);
                    if (OnElementRemove != null)
                    {
                        OnElementRemove(element.category);
                    }
                    ProcessPart(pair.Key, element);
                    TryShowInfo(new KeyValuePair<S.Car, S.TuningElementData>(pair.Key, element));
                }
            }
        }
    }

    public Dictionary<S.Car, List<S.TuningElementData>> ElementsInList
    {
        get { return elementsInList; }
    }

    void OnRaceStart()
    {
        enabled = false;
    }

    public void OnMenuStart()
    {
        enabled = true;
    }

    /// <summary>
    /// Tracks the car's owned entry for the part, so later changes to its timestamps are seen.
    /// </summary>
    public void AddToList(S.Car car, S.TuningCat partType)
    {
        // Stores the car's own owned-part object, the first found with this category; there is no
        // duplicate check, so repeated calls add it again.
        S.TuningElementData element = car.ownedParts.Find(part => part.category == partType);
        if (element == null)
        {
            RacingLog.LogError("Can't find " + partType + " in owned parts of " + car.model);
            return;
        }
        if (!elementsInList.ContainsKey(car))
        {
            elementsInList[car] = new List<S.TuningElementData>();
        }
        elementsInList[car].Add(element);
        if (OnElementAdd != null)
        {
            OnElementAdd(partType);
        }
    }

    /// <summary>
    /// Matches by model, so any listed car of that model with the part counts.
    /// </summary>
    public bool IsPartInList(S.CarModel mdl, S.TuningCat partType)
    {
        Dictionary<S.Car, List<S.TuningElementData>>.KeyCollection cars = elementsInList.Keys;
        foreach (S.Car car in cars)
        {
            if (car.model == mdl)
                foreach (S.TuningElementData part in elementsInList[car])
                    if (part.category == partType)
                        return true;
        }

        return false;
    }

    protected virtual void ProcessPart(S.Car curCar, S.TuningElementData element)
    {
    }


    /// <summary>
    /// Clearing infoWindow lets the next pass show a queued info.
    /// </summary>
    protected void OnInfoWindowClosed()
    {
        Log("Delivery window nulled");
        infoWindow = null;
    }

    private void TryShowInfo(KeyValuePair<S.Car, S.TuningElementData> element)
    {
        // Without a ScreensManager the info is neither shown nor queued.
        if (ScreensManager.instance != null)
        {
            CustomPanelManager screen = ScreensManager.instance.GetActiveScreen();
            if (screen != null && screen.isAllowToShowInfo && infoWindow == null)
            {
                ShowInfo(element);
                // Remove does nothing for entries that were never queued.
                delayedParts.Remove(element);
            }
            else if (!delayedParts.Contains(element))
            {
                // KeyValuePair compares both the car and the element, so the same pair is queued
                // only once.
                Log("Info for " + element.Value.category + " delayed");
                delayedParts.Add(element);
            }
        }
    }

    protected virtual void ShowInfo(KeyValuePair<S.Car, S.TuningElementData> element)
    {
    }


    private void Log(string msg)
    {
        if (Global.instance.isShopDebugEnabled)
            RacingLog.Log(msg);
    }

    /// <summary>
    /// This version never reports a part as due, so nothing leaves the list unless a derived class
    /// overrides it.
    /// </summary>
    protected virtual bool IsElementTimePassed(S.TuningElementData element)
    {
        return false;
    }
}
