/*
 * Ties one saved news event record to its binding context. The base class holds both and exposes
 * the record's read flag. The season-win subclass fills the context's caption, revenue text, icon
 * and flags from the record when it is constructed. When the reward is claimed, it pays the money,
 * marks the reward received in both the context and the record, and saves.
 */
using UnityEngine;
using System;
using Sv = Server;

public class NewsEventModel
{
    protected NewsEventContext viewModel;
    protected S.NewsEvent eventData;

    public NewsEventModel(S.NewsEvent eventData, NewsEventContext viewModel)
    {
        this.viewModel = viewModel;
        this.eventData = eventData;
    }
    
    /// <summary>
    /// Reads and writes straight through to the saved record, so when NewsModel marks an event
    /// read, the stored profile data changes.
    /// </summary>
    public bool WasReadByUser
    {
        get
        {
            return eventData.wasReadByUser;
        }
        set
        {
            eventData.wasReadByUser = value;
        }
    }
}
public class NewsEventWinSeason : NewsEventModel
{
    public NewsEventWinSeason(S.NewsEvent eventData, NewsEventContext viewModel) : base(eventData, viewModel)
    {
        // The place fills the caption template and also selects the money amount. For place 2, the
        // {0} in the template becomes 2.
        int place = eventData.winSeasonEvent.place;

        string caption = Localization.instance.Get("UI_LABEL_NEWS_SEASON_WIN_CAPTION");
        caption = String.Format(caption, place);
        viewModel.Caption = caption;

        // Uses the same lookup as OnClickGetRevenue, so the displayed amount and the paid amount
        // come from one function.
        int money = LeaderModel.GetSeasonRevenueByPosition(place);
        string revenue = Localization.instance.Get("UI_LABEL_NEWS_SEASON_WIN_REVENUE");
        revenue = String.Format(revenue, money);
        viewModel.Revenue = revenue;

        viewModel.RevenueReceived = eventData.winSeasonEvent.revenueReceived;
        viewModel.ShareOnWall = true;
        viewModel.Icon = "main_btn_fg_LEADERS";
    }
    
    /// <summary>
    /// Pays the reward for the stored place, sets the received flag on both the view and the saved
    /// record, then saves the server data.
    /// </summary>
    public void OnClickGetRevenue()
    {
        if (viewModel.ShareOnWall)
        {
            RacingLog.Log("Make season result post on wall");
        }

        // The amount is recomputed from the place, not parsed from the displayed text.
        int money = LeaderModel.GetSeasonRevenueByPosition(eventData.winSeasonEvent.place);
        viewModel.RevenueReceived = true;
        eventData.winSeasonEvent.revenueReceived = true;
        Global.MoneySystem.AddReal(money);

        Global.Server.Save();
    }
}
