// Stand-in for the wheel loader's vehicle model (engine): each part keeps what it is told.
using System;
using UnityEngine;

namespace VehicleDynamics
{
	public class WheelLoaderDriveTrain : MonoBehaviour
	{
		private bool engineStarted;
		public float Clutch;

		public bool IsEngineStarted() => engineStarted;

		public void StartEngine(bool start) => engineStarted = start;

		public void SetClutch(float clutch) => Clutch = clutch;
	}

	public class XEGearBox : MonoBehaviour
	{
		public enum LeverGears
		{
			F,
			N,
			R
		}

		public LeverGears Lever = LeverGears.N;
		public int Gear = 1;

		public void SetFMode() => Lever = LeverGears.F;

		public void SetNMode() => Lever = LeverGears.N;

		public void SetRMode() => Lever = LeverGears.R;

		public void GearUp() => Gear = Math.Min(Gear + 1, 4);

		public void GearDown() => Gear = Math.Max(Gear - 1, 1);

		public void ProgressiveGearUp() => GearUp();

		public void ProgressiveGearDown() => GearDown();
	}

	public class XEThrottle : MonoBehaviour
	{
		public bool IsThrottleLocked;

		public float NormalizedThrottle
		{
			get;
			set => field = IsThrottleLocked ? field : value;
		}

		public void LockThrottle() => IsThrottleLocked = true;

		public void UnlockThrottle() => IsThrottleLocked = false;
	}

	public class XEBrakes : MonoBehaviour
	{
		public float NormalizedBrake;
		public bool ParkingBrake;
	}
}

namespace VehicleDynamics.AGX
{
	public class WheelLoaderXEController : MonoBehaviour
	{
		public enum KickoutMode
		{
			None,
			Top,
			Floating,
			Bottom
		}

		private bool floatingMode;
		public float Steer, Bucket, Boom, KickoutBoomPos, KickoutBucketPos;
		public bool KickoutBoomButtonActive, KickoutBucketButtonActive;
		public KickoutMode KickoutBoomMode, KickoutBucketMode;

		public void SetSteer(float steer) => Steer = steer;

		public void SetBucket(float bucket) => Bucket = bucket;

		public void SetBoom(float boom) => Boom = boom;

		public void FloatingModeEnabled(bool enabled) => floatingMode = enabled;

		public bool IsFloatingModeEnabled() => floatingMode;

		public void SetKickoutBoomButtonActive(bool active) => KickoutBoomButtonActive = active;

		public void SetKickoutBucketButtonActive(bool active) => KickoutBucketButtonActive = active;

		public void SaveKickoutBoomPos() => KickoutBoomPos = Boom;

		public void SaveKickoutBucketPos() => KickoutBucketPos = Bucket;

		public void ActivateKickoutBoomTopOrFloatingMode() => KickoutBoomMode = floatingMode ? KickoutMode.Floating : KickoutMode.Top;

		public void ActivateKickoutBoomBottomMode() => KickoutBoomMode = KickoutMode.Bottom;

		public void ActivateKickoutBucketTopOrFloatingMode() => KickoutBucketMode = floatingMode ? KickoutMode.Floating : KickoutMode.Top;

		public void ActivateKickoutBucketBottomMode() => KickoutBucketMode = KickoutMode.Bottom;
	}
}
