/*
 * Parses event-script conditions and operations with regular expressions and applies them to the
 * story state held by the global Interpreter. EvalConditions splits on && and stops at the first
 * false part. Each part compares two members or tests one for nonzero. EvalOperation evaluates the
 * right side, combines it with the target for += or -=, then writes the target back.
 */
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Reads the conditions and operations of event scripts. Members: S[n] switch, V[n] variable,
/// _[n] self switch n of the event in the current map, or an integer.
/// </summary>
public static class Evaluator
{
	static readonly Regex MemberPattern = new Regex(@"^([SV_])\s*\[\s*(-?\d+)\s*\]$");
	/// <summary>
	/// The lazy left side stops at the first operator, and the two-character operators come first
	/// in the alternation, so "&gt;=" is not read as "&gt;". Example: "V[3]&gt;=2" gives left
	/// "V[3]", operator "&gt;=" and right "2".
	/// </summary>
	static readonly Regex ConditionPattern = new Regex(@"^(.*?)(==|!=|>=|<=|>|<)(.*)$");
	static readonly Regex OperationPattern = new Regex(@"^\s*([SV_]\s*\[\s*-?\d+\s*\])\s*(\+=|-=|=)(.*)$");

	static Interpreter Current
	{
		get { return Global<Interpreter>.Instance; }
	}

	/// <summary>
	/// Conditions joined with &&; an empty one holds.
	/// </summary>
	public static bool EvalConditions(string conditions, int eventId = 0)
	{
		if (string.IsNullOrEmpty(conditions) || conditions.Trim().Length == 0)
			return true;

		foreach (var condition in conditions.Split(new[] { "&&" }, StringSplitOptions.None))
		{
			if (!EvalCondition(condition, eventId))
				return false;
		}
		return true;
	}

	/// <summary>
	/// "member OP member" or a lone member, true when not 0.
	/// </summary>
	public static bool EvalCondition(string condition, int eventId = 0)
	{
		if (condition == null) return true;
		condition = condition.Trim();
		if (condition.Length == 0) return true;

		var match = ConditionPattern.Match(condition);
		if (!match.Success)
			return EvalMember(condition, eventId) != 0;

		int left = EvalMember(match.Groups[1].Value, eventId);
		int right = EvalMember(match.Groups[3].Value, eventId);
		switch (match.Groups[2].Value)
		{
			case "==": return left == right;
			case "!=": return left != right;
			case ">=": return left >= right;
			case "<=": return left <= right;
			case ">": return left > right;
			// Only "<" reaches here, since the pattern matches no other operator.
			default: return left < right;
		}
	}

	public static int EvalMember(string member, int eventId = 0)
	{
		member = member.Trim();
		var match = MemberPattern.Match(member);
		if (match.Success)
		{
			int id = int.Parse(match.Groups[2].Value);
			switch (match.Groups[1].Value)
			{
				case "S": return Current.GetSwitch(id);
				case "V": return Current.GetVariable(id);
				// For the "_" prefix, the index is cast to a self switch letter, so 0 to 3 map to
				// A to D.
				default: return Current.GetSelfSwitch(eventId, Current.MapId, (InterpreterEvent.SELF_SWITCH_ID)id);
			}
		}

		int value;
		if (int.TryParse(member, out value))
			return value;
		throw new FormatException("Not a member: '" + member + "'");
	}

	/// <summary>
	/// "member = member", "+=" or "-=".
	/// </summary>
	public static void EvalOperation(string operation, int eventId = 0)
	{
		var match = OperationPattern.Match(operation);
		if (!match.Success)
			throw new FormatException("Not an operation: '" + operation + "'");

		string target = match.Groups[1].Value;
		int value = EvalMember(match.Groups[3].Value, eventId);
		switch (match.Groups[2].Value)
		{
			// Plain "=" keeps the evaluated right side as it is. Example: with V[2] at 5, "V[2] -=
			// 3" stores 2.
			case "+=": value = EvalMember(target, eventId) + value; break;
			case "-=": value = EvalMember(target, eventId) - value; break;
		}

		// The target already matched the operation pattern, so this match always succeeds.
		var member = MemberPattern.Match(target.Trim());
		int id = int.Parse(member.Groups[2].Value);
		switch (member.Groups[1].Value)
		{
			case "S": Current.SetSwitch(id, value); break;
			case "V": Current.SetVariable(id, value); break;
			default: Current.SetSelfSwitch(eventId, Current.MapId, (InterpreterEvent.SELF_SWITCH_ID)id, value); break;
		}
	}
}
