/*
 * Runs every placed level object through one behaviour. The object data fetched in Start by the
 * object's four-character name sets flags, and those flags decide what the object does. Start
 * caches the scene managers, picks edit or play mode from the game manager, and builds joints,
 * motors, colliders and target positions for the flagged kinds. In play mode Update then moves
 * doors, plungers, movers, platforms, turners, lasers, the player wheel and portal copies each
 * frame. Switches, triggers and sensors reach their linked objects through operatorScript and flip
 * those objects' shared activated flag. DefineOperator must fill operatorScript before a play-mode
 * Start, because movers and platforms read their targets from it there.
 */
using UnityEngine;
using System;
using System.Linq;
using LitJson;

public class dynamicStd : MonoBehaviour {
	/// <summary>
	/// Set by OnMouseDrag on the dragged object; every other tagged object is cleared through
	/// DeSelect.
	/// </summary>
	public bool selected;
	/// <summary>
	/// Layers that the laser raycast in Update can hit.
	/// </summary>
	public LayerMask layerMask;
	private GameData gD;
	//scripts
	private gameManager gameManagerScript;
	private btnManager btnManagerScript;
	private gameCameraObject gameCameraObjectScript;
	private playerBtn btnUseScript;
	//rigidbody
	private Rigidbody rB;
	//renderer
	private Renderer rend;
	private Color rendCol;
	/// <summary>
	/// Alpha of a mover target's pulsing material. It starts at 0.2 and then stays between 0 and
	/// 0.1, and rendDir says which way it is heading.
	/// </summary>
	private float rendAlpha;
	private string rendDir;
	//collider
	private bool freezeZ;
	private float freezeTime;
	private Collider coll;
	//animations
	private Animation aN;
	private float interval;
	//mover object
	private ConfigurableJoint cJ;
	/// <summary>
	/// World position of a mover or platform when play starts; the joint anchor is always computed
	/// as an offset from it.
	/// </summary>
	private Vector3 startPos;
	private float distCovered;
	/// <summary>
	/// Distance from start to target, used as the denominator of the lerp fraction in Update.
	/// </summary>
	private float journeyLength;
	//level data
	private string mode = "edit";
	private string bodyType;
	//movers
	private Vector3 from;
	private Vector3 to;
	/// <summary>
	/// Which end a mover, platform, door or plunger last reached, "from" or "to". Movers and
	/// platforms use it to pick the direction of their next leg.
	/// </summary>
	private string pos = "from";
	/// <summary>
	/// Shared on/off state that switches, triggers, sensors and portal lasers set on this object;
	/// each object kind reads it in Update.
	/// </summary>
	private bool activated;
	private bool animating;
	//turner and player wheel
	private HingeJoint hinge;
	private JointMotor motor;
	private string motorDir = "none";
	/// <summary>
	/// Force of the player wheel motor, ramped up while a direction is held.
	/// </summary>
	private float motorTorque;
	//lazer and laser enabled door
	private dynamicStd[] operatorScript = new dynamicStd[20];
	//Dynamic object
	public oDat objData;
	////Portals
	private float laserGap = 0.1f;
	/// <summary>
	/// True while a copy of an object entering this portal sits at the paired portal and Update is
	/// moving it.
	/// </summary>
	public bool portalActive;
	private GameObject portalInputObj;
	private Rigidbody portalInputRb;
	private dynamicStd portalInputScript;
	/// <summary>
	/// Velocity of the entering object at the moment it entered; the exit uses whichever is larger,
	/// this or the current velocity.
	/// </summary>
	private Vector3 portalInputVel;
	private Vector3 portalInputVec;
	/// <summary>
	/// Distance from the entering object to this portal's bounds when it entered. The copy must get
	/// farther than this from the paired portal before the pass ends.
	/// </summary>
	private double portalInputDist;
	private GameObject portalOutputObj;
	private Rigidbody portalOutputRb;
	private Collider portalOutputColl;
	private double portalOutputDist;
	//drag and drop
	private Vector3 mouseOffset;
	public GameObject masterObj;
	//lasers
	public LineRenderer laser;
	public dynamicStd portalLaserOtherScript;
	public bool portalLaserOtherEnabled;
	public CapsuleCollider capsule;
	//magic
	private bool magicRed;
	private bool magicBlue;
	private bool magicGreen;
	//Scread
	private bool[] scread = new bool[10];
	//Scaling
	private float xScale = 0.1f;
	private float yScale = 0.1f;
	//Part
	private float partRot;
	//lasers
	public dynamicStd[] lasers;
	/// <summary>
	/// Number of colliders now inside a trigger; its operators are deactivated only when it falls
	/// back to zero.
	/// </summary>
	private int triggerCount;
	//flags
	private bool sfxActivated;
    void Start() {
    	// Each object builds its own GameData on the saved JSON file; sensors use it to save level
    	// and checkpoint state.
    	gD = new GameData(Application.persistentDataPath + "/gD.json");
    	//Enable usage and selection of objects in the create, and init level
    	transform.name = transform.name.Substring(0,4);
    	//movers and turners
    	from = transform.position;
    	//get components
    	rB = GetComponent<Rigidbody>();
    	coll = GetComponent<Collider>();
    	
    	// These lookups need scene objects with exactly these names, or the GetComponent calls
    	// have nothing to read.
    	GameObject btnManagerObj = GameObject.Find("GameCanvas");
    	btnManagerScript = (btnManager) btnManagerObj.GetComponent(typeof(btnManager));
    	
    	GameObject gameManagerObj = GameObject.Find("_Manager");
    	gameManagerScript = (gameManager) gameManagerObj.GetComponent(typeof(gameManager));
    	
    	GameObject gameCameraObjectObj = GameObject.Find("GameCameraObject");
    	gameCameraObjectScript = (gameCameraObject) gameCameraObjectObj.GetComponent(typeof(gameCameraObject));
    	
    	GameObject btnUseObj = GameObject.Find("BtnUse");
    	btnUseScript = (playerBtn) btnUseObj.GetComponent(typeof(playerBtn));
    	
    	//Game Objects
    	objData = gameManagerScript.getObjData(transform.name);
    	tag = objData.tag;
    	//get body type
    	if (rB.isKinematic) {
    		bodyType = "static";
    	} else {
    		bodyType = "dynamic";	
    	}
		if (gameManagerScript.playMode) {
	    	//body rigidbody
	    	if (bodyType == "dynamic") {
	    		rB.isKinematic = false;
	    	}
			mode = "play";
		} else {
	    	//body rigidbody
	    	if (bodyType == "dynamic") {
	    		rB.isKinematic = true;
	    	}
			mode = "edit";
		}
		//player wheel
		if (objData.isPlayerWheel) {
			//set up hinge
			hinge = GetComponent<HingeJoint>();
			//motor
			motor = hinge.motor;
			motor.force = 0.04f;
			motor.targetVelocity = 0f;
			motor.freeSpin = true;
			hinge.motor = motor;
			//hinge
			hinge.useMotor = true;
		}
    	//positions for movers and turners doors, platforms ect.
    	if (objData.isDoor || objData.isMagicDoor) {
    		// Doors open 0.4 units upward and plungers sink 0.01 units; to holds that end point.
    		DefineTranslation(new Vector3((transform.position.x), (transform.position.y+0.4f), (transform.position.z)));
    	}
    	if (objData.isPlunger) {
    		DefineTranslation(new Vector3((transform.position.x), (transform.position.y-0.01f), (transform.position.z)));
    	}
    	// Movers and platforms get a joint only in play mode, and Update moves them only in play
    	// mode.
    	if (objData.isMover || objData.isPlatform) {
	    	if (mode == "play") {
    			startPos = transform.position;
	    		// With automatic configuration off, connectedAnchor is a fixed world point the
	    		// body is held at, so Update moves the body by moving that point.
	    		cJ = gameObject.AddComponent(typeof(ConfigurableJoint)) as ConfigurableJoint;
				cJ.anchor = Vector3.zero;
				cJ.axis = Vector3.zero;
				cJ.autoConfigureConnectedAnchor = false;
				cJ.connectedAnchor = startPos;
				cJ.secondaryAxis = Vector3.zero;
				cJ.enablePreprocessing = false;
				
				SoftJointLimit limit = new SoftJointLimit();
	      		limit.limit = 1000;
	      		
				cJ.linearLimit = limit;
				
				// x and y are free but driven by stiff springs, while z and all rotations are
				// locked, so the body slides in the level plane toward the anchor.
				cJ.xMotion = ConfigurableJointMotion.Free;
				cJ.yMotion = ConfigurableJointMotion.Free;
				cJ.zMotion = ConfigurableJointMotion.Locked;
				cJ.angularXMotion = ConfigurableJointMotion.Locked;
				cJ.angularYMotion = ConfigurableJointMotion.Locked;
				cJ.angularZMotion = ConfigurableJointMotion.Locked;
				
				cJ.targetVelocity = new Vector3(0.0001f, 0.0001f, 0.0001f);

				JointDrive jD = new JointDrive();
				jD.positionSpring = 500000f;
	      		jD.positionDamper = 0.5f;
	      		jD.maximumForce = 5000f;
	      		cJ.xDrive = jD;
	      		
	      		jD.positionSpring = 500000f;
	      		jD.positionDamper = 0.5f;
	      		jD.maximumForce = 5000f;
	      		cJ.yDrive = jD;
	      		
	      		// The target is the position of an operator flagged as mover target; if several
	      		// are flagged, the last one wins.
	      		for (int i = 0; i < operatorScript.Length; i ++) {
		      		if (gameManagerScript.getObjData(operatorScript[i].name.Substring(0,4)).isMoverTarget) {
			    		DefineTranslation(operatorScript[i].transform.position);
		      		}
	      		}
	      		// Rewrites both ends as offsets: to becomes start minus target and from becomes
	      		// zero. Example: start (2,1,0) and target (3,1,0) give to = (-1,0,0) and
	      		// journeyLength 1. At fraction 0.5, Update's anchor startPos - Lerp(0, to, 0.5) is
	      		// (2.5,1,0).
	      		to = from - to;
	      		from = Vector3.zero;
				//journey length
				journeyLength = Vector3.Distance(from, to);
	    	}
    	}
		//Set up lasers
		if (objData.isLaser || objData.isPortalLaser) {
			// The capsule is the laser's hit volume; it stays disabled until Update sizes it along
			// the beam.
			capsule = gameObject.GetComponent<CapsuleCollider>();
			capsule.radius = 0.01f;
			capsule.center = Vector3.zero;
			capsule.direction = 1;
			capsule.enabled = false;
		}
		//Set up Part
		if (transform.name == "P041") {
			laser = gameObject.GetComponent<LineRenderer>();
			laser.enabled = false;
			laser.SetColors(new Color(0.28f,0.68f,1.93f,1.0f), new Color(0.28f,0.68f,1.93f,1.0f));
			laser.SetWidth(0.03f, 0.03f);
			laser.SetVertexCount(2);
		}
    	//set up turner
    	if (objData.isTurner) {
    		// The turner swings about z between 0 and 90 degrees. The motor at -20 holds it
    		// against the lower limit until it is activated.
    		hinge = coll.gameObject.AddComponent<HingeJoint>();
    		hinge.axis = Vector3.forward;
    		hinge.anchor = Vector3.zero;
    		hinge.enablePreprocessing = false;
    		//limits
    		JointLimits limits = hinge.limits;
    		limits.min = 0f;
    		limits.bounciness = 0f;
    		limits.bounceMinVelocity = 0f;
    		limits.max = 90f;	
    		hinge.limits = limits;
    		hinge.useLimits = true;
    		//motor
    		motor = hinge.motor;
    		motor.force = 1000f;
    		motor.targetVelocity = -20f;
    		motor.freeSpin = false;
    		hinge.motor = motor;
    		hinge.useMotor = true;
    	}
    	//set up activated
    	if (objData.isActivated) {
    		activated = true;
    	}
    	//Set up object visibility
    	if (!objData.isVisible && mode == "play") {
    		gameObject.GetComponent<MeshRenderer>().enabled = false;
		}
    	//Set up colour
    	if (objData.isMoverTarget && mode == "play") {
    		rend = GetComponent<Renderer>();
			rendCol = rend.material.color;
			rendAlpha = 0.2f;
			rendDir = "down";
			rend.material.color = rendCol;
    	}
    	//Disable update code for non updatable objects
    	if (!objData.process) {
    		enabled = false;
    	}
    }
    
    void Update() {
		// Nothing moves in edit mode.
		if (mode == "play") {
			// P040 spins about local z at 500 degrees per second, wrapped below 360.
			if (transform.name == "P040") {
				Quaternion targetRotation = Quaternion.Euler(0,270,partRot);
				transform.localRotation = targetRotation;
				partRot += (Time.deltaTime*500);
				if (partRot > 360) {
					partRot -= 360;
				}
			}
			// Pulses alpha between 0 and 0.1 at 0.25 per second, 0.4 seconds each way. MoveTowards
			// lands exactly on each bound, so the equality checks fire.
			if (objData.isMoverTarget) {
				if (rendDir == "down") {
					rendAlpha = Mathf.MoveTowards(rendAlpha, 0.0f, 0.25f * Time.deltaTime);
					if (rendAlpha == 0.0f) {
						rendDir = "up";
						rendAlpha = 0.0f;
					}
				} else {
					rendAlpha = Mathf.MoveTowards(rendAlpha, 0.1f, 0.25f * Time.deltaTime);
					if (rendAlpha == 0.1f) {
						rendDir = "down";
						rendAlpha = 0.1f;
					}
				}
				rendCol.a = rendAlpha;
				rend.material.color = rendCol;
			}
			if (objData.isSwitch) {
				// A switch works only within 0.8 units of the player. It toggles each operator
				// with Activate, so a second use undoes the first.
				if (Input.GetKeyDown("a") || btnManagerScript.playerUse == true) {
					if (Vector3.Distance(transform.position, gameManagerScript.GetPlayerPosition()) < 0.8f) {
						for (int i = 0; i < operatorScript.Length; i ++) {
							operatorScript[i].Activate();
						}
						btnManagerScript.playerBtnUse(false);
						gameManagerScript.SfxPlay("switch", 1);
					}
				}
			}	
			if (objData.isPlayerWheel) {
				// Changing direction resets the force to 0.2, then it grows 0.5 per second while
				// held until it reaches 1. Holding left for 1.6 seconds gives 0.2 + 0.8 = 1.0.
				// Left drives at +500 and right at -500.
				if (Input.GetKey ("left") || btnManagerScript.playerLeft == true) {
					if (motorDir != "left") {
						motorTorque = 0.2f;
					}
					if (motorTorque < 1f) {
						motorTorque = motorTorque + 0.5f*Time.deltaTime;
					}
					motor = hinge.motor;
					motor.force = motorTorque;
					motor.targetVelocity = 500f;
					hinge.motor = motor;
					motorDir = "left";
				} else if (Input.GetKey ("right") || btnManagerScript.playerRight == true) {
					if (motorDir != "right") {
						motorTorque = 0.2f;
					}
					if (motorTorque < 1f) {
						motorTorque = motorTorque + 0.5f*Time.deltaTime;
					}
					motor = hinge.motor;
					motor.force = motorTorque;
					motor.targetVelocity = -500f;
					hinge.motor = motor;
					motorDir = "right";
				} else {
					motorTorque = 0.1f;
					motor = hinge.motor;
					motor.force = motorTorque;
					motor.targetVelocity = 0;
					hinge.motor = motor;
					motorDir = "none";
				}	
			}
			//movers
			if (activated) {
				//activate movers
				if (objData.isMover) {
					// Distance covered is the anchor's offset from the start plus 0.2 per second,
					// so movers travel 0.2 units per second whatever the length. Lerp clamps the
					// fraction at 1, so the anchor lands exactly on the target and the arrival
					// check is met.
					if (pos == "from") {
						float distCovered = Vector3.Distance(cJ.connectedAnchor-startPos, from);
						distCovered = distCovered + 0.2f*Time.deltaTime;
						float fracJourney = distCovered / journeyLength;
						cJ.connectedAnchor = startPos - Vector3.Lerp(from, to, fracJourney);
						rB.WakeUp();
						// On reaching the target, a mover without the activated flag switches
						// itself off, so each switch use moves it one leg.
						if (cJ.connectedAnchor == -to + startPos) {
							Debug.Log("got to to");
							if (!objData.isActivated) {
								activated = false;
							}
							pos = "to";
							distCovered = 0f;
						}
					} else {
						float distCovered = Vector3.Distance(cJ.connectedAnchor, -to + startPos);
						distCovered = distCovered + 0.2f*Time.deltaTime;
						float fracJourney = distCovered / journeyLength;
						cJ.connectedAnchor = (startPos) - Vector3.Lerp(to, from, fracJourney);
						rB.WakeUp();
						if (cJ.connectedAnchor == from + startPos) {
							Debug.Log("got to from");
							if (!objData.isActivated) {
								activated = false;
							}
							pos = "from";
							distCovered = 0f;
						}
					}
				}
				//activates platforms
				if (objData.isPlatform) {
					if (pos == "from") {
						float distCovered = Vector3.Distance(cJ.connectedAnchor-startPos, from);
						distCovered = distCovered + 0.2f*Time.deltaTime;
						float fracJourney = distCovered / journeyLength;
						cJ.connectedAnchor = startPos - Vector3.Lerp(from, to, fracJourney);
						rB.WakeUp();
						if (cJ.connectedAnchor == -to + startPos) {
							pos = "to";
							distCovered = 0f;
						}
					} else {
						float distCovered = Vector3.Distance(cJ.connectedAnchor, -to + startPos);
						distCovered = distCovered + 0.2f*Time.deltaTime;
						float fracJourney = distCovered / journeyLength;
						cJ.connectedAnchor = (startPos) - Vector3.Lerp(to, from, fracJourney);
						rB.WakeUp();
						if (cJ.connectedAnchor == from + startPos) {
							pos = "from";
							distCovered = 0f;
						}
					}
				}
			}
			//activate lasers and laseroperated doors ect.
			if (objData.isLaser || objData.isPortalLaser) {
				if (activated) {
					// The beam is cast 100 units along the object's local right. Each drawn line
					// adds its own z, so it renders at that line's depth.
					Ray laserRay = new Ray(transform.position, transform.right);
					RaycastHit laserRayHit;
					if (lasers[0].laser) {
						for(int i = 0; i < lasers.Length; i ++) {
							lasers[i].laser.SetPosition(0, laserRay.origin+(new Vector3(0f,0f,lasers[i].transform.position.z)));
							lasers[i].laser.enabled = false;
						}
					}
					capsule.enabled = false;
					if (Physics.Raycast(laserRay, out laserRayHit, 100.0f, layerMask, QueryTriggerInteraction.Collide)) {
						//create portals
						if (gameManagerScript.getObjData(laserRayHit.transform.name).isPortalLaser) {
							portalLaserOtherScript = laserRayHit.collider.gameObject.GetComponent<dynamicStd>();
							portalLaserOtherScript.operatorScript[0].activated = true;
							portalLaserOtherEnabled = true;
						} else {
							if (portalLaserOtherEnabled) {
								portalLaserOtherScript.operatorScript[0].activated = false;
								portalLaserOtherEnabled = false;
							}
						}
						if (lasers[0].laser) {
							for (int i = 0; i < lasers.Length; i ++) {
								lasers[i].laser.SetPosition(1, laserRayHit.point+(new Vector3(0f,0f,lasers[i].transform.position.z)));
								lasers[i].laser.enabled = true;
							}
						}
						// The capsule lies along x with its centre at half the beam length, so it
						// covers origin to hit point: a hit 4 units away gives centre 2 and height
						// 4.
						capsule.center = new Vector3((laserRayHit.point - laserRay.origin).magnitude/2, 0, 0);
	    				capsule.direction = 0;
	    				capsule.height = (laserRayHit.point - laserRay.origin).magnitude;
	    				capsule.enabled = true;
	    				capsule.radius = 0.005f;
					} else {
						if (portalLaserOtherEnabled) {
							portalLaserOtherScript.operatorScript[0].activated = false;
							portalLaserOtherEnabled = false;
						}
						if (lasers[0].laser) {
							for (int i = 0; i < lasers.Length; i ++) {
								lasers[i].laser.SetPosition(1, laserRay.GetPoint(100)+(new Vector3(0f,0f,lasers[i].transform.position.z)));
								lasers[i].laser.enabled = true;
							}
						}
						// With no hit, the capsule spans the full 100-unit beam.
						capsule.center = new Vector3(50, 0, 0);
	    				capsule.direction = 0;
	    				capsule.height = 100;
	    				capsule.enabled = true;
					}
				} else {
					if (portalLaserOtherEnabled) {
						portalLaserOtherScript.operatorScript[0].activated = false;
						portalLaserOtherEnabled = false;
					}
					if (lasers[0].laser) {
						for(int i = 0; i < lasers.Length; i ++) {
							lasers[i].laser.enabled = false;
						}
					}
					capsule.enabled = false;
				}
			}
			// Doors rise toward to at 0.2 units per second and have no return path here; the door
			// sound plays once.
			if (objData.isDoor || objData.isMagicDoor) {
				if (activated) {
					if (!sfxActivated) {
						sfxActivated = true;
						gameManagerScript.SfxPlay("door", 1f);
					}
					if (transform.position != to) {
						float step = Time.deltaTime * 0.2f;
						transform.position = Vector3.MoveTowards(transform.position, to, step);
						if (transform.position == to) {
							pos = "to";
						}
					}
				}
			}
			// The turner motor drives at 30 when on and at -30 when off, always within the 0 to 90
			// degree limits.
			if (objData.isTurner) {
				if (activated) {
					motor.targetVelocity = 30f;
					hinge.motor = motor;
				} else {
					motor.targetVelocity = -30f;
					hinge.motor = motor;	
				}
			}
			// A plunger sinks its 0.01 units at 0.01 per second, taking one second, and rises back
			// at the same rate when switched off.
			if (objData.isPlunger) {
				if (activated) {
					if (transform.position != to) {
						float step = Time.deltaTime * 0.01f;
						transform.position = Vector3.MoveTowards(transform.position, to, step);
						if (transform.position == to) {
							pos = "to";
						}
					}
				} else {
			 		if (transform.position != from) {
						float step = Time.deltaTime * 0.01f;
						transform.position = Vector3.MoveTowards(transform.position, from, step);
						if (transform.position == from) {
							activated = false;
							pos = "from";
						}
					}
				}
			}
			// Keeps the copy matching the entering object. The object's offset to this portal's
			// bounds is rotated by the difference between the two portals' z angles and added to
			// the paired portal's position.
			if (portalActive) {
				//move the output portal objects position to relative of the operator
				portalInputVec = coll.ClosestPointOnBounds(portalInputObj.transform.position) - portalInputObj.transform.position;
				portalOutputObj.transform.position = operatorScript[0].transform.position + (Quaternion.AngleAxis((operatorScript[0].transform.eulerAngles.z - transform.eulerAngles.z), Vector3.forward)*portalInputVec);
				//move the output portal objects rotation to relative of the operator
				portalOutputObj.transform.rotation = portalInputObj.transform.rotation;
				//calculate the distance from the inputObject to its collider
				portalOutputDist = Vector3.Distance(portalOutputColl.ClosestPointOnBounds(portalOutputObj.transform.position), portalOutputObj.transform.position);
				//if the outputObj is within the outputCollider close the portal
				if (portalOutputDist > (portalInputDist+0.001)) {
					//if portal input object is on the side of the portal that the operator is on
					if (Vector3.Angle(transform.rotation * Vector3.right, portalInputObj.transform.position - transform.position) > 90.0f) {
						//set up velocity for exit logic
						Vector3 tempPortalVelocity = portalInputRb.velocity;
						if (portalInputVel.magnitude > tempPortalVelocity.magnitude) {
							tempPortalVelocity = portalInputVel;
						}
						//destroy the input object
						Destroy(portalInputObj);
						//apply reflection
						tempPortalVelocity = Quaternion.AngleAxis(180 - transform.eulerAngles.z - operatorScript[0].transform.eulerAngles.z, Vector3.forward) * tempPortalVelocity;
						tempPortalVelocity = Vector3.Scale(tempPortalVelocity, new Vector3(1f, -1f, 1f));
						//turn on gravity on the output object
						portalOutputRb.isKinematic = false;
						//fixes a bug with the kicked velocity of the cubes coming out a logic portal
						if (portalOutputObj.name == "A001") {
							// For A001 a speed under 1 is raised to 1.15 in the same direction:
							// (0.5,0,0) becomes (1.15,0,0).
							if (tempPortalVelocity.magnitude < 1) {
								tempPortalVelocity = tempPortalVelocity * 1.15f / tempPortalVelocity.magnitude;
							}
							portalOutputRb.velocity = tempPortalVelocity;
						} else {
							portalOutputRb.velocity = tempPortalVelocity *1f;
						}
						//disable the portalActive boolean
						portalActive = false;
						//set the player obj to the output obj for control
						if (portalOutputObj.name == "A001") {
							// Control passes to the copy when A001 goes through.
							gameManagerScript.SetPlayerObj(portalOutputObj);
						}
					} else {
						//else delte the output portal output object
						Destroy(portalOutputObj);
						portalActive = false;
					}
				}
			}
		}
	}
	//collider
    void OnTriggerEnter(Collider other) {
    	//magic effects
		if (mode == "play" && objData != null) {
			// Every entry raises the count and switches the operators on with TriggerActivate;
			// only OnTriggerExit, when the count drops to zero, switches them off.
			if (objData.isTrigger) {
				if (!sfxActivated) {
					sfxActivated = true;
					gameManagerScript.SfxPlay("switch", 1f);		
				}
				triggerCount = triggerCount + 1;
				if (triggerCount > 0) {
					for (int i = 0; i < operatorScript.Length; i ++) {
						operatorScript[i].TriggerActivate();
					}
				}
			}
			// A red sensor reacts only to red crates, and the entering object must carry this
			// behaviour. The first touch plays the sound, sets the glow and spawns P042; later
			// touches only repeat the toggle.
			if (objData.isSensorRed) {
				if (other.gameObject.GetComponent<dynamicStd>().objData.isCrateRed) {
					if (!sfxActivated) {
						sfxActivated = true;
						gameManagerScript.SfxPlay("sensor", 1f);
						Renderer rend = GetComponent<Renderer>();
						rend.material.SetColor("_EmissionColor", new Color(0.5f, 0f, 0f));
						Instantiate(Resources.Load("P042"), transform.position, Quaternion.Euler(270,0,0));
					}
					for (int i = 0; i < operatorScript.Length; i ++) {
						operatorScript[i].MagicToggle("red", true);
					}
				}
			}
			// Same as the red sensor for green crates, spawning P043.
			if (objData.isSensorGreen) {
				if (other.gameObject.GetComponent<dynamicStd>().objData.isCrateGreen) {
					if (!sfxActivated) {
						sfxActivated = true;
						gameManagerScript.SfxPlay("sensor", 1f);
						Renderer rend = GetComponent<Renderer>();
						rend.material.SetColor("_EmissionColor", new Color(0f, 0.5f, 0f));
						Instantiate(Resources.Load("P043"), transform.position, Quaternion.Euler(270,0,0));
					}
					for (int i = 0; i < operatorScript.Length; i ++) {
						operatorScript[i].MagicToggle("green", true);
					}
				}
			}
			// Same as the red sensor for blue crates, spawning P044.
			if (objData.isSensorBlue) {
				if (other.gameObject.GetComponent<dynamicStd>().objData.isCrateBlue) {
					if (!sfxActivated) {
						sfxActivated = true;
						gameManagerScript.SfxPlay("sensor", 1f);
						Renderer rend = GetComponent<Renderer>();
						rend.material.SetColor("_EmissionColor", new Color(0f, 0f, 0.5f));
						Instantiate(Resources.Load("P044"), transform.position, Quaternion.Euler(270,0,0));
					}
					for (int i = 0; i < operatorScript.Length; i ++) {
						operatorScript[i].MagicToggle("blue", true);
					}
				}
			}
			if (objData.isUseSensor) {
				btnUseScript.UseToggle(true);
			}
			
			// Only P001 saves a checkpoint, stored as this sensor's number under the current
			// level.
			if (objData.isSaveSensor) {
				if (other.name == "P001") {
					gD.setSaveState(gD.getLevel(), objData.sensorNo);
				}
			}
			
			if (objData.isPlayer) {
				// Touching S018 or S019 moves the camera view to that object's position.
				if (other.name == "S018" || other.name == "S019") {
					gameCameraObjectScript.SetView(other.transform.position);
				}
			}
			
			// Marks the current level "C" and the next "A". After levels 3 and 13 a panel opens;
			// after any other level the screen fades out to the menu.
			if (objData.isExitSensor) {
				if (other.name == "P001") {
					if (!sfxActivated) {
						sfxActivated = true;
						gameManagerScript.SfxPlay("doorExit", 1f);
					}
					gD.setLevelState(gD.getLevel(), "C");
					gD.setLevelState(gD.getLevel()+1, "A");
					if (gD.getLevel() == 3) {
						btnManagerScript.ToggleRate();	
					} else if (gD.getLevel() == 13) {
						btnManagerScript.ToggleFinish();	
					} else {
						GameObject faderObj = GameObject.Find("Fader");
						Fader faderScript = (Fader) faderObj.GetComponent(typeof(Fader));
						faderScript.FadeOut("menu", 0.01f);
					}
				}
			}
			if (objData.isScreadSensor) {
				if (other.name == "P001") {
					GameObject screadTxtObj = GameObject.Find("ScreadTxt");
					screadTxt screadTxtScript = (screadTxt) screadTxtObj.GetComponent(typeof(screadTxt));
					// sensorNo is used as a 1-based index, so it must lie between 1 and 10.
					if (!scread[objData.sensorNo-1]) {
						scread[objData.sensorNo-1] = true;
						screadTxtScript.startText(gD.getLevel(), objData.sensorNo);
					}
				}
			}
			if (objData.isPortal) {
				// The entering object must carry this behaviour, since its object data is read
				// straight away.
				portalInputScript = other.gameObject.GetComponent(typeof(dynamicStd)) as dynamicStd;
				bool sameScreen = true;
				//if the object that touched the portal is portalable
				if (portalInputScript.objData.isPortalable) {
					//if the another portal is not active and the operatorObj is not portal active
					if (!operatorScript[0].portalActive && !portalActive && !portalInputScript.objData.isPortal) {
						gameManagerScript.SfxPlay("portal", 1f);
						portalActive = true;
						// A child collider is resolved to its parent, and the copy is loaded by
						// that parent's name, so a prefab of the same name must exist in
						// Resources.
						if (portalInputScript.objData.isParent) {
							//instantiate the portal output object by creating a new prefab at the output transform.position
							portalOutputObj = (GameObject) Instantiate (Resources.Load(other.name), operatorScript[0].transform.position, Quaternion.identity);
							//find the input object and save as an object
							portalInputObj = other.gameObject;
						} else {
							portalOutputObj = (GameObject) Instantiate (Resources.Load(portalInputScript.transform.parent.gameObject.name), operatorScript[0].transform.position, Quaternion.identity);
							portalInputObj = portalInputScript.transform.parent.gameObject;
						}
						
						//instantiate variables for calculation and optimisations
						portalInputVec = portalInputObj.transform.position - transform.position;
						portalInputRb = portalInputObj.GetComponent<Rigidbody>();
						portalInputDist = Vector3.Distance(coll.ClosestPointOnBounds(portalInputObj.transform.position), portalInputObj.transform.position);
						//create a second variable of the velocity of the input object when entering the portal otherwise it will create a feedback loop copmutating the exitportal after every fixed update
						portalInputVel = portalInputRb.velocity;
						//interrogate the variables of the portalOutputObj
						portalOutputRb = portalOutputObj.GetComponent<Rigidbody>();
						//interrigation the operators' collider for optimisation
						portalOutputColl = operatorScript[0].GetComponent<Collider>();
						//disable output cube gravity so the user can see if its intersecting with anything
						portalOutputRb.isKinematic = true;
					} else if (sameScreen && portalActive) {
						if (portalInputObj.name != "A001" && portalInputScript.objData.isPlayer) {
							gameManagerScript.SfxPlay("portal", 1f);
							portalInputVec = coll.ClosestPointOnBounds(portalInputObj.transform.position) - portalInputObj.transform.position;
							portalOutputObj.transform.position = operatorScript[0].transform.position + (Quaternion.AngleAxis((operatorScript[0].transform.eulerAngles.z - transform.eulerAngles.z), Vector3.forward)*portalInputVec);
							portalOutputObj.transform.rotation = portalInputObj.transform.rotation;
							Vector3 tempPortalVelocity = portalInputRb.velocity;
							//velocity bug fixer
							if (portalInputVel.magnitude > tempPortalVelocity.magnitude) {
								tempPortalVelocity = portalInputVel;
							}
							Destroy(portalInputObj);
							tempPortalVelocity = Quaternion.AngleAxis(180 - transform.eulerAngles.z - operatorScript[0].transform.eulerAngles.z, Vector3.forward) * tempPortalVelocity;
							tempPortalVelocity = Vector3.Scale(tempPortalVelocity, new Vector3(1f, -1f, 1f));
							portalOutputRb.isKinematic = false;
							if (portalOutputObj.name == "A001") {
								if (tempPortalVelocity.magnitude < 1) {
									tempPortalVelocity = tempPortalVelocity * 1.15f / tempPortalVelocity.magnitude;
								}
								portalOutputRb.velocity = tempPortalVelocity;
							} else {
								portalOutputRb.velocity = tempPortalVelocity *1f;
							}
							if (portalOutputObj.name == "A001") {
								gameManagerScript.SetPlayerObj(portalOutputObj);
							}
							//set the portalActive boolean
							portalActive = true;
							//instantiate the portal output object by creating a new prefab at the output transform.position
							if (portalInputScript.objData.isParent) {
								portalOutputObj = (GameObject) Instantiate (Resources.Load(other.name), operatorScript[0].transform.position, Quaternion.identity);
								//find the input object and save as an object
								portalInputObj = other.gameObject;
							} else {
								portalOutputObj = (GameObject) Instantiate (Resources.Load(portalInputScript.transform.parent.gameObject.name), operatorScript[0].transform.position, Quaternion.identity);
								portalInputObj = portalInputScript.transform.parent.gameObject;
							}
							//instantiate variables for calculation and optimisations
							portalInputVec = portalInputObj.transform.position - transform.position;
							portalInputRb = portalInputObj.GetComponent<Rigidbody>();
							portalInputDist = Vector3.Distance(coll.ClosestPointOnBounds(portalInputObj.transform.position), portalInputObj.transform.position);
							//create a second variable of the velocity of the input object when entering the portal otherwise it will create a feedback loop copmutating the exitportal after every fixed update
							portalInputVel = portalInputRb.velocity;
							//interrogate the variables of the portalOutputObj
							portalOutputRb = portalOutputObj.GetComponent<Rigidbody>();
							//interrigation the operators' collider for optimisation
							portalOutputColl = operatorScript[0].GetComponent<Collider>();
							//disable output cube gravity so the user can see if its intersecting with anything
							portalOutputRb.isKinematic = true;
						}
					}
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (mode == "play" && objData != null) {
			if (objData.isTrigger) {
				// Only when the last collider has left do the operators switch off.
				triggerCount = triggerCount - 1;
				if (triggerCount == 0) {
					for (int i = 0; i < operatorScript.Length; i ++) {
						operatorScript[i].Deactivate();
					}
				}
			}
			// Anything leaving the use sensor turns the use button hint off.
			if (objData.isUseSensor) {
				btnUseScript.UseToggle(false);
			}
		}
	}
	//Collision
	void OnCollisionEnter(Collision collision) {
		//create some sound
		if (mode == "play") {
			// Impacts faster than 1 play a sound at a quarter of the impact speed: a hit at 2
			// gives volume 0.5. P001 only sounds above 3.
			if (collision.relativeVelocity.magnitude > 1) {
				//sound bank
				if (transform.name.Substring(0, 1) == "M" || transform.name == "P007") {
					gameManagerScript.SfxPlay("crateThud", collision.relativeVelocity.magnitude/4);
				}
				if (transform.name == "W015") {
					gameManagerScript.SfxPlay("bounce", collision.relativeVelocity.magnitude/4);
				}
				if (transform.name == "P001") {
					if (collision.relativeVelocity.magnitude > 3) {
						gameManagerScript.SfxPlay("crateThud", collision.relativeVelocity.magnitude/4);
					}
				}
			}
			// Glass breaks on any impact faster than 1, spawning the prefab named PART- plus its
			// code and removing itself.
			if (collision.relativeVelocity.magnitude > 1 && objData.isGlass) {
				gameManagerScript.SfxPlay("shatter", 1f);
				Instantiate (Resources.Load("PART-"+transform.name), transform.position, transform.rotation);
				Destroy(gameObject);
			}
		}
	}
	
	void OnCollisionExit(Collision collision) {
		
	}
	
	public void DeSelect() {
		selected = false;
	}
	//drag and drop
	///////////////////////////
	void OnMouseDown() {
		if (mode == "edit") {
			// The object's screen depth keeps the cursor projected onto the object's own plane.
			float distance_to_screen = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;
			mouseOffset = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance_to_screen)) - transform.position;
		} else {
			// In play mode, clicking a Portal Cube turns it a quarter turn.
			if (objData.helperName == "Portal Cube") {
				Rotate(90f);
				gameManagerScript.SfxPlay("logic", 1f);
			}
		}
	}
	///////////////////////////
	void OnMouseDrag() {
		if (mode == "edit" && objData.isDragable == true) {
			float distance_to_screen = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;
			Vector3 pos_move = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance_to_screen)) - mouseOffset;
			// The snap grid is 1/40 = 0.025 units: an x of 0.137 becomes round(5.48)/40 = 0.125.
			// View sensors move only while v is held. Other objects snap unless g is held, and z
			// is always set to 0.
			if (objData.isViewSensor) {
				if (Input.GetKey("v")) {
					//enable the grid
					transform.position = new Vector3(Mathf.Round(pos_move.x*40)/40, Mathf.Round(pos_move.y*40)/40, 0f);
				}
			} else if (Input.GetKey("g")) {
					//disable the grid
					transform.position = new Vector3(pos_move.x, pos_move.y, 0f);
			}else {
					//enable the grid
					transform.position = new Vector3(Mathf.Round(pos_move.x*40)/40, Mathf.Round(pos_move.y*40)/40, 0f);
			}
			// Every Obj or Int tagged object is deselected before this one is selected, so each of
			// them needs this behaviour.
			GameObject[] objects = GameObject.FindGameObjectsWithTag("Obj");
			for (var i = 0 ; i < objects.Length ; i ++) {
				dynamicStd dy = (dynamicStd) objects[i].GetComponent(typeof(dynamicStd));
				dy.DeSelect();
			}
			GameObject[] interactives = GameObject.FindGameObjectsWithTag("Int");
			for (var i = 0 ; i < interactives.Length ; i ++) {
				dynamicStd dy = (dynamicStd) interactives[i].GetComponent(typeof(dynamicStd));
				dy.DeSelect();
			}
			selected = true;
		}
	}
	//function will define the operator for the object
	public void DefineOperator(dynamicStd[] scripts) {
		// Copies into the current array, so scripts may hold at most as many entries as it has, 20
		// on the first call. The array then shrinks to exactly that length, and every loop over
		// operators runs over all of it.
		for (int i = 0; i < scripts.Length; i ++) {
			operatorScript[i] = scripts[i];
		}
		Array.Resize(ref operatorScript, scripts.Length);
	}
	//function will define the tag for the object revert functions
	public void DefineMasterObj(GameObject obj) {
		masterObj = obj;
	}
	//function will define the translation for the object
	public void DefineTranslation(Vector3 vec) {
		to = vec;
	}
	//function will act as the use function for a trigger, will activate the operator
	public void Activate() {
		// Toggles, so each switch use flips the object's state.
		if (activated) {
			activated = false;
		} else {
			activated = true;
		}
	}
	/// <summary>
	/// Unlike Activate, this only switches on, so repeated trigger entries do not flip the state
	/// back.
	/// </summary>
	public void TriggerActivate() {
		activated = true;
	}
	//function will act as revert for the trigger, stop the operator
	public void Deactivate() {
		activated = false;
	}
	//function will rotate the object around the z axis
	public void Rotate(float Angle) {
		// A child hands the rotation up to its parent's script, so a compound object turns as one
		// piece.
		if (objData.isParent) {
			transform.Rotate(Vector3.forward, Angle);
		} else {
			GameObject reference = transform.parent.gameObject;
			dynamicStd referenceScript = reference.GetComponent(typeof(dynamicStd)) as dynamicStd;
			referenceScript.Rotate(Angle);
		}
	}
	//function will set the col of the obj
	public void SetCol(Color c) {
		rend = GetComponent<Renderer>();
    	rend.material.SetColor("_Color", c);
	}
	//function will delete the object
	public void Delete() {
		// Removes masterObj, the object set by DefineMasterObj, which need not be this one.
		Destroy(masterObj);
	}
	//function will scale the object
	public void Scale(string dir) {
		// Only view sensors scale: steps of 0.2 in x or y with depth fixed at 0.01, and "reset"
		// returns both to 0.1.
		xScale = transform.localScale.x;
		yScale = transform.localScale.y;
		if (objData.isViewSensor) {
			if (dir == "xUp") {
				xScale = xScale + 0.2f;
				transform.localScale = new Vector3(xScale, yScale, 0.01f);
			}
			if (dir == "xDown") {
				xScale = xScale - 0.2f;
				transform.localScale = new Vector3(xScale, yScale, 0.01f);
			}
			if (dir == "yUp") {
				yScale = yScale + 0.2f;
				transform.localScale = new Vector3(xScale, yScale, 0.01f);
			}
			if (dir == "yDown") {
				yScale = yScale - 0.2f;
				transform.localScale = new Vector3(xScale, yScale, 0.01f);
			}
			if (dir == "reset") {
				xScale = 0.1f;
				yScale = 0.1f;
				transform.localScale = new Vector3(xScale, yScale, 0.01f);
			}
		}
	}
	//magic toggle
	public void MagicToggle(string colour, bool state) {
		// Each sensor colour sets its own flag, and the object is on only while all three flags
		// are set.
		if (colour == "red") {
			magicRed = state;
		}
		if (colour == "blue") {
			magicBlue = state;
		}
		if (colour == "green") {
			magicGreen = state;
		}
		if (magicRed && magicBlue && magicGreen) {
			activated = true;
		} else {
			activated = false;
		}
	}
}
