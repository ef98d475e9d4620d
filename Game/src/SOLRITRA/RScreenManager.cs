/*
 * Renders menus on two world-space canvases set in front of a dedicated perspective camera, and
 * animates between them by moving or rotating that camera. Awake finds the camera, builds or
 * adopts the primary canvas, creates a transition canvas beside it, and sizes both to fill the
 * view at a fixed distance. SetToPrimaryScreen and SetToTransitionScreen parent menus under each
 * canvas. ScreenTransition offsets or rotates the transition canvas and animates the camera toward
 * it. The transitioning flag blocks overlapping transitions, while the push coroutines share
 * pushingScreen and currentPushAmount.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SOLRITRA {

	public class RScreenManager : MonoBehaviour {

		// Primary Variables //////

		public bool transitioning { get; private set; }
		/// <summary>
		/// Looks up the Transform on first use and caches it; the new modifier hides the inherited
		/// member inside this class.
		/// </summary>
		public new Transform transform { get {
				if (_transform == null) {
					_transform = GetComponent<Transform>();
				}
				return _transform;
			} }
		private Transform _transform;

		// Global Constants //////
		private const float viewDistance = 100f;

		// Global Variables //////

		[SerializeField]
		[Tooltip("Determines how the UI elements are scaled. Simply match these settings to your primary canvas scaler.")]
		private RCanvasScaler scalerSettings = new RCanvasScaler();

		[SerializeField]
		[Tooltip("The camera to use for performing transitions. Best to use a camera exclusively for this purpose.")]
		private Camera guiCamera;
		
		/// <summary>
		/// Set in Awake only when a camera exists; OnDisable uses null here to tell that setup
		/// never ran.
		/// </summary>
		private Transform cameraTransform;

		[SerializeField]
		[Tooltip("The primary menu canvas to adapt to the system- leave empty if you want it to be created automatically.")]
		private Canvas primaryScreenCanvas;		// This is the primary canvas that is observed when navigating through the HUD
		private RectTransform primaryScreenTransform;
		private RectTransform primaryScreenMenuParent;
		private CanvasGroup primaryScreenCanvasGroup;
		private GraphicRaycaster primaryScreenRaycaster;

		private Canvas transitionScreenCanvas;
		private RectTransform transitionScreenTransform;
		private RectTransform transitionScreenMenuParent;
		private CanvasGroup transitionScreenCanvasGroup;

		/// <summary>
		/// Z offset of both menu parents, kept between 0 and defaultPushDistance by the push
		/// coroutines.
		/// </summary>
		private float currentPushAmount;
		/// <summary>
		/// With distance 10 and time 0.25 seconds, a push moves at 40 units per second of frame
		/// time.
		/// </summary>
		private float defaultPushDistance = 10f;
		private float defaultPushTime = 0.25f;
		/// <summary>
		/// True from the start of PushScreenBack until ReturnScreenForward begins; each coroutine's
		/// loop exits when the other flips it, so the most recent call wins.
		/// </summary>
		private bool pushingScreen;
		/// <summary>
		/// World size last passed to FitWindowToScreen, reused by InPlaceFitWindowToScreen.
		/// </summary>
		private Vector2 lastScaler = Vector2.zero;
		private int lastResolutionWidth;
		private int lastResolutionHeight;
		private bool resolutionChanged;

		// Global Methods //////

		private void Awake() {
			// Falls back to a camera on a child object, since a parent camera would carry the
			// screens along; without any camera the component disables itself before touching the
			// screens.
			if (guiCamera == null) {
				guiCamera = GetComponentInChildren<Camera>();
			}

			if (guiCamera == null) {
				Debug.LogError("RScreenManager requires an assigned camera to function properly.");
				gameObject.SetActive(false);
				return;
			}

			cameraTransform = guiCamera.transform;
			// The FOV-based sizing needs a perspective camera; the far plane leaves room beyond
			// the convex pivot 200 units ahead.
			guiCamera.orthographic = false;
			guiCamera.farClipPlane = 300f;
			// InitScreens must run before UpdateScreenData, which sizes the canvases it creates.
			InitScreens();
			lastResolutionWidth = Screen.width;
			lastResolutionHeight = Screen.height;
			// Refits both canvases whenever the scaler settings report a change.
			scalerSettings.ScalerSettingChanged.AddListener(UpdateScreenData);
			UpdateScreenData();
		}

		private void OnDisable() {
			// Nothing was set up if Awake found no camera.
			if (cameraTransform == null) {
				return;
			}
			// Disabling stops a running transition or push, so their flags and the transition
			// canvas are cleared too.
			transitioning = false;
			transitionScreenCanvas.enabled = false;
			pushingScreen = false;
			currentPushAmount = 0f;
			primaryScreenMenuParent.localPosition = Vector3.zero;
			transitionScreenMenuParent.localPosition = Vector3.zero;
			ResetCamera();
		}

		/// <summary>
		/// The flag is tested before the comparison, so a resize is detected on one frame and
		/// refitted on the next. For example, a switch to 1280x720 updates the stored size at once
		/// and calls UpdateScreenData on the following Update.
		/// </summary>
		private void Update() {
			if (resolutionChanged) {
				UpdateScreenData();
				resolutionChanged = false;
			}
			if (Screen.height != lastResolutionHeight || Screen.width != lastResolutionWidth) {
				resolutionChanged = true;
				lastResolutionWidth = Screen.width;
				lastResolutionHeight = Screen.height;
			}
		}

		// Init Methods //////

		private void InitScreens() {
			// Primary Screen setup //////
			if (primaryScreenCanvas == null) {
				// A created canvas takes this object's layer and is parented keeping local values,
				// so it sits at this transform's origin.
				GameObject canvasObj = new GameObject("PrimaryScreen");
				canvasObj.layer = gameObject.layer;
				primaryScreenCanvas = canvasObj.AddComponent<Canvas>();
				primaryScreenTransform = canvasObj.GetComponent<RectTransform>();
				primaryScreenTransform.SetParent(transform, false);
				primaryScreenCanvasGroup = canvasObj.AddComponent<CanvasGroup>();
				primaryScreenRaycaster = canvasObj.AddComponent<GraphicRaycaster>();
			} else {
				// An assigned canvas keeps its own parent and layer; a missing CanvasGroup or
				// GraphicRaycaster is added.
				primaryScreenTransform = primaryScreenCanvas.GetComponent<RectTransform>();
				primaryScreenCanvasGroup = primaryScreenCanvas.GetComponent<CanvasGroup>();
				if (primaryScreenCanvasGroup == null) {
					primaryScreenCanvasGroup = primaryScreenCanvas.gameObject.AddComponent<CanvasGroup>();
				}
				primaryScreenRaycaster = primaryScreenCanvas.GetComponent<GraphicRaycaster>();
				if (primaryScreenRaycaster == null) {
					primaryScreenRaycaster = primaryScreenCanvas.gameObject.AddComponent<GraphicRaycaster>();
				}
			}
			// The primary canvas starts disabled, transparent and non-interactable until
			// ActivateScreen or ActivateScreenTransition.
			primaryScreenCanvas.enabled = false;

			// Canvas Setup //
			primaryScreenCanvas.renderMode = RenderMode.WorldSpace;
			// The GUI camera is the world-space canvas's event camera, so raycasts go through it.
			primaryScreenCanvas.worldCamera = guiCamera;
			Vector2 centerPivot = new Vector2(0.5f, 0.5f);
			primaryScreenTransform.anchorMin = centerPivot;
			primaryScreenTransform.anchorMax = centerPivot;
			primaryScreenTransform.pivot = centerPivot;
			primaryScreenCanvasGroup.alpha = 0f;
			primaryScreenCanvasGroup.interactable = false;

			// Menu Parent Setup //
			GameObject menuHolderObj = new GameObject("MenuParent");
			primaryScreenMenuParent = menuHolderObj.AddComponent<RectTransform>();
			primaryScreenMenuParent.SetParent(primaryScreenTransform, false);
			primaryScreenMenuParent.anchorMin = Vector2.zero;
			primaryScreenMenuParent.anchorMax = Vector2.one;
			primaryScreenMenuParent.sizeDelta = Vector2.zero;
			primaryScreenMenuParent.pivot = centerPivot;

			// Transition Screen setup //////

			// Canvas Setup //
			GameObject canvasTransitionObj = new GameObject("TransitionScreen");
			// The transition canvas shares the primary's layer, camera and parent, so both are
			// placed in the same space relative to the camera.
			canvasTransitionObj.layer = primaryScreenCanvas.gameObject.layer;
			transitionScreenCanvas = canvasTransitionObj.AddComponent<Canvas>();
			transitionScreenCanvas.enabled = false;
			transitionScreenCanvas.renderMode = RenderMode.WorldSpace;
			transitionScreenCanvas.worldCamera = primaryScreenCanvas.worldCamera;
			transitionScreenTransform = canvasTransitionObj.GetComponent<RectTransform>();
			transitionScreenTransform.SetParent(primaryScreenTransform.parent, false);
			transitionScreenTransform.anchorMin = centerPivot;
			transitionScreenTransform.anchorMax = centerPivot;
			transitionScreenTransform.pivot = centerPivot;
			transitionScreenCanvasGroup = canvasTransitionObj.AddComponent<CanvasGroup>();
			// Never faded; the transition screen is shown and hidden only by enabling its canvas,
			// and it stays non-interactable.
			transitionScreenCanvasGroup.alpha = 1f;
			transitionScreenCanvasGroup.interactable = false;

			// Menu Parent Setup //
			transitionScreenMenuParent = Instantiate(menuHolderObj).GetComponent<RectTransform>();
			transitionScreenMenuParent.SetParent(transitionScreenTransform, false);
		}

		// Public Methods //////

		public void EnableRaycasting() {
			primaryScreenCanvasGroup.interactable = true;
			primaryScreenRaycaster.enabled = true;
		}

		public void DisableRaycasting() {
			primaryScreenCanvasGroup.interactable = false;
			primaryScreenRaycaster.enabled = false;
		}

		/// <summary>
		/// Ends with the group interactable and the camera back at rest. A straight transition
		/// leaves the camera one screen away until this reset.
		/// </summary>
		public void SetToPrimaryScreen(Transform newChild) {
			newChild.SetParent(primaryScreenMenuParent, false);
			primaryScreenCanvasGroup.interactable = false;
			primaryScreenCanvasGroup.interactable = true;
			ResetCamera();
		}

		/// <summary>
		/// Leaves the transition group non-interactable after reparenting.
		/// </summary>
		public void SetToTransitionScreen(Transform newChild) {
			newChild.SetParent(transitionScreenMenuParent, false);
			transitionScreenCanvasGroup.interactable = true;
			transitionScreenCanvasGroup.interactable = false;
		}

		public void ActivateScreen() {
			primaryScreenCanvasGroup.alpha = 1f;
			primaryScreenCanvasGroup.interactable = true;
			primaryScreenCanvas.enabled = true;
		}

		/// <summary>
		/// Fades the primary canvas in over transitionTime, sampling about 30 times per second, and
		/// returns at once if the canvas is already enabled. Input stays off until the fade ends.
		/// </summary>
		public IEnumerator ActivateScreenTransition(float transitionTime) {
			if (primaryScreenCanvas.enabled) {
				yield break;
			}

			transitioning = true;
			primaryScreenCanvasGroup.alpha = 0f;
			primaryScreenCanvasGroup.interactable = false;
			primaryScreenCanvas.enabled = true;

			float transitionGoal = Time.time + transitionTime;
			int transitionFPS = 30;
			WaitForSeconds waitTimer = new WaitForSeconds(1f / transitionFPS);
			while (Time.time <= transitionGoal) {
				// Progress runs from 0 to 1; with 1 second and 0.5 seconds elapsed, remaining
				// 0.5/1 gives progress 0.5 and alpha 0.5.
				float normalizedProgress = 1 - ((transitionGoal - Time.time) / transitionTime);
				primaryScreenCanvasGroup.alpha = 0f + normalizedProgress;
				yield return waitTimer;
			}
			// The last sample usually lands short of 1, so the end values are set explicitly.
			primaryScreenCanvasGroup.alpha = 1f;
			primaryScreenCanvasGroup.interactable = true;
			transitioning = false;
		}

		public void DeactivateScreen() {
			primaryScreenCanvasGroup.alpha = 0f;
			primaryScreenCanvasGroup.interactable = false;
			primaryScreenCanvas.enabled = false;
		}

		/// <summary>
		/// Fades out over transitionTime, doing nothing if the canvas is already disabled. The
		/// canvas stays enabled until alpha reaches 0.
		/// </summary>
		public IEnumerator DeactivateScreenTransition(float transitionTime) {
			if (!primaryScreenCanvas.enabled) {
				yield break;
			}

			transitioning = true;
			primaryScreenCanvasGroup.alpha = 1f;
			primaryScreenCanvasGroup.interactable = false;

			float transitionGoal = Time.time + transitionTime;
			int transitionFPS = 30;
			WaitForSeconds waitTimer = new WaitForSeconds(1f / transitionFPS);
			while (Time.time <= transitionGoal) {
				float normalizedProgress = 1 - ((transitionGoal - Time.time) / transitionTime);
				primaryScreenCanvasGroup.alpha = 1f - normalizedProgress;
				yield return waitTimer;
			}
			primaryScreenCanvasGroup.alpha = 0f;
			primaryScreenCanvas.enabled = false;
			transitioning = false;
		}

		/// <summary>
		/// Pushes both menu parents away from the camera along z. At 60 fps each frame adds 10 ×
		/// (0.0167 / 0.25) ≈ 0.67, reaching 10 in about 15 frames. The flag stays true after the
		/// push completes.
		/// </summary>
		public IEnumerator PushScreenBack() {
			if (pushingScreen) {
				yield break;
			}
			pushingScreen = true;

			while (currentPushAmount < defaultPushDistance) {
				if (!pushingScreen) {
					yield break;
				}
				currentPushAmount += defaultPushDistance * (Time.deltaTime / defaultPushTime);
				// Clamps the last step so the offset never passes defaultPushDistance.
				if (currentPushAmount > defaultPushDistance) {
					currentPushAmount = defaultPushDistance;
				}
				primaryScreenMenuParent.localPosition = new Vector3(0, 0, currentPushAmount);
				transitionScreenMenuParent.localPosition = new Vector3(0, 0, currentPushAmount);
				yield return null;
			}
		}

		/// <summary>
		/// Runs only after a push. It clears the flag first so a running PushScreenBack stops, then
		/// returns to 0 at the same rate. A new push sets the flag again and ends this loop.
		/// </summary>
		public IEnumerator ReturnScreenForward() {
			if (!pushingScreen) {
				yield break;
			}

			pushingScreen = false;

			while (currentPushAmount > 0f) {
				if (pushingScreen) {
					yield break;
				}

				currentPushAmount -= defaultPushDistance * (Time.deltaTime / defaultPushTime);
				if (currentPushAmount < 0f) {
					currentPushAmount = 0f;
				}
				primaryScreenMenuParent.localPosition = new Vector3(0, 0, currentPushAmount);
				transitionScreenMenuParent.localPosition = new Vector3(0, 0, currentPushAmount);
				yield return null;
			}
		}
		
		/// <summary>
		/// Ignored while a transition is running. A zero direction vector or type None returns
		/// without changing anything; the other handled types run to completion before this
		/// coroutine finishes.
		/// </summary>
		public IEnumerator ScreenTransition(RTransitionOptions transitionOptions, ScreenDirections direction) {
			if (!transitioning) {
				Vector3 vectorDirection = RHelperFunctions.DirectionToVector(direction);

				if (vectorDirection == Vector3.zero) {
					yield break;
				}

				switch (transitionOptions.transitionType) {
					case TransitionTypes.Linear:
					case TransitionTypes.LinearAndSkip:
					case TransitionTypes.Diagonal:
					case TransitionTypes.DiagonalAndSkip:
						yield return StartCoroutine(StraightTransition(vectorDirection, transitionOptions));
						break;
					case TransitionTypes.Rotate:
					case TransitionTypes.RotateAndSkip:
					case TransitionTypes.ConvexRotate:
					case TransitionTypes.ConvexRotateAndSkip:
						yield return StartCoroutine(RotateTransition(vectorDirection, transitionOptions));
						break;
					case TransitionTypes.None:
						yield break;
					default:
						Debug.LogError("Transition type isn't handled by the Screen Manager.", this);
						yield break;
				}
			}
		}

		// Private Methods //////

		private IEnumerator StraightTransition(Vector3 direction, RTransitionOptions transitionOptions) {
			// Refits both canvases for a 90-degree vertical FOV and places the transition canvas
			// one screen away, or two when skipping. The camera then slides there linearly over
			// transitionTime.
			transitioning = true;
			transitionScreenCanvas.enabled = true;

			Vector3 startPosition = Vector3.zero;
			Vector3 endPosition = startPosition;
			Vector2 worldScreenSize = GetWorldScreenSize(90f, false);
			guiCamera.fieldOfView = 90f;
			FitWindowToScreen(primaryScreenCanvas, primaryScreenTransform, worldScreenSize);
			FitWindowToScreen(transitionScreenCanvas, transitionScreenTransform, worldScreenSize);
			
			bool skip = transitionOptions.transitionType == TransitionTypes.LinearAndSkip || transitionOptions.transitionType == TransitionTypes.DiagonalAndSkip;
			bool diagonal = transitionOptions.transitionType == TransitionTypes.Diagonal || transitionOptions.transitionType == TransitionTypes.DiagonalAndSkip;

			// Let's setup the straight transition //
			if (!diagonal) {
				float length;
				float scale;
				// Left and right move by the canvas width in world units (sizeDelta times
				// localScale), up and down by its height. For example, width 1920 at scale 0.185
				// gives about 355 units, or 710 when skipping.
				if (new List<Vector3> { Vector3.left, Vector3.right }.Contains(direction)) {
					length = primaryScreenTransform.sizeDelta.x;
					scale = primaryScreenTransform.localScale.x;
				} else {
					length = primaryScreenTransform.sizeDelta.y;
					scale = primaryScreenTransform.localScale.y;
				}
				Vector3 distance = direction * length * scale;
				if (skip) {
					distance *= 2;
				}
				// Translate moves along the canvas's own axes, which FitWindowToScreen has just
				// reset to face forward.
				transitionScreenTransform.Translate(distance);
				endPosition += distance;
			} else {
				// Diagonal maps each direction to a corner: right goes right-down, down goes
				// left-down, left goes left-up and up goes right-up. Any other vector leaves the
				// distance zero.
				float width = primaryScreenTransform.sizeDelta.x;
				float height = primaryScreenTransform.sizeDelta.y;
				float xScale = primaryScreenTransform.localScale.x;
				float yScale = primaryScreenTransform.localScale.y;
				Vector3 distance = Vector3.zero;
				if (direction == Vector3.right) {
					distance = Vector3.right * width * xScale;
					distance += Vector3.down * height * yScale;
				} else if (direction == Vector3.down) {
					distance = Vector3.left * width * xScale;
					distance += Vector3.down * height * yScale;
				}

				if (direction == Vector3.left) {
					distance = Vector3.left * width * xScale;
					distance += Vector3.up * height * yScale;
				} else if (direction == Vector3.up) {
					distance = Vector3.right * width * xScale;
					distance += Vector3.up * height * yScale;
				}
				if (skip) {
					distance *= 2;
				}
				transitionScreenTransform.Translate(distance);
				endPosition += distance;
			}

			float timer = 0f;
			while (timer <= transitionOptions.transitionTime) {
				// The timer advances after each yield, so the first frame shows the start
				// position.
				cameraTransform.localPosition = Vector3.Lerp(startPosition, endPosition, timer / transitionOptions.transitionTime);
				yield return null;
				timer += Time.deltaTime;
			}
			// Snaps to the exact end; the camera stays here until SetToPrimaryScreen calls
			// ResetCamera.
			cameraTransform.localPosition = endPosition;
			transitionScreenCanvas.enabled = false;
			transitioning = false;
		}

		private IEnumerator RotateTransition(Vector3 direction, RTransitionOptions transitionOptions) {
			// Rotates the transition canvas about a pivot by the chosen angle, doubled when
			// skipping, then turns the camera the same way over transitionTime. Concave turns
			// pivot at the camera. Convex turns pivot 200 units ahead and use the reversed axis,
			// so the camera orbits that point.
			transitioning = true;
			transitionScreenCanvas.enabled = true;
			bool skip = transitionOptions.transitionType == TransitionTypes.RotateAndSkip || transitionOptions.transitionType == TransitionTypes.ConvexRotateAndSkip;
			float transitionMultiplier = 1;
			if (skip) {
				transitionMultiplier = 2;
			}
			bool convex = transitionOptions.transitionType == TransitionTypes.ConvexRotate || transitionOptions.transitionType == TransitionTypes.ConvexRotateAndSkip;
			// The enum's numeric value is used directly as the angle in degrees.
			int degrees = (int)transitionOptions.rotationOptions;

			// Let's do some math here //
			Vector3 concaveCenterPoint = cameraTransform.position;
			Vector3 convexCenterPoint = cameraTransform.position + Vector3.forward * viewDistance * 2f;
			Vector3 axis;

			if (new List<Vector3> { Vector3.left, Vector3.right }.Contains(direction)) {
				
				if (direction == Vector3.left) {
					// Rotate left
					axis = Vector3.down;
				} else {
					// Rotate right
					axis = Vector3.up;
				}
				if (convex) {
					axis *= -1;
				}

				// For sideways turns the angle is treated as the horizontal FOV and converted to
				// the vertical FOV the camera uses, so the canvas is sized to the view width that
				// angle covers.
				float vFOV = ConvertHFOVtoVFOV(degrees);
				Vector2 worldScreenSize = GetWorldScreenSize(vFOV, false);
				guiCamera.fieldOfView = vFOV;
				FitWindowToScreen(primaryScreenCanvas, primaryScreenTransform, worldScreenSize);
				FitWindowToScreen(transitionScreenCanvas, transitionScreenTransform, worldScreenSize);

				if (!convex) {
					transitionScreenTransform.RotateAround(concaveCenterPoint, axis, degrees * transitionMultiplier);
				} else {
					transitionScreenTransform.RotateAround(convexCenterPoint, axis, degrees * transitionMultiplier);
				}
			} else {
				if (direction == Vector3.up) {
					// Rotate up
					axis = Vector3.left;
				} else {
					// Rotate down
					axis = Vector3.right;
				}
				if (convex) {
					axis *= -1;
				}

				// For vertical turns the angle is used directly as the vertical FOV.
				Vector2 worldScreenSize = GetWorldScreenSize(degrees, false);
				guiCamera.fieldOfView = degrees;
				FitWindowToScreen(primaryScreenCanvas, primaryScreenTransform, worldScreenSize);
				FitWindowToScreen(transitionScreenCanvas, transitionScreenTransform, worldScreenSize);

				if (!convex) {
					transitionScreenTransform.RotateAround(concaveCenterPoint, axis, degrees * transitionMultiplier);
				} else {
					transitionScreenTransform.RotateAround(convexCenterPoint, axis, degrees * transitionMultiplier);
				}
			}

			float step = 0f;
			float lastStep = 0f;
			float rate = 1 / transitionOptions.transitionTime;

			// Step is the fraction of time elapsed, and each frame turns by the increment since
			// the previous frame. The loop exits once step passes 1, and the camera is then
			// snapped back to its rest pose.
			while (step <= 1f) {
				if (!convex) {
					cameraTransform.Rotate(axis, degrees * transitionMultiplier * (step - lastStep), Space.World);
				} else {
					cameraTransform.RotateAround(convexCenterPoint, axis, degrees * transitionMultiplier * (step - lastStep));
				}
				lastStep = step;
				yield return null;
				step += Time.deltaTime * rate;
			}

			cameraTransform.localPosition = Vector3.zero;
			cameraTransform.localRotation = Quaternion.identity;
			transitionScreenCanvas.enabled = false;
			transitioning = false;
		}

		/// <summary>
		/// Refits both canvases to the 90-degree view. Because GetWorldScreenSize is called with
		/// doNotChangeFOV false, this also leaves the camera FOV at 90.
		/// </summary>
		private void UpdateScreenData() {
			Vector2 worldScreenSize = GetWorldScreenSize(90f, false);
			FitWindowToScreen(primaryScreenCanvas, primaryScreenTransform, worldScreenSize);
			FitWindowToScreen(transitionScreenCanvas, transitionScreenTransform, worldScreenSize);
		}
		
		/// <summary>
		/// Gives the canvas a size in canvas units of screen pixels divided by scaleFactor, scaled
		/// to span exactly the given world size, facing forward at viewDistance. At a 90-degree
		/// vertical FOV the view is 200 units tall, so a 1920x1080 screen at scaleFactor 1 gives
		/// about 355.6x200 world units and a scale of about 0.185 on both axes.
		/// </summary>
		private void FitWindowToScreen(Canvas canvas, RectTransform transform, Vector2 scaler) {
			scalerSettings.ApplyScalingToCanvas(canvas);
			transform.sizeDelta = new Vector2(Screen.width / canvas.scaleFactor, Screen.height / canvas.scaleFactor);
			transform.localScale = new Vector3(scaler.x / Screen.width * canvas.scaleFactor, scaler.y / Screen.height * canvas.scaleFactor, 1f);
			transform.localRotation = Quaternion.LookRotation(Vector3.forward);
			transform.localPosition = Vector3.forward * viewDistance;
			lastScaler = scaler;
		}

		/// <summary>
		/// Refits with the last world size but restores position and rotation, so a canvas offset
		/// or rotated for a transition stays in place.
		/// </summary>
		private void InPlaceFitWindowToScreen(Canvas canvas, RectTransform transform) {
			Vector3 lastPosition = transform.localPosition;
			Quaternion lastRotation = transform.localRotation;
			FitWindowToScreen(canvas, transform, lastScaler);
			transform.localPosition = lastPosition;
			transform.localRotation = lastRotation;
		}

		/// <summary>
		/// Puts the camera back at its rest pose under its parent.
		/// </summary>
		private void ResetCamera() {
			cameraTransform.localPosition = Vector3.zero;
			cameraTransform.localRotation = Quaternion.identity;
		}

		// Utility Methods //////

		private Vector2 GetWorldScreenSize(float degrees, bool doNotChangeFOV = false) {
			// Measures the view's world width and height at viewDistance for the given vertical
			// FOV by projecting three viewport corners. The camera keeps the new FOV unless
			// doNotChangeFOV is true.
			float oldFOV = guiCamera.fieldOfView;
			guiCamera.fieldOfView = degrees;
			Vector3 bottomLeft = guiCamera.ViewportToWorldPoint(new Vector3(0f, 0f, viewDistance));
			Vector3 bottomRight = guiCamera.ViewportToWorldPoint(new Vector3(1f, 0f, viewDistance));
			Vector3 topLeft = guiCamera.ViewportToWorldPoint(new Vector3(0f, 1f, viewDistance));
			if (doNotChangeFOV) {
				guiCamera.fieldOfView = oldFOV;
			}
			return new Vector2(Vector3.Distance(bottomLeft, bottomRight), Vector3.Distance(bottomLeft, topLeft));
		}

		/// <summary>
		/// Converts a horizontal FOV to a vertical one using the camera aspect. For example, 90
		/// degrees at 16:9: tan 45 = 1, divided by 1.778 gives 0.5625, atan gives about 29.4,
		/// doubled to about 58.7 degrees.
		/// </summary>
		private float ConvertHFOVtoVFOV(float degrees) {
			float hFOVrad = degrees * Mathf.Deg2Rad;
			float tanHalfVFOV = Mathf.Tan(hFOVrad * 0.5f) / guiCamera.aspect;
			float vFOVrad = Mathf.Atan(tanHalfVFOV) * 2f;
			return vFOVrad * Mathf.Rad2Deg;
		}
		
	}

}
