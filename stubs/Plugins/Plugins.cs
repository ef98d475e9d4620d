// Plain stand-ins of the third-party code the game calls (an ad plug-in, two camera scripts and a
// vehicle control hub): MonoBehaviours with just the members the game uses.
using UnityEngine;
using UnityStandIn;

/// <summary>Ad plug-in stand-in: showing the interstitial is reported.</summary>
public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public void ShowInterstitial()
	{
		Host.Report("ad: interstitial shown");
	}
}

/// <summary>Bike follow camera stand-in.</summary>
public class BikeCamera : MonoBehaviour
{
}

/// <summary>Vehicle control hub stand-in.</summary>
public class controlHub : MonoBehaviour
{
}

namespace EVP
{
	/// <summary>Vehicle follow camera stand-in with its smooth-follow settings.</summary>
	public class VehicleCameraController : MonoBehaviour
	{
		[System.Serializable]
		public class SmoothFollowSettings
		{
			public float distance = 10f;
			public float height = 5f;
			public float viewHeightRatio = 0.5f;
			public float heightDamping = 2f;
		}

		public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings();
	}
}
