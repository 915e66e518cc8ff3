/*
 * Colors a victory screen for whichever player won. Tinted sprites and lights take the winner's
 * color, the loser's score segment and its background are dimmed, and the player sprites switch to
 * the winner's set. Start applies this once and points child buttons' clicks at the game
 * controller. UpdateOnTheFly reapplies it every frame.
 */
using UnityEngine;

public class VictoryController : MonoBehaviour {
	public SpriteRenderer[] PlayerRenderers;
	public Sprite[] Player1Sprites;
	public Sprite[] Player2Sprites;
	public bool Player2Wins = false;

	public Color P1Color;
	public Color P2Color;
	public Color DisabledBGColor;
	public Color DisabledScoreColor;
	public SpriteRenderer[] ColoredSprites;
	public Light[] ColoredLights;

	public Sprite[] Segments;
	
	public int P1Score = 0;
	public SpriteRenderer P1SegmentRenderer;
	public SpriteRenderer P1SegmentBGRenderer;
	
	public int P2Score = 0;
	public SpriteRenderer P2SegmentRenderer;
	public SpriteRenderer P2SegmentBGRenderer;
	
	public bool ScreenFlip = false;
	public bool UpdateOnTheFly = false;
	
	public virtual void ApplyTheme () {
		foreach (SpriteRenderer sr in ColoredSprites) {sr.color = (Player2Wins ? P2Color : P1Color);}
		foreach (Light light in ColoredLights) {light.color = (Player2Wins ? P2Color : P1Color);}
		
		SpriteRenderer mpsr = null; //My player segment renderer
		SpriteRenderer mpbgsr = null; //My player segment background renderer
		SpriteRenderer epsr = null; //Enemy player segment renderer
		SpriteRenderer epbgsr = null; //Enemy player segment background renderer
		
		// ScreenFlip mirrors the object horizontally and swaps the segment renderers, so P1Score
		// lands on the renderer that now sits on the first player's side.
		if (ScreenFlip) {
			Vector3 scale = transform.localScale;
			scale.x = -1;
			transform.localScale = scale;
			mpsr = P2SegmentRenderer;
			mpbgsr = P2SegmentBGRenderer;
			epsr = P1SegmentRenderer;
			epbgsr = P1SegmentBGRenderer;
		} else {
			Vector3 scale = transform.localScale;
			scale.x = 1;
			transform.localScale = scale;
			mpsr = P1SegmentRenderer;
			mpbgsr = P1SegmentBGRenderer;
			epsr = P2SegmentRenderer;
			epbgsr = P2SegmentBGRenderer;
		}
		// Scores index Segments directly, so each must lie between 0 and Segments.Length - 1.
		mpsr.sprite = Segments[P1Score];
		epsr.sprite = Segments[P2Score];
		// When player 2 wins, the first player's side gets the disabled colors; otherwise the
		// second player's side does.
		mpsr.color = (Player2Wins ? DisabledScoreColor : P1Color);
		epsr.color = (Player2Wins ? P2Color : DisabledScoreColor);
		mpbgsr.color = (Player2Wins ? DisabledBGColor : P1Color);
		epbgsr.color = (Player2Wins ? P2Color : DisabledBGColor);
		
		// Renderer i takes sprite i of the winner's array, so both sprite arrays need at least
		// PlayerRenderers.Length entries.
		for (int i = 0; i < PlayerRenderers.Length; i++) {
			PlayerRenderers[i].sprite = (Player2Wins ? Player2Sprites[i] : Player1Sprites[i]);
		}
	}
	
	public virtual void Start () {
		ApplyTheme ();
		GameObject GC = GameObject.FindGameObjectWithTag("GameController");
		foreach (Component c in GetComponentsInChildren(typeof(CustomButtonController))) {
			CustomButtonController e = (CustomButtonController)c;
			e.ClickReceiver = GC;
		}
	}
	
	public virtual void Update () {
		if (UpdateOnTheFly) {
			ApplyTheme();
		}
	}
}
