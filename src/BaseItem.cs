/*
 * Stores an item's numeric stats by name and routes every read and write through ordered operator
 * chains. Init copies each public field of MyProperty into a shared Hashtable. The operators are
 * built on that same table, and they decide whether a change is applied. In each chain the first
 * operator that returns true ends the walk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every public field here becomes a key in the property table, named after the field.
/// </summary>
public class MyProperty {
    public int hp;
    public int atk;

    public MyProperty(int hp, int atk) {
        this.hp = hp;
        this.atk = atk;
    }
}

public abstract class BaseItem : MonoBehaviour {
    protected Hashtable propertyTable = new Hashtable();
    protected List<MyOperator> operators = new List<MyOperator>();
    protected List<MyOperator> gettingOperators = new List<MyOperator>();
    protected List<MyOperator> settingOperators = new List<MyOperator>();

    /// <summary>
    /// Reflection copies boxed values by field name, e.g. hp 10 and atk 3 become "hp"-&gt;10 and
    /// "atk"-&gt;3. Calling it twice throws, since Hashtable.Add rejects existing keys.
    /// </summary>
    public void Init(MyProperty property) {
        Type type = property.GetType();
        var fields = type.GetFields();
        foreach (var fieldInfo in fields) {
            propertyTable.Add(fieldInfo.Name, fieldInfo.GetValue(property));
        }
    }

    public void ClearOperators() {
        operators.Clear();
        gettingOperators.Clear();
        settingOperators.Clear();
    }

    public void AddOperator(MyOperator op) {
        operators.Add(op);
    }

    public void AddGettingOperator(MyOperator op) {
        gettingOperators.Add(op);
    }

    public void AddSettingOperator(MyOperator op) {
        settingOperators.Add(op);
    }

    /// <summary>
    /// If no getting operator claims the key, the result is default(T), e.g. 0 for int.
    /// </summary>
    public T GetValue<T>(string key) {
        T result = default(T);
        for (int i = 0; i < gettingOperators.Count; i++) {
            MyOperator op = gettingOperators[i];
            if (op.GetValue(key, ref result))
                break;
        }
        return result;
    }

    //往上加
    public void SetValue<T>(string key, T value, MyOperationEnum operation) where T : struct, IConvertible {
        for (int i = 0; i < settingOperators.Count; i++) {
            MyOperator op = settingOperators[i];
            if (op.SetValue(key, value, operation))
                break;
        }
    }
}

/// <summary>
/// Claims only Decrease on an existing key; anything else is handed on down the chain.
/// </summary>
public class DecreaseHp : MyOperator {
    public DecreaseHp(Hashtable property) : base(property) {
    }

    public override bool SetValue<T>(string key, T value, MyOperationEnum operation) {
        if (!property.ContainsKey(key))
            return false;
        if (operation != MyOperationEnum.Decrease)
            return false;
        // The stored value must already be of type T, or the unboxing cast fails.
        property[key] = Sub((T) (property[key]), value);
        return base.SetValue(key, value, operation);
    }
}

public class IncreaseHp : MyOperator {
    public IncreaseHp(Hashtable property) : base(property) {
    }

    public override bool SetValue<T>(string key, T value, MyOperationEnum operation) {
        if (!property.ContainsKey(key))
            return false;
        if (operation != MyOperationEnum.Add)
            return false;
        property[key] = Add((T) (property[key]), value);
        return base.SetValue(key, value, operation);
    }
}

/// <summary>
/// Blocks Add for every key, since the key is never checked.
/// </summary>
public class CantIncreaseHp : MyOperator {
    public CantIncreaseHp(Hashtable property) : base(property) {
    }

    public override bool SetValue<T>(string key, T value, MyOperationEnum operation) {
        if (operation == MyOperationEnum.Add) {
            Debug.Log("can not increase hp");
            return true;
        }
        else {
            return false;
        }
    }
}

public class CantDecreaseHp : MyOperator {
    public CantDecreaseHp(Hashtable property) : base(property) {
    }

    public override bool SetValue<T>(string key, T value, MyOperationEnum operation) {
        if (operation == MyOperationEnum.Decrease) {
            Debug.Log("can not decrease hp");
            return true;
        }
        else {
            return false;
        }
    }
}

public class BaseItemTest : BaseItem {
    void Start() {
        // With IncreaseHp, CantDecreaseHp and DecreaseHp in that order, the logs read 10, then 12
        // after the Add, then still 12: the decrease is caught by CantDecreaseHp before DecreaseHp
        // runs.
        Init(new MyProperty(10, 3));
        ClearOperators();
        AddSettingOperator(new IncreaseHp(propertyTable));
        AddSettingOperator(new CantDecreaseHp(propertyTable));
        AddSettingOperator(new DecreaseHp(propertyTable));
        AddGettingOperator(new MyOperator(propertyTable));

        Debug.Log(GetValue<int>("hp"));
        SetValue<int>("hp", 2, MyOperationEnum.Add);
        Debug.Log(GetValue<int>("hp"));
        SetValue<int>("hp", 2, MyOperationEnum.Decrease);
        Debug.Log(GetValue<int>("hp"));
    }

    // Update is called once per frame
    void Update() {
        GetValue<int>("hp");
    }
}
