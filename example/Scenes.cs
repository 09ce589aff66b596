// The host's two scenes, as Unity's scene files would hold them: the objects, the prefabs under an
// inactive root, and every public field of the managers wired. Buttons are named after the handler
// their UIButtonMessage calls.
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The constructor enters the object in Engine.objects; without a parent it sits at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    /// <summary>
    /// AddComponent runs Awake before returning, ahead of any field set on the result.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Named after its handler, so "click X" calls X on the target; the BoxCollider is what lets
    /// Host's click through.
    /// </summary>
    static UISprite Button(string handler, GameObject parent, GameObject target)
    {
        UISprite sprite = Add<UISprite>(handler, parent);
        sprite.gameObject.AddComponent<BoxCollider>();
        UIButtonMessage message = sprite.gameObject.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = handler;
        return sprite;
    }

    /// <summary>
    /// Inactive root: prefabs under it are skipped by Find, FindObjectsOfType and "show".
    /// Instantiate gives copies no parent, so they come out active.
    /// </summary>
    static GameObject Prefabs()
    {
        GameObject root = Make("prefabs");
        root.SetActive(false);
        return root;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    public static void MainScene()
    {
        GameObject prefabs = Prefabs();
        GameObject owner = Make("StageManager");
        StageManager s = owner.AddComponent<StageManager>();

        SoundSource sound = Add<SoundSource>("SoundSource");
        sound.snd_btn = Clip("snd_btn");
        sound.snd_select = Clip("snd_select");
        sound.snd_wrong = Clip("snd_wrong");
        sound.snd_clear = Clip("snd_clear");

        s.titleImg = Add<UISprite>("titleImg");
        s.btns = Make("btns");
        s.spring = s.btns.AddComponent<SpringPanel>();
        // Instantiate points the copied LEVEL_BTN's textures at the copy's own children.
        s.btnPrefab = Make("btnPrefab", prefabs);
        s.btnPrefab.AddComponent<BoxCollider>();
        LEVEL_BTN tile = s.btnPrefab.AddComponent<LEVEL_BTN>();
        tile.baseTexture = Add<UITexture>("baseTexture", s.btnPrefab);
        tile.clearTexture = Add<UITexture>("clearTexture", s.btnPrefab);

        s.sndImg = Button("setSnd", null, owner);
        // Two buttons are named moreGame; Host's click reaches the first active one, and this root
        // one comes ahead of exitPanel's.
        s.moreBtn = Button("moreGame", null, owner);
        s.howtoBtn = Button("showHowTo", null, owner);

        s.exitPanel = Make("exitPanel");
        s.exitImg = Add<UISprite>("exitImg", s.exitPanel);
        s.exitYesImg = Button("exitYes", s.exitPanel, owner);
        s.exitNoImg = Button("exitNo", s.exitPanel, owner);
        s.exitMoreImg = Button("moreGame", s.exitPanel, owner);

        s.continuePanel = Make("continuePanel");
        s.continueLevelTxt = Add<UILabel>("continueLevelTxt", s.continuePanel);
        s.continueBaseTexture = Add<UITexture>("continueBaseTexture", s.continuePanel);
        s.continueTexture = Add<UITexture>("continueTexture", s.continuePanel);
        s.clearImg = Add<UISprite>("clearImg", s.continuePanel);
        s.renewImg = Button("continueRestart", s.continuePanel, owner);
        s.continueImg = Button("continueGame", s.continuePanel, owner);
        // Kept in no field: only a click reaches it.
        Button("continueClose", s.continuePanel, owner);

        s.howtoPanel = Make("howtoPanel");
        s.howToImg = Add<UITexture>("howToImg", s.howtoPanel);
        s.howToTxt = Add<UITexture>("howToTxt", s.howtoPanel);
        s.dots = new[] { Add<UISprite>("dot1", s.howtoPanel), Add<UISprite>("dot2", s.howtoPanel), Add<UISprite>("dot3", s.howtoPanel) };
        Button("hideHowTo", s.howtoPanel, owner);

        s.loadingPanel = Make("loadingPanel");
    }

    public static void LevelScene()
    {
        GameObject prefabs = Prefabs();
        GameObject owner = Make("LevelManager");
        LevelManager l = owner.AddComponent<LevelManager>();

        l.cam = Add<Camera>("cam");
        l.point = Make("point");
        l.point2 = Make("point2");
        l.parent = Make("parent");
        l.img = Add<UITexture>("img");
        l.uiPanel = Make("uiPanel");
        l.pallet = Make("pallet", l.uiPanel);
        l.palletPage = Make("palletPage", l.uiPanel);

        l.pixelObj = Make("pixelObj", prefabs);
        // img points inside the prefab, so each copy's PIXEL gets the copy's own sprite.
        l.pixelObj.AddComponent<PIXEL>().img = l.pixelObj.AddComponent<UISprite>();
        // No target here; the Label, clear and select children below are looked up by name.
        l.colorObj = Button("colorBtnClick", prefabs, null).gameObject;
        Add<UILabel>("Label", l.colorObj);
        Add<UISprite>("clear", l.colorObj);
        Add<UISprite>("select", l.colorObj);
        l.pagePoint = Add<UISprite>("pagePoint", prefabs).gameObject;

        l.levelTxt = Add<UILabel>("levelTxt", l.uiPanel);
        l.mistakeTxt = Add<UILabel>("mistakeTxt", l.uiPanel);
        Add<UISprite>("img", l.mistakeTxt.gameObject);
        Button("pauseGame", l.uiPanel, owner);
        l.zoomInBtn = Button("zoomIn", l.uiPanel, owner).gameObject;
        l.zoomOutBtn = Button("zoomOut", l.uiPanel, owner).gameObject;
        Button("zoomReset", l.uiPanel, owner);
        l.resetPixelBtn = Button("resetPixel", l.uiPanel, owner).gameObject;
        Add<UISprite>("select", l.resetPixelBtn);
        // No collider, so Host's click always refuses it.
        l.resetAllPixelBtn = Make("resetAllPixelBtn", l.uiPanel);
        l.magicBtn = Button("magicPenClick", l.uiPanel, owner).gameObject;
        // magicTimeTxt and magicCancel sit under magicTimer and go inactive with it.
        l.magicTimer = Add<UISprite>("magicTimer", l.uiPanel).gameObject;
        l.magicTimeTxt = Add<UILabel>("magicTimeTxt", l.magicTimer);
        Button("magicCancel", l.magicTimer, owner);

        l.pausePanel = Make("pausePanel");
        l.pauseImg = Add<UISprite>("pauseImg", l.pausePanel);
        l.continueImg = Button("resumeGame", l.pausePanel, owner);
        // home and replayGame appear again on clearPanel; a click takes the first active object of
        // each name, this pausePanel one when both are active.
        l.backImg = Button("home", l.pausePanel, owner);
        l.renewImg = Button("replayGame", l.pausePanel, owner);

        l.clearPanel = Make("clearPanel");
        l.clearImg = Add<UISprite>("clearImg", l.clearPanel);
        l.clearLevelTxt = Add<UILabel>("clearLevelTxt", l.clearPanel);
        l.clearTexture = Add<UITexture>("clearTexture", l.clearPanel);
        l.back2Img = Button("home", l.clearPanel, owner);
        l.renew2Img = Button("replayGame", l.clearPanel, owner);
        l.nextImg = Button("nextGame", l.clearPanel, owner);
        l.nextBtn = l.nextImg.gameObject;
        Button("showImg", l.clearPanel, owner);
        // At the root, so moving or hiding clearPanel leaves it in place.
        l.showCloseBtn = Button("hideImg", null, owner).gameObject;

        l.unpickPanel = Make("unpickPanel");
        l.magicTitleImg = Add<UISprite>("magicTitleImg", l.unpickPanel);
        l.magicScriptImg = Add<UISprite>("magicScriptImg", l.unpickPanel);
        l.magicCancelImg = Button("unpickCancel", l.unpickPanel, owner);
        l.magicWatchImg = Button("unpickYes", l.unpickPanel, owner);

        l.reviewPanel = Make("reviewPanel");
        l.reviewTitleImg = Add<UISprite>("reviewTitleImg", l.reviewPanel);
        l.reviewScriptImg = Add<UISprite>("reviewScriptImg", l.reviewPanel);
        l.reviewYesImg = Button("reviewYesClick", l.reviewPanel, owner);
        l.reviewNoImg = Button("reviewNoClick", l.reviewPanel, owner);

        l.savePanel = Make("savePanel");
        l.loadingPanel = Make("loadingPanel");
    }
}
