/*
 * Drives the menus end to end through Host commands. Each test clicks buttons by label, advances
 * frames, and then checks either the text dump from "show" or fields on the GameControl it found.
 * Title() takes a test past the splash and the daily bonus page to the title menu. A second call
 * starts the host again, and that is how the tests check what persists in the PlayerPrefs file.
 * Item tests read 1 as owned and a multiple of ten as in use; for grabs the quadrant q is stored
 * as (q+1)*10.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menus, through MenuControl, GameControl and GamePrefs as the host joins them.</summary>
public class MenuTests : TestSupport.Fresh {
	/// <summary>
	/// Title() sets this again after every Host.Start, so assertions made after a restart read the
	/// GameControl found after that restart.
	/// </summary>
	GameControl game;

	void Title() {
		Host.Start();
		game = Find<GameControl>();
		// 200 frames are enough for the splash to end and the title scene to load, as the first
		// test checks.
		Host.Run("frames 200");
		// The daily bonus page comes only at the first title of a day, so a restart on the same
		// day goes straight to the title.
		if (game.menu == "dailytokens") Click("next");
		Assert.Equal("title", game.menu);
	}

	static void Click(string label) {
		Host.Run("click " + label);
		// The 20 frames let the click's menu change take effect before the next assertion reads
		// it.
		Host.Run("frames 20");
	}

	/// <summary>
	/// Buttons appear in this dump with their labels in quotes, so tests search for the quoted
	/// label, such as "\"Play\"".
	/// </summary>
	static string Shown() { return Host.Run("show"); }

	[Fact]
	public void StartShowsTheSplashThenTheDailyBonusThenTheTitleMenu() {
		Host.Start();
		Host.Run("frames 10");
		Assert.Contains("[titleGUI]", Shown());
		Assert.Equal("splash2", Find<GameControl>().menu);
		Host.Run("frames 200");
		Assert.Equal("title", Application.loadedLevelName);
		Assert.Contains("DAILY 5000 POINT BONUS", Shown());
		// The 5000 is credited as soon as the page shows, before "next" is clicked, starting from
		// an empty prefs file.
		Assert.Equal(5000, Find<GameControl>().tokens);
		Click("next");
		string screen = Shown();
		Assert.Contains("\"Play\"", screen);
		Assert.Contains("\"Bonus Items\"", screen);
		Assert.Contains("\"Options\"", screen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PointsItemsAndGrabsSurviveARestartAndTheBonusComesOncePerDay() {
		Title();
		// The daily 5000 pays exactly for board 1, leaving 0 tokens. updateGrab(4, 2) then puts
		// grab 4 in quadrant 2, which is stored as 30.
		game.buyBoard(1);
		game.updateBoard(1);
		game.buyGrab(4);
		game.updateGrab(4, 2);
		Title();
		// Still 0 after the restart, so the bonus is not paid a second time on the same day.
		Assert.Equal(0, game.tokens);
		Assert.Equal(10, game.boards[1]);
		Assert.Equal(1, game.activeBoard);
		Assert.Equal(30, game.grabs[4]);
		Assert.Equal(game.grabNames[4], game.activeGrabs[2]);
	}

	[Fact]
	public void APageDueOnTheTitleComesFirstAndTheDailyBonusAtTheNextTitle() {
		Host.Start();
		game = Find<GameControl>();
		game.backMenu = "goldbonus";                                            // as after the last gold medal
		Host.Run("frames 200");
		Assert.Contains("You earned 90 stars", Shown());
		Assert.Equal(0, game.tokens);
		Host.Run("load title");
		Assert.Equal(("dailytokens", 5000), (game.menu, game.tokens));
	}

	[Fact]
	public void FreeRideLoadsItsSceneAndBackLeaves() {
		Title();
		Click("Play");
		Click("Free Ride");
		Assert.Contains("\"Grind Session\"", Shown());
		Click("Back");
		Assert.Equal("playmode", game.menu);
		Click("Free Ride");
		Click("Graveyard");
		Host.Run("frames 60");
		Assert.Equal("graveyard", Application.loadedLevelName);
	}

	[Fact]
	public void MissionsShowThirtyOnThreePagesWithOnlyTheFirstOpen() {
		Title();
		game.medals[0] = 2;
		Click("Play");
		Click("Missions");
		Assert.Contains("[starGUI2]", Shown());
		Click("2");
		Assert.Equal("missions1", game.menu);
		// Each right arrow slides to the next page; the 40 frames let the slide finish. Two slides
		// reach the third page, which ends at mission 30 and has no right arrow.
		Click("arrowRight");
		Host.Run("frames 40");
		Click("arrowRight");
		Host.Run("frames 40");
		Assert.Contains("\"30\"", Shown());
		Assert.DoesNotContain("[arrowRight]", Shown());
		// A drag from x 100 to x 400 swipes back one page, to the page ending at 20.
		Host.Run("touch 100 100");
		Host.Run("frames 2");
		Host.Run("touch 400 100");
		Host.Run("frames 2");
		Host.Run("untouch");
		Host.Run("frames 60");
		Assert.Contains("\"20\"", Shown());
		Assert.DoesNotContain("\"30\"", Shown());
		Click("arrowLeft");
		Host.Run("frames 40");
		Click("1");
		Host.Run("frames 60");
		Assert.Equal("mission1", Application.loadedLevelName);
	}

	[Fact]
	public void InstructionsPageForwardAndBackAndEndOnTheTitle() {
		Title();
		Click("Play");
		Click("Instructions");
		Assert.Equal("instructions", game.menu);
		Host.Run("press right");
		Host.Run("frames 20");
		Assert.Equal("instruct_jumps", game.menu);
		Host.Run("press left");
		Host.Run("frames 20");
		Assert.Equal("instructions", game.menu);
		// Capped at 20 clicks, so a page that never returns to the title fails the assertion
		// instead of looping forever.
		for (int page = 0; page < 20 && game.menu != "title"; page++) Click("next");
		Assert.Equal("title", game.menu);
	}

	[Fact]
	public void BoardsBrowsePreviewBuyWithEnoughPointsAndUse() {
		Title();
		Click("Bonus Items");
		Click("Boards");
		Click("arrowRight");
		Assert.Contains("\"Cost 5000\"", Shown());
		// Browsing previews the board by swapping the rider's board texture, before anything is
		// bought.
		Assert.Equal("board1", GameObject.Find("CrazyBoarder/Board").GetComponent<Renderer>().material.mainTexture.name);
		Click("buy board");
		Assert.Equal(0, game.tokens);
		Assert.Equal(1, game.boards[1]);
		Click("Boards");
		Click("arrowRight");
		Click("arrowRight");
		Assert.Contains("\"locked\"", Shown());
		Click("arrowLeft");
		Click("use it");
		// Using board 1 drops board 0 from 10 to owned (1).
		Assert.Equal(new[] { 1, 10 }, game.boards.Take(2).ToArray());
	}

	[Fact]
	public void DudesUseHimAndExpansionItemsLeadToTheShopWhichAnswersUnpaid() {
		Title();
		game.outfits[3] = 1;
		game.inappPurchase = true;
		Click("Bonus Items");
		Click("Dudes");
		for (int i = 0; i < 3; i++) Click("arrowRight");
		Click("use him");
		Assert.Equal(3, game.activeOutfit);
		Assert.Equal(10, game.outfits[3]);
		Click("Dudes");
		for (int i = 0; i < 11; i++) Click("arrowRight");
		Assert.Contains("EXPANSION", Shown());
		Click("buy dude");
		Assert.Equal("specials", game.menu);
		// With inappPurchase set, expansion items lead to the shop. An unpaid purchase leaves
		// expack1 and outfit 14 at 0.
		Click("inappGUI0");
		Assert.Equal("specials", game.menu);
		Assert.Equal(0, game.expack1);
		Assert.Equal(0, game.outfits[14]);
	}

	[Fact]
	public void GrabsShowTheLayoutAndAreBoughtAndAssignedToAQuadrant() {
		Title();
		Click("Bonus Items");
		Click("Grabs");
		string layout = Shown();
		foreach (string grab in game.activeGrabs) Assert.Contains("\"" + grab.ToUpper() + "\"", layout);
		Click("Change");
		Assert.Contains("\"in use\"", Shown());
		// The fourth right arrow reaches grab 4. Buying it opens grabassign, and choosing the grab
		// in quadrant 1 gives grab 4 the value 20 and drops grab 1 to owned.
		for (int i = 0; i < 4; i++) Click("arrowRight");
		Click("buy grab");
		Assert.Equal("grabassign", game.menu);
		Click(game.activeGrabs[1].ToUpper());
		Assert.Equal("grablayout", game.menu);
		Assert.Equal(20, game.grabs[4]);
		Assert.Equal(1, game.grabs[1]);
		Assert.Contains("\"" + game.grabNames[4].ToUpper() + "\"", Shown());
	}

	[Fact]
	public void OptionsCycleGraphicsAndToggleMusicSoundAndControls() {
		Title();
		game.device2 = true;
		AudioSource music = Find<MenuCamera>().audio;
		Assert.True(music.isPlaying);
		Click("Options");
		string before = Shown();
		Click("Graphics");
		// Three clicks bring the screen back to where it started, so the setting cycles through
		// three values.
		Click("Graphics");
		Click("Graphics");
		Assert.Equal(before, Shown());
		Click("Game Music");
		Assert.False(music.isPlaying);
		Assert.Contains("\"OFF\"", Shown());
		Click("Game Music");
		Assert.True(music.isPlaying);
		Click("Sound FX");
		Assert.True(game.soundfxOff);
		Click("Controls");
		Assert.Equal("head", game.controls);
	}

	[Fact]
	public void TheLogoOpensTheCreditsAndEscapeAsksBeforeQuitting() {
		Title();
		// This point is on the logo.
		Host.Run("tap 140 250");
		Host.Run("frames 20");
		Assert.Equal("credits", game.menu);
		Click("next");
		Host.Run("press escape");
		Host.Run("frames 20");
		Assert.Equal("quit", game.menu);
		Click("No");
		Assert.Equal("title", game.menu);
		Host.Run("press escape");
		Host.Run("frames 20");
		// Set just before confirming the quit; it survives the restart, so quitting saves.
		game.tokens = 1234;
		Click("Yes");
		Assert.True(Application.quitRequested);
		Title();
		Assert.Equal(1234, game.tokens);
	}

	[Fact]
	public void EachScreenshotIsAskedForAndThenSaidSaved() {
		Title();
		for (int shot = 0; shot < 2; shot++) {
			// The screenshot request goes out as a PlayerPrefs "sb_command" string. Within 40
			// frames it becomes a saved alert and the menu becomes pause. The loop checks that a
			// second shot works the same way.
			game.menu = "screenshot";
			Host.Run("frames 2");
			Assert.Equal("screenshot|album", PlayerPrefs.GetString("sb_command", ""));
			Host.Run("frames 40");
			Assert.Equal("pause", game.menu);
			Assert.StartsWith("alertOK|Screenshot Saved|", PlayerPrefs.GetString("sb_command", ""));
		}
	}

	[Fact]
	public void LoadGameUsesASlotAndClearsTheActiveOneAfterAsking() {
		Title();
		Click("Options");
		Click("Load Game");
		Assert.Contains("\"slot 1 active\"", Shown());
		// Slot 2 (gameSlot 1) starts empty. loadSlot(0) returns to the first slot, which holds
		// 5000.
		Click("use slot 2");
		Assert.Equal(1, game.gameSlot);
		Assert.Equal(0, game.tokens);
		game.loadSlot(0);
		Click("clear");
		// "no" keeps the slot, and "yes" clears it back to 0.
		Click("no");
		Assert.Equal(5000, game.tokens);
		Click("clear");
		Click("yes");
		Assert.Equal("saves", game.menu);
		Assert.Equal(0, game.tokens);
	}

	[Fact]
	public void PurchasesNeedThePriceAndTheItemInUseIsTheOnlyTen() {
		Title();
		// One below the 5000 price, so the purchase is refused.
		game.tokens = 4999;
		game.buyOutfit(1);
		Assert.Equal(0, game.outfits[1]);
		game.tokens = 5000;
		game.buyOutfit(1);
		Assert.Equal(0, game.tokens);
		game.updateOutfit(1);
		Assert.Equal(new[] { 1, 10 }, game.outfits.Take(2).ToArray());
		Assert.Single(game.outfits, 10);
	}

	[Fact]
	public void AGrabTakesItsQuadrantFromTheOneThatHeldIt() {
		Title();
		game.grabs[6] = 1;
		// Grab 3 held quadrant 3 (40) and drops to owned, while grabs 0 to 2 keep 10, 20 and 30.
		// Moving grab 6 to quadrant 0 takes 10 from grab 0 and leaves no 40 at all.
		game.updateGrab(6, 3);
		Assert.Equal(40, game.grabs[6]);
		Assert.Equal(1, game.grabs[3]);
		Assert.Equal(new[] { 10, 20, 30 }, game.grabs.Take(3).ToArray());
		game.updateGrab(6, 0);
		Assert.Equal(10, game.grabs[6]);
		Assert.Equal(1, game.grabs[0]);
		Assert.DoesNotContain(40, game.grabs);
	}

	[Fact]
	public void ResettingASlotRestoresTheStartingItemsAndKeepsOtherSlots() {
		Title();
		game.buyBoard(1);
		game.updateBoard(1);
		game.missions[4] = 1;
		// Restores the starting boards and grabs in the current slot. The other slot is loaded
		// next to show that it is still empty.
		game.resetAll();
		Assert.Equal(new[] { 10, 0 }, game.boards.Take(2).ToArray());
		Assert.Equal(1, game.missions.Sum());
		Assert.Equal(new[] { 10, 20, 30, 40 }, game.grabs.Take(4).ToArray());
		game.loadSlot(1);
		Assert.Equal(0, game.tokens);
	}
}
