// Stand-in for the Ultimate Joystick UI kit script: each joystick registers under its name, and
// the host moves it as a thumb would.
using System.Collections.Generic;
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
    internal static readonly Dictionary<string, UltimateJoystick> joysticks = new Dictionary<string, UltimateJoystick>();

    public string joystickName;
    internal Vector2 position;
    internal bool held;

    void OnEnable() { joysticks[joystickName] = this; }

    static UltimateJoystick Named(string name)
    {
        UltimateJoystick joystick;
        return joysticks.TryGetValue(name, out joystick) && joystick ? joystick : null;
    }

    public static Vector2 GetPosition(string joystickName)
    {
        UltimateJoystick joystick = Named(joystickName);
        return joystick != null ? joystick.position : Vector2.zero;
    }

    public static bool GetJoystickState(string joystickName)
    {
        UltimateJoystick joystick = Named(joystickName);
        return joystick != null && joystick.held;
    }
}
