/*
 * Connects a mock wheel loader input source to the vehicle's drive train, controller, gearbox,
 * throttle and brakes, all taken from the same GameObject. Continuous controls such as throttle,
 * steering, clutch, brakes, bucket, boom and parking are copied every frame, but only while
 * external inputs are enabled. Discrete actions such as gear changes, throttle lock, floating mode
 * and kickout settings arrive as events, which are subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;
using Mock;
using VehicleDynamics;
using VehicleDynamics.AGX;

public class WheelLoaderInputManager : MonoBehaviour
{
	private MockWheelLoaderInput wheelLoaderInput;
	private WheelLoaderDriveTrain wheelLoaderDriveTrain;
	private WheelLoaderXEController wheelLoaderController;
	private XEGearBox gearBox;
	private XEThrottle throttle;
	private XEBrakes brakes;

	/// <summary>
	/// All components must be on this GameObject; if the input component is missing, the event
	/// subscriptions below throw.
	/// </summary>
	void Start()
	{
		this.wheelLoaderInput = GetComponent<MockWheelLoaderInput>();
		this.wheelLoaderDriveTrain = GetComponent<WheelLoaderDriveTrain>();
		this.wheelLoaderController = GetComponent<WheelLoaderXEController>();
		this.gearBox = GetComponent<XEGearBox>();
		this.throttle = GetComponent<XEThrottle>();
		this.brakes = GetComponent<XEBrakes>();

		this.wheelLoaderInput.EventGearUp += GearUp;
		this.wheelLoaderInput.EventGearDown += GearDown;
		this.wheelLoaderInput.EventLeverGearShift += LeverGearShift;
		this.wheelLoaderInput.EventProgressiveGearUp += ProgressiveGearUp;
		this.wheelLoaderInput.EventProgressiveGearDown += ProgressiveGearDown;
		this.wheelLoaderInput.EventToogleThrottleLocked += ToogleThrottleLocked;
		this.wheelLoaderInput.EventFloatingModeEnableToogle += ToogleFloatingMode;
		this.wheelLoaderInput.EventKickoutBoomButtonToogle += KickoutBoomButtonToogle;
		this.wheelLoaderInput.EventKickoutBoomSavePos += KickoutBoomSavePos;
		this.wheelLoaderInput.EventKickoutBoomTopModeActive += KickoutBoomTopModeActive;
		this.wheelLoaderInput.EventKickoutBoomBottomModeActive += KickoutBoomBottomModeActive;
		this.wheelLoaderInput.EventKickoutBucketButtonToogle += KickoutBucketButtonToogle;
		this.wheelLoaderInput.EventKickoutBucketSavePos += KickoutBucketSavePos;
		this.wheelLoaderInput.EventKickoutBucketTopModeActive += KickoutBucketTopModeActive;
		this.wheelLoaderInput.EventKickoutBucketBottomModeActive += KickoutBucketBottomModeActive;
	}

	void Update()
	{
		// When external inputs are disabled nothing is written, so the components keep the values
		// they last received or that other code sets.
		if (this.wheelLoaderInput.externalInputsEnabled)
		{
			UpdateIgnition();
			UpdateThrottle();
			UpdateSteer();
			UpdateClutch();
			UpdateBrakes();
			UpdateBucket();
			UpdateBoom();
			UpdateParking();
		}
	}

	private void UpdateIgnition()
	{
		// Ignition can only start the engine; releasing it never stops it, and the started check
		// avoids calling StartEngine again on every frame.
		if (this.wheelLoaderInput.Ignition && !this.wheelLoaderDriveTrain.IsEngineStarted())
		{
			this.wheelLoaderDriveTrain.StartEngine(true);
		}
	}

	private void UpdateThrottle()
	{
		// Throttle is passed through unscaled, so its range is whatever the input reports.
		this.throttle.NormalizedThrottle = this.wheelLoaderInput.Throttle;
	}

	private void UpdateBrakes()
	{
		// Only the front brake input drives the normalized brake value.
		this.brakes.NormalizedBrake = this.wheelLoaderInput.FrontBrake;
	}

	private void UpdateSteer()
	{
		this.wheelLoaderController.SetSteer(this.wheelLoaderInput.Steer);
	}

	private void UpdateClutch()
	{
		this.wheelLoaderDriveTrain.SetClutch(this.wheelLoaderInput.Clutch);
	}

	private void UpdateBucket()
	{
		this.wheelLoaderController.SetBucket(this.wheelLoaderInput.Bucket);
	}

	private void UpdateBoom()
	{
		this.wheelLoaderController.SetBoom(this.wheelLoaderInput.Boom);
	}

	private void UpdateParking()
	{
		// Parking is reassigned every frame, so while inputs are enabled the input value overrides
		// any other change to the parking brake.
		this.brakes.ParkingBrake = this.wheelLoaderInput.Parking;
	}

	/// <summary>
	/// Public, unlike the other handlers, so other code can also call gear changes directly.
	/// </summary>
	public void GearUp()
	{
		this.gearBox.GearUp();
	}

	public void GearDown()
	{
		this.gearBox.GearDown();
	}

	private void ProgressiveGearDown()
	{
		this.gearBox.ProgressiveGearDown();
	}

	private void ProgressiveGearUp()
	{
		this.gearBox.ProgressiveGearUp();
	}

	private void LeverGearShift(XEGearBox.LeverGears gear)
	{
		// Gears other than F, N and R fall through without changing the gearbox.
		switch (gear)
		{
			case XEGearBox.LeverGears.F:
				this.gearBox.SetFMode();
				break;
			case XEGearBox.LeverGears.N:
				this.gearBox.SetNMode();
				break;
			case XEGearBox.LeverGears.R:
				this.gearBox.SetRMode();
				break;
		}
	}

	private void ToogleThrottleLocked()
	{
		// Reads the current lock state and applies the opposite, so each event flips it once.
		if (this.throttle.IsThrottleLocked)
		{
			this.throttle.UnlockThrottle();
		}
		else
		{
			this.throttle.LockThrottle();
		}
	}

	private void ToogleFloatingMode()
	{
		// Like the other toggles, this inverts the controller's current floating mode state rather
		// than tracking a state of its own.
		this.wheelLoaderController.FloatingModeEnabled(!this.wheelLoaderController.IsFloatingModeEnabled());
	}

	private void KickoutBoomButtonToogle()
	{
		this.wheelLoaderController.SetKickoutBoomButtonActive(!this.wheelLoaderController.KickoutBoomButtonActive);
	}

	private void KickoutBoomTopModeActive()
	{
		this.wheelLoaderController.ActivateKickoutBoomTopOrFloatingMode();
	}

	private void KickoutBoomBottomModeActive()
	{
		this.wheelLoaderController.ActivateKickoutBoomBottomMode();
	}

	private void KickoutBoomSavePos()
	{
		// Saving a kickout position is handled entirely by the controller; this class keeps no
		// position state.
		this.wheelLoaderController.SaveKickoutBoomPos();
	}

	private void KickoutBucketButtonToogle()
	{
		this.wheelLoaderController.SetKickoutBucketButtonActive(!this.wheelLoaderController.KickoutBucketButtonActive);
	}

	private void KickoutBucketTopModeActive()
	{
		this.wheelLoaderController.ActivateKickoutBucketTopOrFloatingMode();
	}

	private void KickoutBucketBottomModeActive()
	{
		this.wheelLoaderController.ActivateKickoutBucketBottomMode();
	}

	private void KickoutBucketSavePos()
	{
		this.wheelLoaderController.SaveKickoutBucketPos();
	}

	void OnDestroy()
	{
		// The try block catches failures during unsubscription, such as a missing input component,
		// and logs them instead of throwing during destruction.
		try
		{
			this.wheelLoaderInput.EventGearUp -= GearUp;
			this.wheelLoaderInput.EventGearDown -= GearDown;
			this.wheelLoaderInput.EventLeverGearShift -= LeverGearShift;
			this.wheelLoaderInput.EventProgressiveGearUp -= ProgressiveGearUp;
			this.wheelLoaderInput.EventProgressiveGearDown -= ProgressiveGearDown;
			this.wheelLoaderInput.EventToogleThrottleLocked -= ToogleThrottleLocked;
			this.wheelLoaderInput.EventFloatingModeEnableToogle -= ToogleFloatingMode;
			this.wheelLoaderInput.EventKickoutBoomButtonToogle -= KickoutBoomButtonToogle;
			this.wheelLoaderInput.EventKickoutBoomSavePos -= KickoutBoomSavePos;
			this.wheelLoaderInput.EventKickoutBoomTopModeActive -= KickoutBoomTopModeActive;
			this.wheelLoaderInput.EventKickoutBoomBottomModeActive -= KickoutBoomBottomModeActive;
			this.wheelLoaderInput.EventKickoutBucketButtonToogle -= KickoutBucketButtonToogle;
			this.wheelLoaderInput.EventKickoutBucketSavePos -= KickoutBucketSavePos;
			this.wheelLoaderInput.EventKickoutBucketTopModeActive -= KickoutBucketTopModeActive;
			this.wheelLoaderInput.EventKickoutBucketBottomModeActive -= KickoutBucketBottomModeActive;
		}
		catch (System.Exception ex)
		{
			print("WheelLoaderInputManager destroyed " + ex);
		}
	}
}
