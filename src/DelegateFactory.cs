/*
 * Turns a Lua function into a delegate of one of the listed types. The factories map gives each
 * supported delegate type a builder that wraps a Caller holding the function and an optional
 * table. When the delegate fires, Caller forwards its arguments to the function, putting the table
 * first if there is one. The result is converted to the delegate's return type; void delegates ask
 * for object and drop the result.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Makes delegates of the types LuaBinder exposes that call a Lua function (with the bound table first, when
/// there is one) and return its result converted to the delegate's return type.
/// </summary>
public static class DelegateFactory
{
    class Caller
    {
        public LuaFunction func;
        public LuaTable self;

        public R Call<R>(params object[] args)
        {
            if (self == null)
            {
                return func.Invoke<R>(args);
            }
            // With table t and arguments (a, b), the Lua function receives (t, a, b).
            object[] all = new object[args.Length + 1];
            all[0] = self;
            args.CopyTo(all, 1);
            return func.Invoke<R>(all);
        }
    }

    static readonly Dictionary<Type, Func<Caller, Delegate>> factories = new Dictionary<Type, Func<Caller, Delegate>>
    {
        { typeof(UnityEngine.Events.UnityAction), c => new UnityEngine.Events.UnityAction(() => c.Call<object>()) },
        { typeof(Camera.CameraCallback), c => new Camera.CameraCallback(cam => c.Call<object>(cam)) },
        { typeof(Application.AdvertisingIdentifierCallback), c => new Application.AdvertisingIdentifierCallback((advertisingId, trackingEnabled, errorMsg) => c.Call<object>(advertisingId, trackingEnabled, errorMsg)) },
        { typeof(Application.LogCallback), c => new Application.LogCallback((condition, stackTrace, type) => c.Call<object>(condition, stackTrace, type)) },
        { typeof(AudioClip.PCMReaderCallback), c => new AudioClip.PCMReaderCallback(data => c.Call<object>(data)) },
        { typeof(AudioClip.PCMSetPositionCallback), c => new AudioClip.PCMSetPositionCallback(position => c.Call<object>(position)) },
        { typeof(RectTransform.ReapplyDrivenProperties), c => new RectTransform.ReapplyDrivenProperties(driven => c.Call<object>(driven)) },
        { typeof(Action), c => new Action(() => c.Call<object>()) },
        { typeof(Predicate<int>), c => new Predicate<int>(obj => c.Call<bool>(obj)) },
        { typeof(Action<int>), c => new Action<int>(obj => c.Call<object>(obj)) },
        { typeof(Comparison<int>), c => new Comparison<int>((x, y) => c.Call<int>(x, y)) },
    };

    public static Delegate CreateDelegate(Type t, LuaFunction func)
    {
        return CreateDelegate(t, func, null);
    }

    public static Delegate CreateDelegate(Type t, LuaFunction func, LuaTable self)
    {
        // A type missing from the map makes the dictionary indexer throw KeyNotFoundException.
        return factories[t](new Caller { func = func, self = self });
    }
}
