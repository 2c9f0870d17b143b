/*
 * Draws every menu screen of the game with Unity's immediate-mode GUI and turns clicks, touches,
 * drags, keys and gamepad input into menu changes and calls on the shared GameControl object. The
 * screen shown is picked by the string gameControl.menu, which both this class and GameControl
 * write. Update notices when that string changes and starts ResetMenu, which restarts the slide-in
 * offsets, clears selection and scroll state, and briefly blocks input. OnGUI then draws the
 * current screen in a virtual 480x320 space, mapped to the real screen by the matrix UpdateUI
 * builds. On each pass OnGUI sets maxID for gamepad focus, Update wraps activeID against it, and
 * MogaWait debounces presses through mogaReady.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuControl : MonoBehaviour {

	/// <summary>
	/// Awake copies element 0 into customButton's normal background, so this array needs at least
	/// one entry before the component wakes.
	/// </summary>
	public  Texture2D[] buttonColors;
	 	 
	public  AudioClip soundStampWin;
	public  AudioClip soundStampLose;
	public  AudioClip soundBonus;
	public  AudioClip soundMedal;
	public  AudioClip soundPress;
	public  AudioClip soundBuy;
	public  AudioClip soundScreenshot;
	public  AudioClip soundStart;
	public  AudioClip soundGo;
	
	public Texture2D[] socialGUI;
	public  Texture2D[] starGUI;
	 
	public Texture2D appStoreGUI;
	public Texture2D infoButton;
	public Texture2D[] remoteGUI;
	public Texture2D networkHowToGUI;
	 
	public Texture2D titleGUI;
	public Texture2D elvoniaGUI;
	public Texture2D newstarGUI;
	public Texture2D twitterGUI;
	public Texture2D grindGUI;
	public  Texture2D[] hintGUI;
	public Texture2D[] dotsGUI;
	public Texture2D[] inappGUI;
	public  Texture2D[] startGUI;
	public  Texture2D[] gameCenterGUI;
	public  Texture2D[] upsellBadges;
	public  Texture2D[] upsell;
	public Texture2D upsellGUI;
	/// <summary>
	/// Start replaces this with a fixed 24-entry table. GetApp indexes it directly, so any index
	/// passed to GetApp must be in 0..23.
	/// </summary>
	public string[] upsellIDs;
	public Texture2D checkOnGUI;
	public Texture2D checkOffGUI;
	public Texture2D quickstartGUI;
	public Texture2D warningGUI;
	public  Texture2D lockedGUI;
	public Texture2D boxGUI;
	public Texture2D matteGUI;
	public  Texture2D passGUI;
	public Texture2D highscoreGUI;
	public Texture2D unlockedGUI;
	public  Texture2D[] medalsGUI;
	public  Texture2D[] rankGUI;

	public GUIStyle missionButton;
	public GUIStyle missionLocked;
	public GUIStyle customButton;
	public GUIStyle lockedButton;
	public GUIStyle boxStyle;
	public GUIStyle iphoneStyle;
	public GUIStyle textStyle;
	public GUIStyle titleStyle;
	public GUIStyle failedStyle;
	public GUIStyle passStyle;
	public GUIStyle fineprintStyle;
	public GUIStyle instructionsStyle;
	public GUIStyle briefStyle;
	public GUIStyle exitButton;

	/// <summary>
	/// Base layout in virtual 480x320 units. The left column starts at a negative x so the button's
	/// left end sits off the edge. UpdateUI rebuilds these values before shifting them, and OnGUI
	/// adds the slide and pulse offsets on top through AddRect.
	/// </summary>
	private Rect button1Rect = new Rect(-80, 0, 250, 60);
	private Rect button2Rect = new Rect(-80, 60, 250, 60);
	private Rect button3Rect = new Rect(-80, 120, 250, 60);
	private Rect button4Rect = new Rect(-80, 180, 250, 60);
	private Rect button5Rect = new Rect(-80, 240, 250, 60);
	private Rect buttonRight1Rect = new Rect(310, 240, 200, 60);
	private Rect buttonPause5Rect = new Rect(-30, 20, 200, 60);
	private Rect buttonPause4Rect = new Rect(-30, 80, 200, 60);
	private Rect buttonPause3Rect = new Rect(-30, 120, 200, 60);
	private Rect buttonPause2Rect = new Rect(-30, 180, 200, 60);
	private Rect buttonPause1Rect = new Rect(-30, 240, 200, 60);
	private Rect buttonBackRect = new Rect(-80, 0, 175, 60);
	private Rect buttonBack2Rect = new Rect(400, 40, 100, 60);
	private Rect buttonBriefRect = new Rect(140, 250, 200, 60);
	private Rect clearRect = new Rect(400, 0, 100, 60);
	private Rect titleRect = new Rect(10, 5, 230, 102);
	private Rect selectTokensRect = new Rect(120, 40, 240, 40);
	private Rect selectCostRect = new Rect(120, 200, 240, 40);
	private Rect selectBackRect = new Rect(270, 240, 100, 60);
	private Rect selectBuyRect = new Rect(-30, 240, 200, 60);
	private Rect selectNextRect = new Rect(360, 240, 100, 60);
	private Rect selectLockRect = new Rect(360, 240, 100, 60);

	/// <summary>
	/// Slide-in offsets added to widget rects through AddRect. ResetMenu sets them 200 units
	/// off-screen on their own side, and Update eases them back to zero. Only x or y is ever
	/// nonzero, so adding them moves a rect without resizing it.
	/// </summary>
	private Rect fromLeftRect = new Rect(0, 0, 0, 0);
	private Rect fromRightRect = new Rect(0, 0, 0, 0);
	private Rect fromTopRect = new Rect(0, 0, 0, 0);
	private Rect fromBottomRect = new Rect(0, 0, 0, 0);
	
	/// <summary>
	/// "in" while the slide-in offsets are still easing toward zero. Update switches it to "active"
	/// once they have settled, and ResetMenu sets it back to "in".
	/// </summary>
	private string status = "in";
	public  int boardID = 0;
	public  int outfitID = 0;
	public  int grabID = 0;
	private float missionYoffset = 0;
	private float missionYspeed = 0;
	/// <summary>
	/// Latches that make the win/lose stamp and the medal sound play once per result screen. OnGUI
	/// clears them when it plays a sound and sets them again when the countdown reaches "go".
	/// </summary>
	private bool playStampSound = true;
	private bool playBonusSound = true;
	/// <summary>
	/// Vertical offset of the credits text. Update lowers it while the credits screen is shown, and
	/// ResetMenu puts it back to 0.
	/// </summary>
	private float scrollPos = 0;
	private string creditsText;
	/// <summary>
	/// The menu string seen on the last reset. Update compares it with gameControl.menu to detect a
	/// change, and ResetMenu records the new value. returnMenu keeps the previous one for the
	/// rating screen's exits.
	/// </summary>
	private string lastMenu = "none";
	private string returnMenu = "title";
	/// <summary>
	/// Counts OnGUI passes on the screenshot screen. ResetMenu zeroes it, so the capture command is
	/// written once on the first pass.
	/// </summary>
	private int menuCounter = 0;
	/// <summary>
	/// Real-time timestamp used by the splash auto-advance, the preview cycling on the upsell
	/// screens and the one-second countdown ticks. ResetMenu sets it to the current time, or to 0
	/// on the two upsell screens so their first preview change happens at once.
	/// </summary>
	private float infoTimer = 0;
	/// <summary>
	/// Index into startGUI for the countdown image. It runs 3, 2, 1, 0, and at -1 play begins, so
	/// startGUI needs four entries.
	/// </summary>
	private int countDown = 3;

	private GameControl gameControl;
	/// <summary>
	/// Size of the virtual canvas that every rect in OnGUI is laid out in. UpdateUI scales it to
	/// fit the real screen, keeping its aspect ratio.
	/// </summary>
	private int screenWidth = 480;
	private int screenHeight = 320;
	/// <summary>
	/// Built by UpdateUI and assigned to GUI.matrix at the start of every OnGUI. It maps a virtual
	/// point (x, y) to screen pixels (offsetWidth + x*screenScale, offsetHeight + y*screenScale).
	/// </summary>
	private Matrix4x4 scaledMatrix = Matrix4x4.identity;
	private bool gameCenterSubMenu = false;
	/// <summary>
	/// Current horizontal scroll of the mission grid. It follows the finger while dragging, then
	/// eases toward missionXtarget, which is always one of 0, -480 or -960 (pages 1 to 3).
	/// </summary>
	private float missionXoffset;
	private float screenScale = 1;
	/// <summary>
	/// False from a button press until ResetMenu finishes its delay. While false, swipes, arrow
	/// buttons and gamepad navigation in Update are ignored, so one gesture cannot trigger twice
	/// during a transition.
	/// </summary>
	private bool buttonActive = true;
	private bool outfitSwiped = false;
	private bool boardSwiped = false;
	private float scrollSpeed = 0;
	private float missionXtarget = 0;
	private bool isTouching = false;
	private Rect matteRect = new Rect(-50, -20, 580, 360);
	private float offsetHeight;
	private float offsetWidth;
	/// <summary>
	/// Extra downward shift, 25 units, applied to hint and instruction panels and the selection
	/// rects when the player has neither the in-app purchase nor the pro edition. Otherwise it
	/// stays 0.
	/// </summary>
	private float instructOffset = 0;
	private float lastMousePosX;
	/// <summary>
	/// Horizontal pointer movement in screen pixels since the previous OnGUI pass while the mouse
	/// button or touch is held. It is 0 on the first held pass, so a new touch never counts as a
	/// swipe.
	/// </summary>
	private float sideSwipe = 0;
	/// <summary>
	/// Appended to texture names such as "hint0" or "grabUI" to pick a variant for the input
	/// method. It is empty while the network remote is on; otherwise Update and ResetMenu set a
	/// controller suffix.
	/// </summary>
	private string platformSuffix = string.Empty;
	private bool lastTouching = false;
	/// <summary>
	/// Gamepad focus: the index of the highlighted widget, from 1 to maxID. OnGUI gives each
	/// focusable widget an index, usually in draw order, and rebuilds maxID on every pass.
	/// </summary>
	private int activeID = 0;
	private int maxID = 0;
	private Rect activeRect = new Rect(0, 0, 0, 0);
	private Rect tempRect = new Rect(0, 0, 0, 0);
	private float activeTimer = 0;
	private bool XperiaWasClosed;
	/// <summary>
	/// Debounce gate for gamepad and key input. MogaWait clears it for 0.3 s after every accepted
	/// press. Pressed, buttonPressed and the stick handling in Update all do nothing while it is
	/// false.
	/// </summary>
	public bool mogaReady = true;
	/// <summary>
	/// Set once Update sees a non-touch control type. After that, OnGUI enlarges the focused widget
	/// by activeRect, so the gamepad selection visibly pulses.
	/// </summary>
	private bool pulse = false;
	
	public void Awake() {
		// useGUILayout = false lets Unity skip the layout pass, which is possible because every
		// widget here uses an explicit Rect. DontDestroyOnLoad keeps the menu and its state alive
		// across scene loads such as nextScene("title").
		useGUILayout = false;
		DontDestroyOnLoad(this);
		customButton.normal.background = buttonColors[0];
	}
	
	 
	/// <summary>
	/// Recomputes the layout for the current screen size and edition. The button rects are rebuilt
	/// first because the steps below shift them with += and -=; calling this twice without the
	/// reset would add the shifts twice.
	/// </summary>
	public void UpdateUI()
	{
		// reset all rects back to original position
		button1Rect = new Rect(-80, 0, 250, 60);
		button2Rect = new Rect(-80, 60, 250, 60);
		button3Rect = new Rect(-80, 120, 250, 60);
		button4Rect = new Rect(-80, 180, 250, 60);
		button5Rect = new Rect(-80, 240, 250, 60);
		buttonRight1Rect = new Rect(310, 240, 200, 60);
		buttonPause5Rect = new Rect(-30, 20, 200, 60);
		buttonPause4Rect = new Rect(-30, 80, 200, 60);
		buttonPause3Rect = new Rect(-30, 120, 200, 60);
		buttonPause2Rect = new Rect(-30, 180, 200, 60);
		buttonPause1Rect = new Rect(-30, 240, 200, 60);
		buttonBackRect = new Rect(-80, 0, 175, 60);
		buttonBack2Rect = new Rect(400, 40, 100, 60);
		buttonBriefRect = new Rect(140, 250, 200, 60);
		clearRect = new Rect(400, 0, 100, 60);
		titleRect = new Rect(10, 5, 230, 102);
		selectTokensRect = new Rect(120, 40, 240, 40);
		selectCostRect = new Rect(120, 200, 240, 40);
		selectBackRect = new Rect(270, 240, 100, 60);
		selectBuyRect = new Rect(-30, 240, 200, 60);
		selectNextRect = new Rect(360, 240, 100, 60);
		selectLockRect = new Rect(360, 240, 100, 60);
		
		// Letterboxing: the tighter dimension sets the scale and the other is centred. A 1136x640
		// screen (1.775 wide against 1.5) gets scale 640/320 = 2 and offsetWidth (1136 - 960)/2 =
		// 88. A 1024x768 screen gets scale 1024/480 ≈ 2.133 and offsetHeight (768 - 682.7)/2 ≈
		// 42.7.
		if(((float)Screen.width/Screen.height) > ((float)screenWidth/screenHeight)) {	
			screenScale = ((float)Screen.height/screenHeight);
			offsetHeight = 0;	
			offsetWidth = (Screen.width-(screenWidth*screenScale))*0.5f;
		} else {
			screenScale = ((float)Screen.width/screenWidth);
			offsetWidth = 0;	
			offsetHeight = (Screen.height-(screenHeight*screenScale))*0.5f;
		}
		
		// Pulls the title and the left button column into the side bar by the bar's width in
		// virtual units, so they stay against the real left edge. With offsetWidth 88 and scale 2,
		// button1Rect.x goes from -80 to -124.
		titleRect.x = titleRect.x-(offsetWidth/screenScale);
		button1Rect.x = button1Rect.x-(offsetWidth/screenScale);
		button2Rect.x = button2Rect.x-(offsetWidth/screenScale);
		button3Rect.x = button3Rect.x-(offsetWidth/screenScale);
		button4Rect.x = button4Rect.x-(offsetWidth/screenScale);
		button5Rect.x = button5Rect.x-(offsetWidth/screenScale);

		// Translation is in screen pixels and applied after the uniform scale, which gives the
		// mapping described at scaledMatrix.
		scaledMatrix.SetTRS(new Vector3(offsetWidth, offsetHeight, 0),Quaternion.identity,new Vector3(screenScale,screenScale,screenScale));
		// Centres the item-shop labels and lock icon on the 480x320 canvas: tokens at (120, 40),
		// cost at (120, 180) and the 100x100 lock at (190, 80), before any instructOffset shift.
		selectTokensRect = new Rect((screenWidth * 0.5f)-120,(screenHeight*0.5f)-90-30,240,40);	
		selectCostRect = new Rect((screenWidth * 0.5f)-120,(screenHeight*0.5f)+50-30,240,40);	
		selectLockRect = new Rect((screenWidth * 0.5f)-50,(screenHeight*0.5f)-50-30,100,100);	

	
		// Without the purchase or pro flag, the left column moves down 10 units and the shop
		// layout moves down by instructOffset (25). buttonBack2Rect also shifts right by half the
		// side-bar width times the scale.
		if(gameControl.inappPurchase == false && gameControl.pro == false) {
			buttonBack2Rect.y += 50;
			buttonBack2Rect.x += offsetWidth*0.5f*screenScale;
			button1Rect.y += 10;
			button2Rect.y += 10;
			button3Rect.y += 10;
			button4Rect.y += 10;
			button5Rect.y += 10;
			instructOffset = 25;
			
			selectTokensRect.y += instructOffset;
			selectCostRect.y += instructOffset;	
			selectBackRect.y += instructOffset;
			selectBuyRect.y += instructOffset;
			selectNextRect.y += instructOffset;
			selectLockRect.y += instructOffset;		
		}
		
		// With these ad flags the column is drawn closer together: each lower button is raised a
		// little more (0, 3, 7, 11, 15). Combined with the +10 above, button5Rect ends at y = 240
		// + 10 - 15 = 235.
		if(gameControl.iAds || gameControl.adNetwork == "Amazon") {
			button1Rect.y -= 0;
			button2Rect.y -= 3;
			button3Rect.y -= 7;
			button4Rect.y -= 11;
			button5Rect.y -= 15;
		}
	}

	public void Start() {
		
		
		// Every other method reads gameControl, so it must be found here before UpdateUI runs.
		// FindObjectOfType returns null if no GameControl exists, and the first access to it would
		// then throw.
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
		
		WifiRemote.ShowIcon(false);
		
		// Sets the volume of this object's own AudioSource to match the saved sound setting. The
		// Options screen changes it again whenever sound is toggled.
		if(gameControl.soundfxOff) audio.volume = 0;
		else audio.volume = 1;
		
		
		// The lite and pro editions load their own title texture from Resources. Otherwise the
		// texture assigned in the inspector stays.
		if(gameControl.lite) titleGUI = (Texture2D)Resources.Load("titleLite");
		else if(gameControl.pro) titleGUI = (Texture2D)Resources.Load("titlePro");
		
		UpdateUI();
		
		// Fixed table for GetApp, which appends the chosen entry to a store address. The "upsell"
		// grid uses entries 1 to 12, and the board and outfit screens pass boardID or outfitID as
		// the index.
		upsellIDs = new string[24];
		upsellIDs[0] = "547519851";
		upsellIDs[1] = "391033290";
		upsellIDs[2] = "283905450";
		upsellIDs[3] = "288046664";
		upsellIDs[4] = "292692071";
		upsellIDs[5] = "284827332";
		upsellIDs[6] = "288093324";
		upsellIDs[7] = "285755136";
		upsellIDs[8] = "288699053";
		upsellIDs[9] = "291207912";
		upsellIDs[10]= "285735373";
		upsellIDs[11]= "291644490";
		upsellIDs[12] = "289047159";
		upsellIDs[13]= "354099469";
		upsellIDs[14] = "293891514";
		upsellIDs[15] = "397880916";
		upsellIDs[16] = "317184440";
		upsellIDs[17] = "300276440";
		upsellIDs[18] = "293004844";
		upsellIDs[19] = "299229878";
		upsellIDs[20] = "288051841";
		upsellIDs[21] = "331097906";
		upsellIDs[22] = "355461161";
		upsellIDs[23] = "290222542";
		
		// The credits text is built once and drawn by the "credits" screen at y = 500 + scrollPos,
		// so it scrolls up from below the canvas.
		creditsText = "Credits\n";		
		creditsText += "\nCrazy Snowboard\nan Velmelia Brothers Game\n";
		creditsText += "Elvonia PTY LTD (c) 2008-2013\n";		
		
		creditsText += "\n\nJordan Vale\n\n";	
		creditsText += "Character Design\n";
		creditsText += "Modeling\n";
		creditsText += "Animation\n";
		creditsText += "3D Terrain Models\n";
		creditsText += "Textures and Lighting\n";	
		creditsText += "Sound Design and Effects\n";			
				
		creditsText += "\n\nMorgan Vale\n\n";
		creditsText += "Game Design\n";
		creditsText += "Coding\n";
		creditsText += "Level Layouts\n";		
		creditsText += "User Interface\n";			
	
		creditsText += "\n\nMade with the Unity\n";		
		creditsText += "game development tool\n";
		
		creditsText += "\nSpecial Thanks to Unity Gurus\n";		
		creditsText += "Kel\n";
		creditsText += "Anselm\n";
		
		creditsText += "\n\nGame Testers\n\n";				
		creditsText += "Robin\n";
		creditsText += "Dale\n";
		creditsText += "Mira\n";
		creditsText += "Owen\n";
		creditsText += "Tess\n";
		creditsText += "Felix\n";
		creditsText += "Nora\n";
		creditsText += "Ruth\n";
		creditsText += "Vic\n";
		creditsText += "Ned\n";
		creditsText += "Hugo\n";
		creditsText += "Ivan\n";
		creditsText += "Leo\n";
		creditsText += "Otto\n";
		creditsText += "Wren\n";
		creditsText += "Quill\n";
		creditsText += "Brax\n";						
		creditsText += "Big Moe\n";

		creditsText += "\n\nMake sure you check out\n";
		creditsText += "all the other crazy apps\n";
		creditsText += "from Elvonia.example\n";

	}
	

	public void Update() {
		// A changed menu string starts ResetMenu. Its code up to the first yield runs at once, so
		// lastMenu is updated in the same call and the change is not detected twice. returnMenu
		// keeps the menu that was showing before.
		if(lastMenu != gameControl.menu) {
			
			returnMenu = lastMenu;
			StartCoroutine(ResetMenu());

		
		} else {
			
		// 60 * 0.4 = 24 virtual units per second, tied to frame time, so the credits move at the
		// same speed at any frame rate.
		if(gameControl.menu == "credits") scrollPos -= Time.deltaTime*60*0.4f;
					
		// Each frame removes a quarter of the remaining offset. Starting at 200, the offset is 150
		// after one frame, 112.5 after two, and first reaches 1 or less after 19 frames (200 *
		// 0.75^19 ≈ 0.85). The speed of the slide therefore depends on frame rate.
		if(status == "in") {
			fromLeftRect.x += (0-fromLeftRect.x)/4.0f;
			fromRightRect.x += (0-fromRightRect.x)/4.0f;
			fromTopRect.y += (0-fromTopRect.y)/4.0f;
			fromBottomRect.y += (0-fromBottomRect.y)/4.0f;
			
			// Only fromLeftRect is tested, which is enough because ResetMenu starts all four
			// offsets at the same distance and they shrink at the same rate. All four are then
			// snapped to exactly 0.
			if(Mathf.Abs(fromLeftRect.x) <= 1.0f) {
				status = "active";
				fromLeftRect.x = 0;
				fromRightRect.x = 0;
				fromTopRect.y = 0;
				fromBottomRect.y = 0;
			}
		
		}
		
		// Gamepad mode. activeID wraps at both ends against the maxID set by the last OnGUI pass,
		// so moving up from item 1 reaches the last item and moving down past the last returns to
		// 1.
		if(eInput.controlType != "touch") {
			if(activeID <= 0) activeID = maxID;
			else if(activeID > maxID) activeID = 1;
			platformSuffix = "Moga";
			// |sin(5t)| repeats every π/5 ≈ 0.63 s. activeRect grows the focused widget by up to 5
			// units on every side and shrinks back, because AddRect adds (-5p, -5p) to the
			// position and (10p, 10p) to the size.
			float pulseFloat = Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup*5));
			activeRect = new Rect(-5*pulseFloat,-5*pulseFloat,10*pulseFloat,10*pulseFloat);
			pulse = true;
			
			// Each accepted stick or d-pad move starts MogaWait, which clears mogaReady for 0.3 s.
			// Holding the stick therefore steps the focus about three times a second instead of
			// every frame.
			if(buttonActive && mogaReady) {
			   // The mission grid is 5 buttons by 2 rows per page, numbered 1–5 on top and 6–10
			   // below. Up and down move by 5. Right on column 5 (IDs 5 or 10) and left on column
			   // 1 (IDs 1 or 6) turn the page through MissionScreen, which remaps activeID.
			   if(gameControl.menu == "missions1") {
			 		if(eInput.leftJoyY > 0.75f || eInput.leftPadUp) {
						activeID -= 5;
						StartCoroutine(MogaWait());
					}
					if(eInput.leftJoyY < -0.75f || eInput.leftPadDown) {
						activeID += 5;
						StartCoroutine(MogaWait());
					}
					if(eInput.leftJoyX > 0.75f || eInput.leftPadRight) {
						if(activeID == 5 || activeID == 10) MissionScreen(1);
						else activeID++;
						StartCoroutine(MogaWait());
					}						
					if(eInput.leftJoyX < -0.75f || eInput.leftPadLeft) {
						if(activeID == 1 || activeID == 6) MissionScreen(-1);
						else activeID--;
						StartCoroutine(MogaWait());
					}
				} else if(gameControl.menu == "title") {
			 		if(eInput.leftJoyY > 0.75f || eInput.leftPadUp) {
						activeID--;
						StartCoroutine(MogaWait());
					}
					if(eInput.leftJoyY < -0.75f || eInput.leftPadDown) {
						activeID++;
						StartCoroutine(MogaWait());
					}
					if(eInput.leftJoyX > 0.75f || eInput.leftPadRight) {
						if(activeID <= 3) activeID = 4;
						StartCoroutine(MogaWait());
					}						
					if(eInput.leftJoyX < -0.75f || eInput.leftPadLeft) {
						if(activeID > 3) activeID = 1;
						StartCoroutine(MogaWait());
					}
				} else {
					if(eInput.leftJoyY > 0.75f || eInput.leftPadUp) {
						activeID--;
						StartCoroutine(MogaWait());
					}
					if(eInput.leftJoyY < -0.75f || eInput.leftPadDown) {
						activeID++;
						StartCoroutine(MogaWait());
					}
				}
			}
		}
		}
	}


	/// <summary>
	/// Clears mogaReady at once, because a coroutine runs up to its first yield during
	/// StartCoroutine, and sets it back after 0.3 s of real time. Real time is used so the delay
	/// also passes while Time.timeScale is 0. Each running copy sets the flag true when it ends, so
	/// an overlapping later call does not lengthen an earlier one.
	/// </summary>
	public IEnumerator MogaWait() {
		mogaReady = false;
		float goWhen = Time.realtimeSinceStartup + 0.3f;
		while(goWhen > Time.realtimeSinceStartup) 
			yield return null;
		mogaReady = true;
	}
		

	/// <summary>
	/// Re-enables gamepad input at once, bypassing any pending MogaWait delay.
	/// </summary>
	public void MogaReady() {
		mogaReady = true;
	}
		

	/// <summary>
	/// Same gate as MogaWait but for one second of real time.
	/// </summary>
	public IEnumerator GameEnd() {
		mogaReady = false;
		float goWhen = Time.realtimeSinceStartup + 1f;
		while(goWhen > Time.realtimeSinceStartup) 
			yield return null;
		mogaReady = true;
	}

	public
	IEnumerator ResetMenu() {
		lastTouching = false;
		// The upsell screen is only allowed when in-app purchase is on. Otherwise the menu is
		// redirected to the title before lastMenu is recorded, so the redirect itself does not
		// start a second reset.
		if(gameControl.menu == "upsell" && gameControl.inappPurchase == false) gameControl.menu = "title";

		if(gameControl.menu == "brief") buttonActive = true;
		
		// Clears any remote press still pending, so it cannot fire a button on the screen just
		// opened.
		gameControl.remoteButtonPressed = false;
		
		if(WifiRemote.networkStatus == "on") platformSuffix = string.Empty;
		else if(eInput.controlType != "touch") platformSuffix = "moga";
		// Preferences are saved on arrival at the title and expansion-pack upsell screens.
		if(gameControl.menu == "title" || gameControl.menu == "expackupsell") gameControl.SavePrefs();
		
		lastMenu = gameControl.menu;

		status = "in";
		
		// Each offset starts 200 virtual units outside its own side. Update eases them back to
		// zero, producing the slide-in.
		fromLeftRect = new Rect(-200, 0, 0, 0);
		fromRightRect = new Rect(200, 0, 0, 0);
		fromTopRect = new Rect(0, -200, 0, 0);
		fromBottomRect = new Rect(0, 200, 0, 0);
	
		// Time 0 makes the first "more than 2 seconds since infoTimer" test on the upsell screens
		// pass at once, so the preview starts cycling immediately. Every other screen measures
		// from now.
		if(gameControl.menu == "expackupsell" || gameControl.menu == "liteupsell") infoTimer = 0;
		else infoTimer = Time.realtimeSinceStartup;
		gameCenterSubMenu = false;
		scrollSpeed = 0;	
		scrollPos = 0;
		menuCounter = 0;

		// Focus always returns to the first item, and any drag on the mission grid is dropped by
		// snapping the scroll to its page target.
		activeID = 1;
		isTouching = false;
		missionXoffset = missionXtarget;

		float goWhen = Time.realtimeSinceStartup + 0.3f;
		while(goWhen > Time.realtimeSinceStartup) 
			yield return null;

		buttonActive = true;
		StartCoroutine(MogaWait());
	}
	
	
	/// <summary>
	/// Adds two rects component by component, size included. With a slide offset (zero size) it
	/// only moves the rect; with activeRect it also grows it. The star strip's offset (10, 67, -20,
	/// -56) turns an 80x80 button at (x, y) into a 60x24 strip at (x + 10, y + 67).
	/// </summary>
	public Rect AddRect(Rect rect1, Rect rect2) {
		Rect totalRect = rect1;
		totalRect.x += rect2.x;
		totalRect.y += rect2.y;
		totalRect.width += rect2.width;
		totalRect.height += rect2.height;
		return totalRect;
	}
	
	/// <summary>
	/// Shared follow-up for a chosen button: click sound, buttons off until the next ResetMenu,
	/// drag state cleared and a 0.3 s input pause. While mogaReady is false it returns at once, but
	/// the caller has already changed the menu by then.
	/// </summary>
	public void buttonPressed() {
		if(!mogaReady) return;
		gameControl.PlayAudioClipPitch(soundPress, 0.5f, 1.0f);
		buttonActive = false;
		// Leaving the final win screen after a result with endMedal 1, in mission 1 or later,
		// saves preferences.
		if(gameControl.menu == "winFinal" && gameControl.activeMission >= 1 && gameControl.endMedal == 1) gameControl.SavePrefs();
		scrollSpeed = 0;	
		isTouching = false;
		missionXoffset = missionXtarget;
		StartCoroutine(MogaWait());
	}
	
	public void boughtItem() { 
		gameControl.PlaySound(soundBuy); 
	}
	
	/// <summary>
	/// Setting the menu to "countdown" starts ResetMenu through Update, which sets infoTimer to
	/// now. The first tick therefore comes one second later, with countDown starting at 3.
	/// </summary>
	public void StartCountdown() {
		gameControl.PlaySound(soundStart);	
		gameControl.menu = "countdown";
		countDown = 3;
	}
	
	/// <summary>
	/// Index 0 on the desktop build opens a fixed store page and leaves full screen. Every other
	/// case looks up upsellIDs[whichID], which throws for an index outside 0..23, and leaves full
	/// screen only on the desktop build.
	/// </summary>
	public void GetApp(int whichID) {
		if(gameControl.mac && whichID == 0) {
			Application.OpenURL("http://itunes.apple.com/us/app/galactic-gunner/id412694721?mt=12");
			Screen.fullScreen = false;
		} else {
			Application.OpenURL("http://itunes.apple.com/us/app/id" + (upsellIDs[whichID]));
			if(gameControl.mac) Screen.fullScreen = false;
		}
	}
	public void GetFull() {
		Application.OpenURL("market://details?id=com.elvonia.SnowPro");
	}
	
	public void GetSpecial() {
		Application.OpenURL("http://itunes.apple.com/us/app/id317184440");
	}
	
	/// <summary>
	/// Reads the button directly, without the mogaReady gate or the MogaWait that Pressed uses.
	/// </summary>
	public bool PressedA() {
		return eInput.rightPadDown;
	}
	
	/// <summary>
	/// Maps a logical button name to a key or gamepad state; unknown names return false. "escape",
	/// "back" and "action3" all include rightPadRight. A true result starts MogaWait, which clears
	/// mogaReady at once, so later Pressed calls in the same OnGUI pass, or in its second event
	/// pass, return false. One physical press therefore triggers one widget.
	/// </summary>
	public bool Pressed(string whichButton) {
		bool pressed = false;
		

		
		if(mogaReady) {
			switch (whichButton) {
		    case "escape":
		        pressed = Input.GetKeyDown("escape");
		        if(!pressed) pressed = eInput.rightPadRight;
		        break;
		    case "pause":
		        pressed = eInput.Select;
		        break;
		    case "left":
		        pressed = eInput.leftJoyX < -0.75f;
		        if(!pressed) pressed = eInput.leftPadLeft;
		        break;
		    case "right":
		        pressed = eInput.leftJoyX > 0.75f;
		        if(!pressed) pressed = eInput.leftPadRight;
		        break;
		    case "action0":
		        pressed = eInput.rightPadDown;          
		        break;
		        case "scrollLeft":
		        pressed = eInput.L1;          
		        break;
		    case "action1":
		        pressed = eInput.rightPadLeft;          
		        break;
		   case "scrollRight":
		        pressed = eInput.R1;          
		        break;
		    case "action2":
		        pressed = eInput.rightPadUp;          
		        break;
		    case "action3":
		        pressed = eInput.rightPadRight;    
		        break;
		   case "back":
		        pressed = eInput.rightPadRight;          
		        break;       
			}
			if(pressed) StartCoroutine(MogaWait());
		}
		return pressed;
	}
	
	/// <summary>
	/// Turns the mission grid one page of 480 units, moving missionXtarget among 0, -480 and -960.
	/// It does nothing when already on the first page going back or the last page going forward.
	/// From target 0 with whichWay 1, the target becomes -480 and activeID 5 becomes 1, keeping
	/// focus on the same row's edge column.
	/// </summary>
	public void MissionScreen(int whichWay) {
		if((missionXtarget > -50 && whichWay < 0) || (missionXtarget <= -900 && whichWay > 0)) return;
		missionXtarget = Mathf.Clamp(missionXtarget - (480*whichWay),-960,0);
		activeID -= 4*whichWay;
	}

	public void OnGUI () {
		// Every rect below is in virtual 480x320 units. The matrix scales and centres them, so
		// nothing in this method has to handle the real resolution.
		GUI.matrix = scaledMatrix;
		// Kept false here, so the medal, high score and unlock icons on the win screen depend only
		// on GameControl's end-of-mission flags.
		bool forceDisplayAllMedals = false;
		
		
		
		Rect gameCenterButtonRect = new Rect(screenWidth-60, 135, 55, 55);
		string labelString = null;
		
		// OnGUI can run more than once per frame, but Input.mousePosition does not change within a
		// frame, so only the first pass of a frame sees a nonzero sideSwipe.
		if(Input.GetMouseButton(0)) {
			if(!lastTouching) sideSwipe = 0;
			else sideSwipe = Input.mousePosition.x - lastMousePosX;
			lastTouching = true;
			lastMousePosX = Input.mousePosition.x;
		} else {
			sideSwipe = 0;
			lastTouching = false;
		}

		switch (gameControl.menu) {
		case "title":
			// maxID is rebuilt by counting focusable widgets in draw order. With the scoreboard
			// button shown, the IDs are 1 Play, 2 Bonus Items, 3 Options, 4 scoreboard, 5 social.
			maxID = 0;
			
			// An invisible "label" style button over the title artwork opens the credits.
			if(GUI.Button(new Rect(40,50,200,50),string.Empty,"label")) {
				gameControl.menu = "credits";
				
				buttonPressed();
			}
			
			if(gameControl.mac) if(GUI.Button(AddRect(new Rect(screenWidth-105, 5, 100, 60), fromRightRect), "Exit", customButton)) 
				Application.Quit();		

			GUI.DrawTexture(AddRect(titleRect,fromLeftRect), titleGUI);
				maxID++;
				tempRect = AddRect(button3Rect,fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				// Play also responds to a pending remote press, not only to a click or the
				// gamepad.
				if(GUI.Button(tempRect, "Play", customButton) || gameControl.remoteButtonPressed || (activeID == maxID && Pressed("action0"))) {
					gameControl.menu = "playmode";
					buttonPressed();
				}
				maxID++;
				tempRect = AddRect(button4Rect, fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Bonus Items", customButton) || (activeID == maxID && Pressed("action0"))) {
					gameControl.menu = "bonus";
					buttonPressed();
				}
				maxID++;
				tempRect = AddRect(button5Rect, fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);				
				if(GUI.Button(tempRect, "Options", customButton) || (activeID == maxID && Pressed("action0"))) {
					gameControl.menu = "options";
					buttonPressed();
				}
			
			// Picks one of the scoreboard icons: 3 on the amazon platform, 1 when logged in, 2
			// otherwise. The button is hidden, and takes no focus ID, while loginState is
			// "disabled".
			int gcState = 0;
			if(gameControl.platform == "amazon") gcState = 3;
			else if(gameControl.loginState == "in") gcState = 1;
			else gcState = 2;
				
			if(gameControl.loginState != "disabled") {
				maxID++;
				tempRect = AddRect(gameCenterButtonRect, fromRightRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect,  gameCenterGUI[gcState], "label") || (activeID == maxID && Pressed("action0"))) {
					gameControl.ShowScoreboard();
					buttonPressed();
				}
			}
			maxID++;
			tempRect = AddRect(new Rect(screenWidth-60-25, screenHeight-95-20, 85, 85), fromRightRect);
			if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
			if(GUI.Button(tempRect,  socialGUI[0], "label") || (activeID == maxID && Pressed("action0"))) {
				gameControl.MoreApps();
				buttonPressed();
			}

			// At most one upsell badge is shown, tested in this order: the specials badge when the
			// store is ready and the expansion pack is not owned, then the lite edition's
			// full-version badge, then the full-version badge for players without in-app purchase,
			// the expansion or demo. These badges take no focus ID.
			if(gameControl.storeStatus == "ready" && gameControl.expack1 == 0) {
				if(GUI.Button(AddRect(new Rect(screenWidth-(55+120), screenHeight-(60+85), 100, 100), fromRightRect), upsellBadges[5], "label")) {
					gameControl.menu = "specials";
					buttonPressed();
				}
			} else if(gameControl.lite) {
				if(GUI.Button(AddRect(new Rect(screenWidth-(55+120), screenHeight-(60+90), 100, 100), fromRightRect), upsellBadges[0], "label")) {
					GetFull();
				}
			} else if(gameControl.inappPurchase == false && gameControl.expack1 != 1 && !gameControl.demo) {
				if(GUI.Button(AddRect(new Rect(screenWidth-(55+120), screenHeight-(60+90), 100, 100), fromRightRect), upsellBadges[7], "label")) {
					GetFull();
				}
			}
		break;
		
		case "options":
			maxID = 0;
			string state = string.Empty;
			maxID++;
			tempRect = AddRect(buttonBackRect, fromLeftRect);
			if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
			if(GUI.Button(tempRect, "Back", customButton) ||  Pressed("escape") || (activeID == maxID && Pressed("action0"))) {
				gameControl.menu = "title";
				buttonPressed();
			}
			
			if(gameControl.device2) {
			maxID++;			
			state = gameControl.controls;
			// Each setting row draws a wide locked-style label showing the current value, then the
			// button on top of its left part. The Controls row exists only when device2 is true,
			// so later rows take the next IDs.
			GUI.Label(AddRect(new Rect(button2Rect.x, button2Rect.y, 340, button2Rect.height), fromLeftRect), state, lockedButton);
				tempRect = AddRect(button2Rect, fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if((activeID == maxID && Pressed("action0")) || GUI.Button(tempRect, "Controls", customButton)) gameControl.ToggleControls();
				}
			maxID++;			
			state = "HIGH";
			// graphics 0 shows LOW, 1 MED, and any other value HIGH. Every press calls
			// UpdateGraphics(1).
			if(gameControl.graphics == 0) state = "LOW";
			if(gameControl.graphics == 1) state = "MED";
			GUI.Label(AddRect(new Rect(button3Rect.x, button3Rect.y, 340, button3Rect.height), fromLeftRect), state, lockedButton);
			tempRect = AddRect(button3Rect, fromLeftRect);
			if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
			if((activeID == maxID && Pressed("action0")) || GUI.Button(tempRect, "Graphics", customButton))
				gameControl.UpdateGraphics(1);	
			
			maxID++;
			state = "ON";
			if(gameControl.musicOff) state = "OFF";
			GUI.Label(AddRect(new Rect(button4Rect.x, button4Rect.y, 340, button4Rect.height), fromLeftRect), state, lockedButton);
			tempRect = AddRect(button4Rect, fromLeftRect);
			if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
			if((activeID == maxID && Pressed("action0")) || GUI.Button(tempRect, "Game Music", customButton))
				gameControl.ToggleMusic();
			
			maxID++;
			state = "ON";
			if(gameControl.soundfxOff) state = "OFF";
			GUI.Label(AddRect(new Rect(button5Rect.x, button5Rect.y, 340, button5Rect.height), fromLeftRect), state, lockedButton);
			tempRect = AddRect(button5Rect, fromLeftRect);
			if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
			// After ToggleSound the component's own volume is set to match. The medal sound plays
			// only when sound has just been turned on, as an audible check.
			if((activeID == maxID && Pressed("action0")) || GUI.Button(tempRect, "Sound FX", customButton)) {
				gameControl.ToggleSound();
				if(gameControl.soundfxOff) audio.volume = 0;
				else {
					audio.volume = 1;
					gameControl.PlaySound(soundMedal);
				}
			}
			// This button has no focus ID, so only a pointer can reach it.
			if(GUI.Button(AddRect(buttonRight1Rect, fromRightRect), "Load Game", customButton)) gameControl.menu = "saves";
			
		break;
		
		
		case "splash":
			// Runs the reset on every pass while this screen is showing. The menu string itself is
			// changed elsewhere.
			StartCoroutine(ResetMenu());
		break;
		
		case "quit":
			// Fixed focus: ID 1 is "No" and ID 2 is "Yes". "No" restores GameControl's own
			// returnMenu, not the one kept in this class.
			maxID = 2;
			
			GUI.Label(AddRect(new Rect((screenWidth*0.5f)-170, 60, 340, 120), fromTopRect), string.Empty, boxStyle); 
			GUI.Label(AddRect(new Rect(40, 30, 400, 170), fromTopRect), "Are you sure you want\n to quit the game?", textStyle);
			tempRect = AddRect(button4Rect, fromLeftRect);
			if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
			if(GUI.Button(tempRect, "No", customButton) || (activeID == 1 && Pressed("action0"))) {				
				gameControl.menu = gameControl.returnMenu;
				buttonPressed();
			}
			
			tempRect = AddRect(button5Rect, fromLeftRect);
			if(pulse && activeID == 2) tempRect = AddRect(tempRect,activeRect);
			if(GUI.Button(tempRect, "Yes", customButton) || (activeID == 2 && Pressed("action0")))
				StartCoroutine(gameControl.QuitGame());
		break;		
		
		case "splash2":
			// Outside the desktop build the title jitters by a random whole offset each pass. The
			// int overload of Random.Range excludes its upper bound, so the offset is -5 to 4.
			if(gameControl.mac) GUI.DrawTexture(AddRect(new Rect((screenWidth*0.5f)-125,(screenHeight*0.5f)-55,250,110),fromLeftRect), titleGUI);
			else GUI.DrawTexture(AddRect(new Rect((screenWidth*0.5f)-125+Random.Range(-5,5),(screenHeight*0.5f)-55+Random.Range(-5,5),250,110),fromLeftRect), titleGUI);
		break;		
		
		case "splash3":
			GUI.DrawTexture(new Rect((screenWidth*0.5f)-125,(screenHeight*0.5f)-155,250,110), titleGUI);		
			GUI.DrawTexture(AddRect(new Rect((screenWidth*0.5f)-240,(screenHeight*0.5f)-45,480,200),fromRightRect), upsell[1]);

			// A transparent button 3200 units tall covers the whole column, so a tap anywhere
			// advances. Otherwise the screen advances by itself after 5 seconds measured from
			// infoTimer.
			if(GUI.Button(new Rect((screenWidth*0.5f)-240,0,480,5*640),string.Empty, "label") || Time.realtimeSinceStartup-infoTimer > 5) {
				infoTimer = Time.realtimeSinceStartup;
				gameControl.menu = "splash4";
			}
			
		break;
		case "splash4":
			GUI.DrawTexture(new Rect((screenWidth*0.5f)-125,(screenHeight*0.5f)-155,250,110), titleGUI);		
			GUI.DrawTexture(AddRect(new Rect((screenWidth*0.5f)-240,(screenHeight*0.5f)-45,480,200),fromRightRect), upsell[2]);

			if(GUI.Button(new Rect((screenWidth*0.5f)-240,0,480,5*640),string.Empty, "label") || Time.realtimeSinceStartup-infoTimer > 5) {
				infoTimer = Time.realtimeSinceStartup;
				gameControl.menu = "splash5";
			}
			
		break;
		
		case "splash5":
		// Both cases send the player to the lite upsell.
		case "upsellmissions":
			gameControl.menu = "liteupsell";
		break;
		
		case "liteupsell":
			maxID = 0;
			// Every 2 seconds the next outfit in 3..12 is previewed, wrapping to 3, and the board
			// with the same index is previewed too. The clamp pulls any outfitID below 3 into
			// range: 0 becomes 1 and is clamped to 3.
			if(Time.realtimeSinceStartup-infoTimer > 2) {
				infoTimer = Time.realtimeSinceStartup;
				outfitID++;
				if(outfitID > 12) outfitID = 3;
				outfitID = Mathf.Clamp(outfitID,3,12);
				gameControl.previewOutfit(outfitID);
				gameControl.previewBoard(outfitID);
			}
			
			maxID++;
			tempRect = AddRect(button4Rect, fromLeftRect);
			if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
			// Each exit from this screen restores the previews of the outfit and board actually
			// equipped, so the cycling preview does not stay on the character.
			if(GUI.Button(tempRect, "UPGRADE", customButton) || (activeID == maxID && Pressed("action0"))) {
				GetFull();
				gameControl.menu = "title";
				gameControl.previewOutfit(gameControl.activeOutfit);
				gameControl.previewBoard(gameControl.activeBoard);

				buttonPressed();
			}
			
			maxID++;
			tempRect = AddRect(button5Rect, fromLeftRect);
			if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
			if(GUI.Button(tempRect, "NO THANKS", customButton) || Pressed("escape") || (activeID == maxID && Pressed("action0"))) {
				gameControl.menu = "title";
				gameControl.previewOutfit(gameControl.activeOutfit);
				gameControl.previewBoard(gameControl.activeBoard);
				buttonPressed();
			}
			if(GUI.Button(AddRect(new Rect(30,screenHeight-(60+190), 100, 100),fromLeftRect), upsellBadges[0], "label")) {
				GetFull();
				gameControl.menu = "title";
				gameControl.previewOutfit(gameControl.activeOutfit);
				gameControl.previewBoard(gameControl.activeBoard);
				buttonPressed();
			}
			if(GUI.Button(AddRect(new Rect((screenWidth*0.5f)-225,10,450,70), fromTopRect), upsell[0], "label")) {
				GetFull();
				gameControl.menu = "title";
				gameControl.previewOutfit(gameControl.activeOutfit);
				gameControl.previewBoard(gameControl.activeBoard);
				buttonPressed();
			}
		break;
		
		case "expackupsell":
			maxID = 0;
			if(Time.realtimeSinceStartup-infoTimer > 2) {
				infoTimer = Time.realtimeSinceStartup;
				
				outfitID++;
				// Same cycling as the lite upsell but over the expansion outfits, from 13 to the
				// last index. With 23 outfits it runs 13 to 22 and wraps back to 13.
				if(outfitID > gameControl.outfits.Length-1) outfitID = 13;
				outfitID = Mathf.Clamp(outfitID,13,gameControl.outfits.Length-1);
				
				
				gameControl.previewOutfit(outfitID);
				gameControl.previewBoard(outfitID);
			}
			
			GUI.Label(AddRect(new Rect(screenWidth-220, screenHeight-35, 200, 30), fromRightRect), gameControl.outfitNames[outfitID] + "\n", textStyle);		
		
			maxID++;
			tempRect = AddRect(button4Rect, fromLeftRect);
			if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
			if(GUI.Button(tempRect, "UPGRADE", customButton) || (activeID == maxID && Pressed("action0"))) {
				gameControl.menu = "specials";
				gameControl.previewOutfit(gameControl.activeOutfit);
				gameControl.previewBoard(gameControl.activeBoard);
				buttonPressed();
			}
			
			maxID++;
			tempRect = AddRect(button5Rect, fromLeftRect);
			if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
			if(GUI.Button(tempRect, "NO THANKS", customButton) || Pressed("escape") || (activeID == maxID && Pressed("action0"))) {
				gameControl.menu = "title";
				gameControl.previewOutfit(gameControl.activeOutfit);
				gameControl.previewBoard(gameControl.activeBoard);
				buttonPressed();
			}
			if(GUI.Button(AddRect(new Rect(30,screenHeight-(60+180), 100, 100),fromLeftRect), upsellBadges[5], "label")) {
				gameControl.menu = "specials";
				gameControl.previewOutfit(gameControl.activeOutfit);
				gameControl.previewBoard(gameControl.activeBoard);

				buttonPressed();
			}
			GUI.Label(AddRect(new Rect((screenWidth*0.5f)-200,20,400,40), fromTopRect), "GET THE EXPANSION PACK\nTO UNLOCK 10 NEW DUDES AND BOARDS!", textStyle);		
			
		break;


		case "brief":
			// Fixed focus: ID 1 is Start and ID 2 is Back.
			maxID = 2;
			GUI.Label(AddRect(new Rect(-10,120, 170,95), fromLeftRect), string.Empty, boxStyle); 	
			GUI.Label(AddRect(new Rect(20,125, 120,80), fromLeftRect), gameControl.missionBrief.ToUpper(), briefStyle);	
			tempRect = AddRect(buttonBackRect, fromLeftRect);
			if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
			if(GUI.Button(tempRect, "Back", customButton) ||  Pressed("escape") ||  (activeID == maxID && Pressed("action0"))) {
				gameControl.nextScene("title");
				buttonPressed();
			}	
				tempRect = AddRect(button5Rect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				// Start picks the first screen of the hint chain by the loaded scene. In free roam
				// the controls choice is shown once per session and the countdown afterwards. The
				// first five missions start at the hint for their own trick (controls, jumps,
				// grabs, spins, grinds), and every other scene goes straight to the countdown.
				if(GUI.Button(tempRect, "Start", customButton) || gameControl.remoteButtonPressed || (activeID == 1 && Pressed("action0"))) {
					buttonPressed();
					if(Application.loadedLevelName == "freeroam") {
						if(gameControl.showHintThisSession) {
							gameControl.menu = "choosecontrols";
							gameControl.showHintThisSession = false;
						} else StartCountdown();
					}						
					else if(Application.loadedLevelName == gameControl.missionNames[0])gameControl.menu = "choosecontrols";
					else if(Application.loadedLevelName == gameControl.missionNames[1]) gameControl.menu = "hint_jumps";
					else if(Application.loadedLevelName == gameControl.missionNames[2]) gameControl.menu = "hint_grabs";
					else if(Application.loadedLevelName == gameControl.missionNames[3]) gameControl.menu = "hint_spins";
					else if(Application.loadedLevelName == gameControl.missionNames[4]) gameControl.menu = "hint_grinds";
					else if(Application.loadedLevelName == gameControl.missionNames[5]) StartCountdown();
					else StartCountdown();
				}

			break;
			
		case "countdown":				
			// The image is drawn before infoTimer is checked, so startGUI[countDown] is shown for
			// indices 3 to 0. When countDown reaches -1 the menu changes in the same pass, so
			// index -1 is never drawn.
			GUI.DrawTexture(AddRect(new Rect(20, 90, 128, 128),fromTopRect), startGUI[countDown]);
			if(Time.realtimeSinceStartup-infoTimer > 1) {
				infoTimer = Time.realtimeSinceStartup;
				countDown--;
				// At 0 "go" plays, the stamp and bonus latches are set again, time resumes and
				// GameControl is unpaused. The menu stays "countdown" for one more second to keep
				// the last image on screen.
				if(countDown == 0) {
					gameControl.PlaySound(soundGo);		
					playStampSound = true;
					playBonusSound = true;
					Time.timeScale = 1.0f;
					gameControl.unpause();
					gameControl.menu = "countdown";
				} else if(countDown <= -1) {
					StartCoroutine(ResetMenu());
					gameControl.menu = "pause";
					if(gameControl.clock == false) {
						if(gameControl.mac) gameControl.hintMessage = "PRESS THE ESC\nBUTTON TO END";
						else gameControl.hintMessage = "PRESS THE PAUSE\nBUTTON TO END";
						gameControl.showHint();
					}
				} else {
					gameControl.PlaySound(soundStart);		
				}				
			}
		break;
		
		case "bonus":
			tempRect = AddRect(buttonBackRect, fromLeftRect);
			if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
			if(GUI.Button(tempRect, "Back", customButton) || Pressed("escape") ||  (activeID == maxID && Pressed("action0"))) {
				gameControl.menu = "title";
				buttonPressed();
			}
			
			// The points label sits 30 units higher when an ad network is set.
			if(gameControl.adNetwork != string.Empty) GUI.Label(AddRect(new Rect(screenWidth-200, screenHeight-70, 200, 30), fromRightRect), "Your Points: " + gameControl.tokens, textStyle);
			else GUI.Label(AddRect(new Rect(screenWidth-200, screenHeight-40, 200, 30), fromRightRect), "Your Points: " + gameControl.tokens, textStyle);
			
			// With the store ready, SHOP takes focus ID 4 and Back moves to 5. Otherwise Back is
			// 4. Dudes, Boards and Grabs are always 1 to 3.
			if(gameControl.storeStatus == "ready") {
				maxID = 5;
				tempRect = AddRect(button2Rect,fromLeftRect);
				if(pulse && activeID == 4) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "SHOP", customButton) || (activeID == 4 && Pressed("action0"))) {
					gameControl.menu = "specials";
					buttonPressed();

				}				
			} else maxID = 4;

				tempRect = AddRect(button3Rect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Dudes", customButton) || (activeID == 1 && Pressed("action0")))  {
				
					// The item screens open on the equipped outfit or board. Grabs always start at
					// index 0.
					outfitID = gameControl.activeOutfit;
					gameControl.menu = "outfits";
					buttonPressed();
				}
			
				tempRect = AddRect(button4Rect,fromLeftRect);
				if(pulse && activeID == 2) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Boards", customButton) ||  (activeID == 2 && Pressed("action0"))) {
					boardID = gameControl.activeBoard;
					gameControl.menu = "boards";
					buttonPressed();
				} 

				tempRect = AddRect(button5Rect,fromLeftRect);
				if(pulse && activeID == 3) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Grabs", customButton) ||  (activeID == 3 && Pressed("action0")))  {
					grabID = 0;
					gameControl.showGrab(grabID);
					gameControl.menu = "grablayout";
					buttonPressed();
					
				}
			break;
			
			case "playmode":
				maxID = 4;
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Back", customButton) ||  Pressed("escape") || (activeID == maxID && Pressed("action0"))) {
					gameControl.menu = "title";
					buttonPressed();
				}
				
				tempRect = AddRect(button3Rect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Free Ride", customButton) ||  (activeID == 1 && Pressed("action0"))) {
					// The lite edition skips the level choice and loads the grind scene directly,
					// with the lite upsell as the screen to return to.
					if(gameControl.lite) { 
						gameControl.backMenu = "upsellmissions";
						gameControl.nextScene("grind");
					} else {
						gameControl.backMenu = "playmode";
						gameControl.menu = "freeride";
					}
					buttonPressed();
				}
				
				
				tempRect = AddRect(button4Rect,fromLeftRect);
				if(pulse && activeID == 2) tempRect = AddRect(tempRect,activeRect);				
				if(GUI.Button(tempRect, "Missions", customButton) || gameControl.remoteButtonPressed ||  (activeID == 2 && Pressed("action0"))) {
					if(gameControl.lite) gameControl.backMenu = "upsellmissions";
					else gameControl.backMenu = "missions1";
					gameControl.menu = "missions1";
					buttonPressed();
				}
				
				tempRect = AddRect(button5Rect,fromLeftRect);
				if(pulse && activeID == 3) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Instructions", customButton) ||  (activeID == 3 && Pressed("action0"))) {
					gameControl.menu = "instructions";
					buttonPressed();
				}
				break;
			
			case "pause":
				maxID = 0;
				// An invisible 40x40 button in the bottom-right corner switches to "hidebuttons",
				// which draws only the title until the screen is tapped.
				if(GUI.Button(new Rect(screenWidth-40,screenHeight-40,40,40),string.Empty,"label")) gameControl.menu = "hidebuttons";
				
				maxID++;
				// When device2 is true the buttons sit one row higher, which leaves the bottom row
				// for the Controls toggle added at the end.
				if(gameControl.device2) tempRect = AddRect(button3Rect, fromLeftRect);
				else tempRect = AddRect(button4Rect, fromLeftRect);
					   if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
					   if(GUI.Button(tempRect, "Continue", customButton) || gameControl.remoteButtonPressed ||  (activeID == maxID && Pressed("action0"))) {
						// Continue sets the status, starts a reset, restores time scale and global
						// volume, then plays the press sound.
						gameControl.status = 1;
						StartCoroutine(ResetMenu());
						Time.timeScale = 1.0f;
						AudioListener.volume = 1;
						buttonPressed();
					}
				
				maxID++;
				if(gameControl.device2) tempRect = AddRect(button4Rect, fromLeftRect);
				else tempRect = AddRect(button5Rect, fromLeftRect);
					   if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
					   // In timed play (clock) the options are Restart and Menu, and Menu saves
					   // the score before loading the title. Otherwise Finish saves and loads the
					   // title, and the current score is shown.
					   if(gameControl.clock) {
						  if(GUI.Button(tempRect, "Restart", customButton) || ( activeID == maxID && Pressed("action0"))) {
							gameControl.nextScene(Application.loadedLevelName);
							buttonPressed();
						  }						
						
						maxID++;
						tempRect = AddRect(buttonBackRect, fromLeftRect);
						if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
						if(GUI.Button(tempRect, "Menu", customButton) || (activeID == maxID && Pressed("action0"))) {
							StartCoroutine(gameControl.SaveScore());
							gameControl.nextScene("title");
							buttonPressed();
						}
					  } else {
						  if(GUI.Button(tempRect, "Finish", customButton) || (activeID == maxID && Pressed("action0"))) {
							if(!gameControl.clock) StartCoroutine(gameControl.SaveScore());
							gameControl.nextScene("title");
							buttonPressed();
						  }

					  	GUI.Label(AddRect(new Rect(screenWidth-130, screenHeight-70, 100, 30), fromRightRect), "score " + gameControl.missionScore, textStyle);
					  } 
					  if(gameControl.device2) {
						maxID++;
						labelString = gameControl.controls;
						GUI.Label(AddRect(new Rect(button5Rect.x, button5Rect.y, 340, button5Rect.height), fromLeftRect), labelString, lockedButton);
						tempRect = AddRect(button5Rect, fromLeftRect);
						if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
						if((activeID == maxID && Pressed("action0")) || GUI.Button(tempRect, "Controls", customButton)) gameControl.ToggleControls();
					  }
			break;
		
			case "appoftheday":
				maxID = 1;
				GUI.Label(AddRect(new Rect(30,120,250,180), fromLeftRect), string.Empty, boxStyle); 			
				GUI.Label(AddRect(new Rect(55,110,200,180), fromLeftRect), "MEGA BONUS!!!\n\nBanner ads removed!\n10 bonus characters!\n10 bonus boards!\n\nThanks to App of the Day", briefStyle);	

				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				// Any action0 press closes these notices whatever the focus, since each has only
				// one button.
				if(GUI.Button(tempRect, "next", customButton) || (Pressed("action0"))) {
					gameControl.menu = "title";
					buttonPressed();
				}
			break;
			
			
			case "dailytokens":
				maxID = 1;
				GUI.Label(AddRect(new Rect(30,120,250,180), fromLeftRect), string.Empty, boxStyle); 			
				GUI.Label(AddRect(new Rect(55,110,200,180), fromLeftRect), "DAILY 5000 POINT BONUS!\n\nEveryday you come back to play you earn 5000 bonus points. You can spend these points to unlock bonus items like new dudes, boards and grabs. Have fun!", briefStyle);	

				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton) || (Pressed("action0"))) {
					gameControl.menu = "title";
					buttonPressed();
				}
			break;
		
			case "goldbonus":
				// Plays the medal sound once and moves straight on, so the sound is not repeated
				// on every pass of the screen that follows.
				gameControl.PlaySound(soundMedal);
				gameControl.menu = "goldbonus2";
			break;
			
			case "goldbonus2":
				maxID = 1;
				GUI.Label(AddRect(new Rect(20,10,270,290), fromLeftRect), string.Empty, boxStyle); 				
				GUI.DrawTexture(AddRect(new Rect(100, 25, 128, 64),fromLeftRect), rankGUI[0]);
				GUI.Label(AddRect(new Rect(55,75,200,200), fromLeftRect), "You earned 90 stars\n\nCrazy Metal Head\nand his board\nare unlocked\ncheck out your\nnew grab too", textStyle);
				
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton) ||  gameControl.remoteButtonPressed ||  (Pressed("action0"))) {
					gameControl.menu = "title";
					buttonPressed();
				}
			break;
			
			case "choosecontrols":
				maxID = 2;
				if(gameControl.device2) {
				// The controls picture is loaded from Resources on every pass. Both choices store
				// the control mode and continue to the steering hint. Without device2 this screen
				// passes straight through.
				GUI.DrawTexture(AddRect(new Rect(30, 25+instructOffset, 420, 200), fromTopRect), Resources.Load("controls") as Texture2D);
				if(GUI.Button(new Rect(90,200,100,60),"TILT", customButton)) {
					gameControl.UpdateControls("tilt");
					gameControl.menu = "hint_steering";
				}
				if(GUI.Button(new Rect(250,200,180,60),"HEAD TRACK", customButton)) {
					gameControl.UpdateControls("head");
					gameControl.menu = "hint_steering";
				}
				} else gameControl.menu = "hint_steering";
				
			break;
			
			case "hint_steering":
				maxID = 1;
				// The head-tracking mode has its own steering picture. Otherwise the picture name
				// takes the input suffix, such as "hint0" plus platformSuffix.
				if(gameControl.controls == "head") GUI.DrawTexture(AddRect(new Rect(30, 25+instructOffset, 420, 200), fromTopRect), Resources.Load("hint0head") as Texture2D);
				else GUI.DrawTexture(AddRect(new Rect(30, 25+instructOffset, 420, 200), fromTopRect), Resources.Load("hint0"+platformSuffix) as Texture2D);
				tempRect = AddRect(button5Rect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "OK", customButton) || gameControl.remoteButtonPressed ||  (activeID == 1 && Pressed("action0"))) {

					// The full chain steering → jumps → grabs → spins → grinds is walked only in
					// free roam or in the lite edition's grind scene. In every other scene OK on
					// any hint starts the countdown.
					if(Application.loadedLevelName == "freeroam" || (Application.loadedLevelName == "grind" && gameControl.lite)) gameControl.menu = "hint_jumps";
					else StartCountdown();
				}
			break;
			

			case "hint_jumps":
				maxID = 1;
				if(gameControl.controls == "head") GUI.DrawTexture(AddRect(new Rect(30, 25+instructOffset, 420, 200),fromTopRect), Resources.Load("hint1head") as Texture2D);
				else GUI.DrawTexture(AddRect(new Rect(30, 25+instructOffset, 420, 200), fromTopRect), Resources.Load("hint1"+platformSuffix) as Texture2D);
				tempRect = AddRect(button5Rect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "OK", customButton) || gameControl.remoteButtonPressed || (activeID == 1 && Pressed("action0"))) {
					if(Application.loadedLevelName == "freeroam" || (Application.loadedLevelName == "grind" && gameControl.lite)) gameControl.menu = "hint_grabs";
					else StartCountdown();
				}
			break;
			
			case "hint_grabs":
				maxID = 1;
				GUI.DrawTexture(AddRect(new Rect(30, 25+instructOffset, 420, 200), fromTopRect), Resources.Load("hint2"+platformSuffix) as Texture2D);
				tempRect = AddRect(button5Rect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				// Unlike the steering and jumps hints, this OK accepts action0 whatever the focus.
				if(GUI.Button(tempRect, "OK", customButton)  || gameControl.remoteButtonPressed ||  (Pressed("action0"))) {
					if(Application.loadedLevelName == "freeroam" || (Application.loadedLevelName == "grind" && gameControl.lite)) gameControl.menu = "hint_spins";
					else StartCountdown();
				}
			break;
			
			case "hint_spins":
				maxID = 1;
				GUI.DrawTexture(AddRect(new Rect(30, 25+instructOffset, 420, 200), fromTopRect), Resources.Load("hint3"+platformSuffix) as Texture2D);
				tempRect = AddRect(button5Rect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "OK", customButton)  || gameControl.remoteButtonPressed ||  (Pressed("action0"))) {
					if(Application.loadedLevelName == "freeroam" || (Application.loadedLevelName == "grind" && gameControl.lite)) gameControl.menu = "hint_grinds";
					else StartCountdown();
				}
			break;

			case "hint_grinds":
				maxID = 1;
				GUI.DrawTexture(AddRect(new Rect(30, 25+instructOffset, 420, 200), fromTopRect), Resources.Load("hint4"+platformSuffix) as Texture2D);
				tempRect = AddRect(button5Rect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "OK", customButton) || gameControl.remoteButtonPressed ||  (Pressed("action0"))) {
					StartCountdown();
				}
			break;
			
			case "hint_remote":			
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				// Tapping the remote how-to picture opens an external page.
				if(GUI.Button(AddRect(new Rect(30,40+instructOffset,420,200), fromTopRect), networkHowToGUI, "label")) Application.OpenURL("http://elvonia.example/app/cs");
				tempRect = AddRect(button5Rect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "OK", customButton)  || gameControl.remoteButtonPressed ||  (Pressed("action0"))) {

					StartCountdown();
				}
			break;
			

			
			case "credits":
				maxID = 1;
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton) ||  (Pressed("action0"))) {
					gameControl.menu = "title";
					buttonPressed();
				}
				// Drawn without a slide offset. Update lowers scrollPos over time, so the text
				// rises from y = 500.
				GUI.Label(new Rect(0,500+scrollPos,400,100), creditsText, briefStyle);
			break;
			
			case "instructions":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				if(gameControl.controls == "head") GUI.DrawTexture(AddRect(new Rect(30, 40+instructOffset, 420, 200), fromTopRect), Resources.Load("hint0head") as Texture2D);
				else GUI.DrawTexture(AddRect(new Rect(30, 40+instructOffset, 420, 200), fromTopRect), Resources.Load("hint0"+platformSuffix) as Texture2D);
			
				tempRect = AddRect(buttonBackRect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				// The instruction pages form a chain: trick pictures (steering, jumps, grabs,
				// spins, grinds), then text pages 1 to 5, then the title. The right arrow key
				// moves forward and the left arrow key back; from this first page left returns to
				// the play-mode menu.
				if(GUI.Button(tempRect, "next", customButton) || gameControl.remoteButtonPressed ||  (Pressed("action0")) || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "instruct_jumps";
					buttonPressed();
				}
				
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "playmode";
					buttonPressed();
				}
				
			break;
			
			case "instruct_jumps":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				if(gameControl.controls == "head") GUI.DrawTexture(AddRect(new Rect(30, 50+instructOffset, 420, 200), fromTopRect), Resources.Load("hint1head") as Texture2D);
				else GUI.DrawTexture(AddRect(new Rect(30, 50+instructOffset, 420, 200), fromTopRect), Resources.Load("hint1"+platformSuffix) as Texture2D);

				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton) || gameControl.remoteButtonPressed || (Pressed("action0")) || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "instruct_grabs";
					buttonPressed();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "instructions";
					buttonPressed();
				}
			break;
			
			case "instruct_grabs":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				GUI.DrawTexture(AddRect(new Rect(30, 50+instructOffset, 420, 200), fromTopRect), Resources.Load("hint2"+platformSuffix) as Texture2D);
				
				tempRect = AddRect(buttonBackRect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton)  || gameControl.remoteButtonPressed ||  (Pressed("action0"))  || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "instruct_spins";
					buttonPressed();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "instruct_jumps";
					buttonPressed();
				}
			break;
			
			case "instruct_spins":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				GUI.DrawTexture(AddRect(new Rect(30, 50+instructOffset, 420, 200), fromTopRect), Resources.Load("hint3"+platformSuffix) as Texture2D);
				
				tempRect = AddRect(buttonBackRect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton)  || gameControl.remoteButtonPressed ||  (Pressed("action0")) || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "instruct_grinds";
					buttonPressed();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "instruct_grabs";
					buttonPressed();
				}
			break;
			
			
			case "instruct_grinds":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				GUI.DrawTexture(AddRect(new Rect(30, 50+instructOffset, 420, 200), fromTopRect), Resources.Load("hint4"+platformSuffix) as Texture2D);
				
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton)  || gameControl.remoteButtonPressed ||  (Pressed("action0"))  || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "instruct1";
					buttonPressed();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "instruct_spins";
					buttonPressed();
				}
			break;
			
			case "instruct_remote":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				// This page sits between the grinds page and text page 1 when moving with the
				// arrow keys.
				if(GUI.Button(AddRect(new Rect(30,40+instructOffset,420,200), fromTopRect), networkHowToGUI, "label")) Application.OpenURL("http://elvonia.example/app/cs");
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton) ||  gameControl.remoteButtonPressed ||  (Pressed("action0")) || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "instruct1";
					buttonPressed();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "instruct_grinds";
					buttonPressed();
				}
			break;
			
			
			case "freeride":
				// Fixed focus: IDs 1 to 4 are the four levels and ID 5 is Back.
				maxID = 5;
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Back", customButton) || Pressed("escape") ||  (activeID == maxID && Pressed("action0"))) {
					gameControl.menu = "playmode";
					buttonPressed();
				}

				tempRect = AddRect(button2Rect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);					
				if(GUI.Button(tempRect, "Original", customButton) || (activeID == 1 && Pressed("action0"))) {
					
				  // Each level sets the screen to return to after the run: the lite upsell for the
				  // lite edition, the title otherwise.
				  if(gameControl.lite) gameControl.backMenu = "upsellmissions";
				  else gameControl.backMenu = "title";
				  gameControl.nextScene("freeroam");
				  buttonPressed();
				}				
					 
				tempRect = AddRect(button3Rect, fromLeftRect);
				if(pulse && activeID == 2) tempRect = AddRect(tempRect,activeRect);						
				if(GUI.Button(tempRect, "Holidays", customButton)  ||  (activeID == 2 && Pressed("action0"))) {
				  if(gameControl.lite) gameControl.backMenu = "upsellmissions";
				  else gameControl.backMenu = "title";
				  gameControl.nextScene("freesanta");
				  buttonPressed();
				} 
				
				tempRect = AddRect(button4Rect, fromLeftRect);
				if(pulse && activeID == 3) tempRect = AddRect(tempRect,activeRect);					
				if(GUI.Button(tempRect, "Graveyard", customButton) ||  (activeID == 3 && Pressed("action0"))) {
				  if(gameControl.lite) gameControl.backMenu = "upsellmissions";
				  else gameControl.backMenu = "title";
				  gameControl.nextScene("graveyard");
				  buttonPressed();
				} 

				tempRect = AddRect(button5Rect, fromLeftRect);
				if(pulse && activeID == 4) tempRect = AddRect(tempRect,activeRect);				
				 if(GUI.Button(tempRect, "Grind Session", customButton) ||  (activeID == 4 && Pressed("action0"))) {
				   if(gameControl.lite) gameControl.backMenu = "upsellmissions";
				   else gameControl.backMenu = "title";
				   gameControl.nextScene("grind");
				   buttonPressed();
				}
				
				
				
			break;
				
			case "lose":
				maxID = 1;
				// The latch makes the fail stamp play once per result. It is set again when the
				// countdown reaches "go".
				if(playStampSound) {
					playStampSound = false;
					gameControl.PlaySound(soundStampLose);
				}
				GUI.Label(AddRect(new Rect(10,10,135,60), fromLeftRect), titleGUI);
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-150,(screenHeight*0.5f)-75,300,140), fromTopRect), string.Empty, boxStyle); 
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-200,(screenHeight*0.5f)-80,400,60), fromTopRect), "FAILED", failedStyle);
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-200,(screenHeight*0.5f),400,60), fromTopRect), gameControl.endMessage, textStyle);
				tempRect = AddRect(button5Rect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Next", customButton) || gameControl.remoteButtonPressed ||  (Pressed("action0"))) {
					gameControl.menu = "lose2";
					buttonPressed();
				}
			break;
			
			case "lose2":
				maxID = 2;
				tempRect = AddRect(buttonBackRect,fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Menu", customButton)  ||  Pressed("escape") ||  (activeID == maxID && Pressed("action0"))) {
					gameControl.nextScene("title");
					buttonPressed();
				}
				tempRect = AddRect(button5Rect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				// Try again reloads the current scene, and a remote press also counts.
				if(GUI.Button(tempRect, "Try again", customButton) || gameControl.remoteButtonPressed ||  (Pressed("action0"))) {
					gameControl.nextScene(Application.loadedLevelName);
					buttonPressed();
				}
			break;
			
			case "win":				
				maxID = 1;
				if(playStampSound) {
					playStampSound = false;
					gameControl.PlaySound(soundStampWin);
					
				}
				GUI.Label(new Rect(screenWidth-130,screenHeight-90, 100, 50), "best " + gameControl.bestScore + "\nscore " + gameControl.missionScore, textStyle);
			
			// The medal panel and the Next button appear only once GameControl's endCounter
			// reaches 0.1, so the result settles before the player can go on.
			if(gameControl.endCounter >= 0.1f) {
				if(gameControl.endMedal > 0 || forceDisplayAllMedals) {
					if(playBonusSound) {
						playBonusSound = false;
						// The third argument falls as the medal grows: endMedal 1 gives 0.9, 3
						// gives 0.7. rankGUI is indexed with endMedal - 1, which is only valid
						// because this block needs endMedal > 0.
						gameControl.PlayAudioClipPitch(soundMedal, 1, 1-(gameControl.endMedal/10.0f));
					}
					
					GUI.Label(new Rect((screenWidth*0.5f)-150,(screenHeight*0.5f)-60,300,110), string.Empty, boxStyle); 
					
					GUI.DrawTexture(new Rect((screenWidth*0.5f)-64,(screenHeight*0.5f)-45,128,64), rankGUI[gameControl.endMedal-1]);
				
					// The medal tip appears only for endMedal 2 or more.
					if(gameControl.endMedal >= 2 || forceDisplayAllMedals) GUI.Label(new Rect((screenWidth*0.5f)-150,(screenHeight*0.5f)-20,300,95), "("+gameControl.endMedalTip+")", fineprintStyle);
				}
				
				if(gameControl.endHighest || forceDisplayAllMedals) GUI.DrawTexture(new Rect((screenWidth*0.5f)-225,(screenHeight*0.5f)-47,64,64), highscoreGUI);
				if(gameControl.endUnlocked || forceDisplayAllMedals)GUI.DrawTexture(new Rect((screenWidth*0.5f)+155,(screenHeight*0.5f)-47,64,64), unlockedGUI);
			
				tempRect = AddRect(button5Rect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
			  if(GUI.Button(tempRect, "Next", customButton) || gameControl.remoteButtonPressed ||  (activeID == 1 && Pressed("action0"))) {
				  gameControl.menu = "winFinal";
				  buttonPressed();
				}				 
			}
				
				GUI.DrawTexture(new Rect(screenWidth-160,5+instructOffset,128,128), passGUI);
				
				break;
			
			case "winFinal":		
				maxID = 4;
				GUI.Label(new Rect(screenWidth-130,screenHeight-90, 100, 50), "best " + gameControl.bestScore + "\nscore " + gameControl.missionScore, textStyle);
				
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Menu", customButton) ||  Pressed("escape") ||  (activeID == maxID && Pressed("action0"))) {
					
					gameControl.nextScene("title");
					buttonPressed();
				}	
				
				tempRect = AddRect(button3Rect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				// "Next Mission" is shown while more missions follow. After the last mission the
				// lite edition shows "Full Version" in the same slot instead.
				if(gameControl.activeMission < gameControl.missions.Length-1) {
				  if(GUI.Button(tempRect, "Next Mission", customButton) ||  gameControl.remoteButtonPressed ||  (activeID == 1 && Pressed("action0"))) {
					gameControl.activeMission = gameControl.activeMission+1;
					gameControl.nextScene(gameControl.missionNames[gameControl.activeMission]);
					buttonPressed();
				  }
				  
				} else if(gameControl.lite) {		
				  if(GUI.Button(tempRect, "Full Version", customButton) ||  (activeID == 1 && Pressed("action0"))) {
					gameControl.SavePrefs();
					GetFull();
					buttonPressed();
				  }
				}
				tempRect = AddRect(button4Rect, fromLeftRect);
					if(pulse && activeID == 2) tempRect = AddRect(tempRect,activeRect);
					if(GUI.Button(tempRect, "Try again", customButton) ||  (activeID == 2 && Pressed("action0"))) {
					gameControl.nextScene(Application.loadedLevelName);
					buttonPressed();
				}
				tempRect = AddRect(button5Rect, fromLeftRect);
				if(pulse && activeID == 3) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Bonus Items", customButton)  ||  (activeID == 3 && Pressed("action0"))) {
					// Sets the screen to return to as the bonus menu before loading the title
					// scene.
					gameControl.backMenu = "bonus";
					gameControl.nextScene("title");
					buttonPressed();
				}
			break;
			
			
			case "instruct1":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-210,40+instructOffset, 400, 30), fromTopRect), "Crazy Snowboard", textStyle); 
				// The main instructions text depends on the input: keyboard text on the desktop
				// build, gamepad text for any non-touch control type, touch text otherwise.
				if(gameControl.mac) GUI.Label(AddRect(new Rect((screenWidth*0.5f)-185,80+instructOffset, 360, 280),fromTopRect), "Getting started couldn't be easier - just use the left and right arrow keys to steer your way down the slope.\n\nReady for some wicked airs? Just press the spacebar and you'll crouch ready to spring. Release the spacebar on top of a ramp and you'll get a huge boost into the air.\n\nHow about some cool grabs? When you are in the air press the A, S, Z, or X key to activate different grabs. Make sure you finish your grab before you land or you'll wipeout and lose your jump points.", instructionsStyle);
				else if(eInput.controlType != "touch") GUI.Label(AddRect(new Rect((screenWidth*0.5f)-185,80+instructOffset, 360, 280),fromTopRect), "Game controllers and snowboarding were made for each other: the left joystick gives you precision control as you carve down the slope.\n\nReady for some wicked airs? Press and hold 'A' and you'll crouch ready to spring. Release 'A' on top of a ramp and you'll get a huge boost into the air.\n\nHow about some cool grabs? When you are in the air, press the right gamepad keys to activate different grabs. Use the left joystick and shoulder buttons to spin and rotate. Make sure you are flat and finish your grab before you land or you'll wipeout and lose your jump points.", instructionsStyle);
				else GUI.Label(AddRect(new Rect((screenWidth*0.5f)-185,80+instructOffset, 360, 280),fromTopRect), "Tilt controls and snowboarding were made for each other: just tilt left and right to carve down the slope.\n\nReady for some wicked airs? Just touch the screen (anywhere) hold down and you'll crouch ready to spring. Release your touch on top of a ramp and you'll get a huge boost into the air.\n\nHow about some cool grabs? When you are in the air, touch and hold the icon in the lower right to activate different grabs. Slide your finger to transition between the different grabs. Make sure you finish your grab before you land or you'll wipeout and lose your jump points.", instructionsStyle);
				tempRect = AddRect(buttonBackRect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton) ||  gameControl.remoteButtonPressed ||  (Pressed("action0")) || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "instruct2";
					buttonPressed();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "instruct_remote";
					buttonPressed();
				}
			break;
			
			case "instruct2":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,40+instructOffset, 400, 30), fromTopRect), "Play Modes", textStyle);  
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-185,80+instructOffset, 360, 280), fromTopRect), "FREE RIDE: In this mode you can practice your tricks on an endless slope. There are no timers, penalties or stress, just take it easy and cruise down the slope. Your score is determined by your best jump.\n\nMISSIONS: This is where you will spent most of your time. There are 30 different missions to unlock. Everytime you complete a mission you unlock the next one. Completing a mission earns you points which you can spend on 'bonus items' like boards, dudes and grabs. You also earn stars depending on how well you have completed a mission. Earn 3 stars in all 30 missions to unlock Crazy Metal Head, his board and another grab.", instructionsStyle);  				
				tempRect = AddRect(buttonBackRect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton) ||  gameControl.remoteButtonPressed ||  (Pressed("action0")) || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "instruct3";
					buttonPressed();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "instruct1";
					buttonPressed();
				}
			break;
			
			case "instruct3":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,40+instructOffset,400, 30), fromTopRect), "Jumping and Grabs", textStyle);   
				if(gameControl.mac) GUI.Label(AddRect(new Rect((screenWidth*0.5f)-185,80+instructOffset,360,280), fromTopRect), "When in the air press A, S, Z, or X to activate different grabs. You can assign which key triggers which grab in the 'bonus items > grabs' menu.\n\nIf you hold a grab long enough you will hear a click and earn a 'jump multiplier' (e.g. x2). If you then do a different grab and hold that long enough you will increase your multiplier (e.g. x3). If you are using the correct board, dude or grab for that mission each jump will start with a x2 multiplier (more on that later).\n\nMake sure you release your grab before you hit the ground, or you will wipeout and lose your score for that jump.", instructionsStyle);
				else if(eInput.controlType != "touch") GUI.Label(AddRect(new Rect((screenWidth*0.5f)-185,80+instructOffset,360,280), fromTopRect), "When in the air use the right hand gamepad buttons to activate different grabs. You can assign which button triggers which grab in the 'bonus items > grabs' menu.\n\nIf you hold a grab long enough you will hear a click and earn a 'jump multiplier' (e.g. x2). If you then do a different grab and hold that long enough you will increase your multiplier (e.g. x3). If you are using the correct board, dude or grab for that mission each jump will start with a x2 multiplier (more on that later).\n\nMake sure you release your grab before you hit the ground, or you will wipeout and lose your score for that jump.", instructionsStyle);
				else GUI.Label(AddRect(new Rect((screenWidth*0.5f)-185,80+instructOffset,360,280), fromTopRect), "When in the air touch and hold the icon in the lower right to activate different grabs. You can assign which part of the grab controller triggers which grab in the 'bonus items > grabs' menu.\n\nIf you hold a grab long enough you will hear a click and earn a 'jump multiplier' (e.g. x2). If you then do a different grab and hold that long enough you will increase your multiplier (e.g. x3). If you are using the correct board, dude or grab for that mission each jump will start with a x2 multiplier (more on that later).\n\nMake sure you release your grab before you hit the ground, or you will wipeout and lose your score for that jump.", instructionsStyle);
				tempRect = AddRect(buttonBackRect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton) ||  gameControl.remoteButtonPressed ||  (Pressed("action0")) || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "instruct4";
					buttonPressed();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "instruct2";
					buttonPressed();
				}
			break;
			
			case "instruct4":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,40+instructOffset,400, 30), fromTopRect), "Unlocking Bonus Items", textStyle);   
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-185,80+instructOffset,360,280), fromTopRect), "The points you earn from successful missions can be used to buy bonus items including boards, dudes and grabs in the 'bonus items' menu. The are different boards and dudes to unlock - each dude has his own unique look and personality.\n\nIn each level there is a purple 'hint crate' -- smash it to reveal which bonus item will give you jump multipliers for that mission. For example, if the hint crate says 'Crazy Laser Board', if you use that board your jump multiplier will increase faster.\n\nIn some missions you'll only earn 3 stars if you are using the special hint item in that level.", instructionsStyle);
				tempRect = AddRect(buttonBackRect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton) ||  gameControl.remoteButtonPressed ||  (Pressed("action0")) || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "instruct5";
					buttonPressed();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "instruct3";
					buttonPressed();
				}
			break;
			case "instruct5":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,40+instructOffset,400, 30), fromTopRect), "Tips for Big Scores", textStyle);   
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-185,80+instructOffset,360,280), fromTopRect), "1. Do lots of jumps and multiple grabs in the air.\n\n2. Hold your grab until you see the jump multiplier increase.\n\n3. Release your grab just before you hit the ground.\n\n4. Use the special items in the purple hint crates.\n\n5. Hold your device like a car steering wheel.\n\n6. Always grab the hint crates -- they are worth points!\n\n7. Visit http://www.elvonia.example for more hints and tips.", instructionsStyle);
				// An invisible button over the tips text opens an external page.
				if(GUI.Button(new Rect(70,255, 130, 30), string.Empty, "label")) {
					Application.OpenURL("http://iphone.elvonia.example/");
					buttonPressed();
				}
				tempRect = AddRect(buttonBackRect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton) ||  gameControl.remoteButtonPressed ||  (Pressed("action0"))  || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "title";
					buttonPressed();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "instruct4";
					buttonPressed();
				}
			break;
			
			case "instruct6":
				maxID = 1;
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,30+instructOffset,440,250), fromTopRect), string.Empty, boxStyle); 				
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,40+instructOffset,400, 30), fromTopRect), "Remote Troubleshooting", textStyle);   
				GUI.Label(AddRect(new Rect((screenWidth*0.5f)-185,80+instructOffset,360,280), fromTopRect), "- Check WiFi is running.\n- Make sure devices are on the same local WiFi network.\n- Run the most recent version of the game.\n- Press 'Use Remote' on both devices.\n- To disconnect, quit game on either device.\n- Only iPhones and iPod Touches can work as remotes.\n- Only iPads and Macs can be controlled by remotes.\n- WiFi Remote does not work over 3G or Bluetooth.", instructionsStyle);
				tempRect = AddRect(buttonBackRect,fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "next", customButton) ||  gameControl.remoteButtonPressed ||  (Pressed("action0"))  || Input.GetKeyDown(KeyCode.RightArrow)) {
					gameControl.menu = "title";
					buttonPressed();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)) {
					gameControl.menu = "instruct5";
					buttonPressed();
				}
			break;
			
			
			case "boards":
 				// Fixed focus: ID 1 is the main action (use, buy or locked), ID 2 the upsell badge
 				// and ID 3 Back. boardUpsellBadge stays -1 unless a branch below picks a badge.
 				maxID = 3;
			  int boardUpsellBadge = -1;
			  // The store button is shown only when the build is neither Android nor desktop. It
			  // passes boardID to GetApp, so that index must exist in upsellIDs.
			  if(gameControl.android == false && gameControl.mac == false) if(GUI.Button(AddRect(new Rect(screenWidth-(95+45), 5, 150, 52), fromRightRect), appStoreGUI, "label")) {		
					GetApp(boardID);
					buttonPressed();
				}
			
			
				tempRect = AddRect(button5Rect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);					
				// The board's state is tested in order: owned (value 1 or more) can be used; index
				// 12 stays locked until allGold; indices above 12 need the expansion (in-app
				// store) or the pro edition; any other board can be bought with points when its
				// price is at most the player's tokens.
				if(gameControl.boards[boardID] >= 1) {
					if(GUI.Button(tempRect, "use it", customButton) || (activeID == 1 && Pressed("action0"))) {
						gameControl.updateBoard(boardID);
						gameControl.menu = "bonus";
						buttonPressed();
					}
				} else if(boardID == 12 && !gameControl.allGold )	{
					GUI.DrawTexture(matteRect, matteGUI);	
				
					labelString = "Earn 3 stars in all missions";
					GUI.Label(AddRect(selectTokensRect, fromTopRect), labelString, textStyle);
					labelString = "to unlock this board";
					GUI.Label(AddRect(selectCostRect, fromTopRect), labelString, textStyle);	
					GUI.DrawTexture(AddRect(selectLockRect,fromTopRect), lockedGUI);	
					
					GUI.Label(AddRect(button5Rect,fromLeftRect), "locked", lockedButton);
				} else if(boardID > 12 && gameControl.inappPurchase == true) {
					boardUpsellBadge = 5;

					GUI.DrawTexture(matteRect, matteGUI);	
					GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,20,400,40), fromTopRect), "GET THE EXPANSION\nPACK TO UNLOCK!", textStyle);
									
					if(GUI.Button(tempRect, "buy board", customButton)  ||  (activeID == 1 && Pressed("action0"))) {
						gameControl.previewBoard(gameControl.activeBoard);
						gameControl.menu = "specials";
						buttonPressed();
					}
				} else if(boardID > 12 && gameControl.inappPurchase == false) {
					boardUpsellBadge = 5;
					GUI.DrawTexture(matteRect, matteGUI);	
					GUI.Label(AddRect(new Rect((screenWidth*0.5f)-80,100,400,40), fromTopRect), "GET THE PRO\nVERSION TO UNLOCK!", textStyle);
				
					if(GUI.Button(tempRect, "buy board", customButton)  ||  (activeID == 1 && Pressed("action0"))) {
						GetFull();
						buttonPressed();
					}
				} else {
					GUI.DrawTexture(matteRect, matteGUI);	
				
					labelString = "Your Points " + gameControl.tokens.ToString();
					GUI.Label(AddRect(selectTokensRect, fromTopRect), labelString, textStyle);
					labelString = "Cost " + gameControl.boardPrices[boardID];					
					GUI.Label(AddRect(selectCostRect, fromTopRect), labelString, textStyle);	
					GUI.DrawTexture(AddRect(selectLockRect,fromTopRect), lockedGUI);	
					
					// When the board is affordable it is bought and the bonus menu returns.
					// Otherwise a "locked" label is shown, plus the store badge 6 when the store
					// is ready.
					if(gameControl.boardPrices[boardID] <= gameControl.tokens) {
						if(GUI.Button(tempRect, "buy board", customButton) || (activeID == 1 && Pressed("action0"))) {
							gameControl.buyBoard(boardID);
							boughtItem();
							gameControl.menu = "bonus";
							buttonPressed();
						}

					} else {
						GUI.Label(AddRect(button5Rect, fromLeftRect), "locked", lockedButton);
						
						if(gameControl.storeStatus == "ready") boardUpsellBadge = 6;
					}
				}
				
			// A pointer move of more than 30 screen pixels in one pass flips boards: moving right
			// goes to the previous board and left to the next, wrapping at both ends. The menu
			// string does not change, so ResetMenu is called directly to turn buttons back on and
			// replay the slide-in.
			if((sideSwipe > 30 && buttonActive) || Pressed("left")) {
				activeID = 1;
				boardSwiped = true;
				boardID--;
				if(boardID < 0) boardID = gameControl.boards.Length-1;				
				gameControl.previewBoard(boardID);
				buttonPressed();
				StartCoroutine(ResetMenu());
			}
			if((sideSwipe < -30  && buttonActive) || Pressed("right")) {
				activeID = 1;
				boardSwiped = true;
				boardID++;
				if(boardID >= gameControl.boards.Length) boardID = 0;
				gameControl.previewBoard(boardID);
				buttonPressed();
				StartCoroutine(ResetMenu());
			}
				// The arrow buttons do the same as a swipe. buttonActive is checked after
				// GUI.Button, so the button is still drawn while input is blocked.
				if(GUI.Button(AddRect(new Rect(0,screenHeight*0.5f,50,50), fromLeftRect), Resources.Load("arrowLeft") as Texture2D, "label") && buttonActive) {
					boardSwiped = true;
					boardID--;
					if(boardID < 0) boardID = gameControl.boards.Length-1;				
					gameControl.previewBoard(boardID);
					buttonPressed();
					StartCoroutine(ResetMenu());
					
				}
				if(GUI.Button(AddRect(new Rect(screenWidth-50,screenHeight*0.5f,50,50), fromRightRect), Resources.Load("arrowRight") as Texture2D, "label") && buttonActive) {
					boardSwiped = true;
					boardID++;
					if(boardID >= gameControl.boards.Length) boardID = 0;
					gameControl.previewBoard(boardID);
					buttonPressed();
					StartCoroutine(ResetMenu());
				}
				
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Back", customButton)  ||  Pressed("escape") ||  (activeID == maxID && Pressed("action0"))) {
					gameControl.previewBoard(gameControl.activeBoard);
					gameControl.menu = "bonus";
					buttonPressed();
				}
				
				// The board's caption is taken from outfitNames at the board's index.
				GUI.Label(AddRect(new Rect(screenWidth-220, screenHeight-70, 200, 30), fromRightRect), gameControl.outfitNames[boardID] + "\n", textStyle);		
				
				tempRect = AddRect(new Rect(10,60,100,100), fromLeftRect);
				if(pulse && activeID == 2) tempRect = AddRect(tempRect,activeRect);
				// The lite edition always shows its own badge, which leads to the full version.
				// Otherwise the badge chosen above is shown; it leads to the full version without
				// in-app purchase and to the specials screen with it.
				if(gameControl.lite) {
					if(GUI.Button(tempRect, upsellBadges[1], "label") || (activeID == 2 && Pressed("action0"))) GetFull();
				} else if(boardUpsellBadge != -1) if(GUI.Button(tempRect, upsellBadges[boardUpsellBadge], "label") || (activeID == 2 && Pressed("action0"))) {
					if(gameControl.inappPurchase == false) GetFull(); else {
						gameControl.previewBoard(gameControl.activeBoard);
						gameControl.menu = "specials";
					}
					buttonPressed();
				}
			break;
			
			case "outfits":
 				// Same structure as the boards screen, applied to outfits with their own prices,
 				// and index 12 held back for allGold.
 				maxID = 3;
			  
			  int outfitUpsellBadge = -1;
			  if(gameControl.android == false && gameControl.mac == false) if(GUI.Button(AddRect(new Rect(screenWidth-(95+45), 5, 150, 52), fromRightRect), appStoreGUI, "label")) {		
					GetApp(outfitID);
					buttonPressed();
				}
				tempRect = AddRect(button5Rect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);					
				if(gameControl.outfits[outfitID] >= 1) {
					if(GUI.Button(tempRect, "use him", customButton)  ||  (activeID == 1 && Pressed("action0"))) {
						gameControl.updateOutfit(outfitID);
						gameControl.menu = "bonus";
						buttonPressed();
					}
				} else if(outfitID == 12 && !gameControl.allGold )	{
					GUI.DrawTexture(matteRect, matteGUI);	
				
					labelString = "Earn 3 stars in all missions";
					GUI.Label(AddRect(selectTokensRect, fromTopRect), labelString, textStyle);
					labelString = "to unlock this dude";
					GUI.Label(AddRect(selectCostRect, fromTopRect), labelString, textStyle);	
					GUI.DrawTexture(AddRect(selectLockRect,fromTopRect), lockedGUI);	
					
					GUI.Label(AddRect(button5Rect,fromLeftRect), "locked", lockedButton);
				} else if(outfitID > 12 && gameControl.inappPurchase == true) {
					outfitUpsellBadge = 5;
					GUI.DrawTexture(matteRect, matteGUI);	
					GUI.Label(AddRect(new Rect((screenWidth*0.5f)-220,20,400,40), fromTopRect), "GET THE EXPANSION\nPACK TO UNLOCK!", textStyle);
									
					if(GUI.Button(tempRect, "buy dude", customButton) ||  (activeID == 1 && Pressed("action0"))) {
						gameControl.previewOutfit(gameControl.activeOutfit);
						gameControl.menu = "specials";
						buttonPressed();
					}
				} else if(outfitID > 12 && gameControl.inappPurchase == false) {
					outfitUpsellBadge = 5;
					GUI.DrawTexture(matteRect, matteGUI);	
					GUI.Label(AddRect(new Rect((screenWidth*0.5f)-80,100,400,40), fromTopRect), "GET THE PRO\nVERSION TO UNLOCK!", textStyle);
				
					if(GUI.Button(tempRect, "buy dude", customButton) ||  (activeID == 1 && Pressed("action0"))) {
						GetFull();
						buttonPressed();
					}
				} else {
					GUI.DrawTexture(matteRect, matteGUI);	
				
					labelString = "Your Points " + gameControl.tokens.ToString();
					GUI.Label(AddRect(selectTokensRect, fromTopRect), labelString, textStyle);
					labelString = "Cost " + gameControl.outfitPrices[outfitID];					
					GUI.Label(AddRect(selectCostRect, fromTopRect), labelString, textStyle);	
					GUI.DrawTexture(AddRect(selectLockRect,fromTopRect), lockedGUI);	
					
					if(gameControl.outfitPrices[outfitID] <= gameControl.tokens) {
						if(GUI.Button(tempRect, "buy dude", customButton) ||  (activeID == 1 && Pressed("action0"))) {
							gameControl.buyOutfit(outfitID);
							boughtItem();
							gameControl.menu = "bonus";
							buttonPressed();
						}
					} else {
						GUI.Label(AddRect(button5Rect, fromLeftRect), "locked", lockedButton);
						if(gameControl.storeStatus == "ready") outfitUpsellBadge = 6;
					}
				}
				
			if((sideSwipe > 30 && buttonActive) || Pressed("left")) {
				activeID = 1;
				outfitSwiped = true;
				outfitID--;
				if(outfitID < 0) outfitID = gameControl.outfits.Length-1;				
				gameControl.previewOutfit(outfitID);
				buttonPressed();
				StartCoroutine(ResetMenu());
			}
			if((sideSwipe < -30 && buttonActive) || Pressed("right")) {
				activeID = 1;
				outfitSwiped = true;
				outfitID++;
				if(outfitID >= gameControl.outfits.Length) outfitID = 0;
				gameControl.previewOutfit(outfitID);
				buttonPressed();
				StartCoroutine(ResetMenu());
			}
				if(GUI.Button(AddRect(new Rect(0,screenHeight*0.5f,50,50), fromLeftRect), Resources.Load("arrowLeft") as Texture2D, "label") && buttonActive) {
					outfitSwiped = true;
					outfitID--;
					if(outfitID < 0) outfitID = gameControl.outfits.Length-1;				
					gameControl.previewOutfit(outfitID);
					buttonPressed();
					StartCoroutine(ResetMenu());
					
				}
				if(GUI.Button(AddRect(new Rect(screenWidth-50,screenHeight*0.5f,50,50), fromRightRect), Resources.Load("arrowRight") as Texture2D, "label") && buttonActive) {
					outfitSwiped = true;
					outfitID++;
					if(outfitID >= gameControl.outfits.Length) outfitID = 0;
					gameControl.previewOutfit(outfitID);
					buttonPressed();
					StartCoroutine(ResetMenu());
				}
				GUI.Label(AddRect(new Rect(screenWidth-220, screenHeight-70, 200, 30), fromRightRect), gameControl.outfitNames[outfitID] + "\n", textStyle);		
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Back", customButton) ||  Pressed("escape") || (activeID == maxID && Pressed("action0"))) {
					gameControl.previewOutfit(gameControl.activeOutfit);
					gameControl.menu = "bonus";
					buttonPressed();
				}				
				tempRect = AddRect(new Rect(10,60,100,100), fromLeftRect);
				if(pulse && activeID == 2) tempRect = AddRect(tempRect,activeRect);
				if(outfitUpsellBadge != -1) if(GUI.Button(tempRect, upsellBadges[outfitUpsellBadge], "label") || (activeID == 2 && Pressed("action0"))) {
					gameControl.previewOutfit(gameControl.activeOutfit);
					if(gameControl.inappPurchase == false) GetFull(); else gameControl.menu = "specials";
					buttonPressed();
				}
				
				// In the lite edition a second badge is drawn in the same rect after any chosen
				// badge, and both share focus ID 2.
				if(gameControl.lite) if(GUI.Button(tempRect, upsellBadges[2], "label")  || (activeID == 2 && Pressed("action0"))) GetFull();
			break;
			
			
			
			case "grabs":  
				// Fixed focus: ID 1 is the main action and ID 2 Back. overlayLock is set only when
				// a grab cannot be afforded, and then decides whether the store badge appears.
				maxID = 2;
				bool overlayLock = false;
				
				tempRect = AddRect(button5Rect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);					
				bool alreadyAssigned = false;
				// A grab already in one of the four activeGrabs slots cannot be assigned again and
				// is shown as "in use". Any other owned grab goes to slot assignment; grab 15
				// stays locked until allGold.
				foreach (string whichGrab in gameControl.activeGrabs) if(whichGrab == gameControl.grabNames[grabID]) alreadyAssigned = true;
				if(alreadyAssigned) {
					GUI.Button(AddRect(button5Rect, fromLeftRect), "in use", lockedButton);
				} else if(gameControl.grabs[grabID] >= 1) {
					if(GUI.Button(tempRect, "use it", customButton) ||  (activeID == 1 && Pressed("action0"))) {
						gameControl.menu = "grabassign";
						buttonPressed();
					}
				} else if(grabID == 15 && !gameControl.allGold )	{
					GUI.DrawTexture(matteRect, matteGUI);	
				
					labelString = "Earn 3 stars in all missions";
					GUI.Label(AddRect(selectTokensRect, fromTopRect), labelString, textStyle);
					labelString = "to unlock this grab";
					GUI.Label(AddRect(selectCostRect, fromTopRect), labelString, textStyle);	
					GUI.DrawTexture(AddRect(selectLockRect,fromTopRect), lockedGUI);	
					
					GUI.Label(AddRect(button5Rect,fromLeftRect), "locked", lockedButton);
				} else {
					GUI.DrawTexture(matteRect, matteGUI);	

					labelString = "Your Points " + gameControl.tokens.ToString();
					GUI.Label(AddRect(selectTokensRect, fromTopRect), labelString, textStyle);
					labelString = "Cost " + gameControl.grabPrices[grabID];					
					GUI.Label(AddRect(selectCostRect, fromTopRect), labelString, textStyle);	
					GUI.DrawTexture(AddRect(selectLockRect,fromTopRect), lockedGUI);	
					
					if(gameControl.grabPrices[grabID] <= gameControl.tokens) {
						if(GUI.Button(tempRect, "buy grab", customButton) ||  (activeID == 1 && Pressed("action0"))) {
							gameControl.buyGrab(grabID);
							boughtItem();
							gameControl.menu = "grabassign";
							buttonPressed();
						}
						
					} else {
						GUI.Label(AddRect(button5Rect, fromLeftRect), "locked", lockedButton);
						overlayLock = true;
					}
				}
				
			// Swipe and arrow behaviour match the boards screen, with wrap-around over the grabs
			// array and showGrab to preview the current index.
			if((sideSwipe > 30 && buttonActive) || Pressed("left")) {
				activeID = 1;
				grabID--;
				if(grabID < 0) grabID = gameControl.grabs.Length-1;				
				gameControl.showGrab(grabID);
				buttonPressed();
				StartCoroutine(ResetMenu());
			}
			if((sideSwipe < -30  && buttonActive) || Pressed("right")) {
				activeID = 1;
				grabID++;
				if(grabID >= gameControl.grabs.Length) grabID = 0;
				gameControl.showGrab(grabID);
				buttonPressed();
				StartCoroutine(ResetMenu());
			}
				if(GUI.Button(AddRect(new Rect(0,screenHeight*0.5f,50,50), fromLeftRect), Resources.Load("arrowLeft") as Texture2D, "label") && buttonActive) {
					grabID--;
					if(grabID < 0) grabID = gameControl.grabs.Length-1;				
					gameControl.showGrab(grabID);
					buttonPressed();
					StartCoroutine(ResetMenu());
					
				}
				if(GUI.Button(AddRect(new Rect(screenWidth-50,screenHeight*0.5f,50,50), fromRightRect), Resources.Load("arrowRight") as Texture2D, "label") && buttonActive) {
					grabID++;
					if(grabID >= gameControl.grabs.Length) grabID = 0;
					gameControl.showGrab(grabID);
					buttonPressed();
					StartCoroutine(ResetMenu());
				}
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Back", customButton) ||  Pressed("escape") ||  (activeID == maxID && Pressed("action0"))) {
					// Going back previews the grab in slot 0 again before returning to the layout.
					gameControl.showGrabByName(gameControl.activeGrabs[0]);
					gameControl.menu = "grablayout";
					buttonPressed();
				}
				GUI.Label(AddRect(new Rect(screenWidth-200, screenHeight-70, 200, 30), fromRightRect), gameControl.grabNames[grabID] + "\n ", textStyle);		
				
				if(gameControl.lite) {
					if(GUI.Button(AddRect(new Rect(10,60,100,100), fromLeftRect), upsellBadges[3], "label")) GetFull();
				} else if(gameControl.storeStatus == "ready") {
					if(overlayLock) if(GUI.Button(AddRect(new Rect(10,60,100,100), fromLeftRect), upsellBadges[6], "label")) {
						gameControl.showIntro();
						gameControl.menu = "specials";
						buttonPressed();
					}				
				}
			break;
			
			case "grablayout":
				maxID = 2;
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Back", customButton)  ||  Pressed("escape") ||  (activeID == maxID && Pressed("action0"))) {
					gameControl.showIntro();
					gameControl.menu = "bonus";
					buttonPressed();
				}
				tempRect = AddRect(button5Rect, fromLeftRect);
				if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);					
				if(GUI.Button(tempRect, "Change", customButton)  ||  (activeID == 1 && Pressed("action0"))) {
					gameControl.menu = "grabs";
					buttonPressed();
				}
				
				// The four slots are drawn as a 2x2 grid: slot 0 top-left, 1 top-right, 2
				// bottom-left, 3 bottom-right. Each shows its grab's name and previews that grab
				// when pressed.
				if(GUI.Button(AddRect(new Rect(100, 28+instructOffset, 110,70), fromTopRect), gameControl.activeGrabs[0].ToUpper())) {
					gameControl.showGrabByName(gameControl.activeGrabs[0]);
					buttonPressed();
				}
				if(GUI.Button(AddRect(new Rect(260, 28+instructOffset, 110,70), fromTopRect), gameControl.activeGrabs[1].ToUpper())) {
					gameControl.showGrabByName(gameControl.activeGrabs[1]);
					buttonPressed();
				}
				if(GUI.Button(AddRect(new Rect(100, 150+instructOffset, 110,70), fromTopRect), gameControl.activeGrabs[2].ToUpper())) {
					gameControl.showGrabByName(gameControl.activeGrabs[2]);
					buttonPressed();
				}
				if(GUI.Button(AddRect(new Rect(260, 150+instructOffset, 110,70), fromTopRect), gameControl.activeGrabs[3].ToUpper())) {
					gameControl.showGrabByName(gameControl.activeGrabs[3]);
					buttonPressed();
				}
				
				GUI.DrawTexture(AddRect(new Rect(160, 55+instructOffset, 150, 150), fromTopRect), Resources.Load("grabUI"+platformSuffix) as Texture2D);
			break;
			
			case "grabassign":
				// In gamepad mode the face buttons choose the slot directly and no Back button is
				// drawn, so rightPadRight assigns slot 3 here instead of acting as escape.
				if(pulse) GUI.Label(AddRect(new Rect(80, 230, 300, 60), fromTopRect), "Choose button for " + gameControl.grabNames[grabID], textStyle);
				else {
					if(GUI.Button(AddRect(buttonBackRect, fromLeftRect), "Back", customButton)  ||  Pressed("escape")) {
						gameControl.menu = "grablayout";
						buttonPressed();
					}
					GUI.Label(AddRect(new Rect(80, 230, 300, 60), fromTopRect), "Choose a location for " + gameControl.grabNames[grabID], textStyle);
				}
				// Face button to slot: action1 (rightPadLeft) → 0, action2 (rightPadUp) → 1,
				// action0 (rightPadDown) → 2, action3 (rightPadRight) → 3, matching the positions
				// in the 2x2 grid.
				if(GUI.Button(AddRect(new Rect(100, 28+instructOffset, 110,70), fromTopRect), gameControl.activeGrabs[0].ToUpper()) || (activeID == 1 && Pressed("action1"))) {
					gameControl.updateGrab(grabID,0);
					gameControl.menu = "grablayout";
					buttonPressed();
				}
				if(GUI.Button(AddRect(new Rect(260, 28+instructOffset, 110,70), fromTopRect), gameControl.activeGrabs[1].ToUpper()) || (activeID == 1 && Pressed("action2"))) {
					gameControl.updateGrab(grabID,1);
					gameControl.menu = "grablayout";
					buttonPressed();
				}
				if(GUI.Button(AddRect(new Rect(100, 150+instructOffset, 110,70), fromTopRect), gameControl.activeGrabs[2].ToUpper()) || (activeID == 1 && Pressed("action0"))) {
					gameControl.updateGrab(grabID,2);
					gameControl.menu = "grablayout";
					buttonPressed();
				}
				if(GUI.Button(AddRect(new Rect(260, 150+instructOffset, 110,70), fromTopRect), gameControl.activeGrabs[3].ToUpper()) || (activeID == 1 && Pressed("action3"))) {
					gameControl.updateGrab(grabID,3);
					gameControl.menu = "grablayout";
					buttonPressed();
				}
				GUI.DrawTexture(AddRect(new Rect(160, 55+instructOffset, 150, 150), fromTopRect), Resources.Load("grabUI"+platformSuffix) as Texture2D);
			break;
			
			case "missions1":
				tempRect = AddRect(buttonBackRect, fromLeftRect);
				if(pulse && activeID == maxID) tempRect = AddRect(tempRect,activeRect);
				if(GUI.Button(tempRect, "Back", customButton)  ||  Pressed("escape") ||  (activeID == maxID && Pressed("action0")))
				{
					scrollSpeed = 0;	
					isTouching = false;
					missionXoffset = missionXtarget;
					gameControl.menu = "playmode";
					buttonPressed();
				}
				GUI.Label(new Rect(50, screenHeight-68, 170, 38), string.Empty, titleStyle);
				GUI.Label(new Rect(320, screenHeight-68, 100, 38), string.Empty, titleStyle);
				GUI.Label(new Rect(50, screenHeight-70, 170, 40), "SCORE: " + gameControl.totalScore, briefStyle);
				// The stars total is 3 per mission, for example 90 for 30 missions.
				GUI.Label(new Rect(320, screenHeight-70, 100, 40), "STARS: " + gameControl.totalStars + "/" + (gameControl.missions.Length*3), briefStyle);
				
				
				// Drag scrolling. A pass counts as touching when the pointer is held or moved. The
				// first touching pass only clears sideSwipe; later passes move missionXoffset by
				// the pointer delta, converted to virtual units, and clamp it to -1050..90 so the
				// grid can overshoot slightly.
				if(buttonActive) {
					bool lastIsTouching = isTouching;
					scrollSpeed = 0;
					isTouching = false;
				    if(sideSwipe != 0 || Input.GetMouseButton(0)) {
						isTouching = true;
						if(!lastIsTouching) sideSwipe = 0;
						else {
							scrollSpeed = (sideSwipe/screenScale);
							missionXoffset = Mathf.Clamp(missionXoffset+scrollSpeed,-1050,90);
						}
				    } else {
						scrollSpeed = 0;
					}
					
					// On release, a drag more than 100 units from the target turns one page toward
					// the drag. For example, target 0 and offset -150 give targetDiff 150, so the
					// target becomes round(-480/480)*480 = -480. The else belongs to the inner if,
					// so with no touch now or before, the offset eases 10% of the way to the
					// target each pass.
					if(!isTouching) if(lastIsTouching) {
							float targetDiff = (missionXtarget-missionXoffset);
							if(Mathf.Abs(targetDiff) > 100) {
								if(targetDiff > 0) { 
									missionXtarget = Mathf.Clamp(Mathf.Round((missionXtarget-480f)/480f)*480,-960,0);
								} else {
									missionXtarget = Mathf.Clamp(Mathf.Round((missionXtarget+480f)/480f)*480,-960,0);
								}
							}
					} else {
						missionXoffset += (missionXtarget-missionXoffset)*0.1f;
					}
				}
				
				
				
				int missionPage = 0;
				// Paging controls appear only with more than 10 missions. The page index is
				// -missionXtarget/480, so 0, 1 or 2, and selects the page-dot image. With 10 or
				// fewer missions the grid is held at offset 0.
				if(gameControl.missions.Length > 10) {
					//can't go back past first set
					if(missionXtarget < -50 ) if(GUI.Button(AddRect(new Rect(0,screenHeight-74,50,50), fromLeftRect), Resources.Load("arrowLeft"+platformSuffix) as Texture2D, "label") ||  (activeID != 0 && Pressed("scrollLeft"))) MissionScreen(-1);
					 //can't go past ending of last set
					if(missionXtarget > -900) if(GUI.Button(AddRect(new Rect(screenWidth-50,screenHeight-74,50,50), fromRightRect), Resources.Load("arrowRight"+platformSuffix) as Texture2D, "label") ||  (activeID != 0 && Pressed("scrollRight"))) MissionScreen(1);
					
					missionPage = (int)(-missionXtarget/480.0f);
					GUI.Label(new Rect((screenWidth*0.5f), screenHeight-68, 65,35), dotsGUI[missionPage]);
				} else {
					missionXoffset = 0;
					scrollSpeed = 0;
				}
				
				if(gameControl.lite) {
				    if(GUI.Button(AddRect(new Rect((screenWidth*0.5f)-225,180,450,70), fromRightRect), upsell[0], "label")) {
						GetFull();
						gameControl.menu = "title";
						gameControl.previewOutfit(gameControl.activeOutfit);
						gameControl.previewBoard(gameControl.activeBoard);
						buttonPressed();
					
					}
				}
				
				Rect missionButtonRect = new Rect(0,0,0,0);
				Rect missionStarsRect = new Rect(0,0,0,0);
				Vector2 buttonStartPosition = new Vector2();
				int missionStars = 0;
				// Missions are laid out 5 per row, 2 rows per page, pages 480 units apart. Mission
				// i = 12 is on page 1, row 0, column 2, so its button x is offset + 480 + 160 +
				// 30; with offset -480 it sits at 190. Positions are set only for i below 30, so
				// missions from index 30 on reuse the last position.
				for(int i = 0; i < gameControl.missions.Length; i++) {
					if(i < 5) {
						buttonStartPosition.x = missionXoffset + (i*80);
						buttonStartPosition.y = 60;
					}else if(i < 10) {
						buttonStartPosition.x = missionXoffset+((i-5)*80);
						buttonStartPosition.y = 150;
					}else if(i < 15) {
						buttonStartPosition.x = missionXoffset + 480+((i-10)*80);
						buttonStartPosition.y = 60;
					}else if(i < 20) {
						buttonStartPosition.x = missionXoffset + 480+((i-15)*80);
						buttonStartPosition.y = 150;
					}else if(i < 25) {
						buttonStartPosition.x = missionXoffset + 960+((i-20)*80);
						buttonStartPosition.y = 60;
					}else if(i < 30) {
						buttonStartPosition.x = missionXoffset + 960+((i-25)*80);
						buttonStartPosition.y = 150;
					}
					
					missionButtonRect = new Rect(buttonStartPosition.x+30,buttonStartPosition.y,80,80);
					// Focus IDs restart at 1 on each page: on page 1, mission 12 (i = 11) is ID 2.
					int selectID = i+1-(missionPage*10);
					tempRect = AddRect(missionButtonRect,fromRightRect);
					if(pulse && activeID == selectID) tempRect = AddRect(tempRect,activeRect);
					// Only buttons with x between -150 and 600 are drawn, which keeps neighbouring
					// pages partly visible while dragging.
					if(missionButtonRect.x > -150 && missionButtonRect.x < 600) {
						missionStarsRect = AddRect(missionButtonRect,new Rect(10,67,-20,-56));
						missionStars = gameControl.medals[i];
				
						GUI.DrawTexture(AddRect(missionStarsRect,fromRightRect), starGUI[missionStars]);
						if(gameControl.missions[i] == 0 && gameControl.demo == false) GUI.Button(AddRect(missionButtonRect,fromRightRect), string.Empty+(i+1), missionLocked); else {
							// maxID ends one past the focus ID of the last unlocked button drawn.
							// A tap launches only while scrollSpeed is below 3, so lifting a
							// finger at the end of a drag does not start a mission.
							maxID = selectID+1;
							if((GUI.Button(tempRect, string.Empty+(i+1), missionButton) &&  Mathf.Abs(scrollSpeed) < 3) || (activeID == selectID && Pressed("action0"))) {
								gameControl.activeMission = i;
								gameControl.nextScene(gameControl.missionNames[gameControl.activeMission]);
								buttonPressed();
							}
						}
					}
				}
			break;
		}
		
		// The screens below are drawn outside the switch, after whatever it drew, and each is
		// picked by its own test on the menu string.
		if(gameControl.menu == "special") {
			GUI.Label(AddRect(new Rect(30,120,250,180), fromLeftRect), string.Empty, boxStyle); 			
			GUI.Label(AddRect(new Rect(55,110,200,180), fromLeftRect), "SPECIAL BONUS!\n\nThank you for supporting Elvonia.example and downloading our games and toys. As a reward, here is a free Galactic Gunner suit and matching board for you - Enjoy!", briefStyle);	
			if(gameControl.inappPurchase && GUI.Button(AddRect(new Rect(screenWidth-(95+45), 5, 150, 52), fromRightRect), appStoreGUI, "label")) {
				GetSpecial();
				buttonPressed();
			}
			if(GUI.Button(AddRect(buttonBackRect, fromLeftRect), "next", customButton) || gameControl.remoteButtonPressed) {
				gameControl.menu = "title";
				buttonPressed();
			}
		}
		
		else if(gameControl.menu == "speciallite") {
			GUI.Label(AddRect(new Rect(30,120,250,180), fromLeftRect), string.Empty, boxStyle); 			
			GUI.Label(AddRect(new Rect(55,110,200,180), fromLeftRect), "SPECIAL BONUS!\n\nThank you for supporting Elvonia.example and downloading our games and toys. To celebrate the release of Galactic Gunner on the Mac App Store here is a free suit and matching board for you!", briefStyle);	
			if(gameControl.android == false && GUI.Button(AddRect(new Rect(screenWidth-(95+45), 5, 150, 52), fromRightRect), appStoreGUI, "label")) {
				GetApp(0);
				buttonPressed();
			}
			if(GUI.Button(AddRect(buttonBackRect, fromLeftRect), "next", customButton) || gameControl.remoteButtonPressed ||  (Pressed("action0"))) {
				gameControl.menu = "title";
				buttonPressed();
			}
		}
			
		else if(gameControl.menu == "upsell") {
			maxID = 1;
			GUI.Label(AddRect(new Rect(60,5,360,280), fromTopRect), string.Empty, boxStyle); 	
			GUI.DrawTexture(AddRect(new Rect(90,20,300,256), fromTopRect), upsellGUI);
					
			tempRect = AddRect(buttonBackRect, fromLeftRect);
			if(pulse && activeID == 1) tempRect = AddRect(tempRect,activeRect);
			if(GUI.Button(tempRect, "next", customButton) || gameControl.remoteButtonPressed ||  (activeID == 1 && Pressed("action0"))) {
				gameControl.menu = "title";
				buttonPressed();
			}
			// Invisible 57x57 buttons laid over the 3x4 grid of the upsell picture open GetApp
			// with indices 1 to 12. Row y = 1, column x = 2 sits at (249, 112) and opens index 7.
			for(int y = 0; y < 3; y++) {
				for(int x = 0; x < 4; x++) {
					if(GUI.Button(new Rect(97+(76*x),24+(88*y),57,57), string.Empty, "label")) {
						GetApp((y*4)+x+1);
						buttonPressed();
					}
				}
			}
		}
		
				
		else if(gameControl.menu == "saves") {
			GUI.Label(AddRect(new Rect(10, 10, 200, 60), fromLeftRect), "Load Game", titleStyle); 
			GUI.Label(AddRect(new Rect(270, 270, 200, 30),fromLeftRect), "Points: " + gameControl.tokens, textStyle);
			
			
			if(GUI.Button(AddRect(buttonBackRect, fromLeftRect), "Back", customButton) || Pressed("escape")) {
				gameControl.menu = "title";
				buttonPressed();
			}

			
				// Three save slots, 0 to 2. The active slot shows a label and a "clear" button
				// that goes to the confirmation screen; each other slot loads its data through
				// loadSlot.
				if(gameControl.gameSlot == 0) {	
					GUI.Label(AddRect(button3Rect, fromLeftRect), "slot 1 active", lockedButton);
					if(GUI.Button(AddRect(new Rect(170,120,110,60),fromLeftRect), "clear", customButton)) {
						gameControl.menu = "clear";
						buttonPressed();
					}
					
				} else {
					if(GUI.Button(AddRect(button3Rect, fromLeftRect), "use slot 1", customButton)) {			
						gameControl.loadSlot(0);
						buttonPressed();
					}
					
				}
				
				if(gameControl.gameSlot == 1) {	
					GUI.Label(AddRect(button4Rect, fromLeftRect), "slot 2 active", lockedButton);								
					if(GUI.Button(AddRect(new Rect(170,180,110,60),fromLeftRect), "clear", customButton)) {
						gameControl.menu = "clear";
						buttonPressed();
					}	
					
				} else {
				
					if(GUI.Button(AddRect(button4Rect, fromLeftRect), "use slot 2", customButton)) {						
						gameControl.loadSlot(1);
						buttonPressed();
					}					
				}
				
				if(gameControl.gameSlot == 2) {	
					GUI.Label(AddRect(button5Rect, fromLeftRect), "slot 3 active", lockedButton);				
					if(GUI.Button(AddRect(new Rect(170,240,110,60),fromLeftRect), "clear", customButton)) {
						buttonPressed();
						gameControl.menu = "clear";
					}						
					
				} else {
				
					if(GUI.Button(AddRect(button5Rect, fromLeftRect), "use slot 3", customButton)) {							
						gameControl.loadSlot(2);
						buttonPressed();
					}					
				}
		}



		
		else if(gameControl.menu == "clear") {
			GUI.Label(AddRect(new Rect(40,65,400,200), fromTopRect), string.Empty, boxStyle); 				
			GUI.Label(AddRect(new Rect(70,90,64,64), fromTopRect), warningGUI);		
			GUI.Label(AddRect(new Rect(140,70,240,100), fromTopRect), "are you sure you want\n to clear this save slot", textStyle);
					
			// "yes" calls resetAll and returns to the slot list.
			if(GUI.Button(AddRect(new Rect(260,170,95,60), fromTopRect), "yes", customButton)) {
				gameControl.resetAll();
				gameControl.menu = "saves";
				buttonPressed();
			}		
			if(GUI.Button(AddRect(new Rect(140,170,95,60), fromTopRect), "no", customButton)) {
				gameControl.menu = "saves";
				buttonPressed();
			}	
		}

		else if(gameControl.menu == "specials") {
			if(GUI.Button(AddRect(buttonBackRect, fromLeftRect), "Back", customButton)  ||  Pressed("escape")) {
				gameControl.menu = "title";
				buttonPressed();
			}
			
			// If the expansion pack is already owned, its tile opens the outfits screen on the
			// first expansion outfit, 13. Otherwise it starts the purchase and shows "wait".
			// Prices come from GetPrice.
			if(GUI.Button(AddRect(new Rect(screenWidth*0.5f-(105+110),screenHeight*0.5f-(35+50),210,210), fromLeftRect), inappGUI[0], "label")) {
				if(gameControl.expack1 == 1) {
					outfitID = 13;
					gameControl.previewOutfit(outfitID);
					gameControl.menu = "outfits";
				} else {
					gameControl.menu = "wait";
					gameControl.BuyItem("expack1");
				}	
				buttonPressed();
			}
			GUI.Label(AddRect(new Rect(screenWidth*0.5f - (105+107),screenHeight*0.5f+(50+29),195,22), fromLeftRect), gameControl.GetPrice("expack1"), briefStyle);
			
			if(GUI.Button(AddRect(new Rect(screenWidth*0.5f+5,screenHeight*0.5f-(35+50),210,210), fromRightRect), inappGUI[1], "label")) {
				gameControl.menu = "wait";
				gameControl.BuyItem("points500k");
				buttonPressed();
			}
			GUI.Label(AddRect(new Rect(screenWidth*0.5f + 7,screenHeight*0.5f+(50+29),195,22), fromRightRect), gameControl.GetPrice("points500k"), briefStyle);
		}
		
		
		else if(gameControl.menu == "wait") {
			GUI.Label(AddRect(new Rect(screenWidth*0.5f - 150,screenHeight*0.5f - 30,300,60), fromLeftRect), "Contacting Store...", titleStyle);
			if(GUI.Button(AddRect(buttonBackRect, fromLeftRect), "Back", customButton)  ||  Pressed("escape")) {
				gameControl.menu = "specials";
				buttonPressed();
			}
		}
		
		else if(gameControl.menu == "trophy") {
			// This button is drawn without a slide offset, so it does not animate in.
			if(GUI.Button(buttonBackRect, "menu", customButton)) {
				gameControl.menu = "title";
				buttonPressed();
			}
		}
		
		
		else if(gameControl.menu == "missions1OLD") {
			// A vertical mission list scrolled by touch with inertia. Moved or ended touches set
			// the speed from the finger's y delta, a new touch stops it, and without movement the
			// speed loses 4% of itself each pass.
			if(GUI.Button(AddRect(buttonBackRect, fromLeftRect), "Back", customButton)  ||  Pressed("escape")) {
				gameControl.menu = "title";
				buttonPressed();
			}
			
				//scroll, touchscreen drag/scroll
				float newSpeed = 0;
				Touch[] touches = Input.touches;	
				foreach(Touch touch in touches) if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended) newSpeed -= touch.deltaPosition.y*0.5f;
				else if(touch.phase == TouchPhase.Began) newSpeed = 0;
				
				if(newSpeed == 0) missionYspeed += (newSpeed-missionYspeed)*0.04f;
				else missionYspeed = newSpeed;
				
				 missionYoffset += missionYspeed;
				 
				
				
				if(!gameControl.noscores) GUI.Button(new Rect(300, 255, 160, 45), "SCORE: " + gameControl.totalScore.ToString() + "\nRANK: " + gameControl.rank, boxStyle); else if(gameControl.lite) {
					if(GUI.Button(AddRect(new Rect(screenWidth-115,screenHeight-125,100,100), fromRightRect), upsellBadges[4], "label")) GetFull();
				}
				
				int totalMissions = gameControl.missions.Length;
				
				// The list cannot scroll above its start, where a drag hint is shown when there
				// are more than 5 missions. It also cannot scroll past the point where the last
				// row sits above screenHeight - 20. With 5 or fewer missions it is fixed at -10 +
				// (screenHeight - 320).
				if(missionYoffset >= 0) if(totalMissions > 5) {
					missionYoffset = 0;
					if(!gameControl.noscores) GUI.Label(new Rect(screenWidth-180, screenHeight-115, 160, 45), "DRAG / SCROLL FOR\n MORE MISSIONS", fineprintStyle); else GUI.Label(new Rect(screenWidth-160, screenHeight-45, 160, 45), "DRAG / SCROLL FOR\n MORE MISSIONS", fineprintStyle); 
				}
				
				if(missionYoffset+30+(totalMissions*60) < screenHeight-20) missionYoffset = (screenHeight-20)-30-(totalMissions*60);
				if(totalMissions <= 5) missionYoffset = -10+(screenHeight-320);
				
				int medalID = 0;
			for (int i = 0; i < totalMissions; i++) {
				// Rows are 55 units apart starting 40 below the offset, and only rows between -20
				// and screenHeight + 5 are drawn. The medal icon uses medalsGUI[medal - 1] and is
				// skipped for 0.
				float buttonY = missionYoffset+40+(i*55);
				
				
				
				if(buttonY > -20 && buttonY < screenHeight+5) {
					if(gameControl.missions[i] == 1) {
						labelString = string.Empty+gameControl.scores[i];
						GUI.Label(AddRect(new Rect(180,buttonY-7,100,32),fromLeftRect), labelString, titleStyle);	
						if(GUI.Button(AddRect(new Rect(-30, buttonY-22, 200, 60),fromLeftRect), "Mission "+(i+1), customButton)) {
							gameControl.activeMission = i;
							gameControl.nextScene(gameControl.missionNames[gameControl.activeMission]);
							buttonPressed();
						}
						medalID = gameControl.medals[i];
						if(medalID != 0) GUI.Label(AddRect(new Rect(2,buttonY-12,40,40),fromLeftRect), medalsGUI[medalID-1]);
					
					}	else {
						GUI.Label(new Rect(13,buttonY-12,40,40),lockedGUI);
						GUI.Button(AddRect(new Rect(-30, buttonY-22, 200, 60),fromLeftRect), "Mission  "+(i+1), lockedButton);
					}
				}
			}
		}
		
		else if(gameControl.menu == "hidebuttons") {
			GUI.Label(new Rect(10,0,200,88), titleGUI);
			// A full-screen invisible button returns to the pause screen, so only the title stays
			// visible until the screen is tapped.
			if(GUI.Button(new Rect(0,0,screenWidth,screenHeight), string.Empty, "label")) gameControl.menu = "pause";
		}
		
		else if(gameControl.menu == "screenshot") {
			GUI.Label(new Rect(10,0,200,88), titleGUI);
			if(!gameControl.noscores) GUI.Button(new Rect(300, 255, 160, 45), "SCORE: " + gameControl.totalScore.ToString() + "\nRANK: " + gameControl.rank, boxStyle);
			
			// ResetMenu zeroes menuCounter, so the capture command is written to PlayerPrefs only
			// on the first pass. After more than 30 OnGUI passes the confirmation command is
			// written and the pause screen returns. Passes are not frames, because OnGUI can run
			// several times per frame.
			if(menuCounter == 0) {
				PlayerPrefs.SetString("sb_command", "screenshot|album");
				Debug.Log("Taking screenshot");
			}
			
			menuCounter++;
			
			if(menuCounter > 30) {
				PlayerPrefs.SetString("sb_command", "alertOK|Screenshot Saved|A screenshot has been saved to your Photo Album.");
				gameControl.menu = "pause";
				
			}
		}
		
		else if(gameControl.menu == "rating") {
			GUI.Label(new Rect((screenWidth*0.5f)-170,(25),(340),130), string.Empty, boxStyle); 	
			GUI.Label(new Rect(40,30,400,50), "You are doing great!", textStyle); 	
			GUI.Label(new Rect(40,50,400,100), "We hope you are enjoying playing Crazy Snowboard.\nTo keep the free updates coming, please consider\nadding a 5-star rating in the app store.", briefStyle); 	
			
			// Both buttons return to returnMenu, the screen shown before this one, and Rate Game
			// first opens an external page. These rects take no slide offset.
			if(GUI.Button(button4Rect, "Rate Game", customButton)) {
				Application.OpenURL("http://www.elvonia.example/android/cs");
				gameControl.menu = returnMenu;
				buttonPressed();
				
			}
			if(GUI.Button(button5Rect, "No Thanks", customButton)) {
			gameControl.menu = returnMenu;
			buttonPressed();
			}
		}
	}
}
