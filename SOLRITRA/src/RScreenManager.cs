using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SOLRITRA
{
	/// <summary>
	/// Drives menu transitions with two world-space canvases placed in front of one perspective
	/// camera. The primary canvas holds the current menu and the transition canvas holds the
	/// incoming one. The camera is moved or rotated from the primary canvas to the transition
	/// canvas, then reset.
	/// </summary>
	public class RScreenManager : MonoBehaviour
	{
		#region Variables
		/// <summary>
		/// The camera's position, rotation, FOV and far clip plane are changed directly by
		/// transitions, so anything else using this camera will be affected.
		/// </summary>
		[Tooltip("The camera to use for performing transitions. Best to use a camera exclusively for this purpose.")]
		[SerializeField] private Camera guiCamera;

		// Primary canvas member variables
		private Transform cameraTransform = null;
		[Tooltip("The primary menu canvas to adapt to the system- leave empty if you want it to be created automatically.")]
		[SerializeField] private Canvas primaryScreenCanvas = null;
		/// <summary>
		/// These references are filled in by InitScreens, which Awake calls. The raycaster is only
		/// toggled by EnableRaycasting and DisableRaycasting.
		/// </summary>
		private RectTransform primaryScreenTransform = null;
		private RectTransform primaryScreenMenuParent = null;
		private CanvasGroup primaryScreenCanvasGroup = null;
		private GraphicRaycaster primaryScreenRaycaster = null;

		// Transition canvas member variables
		private Canvas transitionScreenCanvas = null;
		private RectTransform transitionScreenTransform = null;
		private RectTransform transitionScreenMenuParent = null;
		private CanvasGroup transitionScreenCanvasGroup = null;

		// Settings for the underlying canvas scaler which will be copied to the actual scaler used for calculations
		[Tooltip("Determines how the UI elements are scaled. Simply match these settings to your primary canvas scaler.")]
		[SerializeField] private RCanvasScaler scalerSettings = new RCanvasScaler();

		// Variables for pushing the screen slightly
		private float currentPushAmount = 0f;
		/// <summary>
		/// Push distance is in the menu parent's local z units. Time is in seconds, so a full push
		/// of 10 takes 0.25 s at a speed of 40 units per second.
		/// </summary>
		private float defaultPushDistance = 10f;
		private float defaultPushTime = 0.25f;
		private bool pushingScreen = false;

		// Cached data for the last viewing resolution and scaler for efficient rebuilding
		private int lastResolutionWidth = 0;
		private int lastResolutionHeight = 0;
		/// <summary>
		/// FitWindowToScreen records this so InPlaceFitWindowToScreen can refit with the same world
		/// size.
		/// </summary>
		private Vector2 lastScaler = Vector2.zero;
		private bool resolutionChanged = false;

		// Transition check boolean
		private bool _transitioning = false;
		/// <summary>
		/// This is informational only. Each coroutine sets it for its own span, and callers must
		/// check it before starting another transition.
		/// </summary>
		public bool transitioning
		{
			get { return _transitioning; }	// should be handled by game systems- this doesn't actually block anything
			private set { _transitioning = value; }
		}

		// Distance of the view from the origin
		private const float viewDistance = 100f;

		// Cached transform reference
		private Transform _transform = null;
		/// <summary>
		/// This hides Component.transform with a lazily cached lookup. The result is the same
		/// Transform.
		/// </summary>
		public new Transform transform
		{
			get
			{
				if (_transform == null)
					_transform = GetComponent<Transform>();

				return _transform;
			}
		}
		#endregion

		#region Unity Event Handler Functions
		/// <summary>
		/// The camera must be resolved before InitScreens, because both canvases take it as their
		/// worldCamera.
		/// </summary>
		private void Awake()
		{
			if (guiCamera == null)	// if the user didn't assign one, just use whatever camera is in the children (a parent camera would carry the screens along)
				guiCamera = GetComponentInChildren<Camera>();

			if (guiCamera == null)	// if there was no assigned camera and none in the children
			{
				Debug.LogError("RScreenManager requires an assigned camera to function properly.");
				// Deactivating here also runs OnDisable, which finds nothing set up and returns.
				gameObject.SetActive(false);
				return;
			}

			// Cache our transform
			cameraTransform = guiCamera.transform;

			// Use a perspective camera with a far clip plane that reaches the screens
			guiCamera.orthographic = false;
			// The canvases sit at viewDistance (100). A skip or convex rotation can reach around
			// twice that, so 300 leaves a margin.
			guiCamera.farClipPlane = 300f;

			// Initialize primary UI canvas, etc. (using passed in canvas if there was one)
			InitScreens();

			lastResolutionWidth = Screen.width;
			lastResolutionHeight = Screen.height;

			// Canvas data is refit both when scaler settings change and, through Update, when the
			// resolution changes.
			scalerSettings.ScalerSettingChanged.AddListener(UpdateScreenData);
			UpdateScreenData();
		}

		/// <summary>
		/// This clears any push offset and camera motion. Otherwise the next enable would start
		/// mid-push or mid-transition.
		/// </summary>
		private void OnDisable()
		{
			// Nothing was set up if Awake found no camera.
			if (cameraTransform == null)
				return;

			// Disabling stops a running transition or push, so their flags and the transition
			// canvas are cleared here.
			transitioning = false;
			transitionScreenCanvas.enabled = false;
			pushingScreen = false;
			currentPushAmount = 0f;
			primaryScreenMenuParent.localPosition = Vector3.zero;
			transitionScreenMenuParent.localPosition = Vector3.zero;

			ResetCamera();
		}

		/// <summary>
		/// A resolution change is applied one frame after it is detected, not on the frame it is
		/// seen.
		/// </summary>
		private void Update()
		{
			if(resolutionChanged)
			{
				UpdateScreenData();
				resolutionChanged = false;
			}

			if (Screen.height != lastResolutionHeight || Screen.width != lastResolutionWidth)
			{
				resolutionChanged = true;
				lastResolutionWidth = Screen.width;
				lastResolutionHeight = Screen.height;
			}
		}
		#endregion

		#region Screen Init / Update Functions
		/// <summary>
		/// This builds or adopts the primary canvas, adds a MenuParent child that push offsets
		/// move, and clones that layout for the transition canvas. The canvases stay disabled until
		/// activated.
		/// </summary>
		private void InitScreens()
		{
			// Set up the primary menu screen canvas
			if(primaryScreenCanvas == null)
			{
				GameObject primaryScreenObject = new GameObject("PrimaryScreen");
				primaryScreenObject.layer = gameObject.layer;
				primaryScreenCanvas = primaryScreenObject.AddComponent<Canvas>();
				primaryScreenTransform = primaryScreenObject.GetComponent<RectTransform>();
				// Parenting under this object keeps the canvas in the same local space as the
				// camera's reset point.
				primaryScreenTransform.SetParent(transform, false);
				primaryScreenCanvasGroup = primaryScreenObject.AddComponent<CanvasGroup>();
				primaryScreenRaycaster = primaryScreenObject.AddComponent<GraphicRaycaster>();
			}
			else
			{
				primaryScreenTransform = primaryScreenCanvas.GetComponent<RectTransform>();
				primaryScreenCanvasGroup = primaryScreenCanvas.GetComponent<CanvasGroup>();

				if (primaryScreenCanvasGroup == null)
					primaryScreenCanvasGroup = primaryScreenCanvas.gameObject.AddComponent<CanvasGroup>();

				primaryScreenRaycaster = primaryScreenCanvas.GetComponent<GraphicRaycaster>();

				if (primaryScreenRaycaster == null)
					primaryScreenRaycaster = primaryScreenCanvas.gameObject.AddComponent<GraphicRaycaster>();
			}

			// disable to prevent OnEnable func call during setup
			primaryScreenCanvas.enabled = false;

			primaryScreenCanvas.renderMode = RenderMode.WorldSpace;
			primaryScreenCanvas.worldCamera = guiCamera;

			Vector2 middleAnchor = new Vector2(0.5f, 0.5f);
			primaryScreenTransform.anchorMin = middleAnchor;
			primaryScreenTransform.anchorMax = middleAnchor;
			primaryScreenTransform.pivot = middleAnchor;

			// This starts hidden and non-interactive. ActivateScreen or ActivateScreenTransition
			// reveal it.
			primaryScreenCanvasGroup.alpha = 0f;
			primaryScreenCanvasGroup.interactable = false;

			// parent for our UI menu window offset support
			GameObject menuParentObject = new GameObject("MenuParent");
			primaryScreenMenuParent = menuParentObject.AddComponent<RectTransform>();
			primaryScreenMenuParent.SetParent(primaryScreenTransform, false);
			primaryScreenMenuParent.anchorMin = Vector2.zero;
			primaryScreenMenuParent.anchorMax = Vector2.one;
			// Stretched to fill the canvas, so menus placed here match the canvas size. Only its z
			// position changes.
			primaryScreenMenuParent.sizeDelta = Vector2.zero;
			primaryScreenMenuParent.pivot = middleAnchor;

			// Set up the transition menu screen canvas
			GameObject transitionScreenObject = new GameObject("TransitionScreen");
			transitionScreenObject.layer = primaryScreenCanvas.gameObject.layer;
			transitionScreenCanvas = transitionScreenObject.AddComponent<Canvas>();

			// disable to prevent OnEnable func call during setup
			transitionScreenCanvas.enabled = false;

			transitionScreenCanvas.renderMode = RenderMode.WorldSpace;
			transitionScreenCanvas.worldCamera = primaryScreenCanvas.worldCamera;
			transitionScreenTransform = transitionScreenObject.GetComponent<RectTransform>();
			// This is a sibling of the primary canvas, so both share the same local frame for the
			// fit and offset maths.
			transitionScreenTransform.SetParent(primaryScreenTransform.parent, false);
			transitionScreenTransform.anchorMin = middleAnchor;
			transitionScreenTransform.anchorMax = middleAnchor;
			transitionScreenTransform.pivot = middleAnchor;

			transitionScreenCanvasGroup = transitionScreenObject.AddComponent<CanvasGroup>();
			transitionScreenCanvasGroup.alpha = 1f;
			transitionScreenCanvasGroup.interactable = false;

			// The clone copies the stretch anchors and pivot of the primary menu parent.
			transitionScreenMenuParent = Instantiate(menuParentObject).GetComponent<RectTransform>();
			transitionScreenMenuParent.SetParent(transitionScreenTransform, false);
		}

		/// <summary>
		/// Local zero and identity are the camera pose that FitWindowToScreen's canvas placement
		/// assumes.
		/// </summary>
		private void ResetCamera()
		{
			cameraTransform.localPosition = Vector3.zero;
			cameraTransform.localRotation = Quaternion.identity;
		}

		public void EnableRaycasting()
		{
			primaryScreenCanvasGroup.interactable = true;
			primaryScreenRaycaster.enabled = true;
		}

		public void DisableRaycasting()
		{
			primaryScreenCanvasGroup.interactable = false;
			primaryScreenRaycaster.enabled = false;
		}

		/// <summary>
		/// Reparenting keeps local layout (worldPositionStays is false), so the menu takes the menu
		/// parent's stretch.
		/// </summary>
		public void SetToPrimaryScreen(Transform newChild)
		{
			newChild.SetParent(primaryScreenMenuParent, false);

			// disable/enable based on some guidance I saw online for forcing event system refreshes
			primaryScreenCanvasGroup.interactable = false;
			primaryScreenCanvasGroup.interactable = true;

			// Should already have been reset to default, but this is here as a just in case feature!
			ResetCamera();
		}

		/// <summary>
		/// The transition canvas ends non-interactive, since it is only shown during motion.
		/// </summary>
		public void SetToTransitionScreen(Transform newChild)
		{
			newChild.SetParent(transitionScreenMenuParent, false);

			// disable/enable based on some guidance I saw online for forcing event system refreshes
			transitionScreenCanvasGroup.interactable = true;
			transitionScreenCanvasGroup.interactable = false;
		}

		public void ActivateScreen()
		{
			// Activate the primary canvas
			primaryScreenCanvasGroup.alpha = 1f;
			primaryScreenCanvasGroup.interactable = true;
			primaryScreenCanvas.enabled = true;
		}

		/// <summary>
		/// A fade-in that returns at once if the canvas is already enabled. Alpha rises linearly
		/// over transitionTime, updating about 30 times per second. Example: with 1 s, at 0.5 s the
		/// alpha is 0.5. Input is only enabled after the loop.
		/// </summary>
		public IEnumerator ActivateScreenTransition(float transitionTime)
		{
			if (primaryScreenCanvas.enabled)		// already enabled
				yield break;

			transitioning = true;

			// Start with the full GUI clear and then fade it in
			primaryScreenCanvasGroup.alpha = 0f;
			primaryScreenCanvasGroup.interactable = false;
			primaryScreenCanvas.enabled = true;
			
			float transitionGoal = Time.time + transitionTime;
			int transitionFPS = 30;
			WaitForSeconds waitTimer = new WaitForSeconds(1f / transitionFPS);

			while(Time.time <= transitionGoal)
			{
				// A transitionTime of zero makes this divide by zero. The loop body still runs
				// once, because Time.time equals the goal.
				float normalizedProgress = 1f - (transitionGoal - Time.time) / transitionTime;
				primaryScreenCanvasGroup.alpha = 0f + normalizedProgress;
				
				yield return waitTimer;
			}

			primaryScreenCanvasGroup.alpha = 1f;
			primaryScreenCanvasGroup.interactable = true;

			transitioning = false;
		}

		public void DeactivateScreen()
		{
			// Hide the primary canvas
			primaryScreenCanvasGroup.alpha = 0f;
			primaryScreenCanvasGroup.interactable = false;
			primaryScreenCanvas.enabled = false;
		}

		/// <summary>
		/// The mirror of the fade-in: it returns at once if the canvas is already disabled, and
		/// input is cut at the start.
		/// </summary>
		public IEnumerator DeactivateScreenTransition(float transitionTime)
		{
			if (!primaryScreenCanvas.enabled)		// not already enabled
				yield break;

			transitioning = true;

			// Start with the full screen and then fade it out
			primaryScreenCanvasGroup.alpha = 1f;
			primaryScreenCanvasGroup.interactable = false;

			float transitionGoal = Time.time + transitionTime;
			int transitionFPS = 30;
			WaitForSeconds waitTimer = new WaitForSeconds(1f / transitionFPS);

			while (Time.time <= transitionGoal)
			{
				float normalizedProgress = 1f - (transitionGoal - Time.time) / transitionTime;
				primaryScreenCanvasGroup.alpha = 1f - normalizedProgress;
				
				yield return waitTimer;
			}

			primaryScreenCanvasGroup.alpha = 0f;
			primaryScreenCanvas.enabled = false;

			transitioning = false;
		}

		/// <summary>
		/// This moves both menu parents toward z = defaultPushDistance at a frame-rate-independent
		/// speed. It stops early if ReturnScreenForward clears pushingScreen. A second call while
		/// pushing does nothing.
		/// </summary>
		public IEnumerator PushScreenBack()
		{
			if (pushingScreen)
				yield break;

			pushingScreen = true;

			while (currentPushAmount < defaultPushDistance)
			{
				if (!pushingScreen)
					yield break;

				currentPushAmount += (defaultPushDistance * Time.deltaTime) / defaultPushTime;

				if (currentPushAmount > defaultPushDistance)
					currentPushAmount = defaultPushDistance;

				// Gently push the menu back on the z axis
				primaryScreenMenuParent.localPosition = new Vector3(0f, 0f, currentPushAmount);
				transitionScreenMenuParent.localPosition = new Vector3(0f, 0f, currentPushAmount);

				yield return null;
			}
		}

		/// <summary>
		/// This only runs after a push has started. Clearing the flag first makes a running
		/// PushScreenBack exit. It reverses from the current amount, so an interrupted push returns
		/// smoothly.
		/// </summary>
		public IEnumerator ReturnScreenForward()
		{
			if (!pushingScreen)
				yield break;

			pushingScreen = false;

			while (currentPushAmount > 0)
			{
				if (pushingScreen)
					yield break;

				currentPushAmount -= (defaultPushDistance * Time.deltaTime) / defaultPushTime;

				if (currentPushAmount < 0f)
					currentPushAmount = 0f;

				// Gently bring the menu forward on the z axis
				primaryScreenMenuParent.localPosition = new Vector3(0f, 0f, currentPushAmount);
				transitionScreenMenuParent.localPosition = new Vector3(0f, 0f, currentPushAmount);

				yield return null;
			}
		}
		#endregion

		#region Screen Transition Functions
		/// <summary>
		/// This does nothing while a transition runs or when the direction maps to a zero vector.
		/// Straight variants translate the camera, and rotate variants turn it.
		/// </summary>
		public IEnumerator ScreenTransition(RTransitionOptions transitionOptions, ScreenDirections direction)
		{
			if (!transitioning)
			{
				Vector3 vectorDirection = RHelperFunctions.DirectionToVector(direction);
				if (vectorDirection == Vector3.zero)
					yield break;

				switch (transitionOptions.transitionType)
				{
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
					case TransitionTypes.None:		// I'm not sure how the menu was transitioned if no transition type was used, but just in case!
						yield break;
					default:
						Debug.LogError("Transition type isn't handled by the Screen Manager.", this);
						yield break;
				}
			}
		}

		// Initiates a linear transition effect by translating both of the screen canvases
		// Note: this doesn't use Time.deltaTime for movement, but should work since it's not compounded and there's no framerate dependency
		// (Basic math: a distance covered over a specific time starting at 0 aside from normalizing that distance should be guaranteed a dist of one when the time is up)
		private IEnumerator StraightTransition(Vector3 direction, RTransitionOptions transitionOptions)
		{
			transitioning = true;

			// Turn the transitioning screen on
			transitionScreenCanvas.enabled = true;

			// set stuff up
			Vector3 startPosition = Vector3.zero;
			Vector3 endPosition = startPosition;

			// Fit the windows on the screens for vertical FOV
			Vector2 worldScreenSize = GetWorldScreenSize(90f, false);
			// A 90° vertical FOV at distance 100 gives a world screen height of 200.
			guiCamera.fieldOfView = 90f;

			FitWindowToScreen(primaryScreenCanvas, primaryScreenTransform, worldScreenSize);
			FitWindowToScreen(transitionScreenCanvas, transitionScreenTransform, worldScreenSize);

			// See if we'll be using the alternate mode for this transition
			bool skip = false;
			if (transitionOptions.transitionType == TransitionTypes.LinearAndSkip || transitionOptions.transitionType == TransitionTypes.DiagonalAndSkip)
				skip = true;

			bool diagonal = false;
			if (transitionOptions.transitionType == TransitionTypes.Diagonal || transitionOptions.transitionType == TransitionTypes.DiagonalAndSkip)
				diagonal = true;

			if (!diagonal)
			{
				float length;
				float scale;

				// Horizontal moves shift by one canvas width in world units (sizeDelta ×
				// localScale). Vertical moves use the height. Skip doubles it to jump past an
				// adjacent screen.
				if (new[] { Vector3.left, Vector3.right }.Contains(direction))     // x axis shift required
				{
					length = primaryScreenTransform.sizeDelta.x;
					scale = primaryScreenTransform.localScale.x;
				}
				else                                                        // y axis shift required
				{
					length = primaryScreenTransform.sizeDelta.y;
					scale = primaryScreenTransform.localScale.y;
				}

				Vector3 distance = direction * length * scale;

				if (skip)
					distance *= 2f;

				// Only the transition canvas is offset. The camera then travels the same distance,
				// so the new menu ends up centred.
				transitionScreenTransform.Translate(distance);
				endPosition += distance;
			}
			else    // going diagonally between menus
			{
				float width = primaryScreenTransform.sizeDelta.x;
				float height = primaryScreenTransform.sizeDelta.y;
				float xScale = primaryScreenTransform.localScale.x;
				float yScale = primaryScreenTransform.localScale.y;

				Vector3 distance = Vector3.zero;

				// X is partially correct, Y is totally negative from expectations
				if (direction == Vector3.right)     // Go DOWN a bit and RIGHT a bit
				{
					distance = Vector3.right * width * xScale;
					distance += Vector3.down * height * yScale;
				}
				else if (direction == Vector3.down) // Go LEFT a bit and DOWN a bit- IS CORRECT
				{
					distance = Vector3.left * width * xScale;
					distance += Vector3.down * height * yScale;
				}

				// X partially correct, Y correct
				if (direction == Vector3.left)  // Go LEFT a bit and UP a bit - IS CORRECT
				{
					distance = Vector3.left * width * xScale;
					distance += Vector3.up * height * yScale;
				}
				else if (direction == Vector3.up)   // Go RIGHT a bit and UP a bit - IS CORRECT
				{
					distance = Vector3.right * width * xScale;
					distance += Vector3.up * height * yScale;
				}

				if (skip)
					distance *= 2f;

				transitionScreenTransform.Translate(distance);
				endPosition += distance;
			}

			// Actually Animate towards the goal- basic math (same comments as distance for x/y axes above)
			float timer = 0f;
			while (timer <= transitionOptions.transitionTime)
			{
				cameraTransform.localPosition = Vector3.Lerp(startPosition, endPosition, timer / transitionOptions.transitionTime);
				yield return null;
				timer += Time.deltaTime;
			}

			// This snaps to the exact end position, since the last loop step usually stops short
			// of it.
			cameraTransform.localPosition = endPosition;
			// The camera is left at endPosition here, not reset. SetToPrimaryScreen resets it
			// after the menus are swapped.
			transitionScreenCanvas.enabled = false;

			transitioning = false;
		}

		// Initiates a rotational transition effect by translating both of the screen canvases
		// Note: this doesn't use Time.deltaTime for movement, but should work since it's not compounded and there's no framerate dependency
		// (Basic math: a distance covered over a specific time starting at 0 aside from normalizing that distance should be guaranteed a dist of one when the time is up)
		private IEnumerator RotateTransition(Vector3 direction, RTransitionOptions transitionOptions)
		{
			transitioning = true;

			// Turn the transitioning screen on
			transitionScreenCanvas.enabled = true;

			// See if we'll be using the alternate mode for this transition
			bool skip = false;
			if (transitionOptions.transitionType == TransitionTypes.RotateAndSkip || transitionOptions.transitionType == TransitionTypes.ConvexRotateAndSkip)
				skip = true;

			// Allows for the transition to be skipped as if we did a straight transition with the current rotate/convex settings
			float transitionMultiplier = 1f;
			if (skip)
				transitionMultiplier = 2f;

			// See if we'll be using the convex mode for this transition
			bool convex = false;
			if (transitionOptions.transitionType == TransitionTypes.ConvexRotate || transitionOptions.transitionType == TransitionTypes.ConvexRotateAndSkip)
				convex = true;

			// Convert the rotation to an actual number
			int degrees = (int)transitionOptions.rotationOptions;

			// Rotation points for screen (if it's concave, it's going to center on the camera)
			// if convex, it's centered on a point determined by view distance and start point (which projects us slightly forward from the centerpoint)
			Vector3 concaveCenterPoint = cameraTransform.position;
			// The pivot is 200 units ahead, which is twice the canvas distance. Rotating around it
			// swings the camera outward around the canvases instead of turning in place.
			Vector3 convexCenterPoint = cameraTransform.position + (Vector3.forward * viewDistance * 2f);    // projecting by 2x actually centers nicely
			
			Vector3 axis;

			// Horizontal turns express the angle as a horizontal FOV, so it is converted to the
			// vertical FOV Unity uses. The new screen then sits exactly one view-width away.
			if (new[] { Vector3.left, Vector3.right }.Contains(direction))		// using direction means that degrees are using horizontal fov for calculation
			{
				// Figure out a vertical rotation axis
				if (direction == Vector3.left)
					axis = Vector3.down;
				else
					axis = Vector3.up;
				
				// If convex, invert the transition
				if (convex)
					axis *= -1f;

				// Convert the rotation to vertical FOV, which is the FOV Unity uses (though its adapted for horizontal FOV)
				float vFOV = ConvertHFOVtoVFOV(degrees);

				// Fit the windows on the screens for vertical FOV
				Vector2 worldScreenSize = GetWorldScreenSize(vFOV, false);
				guiCamera.fieldOfView = vFOV;

				FitWindowToScreen(primaryScreenCanvas, primaryScreenTransform, worldScreenSize);
				FitWindowToScreen(transitionScreenCanvas, transitionScreenTransform, worldScreenSize);

				if (!convex)
					transitionScreenTransform.RotateAround(concaveCenterPoint, axis, degrees * transitionMultiplier);
				else
					transitionScreenTransform.RotateAround(convexCenterPoint, axis, degrees * transitionMultiplier);
			}
			else	// everything else (using vertical direction means we can directly rotate, as degrees are now being projected from vert fov)
			{
				// Figure out a horizontal rotation axis
				if (direction == Vector3.up)
					axis = Vector3.left;
				else
					axis = Vector3.right;

				// If convex, invert the transition
				if (convex)
					axis *= -1f;

				// Fit the windows on the screens for the specified degress for vertical FOV
				Vector2 worldScreenSize = GetWorldScreenSize(degrees, false);
				// Vertical turns use the angle directly as the vertical FOV, so the incoming
				// screen sits exactly one view-height away.
				guiCamera.fieldOfView = degrees;

				FitWindowToScreen(primaryScreenCanvas, primaryScreenTransform, worldScreenSize);
				FitWindowToScreen(transitionScreenCanvas, transitionScreenTransform, worldScreenSize);

				if (!convex)
					transitionScreenTransform.RotateAround(concaveCenterPoint, axis, degrees * transitionMultiplier);
				else
					transitionScreenTransform.RotateAround(convexCenterPoint, axis, degrees * transitionMultiplier);
			}

			// Rotate the camera with respect to the origin based on the total degrees that it rotated
			float step = 0f;
			float lastStep = 0f;
			// This maps elapsed seconds onto a 0..1 progress value. A transitionTime of zero would
			// make it infinite.
			float rate = 1 / transitionOptions.transitionTime;

			while (step <= 1f)
			{
				// We don't want to translate the camera localPosition with respect to the origin in order for space consistency for the transition
				if (convex == false)
					cameraTransform.Rotate(axis, degrees * transitionMultiplier * (step - lastStep), Space.World);
				else
					cameraTransform.RotateAround(convexCenterPoint, axis, degrees * transitionMultiplier * (step - lastStep));

				lastStep = step;
				yield return null;
				step += (Time.deltaTime * rate);
			}

			// The camera returns to its rest pose, so the primary canvas must receive the new menu
			// before it is shown again.
			cameraTransform.localPosition = Vector3.zero;
			cameraTransform.localRotation = Quaternion.identity;
			
			transitionScreenCanvas.enabled = false;
			transitioning = false;
		}
		#endregion

		#region Helper & Utility Functions
		/// <summary>
		/// This refits both canvases for a 90° vertical FOV. Transitions refit for their own FOV.
		/// </summary>
		private void UpdateScreenData()
		{
			// Set the window to scale appropriately across the menu
			Vector2 maxScreenArea = GetWorldScreenSize(90f);
			FitWindowToScreen(primaryScreenCanvas, primaryScreenTransform, maxScreenArea);
			FitWindowToScreen(transitionScreenCanvas, transitionScreenTransform, maxScreenArea);
		}

		/// <summary>
		/// sizeDelta is the screen in canvas units, and localScale maps it onto the world area at
		/// distance 100. Example: 1920 px at scaleFactor 1 with a 200-unit area gives a scale of
		/// about 0.104. Position and rotation are also reset, which undoes transition offsets.
		/// </summary>
		private void FitWindowToScreen(Canvas canvas, RectTransform transform, Vector2 scaler)
		{
			scalerSettings.ApplyScalingToCanvas(canvas);
			transform.sizeDelta = new Vector2(Screen.width / canvas.scaleFactor, Screen.height / canvas.scaleFactor);
			transform.localScale = new Vector3(
				scaler.x / Screen.width * canvas.scaleFactor,
				scaler.y / Screen.height * canvas.scaleFactor,
				1f);
			transform.localRotation = Quaternion.LookRotation(Vector3.forward);
			transform.localPosition = Vector3.forward * viewDistance;

			// cache the scaler for info
			lastScaler = scaler;
		}

		// Shortcut for when we don't want to adjust positions
		private void InPlaceFitWindowToScreen(Canvas canvas, RectTransform transform)
		{
			// Cache current position
			Vector3 originalPosition = transform.localPosition;
			// FitWindowToScreen overwrites the pose, so it is saved here and restored afterwards.
			Quaternion originalRotation = transform.localRotation;

			// Reorient window
			FitWindowToScreen(canvas, transform, lastScaler);

			// Restore position
			transform.localPosition = originalPosition;
			transform.localRotation = originalRotation;
		}

		// IMPORTANT: this is affected by the guiCamera itself!
		private Vector2 GetWorldScreenSize(float degrees, bool doNotChangeFOV = false)
		{
			// This measures the visible world rectangle at viewDistance by projecting viewport
			// corners. The FOV is only restored when doNotChangeFOV is true; otherwise the camera
			// keeps the given FOV.
			float backup = guiCamera.fieldOfView;
			guiCamera.fieldOfView = degrees;
			Vector3 pointA = guiCamera.ViewportToWorldPoint(new Vector3(0f, 0f, viewDistance));
			Vector3 pointB = guiCamera.ViewportToWorldPoint(new Vector3(1f, 0f, viewDistance));
			Vector3 pointC = guiCamera.ViewportToWorldPoint(new Vector3(0f, 1f, viewDistance));

			// Restore original FOV
			if (doNotChangeFOV)
				guiCamera.fieldOfView = backup;

			return new Vector2(Vector3.Distance(pointA, pointB), Vector3.Distance(pointA, pointC));
		}

		// From http://answers.unity3d.com/questions/500707/fieldofview-horizontal-instead-of-vertical.html
		private float ConvertHFOVtoVFOV(float degrees)
		{
			float hFOVrad = degrees * Mathf.Deg2Rad;
			// This uses the camera's current aspect. Example: a 90° horizontal FOV at 16:9 gives
			// about 58.7° vertical.
			float vFOVrad = Mathf.Atan(Mathf.Tan(hFOVrad * 0.5f) / guiCamera.aspect) * 2f;
			return vFOVrad * Mathf.Rad2Deg;
		}
		#endregion
	}
}
