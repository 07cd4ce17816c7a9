/*
 * Moves a CharacterController-driven character from keyboard, mouse and InputInterfaceManager
 * events, and chooses its animation; the character is an avatar, a unicorn or a robot, picked from
 * StaticSwitches in InitComponents. Update applies moveDirection, moveSpeed and verticalSpeed
 * through the controller, detects landing and integrates gravity. FixedUpdate reads input, turns
 * the body and builds moveDirection. It also handles sitting, rising or flying, and swimming, and
 * calls the Start* methods, which forward to whichever animation controller is present. Flight
 * switches gravity off once space has been held for TimeToGraviteZero seconds, and landing turns
 * it back on. speed, rotateSpeed and verticMagnitude stay zero until set_speed is called from
 * outside.
 */
using UnityEngine;
using System.Collections;

public class MAv_UniversalMove_01 : MonoBehaviour

{
	//What axes the camera looks around on
	public enum Axes{MouseXandY,MouseX,MouseY}
	
	// Autorisation ou non de voler...
	public bool activate_fly = true;
	
	/// <summary>
	/// Not assigned in this class, so it keeps the enum default MouseXandY and the mouse-look
	/// branch in FixedUpdate is always eligible.
	/// </summary>
	Axes Axis;	
	/// <summary>
	/// rotationX, rotationY and rotationZ are accumulated look angles, wrapped and clamped by
	/// Adjust360andClamp.
	/// </summary>
	float rotationX; 
	float rotationY; 
	float rotationZ;
	/// <summary>
	/// currentRotX and currentRotZ are reseeded each FixedUpdate from the body's yaw and roll
	/// before mouse deltas are added.
	/// </summary>
	float currentRotX;
	float currentRotZ;
	
	
	public float sensitivityX = 5F;
	public float sensitivityY = 5F;
	public float sensitivityZ = 5F;
	
	/// <summary>
	/// Limits used by Adjust360andClamp; the X range spans a full turn, so in practice only Y and Z
	/// are restricted.
	/// </summary>
	public float minimumX = -360F;
	public float maximumX = 360F;
	public float minimumY = -80F;
	public float maximumY = 80F;
	public float minimumZ = -60F;
	public float maximumZ = 60F;
	
	/// <summary>
	/// Multiplies Time.deltaTime in the Lerp toward camera yaw; at 3 with a 0.02 s step, each step
	/// closes about 6% of the remaining angle.
	/// </summary>
	public float rotationDampening = 3.0F;
	
	/// <summary>
	/// Rates at which the end of FixedUpdate eases pitch (X) and roll (Z) back to zero.
	/// </summary>
	public float smoothX = .5f;
	public float smoothZ = 1.0f;
			
	/// <summary>
	/// These three are written only by set_speed.
	/// </summary>
	float speed;
	float rotateSpeed;
	float verticMagnitude;
	
	
	/// <summary>
	/// Subtracted from verticalSpeed per second in Update while gravityField is on; GravityOff sets
	/// it to 0 and GravityOn sets it to 10.
	/// </summary>
	public float gravity = 0;
	
	/// <summary>
	/// When false, Update neither moves the controller nor checks the ground.
	/// </summary>
	public bool gravityField = true;
	
	/// <summary>
	/// Seconds that space must be held, counted in chrono, before GravityOff is triggered.
	/// </summary>
	public float TimeToGraviteZero = 0.5f;
	
	/// <summary>
	/// When true, FixedUpdate skips the sit, move, rise and turn input and the grounded walk
	/// animations.
	/// </summary>
	public  bool enterKey = false;
	
	/// <summary>
	/// When true, the grounded and airborne idle animations are not forced over whatever is already
	/// playing.
	/// </summary>
	public	bool externalAnims = false;

	/// <summary>
	/// World-space velocity built in FixedUpdate: its horizontal part comes from the Vertical axis
	/// and speed, its y part from the space and x keys.
	/// </summary>
	Vector3 moveDirection = Vector3.zero;
	
	
	/// <summary>
	/// releve is cleared on sitting and set again when space is released; space only starts flying
	/// from the ground while it is true. chrono holds the seconds space has been held.
	/// </summary>
	bool releve = true;
	bool mouvement = false;
	float chrono = 0;

// *********	
	public bool grounded;
	/// <summary>
	/// Edge flag that makes the landing actions in Update run once per touchdown instead of every
	/// frame.
	/// </summary>
	private bool grounded_on = false;
	/// <summary>
	/// Set when a walk or fly animation starts, so idle is triggered only once after movement stops
	/// and fly only once per airborne move.
	/// </summary>
	private bool move_on = false;

	private float moveSpeed = 0f;
	
	/// <summary>
	/// Vertical velocity used by Update. It is zeroed on the ground, reduced by gravity, and also
	/// overwritten by set_speed(float).
	/// </summary>
	public float verticalSpeed = 0.0f;
	private float horizontalSpeed = 0f;
	
	/// <summary>
	/// Carries only the main camera's yaw, so a rotation lerped toward it also pulls pitch and roll
	/// toward zero.
	/// </summary>
	private Quaternion  camRotation=Quaternion.identity; 
	private Quaternion playRotation=Quaternion.identity; 
	
	/// <summary>
	/// True while gravity is active. It keeps GravityOff from re-firing in FixedUpdate and tells
	/// Update to call GravityOn on landing.
	/// </summary>
	private bool  gravityDispo = true;

	/// <summary>
	/// These flags record which input moved the character this step; FixedUpdate's animation
	/// section reads them.
	/// </summary>
	public bool makingWayByArrows = false;
	public bool makingWayByMouse = false;
	
	private bool amISat = false;

	//avatar or not avatar...
	public bool humanoid = true;
	
	GameObject controlableVessel;
	
	GameObject controlableRobot;
	
	/// <summary>
	/// Y value given to the WaterTrig box collider's center while swimming or idling in the air.
	/// </summary>
	public float swimColl_Y = -0.0151f;
	
	/// <summary>
	/// Reported by is_deplacementvertical; it is true in steps where a rise or descend key was
	/// held.
	/// </summary>
	bool depl_vertic = false;	// au dessu ou en dessous, ne pas croiser
	bool alreadyjumped = false;
	
	/// <summary>
	/// Lets CheckPlayerType run only once, on the first Update.
	/// </summary>
	bool avatarTypeDone = false;

	/// <summary>
	/// Speed thresholds that get_speed_state uses to cap the animation speed per gear.
	/// </summary>
	string last_anim = string.Empty;
	float anim_walk_speed = 0.1f;
	float anim_jog_speed = 0.4f;
	float anim_run_speed = 0.7f;
	
	float anim_unicorn_walk_speed = 0.1f;
	float anim_unicorn_run_speed = 0.4f;
	float anim_unicorn_galop_speed = 0.7f;
	
	/// <summary>
	/// Controller that gets moved; InitComponents replaces it with the unicorn's, the robot's or
	/// this object's controller.
	/// </summary>
	CharacterController controllerplayer;
	
	AvatarAnimController avatar_anim_ctrler;
	UnicornAnimController unicorn_anim_ctrler;
	RobotAnimController robot_anim_ctrler;
	
	/// <summary>
	/// Transform that is rotated and whose forward drives movement; while it is null, FixedUpdate
	/// calls InitComponents again.
	/// </summary>
	Transform body;
	
	public bool unicorn = false;
	public bool drivingVessel = false;
	
	public bool drivingShuttle = false;
	
	public bool drivingVehicle = false;
	
	public bool drivingRobot = false;
	
	public bool drivingUnicorn = false;
	
	GameObject waterVolume;
	BoxCollider swimCollider;
	
	Vector3 movement;			// vecteur translation à ajouter à la position
	
	InputInterfaceManager inputcontroller;
	
	Vitesse script_vitesse;
	float vitesse = 0f;
	float hauteur = 0f;
	
	void Awake ()
	{
	
	}

	// Use this for initialization
	void Start ()
	{
		// All lookups live in InitComponents so FixedUpdate can repeat them while body is still
		// null.
		InitComponents();
	}
	
	/// <summary>
	/// Objects tagged Player and GlobalInterfaceController must exist, or the GetComponent calls on
	/// them throw a NullReferenceException.
	/// </summary>
	public void InitComponents(){
		
		GameObject OwnerGameObject = GameObject.FindGameObjectWithTag("Player");

		inputcontroller = GameObject.FindGameObjectWithTag("GlobalInterfaceController").GetComponent<InputInterfaceManager>();
		
		controllerplayer = OwnerGameObject.GetComponent<CharacterController>();

		controlableVessel = GameObject.FindGameObjectWithTag( DB_FlyShipCentralCommand.tag_vessel_in_translation );
		
		controlableRobot = GameObject.FindGameObjectWithTag("myRobot");
		avatar_anim_ctrler = OwnerGameObject.GetComponentInChildren<AvatarAnimController>();
		
		script_vitesse = OwnerGameObject.GetComponent<Vitesse>();
		
		// Unicorn mode applies only when this object itself is tagged myUnicorn; otherwise body
		// stays unset and FixedUpdate retries this method on its next step.
		if (StaticSwitches.LinkedToUnicorn) {
			GameObject controlableUnicorn = null;
			if (this.transform.gameObject.tag.Equals("myUnicorn")) {
				controlableUnicorn = this.transform.gameObject;
			}
			if (controlableUnicorn != null) {
				humanoid = false;
				unicorn = true;
				drivingUnicorn = true;
				controllerplayer = controlableUnicorn.GetComponent<CharacterController>();
				unicorn_anim_ctrler = this.GetComponent<UnicornAnimController>();
				body = controlableUnicorn.transform;
			}
			
			
			
		}
		else if (StaticSwitches.LinkedToRobot){
			
			// The robot is used when an object tagged myRobot exists; if none exists, this
			// object's transform is rotated but the Player's controller is the one moved.
			if(controlableRobot != null){
				humanoid = true;
				drivingRobot = true;
				controllerplayer = controlableRobot.GetComponent<CharacterController>();
				robot_anim_ctrler = this.GetComponent<RobotAnimController>();
				
				body = controlableRobot.transform;
			}
			else
			{
				body = this.transform;
				Debug.Log("je n'ai pas trouve le controlableRobot, et body = "+body);
			}
		}
		else
		{	
			controllerplayer = this.GetComponent<CharacterController>();
			
			body = this.transform;
			
		}
		
		// Starts in the walking gear and out of water, which selects walk over run in FixedUpdate.
		StaticSwitches.walking = true;
		StaticSwitches.swimming = false;
	}
	
	void Update ()
	{
		// Retried every frame until a child AvatarAnimController is found.
		if (avatar_anim_ctrler == null) avatar_anim_ctrler = this.GetComponentInChildren<AvatarAnimController>();
		
		if (!avatarTypeDone) CheckPlayerType();
		
		// Recomputed each frame: the character counts as driving when the shuttle flag is set or
		// the translating vessel is parented under this transform.
		if (drivingShuttle || (controlableVessel != null && controlableVessel.transform.IsChildOf(this.transform) ))
		{
			drivingVessel = true;
		}
		else{
			drivingVessel = false;
		}

		
		// Example: moveSpeed 0 and verticalSpeed -2 give (0,-2,0) times deltaTime; horizontal
		// travel from input is applied separately in FixedUpdate.
		movement = (moveDirection * moveSpeed) + new Vector3(0f, verticalSpeed, 0f);
		movement *= Time.deltaTime;
		
		if (gravityField) {
			controllerplayer.Move (movement);
			
			grounded = isGrounded();
			// Runs once per touchdown: it clears swimming, restores gravity if flying had removed
			// it, and plays idle.
			if (grounded){ 
				if (!grounded_on){
						StaticSwitches.swimming = false;
	
							if (!gravityDispo){
								GravityOn();
							}
							StartIdle();
						grounded_on = true;
				}
				// Zeroing here and then subtracting gravity leaves -gravity*deltaTime for the next
				// frame, a small downward push that keeps the controller in ground contact.
				verticalSpeed = 0f;
			}
			else{
				grounded_on = false;
			}
				
			verticalSpeed -= gravity * Time.deltaTime;
		

		}
		else{
			
			
			// With gravity off, the character is treated as airborne, which keeps FixedUpdate in
			// its fly or swim animation branch.
			grounded_on = false;
			grounded = false;
		}

	}
	

	/// <summary>
	/// The robot uses the controller's collision flags from its last Move; other modes cast a
	/// 0.25-unit ray down from this object's position, not from body.
	/// </summary>
	bool isGrounded() {
		RaycastHit hit;
		if (drivingRobot){
			CollisionFlags collisionFlags = controllerplayer.collisionFlags;
			if ((collisionFlags & CollisionFlags.Below) != 0){
				return true;
			} 
			else{
				return false;
			}
		}else{
			if(Physics.Raycast(transform.position, -Vector3.up, out hit, 0.25f)){
				return true;
			}
			else{
				return false;
			}
		}
	}
	
	IEnumerator JustWait(float waitTime){
        yield return new WaitForSeconds(waitTime);
	}
	
	/// <summary>
	/// Sets humanoid from whether any descendant, including inactive ones, is named LocalPlayer;
	/// this overrides the value chosen in InitComponents.
	/// </summary>
	void CheckPlayerType()
	{
		GameObject localPlayerPos;
		
		localPlayerPos = FindInChildren(this.transform.gameObject, "LocalPlayer");
		
		if (localPlayerPos == null)
		{
			humanoid = false;
			avatarTypeDone = true;//find other type of avatar
		}
		else{
			humanoid = true;
			avatarTypeDone = true;
		}
	}
	
	// Management of Keyboard and Mouse inputs, and their conversion for Objects Movements. 
	void FixedUpdate ()
	{		
		if (body == null) InitComponents();
		
		
		
		// Init rotation values
		currentRotX = body.rotation.eulerAngles.y;
		// Euler angles are reread every step so the mouse deltas below start from the body's real
		// orientation.
		currentRotZ = body.rotation.eulerAngles.z;

		
		// Holding the right button alone eases the body's yaw toward the camera's yaw.
		if(Input.GetMouseButton(1)){
		      
				camRotation= Quaternion.Euler(0, Camera.main.transform.eulerAngles.y,0);
				
				playRotation = Quaternion.Lerp(body.rotation, camRotation, Time.deltaTime * rotationDampening);
				
				body.rotation = playRotation;
				
			
		}

		// avatar sits or not
		if (!enterKey) {
			
			// Sitting needs a grounded, standing humanoid; holding right shift suppresses it.
			if (humanoid && grounded && !amISat) {
				
				// sitting position
				 if (Input.GetKeyDown("x") || inputcontroller.GetEventKeyDown("x")) {				
				 	
					if (!Input.GetKey("right shift")){
						externalAnims = false;
						StartLotus();
						amISat = true;
						releve = false;
					}
				}
			}
			
		
						
			
			// Holding both buttons turns the body with the mouse. KeyLookAround resets it to pure
			// yaw, pitch and roll are added only in the air, and the camera-yaw Lerp then partly
			// overrides the result.
			if (Input.GetMouseButton(0) && Input.GetMouseButton(1)) {
				if (Axis == Axes.MouseXandY) {
					
					currentRotX += Input.GetAxis("Mouse X") * sensitivityX;
					rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
					currentRotZ += Input.GetAxis("Mouse X") * -sensitivityZ;
					
					Adjust360andClamp();
					
					KeyLookAround();
					if (!grounded)KeyLookUp();
					if (!grounded)KeyLookRoll();
							
					
					camRotation= Quaternion.Euler(0, Camera.main.transform.eulerAngles.y,0);
					
					playRotation = Quaternion.Lerp(body.transform.rotation, camRotation, Time.deltaTime * rotationDampening);
					
					body.transform.rotation = playRotation;
					
					// Mouse driving counts as full forward input, and get_speed_state then caps it
					// by the current gear.
					vitesse = get_speed_state(1f);
				}
			}
			else {
				currentRotX -= Mathf.Lerp(rotationX, 0f, Time.deltaTime * sensitivityX);
				rotationY -= Mathf.Lerp(rotationY, 0f, Time.deltaTime * sensitivityY);
				currentRotZ -= Mathf.Lerp(rotationZ, 0f, Time.deltaTime * sensitivityZ);
				
				
				// Keyboard driving uses the raw Vertical axis, so the animation speed follows how
				// far the key or stick is pushed.
				vitesse = get_speed_state(Input.GetAxis("Vertical"));

			}
			
			// Example: axis 1, speed 4 and the body facing world +X give moveDirection (4,0,0).
			moveDirection = new Vector3 (0, 0, Input.GetAxis("Vertical"));
			moveDirection = body.TransformDirection(moveDirection);
			moveDirection *= speed;
			
			if (Mathf.Abs(Input.GetAxis("Vertical")) > 0.1)	// évite le rebouclage si un petit mouvement souris
			{
				makingWayByArrows = true;
				makingWayByMouse = false;
				
				// Moving forward stands a seated avatar back up.
				if (amISat){
					StartIdle();
					externalAnims = false;
					amISat = false;
				}
			}
			else
			{
				makingWayByArrows = false;
			}
			
			// Mouse driving adds its own Move along the body's forward at speed, separate from
			// moveDirection.
			if (Input.GetMouseButton(0) && Input.GetMouseButton(1)) {
				// Déplacement souris
				
				amISat = false;
				
				Vector3 directionSamisacre = new Vector3(0f, 0f, 1f);
				directionSamisacre = body.TransformDirection(directionSamisacre);
				directionSamisacre *= speed;

				controllerplayer.Move(directionSamisacre * Time.deltaTime);
	
				makingWayByArrows = false;
				makingWayByMouse = true;
			}
			else
			{
				makingWayByMouse = false;
			}

			// STAND UP and Fly UP
			if (Input.GetKey("space") || inputcontroller.GetEventKey("space") || Input.GetKey(KeyCode.KeypadMultiply)) 	// On saute ou s'envole
			{
				
				// On the ground, space first stands a seated avatar up; otherwise, if releve is
				// set, it starts fly idle and rises. In the air it keeps rising, and chrono counts
				// the hold time.
				if (grounded){
					if (amISat) {
						StartIdle();
						amISat = false;
					} else if (releve) {
						StartFlyIdle();
						moveDirection.y = verticMagnitude;
						chrono += 1 * Time.deltaTime;
					}
				} else {
					moveDirection.y = verticMagnitude;
					chrono += 1 * Time.deltaTime;
				}
				depl_vertic = true;
			}
			
			// On se baisse et on couvre
			else if (Input.GetKey("x") || inputcontroller.GetEventKey("x") || Input.GetKey(KeyCode.KeypadDivide)) 	{
				// Descends at the climb speed; the same x key also triggers sitting above when
				// grounded.
				moveDirection.y = -verticMagnitude;
				depl_vertic = true;
			}
			else depl_vertic = false;
			
			// Turns by rotateSpeed degrees per unit of Horizontal axis per step, not scaled by
			// time.
			body.Rotate(0, Input.GetAxis ("Horizontal") * rotateSpeed, 0);
			
			
			
			// Releasing space, or a z event, resets the hold timer and allows the next takeoff
			// from the ground.
			if (Input.GetKeyUp("space") || inputcontroller.GetEventKey("z")) {
				if (!releve){
					releve = true;
				}
				chrono = 0;
			}
			
		}

		
		
		// AVATAR ANIMS
		if (!drivingVessel && !amISat && !drivingShuttle) {
			
			// On the ground, movement plays walk or run depending on StaticSwitches.walking;
			// stopping plays idle once, via move_on, unless externalAnims is set.
			if (grounded) {
				
				if ((makingWayByArrows || makingWayByMouse) && !enterKey) {
						
						externalAnims = false;
						move_on = true;
						if (StaticSwitches.walking)	{
							StartWalk();
						} else {
							StartRun();
						}
						
				}
				else
				{
					if (!externalAnims) {
						if (move_on) {
							StartIdle();
							move_on = false;
						}
					}
				}
			}
		 	// AVATAR JUMP
			else {
				
				// Airborne with movement, the character swims if the swimming flag is set;
				// otherwise fly starts once per move_on cycle.
				if (makingWayByArrows || makingWayByMouse){
					
					move_on = true;
					externalAnims = false;
					
					// Swimming
					if(StaticSwitches.swimming){
						// An object tagged WaterTrig must exist while swimming, since its collider
						// is read here.
						waterVolume = GameObject.FindGameObjectWithTag("WaterTrig");
						swimCollider = waterVolume.GetComponent<Collider>() as BoxCollider;
						
						if (swimCollider != null){
							swimCollider.center = new Vector3(0f, swimColl_Y, 0f);
							
							StartSwim();
						}
					}
					//Flying
					else if (move_on){
						StartFly();
						move_on = false;
					}
					
				}
				else if (!externalAnims){
					// Swimming
					if(StaticSwitches.swimming){
						waterVolume = GameObject.FindGameObjectWithTag("WaterTrig");
						swimCollider = waterVolume.GetComponent<Collider>() as BoxCollider;
						
						if (swimCollider != null){
							swimCollider.center = new Vector3(0f, swimColl_Y, 0f);
							
							StartSwimIdle();
						}
						
					}
					//Flying
					else{
						
						// Ajout Empech d'Idle Salto apres aterrissage
						if (swimCollider != null){
						swimCollider.center = new Vector3(0f, swimColl_Y, 0f);
						}
						
						StartFlyIdle();

					}
				}
			}
		}
		
		// Example: with TimeToGraviteZero 0.5 and 0.02 s steps, about 25 steps of holding space
		// switch gravity off.
		if (chrono >= TimeToGraviteZero && gravityDispo && activate_fly) {
			GravityOff();
		}

		// Touching the ground outside a vessel turns gravityField back on, so Update resumes Move
		// and its landing checks.
		if (isGrounded() && !drivingVessel){
			gravityField = true;
		}
		
		// The keyboard and vertical motion in moveDirection is applied here at the physics step,
		// in addition to Update's gravity-driven Move.
		controllerplayer.Move(moveDirection * Time.deltaTime);
		
		if (!enterKey){
			body.Rotate(0, Input.GetAxis ("Horizontal") * rotateSpeed, 0);
		}
		// find out current rotation of player body
		// Lerp rotation of each axis to 0 -> lose 3D rotation / No roll/twist
		float pitch = Mathf.LerpAngle(body.eulerAngles.x, 0.0f, Time.deltaTime * smoothX);
		// LerpAngle takes the short way around, so a roll of 350 degrees eases toward 360 rather
		// than back through 180.
		float roll = Mathf.LerpAngle(body.eulerAngles.z, 0.0f, Time.deltaTime * smoothZ);
		// assing rotation to player
		body.eulerAngles = new Vector3(pitch, body.eulerAngles.y, roll);
		
	}
	
	
	public bool is_deplacementvertical()
	{
		return depl_vertic;
	}
	
	//Looking around
	void KeyLookAround ()
	{
		Adjust360andClamp();
		// KeyLookAround replaces the local rotation with pure yaw; KeyLookUp and KeyLookRoll
		// multiply onto it, so they must run after it.
		body.localRotation = Quaternion.AngleAxis(currentRotX, Vector3.up);
	}
	
	//Looking up
	void KeyLookUp ()
	{
		Adjust360andClamp();
		body.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left); 

	}
	
	//Looking Roll
	void KeyLookRoll ()
	{
		Adjust360andClamp();
		body.localRotation *= Quaternion.AngleAxis(currentRotZ, Vector3.forward);
	}
	
	//Called by KeyLookAround, KeyLookUp and KeyLookRoll
	void Adjust360andClamp ()
	{		
		//Make some stability
		if (rotationX < -360f) {
			rotationX += 360f;
		}
		else if (rotationX > 360f) {
			rotationX -= 360f;
		}
		
		// Example: rotationY 100 is within one turn, so it is clamped to 80; rotationZ -400 wraps
		// to -40 and stays within -60 to 60.
		if (rotationY < -360f) {
			rotationY += 360f;
		}
		else if (rotationY > 360f) {
			rotationY -= 360f;
		}
		
		
		if (rotationZ < -360f) {
			rotationZ += 360f;
		}
		else if (rotationZ > 360f) {
			rotationZ -= 360f;
		}
		
		
		//Reset Clamps
		rotationX = Mathf.Clamp(rotationX, minimumX, maximumX);
		rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
		rotationZ = Mathf.Clamp(rotationZ, minimumZ, maximumZ);

	}
	
	//Force no Gravity, by passing gravity stage
	public void GravityOff()
	{
		// Clearing gravityField stops Update's Move and gravity entirely until FixedUpdate detects
		// ground again.
		gravityDispo = false;
		gravityField = false;
		
		gravity = 0;

	}

	public void GravityOn()
	{
		gravityDispo = true;
		// Restores a fixed value of 10 whatever the inspector held; gravityField itself is turned
		// back on by FixedUpdate's ground check.
		gravity = 10;
	}
	
	// *****************************************************************************
	
	public void StartIdle()
	{
		// Dispatch order is robot, then unicorn, then avatar, and nothing plays for non-humanoids
		// or while driving a vessel; the other Start* methods follow the same pattern.
		if(humanoid && !drivingVessel)
		{
			JustWait(0.01f);
			
			if(StaticSwitches.LinkedToRobot)
			{
				if (robot_anim_ctrler){
					robot_anim_ctrler.Idle_robot();
				}
			}
			else if(StaticSwitches.LinkedToUnicorn){
				if (unicorn_anim_ctrler){
					unicorn_anim_ctrler.walk_idle_unicorn();
				}
			}
			else if (avatar_anim_ctrler){
				avatar_anim_ctrler.walk_idle_avatar();
			}

		}
	}
	
	// v0.4.0 - modif appel vitesse
	private float get_speed_state(float speed){
		
		// Robots get the input unchanged. Otherwise gear 1 caps speed at the jog or run threshold
		// and gear 2 at the gallop or run threshold. Example: a grounded avatar in gear 1 with
		// input 1.0 gets 0.1, with 0.3 keeps 0.3; in gear 2, 0.8 becomes 0.4.
		if (StaticSwitches.LinkedToRobot) return speed;
		
		if (StaticSwitches.LinkedToUnicorn)
		{
			if (script_vitesse.is_vitesse_f1())
			{
				float vit;
				
				if (speed >= anim_unicorn_run_speed) vit = anim_unicorn_walk_speed;
				else  vit = speed;
				
				return vit;
			}
			else if (script_vitesse.is_vitesse_f2())
			{
				float vit;
				
				if (speed >= anim_unicorn_galop_speed) vit = anim_unicorn_run_speed;
				
				else vit = speed;
				
				
				return vit;
			}

			return speed;
		}
		
		
		if (grounded)
		{
			if (script_vitesse.is_vitesse_f1())
			{
				float vit;
				
				if (speed >= anim_jog_speed) vit = anim_walk_speed;
				else  vit = speed;
				
				return vit;
			}
			else if (script_vitesse.is_vitesse_f2())
			{
				float vit;
				
				if (speed >= anim_run_speed) vit = anim_jog_speed;
				
				else vit = speed;
				
				
				return vit;
			}
			else{
				return speed;
			}
			
		}
		else
		{
			return speed;
		}
	}
	
	
	private void move_avatar(){
		
		if(humanoid && !drivingVessel)
		{
			// Zero speed plays idle; any other value plays the walk animation at vitesse.
			if (vitesse == 0f)
			{
				StartIdle();
			}
			else if(StaticSwitches.LinkedToRobot){
				if(robot_anim_ctrler != null){
					robot_anim_ctrler.Walk_robot();
				}
			}
			else if (StaticSwitches.LinkedToUnicorn)
			{
				if (unicorn_anim_ctrler != null)
				{
					unicorn_anim_ctrler.walk_unicorn(vitesse);
				}
			}
			else if (avatar_anim_ctrler){
				avatar_anim_ctrler.walk_avatar(vitesse);
			}
				
		}
	}
	
	private void StartWalk() {
		if(humanoid && !drivingVessel)
		{
			JustWait(0.01f);
			if(StaticSwitches.LinkedToRobot)
			{
				if (robot_anim_ctrler){
					robot_anim_ctrler.Walk_robot();
				}
			}
			else if (StaticSwitches.LinkedToUnicorn)
			{
				if (unicorn_anim_ctrler){
					unicorn_anim_ctrler.walk_unicorn(vitesse);
				}
			}
			else if (avatar_anim_ctrler){
				avatar_anim_ctrler.walk_avatar(vitesse);
			}
		}
	}
	
	private void StartRun() {
		// Only the robot has a distinct run; the unicorn and the avatar reuse their walk
		// animations at vitesse.
		if(humanoid && !drivingVessel)
		{
			JustWait(0.01f);
			
			if(StaticSwitches.LinkedToRobot)
			{
				if (robot_anim_ctrler){
					robot_anim_ctrler.Run_robot();
				}
			}
			else if (StaticSwitches.LinkedToUnicorn)
			{
				if (unicorn_anim_ctrler != null)
				{
					unicorn_anim_ctrler.walk_unicorn(vitesse);
				}
			}
			else if (avatar_anim_ctrler){
				avatar_anim_ctrler.walk_avatar(vitesse);
			}	
		}
	}
	
	private void StartFly()
	{
		if(humanoid && !drivingVessel)
		{
			JustWait(0.01f);
			
			if(StaticSwitches.LinkedToRobot)
			{
				if (robot_anim_ctrler){
					robot_anim_ctrler.Fly_robot();
				}
			}
			else if (StaticSwitches.LinkedToUnicorn)
			{
				if (unicorn_anim_ctrler != null)
				{
					unicorn_anim_ctrler.walk_unicorn(vitesse);
				}
			}
			else if (activate_fly){
				if (avatar_anim_ctrler){
					avatar_anim_ctrler.fly_avatar(vitesse);
				}
			}
			else{
				if (avatar_anim_ctrler){
					avatar_anim_ctrler.fly_idle_avatar();
				}
			}
		}
	}
		
	public void StartFlyIdle()
	{
		if(humanoid && !drivingVessel)
		{
			JustWait(0.1f);
			
			if(StaticSwitches.LinkedToRobot)
			{
				if (robot_anim_ctrler){
					robot_anim_ctrler.FlyIdle_robot();
				}
			}
			else if (StaticSwitches.LinkedToUnicorn)
			{
				if (unicorn_anim_ctrler != null)
				{
					unicorn_anim_ctrler.walk_idle_unicorn();
				}
			}
			else if (avatar_anim_ctrler){
				avatar_anim_ctrler.fly_idle_avatar();
			}

			// Removing gravity here means that merely idling in the air or taking off keeps the
			// character aloft.
			if (activate_fly) 
			{
				GravityOff();
			}
		}
	}
	
	private void StartLotus(){
		
		if(humanoid && !drivingVessel)
		{
			JustWait(0.01f);
			
			// There is no unicorn branch, so in unicorn mode this falls through to the avatar
			// controller.
			if(StaticSwitches.LinkedToRobot)
			{
				if (robot_anim_ctrler){
					robot_anim_ctrler.Lotus_robot();
				}
			}
			else if (avatar_anim_ctrler){
				avatar_anim_ctrler.sit_down_avatar();
			}
		}
	}
	
	public void start_stop_Obe(){
		// Public entry point that refreshes the avatar animation reference.
		update_script_anim_avatar();
	}
	/**
 * With local Avatar, references to this script change from time to time
 */
	private void update_script_anim_avatar(){

		avatar_anim_ctrler = this.GetComponentInChildren<AvatarAnimController>();

	}
	
	private void StartSwim(){
		
		if(humanoid && !drivingVessel)
		{
			JustWait(0.01f);
			
			if(StaticSwitches.LinkedToRobot)
			{
				if (robot_anim_ctrler){
					robot_anim_ctrler.Swim_robot();
				}
			}
			else if (avatar_anim_ctrler){
				avatar_anim_ctrler.swim_avatar();
			}
		}
	}
	
	void StartSwimIdle(){
				
		if(humanoid && !drivingVessel)
		{
			JustWait(0.01f);
			
			if(StaticSwitches.LinkedToRobot)
			{
				if (robot_anim_ctrler){
					robot_anim_ctrler.SwimIdle_robot();
				}
			}
			else if (avatar_anim_ctrler){
				avatar_anim_ctrler.swim_idle_avatar();
			}
		}
	}
	// **********************************

	
	
	
	public void set_vitesse(int sp){
		
		// Gears 1 to 5 map to the Vitesse methods; any other value, for example 7, falls back to
		// gear 1.
		switch (sp){
		  case 1:
		  	script_vitesse.vitesse_f1();
		    break;
			case 2:
		  	script_vitesse.vitesse_f2();
		    break;
			case 3:
		  	script_vitesse.vitesse_f3();
		    break;
			case 4:
		  	script_vitesse.vitesse_f4();
		    break;
			case 5:
		  	script_vitesse.vitesse_f5();
		    break;
		    default:
		  	script_vitesse.vitesse_f1();
		    break;
		}
	}

	public void set_speed (float sp) {
		// Also overwrites verticalSpeed, which Update applies as vertical velocity.
		speed = sp;
		verticalSpeed = sp;
	}
	//*************
	public void set_speed (float sp,float rotateSp,float verticMag) {
		// Only setter for the turn rate and the rise and descend speed used in FixedUpdate.
		speed = sp;
		rotateSpeed = rotateSp;	
		verticMagnitude = verticMag;	
	}
	
	public static GameObject FindInChildren(GameObject gameObject, string name){
        // Includes the object itself and inactive children, and returns the first exact name match
        // or null.
        foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true)) {
            if (t.name == name) {
                return t.gameObject;
            }
        }
     
        return null;
	}

}
