/*
 * Checks single rules the game rests on by calling its code directly: PIXEL's colour setting and
 * reset against LevelManager's count of wrong cells, a one-page palette, how Vars.loadImg turns a
 * picture into colours, and how Singleton finds or makes its instance.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Put on a scene object before Singleton&lt;Probe&gt; is read, so it must be found.
/// </summary>
public class Probe : MonoBehaviour { }

/// <summary>
/// Never placed, so Singleton&lt;Lone&gt; has to create it.
/// </summary>
public class Lone : MonoBehaviour { }

public class Placed : Singleton<Placed> { }

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : Play
{
    static int WrongCount()
    {
        // The count is private, so it is read by reflection; if renamed, GetField gives null and
        // the next line throws.
        FieldInfo field = typeof(LevelManager).GetField("wrongCount", BindingFlags.NonPublic | BindingFlags.Instance);
        return (int)field.GetValue(Get<LevelManager>("LevelManager"));
    }

    [Fact]
    public void Pixel_counts_a_wrong_cell_once_and_gives_it_back_when_mended_or_reset()
    {
        Open(1);
        Color blue = Vars.pickColor[0];
        Color red = Vars.pickColor[1];
        // Cell (2,0) wants red; two wrong colours in a row still count once.
        Cell(2, 0).setColor(blue);
        Cell(2, 0).setColor(new Color(0, 1, 0, 1));
        Assert.Equal(1, WrongCount());
        Cell(2, 0).setColor(red);
        Assert.Equal(0, WrongCount());

        // Reset gives back the wrong cell's count and number sprite, and leaves the right cell
        // (2,0) right.
        Cell(2, 1).setColor(blue);
        Cell(2, 1).reset();
        Cell(2, 0).reset();
        Assert.Equal(0, WrongCount());
        Assert.True(Cell(2, 0).correct);
        Assert.Equal("img_2", Cell(2, 1).img.spriteName);

        // Restoring a saved colour that does not match shows it but never marks the cell wrong.
        Cell(2, 1).setColorInit(blue);
        Assert.False(Cell(2, 1).wrong || Cell(2, 1).correct);
        Cell(2, 1).setColorInit(red);
        Assert.True(Cell(2, 1).correct);
        Assert.Equal(0, WrongCount());
        Assert.Equal("5", Get<UILabel>("mistakeTxt").text);
    }

    [Fact]
    public void Palette_with_one_page_stays_on_it_whichever_way_it_is_swiped()
    {
        Open(1);
        Assert.Single(Children("palletPage"));
        Run("drag 600 60 300 60", "wait 0.3");
        Assert.Equal(0, Get<Transform>("pallet").localPosition.x);
        Run("drag 300 60 600 60", "wait 0.3");
        Assert.Equal(0, Get<Transform>("pallet").localPosition.x);
    }

    [Fact]
    public void LoadImg_lists_each_colour_once_in_order_and_makes_alpha_zero_clear()
    {
        // Level 3 has three colours and a transparent pixel at (0,0); loading level 1 next gives
        // 2, not 5, so the list is rebuilt.
        Vars.loadImg(3);
        Assert.Equal(3, Vars.pickColor.Count);
        Assert.Equal(Color.clear, Vars.colors[0, 0]);
        Assert.Equal(Vars.pickColor[0], Vars.colors[0, 1]);
        Assert.Equal(Vars.pickColor[2], Vars.colors[2, 2]);
        Vars.loadImg(1);
        Assert.Equal(2, Vars.pickColor.Count);
    }

    [Fact]
    public void Singleton_finds_the_scene_object_or_creates_one_kept_across_scenes()
    {
        Probe placed = new GameObject("placed").AddComponent<Probe>();
        Assert.Same(placed, Singleton<Probe>.Instance);

        Placed first = new GameObject("first").AddComponent<Placed>();
        Assert.Same(first, Singleton<Placed>.Instance);

        Lone made = Singleton<Lone>.Instance;
        Assert.Equal("Lone", made.gameObject.name);
        // Opening a level in between leaves the created Lone alive and still the one returned.
        Open(2);
        Assert.True(made);
        Assert.Same(made, Singleton<Lone>.Instance);
        Assert.True(Singleton<Placed>.Instance);
    }
}
