using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's globals: the screen ratio, what is saved (sound, progress, cleared levels) and the
/// picture of the level in play.
/// </summary>
public static class Vars
{
    public static float screenWid = 0;

    public static int maxLevel = 3;
    public static int[] clearLevels = new int[maxLevel];
    public static int selectLevel = 0;
    public static int clearLevel = 0;

    // 0 is sound on, 1 is off.
    public static int snd = 0;
    public static int playTime = 0;
    // Clears in this run; not saved.
    public static int clearTime = 0;

    public static string countryCode = "en";
    public static SoundSource soundSource;

    public static Texture2D img;
    public static Color[,] colors;
    public static List<Color> pickColor = new List<Color>();

    public static void init()
    {
        snd = PlayerPrefs.GetInt("snd");
        clearLevel = PlayerPrefs.GetInt("clearLevel");
        playTime = PlayerPrefs.GetInt("playTime");
        for (int i = 0; i < maxLevel; i++)
        {
            clearLevels[i] = PlayerPrefs.GetInt("clear_" + (i + 1));
        }

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            countryCode = "ko";
        }
        else
        {
            countryCode = "en";
        }
    }

    /// <summary>
    /// A cleared level has its picture saved, so its tile and the continue panel can show it.
    /// </summary>
    public static void saveClear(int level)
    {
        clearLevels[level - 1] = 1;
        PlayerPrefs.SetInt("clear_" + level, 1);
    }

    /// <summary>
    /// Cells with alpha 0 become Color.clear; every other colour enters the palette once, in the
    /// order the columns are read from the left, each from the bottom.
    /// </summary>
    public static void loadImg(int level)
    {
        img = Resources.Load<Texture2D>("LEVEL/" + level);
        colors = new Color[img.width, img.height];
        pickColor = new List<Color>();

        for (int i = 0; i < img.width; i++)
        {
            for (int j = 0; j < img.height; j++)
            {
                Color c = img.GetPixel(i, j);
                if (c.a == 0)
                {
                    c = Color.clear;
                }
                colors[i, j] = c;

                if (c != Color.clear && !pickColor.Contains(c))
                {
                    pickColor.Add(c);
                }
            }
        }
    }
}
