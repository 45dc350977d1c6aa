// Stand-in for the Rewired pad library (a device layer): players by name, their joysticks, and the
// buttons, axes and motors of each joystick, which the host sets in place of real pads.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
	public static class ReInput
	{
		/// <summary>Set by the host once its Rewired input manager is in the scene.</summary>
		public static bool isReady;
		public static readonly PlayerHelper players = new PlayerHelper();
	}

	public class PlayerHelper
	{
		readonly List<Player> list = new List<Player>();

		/// <summary>The players and Rewired's own System player.</summary>
		public int allPlayerCount { get { return list.Count + 1; } }
		public Player GetPlayer(string name) { return list.FirstOrDefault(p => p.name == name); }

		public Player AddPlayer(string name)
		{
			var player = new Player { name = name };
			list.Add(player);
			return player;
		}

		public void Clear() { list.Clear(); }
	}

	public class Player
	{
		public string name;
		public readonly ControllerHelper controllers = new ControllerHelper();

		public bool GetButton(string action) { return controllers.Joysticks.Any(j => j.enabled && j.buttons.Contains(action)); }

		/// <summary>The first enabled joystick's value for the action that is not 0.</summary>
		public float GetAxis(string action)
		{
			foreach (var j in controllers.Joysticks)
				if (j.enabled && j.axes.TryGetValue(action, out var v) && v != 0f)
					return v;
			return 0f;
		}
	}

	public class ControllerHelper
	{
		public readonly List<Joystick> Joysticks = new List<Joystick>();
		public int joystickCount { get { return Joysticks.Count; } }
	}

	public class Joystick
	{
		public string name;
		public bool enabled = true;
		public bool supportsVibration = true;
		public int vibrationMotorCount = 2;
		public float vibrationLeftMotor;
		public float vibrationRightMotor;
		/// <summary>The actions whose buttons are held now.</summary>
		public readonly HashSet<string> buttons = new HashSet<string>();
		/// <summary>The value of each action's axis now.</summary>
		public readonly Dictionary<string, float> axes = new Dictionary<string, float>();
	}
}
