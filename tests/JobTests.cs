/*
 * Plays the game end to end through the host's typed commands (wait, click, tap, drag, paint,
 * pinch, key, background) and checks scene objects, saved PNG files and preferences, and the
 * printed ad, sound, analytics and open lines. Play gives each test a started game in a new data
 * folder. Its helpers Open, Tap, PaintColour, PaintAll and ClearLevelOne chain the commands, and
 * Mark with Since keeps only what was printed after a point. Restart begins a new run over the
 * same folder, so anything asserted after it must have been saved.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, played through the typed commands.</summary>
public class JobTests : Play
{
    /// <summary>
    /// Assert.Equal on Color goes through Equals, which compares all four channels exactly, so this
    /// tint must match the game's grey to the float.
    /// </summary>
    static readonly Color grey = new Color(0.7f, 0.7f, 0.7f, 1);

    [Fact]
    public void Start_sets_up_once_then_lays_out_a_tile_per_level()
    {
        // ClearLevelOne plays level 1 and goes home in the same run, and the output must still
        // hold just one ad setup line.
        ClearLevelOne();
        Assert.Single(Regex.Matches(output.ToString(), "ad: init"));

        Restart();
        Assert.Equal("title_en", Get<UISprite>("titleImg").spriteName);
        Assert.False(Shown("exitPanel") || Shown("continuePanel") || Shown("howtoPanel") || Shown("loadingPanel"));
        // Tiles are laid out after a delay: none at once, then three named by level number after
        // 0.2 s.
        Assert.Empty(Children("btns"));
        Run("wait 0.2");
        Assert.Equal(new[] { "1", "2", "3" }, Children("btns").Select(t => t.gameObject.name));
        // Only the cleared level's tile carries a picture.
        Assert.NotNull(Get<LEVEL_BTN>("1").clearTexture.mainTexture);
        Assert.Null(Get<LEVEL_BTN>("2").clearTexture.mainTexture);
    }

    [Fact]
    public void First_choice_opens_the_how_to_and_its_close_opens_the_level()
    {
        // Waiting 0.3 s lets the tiles exist before the click; on a first choice the how-to shows,
        // starting on its first page.
        Run("wait 0.3", "click 1");
        Assert.Equal("dot_01", Get<UISprite>("dot1").spriteName);
        // x falling from 600 to 200 is a leftward swipe and moves one page on; dot_01 marks the
        // current page, so after three swipes dot 3 is lit.
        Run("drag 600 640 200 640", "drag 600 640 200 640", "drag 600 640 200 640");
        Assert.Equal("dot_01", Get<UISprite>("dot3").spriteName);
        // A rightward swipe goes back a page, lighting dot 2 and returning dot 3 to dot_02.
        Run("drag 200 640 600 640");
        Assert.Equal("dot_01", Get<UISprite>("dot2").spriteName);
        Assert.Equal("dot_02", Get<UISprite>("dot3").spriteName);
        Run("click hideHowTo");
        Assert.True(Shown("LevelManager"));

        // In a new run the how-to does not come back: choosing level 2 opens the level directly.
        Restart();
        Run("wait 0.3", "click 2");
        Assert.True(Shown("LevelManager"));
    }

    [Fact]
    public void Cleared_level_offers_close_renew_and_continue()
    {
        // A cleared level's tile opens the continue panel, with the saved picture over a base
        // texture at alpha 0.3.
        ClearLevelOne();
        Run("click 1");
        Assert.NotNull(Get<UITexture>("continueTexture").mainTexture);
        Assert.Equal(0.3f, Get<UITexture>("continueBaseTexture").alpha);
        Run("click continueClose");
        Assert.False(Shown("continuePanel"));

        Run("click 1", "click continueGame");
        Assert.True(Shown("clearPanel"));

        // Renew, reached through home and level 1 again, deletes the saved 1.PNG and leaves cell
        // (0,0) unpainted.
        Run("wait 1", "click home", "wait 0.3", "click 1", "click continueRestart");
        Assert.False(File.Exists(dir + "/1.PNG"));
        Assert.False(Cell(0, 0).correct);
        Assert.False(Shown("clearPanel"));
    }

    [Fact]
    public void Sound_toggle_is_saved_and_silences_every_clip()
    {
        // The mark comes before sound is turned off, so any sound line from the clicks that follow
        // would show in Since(mark).
        int mark = Mark();
        Run("click setSnd", "click showHowTo", "click hideHowTo");
        Assert.Equal("sound_02", Get<UISprite>("setSnd").spriteName);
        Assert.DoesNotContain("sound:", Since(mark));

        Restart();
        Assert.Equal("sound_02", Get<UISprite>("setSnd").spriteName);
        // The old mark still works because the output writer is shared across the restart; the
        // only sound line after it comes from this click turning sound back on.
        Run("click setSnd");
        Assert.Equal("sound_01", Get<UISprite>("setSnd").spriteName);
        Assert.Contains("sound: snd_btn", Since(mark));
    }

    [Fact]
    public void Back_key_closes_overlays_in_order_then_asks_to_exit()
    {
        ClearLevelOne();
        // Level 1 is cleared, so the continue panel shows, and the how-to is opened over it;
        // Escape closes the top overlay first.
        Run("click 1", "click showHowTo", "key Escape");
        Assert.False(Shown("howtoPanel"));
        Assert.True(Shown("continuePanel"));
        Run("key Escape");
        Assert.False(Shown("continuePanel"));
        Assert.False(Shown("exitPanel"));

        int mark = Mark();
        // With no overlay left, Escape opens the exit panel with banner 2, and Escape again closes
        // it with banner 1.
        Run("key Escape");
        Assert.True(Shown("exitPanel"));
        Assert.Contains("ad: banner 2", Since(mark));
        mark = Mark();
        Run("key Escape");
        Assert.False(Shown("exitPanel"));
        Assert.Contains("ad: banner 1", Since(mark));
        Run("key Escape", "click exitNo");
        Assert.False(Shown("exitPanel"));

        // Since(mark) still counts from before the second Escape above, which covers the
        // more-games click.
        Run("key Escape", "click moreGame");
        Assert.Contains("open: https://play.google.com/store/apps/dev?id=DEVELOPER_ID", Since(mark));
        // Cleared first so the assert proves the Yes click itself asked to quit.
        Engine.quit = false;
        Run("click exitYes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Alpha0_wipes_saved_preferences()
    {
        // Turning sound off stores 1 under snd, and Alpha0 brings it back to 0.
        Run("click setSnd");
        Assert.Equal(1, PlayerPrefs.GetInt("snd"));
        Run("key Alpha0");
        Assert.Equal(0, PlayerPrefs.GetInt("snd"));
    }

    [Fact]
    public void Level_builds_palette_and_cells_and_restores_progress()
    {
        Open(2);
        Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), Children("pallet").Select(t => t.Find("Label").GetComponent<UILabel>().text));
        Assert.Equal(2, Children("palletPage").Count);
        Assert.Equal(30, Children("parent").Count);
        Assert.Equal("img_4", Cell(3, 2).img.spriteName);

        // For each of the first eight colours, select it and paint a stroke from cell (k,0) to
        // (k,2); pause then home saves the progress.
        for (int k = 0; k < 8; k++) Run("click btn_" + k, "paint " + Pos(Cell(k, 0)) + " " + Pos(Cell(k, 2)));
        Run("click pauseGame", "click home", "wait 0.3");
        // Reopened, painted cells load back as right with the plain rect sprite, and the palette
        // opens on its second page at x −720.
        Open(2);
        Assert.True(Cell(7, 2).correct);
        Assert.Equal("rect", Cell(7, 2).img.spriteName);
        Assert.Equal(-45, Get<Transform>("btn_8").localPosition.y);
        Assert.Equal(-720, Get<Transform>("pallet").localPosition.x);

        Run("click pauseGame", "click home", "wait 0.3");
        Open(1);
        Assert.Equal(1, PlayerPrefs.GetInt("clearLevel"));
    }

    [Fact]
    public void Choosing_a_colour_greys_its_cells_and_swipes_turn_pages()
    {
        Open(2);
        // Choosing colour 1 tints that colour's cells grey, here (1,0), and leaves others such as
        // (0,0) as they were.
        Run("click btn_1");
        Assert.Equal(grey, Cell(1, 0).img.color);
        Assert.NotEqual(grey, Cell(0, 0).img.color);
        Assert.Equal("3", Get<UILabel>("mistakeTxt").text);

        // Drags at y 60 act on the palette: a 300 px leftward drag turns to page two at x −720 and
        // colours that page's marker orange.
        Run("drag 600 60 300 60", "wait 0.3");
        Assert.Equal(-720, Get<Transform>("pallet").localPosition.x);
        Assert.Equal(new Color(1, 0.5f, 0, 1), Children("palletPage")[1].GetComponent<UISprite>().color);
        // There is no third page, so a further leftward swipe stays put.
        Run("drag 600 60 300 60", "wait 0.3");
        Assert.Equal(-720, Get<Transform>("pallet").localPosition.x);
        // An 80 px drag is too short to turn a page; the 300 px one back returns to x 0.
        Run("drag 300 60 380 60", "wait 0.3");
        Assert.Equal(-720, Get<Transform>("pallet").localPosition.x);
        Run("drag 300 60 600 60", "wait 0.3");
        Assert.Equal(0, Get<Transform>("pallet").localPosition.x);
    }

    [Fact]
    public void Taps_and_held_drags_paint_and_a_finished_colour_is_marked_done()
    {
        Open(1);
        // With no colour chosen yet, taps use colour 0: (2,0) comes out wrong and faded to alpha
        // 0.6, while (0,0) matches and shows rect.
        Tap(Cell(2, 0));
        Assert.True(Cell(2, 0).wrong);
        Assert.Equal(0.6f, Cell(2, 0).img.alpha);
        Tap(Cell(0, 0));
        Assert.Equal("rect", Cell(0, 0).img.spriteName);
        Assert.Equal("7", Get<UILabel>("mistakeTxt").text);

        Run("click btn_1");
        Tap(Cell(2, 0));
        Assert.True(Cell(2, 0).correct);
        Assert.False(Cell(2, 0).wrong);
        // paint drags a held finger across, colouring both neighbouring cells in row 3.
        Run("paint " + Pos(Cell(0, 3)) + " " + Pos(Cell(1, 3)));
        Assert.True(Cell(0, 3).correct && Cell(1, 3).correct);

        // Once all of colour 0 is right, its button is switched off, shows its clear mark and
        // drops its number.
        PaintColour(0);
        Assert.False(Get<BoxCollider>("btn_0").enabled);
        Assert.True(Get<Transform>("btn_0").Find("clear").GetComponent<UISprite>().enabled);
        Assert.Equal("", Get<Transform>("btn_0").Find("Label").GetComponent<UILabel>().text);
    }

    [Fact]
    public void Drag_pans_within_the_canvas_and_zoom_keeps_its_limits()
    {
        Open(2);
        // At zoom 1 even a long drag leaves parent at the origin.
        Run("drag 360 700 1000 1200");
        Assert.Equal(new Vector3(0, 0, 0), Get<Transform>("parent").localPosition);
        // A pinch lowers the camera's orthographic size; the 3 compares to three decimals.
        Run("pinch 100 400");
        Assert.Equal(0.75f, Get<Camera>("cam").orthographicSize, 3);

        // Reset returns to size 1 with parent at (−250, 25), and zoom-out is off at that limit.
        Run("click zoomReset", "wait 0.4");
        Assert.Equal(1f, Get<Camera>("cam").orthographicSize);
        Assert.Equal(new Vector3(-250, 25, 0), Get<Transform>("parent").localPosition);
        Assert.False(Get<BoxCollider>("zoomOut").enabled);

        // The sizes fit steps of 0.1: five zoom-ins from 1 reach 0.5, where zoom-in turns off, and
        // one zoom-out gives 0.6.
        Run("click zoomIn", "click zoomIn", "click zoomIn", "click zoomIn", "click zoomIn", "wait 0.3");
        Assert.Equal(0.5f, Get<Camera>("cam").orthographicSize, 3);
        Assert.False(Get<BoxCollider>("zoomIn").enabled);
        Run("click zoomOut", "wait 0.3");
        Assert.Equal(0.6f, Get<Camera>("cam").orthographicSize, 3);
        Assert.True(Get<BoxCollider>("zoomIn").enabled);
    }

    [Fact]
    public void Reset_tool_clears_wrong_cells_and_keeps_right_ones()
    {
        Open(1);
        Tap(Cell(2, 0));
        Tap(Cell(2, 1));
        Tap(Cell(0, 0));
        Run("click resetPixel");
        // With the reset tool, a tap and a stroke return the wrong cells to their number sprites,
        // while the right cell (0,0) under the stroke keeps its colour.
        Tap(Cell(2, 0));
        Run("paint " + Pos(Cell(2, 1)) + " " + Pos(Cell(0, 0)));
        Assert.False(Cell(2, 0).wrong || Cell(2, 1).wrong);
        Assert.Equal("img_2", Cell(2, 1).img.spriteName);
        Assert.True(Cell(0, 0).correct);
    }

    [Fact]
    public void Last_right_cell_clears_the_level()
    {
        Open(3);
        int mark = Mark();
        // Clearing level 3 records it at index 2 of clearLevels, saves 3.PNG and prints the
        // analytics line at once, but the clear panel waits about a second.
        PaintAll();
        Assert.Equal(1, Vars.clearLevels[2]);
        Assert.True(File.Exists(dir + "/3.PNG"));
        Assert.Contains("analytics: STITCH_CLEAR, LEVEL 3, 1, 1", Since(mark));
        Assert.False(Shown("clearPanel"));
        Run("wait 1");
        Assert.True(Shown("clearPanel"));
        // Level 3 is the last tile, so Next is switched off on its clear panel.
        Assert.False(Get<BoxCollider>("nextGame").enabled);

        Run("click showImg");
        Assert.Equal(-2000, Get<Transform>("clearPanel").localPosition.x);
        Run("click hideImg");
        Assert.Equal(0, Get<Transform>("clearPanel").localPosition.x);

        Run("click replayGame");
        Assert.False(Shown("clearPanel"));
        Assert.False(Cell(2, 2).correct);
        Assert.False(File.Exists(dir + "/3.PNG"));
    }

    [Fact]
    public void Next_shows_an_interstitial_every_second_level_and_asks_once_for_a_review()
    {
        Open(1);
        PaintAll();
        int mark = Mark();
        // Next from level 1 brings level 2 with no interstitial; Next from level 2 shows one.
        Run("wait 1.1", "click nextGame", "wait 0.3");
        Assert.Equal(2, Vars.selectLevel);
        Assert.DoesNotContain("ad: interstitial", Since(mark));
        PaintAll();
        Run("wait 1.1", "click nextGame", "wait 0.2");
        Assert.Contains("ad: interstitial", Since(mark));
        // 0.2 s after that Next the canvas still holds 30 cells, level 2's count, not level 3's
        // 21.
        Assert.Equal(30, Children("parent").Count);
        PaintAll();
        // From level 1's continue panel Next is pressed twice; only the second press raises the
        // review panel, and Yes opens the store and then level 3.
        Run("wait 1.1", "click home", "wait 0.3", "click 1", "click continueGame", "wait 1", "click nextGame", "wait 1");
        Assert.False(Shown("reviewPanel"));
        Run("click nextGame");
        Assert.True(Shown("reviewPanel"));
        Run("click reviewYesClick", "wait 0.5");
        Assert.Contains("open: market://details?id=com.example.dotcoloring", Since(mark));
        Assert.Equal(3, Vars.selectLevel);
        Assert.Equal(21, Children("parent").Count);
    }

    [Fact]
    public void Pause_resumes_and_home_returns_to_the_level_select()
    {
        Open(1);
        int mark = Mark();
        Run("click pauseGame");
        Assert.True(Shown("pausePanel"));
        Assert.Contains("ad: banner 2", Since(mark));
        Run("click resumeGame", "wait 0.3");
        Assert.False(Shown("pausePanel"));
        // Escape opens and closes the same pause panel as the pause button.
        Run("key Escape");
        Assert.True(Shown("pausePanel"));
        Run("key Escape", "wait 0.3");
        Assert.False(Shown("pausePanel"));

        Tap(Cell(0, 0));
        // With one cell painted, Escape then home returns to the level select with an interstitial
        // and saves 1.PNG as progress.
        Run("key Escape", "click home", "wait 0.3");
        Assert.True(Shown("StageManager"));
        Assert.Contains("ad: interstitial", Since(mark));
        Assert.True(File.Exists(dir + "/1.PNG"));

        Open(1);
        PaintAll();
        // After a clear, Escape takes the player back to the level select.
        Run("wait 1.1", "key Escape");
        Assert.True(Shown("StageManager"));
    }

    [Fact]
    public void Magic_pencil_paints_right_colours_for_fifteen_seconds()
    {
        Open(2);
        // The pencil asks first; Cancel closes the question without starting it.
        Run("click magicPenClick");
        Assert.True(Shown("unpickPanel"));
        Run("click unpickCancel");
        Assert.False(Shown("unpickPanel"));

        Run("click magicPenClick", "click unpickYes", "click btn_5");
        Assert.True(Shown("magicTimer"));
        Tap(Cell(3, 0));
        Tap(Cell(8, 1));
        Assert.True(Cell(3, 0).correct && Cell(8, 1).correct);
        // Once the 15 s run out the timer is gone, and a tap on (4,0) then leaves it neither right
        // nor wrong.
        Run("wait 15");
        Assert.False(Shown("magicTimer"));
        Tap(Cell(4, 0));
        Assert.False(Cell(4, 0).correct || Cell(4, 0).wrong);

        // Cancelling mid-run ends the pencil and brings its button back.
        Run("click magicPenClick", "click unpickYes", "click magicCancel");
        Assert.False(Shown("magicTimer"));
        Assert.True(Shown("magicPenClick"));
    }

    [Fact]
    public void Background_saves_progress_for_the_next_load()
    {
        Open(1);
        Tap(Cell(0, 0));
        // The background command saves progress, so after a restart (0,0) is right and (1,0) is
        // not.
        Run("background");
        Restart();
        Open(1);
        Assert.True(Cell(0, 0).correct);
        Assert.False(Cell(1, 0).correct);
    }
}
