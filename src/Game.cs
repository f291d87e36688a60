/*
 * Runs the driving game: a state number set through the state property drives a per-frame switch
 * in Update that moves the player car, camera, road items and NPC traffic. The car steers from
 * accelerometer tilt, and touch input picks a throttle mode that eases the static forward speed
 * between the start speed and a per-car maximum. Speed, car and camera data are static, so other
 * scripts read them through Game. FirstStart must run first: it caches the camera, UI and scene,
 * then InitGame loads the car and starts a countdown. Collisions lead to ST_AFTER_COLLIDE, which
 * ends in ST_RESET or ST_OVER.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using IceEngine.Extensions;
using IceEngine.Utils;
using IceEngine.Patterns;
using IceEngine.Framework;
using IceEngine.Interfaces;

using HualeAd;

public class Game : MonoBehaviour
{
	/// <summary>
	/// Throttle modes handled at the end of UpdateMyCarByGravitySense; touch input, Brake and
	/// ResetSpeed switch between them.
	/// </summary>
	public enum SPEED_STATE
	{
		NORMAL,
		SPEED_UP,
		SLOW_DOWN,
		BRAKE,
	}
	delegate void Callback();
	/// <summary>
	/// Values run START 0, RUN 1, OVER 2, ANIMATION 4, AFTER_COLLIDE 5, PAUSE 6, RESET 7, MAGNETIC
	/// 8, GOD 9, COUNTDOWN 10, DEMO 11.
	/// </summary>
	public const int ST_START = 0;
	public const int ST_RUN = ST_START+1;
	public const int ST_OVER = ST_RUN+1;
	public const int ST_ANIMATION = ST_OVER+2;
	public const int ST_AFTER_COLLIDE = ST_ANIMATION+1;
	public const int ST_PAUSE = ST_AFTER_COLLIDE+1;
	public const int ST_RESET = ST_PAUSE+1;
	public const int ST_MAGNETIC = ST_RESET+1;
	public const int ST_GOD = ST_MAGNETIC+1;
	public const int ST_COUNTDOWN = ST_GOD+1;
	public const int ST_DEMO = ST_COUNTDOWN+1;
	/// <summary>
	/// Tracks whether the exhaust children are on, so holding a touch down enables them only once.
	/// </summary>
	static bool isShowGas = false;
	
	const int FORWARD = 0,LEFT=1,RIGHT=2;
	static GameObject mycar;
	public static Transform mycar_transform;
	/// <summary>
	/// Spawn pose captured by LoadMyCar; Reset restores x, y and rotation from these values.
	/// </summary>
	static Vector3 mycar_initialPos;
	static Vector3 mycar_initEulerAngle;
	static Quaternion mycar_initRotation;
	static BoxCollider mycar_collider;
	static readonly  List<Material> mycar_solidShader_materials = new List<Material>();
	static readonly  List<Material> mycar_alphaShader_materials = new List<Material>();
	
	static Transform camera_transform;
	/// <summary>
	/// Forward gap from the camera to the spawned car, set in LoadMyCar; UpdateCar also uses it as
	/// the cull distance behind the camera.
	/// </summary>
	public static float camera_car_init_distance=0;
	public static float acc_DirX=0;
	
	/// <summary>
	/// Camera position before adding camera_initOffset; its z follows the car and its x is eased by
	/// ReviseCameraX.
	/// </summary>
	static Vector3 camera_move;
	static Vector3 camera_initOffset;
	public static Vector3 camera_initialPos;
	static Quaternion camera_initialQua;
	
	/// <summary>
	/// Subtracted from forward speed on every frame spent in ST_AFTER_COLLIDE.
	/// </summary>
	private float speed_after_collide;
	private float game_start_time;
	/// <summary>
	/// Set to the pickup time; float.MaxValue after the effect ends makes the timeout test in
	/// Update false from then on.
	/// </summary>
	private float last_magnetic_time;
	private float last_god_time;
	Shader alphaColor_shader;
	Shader solid_shader;
	Shader alpha_shader;
	static int selectCar;
	public static float maxSpeed;
	static GameUI ui;
	static GameScene scene;
	
	Car myCarIns;
	public Transform policeCar;
	public PoliceCar police;
	static Game _instance;
	/// <summary>
	/// The previous tilt sample, used to decide when to play the turn sound.
	/// </summary>
	private float last_sense_time;
	private float last_sense_x;
	
	/// <summary>
	/// Looked up lazily; FirstStart assigns it directly and OnDestroy clears it.
	/// </summary>
	public static Game Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(Game)) as Game;
			}
			return _instance;
		}
	}
	/// <summary>
	/// Write-only; forwards the flag to the police car when it exists.
	/// </summary>
	public bool SoundOff
	{
		set
		{
			if(police!=null)
				police.soundOff = value;
		}
	}
	/// <summary>
	/// Applies tilt as sideways movement and yaw, checks the road edge, then maps touch input and
	/// the speed state to a new forward speed.
	/// </summary>
	void UpdateMyCarByGravitySense()
	{
		{			
			float x = Input.acceleration.x * 0.4f;
			
			if( Global.m_gamePause )
			{
				return;
			}
			
			// last_sense_time is refreshed on every call, so this fires on a strong tilt of at
			// least 0.1 that changed by 0.02 since the last frame; a zero time skips the first
			// sample.
			if(	Mathf.Abs(x)>=0.1f && //重力感应使用判断
				last_sense_time!=0 &&
				Time.time-last_sense_time<=0.1f &&
				Mathf.Abs(x-last_sense_x)>=0.02f)
			{
				last_sense_time=Time.time;			
				last_sense_x = x;
				Facade.Instance.SendNotification((int)Global.NOTICE.NOTICE_AUDIO_PLAY, Global.AU_GAME.turn);
			}
			acc_DirX = x;
			float dx = x;
			
			// Dead zone: 0.01 is taken off the magnitude, e.g. x 0.05 becomes 0.04.
			float threshold = 0.01f;
			if( Mathf.Abs(dx) >= threshold )
			{
				if( dx > 0 )
				{
					dx -= threshold;
					if( dx < 0 )
					{
						dx = 0;
					}
				}
				else if ( dx <= 0 )
				{
					dx += threshold;
					if( dx > 0 )
					{
						dx = 0;
					}
				}
				
				// Yaw is 60 degrees per unit, capped at ±3.5: 0.04 gives 2.4 degrees, and 0.09
				// gives 5.4, which is clamped to 3.5.
				float euler_Y = dx*60.0f;
				float MAX_EULER_Y = 3.5f;
				euler_Y = euler_Y >=MAX_EULER_Y? MAX_EULER_Y: euler_Y<=-MAX_EULER_Y? -MAX_EULER_Y:euler_Y;
				mycar_transform.localEulerAngles = new Vector3(mycar_initEulerAngle.x, mycar_initEulerAngle.y+euler_Y,mycar_initEulerAngle.z);
			}
			
			// The raw tilt is added per frame without deltaTime, so the sideways speed depends on
			// frame rate.
			mycar_transform.position += new Vector3(x,0,0);
			
			
			last_sense_time=Time.time;			
			last_sense_x = x;
			
			Vector3 pos = mycar_transform.position;
			// Distance to the road edge at |x| 8; inside 2 units the red overlay grows, e.g. at
			// |x| 7 diff is 1 and the overlay is 0.7, and at |x| 8 it is 1.2.
			float diff = 8 - (pos.x>0?pos.x:-pos.x);
			if( diff<=2 )
			{
				ui.ShowBlood(1.2f - diff*0.5f);
				if(diff<=0)
				{
					// Going through the state setter also takes a life and removes item colliders;
					// the return skips throttle handling for this frame.
					state = Game.ST_AFTER_COLLIDE;
					speed_after_collide = 20;
					return;
				}
			}
			else {
				ui.ShowBlood(0);
			}
		}
		
		// A press starts accelerating and a release starts SLOW_DOWN.
		if( Input.GetMouseButtonDown(0) )
		{
			curSpeedState = Game.SPEED_STATE.SPEED_UP;
			if( !isShowGas )
				ShowCarGas(true);
		}
		else if( Input.GetMouseButtonUp(0) )
		{
			curSpeedState = Game.SPEED_STATE.SLOW_DOWN;
			ShowCarGas(false);
		}

		
		switch( _curSpeedState )
		{
			case SPEED_STATE.NORMAL:
				// Eases toward the start speed at three times the acceleration, and snaps to it
				// once within one step so it does not overshoot back and forth.
				if(_moveSpeed.z < Global.START_CAR_SPEED.z-moveAcc.z * Time.deltaTime)
				{
					moveSpeed += moveAcc * Time.deltaTime*3;
					
				}
				else if(_moveSpeed.z > Global.START_CAR_SPEED.z+moveAcc.z * Time.deltaTime)
				{
					moveSpeed -= moveAcc * Time.deltaTime*3;
				}
				else {
					moveSpeed = Global.START_CAR_SPEED;
				}
			break;
			case SPEED_STATE.SPEED_UP:
				// The setter also clamps to maxSpeed.
				if( _moveSpeed.z >= maxSpeed )
				{
					_moveSpeed.z = maxSpeed;
				}
				else {
					moveSpeed += moveAcc * Time.deltaTime;
				}
			break;
			case SPEED_STATE.SLOW_DOWN:
				// Decelerates at twice the rate until below the start speed, then snaps back to
				// NORMAL.
				if(_moveSpeed.z < Global.START_CAR_SPEED.z )
				{
					moveSpeed = Global.START_CAR_SPEED;
					curSpeedState = SPEED_STATE.NORMAL;
				}
				else {
					moveSpeed -= moveAcc * Time.deltaTime*2;
				}
			break;
			case SPEED_STATE.BRAKE:
				if(_moveSpeed.z < Global.START_CAR_SPEED.z*0.3)
				{
					// One ResetSpeed is pending at a time; it runs 3.5s after speed first falls
					// below 30%.
					if( !IsInvoking("ResetSpeed") )
						Invoke ("ResetSpeed", 3.5f);
				}
				else {
					// Braking decelerates at four times the rate.
					moveSpeed -= moveAcc * Time.deltaTime*4;
				}
			break;
		}
	}
	/// <summary>
	/// -1 means no state yet, and Update's switch ignores it.
	/// </summary>
	int _curState = -1;
	/// <summary>
	/// Nothing runs until FirstStart has set scene, or while the game is paused.
	/// </summary>
	void Update()
	{
		if( scene==null )
			return;
		
		if( Global.m_gamePause )
		{
			return;
		}
	
		scene.UpdateItems();
		switch(_curState)
		{
		case ST_RUN:
		case ST_MAGNETIC:
		case ST_GOD:
			// The magnet times out 13 s after pickup and invincibility after 7 s; the hide
			// callbacks get 3 as their argument.
			if( Global.isShowMagnet )
			{
				if(Time.time-last_magnetic_time>13)
				{
					last_magnetic_time = float.MaxValue;
					ui.HideMagnet(3);
				}
			}
			if( Global.isShowGod )
			{
				if(Time.time-last_god_time>7)
				{
					last_god_time = float.MaxValue;
					ui.HideGod(3,SetCarUnHiding);
				}
			}
			
			UpdateCar();
			UpdateMyCarByGravitySense();
			UpdateDetectCollisionWithCars();
			
			// Item spawning, the timer and scoring run on every fifth frame only.
			if( Time.frameCount%5==0 )
			{
				scene.GenerateAllItems();
				
				UpdateTime();
				UpdateScore();
			}
			
			// While invincible, the car moves up 1000 units on frames divisible by 5 but not 10,
			// and back down on multiples of 10, so it blinks out of view.
			if( bHide )
			{
				mycar_transform.position += _moveSpeed * Time.deltaTime;
				if(Time.frameCount%5==0 && Time.frameCount%10!=0)
					mycar_transform.position += new Vector3(0,1000,0);
				else if(Time.frameCount%10==0)
					mycar_transform.position += new Vector3(0,-1000,0);
			}
			else {
				// Any leftover ±1000 offset from blinking is undone here once invincibility ends.
				mycar_transform.position += _moveSpeed * Time.deltaTime;
				if( mycar_transform.position.y>=900 )
				{
					mycar_transform.position += new Vector3(0,-1000,0);
				}
				else if( mycar_transform.position.y<=-900 )
				{
					mycar_transform.position += new Vector3(0,1000,0);
				}
			}
			ReviseCameraX(mycar_transform.position);
			
			camera_move.z = mycar_transform.position.z;
			camera_transform.position = camera_move + camera_initOffset;

			DetectCollisionWithItems();
			
			scene.UpdateGround();
			break;

		// Each frame re-applies mass, drag, a forward push and a random yaw torque, and takes
		// speed_after_collide off the speed; e.g. 40 at 20 per frame stops in two frames.
		case ST_AFTER_COLLIDE:
			if( isShowGas )
				ShowCarGas(false);
			Rigidbody rigidbody = mycar.GetComponent<Rigidbody>();
			if( rigidbody==null )
				rigidbody = mycar.AddComponent<Rigidbody>();
			rigidbody.mass = Global.MY_CAR_MASS[selectCar];
			rigidbody.drag = Global.MY_CAR_DRAG[selectCar];
			rigidbody.AddRelativeForce(new Vector3(0,0,10));
			rigidbody.AddTorque(new Vector3(0,UnityEngine.Random.Range(0,360),0));
			_moveSpeed.z-=speed_after_collide;
			
			// The wreck moves only while it is within 50 units past the camera.
			if( mycar_transform.position.z<camera_transform.position.z+50)
			{
				mycar_transform.position += _moveSpeed * Time.deltaTime;
			}
			if(_moveSpeed.z<=0)
			{
				_moveSpeed.z = 0;
				if( carLife<=0 )
					state = ST_OVER;
				else 
					state = ST_RESET;
			}
			
			break;
		// The car catches up at 1.2 times the camera speed until it is camera_car_init_distance
		// ahead of the camera, then the run begins.
		case ST_START:
			if( mycar_transform.position.z>=camera_transform.position.z-camera_initOffset.z )
			{
				state = ST_RUN;
			}
			else {
				ShowMyCar();
				scene.GenerateAllItems();
				UpdateTime();
				UpdateScore();
				UpdateCar();
			}
			break;
		// Same catch-up as ST_START, but it leads into the demo drive instead of RUN.
		case ST_COUNTDOWN:
			if( mycar_transform.position.z >= camera_transform.position.z-camera_initOffset.z )
			{
				state = ST_DEMO;
			}
			else {
				ShowMyCar();
			}
			break;
		case ST_DEMO:
			
				mycar_transform.position += _moveSpeed * Time.deltaTime;
				camera_move.z = mycar_transform.position.z;
				camera_transform.position = camera_move + camera_initOffset;
				
				scene.UpdateGround();
				break;
		// The camera advances while the stopped car stays put; once the camera passes the car,
		// Reset places the car and ST_START drives it back ahead.
		case ST_RESET:
			if( mycar_transform.position.z<=camera_transform.position.z )
			{
				Reset();
			}
			else {
				ReviseCameraX(camera_initialPos);
				camera_move.y = camera_initialPos.y;
				camera_move.z = camera_transform.position.z + _moveSpeed.z * Time.deltaTime;
				camera_transform.position = camera_move;
				UpdateCar();//重新开始阶段
				scene.UpdateGround();
			}
			break;
		}
	}
	void LateUpdate()
	{	
	}
	/// <summary>
	/// Adds 10 to forward speed each frame up to the start speed; the car moves at 1.2 times the
	/// speed the camera uses, so it pulls ahead.
	/// </summary>
	void ShowMyCar()
	{
		if(_moveSpeed.z < Global.START_CAR_SPEED.z)
			_moveSpeed.z+=10;
		
		mycar_transform.position += _moveSpeed*1.2f * Time.deltaTime;
		ReviseCameraX(camera_initialPos);
		camera_move.y = camera_initialPos.y;
		camera_move.z += _moveSpeed.z * Time.deltaTime;
		camera_transform.position = camera_move;
		scene.UpdateGround();
	}
	/// <summary>
	/// Moves the camera x at most 0.06 per call toward pos.x, e.g. an offset of 0.2 closes by 0.06,
	/// and snaps once within 0.06.
	/// </summary>
	void ReviseCameraX(Vector3 pos)
	{
		float offset = camera_move.x - pos.x ;
		if( offset>0.06f )
		{
			camera_move.x -= 0.06f;
		}
		else if( offset<-0.06f )
		{
			camera_move.x += 0.06f;
		}
		else {
			camera_move.x = pos.x;
		}
	}
	public void Revival()
	{
		// Refills lives to the car's maximum and restarts the catch-up phase.
		carLife = Global.CAR_LIFE[selectCar];
		
		state = ST_START;
	}
	public void UpdateTime()
	{
		// Elapsed milliseconds since StartGame.
		ui.time =  (int)((Time.time-game_start_time)*1000);
	}
	public void DetectCollisionWithItems()
	{
		if(scene.list_items.Count==0)
			return;
			
		if( Global.isShowMagnet )//检测道具
		{
			List<Item> list = scene.GetItem(Item.TYPE_COIN);
			Vector3 center = mycar_transform.position;
			
			foreach(Item item in list)
			{
				// The magnet pulls coins within 30 units that are not already moving.
				if(!item.isMoving && Vector3.Distance(center,item.transform.position)<30)
				{
					item.MoveTo(mycar_transform);
				}
			}
		}
		
		// Walks backwards so removing entries does not skip any.
		for(int i=scene.list_items.Count-1;i>=0;--i)
		{
			Item item=scene.list_items[i];
			
			if( item==null )
				continue;

			if( item.HitTest(mycar_collider.bounds) ) 
			{
				switch(item.Type)
				{
					case Item.TYPE_COIN:
						GetCoin(item);
					break;
					case Item.TYPE_MAGNETIC:
						last_magnetic_time = Time.time;
						ui.ShowMagnet();
					break;
					case Item.TYPE_GOD:
						last_god_time = Time.time;
						SetCarHiding();
						ui.ShowGod();
					break;
					case Item.TYPE_LIFE:
						carLife++;
					break;
				}
				
				// Coins are removed from the list by GetCoin and disposed when their tween ends.
				if( item.Type!=Item.TYPE_COIN )
				{
					item.Dispose();
					scene.list_items.Remove(item);
				}
				Facade.Instance.SendNotification((int)Global.NOTICE.NOTICE_AUDIO_PLAY, Global.AU_GAME.coins);
				// Only one pickup is handled per frame; cleanup of the remaining items waits for
				// the next frame.
				break;
			}
			//移除视野下方的道具
			if( item.transform.position.z<=camera_transform.position.z+Mathf.Abs(camera_initialPos.z)/2)
			{
				// Items at or behind camera z plus half of |camera_initialPos.z| are culled, e.g.
				// camera z 100 with initial z -20 culls items at z ≤ 110.
				item.Dispose();
				scene.list_items.Remove(item);
			}
		}
	}
	/// <summary>
	/// Blinking mode from the god item; crash checks use Global.isShowGod instead.
	/// </summary>
	public bool bHide = false;//限时无敌

	public void SetCarHiding() 
	{
		bHide = true;
		Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
	}
	public void SetCarUnHiding()
	{
		bHide=false;
	}
	void UpdateDetectCollisionWithCars()
	{
		// No crash checks while invincible or while already in a crash.
		if( Global.isShowGod || _curState==ST_AFTER_COLLIDE )
			return;
		
		if( Car.HitTestWithActiveCars(mycar_collider) )
		{
			state = ST_AFTER_COLLIDE;
		}
	}
	void UpdateScore()
	{
		// Called on every fifth frame, so distance grows by 90 times one frame's delta per call.
		float distance = Time.deltaTime * 90 ;
		Global.m_distance += distance;
		Global.maxNpcCarNum = 2+(int)(Global.m_distance/1000);
		// NPC count starts at 2 and gains 1 per 1000 distance, e.g. 3500 gives 5, capped at
		// ST_COUNTDOWN's value of 10.
		Global.maxNpcCarNum = Global.maxNpcCarNum>Game.ST_COUNTDOWN?Game.ST_COUNTDOWN:Global.maxNpcCarNum;
		ui.distance = (int)Global.m_distance;
		
		// Score grows by distance times the speed multiplier.
		Global.m_score += Global.m_scoreMultiFactor * distance;
		ui.score = (int)Global.m_score;

	}
	void UpdateCar()
	{
		//远的 npc 车辆清除
		Car.UpdateActiveCars(camera_transform.position.z-Game.camera_car_init_distance);
		
		// Police and NPC spawning run on every tenth frame.
		if( UnityEngine.Time.frameCount%10==0 )
		{
			//警车更新
			police.Active();
		
			//生成NPC车辆
			NpcCar.GenerateNpcCars();
		}
	}
	public Vector3 GetPhyWorldPoint()
	{
		Vector3 point = Vector3.zero;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Returns Vector3.zero when the ray hits nothing within 10000 units.
		if( Physics.Raycast(ray, out hit, 10000) )
		{
			point = hit.point;
		}
		return point;
	}
	public bool IsPointInBounds(Bounds _bounds, Vector3 _point)
	{
		bool inside = false;
		Vector3 min = _bounds.min;
		Vector3 max = _bounds.max;
		// Only x and z are checked; height is ignored.
		if( _point.x>=min.x && _point.x<=max.x && _point.z>=min.z && _point.z<=max.z )
		{
			inside = true;
		}
		return inside;
	}
	Vector3 GetScreenPoint(Vector3 worldPoint)
	{
		return Camera.main.WorldToScreenPoint(worldPoint);
	}
	//===========================================================================moveSpeed
	static Vector3 _moveSpeed;
	public static Vector3 moveSpeed
	{
		get
		{
			return _moveSpeed;
		}
		set
		{
			// A value with an unchanged z is ignored entirely, including any x or y change.
			if( _moveSpeed.z == value.z)
				return;
			// Forward speed is clamped to [0, maxSpeed].
			value.z = value.z>Game.maxSpeed?Game.maxSpeed:value.z<0?0:value.z;
			_moveSpeed=value;
			float speed = _moveSpeed.z;
			ui.speed = speed;
			
			float startSpeed = Global.START_CAR_SPEED.z;
			if( speed > startSpeed )
			{
				// Multiplier is the whole number of per-car steps above the start speed, at least
				// 1, e.g. 50 over with step 20 gives 2; at or below the start speed it keeps its
				// last value.
				int multi = (int)((speed-startSpeed)/Global.SCORE_MULTI_STEP[Game.selectCar]);
				multi = multi<1?1:multi;
				if( multi!=Global.m_scoreMultiFactor)
				{
					ui.scoreTimes = multi;
					Global.m_scoreMultiFactor = multi;
				}
			}
		}
	}
	public int carLife
	{
		// Lives live in the UI; the setter clamps them to [0, CAR_LIFE of the car], so a life
		// pickup at full lives does nothing.
		get {
			return ui.life;
		}
		set {
			value = value>Global.CAR_LIFE[Game.selectCar] ? Global.CAR_LIFE[Game.selectCar] : value<0?0:value;
			ui.life = value;
		}
	}
	static void GetCoin(Item item,bool destroyFlag = true)
	{
		// Adds 5 gold, then parents the coin to the main camera and tweens it over 0.5 s by (-10,
		// +15, +8) before disposing it.
		LocalDB.gold+=5;

		item.transform.parent = Camera.mainCamera.transform;
		Vector3 localPos = item.transform.localPosition;
		localPos.x -= 10f;
		localPos.y += 15f;
		localPos.z += 8f;
		item.transform.localPositionTo(0.5f,localPos,false).setOnCompleteHandler(
			(c)=>{
				item.Dispose();
		});
		// Removed at once so the flying coin cannot be collected again.
		scene.list_items.Remove(item);		
	}
	//===========================================================================moveAcc
	public Vector3 moveAcc//速度的变化
	{
		get
		{
			// Reloads the car's acceleration whenever the stored z is zero or negative.
			if( _moveAcc.z<=0 )
			{
				_moveAcc = Global.CAR_ACCS[Game.selectCar];
			}
			return _moveAcc;
		}
		set
		{
			_moveAcc = value;
		}
	}
	private static Vector3 _moveAcc;
	/// <summary>
	/// Enters BRAKE and greys out the brake control for 5 s.
	/// </summary>
	public void Brake()
	{
		curSpeedState = SPEED_STATE.BRAKE;
		ui.brakeEnabled = false;
		Invoke("EnableBrake",5);
	}
	void ResetSpeed()
	{
		// Invoked 3.5 s after braking drops below 30% of the start speed.
		curSpeedState = SPEED_STATE.NORMAL;
	}
	void EnableBrake()
	{
		ui.brakeEnabled = true;
	}
	private SPEED_STATE _curSpeedState;
	/// <summary>
	/// Write-only; reads use _curSpeedState. The run sound loops only in SPEED_UP and stops on any
	/// other change.
	/// </summary>
	public SPEED_STATE curSpeedState
	{
		set
		{
			if( _curSpeedState==value )
				return;
			
			_curSpeedState = value;
			if( value == SPEED_STATE.SPEED_UP )
				Facade.Instance.SendNotification((int)Global.NOTICE.NOTICE_AUDIO_PLAY_LOOP, Global.AU_GAME.run);
			else
				Facade.Instance.SendNotification((int)Global.NOTICE.NOTICE_AUDIO_STOP, Global.AU_GAME.run);
		}
	}
	//===========
	void GC()
	{
		Debug.Log("CALL GC");
		// Runs every 30 s after a 50 s delay, scheduled in FirstStart.
		SafeObjPool<GameObject>.GC();
	}
	void ShowCarGas(bool value = true)
	{
		// Turns the child objects gas1 and gas2 on or off when present.
		Transform gasobj = mycar_transform.FindChild("gas1");
		if(gasobj)
			gasobj.gameObject.active = value;
		
		gasobj = mycar_transform.FindChild("gas2");
		if(gasobj)
			gasobj.gameObject.active = value;
		
		isShowGas = value;
	}
	void Awake()
	{ 
		// Targets 60 frames per second and shows the top banner ad.
		Application.targetFrameRate = 60;
		ShowBanner();
	}
	void OnDestroy()
	{
		SetCarUnHiding();
		_instance = null;
	}
	/// <summary>
	/// Needs camera_initialPos set by FirstStart, since the camera offset is derived from it.
	/// </summary>
	void LoadMyCar()
	{
		SetCarUnHiding();
		if (mycar!=null)
			Destroy(mycar);
		
		selectCar = LocalDB.selectCar;
		maxSpeed = Global.MAX_CAR_SPEED[selectCar];
		
		GameObject prefab = Resources.Load("Car/MyCar"+selectCar) as GameObject;
		mycar = Instantiate(prefab) as GameObject;
		mycar.name = "mycar";
		
		mycar_transform = mycar.transform;
		mycar_collider = mycar.GetComponent<BoxCollider>();
		mycar_initialPos = mycar_transform.position;
		mycar_initEulerAngle = mycar_transform.localEulerAngles;
		mycar_initRotation = mycar_transform.rotation;
		// E.g. car at z 20 and camera at z -10 give a distance of 30 and an offset z of -30.
		camera_car_init_distance = mycar_initialPos.z - camera_initialPos.z;
		camera_initOffset = new Vector3(camera_initialPos.x,camera_initialPos.y,-camera_car_init_distance);
		camera_move = Vector3.zero;
	}
	public void InitGame()
	{
		camera_transform.position = camera_initialPos;
		camera_move = Vector3.zero;
		
		LoadMyCar();
		Vector3 startPos = mycar_initialPos;
		// Spawns the car one camera distance back, level with the camera, so the countdown drives
		// it forward into place.
		startPos.z += camera_initOffset.z;
		mycar_transform.position = startPos;
		
		ShowCarGas(false);

		curSpeedState = SPEED_STATE.NORMAL;
		ui.Reset(true);
		ui.StartGame();
		Global.m_gamePause = false;
		Global.maxNpcCarNum = 2;
		Global.m_score = 0;
		Global.m_distance = 0;
		
		scene.InitScene();
		
		_moveAcc = Global.CAR_ACCS[selectCar];
		carLife = Global.CAR_LIFE[selectCar];
		
		StartCountDown();
	}
	
	/// <summary>
	/// Entry point called by GameMediator.OnRegister; this component sits on the camera object.
	/// </summary>
	public void FirstStart()
	{
		_instance = this;
		camera_transform = gameObject.transform;
		camera_initialPos = camera_transform.position;
		
		ui = GameUI.instance;
		scene = GameScene.Instance;	
		InvokeRepeating("GC",50,30);
		
		alphaColor_shader = Shader.Find("iPhone/AlphaBlend_Color");
		alpha_shader = Shader.Find("iPhone/AlphaBlend");
		solid_shader = Shader.Find("iPhone/SolidTexture");
		
		police = new PoliceCar(policeCar);
		
		InitGame();
	}
	public void StartCountDown()
	{
		state = ST_COUNTDOWN;
		SetCarUnHiding();
		Facade.Instance.SendNotification( (int)Global.NOTICE.NOTICE_COUNTDOWN );
	}
	public void RestartGame()
	{
		// Tears down the scene and traffic before building a new game.
		Dispose();
		InitGame();
	}
	public void Dispose() 
	{
		scene.DestroyGameScene();
		Car.ClearActiveCars();
	}
	public void Reset()
	{
		// Clears traffic and items, removes the Rigidbody added during the crash, and keeps the
		// car's z while restoring x, y and rotation.
		Global.m_gamePause = false;
		
		curSpeedState = SPEED_STATE.NORMAL;
		ui.Reset(false);
		Global.m_gamePause = false;
		
		ShowCarGas(false);
		Car.ClearActiveCars();
		scene.ClearRoadItem();
		
		Rigidbody rigidbody = mycar.GetComponent<Rigidbody>();
		if( rigidbody!=null )
			Component.Destroy(rigidbody);
		
		mycar_transform.position = new Vector3( mycar_initialPos.x, mycar_initialPos.y, mycar_transform.position.z);
		mycar_transform.rotation = mycar_initRotation;
		state = ST_START;
	}
	public void StartGame()
	{
		state = ST_RUN;
		// Resets the clock read by UpdateTime and resumes all audio.
		game_start_time = Time.time;
		ui.StartGame();
		Facade.Instance.SendNotification( (int)Global.NOTICE.NOTICE_AUDIO_RESUMEALL );
	}
	public void Resume()
	{
		Global.m_gamePause = false;
		Time.timeScale = 1;
	}
	public void Pause()
	{
		Global.m_gamePause = true;
	}
	void OnApplicationFocus( bool value )
	{
		// Losing focus pauses the game; regaining it asks for the pause dialog.
		if( value )
		{
			Facade.Instance.SendNotification( (int)Global.NOTICE.NOTICE_SHOW_PAUSEDLG );
		}
		else {
			Pause();
		}
	}
	public int state
	{
		get
		{
			return _curState;
		}
		// Runs entry actions for the new state, then stores it.
		set
		{
			switch (value)
			{
			case ST_RUN:
				camera_move = Vector3.zero;
				break;
			case ST_START:
			case ST_COUNTDOWN:
			{
				Global.m_gamePause = false;
				// Catch-up phases start at half the start speed.
				_moveSpeed = Global.START_CAR_SPEED*0.5f;
			}
				break;
			case ST_DEMO:
				Global.m_gamePause = false;
				_moveSpeed = Global.START_CAR_SPEED;
				camera_move = Vector3.zero;
				break;
			case ST_RESET:
				Global.m_gamePause = false;
				_moveSpeed = Global.START_CAR_SPEED*0.6f;
				break;
			case ST_OVER://游戏结束
				Global.m_gamePause = true;
				curSpeedState = SPEED_STATE.NORMAL;
				_curState = -1;
				Facade.Instance.SendNotification( (int)Global.NOTICE.NOTICE_SHOW_GAMEOVER );
				break;
			// Plays the crash sound, drops speed to half the start speed and takes one life.
			case ST_AFTER_COLLIDE:
				Facade.Instance.SendNotification( (int)Global.NOTICE.NOTICE_AUDIO_PLAY, Global.AU_GAME.collision );
				speed_after_collide = 20;//使车减速
				scene.RemoveItemCollider();
				_moveSpeed = Global.START_CAR_SPEED*0.5f;
				carLife--;
				break;
			}
			_curState = value;
		}
	}
	
	public void ShowBanner()
	{
		HualeFacade.Instance.ShowAd(AD_MODE.AM_SELF,AD_POS.AP_TOP_BANNER);
	}
}
