using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the game's logic objects by type. Each one is created on its own inactive child object,
/// so it does not Awake until the runtime activates it.
/// </summary>
public class FennoDorRuntimeBase<T> : Singleton<T> where T : FennoDorRuntimeBase<T>
{
    protected Dictionary<Type, ZLogicBase> _logics = new Dictionary<Type, ZLogicBase>();

    protected void AddLogicInactive(Type type)
    {
        GameObject gameObject = new GameObject(type.ToString());
        gameObject.SetActive(false);
        gameObject.transform.SetParent(transform);
        ZLogicBase logic = gameObject.AddComponent(type) as ZLogicBase;
        _logics.Add(type, logic);
    }

    public T2 GetLogic<T2>() where T2 : ZLogicBase
    {
        ZLogicBase logic;
        if (_logics.TryGetValue(typeof(T2), out logic))
        {
            return logic as T2;
        }
        return null;
    }
}
