/*
 * Drives the level-select screen. On first start it derives Vars.screenWid from the aspect ratio
 * and initializes Vars and the AdMobManager singleton; it then localizes sprites, places the
 * header buttons and builds the level grid after 0.2 s. Choosing a level opens the continue panel
 * for a saved picture, shows the how-to pages on a first play, or loads the LEVEL scene. The flags
 * isHowTo, isContinue and isExit record which panel is open. Update uses them so Escape closes the
 * first open one in that order, or opens the exit panel when none is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public class StageManager : MonoBehaviour
{
    public GameObject btns;
    public GameObject btnPrefab;

    public GameObject exitPanel;
    public GameObject continuePanel;
    public GameObject howtoPanel;
    public GameObject loadingPanel;

    public SpringPanel spring;
    public UISprite sndImg;

    public UISprite moreBtn;
    public UISprite howtoBtn;

    public UILabel continueLevelTxt;
    bool firstPlay = false;

    bool isContinue = false;
    public UITexture continueTexture;
    public UITexture continueBaseTexture;

    bool isMove = false;
    bool isExit = false;
    bool isHowTo = false;
    
    public UITexture howToImg;
    public UITexture howToTxt;
    public UISprite[] dots;

    string path = string.Empty;
    Vector2 startPos = Vector2.zero;

    int howToIdx = 1;

    public UISprite titleImg;
    public UISprite exitImg;
    public UISprite exitYesImg;
    public UISprite exitNoImg;
    public UISprite exitMoreImg;
    public UISprite clearImg;
    public UISprite renewImg;
    public UISprite continueImg;

    void Start()
    {
        // The block runs only while screenWid is still 0. For a 1080x2160 screen, screenRatio is 2
        // and screenWid is 1.778 / 2 ≈ 0.889.
        if(Vars.screenWid == 0)
        {
            float baseRatio = 1280f / 720;
            float screenRatio = (float)Screen.height / Screen.width;
            Vars.screenWid = baseRatio / screenRatio;
            Vars.init();
            Singleton<AdMobManager>.Instance.Init();
        }
        
        setLocale();

        // Computes half the screen width in UI units on a 720-wide reference scaled by screenWid.
        // For 1080 wide and screenWid 0.889 this is 540 * 0.593 ≈ 320, and the buttons sit inset
        // from each edge at y 465.
        float xPos = Screen.width / 2 * (720 * Vars.screenWid / Screen.width);
        sndImg.transform.localPosition = new Vector2(-xPos + 40, 465);
        moreBtn.transform.localPosition = new Vector2(xPos - 70, 465);
        howtoBtn.transform.localPosition = new Vector2(-xPos + 100, 465);

        exitPanel.SetActive(false);
        continuePanel.SetActive(false);
        howtoPanel.SetActive(false);
        loadingPanel.SetActive(false);

        Invoke("loadStage", 0.2f);

        setSoundImg();
    }

    /// <summary>
    /// Lays out two columns 300 apart from x -150 and rows 300 apart downward from y 267. Every
    /// tile is then shifted up by svY so the row of clearLevel lands near the top.
    /// </summary>
    void loadStage()
    {
        int unit = 300;
        int row = 2;
        int startX = -150;
        int startY = 267;

        // Destroy takes effect at the end of the frame, so old tiles are still children while the
        // new ones are added.
        foreach (Transform tf in btns.transform)
        {
            Destroy(tf.gameObject);
        }

        // Example: clearLevel 5 gives 5 / 2 * 300 - 40 = 560, so tile index 4 sits at y 267 - 600
        // + 560 = 227. With maxLevel 20 the cap below is 3000 - 900 = 2100.
        int svY = Vars.clearLevel / row * unit;
        if (svY > 0) svY = svY - 40;
        if (svY > Vars.maxLevel / row * unit - 3 * unit) svY = Vars.maxLevel / row * unit - 3 * unit;
        for (int i = 0; i < Vars.maxLevel; i++)
        {
            GameObject tile = NGUITools.AddChild(btns, btnPrefab);
            tile.transform.localPosition = new Vector2(startX + i % row * unit, startY - i / row * unit + svY);
            tile.name = (i + 1).ToString();

            if (Vars.clearLevels[i] == 0)
            {
                tile.GetComponent<LEVEL_BTN>().setImg(i + 1, true);
            }
            else
            {
                tile.GetComponent<LEVEL_BTN>().setImg(i + 1, false);
            }
        }
    }

    /// <summary>
    /// num is the 1-based level number as a string; int.Parse throws on a non-integer string. A
    /// clearLevels entry of 1 opens the continue panel, while any other value starts the level.
    /// </summary>
    void selectLevel(string num)
    {
        Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1);

        Vars.selectLevel = int.Parse(num);
        if (Vars.clearLevels[int.Parse(num) - 1] == 1)
        {
            isContinue = true;
            path = Application.persistentDataPath + "/" + num + ".PNG";
            Texture2D baseTexture = Resources.Load<Texture2D>("LEVEL/" + num);
            continueBaseTexture.mainTexture = baseTexture;
            continueBaseTexture.color = new Color(0.3f, 0.3f, 0.3f, 0.3f);

            int maxSize = 0;
            if (baseTexture.width > baseTexture.height) maxSize = baseTexture.width;
            else maxSize = baseTexture.height;

            // Scales so the longer side is 512 and rounds each side up to an even number. For
            // example, 1024x302 gives size 0.5, width 512 and height 151, which becomes 152.
            float size = 512f / maxSize;
            continueBaseTexture.width = (int)(baseTexture.width * size) + (int)(baseTexture.width * size) % 2;
            continueBaseTexture.height = (int)(baseTexture.height * size) + (int)(baseTexture.height * size) % 2;

            // The previous runtime texture is destroyed before it is replaced, since textures
            // created with new Texture2D otherwise stay in memory.
            if (continueTexture.mainTexture != null) Destroy(continueTexture.mainTexture);
            continueTexture.mainTexture = null;
            if (File.Exists(path))
            {
                byte[] imgBytes = File.ReadAllBytes(path);

                // LoadImage resizes the 1x1 texture to the PNG's size; point filtering keeps pixel
                // edges sharp when it is stretched to the base size.
                Texture2D texture = new Texture2D(1, 1);
                texture.LoadImage(imgBytes);
                texture.filterMode = FilterMode.Point;

                continueTexture.mainTexture = texture;
                continueTexture.width = continueBaseTexture.width;
                continueTexture.height = continueBaseTexture.height;
            }

            continuePanel.SetActive(true);
        }
        else
        {
            // An unset key reads 0, so below 1 means a first play. The key is then set to 2, but
            // firstPlay stays true on this screen so hideHowTo goes on to load the level.
            int check = PlayerPrefs.GetInt("firstPlayCheck");
            if (check < 1)
            {
                firstPlay = true;
            }

            if (firstPlay)
            {
                showHowTo();

                PlayerPrefs.SetInt("firstPlayCheck", 2);
            }
            else
            {
                loadingPanel.SetActive(true);
                SceneManager.LoadScene("LEVEL");
            }
        }
    }

    void continueClose()
    {
        Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1);

        isContinue = false;
        continuePanel.SetActive(false);
    }

    /// <summary>
    /// Removes the selected level's saved PNG before loading LEVEL, so no saved picture file
    /// remains for it.
    /// </summary>
    void continueRestart()
    {
        continuePanel.SetActive(false);
        Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1);

        if (File.Exists(path))
        {
            File.Delete(path);
        }

        loadingPanel.SetActive(true);
        SceneManager.LoadScene("LEVEL");
    }

    /// <summary>
    /// Keeps the saved PNG and loads LEVEL; selectLevel already stored Vars.selectLevel.
    /// </summary>
    void continueGame()
    {
        continuePanel.SetActive(false);
        Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1);

        loadingPanel.SetActive(true);
        SceneManager.LoadScene("LEVEL");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            PlayerPrefs.DeleteAll();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isHowTo)
            {
                hideHowTo();
            }
            else if (isContinue)
            {
                continueClose();
            }
            else if (isExit)
            {
                exitCancel();
            }
            else
            {
                exitGame();
            }
        }

        // While the how-to panel is open, a held press is converted to screen-centred UI units
        // (1280 tall) for touchMove. Releasing clears the swipe start so the next press begins a
        // new swipe.
        if (isHowTo)
        {
            if(Input.GetMouseButton(0))
            {
                float xPos = (Input.mousePosition.x - Screen.width / 2) * (720 * Vars.screenWid / Screen.width);
                float yPos = (Input.mousePosition.y - Screen.height / 2) * (1280f / Screen.height);
                touchMove(new Vector2(xPos, yPos));
            }

            if(Input.GetMouseButtonUp(0))
            {
                startPos = Vector2.zero;
                isMove = false;
            }
        }
    }

    /// <summary>
    /// A drag of more than 200 units left shows the next page and more than 200 right shows the
    /// previous one, clamped to pages 1 to 3. isMove allows one page change per press. A zero
    /// startPos counts as unset, so a press starting exactly at the centre takes its next position
    /// as the start.
    /// </summary>
    void touchMove(Vector2 pos)
    {
        if (isMove) return;

        if (startPos == Vector2.zero)
        {
            startPos = pos;
        }

        if ((startPos.x - 200) > pos.x)
        {
            isMove = true;

            howToIdx += 1;
            if (howToIdx > 3)
            {
                howToIdx = 3;
            }
            else
            {
                showHowtoImg(howToIdx);
            }
        }
        else if ((startPos.x + 200) < pos.x)
        {
            isMove = true;

            howToIdx -= 1;
            if (howToIdx < 1)
            {
                howToIdx = 1;
            }
            else
            {
                showHowtoImg(howToIdx);
            }
        }
    }

    private void setSoundImg()
    {
        if (Vars.snd == 0)
        {
            sndImg.spriteName = "sound_01";
        }
        else
        {
            sndImg.spriteName = "sound_02";
        }
    }
    
    /// <summary>
    /// Any value other than 1 becomes 1, and 1 becomes 0; the result is saved under the PlayerPrefs
    /// key "snd" and the icon is refreshed.
    /// </summary>
    private void setSnd()
    {
        if(Vars.snd == 1)
        {
            Vars.snd = 0;
        }
        else
        {
            Vars.snd = 1;
        }

        Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1);
        PlayerPrefs.SetInt("snd", Vars.snd);

        setSoundImg();
    }

    void moreGame()
    {
        Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
        Debug.Log("moreBtn");
    }

    /// <summary>
    /// Opening and closing the exit panel also switches the banner between bannerShow_2 and
    /// bannerShow_1.
    /// </summary>
    void exitGame()
    {
        Singleton<AdMobManager>.Instance.bannerShow_2();
        isExit = true;
        exitPanel.SetActive(true);
    }

    void exitCancel()
    {
        Singleton<AdMobManager>.Instance.bannerShow_1();
        isExit = false;
        exitPanel.SetActive(false);
    }

    void exitYes()
    {
        Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1);
        Application.Quit();
    }

    void exitNo()
    {
        Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1);
        exitCancel();
    }

    /// <summary>
    /// howToIdx is never reset, so reopening the panel shows the last page viewed.
    /// </summary>
    void showHowTo()
    {
        Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1);
        isHowTo = true;
        howtoPanel.SetActive(true);

        showHowtoImg(howToIdx);
    }

    /// <summary>
    /// Loads "howto0N" and "howtotext0N_" plus the country code from Resources, shows both at 0.85
    /// scale and marks dot N as current. Textures follow howToIdx and the dot follows idx, and
    /// every caller passes howToIdx.
    /// </summary>
    void showHowtoImg(int idx)
    {
        Texture2D tex = Resources.Load<Texture2D>("howto0" + howToIdx);
        howToImg.mainTexture = tex;
        howToImg.MakePixelPerfect();
        howToImg.transform.localScale = new Vector3(0.85f, 0.85f, 1);

        Texture2D texTxt = Resources.Load<Texture2D>("howtotext0" + howToIdx + "_" + Vars.countryCode);
        howToTxt.mainTexture = texTxt;
        howToTxt.MakePixelPerfect();
        howToTxt.transform.localScale = new Vector3(0.85f, 0.85f, 1);

        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].spriteName = "dot_02";
        }
        dots[idx - 1].spriteName = "dot_01";
    }

    /// <summary>
    /// After a first-play how-to, closing the panel loads the LEVEL scene directly.
    /// </summary>
    void hideHowTo()
    {
        Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"), 1);
        isHowTo = false;
        howtoPanel.SetActive(false);

        if (firstPlay)
        {
            SceneManager.LoadScene("LEVEL");
        }
    }

    /// <summary>
    /// Picks each localized sprite by appending Vars.countryCode, e.g. "yes_" plus the code, then
    /// resizes it to the sprite's native size.
    /// </summary>
    void setLocale()
    {
        titleImg.spriteName = "title_" + Vars.countryCode;
        titleImg.MakePixelPerfect();

        exitImg.spriteName = "exit the game_" + Vars.countryCode;
        exitYesImg.spriteName = "yes_" + Vars.countryCode;
        exitNoImg.spriteName = "no_" + Vars.countryCode;
        exitMoreImg.spriteName = "moregame_" + Vars.countryCode;
        exitImg.MakePixelPerfect();
        exitYesImg.MakePixelPerfect();
        exitNoImg.MakePixelPerfect();
        exitMoreImg.MakePixelPerfect();

        clearImg.spriteName = "clear_" + Vars.countryCode;
        renewImg.spriteName = "renew_" + Vars.countryCode;
        continueImg.spriteName = "continue_" + Vars.countryCode;
        clearImg.MakePixelPerfect();
        renewImg.MakePixelPerfect();
        continueImg.MakePixelPerfect();
    }
}
