/*
 * Drives a camera that smoothly follows a target, normally the player, and lets the player pan by
 * holding and dragging the mouse. It also applies a screen shake that can be turned off. Update
 * runs the steps in order: the temporary-target timer, skybox swap, smooth follow, drag panning,
 * then shake. The movingScreen flag holds off the follow while panning or shaking. Shake state and
 * drag timing are static, so Shake and WantsToMoveView can be called without an instance. The last
 * instance to run Awake sets that shared state.
 */
using System;
using TwitchChatter;
using UnityEngine;
using UnityEngine.EventSystems;

public class SmartCamera : MonoBehaviour {

	private static bool isShakingEnabled = true;
	private static readonly string CAMERA_SHAKE_ENABLED_KEY = "camera.shake";
	/// <summary>
	/// Used when no preference is stored, so shaking is on by default.
	/// </summary>
	private static readonly int CAMERA_SHAKE_ENABLED_DEFAULT = 1;

	public float timeToStartMovingScreen = 1f;
	private static float elapsedTimeSinceBtnDown = 0;
	private Camera theCamera;
	private static float shakeDuration = 0f;
	private static float shakeIntensity = 0f;
	/// <summary>
	/// Point the camera returns to when a shake ends; recorded by Shake and by GoToTargetInmediate.
	/// </summary>
	private static Vector3 cameraStablePosition = Vector3.zero;
	public float horizontalSpeed = -1f;
	public float verticalSpeed = -1f;
	public float dampTime = 0.15f;
	public Skybox skybox;
	private Material newSkyBoxMaterial;

	private Transform target;

	private float secondsOnNewTarget;
	private Action OnBackToPlayer;



	private bool movingScreen = false;
	private bool movingFinished = false;
	private Vector3 velocity = Vector3.zero;

	void Awake () {
		shakeDuration = 0f;
		elapsedTimeSinceBtnDown = 0f;
		theCamera = GetComponent<Camera> ();
		cameraStablePosition = transform.position;
		secondsOnNewTarget = 0;
		SmartCamera.isShakingEnabled = LoadShakingEnabledProperty();
	}

	/// <summary>
	/// Snaps to the player and records a stable position, then MoveSmothly turns following on.
	/// </summary>
	void Start () {
		target = GameManager.instance.player.transform;
		Center ();
		GoToTargetInmediate ();
		MoveSmothly ();
	}

	/**
	 * Go to the target and wait for seconds
	 * The camera will go back to player after that seconds
	 */
	public void GoToTargetTemporarily (Transform target, float seconds, bool goInmediate, Action OnBackToPlayer) {
		// Once seconds elapse in Update, the target goes back to the player and the callback runs
		// once. With seconds 0 this happens on the next frame.
		this.target = target;
		if (goInmediate) {
			GoToTargetInmediate ();
		}
		secondsOnNewTarget = seconds;
		this.OnBackToPlayer = OnBackToPlayer;
	}

	public void SetNewSkyBoxMaterial (Material material) {
		newSkyBoxMaterial = material;
	}

	/// <summary>
	/// Re-enables following and marks any drag as done, so the next click starts from a clean
	/// state.
	/// </summary>
	public void MoveSmothly () { 
		movingScreen = false;
		movingFinished = true;
	}

	public void GoToTargetInmediate () {
		transform.position = new Vector3 (target.position.x, target.position.y, transform.position.z);
		cameraStablePosition = transform.position;
	}

	void Update () {		
		GameState cgs = GameManager.instance.stateInputHandler.GetCurrentGameState ();

		if (secondsOnNewTarget > 0) {
			secondsOnNewTarget -= Time.deltaTime;
		} else {
			if (GameManager.instance.player != null) {
				if (target != GameManager.instance.player.transform) {
					target = GameManager.instance.player.transform;
				}
			}
			if (OnBackToPlayer != null) {
				OnBackToPlayer ();
				OnBackToPlayer = null;
			}
		}

		if (newSkyBoxMaterial != null && skybox.material != newSkyBoxMaterial) {
			skybox.material = newSkyBoxMaterial;
		}

		if (!movingScreen && target != null) {
			// Uses the target's viewport depth to find the world point at the screen center, so
			// delta is the offset that would center the target. SmoothDamp then eases toward it
			// over about dampTime seconds.
			Vector3 point = theCamera.WorldToViewportPoint (target.position);
			Vector3 delta = target.position - theCamera.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, point.z));
			Vector3 destination = transform.position + delta;
			transform.position = Vector3.SmoothDamp (transform.position, destination, ref velocity, dampTime);
		}		

		if (InGame (cgs)) {
			if (!EventSystem.current.IsPointerOverGameObject ()) {
				if (Input.GetMouseButtonDown (0)) {					
					elapsedTimeSinceBtnDown = 0;
					// A new click resumes following only if the previous drag finished. After a
					// pan, the view stays where it was left until this next click.
					if (movingFinished) {
						movingScreen = false;
						movingFinished = false;
					}
				} else if (Input.GetMouseButton (0)) {					
					elapsedTimeSinceBtnDown += Time.deltaTime;					

					// Panning starts only after the button has been held over 0.3 s and no UI item
					// is being dragged. From then on, movingScreen suspends the follow.
					if (WantsToMoveView ()) {
						movingScreen = true;
						// With the default -1 speeds the camera moves opposite to the mouse, so
						// the scene appears to move with the pointer.
						float movementH = horizontalSpeed * Input.GetAxis ("Mouse Y");
						float movementV = verticalSpeed * Input.GetAxis ("Mouse X");

						transform.Translate (movementV, movementH, 0);
						
					}
				} else if (Input.GetMouseButtonUp (0)) {
					elapsedTimeSinceBtnDown = 0;
					movingFinished = true;
				}

			}
		}
		
		if (isShakingEnabled && shakeDuration > 0) {
			movingScreen = true;
			// Offsets by a random point within a sphere of radius shakeIntensity around the stable
			// position, and keeps following suspended.
			transform.localPosition = UnityEngine.Random.insideUnitSphere * shakeIntensity + cameraStablePosition;
			shakeDuration -= Time.deltaTime;
			// An exact zero is pushed to -1 so the reset branch below still runs next frame.
			if (shakeDuration == 0) {
				shakeDuration = -1;
			}
		} else if (shakeDuration < 0) {
			// Ends the shake: following resumes and the camera returns to the stable position.
			movingScreen = false;
			shakeDuration = 0;
			transform.localPosition = cameraStablePosition;
		}


	}

	/// <summary>
	/// Captures the main camera's position as the rest point, so the shake centers on where the
	/// camera is now.
	/// </summary>
	public static void Shake (float duration, float intensity) {
		cameraStablePosition = Camera.main.transform.position;
		shakeDuration = duration;
		shakeIntensity = intensity;
	}

	public static bool WantsToMoveView () {
		return elapsedTimeSinceBtnDown > 0.3f && UIBaseDragEnabled.objectBeingDragged == null;
	}

	private bool InGame (GameState cgs) {
		return GameState.InGame.Equals(cgs) || GameState.InGameNeedsTarget.Equals(cgs);
	}

	/// <summary>
	/// Snaps a world distance to whole screen pixels for an orthographic camera. With a height of
	/// 1080 and a size of 5, a unit is 108 px, so 1.234 units become 133.27 px, round to 133, and
	/// come back as about 1.2315.
	/// </summary>
	public static float RoundToNearestPixel (float unityUnits, Camera viewingCamera) {
		float valueInPixels = (Screen.height / (viewingCamera.orthographicSize * 2)) * unityUnits;
		valueInPixels = Mathf.Round (valueInPixels);
		float roundedUnityUnits = valueInPixels / (Screen.height / (viewingCamera.orthographicSize * 2));
		return roundedUnityUnits;
	}

	public void Center () {
		transform.position = new Vector3 (GameManager.instance.player.transform.position.x, GameManager.instance.player.transform.position.y, transform.localPosition.z);
		Vector3 finalPos = new Vector3 (RoundToNearestPixel (transform.position.x, theCamera), RoundToNearestPixel (transform.position.y, theCamera), transform.position.z);
		transform.position = finalPos;

	}

	public Camera GetCameraObject () {
		return theCamera;
	}

    /// <summary>
    /// Saves at once so the choice survives a restart; any instance reads it back in Awake.
    /// </summary>
    public static void SetShakingEnabled(bool isEnabled) {
        SmartCamera.isShakingEnabled = isEnabled;

        PlayerPrefs.SetInt(CAMERA_SHAKE_ENABLED_KEY, isEnabled ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool LoadShakingEnabledProperty() {
        // Any stored value other than 0 counts as enabled.
        return PlayerPrefs.GetInt(CAMERA_SHAKE_ENABLED_KEY, CAMERA_SHAKE_ENABLED_DEFAULT) == 0 ? false : true;
    }

    public static bool IsShakingEnabled() {
        return SmartCamera.isShakingEnabled;
    }
}
