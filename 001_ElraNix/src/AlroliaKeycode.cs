/*
 * Holds string constants that name controller axes and key codes. Callers must compare against
 * them with string equality, not numeric comparison. The axis group and the key group share some
 * values, so a string alone does not say which group it belongs to.
 */
using UnityEngine;

public class AlroliaKeyCode
{
	/// <summary>
	/// Axis index pair for the d-pad; these same strings, "15" and "16", are also KEYCODE_8 and
	/// KEYCODE_9 below.
	/// </summary>
	public const string DPAD_H = "15";

	public const string DPAD_V = "16";

	/// <summary>
	/// Left stick axes are "0" and "1", but the right stick uses "11" and "14", so the two axes of
	/// a stick need not be consecutive.
	/// </summary>
	public const string LETF_H = "0";

	public const string LETF_V = "1";

	public const string RIGHT_H = "11";

	public const string RIGHT_V = "14";

	/// <summary>
	/// Axis group identifiers, separate from the per-axis indices above; "100" and "102" equal
	/// KEYCODE_BUTTON_Y and KEYCODE_BUTTON_L1.
	/// </summary>
	public const string AXIS_DPAD = "100";

	public const string AXIS_LEFT = "101";

	public const string AXIS_RIGHT = "102";

	/// <summary>
	/// KEYCODE_NONE is the only negative value here, so it cannot match any other constant.
	/// </summary>
	public const string KEYCODE_NONE = "-1";

	public const string KEYCODE_UNKNOWN = "0";

	public const string KEYCODE_SOFT_LEFT = "1";

	public const string KEYCODE_SOFT_RIGHT = "2";

	public const string KEYCODE_HOME = "3";

	public const string KEYCODE_BACK = "4";

	public const string KEYCODE_CALL = "5";

	public const string KEYCODE_ENDCALL = "6";

	/// <summary>
	/// Digit keys run from "7" for 0 to "16" for 9, so digit n is n + 7; for example, 4 gives "11".
	/// </summary>
	public const string KEYCODE_0 = "7";

	public const string KEYCODE_1 = "8";

	public const string KEYCODE_2 = "9";

	public const string KEYCODE_3 = "10";

	public const string KEYCODE_4 = "11";

	public const string KEYCODE_5 = "12";

	public const string KEYCODE_6 = "13";

	public const string KEYCODE_7 = "14";

	public const string KEYCODE_8 = "15";

	public const string KEYCODE_9 = "16";

	public const string KEYCODE_STAR = "17";

	public const string KEYCODE_POUND = "18";

	public const string KEYCODE_DPAD_UP = "19";

	public const string KEYCODE_DPAD_DOWN = "20";

	public const string KEYCODE_DPAD_LEFT = "21";

	public const string KEYCODE_DPAD_RIGHT = "22";

	public const string KEYCODE_DPAD_CENTER = "23";

	public const string KEYCODE_VOLUME_UP = "24";

	public const string KEYCODE_VOLUME_DOWN = "25";

	/// <summary>
	/// The diagonal codes follow a gap: no constant here uses 26 to 30.
	/// </summary>
	public const string KEYCODE_DPAD_RIGHT_UP = "31";

	public const string KEYCODE_DPAD_RIGHT_DOWN = "32";

	public const string KEYCODE_DPAD_LEFT_UP = "33";

	public const string KEYCODE_DPAD_LEFT_DOWN = "34";

	public const string KEYCODE_ENTER = "66";

	public const string KEYCODE_MENU = "82";

	/// <summary>
	/// Between these buttons, "98", "101", "106" and "107" have no constant.
	/// </summary>
	public const string KEYCODE_BUTTON_A = "96";

	public const string KEYCODE_BUTTON_B = "97";

	public const string KEYCODE_BUTTON_X = "99";

	public const string KEYCODE_BUTTON_Y = "100";

	public const string KEYCODE_BUTTON_L1 = "102";

	public const string KEYCODE_BUTTON_R1 = "103";

	public const string KEYCODE_BUTTON_L2 = "104";

	public const string KEYCODE_BUTTON_R2 = "105";

	public const string KEYCODE_BUTTON_START = "108";

	public const string KEYCODE_BUTTON_SELECT = "109";

	public const string KEYCODE_MEDIA_EJECT = "129";
}
