/*
 * Runs one level of a pixel colouring puzzle in a Unity scene. It builds a grid of PIXEL objects
 * from Vars.colors and a numbered palette from Vars.pickColor, then lets the player pan,
 * pinch-zoom and paint cells. Input goes from Update through touchMove, zoom and getPixel into the
 * PIXEL methods reset and setColor. correct lowers a per-colour count, and when every count is
 * zero, clearGame and clear show the finished picture. Progress is kept as one PNG per level:
 * saveTexture writes it, and loadImg reads it back before makePixel, so path and loadTex must be
 * set before makePixel runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// Grid indexed [x, y] in image pixels; a cell stays null where Vars.colors is Color.clear, so
	/// every access below checks for null.
	/// </summary>
	private PIXEL[,] pixels = new PIXEL[1,1];
	public Camera cam;
	public GameObject point;
	public GameObject point2;
	public GameObject parent;
	public GameObject pixelObj;
	public GameObject uiPanel;
	public GameObject pallet;
	public GameObject colorObj;
	public GameObject pausePanel;
	public GameObject clearPanel;
	public GameObject savePanel;
	public GameObject loadingPanel;
	public GameObject unpickPanel;
	public GameObject zoomInBtn;
	public GameObject zoomOutBtn;
	public GameObject resetPixelBtn;
	public GameObject resetAllPixelBtn;
	public GameObject magicBtn;
	public GameObject palletPage;
	public GameObject pagePoint;
	public UITexture img;
	Texture2D loadTex;
	public UILabel levelTxt;
	public UILabel mistakeTxt;
	private string path = string.Empty;
	
	private List<GameObject> palletBtns = new List<GameObject>();
	private List<GameObject> palletPoints = new List<GameObject>();
	/// <summary>
	/// Remaining unfinished cells per palette index, filled by makePixel and decremented by
	/// correct; the level is cleared when the sum reaches zero.
	/// </summary>
	private int[] checkCnt = new int[1];
	/// <summary>
	/// Palette index being painted, or 99 for the magic pen, 100 for the eraser, and -1 for nothing
	/// selected.
	/// </summary>
	private int selectColor = -1;
	private Vector2 startColorDrag = Vector2.zero;
	private Vector2 touch1 = Vector2.zero;
	private Vector2 touch2 = Vector2.zero;
	private Vector2 startPos = Vector2.zero;
	/// <summary>
	/// Parent position at the start of a press; Vector2.zero means no press has started yet, so
	/// Update records it and the pressed cell on the first held frame.
	/// </summary>
	private Vector2 targetStartPos = Vector2.zero;
	/// <summary>
	/// Cell under the finger as an Index; (-1, -1) means none, and the painting code skips that
	/// value.
	/// </summary>
	private Index curPixel = new Index(0,0);
	bool firstPlay = true;
	/// <summary>
	/// Orthographic size of the camera, kept between pixelSize/100 and 1; smaller values mean more
	/// zoom.
	/// </summary>
	private float cameraSize = 1f;
	/// <summary>
	/// World units per cell, the smaller of 500/width and 600/height so the picture fits a 500 by
	/// 600 area.
	/// </summary>
	private float pixelSize = 0;
	/// <summary>
	/// Half the picture's width in world units; move uses it and canvasSizeY to clamp panning.
	/// </summary>
	private float canvasSizeX = 0;
	private float canvasSizeY = 0;
	private float sizeW = 0;
	private float sizeH = 0;
	private float size = 0;

	/// <summary>
	/// Visible palette page; each page is 720 units wide and holds 8 buttons.
	/// </summary>
	private int pageNum = 0;

	/// <summary>
	/// False while a level is loading, which lets correct and clearGame skip the clear effects and
	/// the delay.
	/// </summary>
	private bool isStart = false;
	private bool isColorDrag = false;
	private float moveDis = 0;
	private bool isMove = false;
	private bool isDrag = false;
	private float pressTime = 0f;
	private int wrongCount = 0;
	private float startDis = 0;
	private float startSize = 0;
	private bool isZoom = false;
	public UILabel clearLevelTxt;
	public UITexture clearTexture;
	public GameObject showCloseBtn;
	public GameObject nextBtn;
	private bool isPause = false;
	/// <summary>
	/// True after a level is cleared, until touchReset runs; painting and panning are ignored while
	/// it is set.
	/// </summary>
	private bool isRestart = false;

	/// <summary>
	/// Length of the magic pen in seconds; magicTime counts down from it in Update.
	/// </summary>
	private float FullMagicTime = 15f;
	private float magicTime = 0f;
	public GameObject magicTimer;
	public UILabel magicTimeTxt;

	private bool isUnpick = false;
	public UISprite pauseImg;			
	public UISprite backImg;			
	public UISprite continueImg;			
	public UISprite renewImg;			
	public UISprite clearImg;			
	public UISprite back2Img;			
	public UISprite renew2Img;			
	public UISprite nextImg;			
	public UISprite magicTitleImg;			
	public UISprite magicScriptImg;		
	public UISprite magicCancelImg;			
	public UISprite magicWatchImg;			
	public UISprite reviewTitleImg;			
	public UISprite reviewScriptImg;			
	public UISprite reviewYesImg;			
	public UISprite reviewNoImg;			
	public GameObject reviewPanel;
	private bool isreview = false;
	// Use this for initialization
	void Start () {
		loadingPanel.SetActive (false);
		savePanel.SetActive (false);
		reviewPanel.SetActive (false);

		Singleton<AdMobManager>.Instance.bannerShow_1 ();

		// Runs once per session: the first time, screenWid is 0. It becomes (16/9) divided by
		// height/width. For example, a 1080x2160 screen gives 1.778/2 = 0.889, and that narrows
		// the UI panel's x scale to match.
		if(Vars.screenWid == 0){
			float baseRatio = 16/9f;
			float screenRatio = (float)Screen.height/Screen.width;
			Vars.screenWid = baseRatio/screenRatio;
			Vars.init ();
			Singleton<AdMobManager>.Instance.Init ();
		}

		setLocale ();

		uiPanel.transform.localScale = new Vector3 (Vars.screenWid,1f,1f);

		pausePanel.transform.localPosition = new Vector2 (0,0);
		pausePanel.SetActive (false);

		clearPanel.transform.localPosition = new Vector2 (0,0);
		clearPanel.SetActive (false);

		unpickPanel.SetActive (false);

		loadImg ();

	}

	/// <summary>
	/// Loads the level in Vars.selectLevel, restores saved progress, rebuilds palette and grid,
	/// then selects the first colour that still has cells left. makePallet must run before
	/// makePixel, because colorBtnClick below indexes palletBtns.
	/// </summary>
	void loadImg(){
		if(Vars.selectLevel == 0){
			// Level 0 means no level was chosen, so a fixed level is used instead.
			Vars.selectLevel = 287;
		}
		Vars.loadImg (Vars.selectLevel);

		// The furthest level reached is kept: every level below it is recorded as cleared.
		if(Vars.selectLevel - 1 > Vars.clearLevel){
			Vars.clearLevel = Vars.selectLevel - 1;
		}
		PlayerPrefs.SetInt ("clearLevel",Vars.clearLevel);

		wrongCount = 0;

		// Saved progress for a level lives in one PNG named after the level number, in the
		// persistent data folder.
		path = Application.persistentDataPath + "/"+ Vars.selectLevel +".PNG";
		makePallet();

		// Frees the previous level's texture before loading; a size of 1x1 is replaced by
		// LoadImage with the PNG's real size.
		if(loadTex != null){
			Destroy(loadTex);
		}
		loadTex = null;
		if(System.IO.File.Exists(path))
		{
			byte[] readBinary = System.IO.File.ReadAllBytes (path);
			loadTex = new Texture2D (1, 1);
			loadTex.LoadImage (readBinary);
		}
		makePixel();

		// findFirst is one-based so that 0 can mean every colour is already finished; in that case
		// no colour is selected.
		int findFirst = 0;
		for(int i=0; i < checkCnt.Length; i++){
			if(checkCnt[i] != 0){
				findFirst = i+1;
				break;
			}
		}


		if(findFirst > 0){
			colorBtnClick (palletBtns [findFirst-1]);

			// Shows the page that holds the chosen button. For example, findFirst 11 is index 10,
			// which is page 10/8 = 1, so the pallet sits at x = -720.
			pageNum = (findFirst - 1)/8;
			pallet.transform.localPosition = new Vector3 (-pageNum*720,-500f,0);
			setColorPoint ();
		}

		isStart = true;

		showCloseBtn.SetActive (false);

		cameraSize = 1f;
		cam.orthographicSize = cameraSize;

		loadingPanel.SetActive (false);
	}

	/// <summary>
	/// Rebuilds the grid for Vars.img: it sizes the faded guide image, creates a PIXEL child for
	/// each coloured cell, counts cells per colour into checkCnt, and then reapplies colours saved
	/// in loadTex.
	/// </summary>
	void makePixel(){
		magicTime = 0f;
		magicTimer.SetActive (false);

		img.mainTexture = Vars.img;
		img.MakePixelPerfect ();
		img.enabled = true;

		checkCnt = new int[Vars.pickColor.Count];
		
		foreach(Transform t in parent.transform){
			GameObject.Destroy(t.gameObject);
		}
		
		// For example, a 100x60 image gives sizeW 5 and sizeH 10; the smaller value, 5, is used,
		// so the picture is 500 by 300 units.
		sizeW = 500 / (float)Vars.img.width;
		sizeH = 600 / (float)Vars.img.height;

		size = sizeW;

		if(sizeW > sizeH){
			size = sizeH;
		}

		// The guide sprite is 2 units square and scaled by half the canvas size, so its final size
		// equals the picture's size in world units.
		img.width = 2;
		img.height = 2;

		canvasSizeX = Vars.img.width*size/2;
		canvasSizeY = Vars.img.height*size/2;

		img.transform.localScale = new Vector3(canvasSizeX, canvasSizeY,1f);
		// Centres the picture horizontally and lifts it 100 units. With the 100x60 example, it
		// sits at (-250, -50); parent copies this so cell (i, j) lands at (i*5, j*5) relative to
		// it.
		img.transform.localPosition = new Vector2(-(Vars.img.width*size)/2,-(Vars.img.height*size)/2 + 100);

		img.color = new Color (0.3f, 0.3f, 0.3f, 0.4f);

		parent.transform.localPosition = img.transform.localPosition;
		
		pixelSize = sizeW;
		if(sizeW > sizeH){
			pixelSize = sizeH;
		}
		
		// Any colour in Vars.colors must appear in Vars.pickColor; IndexOf below would return -1
		// otherwise, and checkCnt would be indexed out of range.
		pixels = new PIXEL[Vars.img.width, Vars.img.height];
		
		for (int i=0; i < Vars.colors.GetLength(0); i++) {
			for(int j=0; j < Vars.colors.GetLength(1); j++){
				if(Vars.colors[i,j] != Color.clear){
					int cNum = Vars.pickColor.IndexOf(Vars.colors[i,j]);
					checkCnt[cNum]++;

					GameObject pixel = NGUITools.AddChild(parent, pixelObj);
					pixel.GetComponent<UISprite>().width = 2;
					pixel.GetComponent<UISprite>().height = 2;
					// The 2-unit sprite is scaled to 1.02 cells, so neighbouring cells overlap
					// slightly.
					pixel.transform.localScale = new Vector2(pixelSize*1.02f/2,pixelSize*1.02f/2);
					pixels[i,j] = pixel.GetComponent<PIXEL>();
					pixels[i,j].setInit(cNum+1, Vars.colors[i,j],false);
					pixel.name = "PIXEL_" + i +"_" + j;

					pixel.transform.localPosition = new Vector2(i*pixelSize,j*pixelSize);
				}
			}
		}

		// Only cells with alpha above 0 in the saved PNG are restored; saveTexture writes correct
		// cells in their colour and every other cell as clear.
		if(loadTex != null){
			for (int i=0; i < Vars.colors.GetLength(0); i++) {
				for(int j=0; j < Vars.colors.GetLength(1); j++){
					if(Vars.colors[i,j] != Color.clear){
						if(loadTex != null){
							if(loadTex.GetPixel (i,j).a > 0){
								pixels[i,j].setColorInit(loadTex.GetPixel (i,j));
							}
						}
					}
				}
			}
		}

		zoomInBtn.GetComponent<UISprite> ().alpha = 1f;
		zoomInBtn.GetComponent<BoxCollider> ().enabled = true;
		zoomOutBtn.GetComponent<UISprite> ().alpha = 1f;
		zoomOutBtn.GetComponent<BoxCollider> ().enabled = true;

		if (Singleton<AdMobManager>.Instance.isRewardAdsReady () ) {
			magicBtn.SetActive (true);
		}
		
	}

	/// <summary>
	/// Rebuilds palette buttons named "btn_i" and one page dot per 8 buttons. colorBtnClick parses
	/// the index back out of the name.
	/// </summary>
	void makePallet(){
		
		int palletCount = Vars.pickColor.Count;
		int palletSize = 80;
		
		if(palletCount < 17){
			palletSize = 80;
		} else if(palletCount < 25){
			palletSize = 50;
		} else {
			palletSize = 35;
		}
		
		foreach(Transform t in pallet.transform){
			GameObject.Destroy(t.gameObject);
		}
		
		foreach(Transform t in palletPage.transform){
			GameObject.Destroy(t.gameObject);
		}
		
		palletBtns.Clear ();
		palletPoints.Clear ();
		
		for (int i=0; i < palletCount; i++) {
			GameObject btn = NGUITools.AddChild(pallet, colorObj);
			// Buttons are 90 units apart, starting at -315, so 8 of them fill one 720-wide page.
			// Index 8 starts the next page at x = 405.
			btn.transform.localPosition = new Vector2(-315+ i*90,-85);
			btn.GetComponent<UIButtonMessage>().target = gameObject;
			btn.GetComponent<UISprite>().color = Vars.pickColor[i];
			btn.transform.Find("Label").GetComponent<UILabel>().text = (i+1).ToString ();
			btn.transform.Find("clear").GetComponent<UISprite>().enabled = false;
			btn.name = "btn_" + i;
			palletBtns.Add(btn);
		}
		
		// Centres the dots 40 units apart. For example, 17 colours give 3 pages and pagePos 40, so
		// the dots sit at -40, 0 and 40. 16 colours give 2 pages and pagePos 20, so they sit at
		// -20 and 20.
		int pageCnt = (palletCount-1)/8 + 1;
		int pagePos = pageCnt/2*40;
		
		if(pageCnt % 2 == 0){
			pagePos -= 20;
		}
		
		for(int i=0; i < pageCnt; i++){
			GameObject page = NGUITools.AddChild(palletPage, pagePoint);
			page.transform.localPosition = new Vector2(-pagePos+i*40,0);
			palletPoints.Add (page);
		}


	}

	/// <summary>
	/// Selects a palette colour. It raises that button, highlights only the unfinished cells whose
	/// target is this colour, and shows how many remain. It does nothing while the magic pen is
	/// running.
	/// </summary>
	void colorBtnClick(GameObject obj){
		if(magicTime > 0){
			return;
		}

		// Clears the pressed cell so that the release of this button press does not paint a cell
		// in Update.
		curPixel = new Index (-1, -1);
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_select"),1f);
		// The name has the form "btn_" followed by the index, so the text after the first 4
		// characters is the palette index.
		selectColor = int.Parse(obj.name.Substring(4,obj.name.Length-4));
		
		for(int i=0; i < Vars.pickColor.Count; i++){
			palletBtns[i].transform.localPosition = new Vector2(palletBtns[i].transform.localPosition.x,-85);
		}
		
		obj.transform.localPosition = new Vector2(obj.transform.localPosition.x,-45);
		
		for(int i=0; i < pixels.GetLength(0); i++){
			for(int j=0; j < pixels.GetLength(1); j++){
				if(pixels[i,j] != null){
					if(pixels[i,j].correct == false && pixels[i,j].color == Vars.pickColor[selectColor]){
						pixels[i,j].setActive(true);
					} else {
						pixels[i,j].setActive(false);
					}
				}
			}
		}

		mistakeTxt.gameObject.SetActive (true);
		mistakeTxt.transform.Find ("img").GetComponent<UISprite> ().color = Vars.pickColor[selectColor];
		mistakeTxt.text = checkCnt [selectColor].ToString ();

	}
	// Update is called once per frame
	void Update () {

		// Escape closes the topmost state first, in this order: review prompt, magic pen prompt,
		// clear screen (back to menu), pause panel. Otherwise it opens the pause panel.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(isreview == true){
				reviewNoClick();
			} else if(isUnpick == true){
				unpickCancel();
			} else if(isRestart == true){
				backToMenu();
			} else if(isPause == true){
				resumeGame();
			} else {
				pauseGame();
			}

		}

		// While paused or while the magic pen prompt is open, all input and the magic timer are
		// frozen.
		if(isPause){
			return;
		}

		if(isUnpick){
			return;
		}
		// Ends the pen when the countdown passes zero; magicCancel also resets selectColor to -1.
		if(magicTime > 0){
			magicTime -= Time.deltaTime;
			checkMagicTime();
			if(magicTime <= 0){
				magicTime = 0;
				magicCancel();
			}
		}


		if (Input.GetMouseButtonDown (0) ) {
			// Maps the mouse or touch point to a virtual canvas of 720*screenWid by 1280 centred
			// on the screen. On a 1080-wide screen with screenWid 1, x = 1080 maps to
			// (1080-540)*0.667 = 360.
			float touchX = (Input.mousePosition.x - Screen.width/2) * (720*Vars.screenWid/Screen.width);
			float touchY = (Input.mousePosition.y - Screen.height/2) * (1280f/Screen.height);
			// A press below -450 starts in the palette strip, so it swipes pages instead of moving
			// or painting the picture.
			if(touchY < -450){
				isColorDrag = true;
				startColorDrag = new Vector2(touchX, touchY);
			}
		}
		if (Input.GetMouseButton (0) ) {
			float touchX = (Input.mousePosition.x - Screen.width/2) * (720*Vars.screenWid/Screen.width);
			float touchY = (Input.mousePosition.y - Screen.height/2) * (1280f/Screen.height);
			touch1 = new Vector2(touchX, touchY);
			if(isColorDrag){
				colorMove(touch1);
			} else { 
				if(Input.touchCount < 2){
					// On the first held frame, records the parent position that panning is
					// relative to, and the cell that a tap will paint.
					if(targetStartPos == Vector2.zero){
						targetStartPos = parent.transform.localPosition;
						curPixel = getPixel (touch1);
					}
					touchMove(touch1);
				} else if (Input.touchCount == 2){
					isMove = false;
					isDrag = false;
					pressTime = 0f;
					zoom();
				}
			}
		}

		if (Input.GetMouseButton (1) && !isColorDrag ) {
			float touchX = (Input.mousePosition.x - Screen.width/2) * (720*Vars.screenWid/Screen.width);
			float touchY = (Input.mousePosition.y - Screen.height/2) * (1280f/Screen.height);
			touch2 = new Vector2(touchX, touchY);
			point2.transform.localPosition = touch2;
		}

		// A tap paints only if the press never became a pan or a zoom. Otherwise, the release only
		// ends the gesture.
		if (Input.GetMouseButtonUp (0)) {
			if(Input.touchCount < 2){
				if(!isRestart){
					if(!isMove && !isZoom){
						if(selectColor >= 0){

							if(curPixel.x >= 0 && curPixel.y >= 0){
								if(pixels[curPixel.x, curPixel.y] != null){
									// 100 erases the cell, and 99 paints the cell with its own
									// target colour. Any other index paints with the palette
									// colour, which may be wrong for this cell.
									if(selectColor == 100){
										pixels[curPixel.x, curPixel.y].reset();
									} else if(selectColor == 99){
										pixels[curPixel.x, curPixel.y].setColor(pixels[curPixel.x, curPixel.y].color);
									}
									else {
										pixels[curPixel.x, curPixel.y].setColor(Vars.pickColor[selectColor]);
									}
								} 
							}
						}
					}
				}
			}
		}

		// When no finger is left on Android, every gesture state goes back to its idle values, and
		// a palette swipe is settled onto a page.
		if(Input.touchCount == 0 && Application.platform == RuntimePlatform.Android){
			startPos = Vector2.zero;
			targetStartPos = Vector2.zero;
			touch1 = Vector2.zero;
			touch2 = Vector2.zero;
			point2.transform.localPosition = new Vector2(0,-1000);
			isMove = false;
			isDrag = false;
			isZoom = false;
			if(isColorDrag){
				colorMoveEnd();
				isColorDrag = false;
			}

			pressTime = 0f;
			startDis = 0;
			startSize = 0;
		}

	}

	/// <summary>
	/// Moves the pallet with the finger, relative to the current page.
	/// </summary>
	void colorMove(Vector2 pos){
		moveDis = pos.x - startColorDrag.x;

		pallet.transform.localPosition = new Vector3 (-pageNum*720 +moveDis,-500f,0);

	}

	/// <summary>
	/// A swipe of more than 100 units turns one page, clamped to the first and last page. A shorter
	/// swipe tweens back to the current page.
	/// </summary>
	void colorMoveEnd(){
		if(moveDis > 100f){
			pageNum--;
			if(pageNum < 0){
				pageNum = 0;
			}
		} else if(moveDis < -100f){
			pageNum++;
			if(pageNum > palletPoints.Count-1){
				pageNum = palletPoints.Count-1;
			}
		}


		if(pallet.GetComponent<TweenPosition>()){
			GameObject.Destroy(pallet.GetComponent<TweenPosition>());
		}
		TweenPosition tw = pallet.AddComponent<TweenPosition>();
		
		tw.from = pallet.transform.localPosition;
		tw.to = new Vector3 (-pageNum*720f,-500f,0);
		tw.duration = 0.3f;
		tw.enabled = true;
		setColorPoint ();
	}

	void setColorPoint(){
		for(int i=0; i < palletPoints.Count; i++){
			palletPoints[i].GetComponent<UISprite>().color = Color.white;
		}
		palletPoints [pageNum].GetComponent<UISprite> ().color = new Color(1,0.5f,0,1);

	}

	/// <summary>
	/// Handles a held single touch. Moving more than 15 units makes it a pan. Holding still for
	/// more than 0.15 seconds with a colour selected makes it drag painting, which paints each new
	/// cell the finger enters.
	/// </summary>
	void touchMove(Vector2 pos){
		if(pos.y < -355f){
			return;
		}

		// startPos of zero marks the first sample of this press, which only records the start.
		if(startPos == Vector2.zero){
			startPos = pos;
		} else {
			// Once drag painting has begun, moving no longer turns the press into a pan.
			if(Vector2.Distance(startPos, pos) > 15f && !isDrag){
				isMove = true;
				pressTime = 0f;
			}
			
			if(!isRestart){
				if(!isMove){
					pressTime += Time.deltaTime;
					// The long press paints the cell under the finger at once and sets isDrag, so
					// later frames only paint when the cell changes.
					if(pressTime > 0.15f && !isDrag){
						if(selectColor >= 0){
							isDrag = true;
							curPixel = getPixel(pos);
							if(curPixel.x >= 0 && curPixel.y >= 0){
								if(pixels[curPixel.x, curPixel.y] != null){
									if(selectColor == 100){
										pixels[curPixel.x, curPixel.y].reset();
									} else if(selectColor == 99){
										pixels[curPixel.x, curPixel.y].setColor(pixels[curPixel.x, curPixel.y].color);
									}
									else {
										pixels[curPixel.x, curPixel.y].setColor(Vars.pickColor[selectColor]);
									}
								} 
							}
						}

					}
				}
			}
			
		}
		
		if(isMove){
			// Screen movement is scaled by cameraSize, because a smaller orthographic size shows
			// fewer world units. For example, a 100-unit swipe at size 0.5 moves the picture 50
			// units.
			move(targetStartPos - (startPos - pos) * cameraSize);
		}
		if(isDrag){
			Index cell = getPixel(pos);
			// Staying in the same cell paints nothing more, so each cell is set once per visit.
			if(curPixel.x == cell.x && curPixel.y == cell.y){
				return;
			}
			curPixel = cell;
			if(curPixel.x >= 0 && curPixel.y >= 0){
				if(pixels[curPixel.x, curPixel.y] != null){
					if(selectColor == 100){
						pixels[curPixel.x, curPixel.y].reset();
					} else if(selectColor >= 0){
						if(selectColor == 99){
							pixels[curPixel.x, curPixel.y].setColor(pixels[curPixel.x, curPixel.y].color);
						}
						else {
							pixels[curPixel.x, curPixel.y].setColor(Vars.pickColor[selectColor]);
						}
					}
				} 
			}
		}
	}

	/// <summary>
	/// Takes a one-based colour number, matching the cNum+1 that makePixel passes to setInit. It
	/// counts one finished cell, retires the button when its colour is done, and clears the level
	/// when all counts are zero.
	/// </summary>
	void correct(int cNum){
		checkCnt[cNum-1] --;
		mistakeTxt.text = checkCnt [cNum-1].ToString ();
		if(checkCnt[cNum-1] == 0){
			mistakeTxt.gameObject.SetActive(false);
		}
		if(checkCnt[cNum-1] == 0){
			palletBtns[cNum-1].GetComponent<BoxCollider>().enabled = false;
			palletBtns[cNum-1].transform.Find("Label").GetComponent<UILabel>().text = string.Empty;
			palletBtns[cNum-1].transform.Find("clear").GetComponent<UISprite>().enabled = true;
			palletBtns[cNum-1].transform.localPosition = new Vector2(palletBtns[cNum-1].transform.localPosition.x,-85);
			// The selection is dropped when a colour is finished, except during the magic pen,
			// which must keep painting any colour.
			if(selectColor != 99){
				selectColor = -1;
			}
			palletBtns[cNum-1].GetComponent<UISprite>().alpha = 0.7f;
		}
		
		int allCnt = 0;
		for(int i=0; i < checkCnt.Length; i++){
			allCnt += checkCnt[i];
		}
		
		// Clearing while isStart is false calls clearGame without the analytics event, the
		// next-button update or the touch reset.
		if(allCnt == 0){

			// The Next button is greyed out and disabled on Vars.maxLevel, so nextGame cannot go
			// beyond it.
			if(isStart){
				Vars.saveClear(Vars.selectLevel);

				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("STITCH_CLEAR","LEVEL " + Vars.selectLevel.ToString(),"1",1L);
				if(Vars.selectLevel == Vars.maxLevel){
					nextBtn.GetComponent<UISprite>().alpha = 0.5f;
					nextBtn.GetComponent<BoxCollider>().enabled = false;
				} else {
					nextBtn.GetComponent<UISprite>().alpha = 1f;
					nextBtn.GetComponent<BoxCollider>().enabled = true;
				}



				clearGame();
				startPos = Vector2.zero;
				targetStartPos = Vector2.zero;
				touch1 = Vector2.zero;
				touch2 = Vector2.zero;
				point2.transform.localPosition = new Vector2(0,-1000);
				isMove = false;
				isDrag = false;
				pressTime = 0f;
				startDis = 0;
				startSize = 0;
			} else {
				clearGame();
			}
		}
	}

	/// <summary>
	/// Adds to the mistake total for this level; loadImg resets it to 0.
	/// </summary>
	void wrong(int num){
		wrongCount += num;
	}

	/// <summary>
	/// Pans the picture; it is ignored during a zoom or after a clear. The guide image follows the
	/// parent.
	/// </summary>
	void move(Vector2 pos){
		if(isZoom || isRestart){
			return;
		}
		// Keeps x between -2*canvasSizeX and 0, and y between -2*canvasSizeY and 0. For example,
		// with canvasSizeX 250, x stays in [-500, 0].
		if(pos.x > -canvasSizeX + canvasSizeX){
			pos.x = -canvasSizeX + canvasSizeX;
		}
		if(pos.x < -canvasSizeX - canvasSizeX){
			pos.x = -canvasSizeX - canvasSizeX;
		}

		if(pos.y > -canvasSizeY + canvasSizeY){
			pos.y = -canvasSizeY + canvasSizeY;
		}
		if(pos.y < -canvasSizeY - canvasSizeY){
			pos.y = -canvasSizeY - canvasSizeY;
		}
		parent.transform.localPosition = pos;
		img.transform.localPosition = parent.transform.localPosition;
	}

	/// <summary>
	/// Pinch zoom. The first frame stores the starting finger distance and camera size, and later
	/// frames zoom relative to those until the fingers lift.
	/// </summary>
	void zoom(){
		isZoom = true;
		isMove = false;
		isDrag = false;
		Touch touchOne = Input.GetTouch(0);
		Touch touchTwo = Input.GetTouch(1);
		float distance = Vector2.Distance(touchOne.position, touchTwo.position);
		if (startSize == 0) {
			startSize = cameraSize;
		}
		if (startDis == 0) {
			startDis = distance;
		}
		// Spreading the fingers 240 pixels farther gives 0.2, so the size drops by 0.2 and the
		// view zooms in.
		float sizeChange = (distance-startDis)/1200f;
		cameraSize = startSize - sizeChange;

		//카메라 최소 크기보다 작으면 최소 크기로 고정
		if(cameraSize < pixelSize/100f){
			cameraSize = pixelSize/100f;
			zoomInBtn.GetComponent<UISprite> ().alpha = 0.5f;
			zoomInBtn.GetComponent<BoxCollider> ().enabled = false;
		} else {
			zoomInBtn.GetComponent<UISprite> ().alpha = 1f;
			zoomInBtn.GetComponent<BoxCollider> ().enabled = true;
		}

		if(cameraSize > 1f){
			cameraSize = 1f;
			zoomOutBtn.GetComponent<UISprite> ().alpha = 0.5f;
			zoomOutBtn.GetComponent<BoxCollider> ().enabled = false;
		} else {
			zoomOutBtn.GetComponent<UISprite> ().alpha = 1f;
			zoomOutBtn.GetComponent<BoxCollider> ().enabled = true;
		}
		cam.orthographicSize = cameraSize;
		// The guide image fades as you zoom: at size 1 its alpha is 0.4, and at 0.6 or less it is
		// 0.
		img.alpha = cameraSize-0.6f;

	
	}

	/// <summary>
	/// Zoom button: steps 0.1 toward the minimum of pixelSize/100 and tweens the camera over 0.2
	/// seconds. With pixelSize 5, the minimum is 0.05.
	/// </summary>
	void zoomIn(){
		if(cameraSize <= pixelSize/100f){
			return;
		}
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		
		zoomOutBtn.GetComponent<UISprite> ().alpha = 1f;
		zoomOutBtn.GetComponent<BoxCollider> ().enabled = true;
		cameraSize -= 0.1f;
		if(cameraSize < pixelSize/100f){
			cameraSize = pixelSize/100f;
			zoomInBtn.GetComponent<UISprite> ().alpha = 0.5f;
			zoomInBtn.GetComponent<BoxCollider> ().enabled = false;
		}
		if(cam.gameObject.GetComponent<TweenOrthoSize>()){
			GameObject.Destroy(cam.gameObject.GetComponent<TweenOrthoSize>());
		}
		TweenOrthoSize tw = cam.gameObject.AddComponent<TweenOrthoSize>();
		
		tw.from = cam.orthographicSize;
		tw.to = cameraSize;
		tw.duration = 0.2f;
		tw.enabled = true;
		img.alpha = cameraSize-0.6f;

	}

	void zoomOut(){
		if(cameraSize >= 1f){
			return;
		}
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		
		zoomInBtn.GetComponent<UISprite> ().alpha = 1f;
		zoomInBtn.GetComponent<BoxCollider> ().enabled = true;
		cameraSize += 0.1f;
		if(cameraSize >= 1f){
			cameraSize = 1f;
			zoomOutBtn.GetComponent<UISprite> ().alpha = 0.5f;
			zoomOutBtn.GetComponent<BoxCollider> ().enabled = false;
		}
		if(cam.gameObject.GetComponent<TweenOrthoSize>()){
			GameObject.Destroy(cam.gameObject.GetComponent<TweenOrthoSize>());
		}
		TweenOrthoSize tw = cam.gameObject.AddComponent<TweenOrthoSize>();
		
		tw.from = cam.orthographicSize;
		tw.to = cameraSize;
		tw.duration = 0.2f;
		tw.enabled = true;
		img.alpha = cameraSize-0.6f;

	}

	/// <summary>
	/// Tweens the picture back to its starting position and the camera back to size 1, then
	/// disables zoom-out, since size 1 is the limit.
	/// </summary>
	void zoomReset(){
		zoomInBtn.GetComponent<UISprite> ().alpha = 1f;
		zoomInBtn.GetComponent<BoxCollider> ().enabled = true;
		zoomOutBtn.GetComponent<UISprite> ().alpha = 1f;
		zoomOutBtn.GetComponent<BoxCollider> ().enabled = true;
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		if(parent.transform.localPosition == new Vector3(-img.width/2,-img.height/2 + 100,0)){
		} else {
			if(parent.gameObject.GetComponent<TweenPosition>()){
				GameObject.Destroy(parent.gameObject.GetComponent<TweenPosition>());
			}
			TweenPosition tw = parent.gameObject.AddComponent<TweenPosition>();
			
			tw.from = parent.transform.localPosition;
			tw.to = new Vector3(-(Vars.img.width*size)/2,-(Vars.img.height*size)/2 + 100, 0);
			tw.duration = 0.3f;
			

			if(img.gameObject.GetComponent<TweenPosition>()){
				GameObject.Destroy(img.gameObject.GetComponent<TweenPosition>());
			}
			TweenPosition tw2 = img.gameObject.AddComponent<TweenPosition>();
			
			tw2.from = img.transform.localPosition;
			tw2.to = new Vector3(-(Vars.img.width*size)/2,-(Vars.img.height*size)/2 + 100, 0);
			tw2.duration = 0.3f;
		}
		cameraSize = 1f;
		img.alpha = cameraSize-0.6f;
		if(cam.gameObject.GetComponent<TweenOrthoSize>()){
			GameObject.Destroy(cam.gameObject.GetComponent<TweenOrthoSize>());
		}
		TweenOrthoSize tw3 = cam.gameObject.AddComponent<TweenOrthoSize>();
		
		tw3.from = cam.orthographicSize;
		tw3.to = cameraSize;
		tw3.duration = 0.3f;
		tw3.enabled = true;

		zoomOutBtn.GetComponent<UISprite> ().alpha = 0.5f;
		zoomOutBtn.GetComponent<BoxCollider> ().enabled = false;
	}

	/// <summary>
	/// Converts a virtual-canvas point to a cell; a point in the palette strip or outside the image
	/// gives (-1, -1).
	/// </summary>
	Index getPixel(Vector2 pos){
		if(pos.y < -355f){
			return new Index(-1,-1);
		}
		
		int x = -1;
		int y = -1;
		// The point is scaled by cameraSize into world units and made relative to the parent. For
		// example, at size 1 with the parent at (-250, -50), the point (0, 0) gives (250, 50),
		// which is cell (50, 10) when cells are 5 units.
		Vector2 local = pos * cameraSize - new Vector2(parent.transform.localPosition.x, parent.transform.localPosition.y);

		x = (int)(local.x/pixelSize);
		y = (int)(local.y/pixelSize);
		
		if(x < 0 || y < 0 || x > Vars.img.width-1 || y > Vars.img.height-1){
			return new Index(-1,-1);
		}
		return new Index(x,y);
	}

	/// <summary>
	/// Switches to the eraser (selectColor 100) and removes every cell highlight.
	/// </summary>
	void resetPixel(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		for(int i=0; i < Vars.pickColor.Count; i++){
			palletBtns[i].transform.Find("select").GetComponent<UISprite>().enabled = false;
		}
		resetPixelBtn.transform.Find("select").GetComponent<UISprite>().enabled = true;
		selectColor = 100;
		for(int i=0; i < pixels.GetLength(0); i++){
			for(int j=0; j < pixels.GetLength(1); j++){
				if(pixels[i,j] != null){
					pixels[i,j].setActive(false);
				}
			}
		}

	}

	/// <summary>
	/// Ends the level: it blocks input with isRestart, tweens the view back to its start, saves
	/// progress and shows the clear panel. The panel opens at once while loading, and after 1
	/// second during play.
	/// </summary>
	void clearGame(){
		isRestart = true;
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_clear"),1f);
		cameraSize = 1f;
		if(cam.gameObject.GetComponent<TweenOrthoSize>()){
			GameObject.Destroy(cam.gameObject.GetComponent<TweenOrthoSize>());
		}
		TweenOrthoSize tw = cam.gameObject.AddComponent<TweenOrthoSize>();
		
		tw.from = cam.orthographicSize;
		tw.to = cameraSize;
		tw.duration = 0.5f;

		if(parent.transform.localPosition == new Vector3(-img.width/2,-img.height/2 + 100,0)){
		} else {
			if(parent.gameObject.GetComponent<TweenPosition>()){
				GameObject.Destroy(parent.gameObject.GetComponent<TweenPosition>());
			}
			TweenPosition tw2 = parent.gameObject.AddComponent<TweenPosition>();
			
			tw2.from = parent.transform.localPosition;
			tw2.to = new Vector3(-(Vars.img.width*size)/2,-(Vars.img.height*size)/2 + 100, 0);
			tw2.duration = 0.5f;
			
			if(img.gameObject.GetComponent<TweenPosition>()){
				GameObject.Destroy(img.gameObject.GetComponent<TweenPosition>());
			}
			TweenPosition tw3 = img.gameObject.AddComponent<TweenPosition>();
			
			tw3.from = img.transform.localPosition;
			tw3.to = new Vector3(-(Vars.img.width*size)/2,-(Vars.img.height*size)/2 + 100, 0);
			tw3.duration = 0.5f;
		}

		img.alpha = cameraSize-0.4f;

		saveTexture ();

		// The delay uses Invoke, so clear runs by name one second later.
		if(!isStart){
			clear();

		} else {
			Invoke("clear",1f);
		}


	}

	/// <summary>
	/// Ends the magic pen and shows the level's picture from Resources/LEVEL, sized so its longer
	/// side is 512.
	/// </summary>
	void clear(){
		magicCancel();

		Texture2D loadedImg = Resources.Load<Texture2D>("LEVEL/"+Vars.selectLevel);
		
		clearTexture.mainTexture = loadedImg;
		
		int maxSize = 0;
		if(loadedImg.width > loadedImg.height){
			maxSize = loadedImg.width;
		} else {
			maxSize = loadedImg.height;
		}
		// Each side is rounded up to an even number. For example, 100x60 gives sizeP 5.12, so the
		// size becomes 512 by 307, then 308.
		float sizeP = 512f/maxSize;
		clearTexture.width = (int)(loadedImg.width*sizeP) + (int)(loadedImg.width*sizeP) %2;
		clearTexture.height = (int)(loadedImg.height*sizeP) + (int)(loadedImg.height*sizeP) %2;
		clearPanel.SetActive (true);

	}

	/// <summary>
	/// Pausing is refused before the level has started or after it has been cleared.
	/// </summary>
	void pauseGame(){
		if(!isStart || isRestart){
			return;
		}
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		Singleton<AdMobManager>.Instance.bannerShow_2();
		isPause = true;
		pausePanel.SetActive (true);
	}

	/// <summary>
	/// isPause stays true until touchReset runs 0.3 seconds later, so Update keeps ignoring input
	/// until then.
	/// </summary>
	void resumeGame(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		Singleton<AdMobManager>.Instance.bannerShow_1();
		pausePanel.SetActive (false);
		Invoke ("touchReset",0.3f);
	}

	/// <summary>
	/// Deleting the saved PNG makes loadImg start the level blank.
	/// </summary>
	void replayGame(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		if(System.IO.File.Exists(path))
		{
			System.IO.File.Delete(path);
		}

		pausePanel.SetActive (false);
		clearPanel.SetActive (false);
		Invoke ("touchReset",0.3f);
		loadImg ();
	}

	/// <summary>
	/// isStart is set to false before loading, so correct and clearGame skip the clear effects
	/// until loadImg finishes.
	/// </summary>
	void nextGame(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		isStart = false;
		cameraSize = 1f;
		Vars.selectLevel ++;
		Invoke ("touchReset",0.3f);
		clearPanel.SetActive (false);

		int reviewed = PlayerPrefs.GetInt ("review");
		Vars.clearTime ++;
		// The review prompt appears once, on the fourth clear in this session, if the stored flag
		// is still 0. Otherwise, loading goes straight on.
		if(Vars.clearTime == 4 && reviewed < 1){
			PlayerPrefs.SetInt ("review",1);
			showReview();
		} else {
			loadingPanel.SetActive (true);
			Invoke("next", 0.1f);
		}
	}

	/// <summary>
	/// Both branches act alike: every second level loaded shows an interstitial ad and loads 0.3
	/// seconds later. Other levels load at once. The counter is stored in PlayerPrefs.
	/// </summary>
	void next(){
		Vars.playTime++;
		if (Vars.selectLevel <= 20 && Vars.playTime >= 2) {
			Singleton<AdMobManager>.Instance.ShowInterstitialAd ();
			Vars.playTime = 0;
			Invoke ("loadImg", 0.3f);
		}else if(Vars.selectLevel > 20 && Vars.playTime >= 2){
			Singleton<AdMobManager>.Instance.ShowInterstitialAd ();
			Vars.playTime = 0;
			Invoke ("loadImg", 0.3f);
		} else {
			loadImg ();
		}
		PlayerPrefs.SetInt ("playTime",Vars.playTime);
	}

	/// <summary>
	/// Moves the clear panel off screen so the finished picture can be seen, and shows a close
	/// button that calls hideImg.
	/// </summary>
	void showImg(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		showCloseBtn.SetActive (true);
		clearPanel.transform.localPosition = new Vector2(-2000,0);
	}

	void hideImg(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		showCloseBtn.SetActive (false);
		clearPanel.transform.localPosition = new Vector2(0,0);
	}

	void touchReset(){
		isPause = false;
		isRestart = false;
	}

	void home(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		saveTexture ();
		backToMenu ();
	}

	/// <summary>
	/// Loads the MAIN scene without saving; home saves first.
	/// </summary>
	void backToMenu(){
		Singleton<AdMobManager>.Instance.ShowInterstitialAd ();
		savePanel.SetActive (true);

		UnityEngine.SceneManagement.SceneManager.LoadScene("MAIN");
	}

	/// <summary>
	/// Saves the grid as a PNG with one texel per cell. Only correct cells keep their colour; all
	/// other cells are transparent, so loadImg restores only finished work.
	/// </summary>
	void saveTexture(){
		Texture2D myTexture = new Texture2D (pixels.GetLength (0), pixels.GetLength (1), TextureFormat.ARGB32, true);
		for (int i=0; i < pixels.GetLength(0); i++) {
			for(int j=0; j < pixels.GetLength(1); j++){

				if(pixels[i,j]== null){
					myTexture.SetPixel (i, j, Color.clear);
				} else if(pixels [i, j].correct) {
					myTexture.SetPixel (i, j, pixels [i, j].color);
				} else {
					myTexture.SetPixel (i, j, Color.clear);
				}

			}
		}
		
		myTexture.Apply();
		byte[] png = myTexture.EncodeToPNG();
		Destroy(myTexture);
		System.IO.File.WriteAllBytes(path, png);
	}

	/// <summary>
	/// Saves progress when the app goes to the background.
	/// </summary>
	private void OnApplicationPause(bool yn){
		if (yn) {
			saveTexture();
		}
	}

	/// <summary>
	/// Opens the magic pen prompt; isUnpick freezes Update until the player answers.
	/// </summary>
	void magicPenClick(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		isUnpick = true;
		unpickPanel.SetActive (true);
		Singleton<AdMobManager>.Instance.bannerShow_2 ();
	}

	/// <summary>
	/// Accepting shows a reward ad.
	/// </summary>
	void unpickYes(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		isUnpick = false;
		unpickPanel.SetActive (false);
		Singleton<AdMobManager>.Instance.unityAdsShow ();
	}

	void unpickCancel(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		Singleton<AdMobManager>.Instance.bannerShow_1 ();
		isUnpick = false;
		unpickPanel.SetActive (false);
	}

	/// <summary>
	/// Starts the magic pen: selectColor 99 paints any cell with its own target colour for
	/// FullMagicTime seconds, and the pen button is hidden meanwhile.
	/// </summary>
	void magicPen(){
		for(int i=0; i < Vars.pickColor.Count; i++){
			palletBtns[i].transform.localPosition = new Vector2(palletBtns[i].transform.localPosition.x,-85);
		}
		selectColor = 99;

		mistakeTxt.gameObject.SetActive (false);
		magicTimer.SetActive (true);
		magicTimer.GetComponent<UISprite> ().fillAmount = 1f;
		magicTime = FullMagicTime;
		magicBtn.SetActive (false);
		Singleton<AdMobManager>.Instance.bannerShow_1 ();
	}

	/// <summary>
	/// The pen button comes back only if a reward ad is ready.
	/// </summary>
	void magicCancel(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		magicTime = 0;
		magicTimer.SetActive (false);
		selectColor = -1;
		if (Singleton<AdMobManager>.Instance.isRewardAdsReady ()) {
			magicBtn.SetActive (true);
		}

	}

	/// <summary>
	/// For example, with 7.6 seconds left, the fill is 7.6/15 = 0.507 and the label reads 7.
	/// </summary>
	void checkMagicTime(){
		magicTimer.GetComponent<UISprite>().fillAmount = magicTime/FullMagicTime;
		magicTimeTxt.text = ((int)magicTime).ToString ();
	}

	/// <summary>
	/// Picks each localised sprite by adding Vars.countryCode to its name, then resizes it to that
	/// sprite's size.
	/// </summary>
	void setLocale(){
		pauseImg.spriteName = "pause_" + Vars.countryCode;			
		pauseImg.MakePixelPerfect ();
		
		backImg.spriteName = "home_" + Vars.countryCode;			
		backImg.MakePixelPerfect ();
		
		continueImg.spriteName = "continue_" + Vars.countryCode;			
		continueImg.MakePixelPerfect ();
		
		renewImg.spriteName = "renew_" + Vars.countryCode;			
		renewImg.MakePixelPerfect ();
		
		clearImg.spriteName = "clear_" + Vars.countryCode;			
		clearImg.MakePixelPerfect ();
		
		back2Img.spriteName = "home_" + Vars.countryCode;			
		back2Img.MakePixelPerfect ();
		
		renew2Img.spriteName = "renew_" + Vars.countryCode;			
		renew2Img.MakePixelPerfect ();
		
		nextImg.spriteName = "next_" + Vars.countryCode;			
		nextImg.MakePixelPerfect ();
		
		magicTitleImg.spriteName = "magicpencil_" + Vars.countryCode;			
		magicTitleImg.MakePixelPerfect (); 		
		
		magicScriptImg.spriteName = "magicpencil_howto_" + Vars.countryCode;			
		magicScriptImg.MakePixelPerfect ();		
		
		magicCancelImg.spriteName = "cancel_" + Vars.countryCode;			
		magicCancelImg.MakePixelPerfect ();
		
		magicWatchImg.spriteName = "watch_" + Vars.countryCode;			
		magicWatchImg.MakePixelPerfect ();
		
		reviewTitleImg.spriteName = "review01_" + Vars.countryCode;			
		reviewTitleImg.MakePixelPerfect ();
		
		reviewScriptImg.spriteName = "review02_" + Vars.countryCode;			
		reviewScriptImg.MakePixelPerfect ();
		
		reviewYesImg.spriteName = "yes_" + Vars.countryCode;			
		reviewYesImg.MakePixelPerfect ();
		
		reviewNoImg.spriteName = "no_" + Vars.countryCode;			
		reviewNoImg.MakePixelPerfect ();
	}

	/// <summary>
	/// isreview makes Escape act like the No answer.
	/// </summary>
	void showReview(){
		isreview = true;
		reviewPanel.SetActive (true);
	}

	/// <summary>
	/// Both answers close the prompt and continue to the next level after 0.1 seconds.
	/// </summary>
	void reviewYesClick(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		isreview = false;
		reviewPanel.SetActive (false);
		Application.OpenURL ("market://details?id=com.example.dotcoloring");
		loadingPanel.SetActive (true);
		Invoke("next", 0.1f);
	}

	void reviewNoClick(){
		Singleton<AudioManager>.Instance.Play(Vars.soundSource.getSnd("snd_btn"),1f);
		isreview = false;
		reviewPanel.SetActive (false);
		loadingPanel.SetActive (true);
		Invoke("next", 0.1f);
	}
}
