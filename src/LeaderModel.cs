/*
 * Drives the leaderboard screen. It fills the shared LeaderContext with track entries. Then, for
 * the current-season, all-time or per-track page, it sends two server requests: one for the top
 * rows and one for the player's own position. Each Show method sets page and topRequest before
 * sending, and OnResponseExpTop uses both to choose which list to refill and to drop replies to
 * earlier requests. Player ids in received rows are later replaced by clamped social-network names
 * through asynchronous lookups, while toggling friends-only or choosing a track re-runs the shown
 * page and a coroutine refreshes season timing every second.
 */
using System.Collections;
using System.Linq;
using EZData;
using S;
using UnityEngine;


public class LeaderModel : MonoBehaviour
{
    /// <summary>
    /// Upper bound passed to GetClampedFullName when a player id is replaced by a display name.
    /// </summary>
    private const int maxPlayerNameSymbols = 26;
    
    /// <summary>
    /// Floor for a season prize: GetSeasonRevenueByPosition never returns less than this, even for
    /// a place with no prize entry.
    /// </summary>
    public const int MinSeasonRevenue = 5;
    /// <summary>
    /// Row count asked for in every top request, which always starts at row 0, so each request asks
    /// for the first 50 rows.
    /// </summary>
    private static int ROWS_COUNT = 50;
    
    /// <summary>
    /// Shared binding context; Init takes it from the main menu context and points its model back
    /// at this component.
    /// </summary>
    private LeaderContext viewModel;
    
    /// <summary>
    /// Friend uids plus the owner's own uid, built once in Init and copied into the friends list of
    /// every request.
    /// </summary>
    private System.Collections.Generic.List<string> friendIds;
    /// <summary>
    /// Page chosen by the last Show call; OnResponseExpTop and the revenue rule both read it.
    /// </summary>
    private LeaderBoardPage page;
    // The last top-list request sent; a reply to an earlier one is dropped.
    private object topRequest;
    private SeasonsModel seasonsModel;
    
    private void Start()
    {
        // Init needs Global's social network, settings and server, so it waits until Global
        // reports that it has initialised.
        Global.CallAfterInit(Init);
    }

    private void Init()
    {
        seasonsModel = Global.SeasonsModel;
        
        // Relies on MainMenuViewModel.Awake having already created the menu context and its
        // Leaders section.
        viewModel = MainMenuViewModel.instance.Context.Leaders;
        viewModel.model = this;

        viewModel.OnlyFriendsProperty.OnChange += OnSetOnlyFriends;

        friendIds = Global.SocialNetwork.Friends.Select(friend => friend.uid).ToList();
        // Appending the owner's uid means the player's own id goes out with the friends' ids in
        // every request.
        friendIds.Add(Global.SocialNetwork.Owner.uid);

        // One track entry per race in the settings; Id keeps the scene name, which is later sent
        // as the track name.
        foreach (var track in GameSettings.instance.RaceData)
        {
            viewModel.TrackList.Add(new LeaderTrackContext
            {
                Icon = track.iconName,
                Name = Localization.instance.Get("UI_LABEL_TRACK_" + track.sceneName),
                Id = track.sceneName
            });
        }

        viewModel.TrackList.OnSelectionChange += OnChangeSelectedTrack;
        // ShowTrackRecords reads SelectedTrack.Id, so a track must be selected before the track
        // page can be requested.
        viewModel.TrackList.SelectItem(0);
        
        // The season page is the first page requested.
        ShowCurrentSeason();
        
        StartCoroutine(UpdateTimer());
    }

    private void OnDestroy()
    {
        // viewModel is still null if the object is destroyed before Init ran, and then there is
        // nothing to unsubscribe.
        if (viewModel != null)
        {
            viewModel.OnlyFriendsProperty.OnChange -= OnSetOnlyFriends;
            viewModel.TrackList.OnSelectionChange -= OnChangeSelectedTrack;
        }
    }

    private IEnumerator UpdateTimer()
    {
        while (true)
        {
            // The timing fields belong only to the season page, so other pages leave them
            // untouched.
            if (page == LeaderBoardPage.CURRENT_SEASON)
            {
                viewModel.SeasonProgress = seasonsModel.SeasonCompleteCoeff;
                viewModel.TimeRemain = TimeUtils.FormatRemainingTime(seasonsModel.TimeRemainToSeasonEnd);
                viewModel.TimeRemainDesc = UIHelper.GetLocal("UI_LEADERBOARD_SEASON_REMAIN");
            }

            yield return new WaitForSeconds(1f);
        }
    }

    private void OnChangeSelectedTrack()
    {
        for (var i = 0; i < viewModel.TrackList.Count; i++)
        {
            var item = viewModel.TrackList.GetItem(i);
            // Sets the flag on the selected entry alone and clears it on every other entry.
            item.Selected = viewModel.TrackList.SelectedItem == item;
        }

        viewModel.SelectedTrack = viewModel.TrackList.SelectedItem;

        // Other pages ignore track changes; the new track is used the next time the track page is
        // shown.
        if (page == LeaderBoardPage.TRACK_RECORDS)
        {
            ShowTrackRecords();
        }
    }

    private void HideAll()
    {
        viewModel.IsPageCurrentSeason = false;
        viewModel.IsPageAllTime = false;
        viewModel.IsPageTrackRecords = false;
    }

    private void ShowLoading()
    {
        // Hides every page until a top-list reply is accepted. Only the track record is cleared;
        // the season and all-time player records stay until a new reply replaces them.
        HideAll();
        viewModel.IsInLoading = true;
        viewModel.PlayerTrackRecord = null;
    }

    public void ShowCurrentSeason()
    {
        page = LeaderBoardPage.CURRENT_SEASON;

        // DefaultRequest builds a new object on each call, so each request has its own identity
        // for the topRequest comparison.
        var rawRequest = DefaultRequest;
        rawRequest.season = seasonsModel.CurrentSeasonNumber;
        rawRequest.onlySeason = true;
        // Assigned before sending, so only this request's reply is accepted by OnResponseExpTop.
        topRequest = rawRequest;
        Global.Server.GenericRequest<RequestExpTop, ResponseExpTop>("requestexptopall", rawRequest, response => OnResponseExpTop(response, rawRequest));

        // The position query is sent alongside the top list, and its reply is not compared with
        // topRequest.
        var whereRequest = new RequestPlayerPositionInSeasonTop();
        whereRequest.friends.AddRange(friendIds);
        whereRequest.onlyFriends = viewModel.OnlyFriends;
        whereRequest.season = seasonsModel.CurrentSeasonNumber;
        Global.Server.GenericRequest<RequestPlayerPositionInSeasonTop, ResponseExpTop>("getpositioninseasontop",
            whereRequest, OnResponsePlayerInSeasonTop);

        ShowLoading();
    }

    private void OnResponsePlayerInSeasonTop(ResponseExpTop response)
    {
        if (response.rows.Count > 0)
        {
            // The cast keeps the server rank as RowNumber, and that rank then decides the player's
            // prize on this page.
            viewModel.PlayerSeasonRecord = (LeaderRecordContext) response.rows[0];
            viewModel.PlayerSeasonRecord.Revenue = GetSeasonRevenueOnCurrentPage(viewModel.PlayerSeasonRecord.RowNumber);

            TranslateName(response.rows[0], viewModel.PlayerSeasonRecord);
        }
    }

    public void ShowAllTime()
    {
        page = LeaderBoardPage.ALL_TIME;

        // Same request as the season page, but with no season number and with onlySeason off.
        var rawRequest = DefaultRequest;
        rawRequest.onlySeason = false;
        topRequest = rawRequest;
        Global.Server.GenericRequest<RequestExpTop, ResponseExpTop>("requestexptopall", rawRequest, response => OnResponseExpTop(response, rawRequest));

        var whereRequest = new RequestPlayerPositionInAllTimeTop();
        whereRequest.friends.AddRange(friendIds);
        whereRequest.onlyFriends = viewModel.OnlyFriends;
        Global.Server.GenericRequest<RequestPlayerPositionInAllTimeTop, ResponseExpTop>("getpositioninalltimetop",
            whereRequest, OnResponsePlayerPositionInAllTimeTop);

        ShowLoading();
    }

    private void OnResponsePlayerPositionInAllTimeTop(ResponseExpTop response)
    {
        if (response.rows.Count > 0)
        {
            viewModel.PlayerAllTimeRecord = (LeaderRecordContext) response.rows[0];

            TranslateName(response.rows[0], viewModel.PlayerAllTimeRecord);
        }
    }

    public void ShowTrackRecords()
    {
        page = LeaderBoardPage.TRACK_RECORDS;

        var rawRequest = new RequestTrackRecords
        {
            trackName = viewModel.SelectedTrack.Id,
            firstRow = 0,
            rowsCount = ROWS_COUNT
        };
        rawRequest.friends.AddRange(friendIds);
        rawRequest.onlyFriends = viewModel.OnlyFriends;
        // Track requests use their own request type, but their top reply is still matched through
        // topRequest.
        topRequest = rawRequest;
        Global.Server.GenericRequest<RequestTrackRecords, ResponseExpTop>("requesttracktop", rawRequest,
            response => OnResponseExpTop(response, rawRequest));

        var whereRequest = new RequestPlayerPositionInTrackTop();
        whereRequest.friends.AddRange(friendIds);
        whereRequest.onlyFriends = viewModel.OnlyFriends;
        whereRequest.trackName = viewModel.SelectedTrack.Id;
        Global.Server.GenericRequest<RequestPlayerPositionInTrackTop, ResponseExpTop>("getpositionintracktop",
            whereRequest,
            OnResponsePlayerPositionInTrackTop);

        ShowLoading();
    }

    private void OnResponsePlayerPositionInTrackTop(ResponseExpTop response)
    {
        if (response.rows.Count > 0)
        {
            viewModel.PlayerTrackRecord = (LeaderRecordContext) response.rows[0];
            TranslateName(response.rows[0], viewModel.PlayerTrackRecord);
        }
    }

    private void OnResponseExpTop(ResponseExpTop response, object request)
    {
        // A reply that arrives after the user switched pages is not the shown list's: the newly
        // shown page's own reply fills it.
        if (request != topRequest)
        {
            return;
        }

        // Only an accepted reply ends loading; HideAll clears the page flags so that exactly one
        // is set below.
        viewModel.IsInLoading = false;
        HideAll();

        Collection<LeaderRecordContext> list = null;
        switch (page)
        {
            case LeaderBoardPage.CURRENT_SEASON:
                viewModel.IsPageCurrentSeason = true;
                list = viewModel.CurrentSeasonRecords;
                break;
            case LeaderBoardPage.ALL_TIME:
                viewModel.IsPageAllTime = true;
                list = viewModel.AllTimeRecords;
                break;
            // Any page that is neither the season page nor the all-time page is shown as track
            // records.
            default:
                viewModel.IsPageTrackRecords = true;
                list = viewModel.TrackRecords;
                break;
        }

        // The list is rebuilt from scratch on each accepted reply.
        list.Clear();

        for (int i = 0; i < response.rows.Count; i++)
        {
            var bigRow = response.rows[i];
            var smallRow = (LeaderRecordContext) bigRow;
            // Row numbers follow reply order and replace the server rank set by the cast, so the
            // third row gets RowNumber 3.
            smallRow.RowNumber = i + 1;
            // On the season page with friends-only off, row 1 gets its place prize; on every other
            // page or view, Revenue is 0.
            smallRow.Revenue = GetSeasonRevenueOnCurrentPage(smallRow.RowNumber);
            list.Add(smallRow);
        }

        // Names arrive later; until then each row shows its player id.
        TranslateNames(response.rows, list);
    }

    private int GetSeasonRevenueOnCurrentPage(int position)
    {
        // Prizes apply only to the season page with friends-only off; for example, position 3 on
        // the all-time page yields 0.
        if (page == LeaderBoardPage.CURRENT_SEASON && !viewModel.OnlyFriends)
        {
            return GetSeasonRevenueByPosition(position);
        }

        return 0;
    }

    public static int GetSeasonRevenueByPosition(int position)
    {
        // Takes the real value of the first prize entry whose place matches; with no match,
        // FirstOrDefault gives 0.
        int revenue = GameSettings.instance.SeasonsPrizes.Where(prizeData => prizeData.place == position)
            .Select(prizeData => prizeData.real).FirstOrDefault();
        // Worked example: a place whose entry has real 100 gives 100, and a place with no entry
        // gives max(0, 5) = 5.
        revenue = Mathf.Max(revenue, MinSeasonRevenue);
        return revenue;
    }

    private void TranslateName(S.ResponseExpTopRow row, LeaderRecordContext viewModel)
    {
        // The callback runs when the lookup finishes; an empty result leaves the id shown.
        Global.SocialNetwork.GetUsers(new[] {row.playerId}, socialUserList =>
        {
            if (socialUserList.Count > 0)
            {
                var user = socialUserList[0];
                // From here on PlayerId holds the display name, not the id.
                viewModel.PlayerId = user.GetClampedFullName(maxPlayerNameSymbols);
            }
        });
    }

    private void TranslateNames(System.Collections.Generic.List<ResponseExpTopRow> rows,
        EZData.Collection<LeaderRecordContext> currentList)
    {
        // A single lookup covers every row of the reply.
        var ids = rows.Select(user => user.playerId);
        Global.SocialNetwork.GetUsers(ids.ToArray(), socialUserList =>
        {
            foreach (var user in socialUserList)
            {
                // Each user renames the first row whose PlayerId still equals its uid; rows
                // already renamed no longer match.
                for (int i = 0; i < currentList.Count; i++)
                {
                    var viewModel = currentList.GetItem(i);
                    if (viewModel.PlayerId == user.uid)
                    {
                        viewModel.PlayerId = user.GetClampedFullName(maxPlayerNameSymbols);
                        break;
                    }
                }
            }
        });
    }

    private void OnSetOnlyFriends()
    {
        // Re-requests whichever page is flagged as shown, so the new friends-only value goes into
        // fresh requests.
        if (viewModel.IsPageCurrentSeason)
        {
            ShowCurrentSeason();
        }
        else if (viewModel.IsPageAllTime)
        {
            ShowAllTime();
        }
        else
        {
            ShowTrackRecords();
        }
    }

    /// <summary>
    /// Builds a fresh season-style top request on each call, with the first 50 rows, the friends
    /// list and the current friends-only flag.
    /// </summary>
    private RequestExpTop DefaultRequest
    {
        get
        {
            var rawRequest = new RequestExpTop();
            rawRequest.friends.AddRange(friendIds);
            rawRequest.firstRow = 0;
            rawRequest.rowsCount = ROWS_COUNT;
            rawRequest.onlyFriends = viewModel.OnlyFriends;
            // ShowAllTime turns this off, and ShowCurrentSeason adds the season number.
            rawRequest.onlySeason = true;
            return rawRequest;
        }
    }
}
