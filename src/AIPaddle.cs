using System;
using UnityEngine;
using System.Linq;

public class AIPaddle : PaddleFollow {

    public virtual void Start()
	{
		GC = (GameController)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameController));
		StateTime = Time.time;
		followEnabled = true;
		Reset();
	}
	
	
    public GameObject Puck ;
	GameController GC ;

	public enum Difficulty { EASY, NORMAL, HARD, LEGENDARY };
	Difficulty difficulty = Difficulty.HARD ;
	// normal = find puck and move towards
	string State = "normal";
	
	// reset-wait = puck is stalled and we're moving to it
	// resetting = puck has been stalled for a while so we pull back towards our goal
	// if puck is back in play, get back to normal
	float StateTime ;
	
	Vector2 LastPos = new Vector2(); // Keep last position of puck to determine stalling
	// Higher numbers means we let them have it.
	float GameResetX; // Where we move when the ball's just come off the lines. For offensive should be highest.
	float StallResetX ; // Where we move when puck is stalled. For offensive should be highest
	float IdleX; // Where we move when puck is on other side. Average, everything else but midfield positions. Must be between these two!
	float OffenseX; // How far till we decide to stop going to the puck and reset to idle then try again. Must be less than Idle since we'll never reset to idle otherwise
	public bool Player2 = true ;
	
	public virtual void Reset()
	{
		difficulty = (Difficulty)HockeyPrefs.Difficulty;
		switch (difficulty)
		{
			case Difficulty.EASY:
				GameResetX = 5;
				StallResetX = 7;
				IdleX = 3.5f;
				OffenseX = 3;
				moveSpeed = 7;
				moveClamp = 7;
				break;
			case Difficulty.NORMAL:
				GameResetX = 5;
				StallResetX = 7;
				IdleX = 2;
				OffenseX = 0;
				moveSpeed = 10;
				moveClamp = 10;
				break;
			case Difficulty.HARD:
				GameResetX = 5;
				StallResetX = 7;
				IdleX = 6;
				OffenseX = 4;
				moveSpeed = 15;
				moveClamp = 15;
				break;
			case Difficulty.LEGENDARY:
				GameResetX = 5;
				StallResetX = 7;
				IdleX = 8;
				OffenseX = 6;
				moveSpeed = 15;
				moveClamp = 15;
				break;
		}
	}
	
	public virtual bool OverLine(int x)  // x = line distance IE. 0 is right down the middle
	{
       
		return (
				(Player2 && Puck.transform.position.x > x) // Right-hand side is player 2
				|| (!Player2 && Puck.transform.position.x < -(x)) // left hand side is player 1
			);
	}
		
	public virtual bool PuckOnOurSide()
	{
		return OverLine(0);
	}
	
	public virtual bool InOffensiveMode()
	{
		// Offensive when the puck is past the OffenseX line, or on our side while its x velocity
		// is under 5. The velocity is signed, so a puck moving toward player 1 always passes that
		// test. OffenseX is cast to int, so 3.5 would become 3.
		return (OverLine((int)OffenseX) || (PuckOnOurSide() && Puck.GetComponent<Rigidbody2D>().velocity.x < 5));
	}
	
	public virtual bool PuckIsStalled()
	{
		// Stalled means the puck moved less than 1 unit since last frame, is within 2 units of us,
		// and its x is past 2 for player 2 or under -2 for player 1.
		return ((LastPos - (Vector2)Puck.transform.position).sqrMagnitude < 1 // Position doesn't change much
			&& Vector2.Distance(Puck.transform.position, transform.position) < 2 // Puck is close to us (certain we can get to it)
			&& ((Player2 && Puck.transform.position.x > 2) || (!Player2 && Puck.transform.position.x < -2))
			);
	}
	
	public virtual bool SetToScoreOnSelf()
	{
		// Only bother when the puck is close to us.
		if (!(Vector2.Distance(Puck.transform.position, transform.position) < 2))
			return false;
		// Limit distance to check collisions so we don't hit the opponent's goal too.
		// is there anything in the way between us and our own goal?
		// NOTE: This should be accurate so changing it so it can't see the tinkerers to set a sharp path to our back row (since we'll only keep thinking it's gonna be scored on)
		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, targetDirection, 100, LayerMask.GetMask("Puck", "GoalCover"));
		// So here we get a list of all the objects that intersected with our attempted attack.
		// See if one of the items in the list is a goalcover and not a tinkerer.
		// there should be two, the puck and the goalcover.
		if (hits.Length == 2)
		{
			foreach (RaycastHit2D hit in hits)
			{
				if (hit.collider.tag == "GoalCover") // Will be "GoalCover"
				{
					// centroid.x is weird. It's the x position of the center of the object as far as I'm aware
					// Is it our goal?
					if ((hit.centroid.x > 0 && Player2) // righthand side is player 2
						|| (hit.centroid.x < 0 && !Player2) // left is player 1
                    ) {
                        Debug.DrawLine(Puck.transform.position - transform.position, transform.position, Color.green, 0.1f);
						return true; // There's a line between the puck and ourselves, which would suggest if the puck were to go towards us, we're facing the goal.
                    }
                }
			}
		}
		return false;
	}
	
	
    public override void Update()
    {
		if (Puck == null)
			Puck = GameObject.FindGameObjectWithTag("Puck");
		if (Puck == null)
			return;
		if (State == "normal")
		{
			// While the puck drops, velocity is zeroed and the method returns before base.Update,
			// so the paddle holds still and LastPos is not updated.
			if (GC.State == GameController.States.DROPPING)
			{
				GetComponent<Rigidbody2D>().velocity = Vector2.zero; // Prevent these drifting over while waiting on puck drop
				return;
			}
			else if (GC.State != GameController.States.PLAYING)
			{
				// Between rounds, head for the GameResetX line at the camera's height, mirrored in
				// x for player 1.
				targetDirection = new Vector2(Player2 ? GameResetX : -GameResetX, GC.GCamera.transform.position.y) - (Vector2)transform.position;
			}
			// Last pos = Puck's last pos
			// If puck is stalled and we're the ones stalling it, go into the reset states so we don't get forced into reset zone.
			else if (PuckIsStalled())
			{
				// Like we have been for the last two frames. 
				State = "reset-wait";
				StateTime = Time.time;
			}
			else if (InOffensiveMode())
			{
				// moveSpeed is higher for this AI because they're slower than humans ofc
				targetDirection = Puck.transform.position - transform.position;
			}
			else
			{
				// Hogging the goal is bad. only do it if necessary.
				targetDirection = new Vector2(Player2 ? IdleX : -IdleX, GC.GCamera.transform.position.y) - (Vector2)transform.position;
			}
		}
		else if (State == "reset-wait")
		{
			
			targetDirection = Puck.transform.position - transform.position;

			// if it gets beyond the threshold, reset to normal
			if (!PuckIsStalled())
			{
				State = "normal";
				StateTime = Time.time;
			}
			else if ((Time.time - StateTime) > 0.5f)
			{
				State = "resetting";
				StateTime = Time.time;
			}
		}
		else if (State == "resetting")
		{
			
			
			// Heads for StallResetX, which sits further back than IdleX in every difficulty, for
			// one second.
			targetDirection = new Vector2(Player2 ? StallResetX : -StallResetX, GC.GCamera.transform.position.y) - (Vector2)transform.position;
			// after a second, reset to normal
			if ((Time.time - StateTime) > 1)
			{
				State = "normal";
				
				StateTime = Time.time;
			}
		}
		else if (State == "saving-self")
		{
			if (Vector2.Distance(Puck.transform.position, transform.position) <= 1)// Puck is close, just go for it
			{
				// Aims from our position toward the world origin.
				targetDirection = -transform.position; // capture it or sompin
			}
			else
				// Otherwise, we have to traverse that line until there are no colliders between us and the ball.
				// We could move in either direction. Move the way opposite to which bit of the puck's in the way.
				targetDirection = Vector3.Cross(Puck.transform.position - transform.position, new Vector3(transform.position.x, transform.position.y, 10) - transform.position);

			Debug.DrawLine(targetDirection, transform.position, Color.red, 0.1f);
			// Leaves saving-self once the path is clear or after 0.5 seconds, so it cannot get
			// stuck here.
			if (!SetToScoreOnSelf() || (Time.time - StateTime) > 0.5f)
			{
				State = "normal";
				StateTime = Time.time;
			}

		}
		
		
		// Can be set from every state
		
		if (PuckOnOurSide() && SetToScoreOnSelf())
		{
			State = "saving-self";
			StateTime = Time.time;
		}
		
		// Stored after the checks, so PuckIsStalled compares against the previous frame's puck
		// position.
		LastPos = Puck.transform.position;
		base.Update();

	}   
}
