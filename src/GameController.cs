/*
 * Runs one air hockey match: a state machine over dropping, playing, paused, goal and game-over,
 * with the puck's drop animation, scoring, themes and an immediate-mode pause menu and score
 * display. Awake records the puck's starting pose and font sizes. Start finds the paddles, applies
 * the theme from HockeyPrefs, zeroes the score and, after one second, starts the DropPuck
 * coroutine. OnGoal animates and increments the score, then either starts another drop or spawns a
 * victory screen. Update drives the drop scaling and Escape pausing, while OnGUI draws into
 * rectangles that MakeRect derives from placeholder colliders.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameController : MonoBehaviour {
	// Objects
	public GameObject puck;           // Reference to the Hockey Puck
	/// <summary>
	/// Created by ApplyTheme only when the theme has an EffectTrail and trail effects are on,
	/// otherwise null; SetPuckRenderers toggles its emission.
	/// </summary>
	private ParticleSystem puck_etrail;	// Reference to the Puck's Effect Trail
	public GameObject puckDrop;
	
	public GUIStyle GoalStyle;        // Goal Style
	public GUIStyle ScoreStyle;       // Score Style
	
	public GameObject Victory;        // Reference to the Victory Screen
	public GameObject AIVictory;      // Reference to the AI Victory Screen
	public bool AIPlaying;            // Is the AI Playing?
	public bool ScoreEnabled = true;  // Score Enabled?
	
	// Sounds
	public AudioClip AudioOnGoal;     // Goal Sound
	public AudioClip AudioOnDrop;     // Drop Sfx
	
	// Displays
	public Renderer GoalBanner;       // Goal Banner
	public Renderer OptionsBackground;// Options panel Banner
	public SpriteRenderer Menu;		  // Background Menu Object
	public GUISkin bs;                // Button Skin
	private int FontSize;             // GUI Font Size
	
	// Puck Drop Settings
	public float PuckDropTime = 0.5f; // How fast the puck drop takes
	/// <summary>
	/// Also the length of each half of the score font animation in OnGUI, which keeps the two waits
	/// in OnGoal and the growth and shrinkage in step.
	/// </summary>
	private float GoalWaitTime = 0.5f;// How long you have to wait after a goal
	public float PuckDropScale = 2f;  // Drop puck animation scale
	
	// Camera
	public Camera GCamera;
	
	// Theme
	public GameObject themeParent;
	
	/// <summary>
	/// These colliders only mark screen layout; MakeRect turns their world bounds into GUI
	/// rectangles.
	/// </summary>
	public BoxCollider2D Score1Position;
	public BoxCollider2D Score2Position;
	public BoxCollider2D PauseContinuePosition;
	public BoxCollider2D PauseAudioPosition;
	public BoxCollider2D PauseVolumePosition;
	public BoxCollider2D PauseQuitPosition;
	
	public SpriteRenderer ThemePuckRenderer;
	
	public SpriteRenderer ThemeGoalCoverRenderer;
	public SpriteRenderer ThemeTapleTopRenderer;
	public SpriteRenderer ThemeBorderRenderer;
	
	public SpriteRenderer ThemeGoal1Renderer;
	public SpriteRenderer ThemeGoal2Renderer;
	
	public SpriteRenderer ThemeGoalCover1Renderer;
	public SpriteRenderer ThemeGoalCover2Renderer;
	
	
	/// <summary>
	/// DropPuck sets DROPPING and then PLAYING, OnGoal sets GOAL or GAMEOVER, and Pause saves the
	/// current state in PauseState before setting PAUSED.
	/// </summary>
	public enum States { DROPPING, PLAYING, PAUSED, GOAL, GAMEOVER };
	public States State = States.DROPPING;
	private States PauseState;
	
	public Light GameLight;
	
	private Rect TextArea = new Rect(0, 0, Screen.width, Screen.height);
	private Rect P1TextArea = new Rect(0, 0, Screen.width/2, Screen.height);
	private Rect P2TextArea = new Rect(Screen.width/2, 0, Screen.width/2, Screen.height);
	
	private Vector3   PuckStart;
	private Quaternion PuckQuat;
	private Vector3   PuckInitialScale;
	private float PuckDropStartTime;
	
	private float LastState;
	
	/// <summary>
	/// Index of the side that scored most recently (0 for player one, 1 for player two); OnGUI
	/// draws that side's score with the animated size.
	/// </summary>
	private int LastScore;
	
	
	private ScoreStates ScoreState;
	private float ScoreStateTime;
	private float ScoreFontSize;
	private Rect Score1Rect;
	private Rect Score2Rect;
	/// <summary>
	/// Peak multiplier for the score font during a goal: a regular size of 64 grows to 128 and then
	/// shrinks back.
	/// </summary>
	private float ScoreInc = 2f;
	
	// SET FROM HOCKEY PREFS AT START
	private bool ScreenFlip;
	/// <summary>
	/// Whether the camera projection's x axis is currently mirrored; ApplyTheme compares it with
	/// ScreenFlip because each multiply toggles the mirror.
	/// </summary>
	private bool ScreenProjIsFlipped;
	/// <summary>
	/// Index 0 is player one and index 1 is player two; allocated in Start.
	/// </summary>
	private int[] Score;
	
	// Pause Menu Areas
	private Rect PauseContinueRect;
	private Rect PauseAudioRect;
	private Rect PauseVolumeRect;
	private Rect PauseQuitRect;
	
	// Theme State
	private string ThemeName;
	/// <summary>
	/// Set only when ApplyTheme finds a theme; for a random pick it holds "Random", not the chosen
	/// theme's name.
	/// </summary>
	private string AppliedThemeName;
	
	// Paddles
	private Sprite P1DefaultSprite;
	/// <summary>
	/// Captured in Start before the first ApplyTheme, so themes without a PaddleSprite can restore
	/// them.
	/// </summary>
	private Sprite P2DefaultSprite;
	private SpriteRenderer P1Paddle;
	private SpriteRenderer P2Paddle;
	/// <summary>
	/// Set only for trails the theme colors, so ApplyPaddleColor can retint them later.
	/// </summary>
	private TrailRenderer P1Trail;
	private TrailRenderer P2Trail;
	
	
	
	
	/*
	 *   Util Functions
	 * 
	 */
	
	 public Rect MakeRect(BoxCollider2D box)
	 	{
		// Screen points grow upward from the bottom, but GUI rects grow downward from the top,
		// hence Screen.height - v0.y. Example on an 800-pixel-high screen: top-left (100, 700) and
		// bottom-right (300, 600) give Rect(100, 100, 200, 100). Uses Camera.main, not GCamera.
		Bounds b = box.bounds;
				
		
		// Get top left and bottom right
		Vector2 v0 = Camera.main.WorldToScreenPoint(new Vector2(b.min.x, b.max.y));
		Vector2 v1 = Camera.main.WorldToScreenPoint(new Vector2(b.max.x, b.min.y));
		
		return new Rect(v0.x, Screen.height - v0.y, v1.x-v0.x, Mathf.Abs(v1.y-v0.y));
	}
	
	/// <summary>
	/// p2 selects player two's paddle, goal, goal cover and trail, and false selects player one's.
	/// P1Paddle and P2Paddle must already be found by Start because they are used unguarded. Trails
	/// are tinted through the material's "_TintColor" property.
	/// </summary>
	public void ApplyPaddleColor(HSBColor color, bool p2)
	{
		Color col = color.ToColor();
		
		if (p2)
		{
			this.P2Paddle.color = col;
			this.ThemeGoalCover2Renderer.color = col;
			this.ThemeGoal2Renderer.color = col;
			if (P2Trail != null)
				P2Trail.material.SetColor("_TintColor", col);
				
		} else {
			this.P1Paddle.color = col;
			this.ThemeGoal1Renderer.color = col;
			this.ThemeGoalCover1Renderer.color = col;
			if (P1Trail != null)
				P1Trail.material.SetColor("_TintColor", col);
		}
	}
	
	public bool Dropping() { return State == States.DROPPING; }
	/// <summary>
	/// True in every state except GAMEOVER, including PAUSED.
	/// </summary>
	public bool MovementEnabled() { return State != States.GAMEOVER; }
	
	
	/*
	 *   Functions
	 * 
	 */
	
	
	
	// Apply Theme
	public void ApplyTheme()
	{
		// Read Name & Screen Flip
		ThemeName = HockeyPrefs.Theme;
		ScreenFlip = HockeyPrefs.Flip;
		
		// Resolves the theme as a child of themeParent. Outside the "Menu" scene, "Random" picks a
		// random child; otherwise the child whose name equals ThemeName is used.
		Theme CurrentTheme = null;
		
		if (ThemeName == "Random" && Application.loadedLevelName != "Menu")
		{
			// The truncated float range [0, childCount-1.01] yields 0 to childCount-2; for
			// example, 4 children give index 0, 1 or 2.
			int ThemeIndex = (int)Random.Range(0, themeParent.transform.childCount-1.01f);
			CurrentTheme = (Theme)(themeParent.transform.GetChild(ThemeIndex).GetComponent(typeof(Theme)));
			Debug.Log("Picked Random " + CurrentTheme.name);
		}
		else
		{
			for (var i = 0; i < themeParent.transform.childCount; i++)
			   if (themeParent.transform.GetChild(i).name == ThemeName)
			   {
			   	 CurrentTheme = (Theme)(themeParent.transform.GetChild(i).GetComponent(typeof(Theme)));
			   	 break;
			   }
		}
		
		// Cannot continue if Theme is Null
		if (CurrentTheme == null)
			return;
		
		AppliedThemeName = ThemeName;
		
		// Apply sprites
		ThemePuckRenderer.sprite = CurrentTheme.Puck;
		
		if (CurrentTheme.Borders == null)
			ThemeBorderRenderer.enabled = false;
		else
		{
			ThemeBorderRenderer.sprite = CurrentTheme.Borders;
			ThemeBorderRenderer.enabled = true;
		}
		
		
		if (CurrentTheme.Goals == null)
			ThemeGoalCoverRenderer.enabled = false;
		else
		{
			ThemeGoalCoverRenderer.enabled = true;
			ThemeGoalCoverRenderer.sprite = CurrentTheme.Goals;
		}
		
		if (CurrentTheme.P1GoalCoverColor == null)
			ThemeGoalCover1Renderer.enabled = false;
		else
		{
			ThemeGoalCover1Renderer.enabled = true;
			ThemeGoalCover1Renderer.sprite = CurrentTheme.P1GoalCoverColor;
			ThemeGoalCover1Renderer.color = HockeyPrefs.P1Color.ToColor();
		}
		
		
		if (CurrentTheme.P2GoalCoverColor == null)
			ThemeGoalCover2Renderer.enabled = false;
		else
		{
			ThemeGoalCover2Renderer.enabled = true;
			ThemeGoalCover2Renderer.sprite = CurrentTheme.P2GoalCoverColor;
			ThemeGoalCover2Renderer.color = HockeyPrefs.P2Color.ToColor();
		}
		
		ThemeTapleTopRenderer.sprite = CurrentTheme.TableTop;
					
		
			
		// Delete Trail
		foreach (Transform child in puck.transform)
		{
			if (child.name != "Point light")
			{
				Destroy(child.gameObject);
			}
		}
			
		
		if (CurrentTheme.Trail != null && HockeyPrefs.TrailEffects)
		{
			// Assumes the puck carries a PuckController, which receives the new trail.
			PuckController puckController = (PuckController)puck.GetComponent(typeof(PuckController));
			TrailRenderer trail = (TrailRenderer)Instantiate(CurrentTheme.Trail, puck.transform.position, puck.transform.rotation);
			puckController.TrailRenderer = trail;
			trail.sortingLayerName = "Trails";
			
			trail.transform.parent = puck.transform;
			trail.transform.localPosition = Vector3.zero;
		}
		if (CurrentTheme.EffectTrail != null && HockeyPrefs.TrailEffects)
		{
			puck_etrail = (ParticleSystem)Instantiate(CurrentTheme.EffectTrail, puck.transform.position, puck.transform.rotation);
			foreach(Renderer rendererInstance in puck_etrail.GetComponentsInChildren(typeof(Renderer)))
			{
				rendererInstance.sortingLayerName = "Trails";
			}
			
			puck_etrail.transform.parent = puck.transform;
			puck_etrail.transform.localPosition = Vector3.zero;
		}
		
		// Goal Color
		if (CurrentTheme.P1GoalColor == null)
			ThemeGoal1Renderer.enabled = false;
		else
		{
			ThemeGoal1Renderer.enabled = true;
			ThemeGoal1Renderer.sprite = CurrentTheme.P1GoalColor;
			ThemeGoal1Renderer.color = HockeyPrefs.P1Color.ToColor();
		}
		
		
		if (CurrentTheme.P2GoalColor == null)
			ThemeGoal2Renderer.enabled = false;
		else
		{
			ThemeGoal2Renderer.enabled = true;
			ThemeGoal2Renderer.sprite = CurrentTheme.P2GoalColor;
			ThemeGoal2Renderer.color = HockeyPrefs.P2Color.ToColor();
		}
		
		
		// Sparks
		if (HockeyPrefs.SparkEffects && CurrentTheme.Sparks != null)
		{
			PuckParticleController pc = (PuckParticleController)puck.GetComponent(typeof(PuckParticleController));
			ParticleSystem spark = (ParticleSystem)Instantiate(CurrentTheme.Sparks, puck.transform.position, puck.transform.rotation);
			
			
			pc._particleSystem = spark;
			// Stopped right after creation; the particle controller holds the reference.
			spark.Stop();
			
			spark.transform.parent = puck.transform;
			spark.transform.localPosition = Vector2.zero;
			spark.GetComponent<Renderer>().sortingLayerName = "Sparks";
		}
		
		// Cleared because the paddle trails are destroyed below, and only trails the theme colors
		// are stored again.
		P1Trail = null;
		P2Trail = null;
		
		// Trails
		GameObject[] spriteObjs = GameObject.FindGameObjectsWithTag("Paddle");
		
		for (var i = 0; i < spriteObjs.Length; i++) 
		{
			foreach(TrailRenderer trail in spriteObjs[i].GetComponentsInChildren(typeof(TrailRenderer)))
			{
				Destroy(trail.gameObject);
			}
			
			if (HockeyPrefs.TrailEffects && CurrentTheme.PaddleTrail != null)
			{
				// The side is decided by layer; player two uses P2PaddleTrail when the theme
				// supplies one, otherwise the shared PaddleTrail.
				bool p2 = spriteObjs[i].layer == LayerMask.NameToLayer("P2Paddle");
				TrailRenderer trail = Instantiate(p2 && CurrentTheme.P2PaddleTrail != null ? CurrentTheme.P2PaddleTrail : CurrentTheme.PaddleTrail);
				trail.sortingLayerName = "Trails";
				
				trail.transform.parent = spriteObjs[i].transform;
				trail.transform.localPosition = Vector3.zero;
				
				if (CurrentTheme.ColorPaddleTrails)
				{
					trail.material.SetColor("_TintColor", p2 ? HockeyPrefs.P2Color.ToColor() : HockeyPrefs.P1Color.ToColor());
					if (p2)
						P2Trail = trail;
					else
						P1Trail = trail;
				}
			}
		}
		
		
		// Background
		if (Menu)
			Menu.color = CurrentTheme.ScoreColor;
		
		
		// Fix Paddle Sprites
		if (P1Paddle)
		{
			// Falls back to the sprite captured in Start when the theme has no paddle sprite.
			P1Paddle.sprite = (CurrentTheme.PaddleSprite != null) ? CurrentTheme.PaddleSprite : P1DefaultSprite;
			P1Paddle.color = HockeyPrefs.P1Color.ToColor();
		}
		
		if (P2Paddle)
		{
			P2Paddle.sprite = (CurrentTheme.PaddleSprite != null) ? CurrentTheme.PaddleSprite : P2DefaultSprite;
			P2Paddle.color = HockeyPrefs.P2Color.ToColor();
		}
		
		
		
		
		
		// Adjust Screen
		if (ScreenFlip != ScreenProjIsFlipped)
		{
			// Flip Projection
			GCamera.projectionMatrix *= Matrix4x4.Scale(new Vector3(-1, 1, 1));
			// Multiplying by a -1 x scale mirrors the view horizontally; applying it only on a
			// change avoids undoing an existing flip.
			ScreenProjIsFlipped = ScreenFlip;
		}
		
		Vector3 bannerScale = GoalBanner.transform.localScale;
		Vector3 optionsScale = OptionsBackground.transform.localScale;
		if (ScreenFlip)
		{
			// Absolute values of ±1 replace any authored scale on these axes.
			bannerScale.y = -1;
			optionsScale.x = -1;
		}
		else
		{
			bannerScale.y = 1;
			optionsScale.x = 1;
		}
		GoalBanner.transform.localScale = bannerScale;
		OptionsBackground.transform.localScale = optionsScale;
		
		
		
		
		ScoreStyle.normal.textColor = CurrentTheme.ScoreColor;
		// Score rects are recomputed here, after any flip; the pause menu rects are computed only
		// once in Start.
		CalculateRects();
	}
	
	public void CalculateRects()
	{
		if (Menu != null)
			Menu.SendMessage("CalculateRects");
		
		Score1Rect = MakeRect(Score1Position);
		Score2Rect = MakeRect(Score2Position);
	}
	
	// Startup
	public void Awake()
	{	
		// Zero 2D gravity so the puck only moves from hits on a flat table.
		Physics2D.gravity = Vector2.zero;
		
		ScoreFontSize = ScoreStyle.fontSize;
		
		// Puck Placement
		PuckStart = puck.transform.position;
		// DropPuck reuses this rotation and scale every round; PuckStart is only used as the
		// position of the drop sound.
		PuckQuat  = puck.transform.rotation;
		PuckInitialScale = puck.transform.localScale;
		
		// Put away options in the background
		OptionsBackground.enabled = false;
		// Used as a divisor in OnGUI: on a 1920-pixel-wide screen, 40 gives 1920 / 40 = 48-point
		// buttons. It must not be zero.
		FontSize = this.bs.button.fontSize;
		
		// Assume False
		ScreenProjIsFlipped = false;
	}
	
	public IEnumerator Start()
	{
		
		
		// Pause menu areas are fixed for the whole scene.
		PauseAudioRect = MakeRect(PauseAudioPosition);
		PauseVolumeRect = MakeRect(PauseVolumePosition);
		PauseQuitRect = MakeRect(PauseQuitPosition);
		PauseContinueRect = MakeRect(PauseContinuePosition);
		
		// Find the paddles
		for (var i = 0; i < GameObject.FindGameObjectsWithTag("Paddle").Length; i++) 
		{
			// Paddles are matched by layer; tagged objects on other layers are ignored.
			GameObject[] pObjArray = GameObject.FindGameObjectsWithTag("Paddle");
			
			if (pObjArray[i].layer == LayerMask.NameToLayer("P1Paddle"))
				P1Paddle = (SpriteRenderer)pObjArray[i].GetComponent(typeof(SpriteRenderer));
			else if (pObjArray[i].layer == LayerMask.NameToLayer("P2Paddle"))
				P2Paddle = (SpriteRenderer)pObjArray[i].GetComponent(typeof(SpriteRenderer));
		}
		
		// Find the paddle's default sprite
		if (P1Paddle) P1DefaultSprite = P1Paddle.sprite;
		if (P2Paddle) P2DefaultSprite = P2Paddle.sprite;
		
		// Runs after the default sprites are captured so the theme can override them or fall back
		// to them.
		ApplyTheme();
		
		AudioListener.pause = HockeyPrefs.Muted;
		AudioListener.volume = HockeyPrefs.Volume;
		
		// Score
		Score = new int[2];
		// Puck stays hidden and non-colliding until the first drop.
		SetPuckRenderers(false);
		puck.GetComponent<Renderer>().enabled = false;
		puck.GetComponent<Collider2D>().enabled = false;
		// Pause sets timeScale to 0, and the value is global rather than per scene, so it is reset
		// for a reloaded match.
		Time.timeScale = 1;
		
		// Wait for puck to show
		yield return new WaitForSeconds(1);
		
		// A coin flip picks the side of the first drop.
		StartCoroutine(DropPuck(Random.value < 0.5));
		
	}
	
	public void Update()
	{
		if (State == States.DROPPING)
		{
			float elapsed = Time.time - PuckDropStartTime;
			// t falls from 1 to 0 over PuckDropTime, shrinking the scale from PuckDropScale times
			// to 1 times the original. With scale 2 and time 0.5, at 0.25 s t = 0.5 and the scale
			// is 1.5. If elapsed exceeds PuckDropTime, t goes negative.
			float t = 1 - elapsed / PuckDropTime;
			
			puck.transform.localScale = PuckInitialScale * (1+(PuckDropScale-1) * (t));
		}
		
		// Escape toggles the pause only when no touches are active.
		if (Input.GetKeyDown (KeyCode.Escape) && Input.touches.Length == 0)
		{
			if (State == States.PAUSED)
				UnPause();
			else
				Pause();
		}
		
		// Hides the menu background on every frame once the match is over.
		if (State == States.GAMEOVER)
		{
			if (Menu)
				Menu.enabled = false;
		}
	}
	
	public void Pause()
    {
   		// Have you already won?
		if (State == States.GAMEOVER)
			return;
	
		// timeScale 0 freezes physics, Time.time and the WaitForSeconds timers, so running
		// DropPuck or OnGoal coroutines resume where they left off.
		if (State == States.PAUSED)
		{
			UnPause();
		}
		else
		{
	        PauseState = State;
	        State = States.PAUSED;
	        Time.timeScale = 0;
			OptionsBackground.enabled = true;
		}
    }
    
    public void UnPause()
    {
        // Restores whatever Pause saved; the shown callers invoke it only while PAUSED.
        State = PauseState;
        Time.timeScale = 1;
        OptionsBackground.enabled = false;
    }
    
	public Vector2 GetPuckDropPos(bool left)
	{
		// Get Collider
		CircleCollider2D collider = (CircleCollider2D)puckDrop.GetComponent(typeof(CircleCollider2D));
		
		Vector3 circlePos = puckDrop.transform.position;
		// Uses the collider's own radius, not scaled by the transform.
		float r = collider.radius;
		
		// Picks a point on the circle at 90° plus a signed 20–159° angle. Left gives 110–249°,
		// where the cosine is negative, so x lies left of centre; right gives -69–70°, right of
		// centre. Example: left with 90° gives 180°, which is (x - r, y).
		float theta = Mathf.Deg2Rad * (Random.Range(20, 160) * (left ? 1 : -1));
		float ut    = Mathf.PI / 2 + theta;
		float s     = Mathf.Cos(ut);
		float t     = Mathf.Sin(ut);
		
		return new Vector2(circlePos.x + s*r,circlePos.y + t*r);
	}
    
    // Drop
    public IEnumerator DropPuck(bool left)
    {
    	// Places and enlarges the puck with its collider off, plays the sound after 0.25 s, and
    	// after another 0.25 s restores size and collisions and sets PLAYING. The total is a fixed
    	// 0.5 s whatever PuckDropTime is.
    	State = States.DROPPING;
        
    	
		puck.transform.position = GetPuckDropPos(left);
		puck.transform.rotation = PuckQuat;
		
		// Clears motion left over from the previous round.
		puck.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		puck.GetComponent<Rigidbody2D>().angularVelocity = 0;
		puck.transform.localScale = PuckInitialScale * PuckDropScale;
		
        PuckDropStartTime = Time.time;
        
        puck.GetComponent<Collider2D>().enabled = false;
        puck.GetComponent<Renderer>().enabled = true;
       
       	// Prepare puck
		yield return new WaitForSeconds(0.25f);
		
		AudioSource.PlayClipAtPoint(AudioOnDrop, PuckStart, 1);
		
		yield return new WaitForSeconds(0.25f);
		
        puck.GetComponent<Collider2D>().enabled = true;
		puck.transform.localScale = PuckInitialScale;
		
		SetPuckRenderers(true);
		
        State = States.PLAYING;
    }
    
    public void SetPuckRenderers(bool enabled)
    {
    	// Only the first TrailRenderer under the puck is toggled.
    	var trail = (TrailRenderer)puck.GetComponentInChildren(typeof(TrailRenderer));
    	
    	if (trail != null)
    		trail.GetComponent<Renderer>().enabled = enabled;
    	
    	if (puck_etrail != null)
    		puck_etrail.enableEmission = enabled;
    }
    
    // Goal scored
    public IEnumerator OnGoal(int ScoreIndex)
    {
    	// Goals are ignored unless the state is PLAYING, so a second trigger during a goal or drop
    	// counts nothing.
    	if (State == States.PLAYING)
    	{
    		AudioSource.PlayClipAtPoint(AudioOnGoal, puck.transform.position, 1);
    		SetPuckRenderers(false);
	        puck.GetComponent<Collider2D>().enabled = false;
	        
			LastScore = ScoreIndex;
			
			// Moves the puck far off the table until DropPuck repositions it.
			puck.transform.position = new Vector3(-10000, puck.transform.position.y, 0);
	        
	        //Display Banner
	        ScoreState = ScoreStates.GROWING;
	        ScoreStateTime = Time.time;
	        yield return new WaitForSeconds(GoalWaitTime);
	        
	        // Show Score
	        ScoreState = ScoreStates.SHRINKING;
	        ScoreStateTime = Time.time;
	        // Incremented between the grow and shrink phases, so the new number appears as the
	        // font shrinks back.
	        Score[ScoreIndex] += 1;
	        yield return new WaitForSeconds(GoalWaitTime);
	        ScoreState = ScoreStates.NORMAL;
	        GoalBanner.enabled = false;
	        
	        // Check Win
	        if (Score[ScoreIndex] == HockeyPrefs.GoalsToWin)
	        {
				// Win!
				State = States.GAMEOVER;
					
				// The AI victory screen is shown only when the AI is playing and index 1 scores.
				bool showAIScreen = (AIPlaying && ScoreIndex == 1);
				
				// Add Vectory Screen
				GameObject go = (GameObject)(Instantiate(showAIScreen? AIVictory : Victory, Vector3.zero, Quaternion.identity));
		  		VictoryController vc = (VictoryController)go.GetComponent(typeof(VictoryController));
		  		
		  		vc.P1Score = Score[0];
		  		vc.P2Score = Score[1];
		  		vc.Player2Wins = (ScoreIndex == 1);
		  		vc.ScreenFlip = ScreenFlip;
		  		vc.P1Color = HockeyPrefs.P1Color.ToColor();
				vc.P2Color = HockeyPrefs.P2Color.ToColor();
		  		vc.ApplyTheme();
		  		
				GameLight.intensity = 0.25f;
				ScoreEnabled = false;
	        }
	        else
	        {
				// New Round, Drop Puck
				State = States.GOAL;
	        	// StartCoroutine runs DropPuck until its first yield, which sets DROPPING at once,
	        	// so GOAL lasts only within this call. Index 1 scoring drops the puck on the left.
	        	StartCoroutine(DropPuck(ScoreIndex == 1));
	        }
    	}
    }
    
    public void OnRematch()
    {
    	// Reloads this scene, rebuilding all match state through Awake and Start.
    	Application.LoadLevel(Application.loadedLevel);
    }
    
    public void OnQuit()
    {
    	Application.LoadLevel("Menu");
    }


	public void OnGUI()
	{
		// Set Button Size
		int origSize = this.bs.button.fontSize;
		// OnGUI can run several times per frame; the button font is overridden and restored at the
		// end of each call.
		this.bs.button.fontSize = Screen.width / FontSize;
		
		
		if (State == States.GOAL)
		{
			// Show Goal Text
		}
		else if (State == States.PAUSED)
		{
			GUI.skin = this.bs;
			
			if (GUI.Button(PauseContinueRect, "Continue")) UnPause();
			if (GUI.Button(PauseQuitRect, "Quit")) OnQuit();
			// The label reads "Off" while the listener is paused. The listener and the preference
			// are flipped separately and stay in step because Start copied one into the other.
			bool on = AudioListener.pause;
			if (GUI.Button(PauseAudioRect, "Sound: " + (on ? "Off" : "On")))
			{
				AudioListener.pause = !AudioListener.pause;
				HockeyPrefs.Muted = !HockeyPrefs.Muted;
			}
			
			float lastVol = AudioListener.volume;
			AudioListener.volume = GUI.HorizontalSlider(PauseVolumeRect, AudioListener.volume, 0, 1);
			// The preference is written only when the slider changed the volume.
			if (AudioListener.volume != lastVol)
				HockeyPrefs.Volume = AudioListener.volume;

            
		}
		
		
		if (ScoreEnabled)
		{
			// Scaler
			float t = 0;
			// A float base size, for example 1920 / 30 = 64.
			float regularScore = Screen.width/ScoreFontSize;
			
			// t ramps from 0 to 1 over GoalWaitTime since the last phase change; it holds while
			// paused because Time.time is frozen.
			if (ScoreState != ScoreStates.NORMAL)
				t = Mathf.Clamp01((Time.time - ScoreStateTime) / GoalWaitTime);
			
			// Animation
			if (ScoreState == ScoreStates.GROWING)
			{
				ScoreStyle.fontSize = (int)Mathf.Lerp(regularScore, regularScore*ScoreInc, t);
			}
			else if (ScoreState == ScoreStates.SHRINKING)
			{
				ScoreStyle.fontSize = (int)Mathf.Lerp(regularScore*ScoreInc, regularScore, t);
			}
			else
			{
				ScoreStyle.fontSize = (int)regularScore;
			}
			
			// Score Background
			if (LastScore == 0)
			{
				GUI.Label(Score1Rect, "" + Score[0], ScoreStyle);
			}
			else
			{
				GUI.Label(Score2Rect, "" + Score[1], ScoreStyle);
			}
			
			// reset
			ScoreStyle.fontSize = (int)regularScore;
			
			
			if (LastScore == 1)
			{
				GUI.Label(Score1Rect, "" + Score[0], ScoreStyle);
			}
			else
			{
				GUI.Label(Score2Rect, "" + Score[1], ScoreStyle);
			}
		}
		
		// Reset Button Size
		this.bs.button.fontSize = origSize;
	}
	
}
