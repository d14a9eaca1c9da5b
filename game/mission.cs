/*
 * Tracks mission goals during a level and handles mission choice on the main menu, where the
 * mission number is also the scene index. In a level, Update reads the rider's Animator bools and
 * the carMotor on "player". It turns finished tricks, flips and burnouts into trickDone counts and
 * points, then rewrites the HUD text. End checks run as a chain of time, crash, points and tricks.
 * A win or a loss starts a coroutine that spawns a result prefab and disables the component.
 */
using UnityEngine;
using System.Collections;

public class mission : MonoBehaviour {
	
	[System.Serializable]
	public class Tricks
	{
		/// <summary>
		/// Seven counters: 0 superman, 1 airwalk, 2 handlebarsit, 3 flip, 4 frontflip, 5 backflip,
		/// 6 burnout; the same layout holds goals in trickToDo and progress in trickDone.
		/// </summary>
		public int[] trick = new int[7] ;
	}
	
	/// <summary>
	/// One mission's goals; each is-flag turns on one goal, flags can combine, and the paired value
	/// is only read when its flag is set.
	/// </summary>
	[System.Serializable]
	public class Mission
	{
		public string text ;
		
		public bool isSecondMission ;
		public int maxSecond ;
		
		public bool isTrickMission ;
		public Tricks trickToDo ;
		
		public bool isDontCrashGame  ;
		
		public bool isPointGame ;
		public int pointToDo ;
		
		public int thingsOnWindow ;
	}
	
	/// <summary>
	/// Indexed by scene index; slot 0 belongs to the main menu, and the menu arrows keep the choice
	/// between 1 and 30.
	/// </summary>
	public Mission[] missions = new Mission[31] ;
	
	
	GameObject animationObject ;
	public int currentMission ;
	
	public int currentPoints = 0 ;
	
	public float currentSecond ;
	
	public Tricks trickDone ;
	public bool isCrashed ;
	
	string trickType ;
	static int startSeconds = 0 ;
	
	bool isDoingATrick ;
	
	Animator anim ;
	
	float startFlipRotation ;
	
	float toatalAngleRotation ;
	
	/// <summary>
	/// Overwritten from carMotor.rotation on each airborne frame, so the value at landing decides
	/// the flip type.
	/// </summary>
	public int rotationAngle ;
	
	/// <summary>
	/// Burnout progress, growing 140 per second and reset to 0 on any frame without an eligible
	/// burnout.
	/// </summary>
	public float rotationBurnOut ;
	public bool rotationDone ;
	
	/// <summary>
	/// Time of the last scored flip, or 0 for none; Update clears the flip state two seconds later.
	/// </summary>
	float timeHeDidARotation = 0 ;
	
	float timeHeDidABurnOut = 0 ;
	
	bool checkIfHeDidARotation ;
	
	bool didABurnOut ;
	
	public GameObject pointWindow ;
	public GameObject trickText ;
	public GameObject pointText ;
	
	public GameObject inGameMissionText ;
	
	float startTime ;
	
	public bool win ;
	public bool lose ;
	
	bool isShowingWin ;
	
	public GameObject winPref ;
	
	public GameObject losePref ;

	void Awake () 
	{
		
	}
	
	void Start () 
	{
	 	// On the main menu currentMission keeps its previous value, which the selector uses.
	 	if( Application.loadedLevel != 0 )
			currentMission = Application.loadedLevel ;
				
		startTime = Time.time ;
		
		if( GameObject.Find("menuWindowInGame") )
		{
			GameObject.Find("menuWindowInGame").GetComponent<arrowsScaleAndPosition>().enabled = true ;		
			GameObject.Find("menuWindowInGame").GetComponent<arrowsScaleAndPosition>().hWind = missions[currentMission].thingsOnWindow ;
		}
	
	}
	
	void Update () 
	{
		
		if( Application.loadedLevel >= 1 && !lose )
		{
			if( !anim )
			if( Application.loadedLevel >= 1 )
			{
				animationObject = GameObject.Find("Rider") ;
				anim = animationObject.GetComponent<Animator>() ;
			}
			
			
			
			//check if crash
			if( GameObject.Find("player").GetComponent<carMotor>().crash || anim.GetBool("crash") )
			{
				isCrashed = true ;
			}
		
		
			//detect if there a trick is done
			if( anim.GetBool("superman") || anim.GetBool("airwalk") || anim.GetBool("handlebarsit") || anim.GetBool("flip") )
			{
				isDoingATrick = true ;
				
				if( anim.GetBool("superman") )
				{
					trickType = "superman" ;
				}
					else if( anim.GetBool("airwalk") )
				{
					trickType = "airwalk" ;
				}
					else if( anim.GetBool("handlebarsit") )
				{
					trickType = "handlebarsit" ;
				}
					else if( anim.GetBool("flip") )
				{
					trickType = "flip" ;
				}
			}
		
			//detect if a burn out is made
			if( GameObject.Find("player").GetComponent<carMotor>().isDoingABurnOut && !didABurnOut)
			{
				detectBurnOut() ;
			}
				else
			{
				rotationBurnOut = 0 ;
				
				if( didABurnOut && Time.time > timeHeDidABurnOut + 20 )
				{
					didABurnOut = false ;
					rotationBurnOut = 0 ;
				}
			}
		
			//detect if is in air and detect end rotation type
			if( GameObject.Find("player").GetComponent<carMotor>().inAir )
			{
				detectFlips() ;
			}	
				else
			{
				//detect end of trick of no rotation
				if( isDoingATrick )
				{
					detectTricks() ;
				}
			
				//detect flips
				if( rotationDone )
				{
					detectTypeOfFlip() ;
				}
			}
			
			//reset the rotation two seconds after a flip
			if( timeHeDidARotation != 0 && Time.time > timeHeDidARotation + 2 )
			{
				rotationDone = false ;
				rotationAngle = 0 ;
				timeHeDidARotation = 0 ;
			}
		
			//fill text
			fillMissiontext() ;
		
			//detect end mission
			if( !win && !lose )
			{
				detectEndMissionWithSeconds() ;
			
				//show seconds
				currentSecond = Time.time - startTime  ;
			}
		
			//detect win and lose
			if( win && !isShowingWin )
			{
				isShowingWin = true ;
				StartCoroutine( winFunc() ) ;
			}
			
			if( lose )
			{
				StartCoroutine( loseFunc() ) ;
			}
		}
			else if( Application.loadedLevel == 0 && GameObject.Find("missionText") )
		{
			inGameMissionText = GameObject.Find("missionText") ;
			fillMissionOnMainMenu() ;
		}
	
	}
	
	void detectTricks() { 
	
		// A crash during a trick discards it: all four Animator bools are cleared and nothing is
		// scored.
		if( GameObject.Find("player").GetComponent<carMotor>().crash )
		{
			isDoingATrick = false ;
			isCrashed = true ;
			
			anim.SetBool("superman", false) ;
			anim.SetBool("airwalk", false) ;
			anim.SetBool("handlebarsit", false) ;
			anim.SetBool("flip", false) ;
			
			trickType = string.Empty ;	
			return ;
		}
	
		// Scores only once all four bools are off; for example, airwalk going off on landing adds
		// 1 to trick[1] and 150 points. An empty trickType scores nothing but still ends the
		// trick.
		if( !anim.GetBool("superman") && !anim.GetBool("airwalk") && !anim.GetBool("handlebarsit") && !anim.GetBool("flip") )
		{	
			if( trickType == "superman" )
			{
				trickDone.trick[0] ++ ;
				currentPoints += 80 ;
				
				pointWindow.SetActive(true) ;
				trickText.guiText.text = "SuperMan" ;
				pointText.guiText.text = "80 Points" ;
				
				trickType = string.Empty ;
			}	
				else if( trickType == "airwalk" )
			{
				trickDone.trick[1] ++ ;
				currentPoints += 150 ;
				
				trickType = string.Empty ;
				
				pointWindow.SetActive(true) ;
				trickText.guiText.text = "airwalk" ;
				pointText.guiText.text = "150 Points" ;
			}
				else if( trickType == "handlebarsit" )
			{
				trickDone.trick[2] ++ ;
				currentPoints += 120 ;
				
				trickType = string.Empty ;
				
				pointWindow.SetActive(true) ;
				trickText.guiText.text = "handlebarsit" ;
				pointText.guiText.text = "120 Points" ;
			}
				else if( trickType == "flip" )
			{
				trickDone.trick[3] ++ ;
				currentPoints += 100 ;
				
				trickType = string.Empty ;
				
				pointWindow.SetActive(true) ;
				trickText.guiText.text = "Flip" ;
				pointText.guiText.text = "100 Points" ;
			}	
			
			isDoingATrick = false ;
			

		}
		
	}
	
	void detectFlips()
	{
		rotationAngle = GameObject.Find("player").GetComponent<carMotor>().rotation ;
		
		if( rotationAngle != 0 )
		{
			rotationDone = true ;
		}
	
	}
	
	void detectTypeOfFlip()
	{
		if( !GameObject.Find("player").GetComponent<carMotor>().crash )
		{
			// Thresholds are asymmetric: 300 scores a frontflip worth 200, -230 a backflip worth
			// 170, and 200 or -200 scores nothing. Each branch clears rotationDone, so a landing
			// is judged only once.
			if( rotationAngle > 250 )
			{
				rotationAngle = 0 ;
				rotationDone = false ;
				

				
				timeHeDidARotation = Time.time ;
				
				trickDone.trick[4] ++ ;
				currentPoints += 200 ;
				
				pointWindow.SetActive(true) ;
				trickText.guiText.text = "Frontflip" ;
				pointText.guiText.text = "200 Points" ;
			}
				else if( rotationAngle < -220 )
			{
				rotationAngle = 0 ;
				rotationDone = false ;
				
				timeHeDidARotation = Time.time ;
				
				trickDone.trick[5] ++ ;
				currentPoints += 170 ;
				
				pointWindow.SetActive(true) ;
				trickText.guiText.text = "Backflip" ;
				pointText.guiText.text = "170 Points" ;
			}
				else
			{
				rotationAngle = 0 ;
				rotationDone = false ;
			}
		}	
			else
		{
			rotationAngle = 0 ;
			rotationDone = false ;
		}
	}
	
	void detectBurnOut()
	{
		// At 140 per second the 330 threshold is passed after about 2.36 seconds of continuous
		// burnout, whatever the frame rate.
		rotationBurnOut += 140 * Time.deltaTime ;
		
		if( rotationBurnOut > 330 )
		{
			trickDone.trick[6] ++ ;
			currentPoints += 130 ;
			
			rotationBurnOut = 0 ;
			
			timeHeDidABurnOut = Time.time ;
			
			didABurnOut = true ;
			
			pointWindow.SetActive(true) ;
			trickText.guiText.text = "burnout" ;
			pointText.guiText.text = "130 Points" ;
		}
	}
	
	void fillMissiontext()
	{
		inGameMissionText.guiText.text = "MISSION: \n" ;
		
		if( missions[currentMission].isPointGame )
			inGameMissionText.guiText.text += "POINTS      " + currentPoints.ToString() + " / " + missions[currentMission].pointToDo.ToString() + "\n" ;
		
		if( missions[currentMission].isDontCrashGame )
			inGameMissionText.guiText.text += "DO NOT CRASH! \n" ;
		
		if( missions[currentMission].isTrickMission )
		{
			// Only tricks with a nonzero target get a line, shown as done / target.
			for( int i = 0 ; i < 7 ; i ++ )
			{
				if( missions[currentMission].trickToDo.trick[i] != 0 )
				{
					if( i == 0 )
					{
						inGameMissionText.guiText.text += "SUPERMAN    " ;
					}
						else if( i == 1 )
					{
						inGameMissionText.guiText.text += "AIRWALK     " ;
					}
						else if( i == 2 )
					{
						inGameMissionText.guiText.text += "HANDLEBAR   " ;
					}
						else if( i == 3 )
					{
						inGameMissionText.guiText.text += "FLIP        " ;
					}
						else if( i == 4 )
					{
						inGameMissionText.guiText.text += "FRONTFLIP   " ;
					}
						else if( i == 5 )
					{
						inGameMissionText.guiText.text += "BACKFLIP    " ;
					}
						else if( i == 6 )
					{
						inGameMissionText.guiText.text += "BURNOUT     " ;
					}
					
					inGameMissionText.guiText.text += trickDone.trick[i].ToString() + " / " + missions[currentMission].trickToDo.trick[i].ToString() + "\n" ;		
				}	
			}
		}
		
		// "f0" rounds, so maxSecond 60 with 12.6 seconds elapsed shows 47.
		if( missions[currentMission].isSecondMission )
		inGameMissionText.guiText.text += "SECOND LEFT     " + (missions[currentMission].maxSecond - currentSecond).ToString("f0") + "\n" ;
	}
	
	/// <summary>
	/// Each step either ends the mission, stops quietly or passes on to the next, so a win is only
	/// possible after every earlier step has passed.
	/// </summary>
	void detectEndMissionWithSeconds()
	{
		if( missions[currentMission].isSecondMission )
		{
			if( (missions[currentMission].maxSecond - currentSecond) <= 0 )
			{
				lose = true ;
			}
				else
			{
				detectEndMissionWithCrashSystem() ;
			}
		
		}
			else
		{
			detectEndMissionWithCrashSystem() ;
		}
	}
	
	void detectEndMissionWithCrashSystem()
	{
		if( missions[currentMission].isDontCrashGame )
		{
			if( isCrashed )
			{
				lose = true ;
			}
				else
			{
				detectEndMissionWithPoints() ;
			}
			
		}
			else
		{
			detectEndMissionWithPoints() ;
		}
	}
	
	void detectEndMissionWithPoints()
	{
		if( missions[currentMission].isPointGame )
		{
			// Below the point target the chain stops here, so tricks are not checked yet.
			if( currentPoints >= missions[currentMission].pointToDo )
			{
				detectEndMissionWithTricks() ;
			}
				else
			{
				return ;
			}
			
		}
			else
		{
			detectEndMissionWithTricks() ;
		}
	}
	
	void detectEndMissionWithTricks()
	{
		if( missions[currentMission].isTrickMission )
		{
			// win is set only on reaching index 6, so every nonzero target must be met first;
			// targets {0,2,0,0,0,0,1} with done {0,2,0,0,0,0,0} return at index 6 without a win.
			for( int i = 0 ; i < 7 ; i ++ )
			{
				if( missions[currentMission].trickToDo.trick[i] != 0 )
				{
					if( trickDone.trick[i] >= missions[currentMission].trickToDo.trick[i] )
					{
						if( i == 6 )
						{
							win = true ;
						}
					}
						else
					{
						return ;
					}
				}	
					else if( i == 6 && missions[currentMission].trickToDo.trick[i] == 0 )
				{
					win = true ;
				}
			}
		
		}
			else
		{
			// A mission with no goal flags is won on its first checked frame.
			win = true ;
		}
	}
	
	IEnumerator winFunc()
	{
		// Disabling the component stops Update and all further mission checks.
		yield return new WaitForSeconds(1.7f) ;
		Instantiate(winPref , Vector3.zero , Quaternion.identity) ;
		
		this.enabled = false ;

        Analytics.gua.sendEventHit("Mission " + currentMission, "Win", null, -1);
	}
	
	IEnumerator loseFunc()
	{
		yield return new WaitForSeconds(2.0f) ;
		Instantiate(losePref , Vector3.zero , Quaternion.identity) ;
		this.enabled = false ;

        Analytics.gua.sendEventHit("Mission " + currentMission, "Lose", null, -1);
	}
	
	void fillMissionOnMainMenu()
	{
		// Mobile reacts to the first touch's Began phase, other platforms to a left mouse press;
		// the left arrow and play button are looked up by name and expected to exist.
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			if( Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && GameObject.Find("rightMainMenu") )
			{
				// The right arrow only moves up from below 30; the left arrow only moves down from
				// above 1.
				if( GameObject.Find("rightMainMenu").guiTexture.HitTest( Input.GetTouch(0).position ) && currentMission <= 29)
				{
					currentMission ++ ;
				}
				
				if( GameObject.Find("leftMainMenu").guiTexture.HitTest( Input.GetTouch(0).position ) && currentMission >= 2)
				{
					currentMission -- ;
				}
				
				// Play loads the scene whose index equals currentMission, after reporting the
				// start and preparing an interstitial ad.
				if( GameObject.Find("clikcHereToPlayMission").guiTexture.HitTest( Input.GetTouch(0).position ) )
				{
                    Analytics.gua.sendEventHit("Mission " + currentMission, "Start", null, -1);

                    AdmobAd.Instance().Init("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
        			AdmobAd.Instance().LoadInterstitialAd();
            
					Application.LoadLevel(currentMission) ;
				}
			}
		
		}
			else 
		{
			if( Input.GetMouseButtonDown(0) && GameObject.Find("rightMainMenu")  )
			{	
				if( GameObject.Find("rightMainMenu").guiTexture.HitTest( Input.mousePosition ) && currentMission <= 29 )
				{
					currentMission ++ ;
				}
				
				if( GameObject.Find("leftMainMenu").guiTexture.HitTest( Input.mousePosition ) && currentMission > 1)
				{
					currentMission -- ;
				}
				
				if( GameObject.Find("clikcHereToPlayMission").guiTexture.HitTest( Input.mousePosition ) )
				{
                    Analytics.gua.sendEventHit("Mission " + currentMission, "Start", null, -1);

                    AdmobAd.Instance().Init("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
        			AdmobAd.Instance().LoadInterstitialAd();
                    
					Application.LoadLevel(currentMission) ;
				}
			}
		
		}
		
		// The menu preview shows targets only, not progress, and is rebuilt on every frame.
		inGameMissionText.guiText.text = "MISSION " + currentMission.ToString() + " : \n\n" ;
		
		if( missions[currentMission].isPointGame )
			inGameMissionText.guiText.text += "POINTS      " + missions[currentMission].pointToDo.ToString() + "\n" ;
		
		if( missions[currentMission].isDontCrashGame )
		{
			inGameMissionText.guiText.alignment = TextAlignment.Left ;
			
			inGameMissionText.guiText.text += "DO NOT CRASH! \n" ;
			
			inGameMissionText.guiText.alignment = TextAlignment.Right ;
		}
		
		if( missions[currentMission].isTrickMission )
		{
			for( int i = 0 ; i < 7 ; i ++ )
			{
				if( missions[currentMission].trickToDo.trick[i] != 0 )
				{
					if( i == 0 )
					{
						inGameMissionText.guiText.text += "SUPERMAN    " ;
					}
						else if( i == 1 )
					{
						inGameMissionText.guiText.text += "AIRWALK     " ;
					}
						else if( i == 2 )
					{
						inGameMissionText.guiText.text += "HANDLEBAR   " ;
					}
						else if( i == 3 )
					{
						inGameMissionText.guiText.text += "FLIP        " ;
					}
						else if( i == 4 )
					{
						inGameMissionText.guiText.text += "FRONTFLIP   " ;
					}
						else if( i == 5 )
					{
						inGameMissionText.guiText.text += "BACKFLIP    " ;
					}
						else if( i == 6 )
					{
						inGameMissionText.guiText.text += "BURNOUT     " ;
					}
		
					inGameMissionText.guiText.text += missions[currentMission].trickToDo.trick[i].ToString() + "\n" ;	
				}	
			}
		}
		
		if( missions[currentMission].isSecondMission )
			inGameMissionText.guiText.text += "SECONDS     " + missions[currentMission].maxSecond.ToString("f0") + "\n" ;
	}
	
}
