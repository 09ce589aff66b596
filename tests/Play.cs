using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the README's start command does, in a data folder of its own, and plays it
/// through the host's typed commands; what the game prints is kept in output.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Console.SetOut(output);
        Restart();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(dir, true);
    }

    /// <summary>A new run of the program over the same data folder.</summary>
    protected void Restart()
    {
        Vars.screenWid = 0;
        Vars.clearTime = 0;
        Host.Start(dir);
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
    }

    protected int Mark() => output.ToString().Length;

    protected string Since(int mark) => output.ToString().Substring(mark);

    protected static T Get<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static List<Transform> Children(string name) => GameObject.Find(name).transform.Cast<Transform>().ToList();

    protected static PIXEL Cell(int x, int y) => Get<PIXEL>("PIXEL_" + x + "_" + y);

    /// <summary>Chooses a level that is not cleared, through the how-to on first play.</summary>
    protected void Open(int level)
    {
        Run("wait 0.3", "click " + level);
        if (Shown("howtoPanel")) Run("click hideHowTo");
    }

    /// <summary>The screen point inside the cell, at zoom 1.</summary>
    protected static string Pos(PIXEL cell)
    {
        Transform t = cell.transform;
        float inside = t.localScale.x;
        return FormattableString.Invariant(
            $"{Screen.width / 2 + t.parent.localPosition.x + t.localPosition.x + inside} {Screen.height / 2 + t.parent.localPosition.y + t.localPosition.y + inside}");
    }

    protected void Tap(PIXEL cell) => Run("tap " + Pos(cell));

    protected void PaintColour(int k)
    {
        Run("click btn_" + k);
        foreach (Transform t in Children("parent"))
        {
            PIXEL cell = t.GetComponent<PIXEL>();
            if (cell.color == Vars.pickColor[k] && !cell.correct) Tap(cell);
        }
    }

    protected void PaintAll()
    {
        for (int k = 0; k < Vars.pickColor.Count; k++) PaintColour(k);
    }

    /// <summary>Clears level 1 and goes back to the level select.</summary>
    protected void ClearLevelOne()
    {
        Open(1);
        PaintAll();
        Run("wait 1.1", "click home", "wait 0.3");
    }
}
