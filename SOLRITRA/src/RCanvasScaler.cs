/*
 * Holds canvas scaling settings like those of Unity's CanvasScaler and applies them to a Canvas on
 * demand. Each property setter stores its value and raises ScalerSettingChanged only when the
 * value really changes, so a listener can reapply the scaling. ApplyScalingToCanvas picks a path
 * by scale mode: constant pixel size copies the settings straight to the canvas, while the
 * screen-size and physical-size paths compute the scale factor from the screen's resolution or DPI
 * at the moment of the call.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SOLRITRA {
	[Serializable]
	public class RCanvasScaler {
		/// <summary>
		/// Excluded from serialization, so this instance comes from the initializer and its
		/// listeners are not saved with the settings.
		/// </summary>
		[NonSerialized]
		public UnityEvent ScalerSettingChanged = new UnityEvent();

		#region public facing UI scale mode variables
		public CanvasScaler.ScaleMode uiScaleMode
		{
			get
			{
				return this._UiScaleMode;
			}
			set
			{
				// The event fires only on a real change, and setting the same value again does
				// nothing; the same guard repeats in every setter below.
				if (this._UiScaleMode != value)
				{
					this._UiScaleMode = value;
					this.ScalerSettingChanged.Invoke();
				}
			}
		}
		public float referencePixelsPerUnit
		{
			get
			{
				return this._referencePixelsPerUnit;
			}
			set
			{
				if (this._referencePixelsPerUnit != value)
				{
					this._referencePixelsPerUnit = value;
					this.ScalerSettingChanged.Invoke();
				}
			}
		}
		public float scaleFactor
		{
			get
			{
				return this._scaleFactor;
			}
			set
			{
				if (this._scaleFactor != value)
				{
					this._scaleFactor = value;
					this.ScalerSettingChanged.Invoke();
				}
			}
		}
		public Vector2 referenceResolution
		{
			get
			{
				return this._referenceResolution;
			}
			set
			{
				if (this._referenceResolution != value)
				{
					this._referenceResolution = value;
					this.ScalerSettingChanged.Invoke();
				}
			}
		}
		public CanvasScaler.ScreenMatchMode screenMatchMode
		{
			get
			{
				return this._screenMatchMode;
			}
			set
			{
				if (this._screenMatchMode != value)
				{
					this._screenMatchMode = value;
					this.ScalerSettingChanged.Invoke();
				}
			}
		}
		public float matchWidthOrHeight
		{
			get
			{
				return this._matchWidthOrHeight;
			}
			set
			{
				if (this._matchWidthOrHeight != value)
				{
					this._matchWidthOrHeight = value;
					this.ScalerSettingChanged.Invoke();
				}
			}
		}
		public CanvasScaler.Unit physicalUnit
		{
			get
			{
				return this._physicalUnit;
			}
			set
			{
				if (this._physicalUnit != value)
				{
					this._physicalUnit = value;
					this.ScalerSettingChanged.Invoke();
				}
			}
		}
		public float fallbackScreenDPI
		{
			get
			{
				return this._fallbackScreenDPI;
			}
			set
			{
				if (this._fallbackScreenDPI != value)
				{
					this._fallbackScreenDPI = value;
					this.ScalerSettingChanged.Invoke();
				}
			}
		}
		public float defaultSpriteDPI
		{
			get
			{
				return this._defaultSpriteDPI;
			}
			set
			{
				if (this._defaultSpriteDPI != value)
				{
					this._defaultSpriteDPI = value;
					this.ScalerSettingChanged.Invoke();
				}
			}
		}
		#endregion

		#region Scaling Methods
		/// <summary>
		/// Writes scaleFactor and referencePixelsPerUnit on the given canvas, and a mode outside
		/// the three cases leaves the canvas untouched. The screen-dependent modes read Screen at
		/// call time, so their result holds only until the screen size or DPI changes.
		/// </summary>
		public void ApplyScalingToCanvas (Canvas canvas) {
			switch (this.uiScaleMode)
			{
				case CanvasScaler.ScaleMode.ConstantPixelSize:
				{
					canvas.scaleFactor = scaleFactor;
					canvas.referencePixelsPerUnit = referencePixelsPerUnit;
					break;
				}
				case CanvasScaler.ScaleMode.ScaleWithScreenSize:
				{
					this.ApplyScalingFor_ScaleWithScreenSize(canvas);
					break;
				}
				case CanvasScaler.ScaleMode.ConstantPhysicalSize:
				{
					this.ApplyScalingFor_ConstantPhysicalSize(canvas);
					break;
				}
			}

		}
		private void ApplyScalingFor_ScaleWithScreenSize(Canvas canvas) {
			Vector2 screen = new Vector2(Screen.width, Screen.height);
			float newScaleFactor = 0f;
			switch (this.screenMatchMode)
			{
				case CanvasScaler.ScreenMatchMode.MatchWidthOrHeight:
				{
					// Working in log2 space makes the blend symmetric: with a 1600x600 screen
					// against 800x600, logWidth=1, logHeight=0, and a match of 0.5 gives 2^0.5,
					// about 1.41, rather than the linear 1.5.
					float logWidth = Mathf.Log(screen.x / this.referenceResolution.x, 2f);
					float logHeight = Mathf.Log(screen.y / this.referenceResolution.y, 2f);
					float logWeightedAverage = Mathf.Lerp(logWidth, logHeight, this.matchWidthOrHeight);
					newScaleFactor = Mathf.Pow(2f, logWeightedAverage);
					break;
				}
				case CanvasScaler.ScreenMatchMode.Expand:
				{
					// Expand takes the smaller axis ratio so the whole reference area fits: a
					// 1600x600 screen against 800x600 gives ratios 2 and 1, so 1.
					newScaleFactor = Mathf.Min(screen.x / this.referenceResolution.x, screen.y / this.referenceResolution.y);
					break;
				}
				case CanvasScaler.ScreenMatchMode.Shrink:
				{
					// Shrink takes the larger ratio, so the same 1600x600 screen gives 2 and the
					// scaled reference area overflows the screen's height.
					newScaleFactor = Mathf.Max(screen.x / this.referenceResolution.x, screen.y / this.referenceResolution.y);
					break;
				}
			}
			// If no match mode case runs, newScaleFactor stays 0 and the canvas gets a zero scale factor.
			canvas.scaleFactor = newScaleFactor;
			// The reference pixels per unit passes through unchanged in this mode.
			canvas.referencePixelsPerUnit = referencePixelsPerUnit;
		}
		private void ApplyScalingFor_ConstantPhysicalSize(Canvas canvas) {
			float currentDpi = Screen.dpi;
			// Screen.dpi reads 0 when the platform cannot report it, and the configured fallback
			// is used in that case.
			float dpi = (currentDpi == 0f) ? this.fallbackScreenDPI : currentDpi;
			// This stays 1 if the unit matches no case, which treats it as inches.
			float unitsPerInch = 1f;
			// Dividing the DPI by the units per inch gives pixels per unit: 96 DPI in points
			// is 96/72, about 1.33.
			switch (this.physicalUnit)
			{
				case CanvasScaler.Unit.Centimeters:
				{
					unitsPerInch = 2.54f;
					break;
				}
				case CanvasScaler.Unit.Millimeters:
				{
					unitsPerInch = 25.4f;
					break;
				}
				case CanvasScaler.Unit.Inches:
				{
					unitsPerInch = 1f;
					break;
				}
				case CanvasScaler.Unit.Points:
				{
					unitsPerInch = 72f;
					break;
				}
				case CanvasScaler.Unit.Picas:
				{
					unitsPerInch = 6f;
					break;
				}
			}
			canvas.scaleFactor = dpi / unitsPerInch;
			// Sprite pixel density is scaled by units per inch over the sprite DPI: with 100,
			// points and 96, this gives 100 * 72 / 96 = 75.
			canvas.referencePixelsPerUnit = this.referencePixelsPerUnit * unitsPerInch / this.defaultSpriteDPI;
		}
		#endregion

		#region Private Clientside Data
		[Tooltip ("The scale mode. Choose between constant pixel size, constant physical size, or scale with screen size.")]
		[SerializeField]
		private CanvasScaler.ScaleMode _UiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
		[Tooltip ("Pixel density within the scaler. Default is 100 pixels per unit.")]
		[SerializeField]
		private float _referencePixelsPerUnit = 100f;
		[Tooltip ("CONSTANT PIXEL SIZE ONLY: The overall scale factor of the UI.")]
		[SerializeField]
		private float _scaleFactor = 1f;
		[Tooltip ("SCALE WITH SCREEN SIZE ONLY: The reference resolution to try and match.")]
		[SerializeField]
		private Vector2 _referenceResolution = new Vector2(800f, 600f);
		[Tooltip ("SCALE WITH SCREEN SIZE ONLY: How the scaler will try to match the reference resolution.")]
		[SerializeField]
		private CanvasScaler.ScreenMatchMode _screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
		[Tooltip ("SCALE WITH SCREEN SIZE ONLY: If MatchMode is set to MatchWidthOrHeight, then this setting says whether to match the reference resolution's height or width values, or something in between")]
		[Range(0f, 1f)]
		[SerializeField]
		private float _matchWidthOrHeight;
		[Tooltip ("CONSTANT PHYSICAL SIZE ONLY: Sets the desired measurement unit.")]
		[SerializeField]
		private CanvasScaler.Unit _physicalUnit = CanvasScaler.Unit.Points;
		[Tooltip ("CONSTANT PHYSICAL SIZE ONLY: The screen DPI setting to assume, if it's unreadable.")]
		[SerializeField]
		private float _fallbackScreenDPI = 96f;
		[Tooltip ("CONSTANT PHYSICAL SIZE ONLY: The sprite DPI setting.")]
		[SerializeField]
		private float _defaultSpriteDPI = 96f;
		#endregion
	}
}
