// Stand-in for the cabin's controls (device): levers as fields, buttons as delegates the host fires.
using System;
using UnityEngine;
using VehicleDynamics;

namespace Mock
{
	public class MockWheelLoaderInput : MonoBehaviour
	{
		public bool externalInputsEnabled, Ignition, Parking;
		public float Throttle, FrontBrake, Steer, Clutch, Bucket, Boom;
		public Action EventGearUp, EventGearDown, EventProgressiveGearUp, EventProgressiveGearDown, EventToogleThrottleLocked, EventFloatingModeEnableToogle;
		public Action EventKickoutBoomButtonToogle, EventKickoutBoomSavePos, EventKickoutBoomTopModeActive, EventKickoutBoomBottomModeActive;
		public Action EventKickoutBucketButtonToogle, EventKickoutBucketSavePos, EventKickoutBucketTopModeActive, EventKickoutBucketBottomModeActive;
		public Action<XEGearBox.LeverGears> EventLeverGearShift;
	}
}
