using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SylaVio;

public class GameplayManager : MonoBehaviour {

	/// <summary>
	/// Общее кол-во секунд таймера, в течение которого реклама будет считаться загружающейся
	/// </summary>
	private float MaxAdLoadingSeconds = 30;

	/// <summary>
	/// Индекс того момента времени, когда мы начали загрузку рекламы
	/// </summary>
	private float AdLoadingTimeStart;

	public GameMenuController menuController;
	public GameCanvas gameCanvas;
	public Inventory Inventory;

	public GameObject Borodach;

	public Camera Camera2D;
	public Camera Camera2DFront;

	public GameObject SelectedGameItem;
	public GameObject DraggableGameItem;

	private Coroutine _rotateToLoopCoroutine;
	private Coroutine _moveToLoopCoroutine;
	private Coroutine _sayLoopCoroutine;
	private Coroutine _moveToCameraCoroutine;
	private Coroutine _waitingLoopCoroutine;
	private Coroutine _playStateAnimStartLoopCoroutine;
	private Coroutine _playStateAnimEndLoopCoroutine;

	public bool UpdateCamera = false;
	public GameObject Cameras;

	[System.NonSerialized]
	public LinkedList<SMAction> actionsList = new LinkedList<SMAction>();
	private Stack<ControlTypes> controlStack = new Stack<ControlTypes>();

	private bool nextAction = false;
	private bool abortAction = false;

	private SMAction currentAction;

	private int openInvFrameNum = 0;
	private int closeMainMenuFrameNum = 0;

	private RaycastHit hit;
	private Ray ray;
	private bool bUnselectItem = false;

	public ControlTypes currentControl = ControlTypes.Full;
	public ControlTypes prevControl = ControlTypes.Full;

	public int currentLevel = Levels.LevelRovd;

	/// <summary>
	/// for clamping the camera inside level borders
	/// </summary>
	private float cameraScreenAspect;
	private float cameraHeight;
	private Bounds cameraBounds;

	private GameplayHandlers gameplayHandlers;

	public List<string> ItemsInInventory;

	private Config config;

	private SylaVio.GameAnalytics gameAnalytics;

	private Button skipButton;

	// for frame by frame rotation
	private float normalizedRotationTime;

	// prevent from loading saves twice because of method call twice
	public static bool started = false;

	// start method called on scene loaded
	void Start() {
		// retrieving components
		gameplayHandlers = GetComponent<GameplayHandlers>();
		Borodach = GameObject.Find("Borodach_prefab");
		Cameras = GameObject.Find("Cameras");
		Camera2DFront = GameObject.Find("Cameras/Camera_2d_Front").GetComponent<Camera>();
		Camera2D = GameObject.Find ("Cameras/Camera_2d").GetComponent<Camera> ();
		gameCanvas = GameObject.Find("GamePlayCanvas").GetComponent<GameCanvas>();
		menuController = GameObject.Find("GamePlayCanvas").GetComponent<GameMenuController>();
		this.Inventory = GameObject.Find ("Cameras/Camera_2d_Front/Inventory").GetComponent<Inventory> ();

		skipButton = GameObject.Find("GamePlayCanvas/GamePlay/skipSubtitleButton").GetComponent<Button>();
		skipButton.onClick.AddListener (OnSkipButtonClickHandler);
		skipButton.gameObject.SetActive (false);


		config = GameObject.Find ("config").GetComponent<Config> ();

		gameAnalytics = Common.Instance.GetGameAnalytics ();
	}

	// rebuilds the inventory from the tracked item names
	private void OnDeserialize() {
		// clearing inventory
		Inventory.RemoveAll();

		// replenishing inventory of ItemsInInventory
		foreach (string itemName in ItemsInInventory) {
			Inventory.AddItem(itemName);
		}
	}

	void Update() {

		// stop update in pause
		if (currentControl == ControlTypes.Pause) {
			return;
		}

		// perform any possible actions
		while (nextAction) {
			if (actionsList.First == null) {
				nextAction = false;
			} else {
				// dispatch the first queued action
				currentAction = actionsList.First.Value;
				System.Type actionType = actionsList.First.Value.GetType();
				
				if (actionType.Equals(typeof(ATalk))) {
					_talk((ATalk)currentAction);
				}
				else if (actionType.Equals(typeof(ASetControl))) {
					_control((ASetControl)currentAction);
				}
				else if (actionType.Equals(typeof(ATakeControl))) {
					_takeControl((ATakeControl)currentAction);
				}
				else if (actionType.Equals(typeof(AReturnControl))) {
					_returnControl((AReturnControl)currentAction);
				}
				else if (actionType.Equals(typeof(APlayStateAnim))) {
					_playStateAnim((APlayStateAnim)currentAction);
				}
				else if (actionType.Equals(typeof(ASetAnimState))) {
					_setAnimState((ASetAnimState)currentAction);
				}
				else if (actionType.Equals(typeof(AWait))) {
					_wait((AWait)currentAction);
				}
				else if (actionType.Equals(typeof(AAddItem))) {
					_addItem((AAddItem)currentAction);
				}
				else if (actionType.Equals(typeof(ARemoveItem))) {
					_removeItem((ARemoveItem)currentAction);
				}
				else if (actionType.Equals(typeof(AInvokeFunc))) {
					_invokeFunc((AInvokeFunc)currentAction);
				}
				else if (actionType.Equals(typeof(AMoveCameraTo))) {
					_moveCameraTo((AMoveCameraTo)currentAction);
				}
				else if (actionType.Equals(typeof(AMoveTo))) {
					_moveTo((AMoveTo)currentAction);
				}
				else if (actionType.Equals(typeof(ARotateTo))) {
					_rotateTo((ARotateTo)currentAction);
				}
				else if (actionType.Equals(typeof(ALookAt))) {
					_lookAt((ALookAt)currentAction);
				}
				else if (actionType.Equals(typeof(ASetFlag))) {
					_setFlag((ASetFlag)currentAction);
				}
				else if (actionType.Equals(typeof(ASetActiveItem))) {
					_setActiveItem((ASetActiveItem)currentAction);
				}
				else if (actionType.Equals(typeof(ASetLevelItemVisibility))) {
					_setLevelItemVisibility((ASetLevelItemVisibility)currentAction);
				}
				else if (actionType.Equals(typeof(ASetActiveZoneEnabled))) {
					_setActiveZoneEnabled((ASetActiveZoneEnabled)currentAction);
				}
				else if (actionType.Equals (typeof(ASaveGame))) {
					_saveGame ((ASaveGame)currentAction);
				}

				// The action leaves the queue as soon as it is dispatched, even while its
				// coroutine is still running. currentAction keeps the reference, so skipping and
				// _sayDone can still match it.
				actionsList.RemoveFirst ();
			}
		}

		if (Input.GetMouseButtonUp(0)) {
			// Swallows the mouse release in the same frame that closed the main menu or opened the
			// inventory, so that tap does not also hit the scene.
			if (closeMainMenuFrameNum == Time.frameCount
			||  openInvFrameNum    == Time.frameCount) {
				return;
			}
		}

		if (currentControl == ControlTypes.Inventory) {
			// left mouse button released
			if (Input.GetMouseButtonUp(0)) {
				// ray from camera to mouse position
				ray = Camera2DFront.ScreenPointToRay(Input.mousePosition);
				
				// Unselecting is deferred to LateUpdate so the rest of this frame still sees the
				// selected item for this release.
				if (SelectedGameItem != null) {
					// if item is selected
					bUnselectItem = true;
				}
				else {
					// if no item is selected
					OnHideInventory();
				}

				// if the inventory is closed by touching the background
				if (Physics.Raycast(ray, out hit)
				&&  hit.transform.name == "InventoryCloseBack") {
					return;
				}
				else if (Physics.Raycast(ray, out hit) 
				         && hit.transform.GetComponent<Character>() != null 
				         && hit.transform.name == "Borodach_prefab") {

					ResetVM(false);
					gameplayHandlers.AZ_Borodach();
				}
				else {
					// ray from camera to mouse position
					RaycastHit2D rayHit;
					// Active zones are 2D colliders, so they need a separate 2D ray test against
					// the same screen ray.
					rayHit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
					
					// ray hit 2D collider
					if (rayHit.transform != null
					&& rayHit.transform.GetComponent<ActiveZone>() != null) {
						// if active zone hit, reset ViewMachine
						ResetVM(false);
						
						// stop Borodach movment if moving
						Borodach.GetComponent<Walking>().Stop(false);

						// trigger active zone
						rayHit.transform.GetComponent<ActiveZone>().Trigger();
					}
				}

				return;
			}
			// left mouse button pressed
			else if (Input.GetMouseButtonDown(0)
			&& SelectedGameItem == null
			&& openInvFrameNum != Time.frameCount) {
				ray = Camera2DFront.ScreenPointToRay(Input.mousePosition);
				
				if (!Physics.Raycast(ray, out hit)) {
					return;
				}
				
				if (hit.transform.GetComponent<InventoryItem>() != null) {
					SelectedGameItem = hit.transform.gameObject;

					Inventory.Hide();
					
					Transform placeHolder = Inventory.SelectedItemBackground.transform.Find("SelectedItemPlaceholder");
					// Each inventory item needs a sibling object named "<item name>_selected"
					// under SelectedItemPlaceholder. Find returns null if it is missing.
					Transform selectedItem = placeHolder.transform.Find(SelectedGameItem.name + "_selected");
					
					selectedItem.gameObject.SetActive(true);
					DraggableGameItem = selectedItem.gameObject;

					return;
				}
			}
		}
		
		// Skipping only applies to an ATalk with bCanSkip. _sayDone returns true while less than 1
		// second of the voice has played, which leaves abortAction set, so the skip is retried
		// every frame until that second has passed.
		if (abortAction && currentAction != null) {
			System.Type actionType = currentAction.GetType();
			
			if (actionType.Equals(typeof(ATalk))) {
				var talkAction = (ATalk)currentAction;
				
				if (talkAction.bCanSkip) {
					abortAction = _sayDone(talkAction);
				}
			}
		}

		// left mouse button was released and control is not Mute or Inventory
		if (Input.GetMouseButtonUp(0)
		&& currentControl != ControlTypes.Mute
		&& currentControl != ControlTypes.Inventory) {
			// ray from camera to mouse position
			ray = Camera2DFront.ScreenPointToRay(Input.mousePosition);
			
			// send a linecast from mouse position
			RaycastHit2D rayHit;
			rayHit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
			
			// ray hit 2D collider
			if (rayHit.transform != null
			&& rayHit.transform.GetComponent<ActiveZone>() != null) {
				// if active zone hit, reset ViewMachine
				ResetVM(false);
				
				// stop Borodach movment if moving
				Borodach.GetComponent<Walking>().Stop(false);
				
				// trigger active zone
				rayHit.transform.GetComponent<ActiveZone>().Trigger();

				return;
			}
		}

		// left mouse button was released
		if (Input.GetMouseButtonUp(0)
		&& currentControl != ControlTypes.Mute
		&& !ActiveZone.ActiveZoneTriggered) {
			// ray from camera to mouse position
			ray = Camera2D.ScreenPointToRay(Input.mousePosition);

			// ray hit collider
			if (Physics.Raycast(ray, out hit)) {
				
				// if user clicked on Character, nothing to do
				if (hit.transform.GetComponent<Character>() != null) {
				}
				// if user clicked on Walking
				else if (hit.transform.GetComponent<Walking>() != null) {
					gameplayHandlers.AZ_Borodach();
				}
				// if the hit object has "Ground" tag 
				// and control is Full
				else if (hit.transform.tag == "Ground"
				&& currentControl == ControlTypes.Full) {
					// deselect any selected game item
					UnselectItem();
					
					ResetVM(false);
					
					// stop Borodach movment if moving
					Borodach.GetComponent<Walking>().Stop(false);
					
					// start Borodach movment
					Borodach.GetComponent<Walking>().MoveTo(hit.point);
				}
			}
		}

		// reset trigger flag
		ActiveZone.ActiveZoneTriggered = false;
	}

	/// <summary>
	/// Clamps the camera inside of level borders
	/// </summary>
	/// <returns>The new X position of the camera</returns>
	/// <param name="posX">PosX.</param>
	private float ClampCameraX(float posX) {
		// calculate camera borders
		cameraScreenAspect = (float)Screen.width / (float)Screen.height;
		cameraHeight = Camera2D.orthographicSize * 2;
		
		Vector3 cameraPos = new Vector3(posX, this.Camera2D.transform.position.y, this.Camera2D.transform.position.z);
		cameraBounds = new Bounds(cameraPos, 
		                          new Vector3(cameraHeight * cameraScreenAspect, cameraHeight, 0f));

		// tweak position camera position if
		// cameraBounds are not inside level box collider

		float newPosX = posX;

		foreach (var boxCollider in GetComponents<BoxCollider>()) {
			// Only colliders that contain the point at the Cameras' y and z count. If none
			// contains it, posX is returned unchanged.
			if (boxCollider.bounds.Contains(new Vector3(posX, this.Cameras.transform.position.y, this.Cameras.transform.position.z))) {

				// Only one side is corrected. If the view is wider than the collider, the left
				// edge wins.
				if (cameraBounds.min.x < boxCollider.bounds.min.x) {
					newPosX = posX + (boxCollider.bounds.min.x - cameraBounds.min.x);
				}
				else if (cameraBounds.max.x > boxCollider.bounds.max.x) {
					newPosX = posX - (cameraBounds.max.x - boxCollider.bounds.max.x);
				}
			}
		}

		// update camera bounds if necessary
		cameraPos = new Vector3(newPosX, this.Camera2D.transform.position.y, this.Camera2D.transform.position.z);
		cameraBounds = new Bounds(cameraPos, 
		                          new Vector3(cameraHeight * cameraScreenAspect, cameraHeight, 0f));

		return newPosX;
	}

	/// <summary>
	/// Updates camera. 
	/// Camera movement is limited by level box colliders.
	/// </summary>
	private void LateUpdate() {
		if (currentControl == ControlTypes.Pause) {
			return;	
		}


		// UpdateCamera makes the camera follow the character's x. Otherwise the current position
		// is only re-clamped, which keeps the camera inside the level after scripted moves.
		if (UpdateCamera) {
			// find Borodach again if it was destroyed
			if (Borodach == null) {
				Borodach = GameObject.Find("Borodach_prefab");
			}
			
			if (Cameras == null) {
				Cameras = GameObject.Find("Cameras");
			}
			
			Cameras.transform.position = new Vector3(
				ClampCameraX(Borodach.transform.position.x),
				Cameras.transform.position.y,
				Cameras.transform.position.z);
		}
		else {
			Cameras.transform.position = new Vector3(ClampCameraX(Cameras.transform.position.x), 
			                                         Cameras.transform.position.y,
			                                         Cameras.transform.position.z);
		}

		// update position of selected item image
		if (SelectedGameItem != null) {
			Ray ray = Camera2DFront.ScreenPointToRay(Input.mousePosition);
			// The dragged image follows the pointer but keeps the selected item's z, so it stays
			// at the inventory's depth.
			DraggableGameItem.transform.position = new Vector3(ray.origin.x, ray.origin.y, SelectedGameItem.transform.position.z);
		}
		
		// do unselecting in late update
		// for correct mouse up event processing
		if (bUnselectItem) {
			UnselectItem();
		    bUnselectItem = false;
		}
	}

	/// <summary>
	/// Waits
	/// </summary>
	/// <param name="action">Action execute after waiting.</param>
	private void _wait(AWait action) {
		// The queue stalls until the timer sets nextAction again. ResetVM can stop the timer.
		_waitingLoopCoroutine = StartCoroutine(_waitingLoop(action.waitTime, action));
		nextAction = false;
	}

	/// <summary>
	/// Waiting loop.
	/// </summary>
	/// <param name="waitTime">Wait time.</param>
	/// <param name="action">Action execute.</param>
	private IEnumerator _waitingLoop(float waitTime, AWait action) {
		yield return new WaitForSeconds(waitTime);
		nextAction = true;
	}

	/// <summary>
	/// Moves the camera to position.
	/// </summary>
	/// <param name="action">Action containing destination and bNextAction flag.</param>
	private void _moveCameraTo(AMoveCameraTo action) {
		if (_moveToCameraCoroutine != null) {
			StopCoroutine(_moveToCameraCoroutine);
		}
		
		// The destination is clamped up front so the camera never aims outside the level. This
		// changes the action's stored destination.
		action.destination.x = ClampCameraX(action.destination.x);
		nextAction = action.bNextAction;
		_moveToCameraCoroutine = StartCoroutine(_moveToCameraLoop(action));
	}
	
	/// <summary>
	/// Camera move to loop.
	/// </summary>
	/// <param name="action">destination and nextAction flag.</param>
	private IEnumerator _moveToCameraLoop(AMoveCameraTo action) {
		// UpdateCamera is turned off and is never turned back on here, so the camera stays where
		// the move left it.
		var bDestinationReach = false;
		
		// for frame by frame rotation
		normalizedRotationTime = 0;
		UpdateCamera = false;

		float initialCameraPosX = Cameras.transform.position.x;
		float initialCameraPosY = Cameras.transform.position.y;

		while (!bDestinationReach) {
			// calculated lerp time value = current state / max state
			float time = 0;

			// time is the remaining fraction of the distance: 1 at the start and 0 at arrival.
			// Speed therefore goes from initialSpeed to endSpeed. Example: start 10, destination
			// 20, now at 15 gives time 0.5, so speed is halfway between the two. A zero-length
			// move keeps time at 0 and uses endSpeed.
			if (Mathf.Abs(action.destination.x - initialCameraPosX) != 0f) {
				time = Mathf.Clamp01(Mathf.Abs(action.destination.x - Cameras.transform.position.x) / Mathf.Abs(action.destination.x - initialCameraPosX));
			}

			float speed = Mathf.Lerp(action.endSpeed, action.initialSpeed, time);

			var cameraX = Cameras.transform.position.x + speed * Mathf.Sign(action.destination.x - Cameras.transform.position.x) * Time.deltaTime;
			var cameraY = Cameras.transform.position.y;

			if (action.moveAlongY) {
				// Y is not stepped by speed. It is set from the same x progress, so it arrives
				// together with x.
				cameraY = Mathf.Lerp(action.destination.y, initialCameraPosY, time);
			}

			// update position
			Cameras.transform.position = new Vector3(cameraX, cameraY, Cameras.transform.position.z);

			// camera reached destination
			if (Mathf.Abs(action.destination.x - Cameras.transform.position.x) <= 0.1f) {
				if (action.bNextAction == false) {
					nextAction = true;
				}
				
				bDestinationReach = true;
				Cameras.transform.position = new Vector3(action.destination.x, cameraY, Cameras.transform.position.z);
			}

			yield return null; // continue logic on next frame
		}
	}
	
	/// <summary>
	/// Moves character to position and rotates if needed.
	/// </summary>
	/// <param name="action">Action containing character and destination.</param>
	private void _moveTo(AMoveTo action) {
		// Only one move or rotation runs at a time. A new one cancels the old one mid-way, and the
		// cancelled one never sets nextAction.
		if (_moveToLoopCoroutine != null) {
			StopCoroutine(_moveToLoopCoroutine);
		}
		
		if (_rotateToLoopCoroutine != null) {
			StopCoroutine(_rotateToLoopCoroutine);
		}

		// disable idle sp anim
		Animator animator = action.character.GetComponent<Animator>();
		
		if (animator != null) {
			animator.SetBool("sp_idle", false);
		}

		action.character.Stop(false);
		action.character.MoveTo(action.destination.position);
		// With bNextAction true, the queue moves on at once and the loop below never signals. With
		// false, the queue waits for arrival, or for the end of the rotation if bRotate is set.
		nextAction = action.bNextAction;

		_moveToLoopCoroutine = StartCoroutine(_moveToLoop(action));
	}
	
	/// <summary>
	/// Character move to and rotate loop.
	/// </summary>
	/// <param name="action">Action containing destination and rotation.</param>
	private IEnumerator _moveToLoop(AMoveTo action) {
		var bDestinationReach = false;
		
		// for frame by frame rotation
		normalizedRotationTime = 0;

		while (!bDestinationReach) {
			// character reached destination
			if ((action.character.transform.position - action.destination.position).sqrMagnitude <= 0.4f) {
				
				// we don't need to rotate
				if (!action.bRotate) {
					action.character.Stop(false);
					
					if (action.bNextAction == false) {
						nextAction = true;
					}
				}
				
				bDestinationReach = true;
			}

			yield return null; // continue logic on next frame
		}

		// character should rotate when arrived at destination position
		if (action.bRotate) {
			bDestinationReach = false;

			// disable rotation through navmesh agent
			action.character.agent.updateRotation = false;

			// determine rotataion direction
			var animName = Mathf.DeltaAngle(action.character.transform.rotation.eulerAngles.y, action.destination.rotation.eulerAngles.y) < 0 ? "rotating" : "rotating_left";
			
			// play rotation animation, if it's Borodach
			Animator animator = null;

			if (action.character == Borodach.GetComponent<Walking>()) {
				animator = Borodach.GetComponent<Animator>();
				animator.SetBool("sp_idle", false);
				animator.SetBool(animName, true);
			}

			normalizedRotationTime = 0;

			float angle = 0f;
			float timeToComplete = 0f;

			// calculation how many iterations the entire rotation will
			while (!bDestinationReach) {
				// the common case for rotation values per frame when we didn't spilt time between frames
				angle = Quaternion.Angle(action.character.transform.rotation, action.destination.rotation);

				// normalize speed of rotation between frames
				timeToComplete = angle / 200;

				if(timeToComplete != 0) {
					normalizedRotationTime = Mathf.Min(1, Time.deltaTime / timeToComplete);
				}

				// rotate character
				action.character.RotationFrame(action.character.transform.rotation, action.destination.rotation, normalizedRotationTime);

				// destination reached
				if (Mathf.Abs(Mathf.DeltaAngle(action.character.transform.rotation.eulerAngles.y, action.destination.rotation.eulerAngles.y)) <= 1f) {	
					// finalize rotation
					action.character.RotationToTarget(action.destination.rotation);

					bDestinationReach = true;

					// stop rotation animation
					if (animator != null) {
						animator.SetBool(animName, false);
					}

					// restore rotation through navmesh agent
					action.character.agent.updateRotation = true;

					if (action.bNextAction == false) {
						nextAction = true;
					}
				}
				
				yield return null; // continue logic on next frame
			}
		}
	}

	/// <summary>
	/// Character looks at.
	/// </summary>
	/// <param name="action">Action containing character and target position.</param>
	private void _lookAt(ALookAt action) {
		if (_moveToLoopCoroutine != null) {
			StopCoroutine(_moveToLoopCoroutine);
		}
		
		if (_rotateToLoopCoroutine != null) {
			StopCoroutine(_rotateToLoopCoroutine);
		}

		// disable idle sp anim
		Animator animator = action.character.GetComponent<Animator>();
		
		if (animator != null) {
			animator.SetBool("sp_idle", false);
		}

		// This temporary object exists only to compute the facing rotation.
		var rotationAction = new GameObject();

		// look at the target
		rotationAction.transform.position = action.character.transform.position;
		rotationAction.transform.rotation = action.character.transform.rotation;		
		rotationAction.transform.LookAt(action.target);
		// Keeps only the yaw, so the character turns without tilting toward targets that are
		// higher or lower.
		rotationAction.transform.rotation = Quaternion.Euler(new Vector3(0, rotationAction.transform.rotation.eulerAngles.y,0));
		
		nextAction = action.bNextAction;
		
		_rotateToLoopCoroutine = StartCoroutine(_rotateToLoop(new ARotateTo(
			action.character, 
			rotationAction.transform.rotation, 
			action.bNextAction
		)));
		Destroy(rotationAction);
	}
	
	/// <summary>
	/// Character rotates to.
	/// </summary>
	/// <param name="action">Action containing character and rotation.</param>
	private void _rotateTo(ARotateTo action) {
		if (_moveToLoopCoroutine != null) {
			StopCoroutine(_moveToLoopCoroutine);
		}
		
		if (_rotateToLoopCoroutine != null) {
			StopCoroutine(_rotateToLoopCoroutine);
		}

		// disable idle sp anim
		Animator animator = action.character.GetComponent<Animator>();
		
		if (animator != null) {
			animator.SetBool("sp_idle", false);
		}



		nextAction = action.bNextAction;
		_rotateToLoopCoroutine = StartCoroutine(_rotateToLoop(action));
	}
	
	/// <summary>
	/// Character rotate to loop.
	/// </summary>
	/// <param name="action">Action containing rotation.</param>
	private IEnumerator _rotateToLoop(ARotateTo action) {
		var bDestinationReach = false;
		
		// for frame by frame rotation
		normalizedRotationTime = 0;
		
		// destination isn't reached, start rotation
		if (!bDestinationReach) {
			bDestinationReach = false;
			
			// disable rotation through navmesh agent
			action.character.agent.updateRotation = false;
			
			// determine rotataion direction
			var animName = Mathf.DeltaAngle(action.character.transform.rotation.eulerAngles.y, action.rotation.eulerAngles.y) < 0 ? "rotating" : "rotating_left";
			
			// play rotation animation, if it's Borodach
			Animator animator = null;
			
			if (action.character == Borodach.GetComponent<Walking>()) {
				animator = Borodach.GetComponent<Animator>();
				animator.SetBool("sp_idle", false);
				animator.SetBool(animName, true);
			}

			normalizedRotationTime = 0;

			float angle = 0f;
			float timeToComplete = 0f;
			
			// calculation how many iterations the entire rotation will
			while (!bDestinationReach) {		
				// the common case for rotation values per frame when we didn't spilt time between frames
			    angle = Quaternion.Angle(action.character.transform.rotation, action.rotation);	

				// normalize speed of rotation between frames
				timeToComplete = angle / 200;
				
				if(timeToComplete != 0) {
					normalizedRotationTime = Mathf.Min(1, Time.deltaTime / timeToComplete);
				}

				// rotate character
				action.character.RotationFrame(action.character.transform.rotation, action.rotation, normalizedRotationTime);
				

				// destination reached
				if (Mathf.Abs(Mathf.DeltaAngle(action.character.transform.rotation.eulerAngles.y, action.rotation.eulerAngles.y)) <= 1f) {	
					// finalize rotation
					action.character.RotationToTarget(action.rotation);
					
					bDestinationReach = true;
					
					// stop rotation animation
					if (animator != null) {
						animator.SetBool(animName, false);
					}
					
					// restore rotation through navmesh agent
					action.character.agent.updateRotation = true;
					
					if (action.bNextAction == false) {
						nextAction = true;
					}
				}

				yield return null; // continue logic on next frame
			}
		}
	}
	
	/// <summary>
	/// Character says.
	/// </summary>
	/// <param name="action">Action containing character and speech.</param>
	public void _talk(ATalk action, bool canRestart = true) {
		// set talk animation
		Animator animator = action.character.GetComponent<Animator>();
		
		if (animator != null) {
			animator.SetBool("sp_idle", false);
		}

		if (action.bPlayTalkAnim) {
			if (animator != null) {
				animator.SetBool("talk", true);
			}

			// stop character if it's moving
			Walking walker = action.character.gameObject.GetComponent<Walking>();
			if (walker != null) {
				walker.Stop(false);
			}
		}


		// retrieve voice clip length
		var clipLength = action.character.Voices[action.phrase_id].length;
		
		// retrieving phrase text
		if (action.phrase_id < action.character.Subtitles.Length && action.bShowSubtitle) {
			var phraseText = action.character.Subtitles[action.phrase_id];
			menuController.SetSubtitle(phraseText);
		}
		
		// start audio voice
		action.character.voiceAudioSource.clip = action.character.Voices[action.phrase_id];
		action.character.voiceAudioSource.Play();

		// start looping talk animation
		nextAction = action.bNextAction;
		
		// The talk ends after the clip length, not when the audio source stops.
		_sayLoopCoroutine = StartCoroutine(_sayLoop(clipLength, action));
	}

	// talk animation loop
	private IEnumerator _sayLoop(float clipLength, ATalk action) {
		yield return new WaitForSeconds(clipLength);

		_sayDone(action, false);
	}

	private bool _sayDone(ATalk action, bool wasCanceled = true) {
		// A skip within the first second of the clip is refused. Returning true asks Update to try
		// again next frame.
		if (wasCanceled && (action.character.voiceAudioSource.time < 1)) {
			return true;
		}

		// if the speech was interrupted
		if (wasCanceled) {
			if (_sayLoopCoroutine != null) {
				StopCoroutine( _sayLoopCoroutine);
			}
			action.character.voiceAudioSource.Stop();
		}

		// stop talk animation
		Animator animator = action.character.GetComponent<Animator>();
		
		// The phrase is recorded in saidPhrases only when the talk animation was used and an
		// animator exists.
		if (action.bPlayTalkAnim && animator != null) {
			animator.SetBool("talk", false);
			action.character.voiceAudioSource.Stop();
			action.character.voiceAudioSource.clip = null;
			
			// set phrase as said
			action.character.saidPhrases.Add(action.phrase_id);
		}
		
		// reset subtitle
		if (action.phrase_id < action.character.Subtitles.Length && action.bShowSubtitle) {
			menuController.SetSubtitle(string.Empty);
		}
		
		// next action
		if (action == currentAction && action.bNextAction == false) {
			nextAction = true;
		}

		return false;
	}

	/// <summary>
	/// Sets the animation state of character
	/// </summary>
	/// <param name="action">Action containing character state and state name.</param>
	public void _setAnimState(ASetAnimState action) {
		Animator animator = action.character.GetComponent<Animator>();
		
		// The character must have an Animator, or this throws.
		animator.SetBool(action.state_name, action.state);
		animator.SetBool("talk", false);
		animator.SetBool("sp_idle", false);

		nextAction = true;
	}

	/// <summary>
	/// Plays the animation state of character
	/// </summary>
	/// <param name="action">Action containing character sate state name and final state name.</param>
	public void _playStateAnim(APlayStateAnim action)	{
		Animator animator = action.character.GetComponent<Animator>();
		
		// The bool parameter and the animator state must share the same name, because the loops
		// below match state_name against the state's short name hash on layer 0.
		animator.SetBool(action.state_name, true);

		if (action.state_name != "talk") {
			animator.SetBool("talk", false);
		}

		if (action.state_name != "sp_idle") {
			animator.SetBool("sp_idle", false);
		}

		nextAction = action.bNextAction;

		_playStateAnimStartLoopCoroutine = StartCoroutine(_playStateAnimStartLoop(action));
	}

	/// <summary>
	/// Check if sate animation has started and stops it.
	/// </summary>
	private IEnumerator _playStateAnimStartLoop(APlayStateAnim action) {
		Animator animator = action.character.GetComponent<Animator>();

		int finalAnimState = Animator.StringToHash (action.state_name);

		bool bAnimStarted = false;

		while (!bAnimStarted) {
			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo (0);
			
			if (stateInfo.shortNameHash == finalAnimState) {
				// For a short state the bool is cleared as soon as the state is entered, and the
				// end loop waits for it to be left. For a full-time state the loop waits until one
				// full play (normalizedTime 1) before clearing it.
				if (action.bFullTimeState == false) {
					animator.SetBool (action.state_name, false);
					bAnimStarted = true;
					
					_playStateAnimEndLoopCoroutine = StartCoroutine (_playStateAnimEndLoop (action));
				}
				else if (stateInfo.normalizedTime >= 1f){
					animator.SetBool (action.state_name, false);
					bAnimStarted = true;
					
					if (action.bNextAction == false) {
						nextAction = true;
					}
				}
			}

			yield return null; // continue logic on next frame
		}
	}

	/// <summary>
	/// Waits till state animation ended
	/// </summary>
	private IEnumerator _playStateAnimEndLoop(APlayStateAnim action) {
		Animator animator = action.character.GetComponent<Animator>();
	
		var bAnimEnded = false;

		int finalAnimState = Animator.StringToHash (action.state_name);

		while (!bAnimEnded) {

			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);

			if (stateInfo.shortNameHash != finalAnimState) {
				
				bAnimEnded = true;
				
				if (action.bNextAction == false) {
					nextAction = true;
				}
			}

			yield return null; // continue logic on next frame
		}
	}
	
	/// <summary>
	/// Adds the item to inventory. Serves also for track added items
	/// </summary>
	/// <param name="action">Action containing item display name.</param>
	private void _addItem(AAddItem action) {
		// track items added in inventory
		ItemsInInventory.Add(action.itemName);

		// add item in inventory
		Inventory.AddItem(action.itemName);

		nextAction = true;
	}
	
	/// <summary>
	/// Removes the item from ivnentory and items-in-inventory tracker.
	/// </summary>
	/// <param name="action">Action containing item.</param>
	private void _removeItem(ARemoveItem action) {
		// track items added in inventory
		ItemsInInventory.Remove(action.itemName);

		Inventory.RemoveItem(action.itemName);

		nextAction = true;
	}
	
	/// <summary>
	/// Sets the control type.
	/// </summary>
	private void _control(ASetControl action) {
		SetControl(action.controlAction);
		nextAction = true;
	}

	/// <summary>
	/// Takes the control.
	/// Method is public to call it from event triggers.
	/// </summary>
	public void TakeControl() {
		// The stack saves the mode so nested TakeControl calls unwind in reverse order.
		controlStack.Push(currentControl);
		currentControl = ControlTypes.Mute;
		
		menuController.SetControlType(currentControl);
	}

	/// <summary>
	/// Restores control set before the last call of TakeControl.
	/// Method is public to call it from event triggers.
	/// </summary>
	public bool ReturnControl() {
		// Stack.Pop throws InvalidOperationException on an empty stack, so every call must pair
		// with an earlier TakeControl.
		currentControl = controlStack.Pop();
		
		menuController.SetControlType(currentControl);

		// Returns whether more saved modes remain. ResetVM loops on this to unwind the whole
		// stack.
		return controlStack.Count > 0;
	}
	
	/// <summary>
	/// Action wrapper for TakeControl.
	/// </summary>
	private void _takeControl(ATakeControl action) {
		TakeControl();
		nextAction = true;
	}
	
	/// <summary>
	/// Action wrapper for ReturnControl. Returns the control type it was before using TakeControl.
	/// </summary>
	private void _returnControl(AReturnControl action) {
		ReturnControl();
		nextAction = true;
	}

	/// <summary>
	/// Sets the target characte's flag.
	/// </summary>
	private void _setFlag(ASetFlag action) {
		// Sets the property by reflection. The analytics below match on the target object's name
		// and the new value cast to int.
		action.propertyInfo.SetValue(action.target, action.flag_value);
		nextAction = true;

		if (action.target.name == "vaxitovState" && (int)action.flag_value == 2) {
			gameAnalytics.LogEvent ("Adventure", "TookTheRag");

		} else if (action.target.name == "vaxitovState" && (int)action.flag_value == 3) {
			gameAnalytics.LogEvent ("Adventure", "WashedFloor");

		} else if (action.target.name == "vaxitovState" && (int)action.flag_value == 4) {
			gameAnalytics.LogEvent ("Adventure", "ComeToDvorFirstTime");

		} else if (action.target.name == "vaxitovState" && (int)action.flag_value == 5) {
			gameAnalytics.LogEvent ("Adventure", "GiveMobileToPalych");

		} else if (action.target.name == "vaxitovState" && (int)action.flag_value == 7) {
			gameAnalytics.LogEvent ("Adventure", "TookThePoliceHat");

		} else if (action.target.name == "taxistState" && (int)action.flag_value == 2) {
			gameAnalytics.LogEvent ("Adventure", "TalkToTaxistFirstTime");

		} else if (action.target.name == "taxistState" && (int)action.flag_value == 4) {
			gameAnalytics.LogEvent ("Adventure", "GiveMagazineToTaxist");

		} else if (action.target.name == "carState" && (int)action.flag_value == 1) {
			gameAnalytics.LogEvent ("Adventure", "DirtyTheCar");
			
		} else if (action.target.name == "carState" && (int)action.flag_value == 2) {
			gameAnalytics.LogEvent ("Adventure", "CleanTheCar");
			
		} else if (action.target.name == "carState" && (int)action.flag_value == 3) {
			gameAnalytics.LogEvent ("Adventure", "TookMoneyFromTaxist");
			
		} else if (action.target.name == "carState" && (int)action.flag_value == 4) {
			gameAnalytics.LogEvent ("Adventure", "TiedRopeToTaxiCar");
			
		} else if (action.target.name == "musorkaState" && (int)action.flag_value == 2) {
			gameAnalytics.LogEvent ("Adventure", "FlippedTrash");
			
		} else if (action.target.name == "musorkaState" && (int)action.flag_value == 1) {
			gameAnalytics.LogEvent ("Adventure", "TookSpraypaint");
			
		} else if (action.target.name == "stopSignState" && (int)action.flag_value == 1) {
			gameAnalytics.LogEvent ("Adventure", "PutInToPuddle");
			
		} else if (action.target.name == "stopSignState" && (int)action.flag_value == 2) {
			gameAnalytics.LogEvent ("Adventure", "AttachPoliceHatToStopsign");
			
		} else if (action.target.name == "stopSignState" && (int)action.flag_value == 3) {
			gameAnalytics.LogEvent ("Adventure", "DrawStopsignOnPoliceHat");
			
		} else if (action.target.name == "babushkaState" && (int)action.flag_value == 1) {
			gameAnalytics.LogEvent ("Adventure", "SpraypaintPoliceSign");
			
		} else if (action.target.name == "babushkaState" && (int)action.flag_value == 2) {
			gameAnalytics.LogEvent ("Adventure", "TookSeedsFromGranny");
			
		} else if (action.target.name == "prodavshicaState" && (int)action.flag_value == 3) {
			gameAnalytics.LogEvent ("Adventure", "TookMobileFromGirl");
			
		} else if (action.target.name == "birdsState" && (int)action.flag_value == 1) {
			gameAnalytics.LogEvent ("Adventure", "KillBirdls");
			
		} else if (action.target.name == "birdsState" && (int)action.flag_value == 2) {
			gameAnalytics.LogEvent ("Adventure", "TookBirds");
			
		} else if (action.target.name == "birdsState" && (int)action.flag_value == 3) {
			gameAnalytics.LogEvent ("Adventure", "TookMagazineFromGranny");
			
		}
	}
	
	/// <summary>
	/// Sets the active item of character.
	/// </summary>
	/// <param name="action">Character and item number to make an active.</param>
	private void _setActiveItem(ASetActiveItem action) {
		action.character.SetActiveItem(action.item_num);
		nextAction = true;
	}
	
	/// <summary>
	/// Sets the visibility of level item.
	/// </summary>
	/// <param name="action">Level game item and visibility flag.</param>
	private void _setLevelItemVisibility(ASetLevelItemVisibility action) {
		if (action.visibility == true) {
			action.levelGameItem.Show(action.duration);
		}
		else {
			action.levelGameItem.Hide(action.duration);
		}
		
		nextAction = true;
	}
	
	/// <summary>
	/// Sets the target active zone enabled.
	/// </summary>
	private void _setActiveZoneEnabled(ASetActiveZoneEnabled action) {
		action.active_zone.SetCollisionEnabled(action.state);
		nextAction = true;
	}

	/// <summary>
	/// Saves the game if the current state allows it.
	/// </summary>
	private void _saveGame(ASaveGame action) {
		// No save is made in these two story states or outside Full control. The queue still
		// advances either way.
		if (gameplayHandlers.arbuzState != ArbuzState.DergitPalych 
		    && gameplayHandlers.prodavshicaState != ProdavshicaState.GoniaetGolybei) {
			if (currentControl == ControlTypes.Full) {
				var saveLoadMenu = GameObject.Find ("SaveLoadManager").GetComponent<SaveLoadMenu>();
				saveLoadMenu.SaveGame();
			}
		}
		
		nextAction = true;
	}

	private void OnApplicationPause(bool pauseStatus) {
		// do not save game state if application quit
		// before it was launched
		if (!started) {
			return;
		}

	    // Saves only when the app goes to the background, not when it resumes.
	    if (pauseStatus == true && currentControl == ControlTypes.Full 
	       && gameplayHandlers.arbuzState != ArbuzState.DergitPalych
	       && gameplayHandlers.prodavshicaState != ProdavshicaState.GoniaetGolybei) {
			var saveLoadMenu = GameObject.Find ("SaveLoadManager").GetComponent<SaveLoadMenu>();
			saveLoadMenu.SaveGame();
		}
	}

	// public function called on home button
	public void Save () {
		if (currentControl == ControlTypes.Full 
		    && gameplayHandlers.arbuzState != ArbuzState.DergitPalych 
		    && gameplayHandlers.prodavshicaState != ProdavshicaState.GoniaetGolybei) {
			var saveLoadMenu = GameObject.Find ("SaveLoadManager").GetComponent<SaveLoadMenu>();
			saveLoadMenu.SaveGame();
		}
	}

	private void OnApplicationQuit() {
		// do not save game state if application quit
		// before it was launched
		if (!started) {
			return;
		}

		if (currentControl == ControlTypes.Full 
		    && gameplayHandlers.arbuzState != ArbuzState.DergitPalych
		    && gameplayHandlers.prodavshicaState != ProdavshicaState.GoniaetGolybei) {
			var saveLoadMenu = GameObject.Find ("SaveLoadManager").GetComponent<SaveLoadMenu>();
			saveLoadMenu.SaveGame();
		}
	}

	/// <summary>
	/// Invokes a function (target.function_name).
	/// </summary>
	private void _invokeFunc(AInvokeFunc action) {
		// Runs target.function_name after action.time seconds. The queue does not wait for it.
		action.target.Invoke(action.function_name, action.time);
		nextAction = true;
	}
	
	/// <summary>
	/// Shows the inventory.
	/// </summary>
	public void ShowInventory () {
		// Returns without opening when control is Mute or already Inventory.
		if (currentControl == ControlTypes.Mute 
		    || currentControl == ControlTypes.Inventory) {
			return;
		}

		GameObject invBttn = GameObject.Find("InventoryBttn_GO");
		invBttn.transform.localScale = Vector3.one;
		invBttn.GetComponent<Image>().color = new Color(1,1,1,1);

		ResetVM(false);
		
		Borodach.GetComponent<Walking>().Stop(false);

		UnselectItem();
		
		Inventory.Show();

		if (SelectedGameItem != null) {
			prevControl = currentControl;
		}

		currentControl = ControlTypes.Inventory;
		
		menuController.SetControlType(currentControl);
		
		// Stored so that the mouse events of this frame are ignored in Update.
		openInvFrameNum = Time.frameCount;
		
		gameCanvas.GetComponent<AudioSource>().Play();
	}
	
	/// <summary>
	/// Hides the inventory.
	/// </summary>
	public void HideInventory() {
		gameCanvas.GetComponent<AudioSource>().Play();
		OnHideInventory();
	}

	/// <summary>
	/// Always switches control back to Full, whatever mode was active before.
	/// </summary>
	public void OnHideInventory() {
		Inventory.Hide();

		currentControl = ControlTypes.Full;
		
		menuController.SetControlType(currentControl);
	}
	
	/// <summary>
	/// A callback for empty buttons. Plays empty clip.
	/// </summary>
	public void EmptyBttnClick() {
		gameCanvas.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Executes the first action in queue
	/// </summary>
	public void ExecVM() {
		nextAction = true;
		abortAction = false;
	}
	
	/// <summary>
	/// Resets ViewMachine by clearing actions queue and stopping all running coroutines
	/// </summary>
	public void ResetVM(bool ClearControlStack = true) {
		currentAction = null;
		nextAction    = false;
		abortAction   = false;

		actionsList.Clear();

		// Unwinds all TakeControl calls unless told to keep them. Update passes false on taps so
		// scripted control is kept.
		if (ClearControlStack && controlStack.Count > 0) {
			while (ReturnControl()) {};				
		}
		
		if (_moveToLoopCoroutine != null) {
			StopCoroutine(_moveToLoopCoroutine);
		}
		
		if (_rotateToLoopCoroutine != null) {
			StopCoroutine(_rotateToLoopCoroutine);
		}

		// Any exception from stopping these coroutines is ignored so the reset still
		// completes.
		try {
			if (_waitingLoopCoroutine != null) {
				StopCoroutine(_waitingLoopCoroutine);
			}
			if (_sayLoopCoroutine != null) {
				StopCoroutine(_sayLoopCoroutine);
			}
			if (_playStateAnimStartLoopCoroutine != null) {
				StopCoroutine(_playStateAnimStartLoopCoroutine);
			}
			if (_playStateAnimEndLoopCoroutine != null) {
				StopCoroutine(_playStateAnimEndLoopCoroutine);
			}
		} catch(System.Exception)	{
		}
	}
	
	/// <summary>
	/// Sets the control type to given one.
	/// </summary>
	/// <param name="control">Control type to set.</param>
	public void SetControl(ControlTypes control) {
		prevControl = currentControl;
		currentControl = control;
		
		menuController.SetControlType(currentControl);
	}				
	
	/// <summary>
	/// Resets item image to orignal one and hides it.
	/// </summary>
	public void UnselectItem() {
		if (SelectedGameItem != null) {
			// Puts the drag image back at its placeholder, hides it and closes the inventory,
			// which returns control to Full.
			DraggableGameItem.transform.localPosition = new Vector3(0, 0, 0);
			DraggableGameItem.SetActive(false);
			SelectedGameItem = null;
			OnHideInventory();
		}
	}

	private void OnDestroy() {
		// unset static var
		started = false;
	}

	// called from menu button
	public IEnumerator StartGame() {
		yield return new WaitForSeconds(0.2f);
		// check if game is already started

		if (!started) {
			// The static flag makes repeated calls do nothing until this object is destroyed.
			started = true;
			
			ItemsInInventory.Clear();
			Inventory.RemoveAll();

			// run entry dialog provided no save data is found
			if (!config.HasSaveData ()) {
				// A new game starts muted so taps cannot interrupt the entry dialog.
				currentControl = ControlTypes.Mute;
				
				gameplayHandlers.EntryDialog();
			}
			else {
				var saveLoadMenu = GameObject.Find ("SaveLoadManager").GetComponent<SaveLoadMenu>();
				saveLoadMenu.LoadGame();

				gameplayHandlers.PlayAudio();

				// Marks this frame so the release of the menu tap is not handled as a scene tap.
				closeMainMenuFrameNum = Time.frameCount;

				// Restores the control mode that was active before the menu.
				currentControl = prevControl;
			}

			menuController.SetControlType(currentControl);
		}
	}

	private void OnSkipButtonClickHandler() {
		// Skipping only applies while a scripted action holds control (Mute). Update checks
		// whether the action can actually be skipped.
		if ((currentControl == ControlTypes.Mute) && (currentAction != null)) {
			abortAction = true;
		}
	}
}
