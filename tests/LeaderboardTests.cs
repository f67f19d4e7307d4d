/*
 * Checks that the leaderboard is filled from seeded server scores after a Facebook sign-in, and
 * that a later sign-in still opens it after an earlier one timed out. Rows flattens the board's
 * row objects into "rank name score" strings in child order. The first test also covers the MyRank
 * message or popup and clearing the rows on going back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LeaderboardTests : World
{
	static List<string> Rows (LeaderBoardUIManager board)
	{
		List<string> rows = new List<string> ();
		foreach (Transform row in board.leaderboardContent.transform) {
			LeadboardPrefabController r = row.GetComponent<LeadboardPrefabController> ();
			rows.Add (r.rankText.text + " " + r.nameText.text + " " + r.scoreText.text);
		}
		return rows;
	}

	[Fact]
	public void SignedInTheBoardShowsOneRowPerScoreInRankOrderAndMyRank ()
	{
		GameServer gs = StartServer ();
		gs.Seed ("11", "Ann", 300);
		gs.Seed ("12", "Bob", 500);
		gs.Seed ("13", "Cid", 100);
		FB.LogInWithReadPermissions ();
		MainMenuUIManager menu = MenuScreens.Load ();
		LeaderBoardUIManager board = menu.leaderboardScreen.GetComponent<LeaderBoardUIManager> ();

		menu.LeaderBoardsButtonClicked ();
		Assert.True (OnlineManager.Instance.leaderBoardTransBG.activeSelf);
		Assert.True (Host.RunUntil (() => !OnlineManager.Instance.leaderBoardTransBG.activeSelf, 2f));
		// Scores seeded as 300, 500 and 100 come back ranked from highest to lowest.
		Assert.Equal (new[] { "1 Bob 500", "2 Ann 300", "3 Cid 100" }, Rows (board));
		board.MyRank ();
		// With the signed-in user not on the board, MyRank shows the message instead of the rank
		// popup.
		Assert.True (board.leaderBoardMessage.activeSelf);
		board.MyRankPopUpOkClick ();

		board.BackButtonClicked ();
		Host.Run (0.5f);
		// Going back hides the menu at 0.5 s and shows it again by 0.7 s, with the board's rows
		// removed.
		Assert.False (menu.gameObject.activeSelf);
		Host.Run (0.2f);
		Assert.True (menu.gameObject.activeSelf);
		Assert.False (menu.leaderboardScreen.activeSelf);
		Assert.Empty (Rows (board));

		gs.Seed (FB.TestUserId, FB.TestUserName, 400);
		menu.LeaderBoardsButtonClicked ();
		Assert.True (Host.RunUntil (() => !OnlineManager.Instance.leaderBoardTransBG.activeSelf, 2f));
		// The user's 400 ranks second, between 500 and 300.
		Assert.Equal (new[] { "1 Bob 500", "2 Player 400", "3 Ann 300", "4 Cid 100" }, Rows (board));
		board.MyRank ();
		Assert.True (board.myRankPopUp.activeSelf);
		Assert.False (board.leaderBoardMessage.activeSelf);
		// true includes inactive children, so the row is found even if it is not yet shown.
		LeadboardPrefabController mine = board.myRankPopUp.GetComponentInChildren<LeadboardPrefabController> (true);
		Assert.Equal ("2 Player 400", mine.rankText.text + " " + mine.nameText.text + " " + mine.scoreText.text);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ALoginAcceptedAfterAnEarlierOneRanOutOfPollsStillOpensTheBoard ()
	{
		GameServer gs = StartServer ();
		gs.Seed ("12", "Bob", 500);
		FB.LogOut ();
		MainMenuUIManager menu = MenuScreens.Load ();
		LeaderBoardUIManager board = menu.leaderboardScreen.GetComponent<LeaderBoardUIManager> ();
		// With sign-in refused, the first attempt never completes: 11 s covers its ten polls, and
		// then the menu is back.
		FB.LoginAllowed = false;
		// the first sign-in never finishes: ten polls, then back to the menu
		menu.LeaderBoardsButtonClicked ();
		Host.Step ();
		board.LoginPopUpYesClicked ();
		Host.Run (11f);
		Assert.False (menu.leaderboardScreen.activeSelf);

		// the second finishes a second later, as the sign-in dialog would
		menu.LeaderBoardsButtonClicked ();
		Host.Step ();
		board.LoginPopUpYesClicked ();
		Host.Run (1f);
		// Sign-in is allowed a second into the second attempt; the board must then fill with the
		// one seeded row within 3 s.
		FB.LoginAllowed = true;
		FB.LogInWithReadPermissions ();
		Assert.True (Host.RunUntil (() => Rows (board).Count == 1, 3f));
		Assert.True (menu.leaderboardScreen.activeSelf);
		Assert.Empty (Host.Errors);
	}
}
