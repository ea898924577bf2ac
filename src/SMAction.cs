using UnityEngine;

/// <summary>
/// Empty base type, so actions of different kinds can share one list.
/// </summary>
public class SMAction {
	
}

public class AMoveTo : SMAction{
	public Walking character;
	public Transform destination;
	public bool bNextAction;
	public bool bRotate;

	/// <summary>
	/// Defaults: rotate on, next-action off.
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
	/// Defaults: next-action off, while skip, talk animation and subtitle are on.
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
	/// Only stores the name, time and target. Nothing here checks that the target has such a
	/// method.
	/// </summary>
	public AInvokeFunc(string in_function_name, float in_time, MonoBehaviour in_target)
	{
		function_name = in_function_name;
		time = in_time;
		target = in_target;
	}
}
