using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using jalriNor.Cs.Expressions;

/// <summary>
/// A condition over GameContext numbers, e.g. "achv_killed_total>=10", one shared instance per text. It is
/// re-evaluated whenever a key it reads changes, and calls its listeners each time it turns true.
/// </summary>
public class GameContextBoolExpression : AbsBoolYxExpression
{
    private static Dictionary<string, GameContextBoolExpression> sExpressions;

    /// <summary>
    /// The operands in order: for "key>=10", the key and then the target.
    /// </summary>
    public string[] values;

    private readonly List<string> operands = new List<string>();

    private Action<string, object[]> listeners;

    private bool lastValue;

    private GameContextBoolExpression(string expressionStr) : base(expressionStr)
    {
        Parse();
        values = operands.ToArray();
        lastValue = Value();
    }

    public static GameContextBoolExpression Get(string expressionStr)
    {
        GameContextBoolExpression expression;
        sExpressions = sExpressions ?? new Dictionary<string, GameContextBoolExpression>();
        if (!sExpressions.TryGetValue(expressionStr, out expression))
        {
            sExpressions[expressionStr] = expression = new GameContextBoolExpression(expressionStr);
        }
        return expression;
    }

    /// <summary>
    /// The listener is called the next time the expression turns true.
    /// </summary>
    public void StartListening(Action<string, object[]> onTrigger)
    {
        lastValue = Value();
        listeners += onTrigger;
    }

    public void StopListening(Action<string, object[]> onTrigger)
    {
        listeners -= onTrigger;
    }

    public override Expression DefaultValueNode(string str)
    {
        operands.Add(str);
        return base.DefaultValueNode(str);
    }

    protected override Expression VariableNode(string name)
    {
        return Expression.Call(typeof(GameContextBoolExpression).GetMethod("Read", BindingFlags.NonPublic | BindingFlags.Static), Expression.Constant(name));
    }

    private static int Read(string key)
    {
        return GameContext.Instance.Number(key);
    }

    internal static void Evaluate(string key, params object[] messages)
    {
        if (sExpressions == null)
        {
            return;
        }
        foreach (GameContextBoolExpression expression in new List<GameContextBoolExpression>(sExpressions.Values))
        {
            if (!expression.parameters.Contains(key))
            {
                continue;
            }
            bool value = expression.Value();
            bool turnedTrue = value && !expression.lastValue;
            expression.lastValue = value;
            if (turnedTrue && expression.listeners != null)
            {
                expression.listeners(key, messages);
            }
        }
    }
}
