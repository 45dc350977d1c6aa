using System.Linq;
using DefineEnum;
using MyGame;
using Rewired;
using UnityEngine;
using Xunit;

public class InputTests : Scene
{
	readonly GlobalWork gw;

	public InputTests() { gw = new GameObject("GlobalWork").AddComponent<GlobalWork>(); }

	static uint Bits(params InputStatus.Keys[] keys) { return keys.Aggregate(0u, (bits, k) => bits | 1u << (int)k); }

	static InputPadRewired Pad(int id) { return InputController.Instance.gameObject.GetComponents<InputPadRewired>().Single(p => p.ID == id); }

	static Joystick Plug(int player, string name)
	{
		ReInput.isReady = true;
		if (ReInput.players.GetPlayer("Player0") == null)
		{
			ReInput.players.AddPlayer("Player0");
			ReInput.players.AddPlayer("Player1");
		}
		var joystick = new Joystick { name = name };
		ReInput.players.GetPlayer("Player" + player).controllers.Joysticks.Add(joystick);
		return joystick;
	}

	[Fact]
	public void ControllerStartsTwoPadsAndReadsTheKeyboard()
	{
		Input.keys.Add(KeyCode.Z);
		Input.keys.Add(KeyCode.Return);

		Frames(1);

		Assert.Equal(new[] { 0, 1 }, InputController.Instance.gameObject.GetComponents<InputPadRewired>().Select(p => p.ID));
		Assert.Equal(Bits(InputStatus.Keys.A, InputStatus.Keys.Start), InputController.Instance.GetKeyboardInput());
		Assert.Equal(Bits(InputStatus.Keys.A, InputStatus.Keys.Start), Pad(0).Button);
		Assert.True(Pad(0).IsSelect);
		Assert.Equal(0u, Pad(1).Button);
	}

	[Fact]
	public void KeyboardAloneDrivesPlayerZero()
	{
		Plug(1, "Pad");
		ReInput.players.GetPlayer("Player1").controllers.Joysticks.Clear();
		Input.keys.UnionWith(new[] { KeyCode.A, KeyCode.D, KeyCode.S, KeyCode.W, KeyCode.RightArrow, KeyCode.X });

		Frames(1);

		var pad = Pad(0);
		Assert.Equal(-1f, pad.StickLeft.x);
		Assert.Equal(1f, pad.StickLeft.y);
		Assert.Equal(1f, pad.StickRight.x);
		Assert.Equal(Bits(InputStatus.Keys.B, InputStatus.Keys.LeftStickLeft, InputStatus.Keys.LeftStickRight, InputStatus.Keys.LeftStickDown,
			InputStatus.Keys.LeftStickUp, InputStatus.Keys.RightStickRight), pad.Keyboard);
		Assert.Equal(pad.Keyboard | Bits(InputStatus.Keys.DPadLeft, InputStatus.Keys.DPadDown), pad.Button);
		Assert.True(pad.IsCancel);
		Assert.False(pad.IsSelect);
		Assert.Equal(InputStatus.IconType.Keybord, pad.IconType);
		Assert.Equal(InputStatus.IconType.PC, Pad(1).IconType);
		Assert.Equal(InputStatus.PadType.XInput, pad.PadType);
	}

	[Fact]
	public void JoystickButtonsSticksAndTriggersSetTheirBits()
	{
		var joystick = Plug(1, "Xbox Controller");
		joystick.buttons.UnionWith(new[] { "A", "B", "X", "Y", "LB", "RB", "Back", "Start", "L3", "R3", "Dpad Up", "Dpad Left" });
		joystick.axes["StickLeft Horizortal"] = 0.5f;
		joystick.axes["StickLeft Vertical"] = 0.5f;
		joystick.axes["StickRight Horizortal"] = -0.3f;
		joystick.axes["LT"] = 0.6f;
		joystick.axes["RT"] = 0.4f;

		Frames(1);

		var pad = Pad(1);
		Assert.Equal(Bits(InputStatus.Keys.A, InputStatus.Keys.B, InputStatus.Keys.X, InputStatus.Keys.Y, InputStatus.Keys.L1, InputStatus.Keys.R1,
			InputStatus.Keys.Select, InputStatus.Keys.Start, InputStatus.Keys.L3, InputStatus.Keys.R3, InputStatus.Keys.L2,
			InputStatus.Keys.LeftStickRight, InputStatus.Keys.DPadRight, InputStatus.Keys.LeftStickDown, InputStatus.Keys.DPadDown, InputStatus.Keys.DPadLeft),
			pad.Button);
		Assert.Equal(new Vector2(0.5f, 0.5f), pad.StickLeft);
		Assert.Equal(-0.3f, pad.StickRight.x);
		Assert.Equal(0.6f, pad.L2Trigger);
		Assert.Equal(0.4f, pad.R2Trigger);
		Assert.True(pad.IsSelect && pad.IsCancel);
		Assert.Equal(InputStatus.IconType.PC, pad.IconType);
		Assert.Equal(InputStatus.PadType.XInput, pad.PadType);
	}

	[Fact]
	public void JapaneseDualShockSwapsThePadButtonsOnly()
	{
		var joystick = Plug(0, "DualShock 4");
		InputController.Instance.Language = LANGUAGE.JAPANESE;
		joystick.buttons.Add("B");

		Frames(1);
		var pad = Pad(0);
		Assert.Equal(InputStatus.PadType.PS4, pad.PadType);
		Assert.Equal(InputStatus.IconType.PS4, pad.IconType);
		Assert.True(pad.IsSelect);
		Assert.False(pad.IsCancel);

		joystick.buttons.Clear();
		Input.keys.Add(KeyCode.Z);
		Frames(1);
		Assert.True(pad.IsSelect);
		Assert.False(pad.IsCancel);
		Assert.Equal(InputStatus.IconType.Keybord, pad.IconType);

		Input.keys.Clear();
		joystick.buttons.Add("A");
		Frames(1);
		Assert.False(pad.IsSelect);
		Assert.True(pad.IsCancel);
		Assert.Equal(InputStatus.IconType.PS4, pad.IconType);
	}

	[Fact]
	public void VibrationRunsTheMotorsForItsTime()
	{
		gw.isVibration[1] = true;
		var joystick = Plug(1, "Xbox Controller");
		var pad = Pad(1);
		pad.motorStrengthL = 51;
		Frames(1);
		Time.timeScale = 0f;

		pad.Vibration(0.5f);
		Frames(4);

		Assert.True(pad.PlayVibration);
		Assert.Equal(1f, joystick.vibrationLeftMotor);
		Assert.Equal(0.2f, joystick.vibrationRightMotor);

		Frames(2);
		Assert.False(pad.PlayVibration);
		Assert.Equal(0f, joystick.vibrationLeftMotor);

		pad.Vibration(5f);
		pad.StopVibration();
		Assert.Equal(0f, joystick.vibrationRightMotor);
		Frames(1);
		Assert.Equal(0f, joystick.vibrationRightMotor);
	}

	[Fact]
	public void NoVibrationWithTheOptionOffOrTheKeyboardInUse()
	{
		gw.isVibration[0] = true;
		var off = Plug(1, "Xbox Controller");
		var keyboard = Plug(0, "Xbox Controller");
		Input.keys.Add(KeyCode.Z);
		Frames(1);

		Pad(1).Vibration(1f);
		Pad(0).Vibration(1f);
		Frames(1);

		Assert.Equal(0f, off.vibrationLeftMotor);
		Assert.Equal(0f, keyboard.vibrationLeftMotor);
		Assert.False(Pad(0).PlayVibration || Pad(1).PlayVibration);
	}

	[Fact]
	public void SwitchAndSteamPadsStayIdle()
	{
		var go = new GameObject("Pads");
		var switchPad = go.AddComponent<InputPadSwitch>();
		var steamPad = go.AddComponent<InputPadSteam>();
		Input.keys.Add(KeyCode.Z);

		Frames(1);
		switchPad.Tick();
		steamPad.Tick();

		Assert.Equal(InputStatus.IconType.Switch, switchPad.IconType);
		Assert.Equal(InputStatus.PadType.Switch, switchPad.PadType);
		Assert.True(switchPad.Enabled);
		Assert.False(switchPad.IsConnectPad);
		Assert.Equal(0u, switchPad.Button);
		Assert.Equal(0u, steamPad.Button);
	}
}
