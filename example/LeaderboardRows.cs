// The leaderboard rows view placed in the menu's leaderboards dialog.
using SylaVio;
using UnityEngine;

public static class LeaderboardRows
{
    public static void Place(Transform dialog)
    {
        // The view starts on the BeardyCameTheBottle board, and its rows container is a child of
        // the view itself.
        LeaderBoardView view = Make.Add<LeaderBoardView>("LeaderBoardView", dialog);
        view.leaderboard = LeaderboardType.BeardyCameTheBottle;
        view.container = Make.Object("rows", view.transform).transform;

        // Row template with rank, title and value labels, which the view receives as rowObject.
        LeaderBoardItemPresenter row = Make.Add<LeaderBoardItemPresenter>("row");
        row.rank = Make.Label("rank", row.transform);
        row.title = Make.Label("title", row.transform);
        row.value = Make.Label("value", row.transform);
        view.rowObject = Engine.Asset(row.gameObject);
    }
}
