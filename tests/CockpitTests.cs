/*
 * Drives the cockpit's throttle, stick and gyro input through simulated touches and gyro
 * attitudes, advancing the host frame by frame. Finger turns a point in the UI camera's world
 * units into the screen pixels that Input.touches carries. Touches replaces the whole touch list
 * for the following frames. Each check reads a handle's local position or GetValue after frames
 * have run.
 */
using System;
using UnityEngine;
using Xunit;

public class CockpitTests : HostTest {
	// A finger on the cockpit camera's view of the world point (x, y).
	static Touch Finger(int id, float x, float y, TouchPhase phase){
		// h is the orthographic camera's half height and w its half width by the screen's aspect,
		// so x = -w lands on pixel 0, x = 0 on the centre and x = w on Screen.width.
		float h = Scenes.uiCamera.orthographicSize, w = h * Screen.width / Screen.height;
		return new Touch{ fingerId = id, position = new Vector2((x / w + 1) / 2 * Screen.width, (y / h + 1) / 2 * Screen.height), phase = phase };
	}

	static void Touches(params Touch[] touches){ Input.touches = touches; }

	static void Cockpit(){
		Load("Game");
		Host.Frame();
	}

	[Fact]
	public void DraggingTheThrottleMovesItAlongTheTrackAndItStaysWhereLeft(){
		Cockpit();
		InputSlider throttle = Scenes.throttle;	// track at (-1.4, -0.5), swing 0.5
		Touches(Finger(0, -1.4f, -0.5f, TouchPhase.Began));
		Host.Frame();
		Touches(Finger(0, -1.3f, -0.1f, TouchPhase.Moved));
		Host.Frame();
		// The finger is 0.4 above the track's centre, yet the handle has gone only 0.04 after one
		// frame: it follows the finger over time, and only along the track, so x stays 0.
		Assert.Equal(0.04f, throttle.sliderHolder.localPosition.y, 3);
		Assert.Equal(0, throttle.sliderHolder.localPosition.x);
		Assert.True(throttle.disableColliders[0].enabled);
		Host.Run(0.5f);
		// The value maps the handle's -0.5 to 0.5 onto 0 to 1, so an offset of 0.4 gives (0.4 +
		// 0.5) / 1 = 0.9.
		Assert.Equal(0.9f, throttle.GetValue(), 3);
		Touches(Finger(0, -1.4f, 0.15f, TouchPhase.Moved));
		Host.Run(0.5f);
		Assert.Equal(0.5f, throttle.sliderHolder.localPosition.y, 3);
		Touches();
		Host.Run(1);
		Assert.Equal(1, throttle.GetValue(), 3);
	}

	[Fact]
	public void TheStickSpringsBackWhenReleasedOrWhenItsFingerReachesAnotherUICollider(){
		Cockpit();
		InputSlider stick = Scenes.stick;	// track at (1, -0.5), swing 0.5
		Touches(Finger(0, 1, -0.5f, TouchPhase.Began));
		Host.Frame();
		Touches(Finger(0, 1.4f, -0.5f, TouchPhase.Moved));
		Host.Run(0.5f);
		Assert.Equal(0.9f, stick.GetValue(), 3);
		Touches();
		Host.Run(0.5f);
		Assert.Equal(0.5f, stick.GetValue(), 3);

		Touches(Finger(0, 1, -0.5f, TouchPhase.Began));
		Host.Frame();
		Touches(Finger(0, 1.65f, -0.5f, TouchPhase.Moved));
		Host.Run(0.5f);
		Assert.Equal(1, stick.GetValue(), 3);
		// A second finger on the throttle leaves the stick held; only finger 0 itself reaching the
		// throttle's collider lets the stick spring back.
		Touches(Finger(1, -1.4f, -0.5f, TouchPhase.Began), Finger(0, 1.65f, -0.5f, TouchPhase.Moved));
		Host.Run(0.5f);
		Assert.Equal(1, stick.GetValue(), 3);
		Touches(Finger(0, -1.4f, -0.5f, TouchPhase.Moved));
		Host.Run(0.5f);
		Assert.Equal(0.5f, stick.GetValue(), 3);
	}

	[Fact]
	public void SetValueMovesTheHandleOverTimeAndSetValueInstantAtOnce(){
		Cockpit();
		InputSlider throttle = Scenes.throttle;
		throttle.SetValueInstant(0.25f);
		Assert.Equal(-0.25f, throttle.sliderHolder.localPosition.y, 3);
		throttle.SetValue(1);
		Host.Frame();
		Assert.Equal(-0.21f, throttle.sliderHolder.localPosition.y, 3);
		Host.Run(1);
		Assert.Equal(1, throttle.GetValue(), 3);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FirstGyroInputIsKeptAndLaterCopiesDestroyThemselves(bool supportsGyroscope){
		SystemInfo.supportsGyroscope = supportsGyroscope;
		Load("Game");
		GyroInput first = GyroInput.manager;
		Assert.Equal(supportsGyroscope, Input.gyro.enabled);
		Load("Game");
		Assert.Same(first, GyroInput.manager);
		Assert.True(first);
		Assert.False(Scenes.gyro);
	}

	/// <summary>
	/// Angle of q's rotation in degrees, 2 acos |w|; the absolute value treats q and -q alike, and
	/// Min keeps rounding just above 1 from making Acos return NaN.
	/// </summary>
	static float Turn(Quaternion q){ return (float)(2 * Math.Acos(Math.Min(1, Math.Abs(q.w))) * 180 / Math.PI); }

	[Fact]
	public void GyroCalibratesAfterATenthOfASecondAndFollowsTheDevice(){
		Quaternion held = Quaternion.Euler(10, 20, 30);
		Input.gyro.attitude = held;
		Load("Game");
		Host.Frame();
		Assert.True(Turn(GyroInput.manager.GetDeltaRotation()) > 1);
		Host.Run(0.12f);
		Assert.Equal(0, Turn(GyroInput.manager.GetDeltaRotation()), 0);
		Input.gyro.attitude = held * Quaternion.Euler(0, 0, 40);
		Assert.Equal(40, Turn(GyroInput.manager.GetDeltaRotation()), 0);
		GyroInput.manager.UpdateCalibration2();
		Assert.Equal(0, Turn(GyroInput.manager.GetDeltaRotation()), 0);
	}
}
