/*
 * Defines action records as plain data classes that derive from an empty SMAction base and contain
 * no behavior. Each record names a character or target plus its parameters. The constructors that
 * exist only copy their arguments into fields. The other records are filled through public fields.
 * ATakeControl, AReturnControl and ASaveGame carry no data, so only their type tells them apart.
 */
using UnityEngine;

/// <summary>
/// This base type is empty, so it only gives the different actions one shared static type.
/// </summary>
public class SMAction {
	
}

public class AMoveTo : SMAction{
	public Walking character;
	public Transform destination;
	public bool bNextAction;
	public bool bRotate;

	/// <summary>
	/// Rotation defaults to on and bNextAction to off, so new AMoveTo(c, t) gives bRotate true and
	/// bNextAction false.
	/// </summary>
	public AMoveTo(Walking in_character, Transform in_destination, bool in_bRotate = true, bool in_bNextAction = false)
	{
		character = in_character;
		destination = in_destination;
		bNextAction = in_bNextAction;
		bRotate = in_bRotate;
	}
}

public class ATalk : SMAction{
	public Character character;
	public int phrase_id;
	public bool bNextAction;
	public bool bCanSkip;
	public bool bPlayTalkAnim;
	public bool bShowSubtitle;
	/// <summary>
	/// Only the character and phrase_id are required. A call with just those two gives bNextAction
	/// false and sets skipping, the talk animation and subtitles to true.
	/// </summary>
	public ATalk(Character in_character, int in_phrase_id, bool in_bNextAction = false, bool in_bCanSkip = true, bool in_bPlayTalkAnim = true, bool in_bShowSubtitle = true)
	{
		character = in_character;
		phrase_id = in_phrase_id;
		bNextAction = in_bNextAction;
		bCanSkip = in_bCanSkip;
		bPlayTalkAnim = in_bPlayTalkAnim;
		bShowSubtitle = in_bShowSubtitle;
	}
}

public class AInvokeFunc : SMAction{
	public string function_name;
	public float time;
	public MonoBehaviour target;
	
	/// <summary>
	/// The function is named by a string, not by a delegate, so a misspelled name is not caught
	/// when this code compiles.
	/// </summary>
	public AInvokeFunc(string in_function_name, float in_time, MonoBehaviour in_target)
	{
		function_name = in_function_name;
		time = in_time;
		target = in_target;
	}
}

public class ASetControl : SMAction{
	public ControlTypes controlAction;

	public ASetControl(ControlTypes in_controlAction)
	{
		controlAction = in_controlAction;
	}
}

public class ATakeControl : SMAction{
}

public class AReturnControl : SMAction{
}

public class APlayStateAnim : SMAction{
	public Character character;
	public string state_name;
	public bool bNextAction;
	public bool bFullTimeState;

	public APlayStateAnim(Character in_character, string in_state_name, bool in_bNextAction, bool in_bFullTimeState)
	{
		character = in_character;
		state_name = in_state_name;
		bNextAction = in_bNextAction;
		bFullTimeState = in_bFullTimeState;
	}
}

/// <summary>
/// There is no constructor here, so callers must set character, state_name and state themselves. A
/// bool field left unset stays false.
/// </summary>
public class ASetAnimState : SMAction{
	public Character character;
	public string state_name;
	public bool state;
}

public class AWait : SMAction{
	public float waitTime;
}

public class AAddItem : SMAction{
	public string itemName;
}

public class ARemoveItem : SMAction{
	public string itemName;
}

public class AMoveCameraTo : SMAction{
	public Vector3 destination;
	public float initialSpeed;
	public float endSpeed;
	public bool moveAlongY;
	public bool bNextAction;
}

public class ARotateTo : SMAction{
	public Walking character;
	public Quaternion rotation;
	public bool bNextAction;

	public ARotateTo(Walking in_character, Quaternion in_rotation, bool in_bNextAction)
	{
		character = in_character;
		rotation = in_rotation;
		bNextAction = in_bNextAction;
	}
}

public class ALookAt : SMAction{
	public Walking character;
	public Transform target;
	public bool bNextAction;
}

public class ASetFlag : SMAction{
	/// <summary>
	/// Object resolves to UnityEngine.Object here because UnityEngine is the only namespace
	/// imported, while flag_value uses the C# object keyword.
	/// </summary>
	public Object target;
	/// <summary>
	/// The value is boxed as object, so if it is applied with PropertyInfo.SetValue, its runtime
	/// type must be assignable to the property's type.
	/// </summary>
	public System.Reflection.PropertyInfo propertyInfo;
	public object flag_value;
}

public class ASetActiveItem : SMAction{
	public Character character;
	public int item_num;
}

public class ASetLevelItemVisibility : SMAction{
	public ILevelGameItemInterface levelGameItem;
	public bool visibility;
	public float duration;
}

public class ASetActiveZoneEnabled : SMAction{
	public ActiveZone active_zone;
	public bool state;
}

public class ASaveGame : SMAction{
}
