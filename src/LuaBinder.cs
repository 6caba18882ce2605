/// <summary>
/// Registers C# types and delegate constructors with a ToLua state so Lua scripts can reach them,
/// then records how long that took. Bind walks a nested module tree with paired BeginModule and
/// EndModule calls. Each wrapper's Register call lands in whichever module is open at that moment,
/// so where a call sits in the nesting decides its Lua name. The private static methods below are
/// the Lua-callable functions that Bind registers by name. Each takes a Lua function, and
/// optionally a table, and pushes back a delegate of one fixed type built by DelegateFactory.
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaInterface.LuaState L)
    {
        // The timing covers only the registration work between Start and Stop, and the result is
        // stored in seconds at the end of the method.
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        // Opens the root module with a null name. Its matching EndModule is the last one before
        // the stopwatch stops, so every registration below happens inside it. Wrappers registered
        // before any named module opens sit at the top level.
        L.BeginModule(null);
        LuaInterface_DebuggerWrap.Register(L);
        FaceDataWrap.Register(L);
        FaceDetectorWrap.Register(L);
        LuaBehaviourWrap.Register(L);
        DebugHandleWrap.Register(L);
        GyroControllerWrap.Register(L);
        ResUtilsWrap.Register(L);
        ObjectCarrierWrap.Register(L);
        ARFaceObjectsManagerWrap.Register(L);
        // Everything from here up to the EndModule just before System is nested under UnityEngine.
        // That includes the UI, Experimental, EventSystems and Events submodules and the per-class
        // delegate modules further down.
        L.BeginModule("UnityEngine");
        UnityEngine_ComponentWrap.Register(L);
        UnityEngine_TransformWrap.Register(L);
        UnityEngine_MaterialWrap.Register(L);
        UnityEngine_LightWrap.Register(L);
        UnityEngine_RigidbodyWrap.Register(L);
        UnityEngine_CameraWrap.Register(L);
        UnityEngine_AudioSourceWrap.Register(L);
        UnityEngine_Matrix4x4Wrap.Register(L);
        UnityEngine_SkyboxWrap.Register(L);
        UnityEngine_Color32Wrap.Register(L);
        UnityEngine_LineRendererWrap.Register(L);
        UnityEngine_TrailRendererWrap.Register(L);
        UnityEngine_BehaviourWrap.Register(L);
        UnityEngine_MonoBehaviourWrap.Register(L);
        UnityEngine_GameObjectWrap.Register(L);
        UnityEngine_TrackedReferenceWrap.Register(L);
        UnityEngine_ApplicationWrap.Register(L);
        UnityEngine_PhysicsWrap.Register(L);
        UnityEngine_ColliderWrap.Register(L);
        UnityEngine_TimeWrap.Register(L);
        UnityEngine_TextureWrap.Register(L);
        UnityEngine_Texture2DWrap.Register(L);
        UnityEngine_ShaderWrap.Register(L);
        UnityEngine_RendererWrap.Register(L);
        UnityEngine_WWWWrap.Register(L);
        UnityEngine_ScreenWrap.Register(L);
        UnityEngine_CameraClearFlagsWrap.Register(L);
        UnityEngine_AudioClipWrap.Register(L);
        UnityEngine_AssetBundleWrap.Register(L);
        UnityEngine_ParticleSystemWrap.Register(L);
        UnityEngine_AsyncOperationWrap.Register(L);
        UnityEngine_LightTypeWrap.Register(L);
        UnityEngine_SleepTimeoutWrap.Register(L);
        UnityEngine_AnimatorWrap.Register(L);
        UnityEngine_AnimatorStateInfoWrap.Register(L);
        UnityEngine_AnimatorClipInfoWrap.Register(L);
        UnityEngine_AnimatorTransitionInfoWrap.Register(L);
        UnityEngine_InputWrap.Register(L);
        UnityEngine_KeyCodeWrap.Register(L);
        UnityEngine_SkinnedMeshRendererWrap.Register(L);
        UnityEngine_SpaceWrap.Register(L);
        UnityEngine_RectWrap.Register(L);
        UnityEngine_MeshRendererWrap.Register(L);
        UnityEngine_BoxColliderWrap.Register(L);
        UnityEngine_MeshWrap.Register(L);
        UnityEngine_MeshColliderWrap.Register(L);
        UnityEngine_MeshFilterWrap.Register(L);
        UnityEngine_CharacterControllerWrap.Register(L);
        UnityEngine_AnimationWrap.Register(L);
        UnityEngine_AnimationClipWrap.Register(L);
        UnityEngine_AnimationStateWrap.Register(L);
        UnityEngine_AnimationBlendModeWrap.Register(L);
        UnityEngine_AnimationEventWrap.Register(L);
        UnityEngine_AnimationCurveWrap.Register(L);
        UnityEngine_QueueModeWrap.Register(L);
        UnityEngine_PlayModeWrap.Register(L);
        UnityEngine_WrapModeWrap.Register(L);
        UnityEngine_QualitySettingsWrap.Register(L);
        UnityEngine_RenderSettingsWrap.Register(L);
        UnityEngine_BlendWeightsWrap.Register(L);
        UnityEngine_RenderTextureWrap.Register(L);
        UnityEngine_MicrophoneWrap.Register(L);
        UnityEngine_Physics2DWrap.Register(L);
        UnityEngine_RandomWrap.Register(L);
        UnityEngine_BoxCollider2DWrap.Register(L);
        UnityEngine_Rigidbody2DWrap.Register(L);
        UnityEngine_RectTransformWrap.Register(L);
        UnityEngine_Collider2DWrap.Register(L);
        // UI is opened while UnityEngine is still open, so these wrappers register under
        // UnityEngine.UI. The EndModule after them returns to UnityEngine, not to the root.
        L.BeginModule("UI");
        UnityEngine_UI_TextWrap.Register(L);
        UnityEngine_UI_ImageWrap.Register(L);
        UnityEngine_UI_ScrollbarWrap.Register(L);
        UnityEngine_UI_ButtonWrap.Register(L);
        UnityEngine_UI_ToggleWrap.Register(L);
        UnityEngine_UI_SliderWrap.Register(L);
        UnityEngine_UI_DropdownWrap.Register(L);
        UnityEngine_UI_ScrollRectWrap.Register(L);
        UnityEngine_UI_MaskableGraphicWrap.Register(L);
        UnityEngine_UI_GraphicWrap.Register(L);
        UnityEngine_UI_SelectableWrap.Register(L);
        L.EndModule();
        // Two nested opens need two closes. The first EndModule leaves Director and the second
        // leaves Experimental, back into UnityEngine. Dropping either one would push every later
        // registration one level deeper.
        L.BeginModule("Experimental");
        L.BeginModule("Director");
        UnityEngine_Experimental_Director_DirectorPlayerWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.BeginModule("EventSystems");
        UnityEngine_EventSystems_UIBehaviourWrap.Register(L);
        L.EndModule();
        L.BeginModule("Events");
        // Unlike the wrapper Register calls, RegFunction adds a single Lua-callable function under
        // the given name. Lua code calls UnityAction(f) or UnityAction(f, t) to build a
        // UnityEngine.Events.UnityAction.
        L.RegFunction("UnityAction", UnityEngine_Events_UnityAction);
        L.EndModule();
        // Camera was already registered as a type above. Opening a module of the same name here,
        // inside UnityEngine, places CameraCallback under the UnityEngine.Camera name.
        L.BeginModule("Camera");
        L.RegFunction("CameraCallback", UnityEngine_Camera_CameraCallback);
        L.EndModule();
        // Application, AudioClip and RectTransform follow the same pattern: each nested delegate
        // type gets its constructor function inside a module named after its declaring class.
        L.BeginModule("Application");
        L.RegFunction("AdvertisingIdentifierCallback", UnityEngine_Application_AdvertisingIdentifierCallback);
        L.RegFunction("LogCallback", UnityEngine_Application_LogCallback);
        L.EndModule();
        L.BeginModule("AudioClip");
        L.RegFunction("PCMReaderCallback", UnityEngine_AudioClip_PCMReaderCallback);
        L.RegFunction("PCMSetPositionCallback", UnityEngine_AudioClip_PCMSetPositionCallback);
        L.EndModule();
        L.BeginModule("RectTransform");
        L.RegFunction("ReapplyDrivenProperties", UnityEngine_RectTransform_ReapplyDrivenProperties);
        L.EndModule();
        // Closes UnityEngine, so the System module that follows sits beside it under the root
        // rather than inside it.
        L.EndModule();
        // Generic delegates get flattened names such as Predicate_int for Predicate<int>, since a
        // Lua name cannot contain angle brackets.
        L.BeginModule("System");
        L.RegFunction("Action", System_Action);
        L.RegFunction("Predicate_int", System_Predicate_int);
        L.RegFunction("Action_int", System_Action_int);
        L.RegFunction("Comparison_int", System_Comparison_int);
        L.EndModule();
        // Closes the root module opened at the start. Begin and End calls must balance exactly, or
        // the module nesting would not end where it began.
        L.EndModule();
        stopwatch.Stop();
        // Elapsed time is stored as fractional seconds, for example 0.25 for 250 milliseconds, in
        // a static field on LuaManager.
        LuaManager.LuaBindCostTime = stopwatch.Elapsed.TotalSeconds;
    }

    /// <summary>
    /// Marks the method as a native callback of the LuaCSFunction shape. AOT platforms such as
    /// IL2CPP need this attribute on static methods handed to native Lua.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int UnityEngine_Events_UnityAction(System.IntPtr L)
    {
        try
        {
            // lua_gettop gives the number of arguments Lua passed, and that count alone chooses
            // between the unbound and the table-bound delegate.
            int argCount = LuaInterface.LuaDLL.lua_gettop(L);
            // Argument 1 must be a Lua function; CheckLuaFunction rejects any other type before
            // any delegate is built.
            LuaInterface.LuaFunction function = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            // With exactly one argument, the delegate is built from the function alone. With two
            // or more, only argument 2 is read and it must be a table; any further arguments are
            // ignored.
            if (argCount == 1)
            {
                System.Delegate created = DelegateFactory.CreateDelegate(typeof(UnityEngine.Events.UnityAction), function);
                LuaInterface.ToLua.Push(L, created);
            }
            else
            {
                LuaInterface.LuaTable target = LuaInterface.ToLua.CheckLuaTable(L, 2);
                // The table goes to DelegateFactory together with the function, so the delegate is
                // created from both. This is the form for a function that expects that table as
                // its self.
                System.Delegate bound = DelegateFactory.CreateDelegate(typeof(UnityEngine.Events.UnityAction), function, target);
                LuaInterface.ToLua.Push(L, bound);
            }
            // Exactly one value, the new delegate, is left for Lua as the result.
            return 1;
        }
        catch (System.Exception ex)
        {
            // Any C# exception is converted into a Lua error by toluaL_exception. Its return value
            // becomes this function's result, so the exception never crosses into native code.
            return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int UnityEngine_Camera_CameraCallback(System.IntPtr L)
    {
        try
        {
            int argCount = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction function = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            if (argCount == 1)
            {
                // The CameraCallback delegate type takes one Camera parameter and returns nothing.
                // Only the typeof argument differs from the UnityAction constructor above.
                System.Delegate created = DelegateFactory.CreateDelegate(typeof(UnityEngine.Camera.CameraCallback), function);
                LuaInterface.ToLua.Push(L, created);
            }
            else
            {
                // A second argument that is not a table is rejected by CheckLuaTable rather than
                // ignored, the same rule as in every constructor here.
                LuaInterface.LuaTable target = LuaInterface.ToLua.CheckLuaTable(L, 2);
                System.Delegate bound = DelegateFactory.CreateDelegate(typeof(UnityEngine.Camera.CameraCallback), function, target);
                LuaInterface.ToLua.Push(L, bound);
            }
            return 1;
        }
        catch (System.Exception ex)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int UnityEngine_Application_AdvertisingIdentifierCallback(System.IntPtr L)
    {
        try
        {
            int argCount = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction function = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            if (argCount == 1)
            {
                // This delegate type takes a string, a bool and a string and returns nothing. The
                // signature comes from the typeof argument, not from the Lua function supplied.
                System.Delegate created = DelegateFactory.CreateDelegate(typeof(UnityEngine.Application.AdvertisingIdentifierCallback), function);
                LuaInterface.ToLua.Push(L, created);
            }
            else
            {
                LuaInterface.LuaTable target = LuaInterface.ToLua.CheckLuaTable(L, 2);
                System.Delegate bound = DelegateFactory.CreateDelegate(typeof(UnityEngine.Application.AdvertisingIdentifierCallback), function, target);
                LuaInterface.ToLua.Push(L, bound);
            }
            return 1;
        }
        catch (System.Exception ex)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int UnityEngine_Application_LogCallback(System.IntPtr L)
    {
        try
        {
            int argCount = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction function = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            if (argCount == 1)
            {
                // LogCallback takes the message text, the stack trace and a LogType value.
                System.Delegate created = DelegateFactory.CreateDelegate(typeof(UnityEngine.Application.LogCallback), function);
                LuaInterface.ToLua.Push(L, created);
            }
            else
            {
                LuaInterface.LuaTable target = LuaInterface.ToLua.CheckLuaTable(L, 2);
                System.Delegate bound = DelegateFactory.CreateDelegate(typeof(UnityEngine.Application.LogCallback), function, target);
                LuaInterface.ToLua.Push(L, bound);
            }
            return 1;
        }
        catch (System.Exception ex)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int UnityEngine_AudioClip_PCMReaderCallback(System.IntPtr L)
    {
        try
        {
            int argCount = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction function = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            if (argCount == 1)
            {
                // PCMReaderCallback takes a float array of samples; the delegate type, not the Lua
                // function, fixes that signature.
                System.Delegate created = DelegateFactory.CreateDelegate(typeof(UnityEngine.AudioClip.PCMReaderCallback), function);
                LuaInterface.ToLua.Push(L, created);
            }
            else
            {
                LuaInterface.LuaTable target = LuaInterface.ToLua.CheckLuaTable(L, 2);
                System.Delegate bound = DelegateFactory.CreateDelegate(typeof(UnityEngine.AudioClip.PCMReaderCallback), function, target);
                LuaInterface.ToLua.Push(L, bound);
            }
            return 1;
        }
        catch (System.Exception ex)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int UnityEngine_AudioClip_PCMSetPositionCallback(System.IntPtr L)
    {
        try
        {
            int argCount = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction function = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            if (argCount == 1)
            {
                // PCMSetPositionCallback takes a single int sample position and returns nothing.
                System.Delegate created = DelegateFactory.CreateDelegate(typeof(UnityEngine.AudioClip.PCMSetPositionCallback), function);
                LuaInterface.ToLua.Push(L, created);
            }
            else
            {
                LuaInterface.LuaTable target = LuaInterface.ToLua.CheckLuaTable(L, 2);
                System.Delegate bound = DelegateFactory.CreateDelegate(typeof(UnityEngine.AudioClip.PCMSetPositionCallback), function, target);
                LuaInterface.ToLua.Push(L, bound);
            }
            return 1;
        }
        catch (System.Exception ex)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int UnityEngine_RectTransform_ReapplyDrivenProperties(System.IntPtr L)
    {
        try
        {
            int argCount = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction function = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            if (argCount == 1)
            {
                // ReapplyDrivenProperties takes the RectTransform concerned as its only parameter.
                System.Delegate created = DelegateFactory.CreateDelegate(typeof(UnityEngine.RectTransform.ReapplyDrivenProperties), function);
                LuaInterface.ToLua.Push(L, created);
            }
            else
            {
                LuaInterface.LuaTable target = LuaInterface.ToLua.CheckLuaTable(L, 2);
                System.Delegate bound = DelegateFactory.CreateDelegate(typeof(UnityEngine.RectTransform.ReapplyDrivenProperties), function, target);
                LuaInterface.ToLua.Push(L, bound);
            }
            return 1;
        }
        catch (System.Exception ex)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int System_Action(System.IntPtr L)
    {
        try
        {
            int argCount = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction function = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            if (argCount == 1)
            {
                // System.Action has no parameters and no return value, the plainest case of this
                // pattern.
                System.Delegate created = DelegateFactory.CreateDelegate(typeof(System.Action), function);
                LuaInterface.ToLua.Push(L, created);
            }
            else
            {
                LuaInterface.LuaTable target = LuaInterface.ToLua.CheckLuaTable(L, 2);
                System.Delegate bound = DelegateFactory.CreateDelegate(typeof(System.Action), function, target);
                LuaInterface.ToLua.Push(L, bound);
            }
            return 1;
        }
        catch (System.Exception ex)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int System_Predicate_int(System.IntPtr L)
    {
        try
        {
            int argCount = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction function = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            if (argCount == 1)
            {
                // Predicate<int> takes an int and returns a bool to its C# caller.
                System.Delegate created = DelegateFactory.CreateDelegate(typeof(System.Predicate<int>), function);
                LuaInterface.ToLua.Push(L, created);
            }
            else
            {
                LuaInterface.LuaTable target = LuaInterface.ToLua.CheckLuaTable(L, 2);
                System.Delegate bound = DelegateFactory.CreateDelegate(typeof(System.Predicate<int>), function, target);
                LuaInterface.ToLua.Push(L, bound);
            }
            return 1;
        }
        catch (System.Exception ex)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int System_Action_int(System.IntPtr L)
    {
        try
        {
            int argCount = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction function = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            if (argCount == 1)
            {
                // Action<int> takes one int. The Lua name Action_int is how scripts reach this
                // closed generic type.
                System.Delegate created = DelegateFactory.CreateDelegate(typeof(System.Action<int>), function);
                LuaInterface.ToLua.Push(L, created);
            }
            else
            {
                LuaInterface.LuaTable target = LuaInterface.ToLua.CheckLuaTable(L, 2);
                System.Delegate bound = DelegateFactory.CreateDelegate(typeof(System.Action<int>), function, target);
                LuaInterface.ToLua.Push(L, bound);
            }
            return 1;
        }
        catch (System.Exception ex)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int System_Comparison_int(System.IntPtr L)
    {
        try
        {
            int argCount = LuaInterface.LuaDLL.lua_gettop(L);
            LuaInterface.LuaFunction function = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            if (argCount == 1)
            {
                // Comparison<int> takes two ints and returns an int that is negative, zero or
                // positive for less, equal or greater, the contract that sorting methods such as
                // List<int>.Sort rely on.
                System.Delegate created = DelegateFactory.CreateDelegate(typeof(System.Comparison<int>), function);
                LuaInterface.ToLua.Push(L, created);
            }
            else
            {
                LuaInterface.LuaTable target = LuaInterface.ToLua.CheckLuaTable(L, 2);
                // As in every constructor here, argument 2 is read only when more than one
                // argument was passed, so a single-argument call never touches stack slot 2.
                System.Delegate bound = DelegateFactory.CreateDelegate(typeof(System.Comparison<int>), function, target);
                LuaInterface.ToLua.Push(L, bound);
            }
            // One pushed value is returned on both branches, so Lua sees the same result shape
            // whether or not a table was given.
            return 1;
        }
        catch (System.Exception ex)
        {
            // The error path also returns through toluaL_exception, so a bad argument or a
            // DelegateFactory failure surfaces in Lua as an error rather than as a delegate.
            return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
        }
    }
}
