// Stand-in for the Unity player's loop (UnityEngine): the one scene's root objects, the frame loop, lifecycle calls by reflection,
// coroutines, Invoke, SendMessage, Destroy, and the scene data that isn't written (defaults, placeholders, wiring).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> lstRoot = new List<GameObject>();
        // 一帧的时间 (未缩放)
        public static float fFrameTime = 0.02f;
        internal static List<KeyValuePair<float, Object>> lstDestroy = new List<KeyValuePair<float, Object>>();
        internal static List<Coroutine> lstCoroutine = new List<Coroutine>();
        internal static List<InvokeNode> lstInvoke = new List<InvokeNode>();
        static Dictionary<ValueTuple<Type, string, bool>, MethodInfo> dicMethod = new Dictionary<ValueTuple<Type, string, bool>, MethodInfo>();
        static int iWireDepth;
        static float fFixedTime;        // 还没走的物理时间 (按 timeScale 缩放)
        static List<MonoBehaviour> lstWakeLater = new List<MonoBehaviour>();

        internal class InvokeNode { public MonoBehaviour mb; public string strMethod; public float fTime, fRate; }

        // 新场景: 旧物体都算已销毁 (不回调), 时间/输入/Invoke/协程清空
        public static void Reset()
        {
            foreach (GameObject go in AllObjects()) MarkDestroyed(go);
            lstRoot.Clear();
            lstDestroy.Clear();
            lstCoroutine.Clear();
            lstInvoke.Clear();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Resources.Reset();
            Physics.Reset();
            Random.Reset();
            fFixedTime = 0f;
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
        }

        public static void RunFrame()
        {
            // Each frame advances time by the fixed fFrameTime, never by the real time that passed
            // as in Unity, so runs repeat exactly.
            Time.Advance(fFrameTime);
            Input.NextFrame();
            List<MonoBehaviour> lst = ActiveBehaviours();
            foreach (MonoBehaviour mb in lst)
                if (!mb.engStarted && Live(mb)) { mb.engStarted = true; CallAuto(mb, "Start"); }
            // 物理步: 每 fixedDeltaTime 的游戏时间一步, FixedUpdate 然后物理
            for (fFixedTime += Time.deltaTime; fFixedTime >= Time.fixedDeltaTime - 0.0001f; fFixedTime -= Time.fixedDeltaTime)
            {
                foreach (MonoBehaviour mb in lst) if (Live(mb)) Call(mb, "FixedUpdate", null, false);
                Physics.Step(Time.fixedDeltaTime);
            }
            foreach (MonoBehaviour mb in lst) if (Live(mb)) Call(mb, "Update", null, false);
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in lst) if (Live(mb)) Call(mb, "LateUpdate", null, false);
            GUI.BeginFrame();
            // OnGUI runs once per frame here; Unity calls it once for each GUI event, so usually
            // several times a frame for layout and repaint.
            foreach (MonoBehaviour mb in ActiveBehaviours()) if (Live(mb) && mb.engStarted) Call(mb, "OnGUI", null, false);
            GUI.EndFrame();
            RunCoroutines(true);
            foreach (KeyValuePair<float, Object> kv in lstDestroy.ToArray())
                if (kv.Key <= Time.time) { lstDestroy.Remove(kv); DestroyNow(kv.Value); }
        }

        static bool Live(MonoBehaviour mb) { return mb != null && mb.engEnabled && mb.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> lst = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.engComponents)
                        if (c is MonoBehaviour && ((MonoBehaviour)c).engEnabled) lst.Add((MonoBehaviour)c);
            return lst;
        }

        // 场景里全部物体 (含不活动的), 深度优先
        public static List<GameObject> AllObjects()
        {
            List<GameObject> lst = new List<GameObject>();
            foreach (GameObject go in lstRoot.ToArray()) AddTree(go.transform, lst);
            return lst;
        }
        static List<GameObject> AllObjects(Transform t) { List<GameObject> lst = new List<GameObject>(); AddTree(t, lst); return lst; }
        static void AddTree(Transform t, List<GameObject> lst)
        {
            lst.Add(t.gameObject);
            foreach (Transform ch in t.engChildren) AddTree(ch, lst);
        }

        // ---- 生命周期 ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.engOwner = go;
            go.engComponents.Add(c);
            FillDefaults(c);
            int iAt = lstWakeLater.Count;
            // On a placeholder object, adding a game script also fills its unset reference fields
            // and holds back Awake until the wiring is done; Unity's AddComponent does neither and
            // runs Awake and OnEnable at once.
            if (go.isPlaceholder && type.Assembly != typeof(Engine).Assembly && iWireDepth < 3)
            {
                iWireDepth++;
                Wire(c);
                iWireDepth--;
            }
            // 像 Unity 读完整个 prefab 再 Awake: 连上的子物体的组件在这个组件之后醒
            if (c is MonoBehaviour && go.activeInHierarchy) lstWakeLater.Insert(iAt, (MonoBehaviour)c);
            if (iWireDepth == 0)
            {
                List<MonoBehaviour> lst = new List<MonoBehaviour>(lstWakeLater);
                lstWakeLater.Clear();
                foreach (MonoBehaviour mb in lst) Wake(mb);
            }
            return c;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.engAwoken) { mb.engAwoken = true; Call(mb, "Awake", null, false); }
            if (mb.engEnabled && !mb.engOnEnabled && mb.gameObject.activeInHierarchy) { mb.engOnEnabled = true; Call(mb, "OnEnable", null, false); }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.engComponents.ToArray())
                if (c is MonoBehaviour && !c.engDestroyed && go.activeInHierarchy) Wake((MonoBehaviour)c);
                else if (c is ParticleSystem) ((ParticleSystem)c).engRestart(); // play on awake: 每次激活重新播放
            foreach (Transform ch in go.transform.engChildren.ToArray()) Activate(ch.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.engComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                foreach (Coroutine co in lstCoroutine) if (co.mb == mb) co.bDone = true;
                if (mb.engOnEnabled) { mb.engOnEnabled = false; Call(mb, "OnDisable", null, false); }
            }
            foreach (Transform ch in go.transform.engChildren.ToArray())
                if (ch.gameObject.engActiveSelf) Deactivate(ch.gameObject);
        }

        internal static void EnableChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null) return;
            if (mb.engEnabled) Wake(mb);
            else if (mb.engOnEnabled) { mb.engOnEnabled = false; Call(mb, "OnDisable", null, false); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                CallDestroy(go);
                if (go.transform.engParent != null) go.transform.engParent.engChildren.Remove(go.transform);
                else lstRoot.Remove(go);
                MarkDestroyed(go);
                return;
            }
            // Destroying a Transform destroys its whole object here, whereas Unity refuses to
            // destroy a Transform and logs an error.
            if (obj is Transform) { DestroyNow(((Transform)obj).gameObject); return; }
            Component c = obj as Component;
            if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.engOnEnabled) { mb.engOnEnabled = false; Call(mb, "OnDisable", null, false); }
                if (mb != null && mb.engAwoken) Call(mb, "OnDestroy", null, false);
                c.gameObject.engComponents.Remove(c);
            }
            obj.engDestroyed = true;
        }
        static void CallDestroy(GameObject go)
        {
            foreach (Component c in go.engComponents.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).engAwoken) Call((MonoBehaviour)c, "OnDestroy", null, false);
            foreach (Transform ch in go.transform.engChildren.ToArray()) CallDestroy(ch.gameObject);
        }
        static void MarkDestroyed(GameObject go)
        {
            go.engDestroyed = true;
            foreach (Component c in go.engComponents) c.engDestroyed = true;
            foreach (Transform ch in go.transform.engChildren) MarkDestroyed(ch.gameObject);
        }

        // ---- 反射调用 (私有方法也算, 同 Unity) ----
        static MethodInfo FindMethod(Type type, string name, bool bArg)
        {
            ValueTuple<Type, string, bool> key = ValueTuple.Create(type, name, bArg);
            MethodInfo found;
            if (dicMethod.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.GetParameters().Length > 1 || m.IsGenericMethodDefinition) continue;
                    if (found == null || (m.GetParameters().Length == 1) == bArg) found = m;
                }
            dicMethod[key] = found;
            return found;
        }

        internal static bool HasMethod(MonoBehaviour mb, string name, bool bArg) { return FindMethod(mb.GetType(), name, bArg) != null; }

        // 调用 mb 的方法, 异常记下而不打断帧循环 (同 Unity)
        public static object Call(MonoBehaviour mb, string name, object arg, bool bArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, bArg);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { arg };
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return null;
        }

        // 返回 IEnumerator 的方法 (IEnumerator Start, 消息) 作为协程跑
        static void CallAuto(MonoBehaviour mb, string name)
        {
            IEnumerator e = Call(mb, name, null, false) as IEnumerator;
            if (e != null) StartCoroutine(mb, e, null);
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool bArg, SendMessageOptions options)
        {
            bool bFound = false;
            foreach (Component c in go.engComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.engDestroyed || !HasMethod(mb, name, bArg)) continue;
                bFound = true;
                IEnumerator e = Call(mb, name, arg, bArg) as IEnumerator;
                if (e != null) StartCoroutine(mb, e, null);
            }
            if (!bFound && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- 协程 ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string name)
        {
            Coroutine co = new Coroutine();
            co.mb = mb; co.strMethod = name; co.eRoot = e;
            co.stack.Push(e);
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                co.bDone = true;
                return co;
            }
            lstCoroutine.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name, IEnumerator e)
        {
            foreach (Coroutine co in lstCoroutine)
                if (co.mb == mb && (name == null || co.strMethod == name) && (e == null || co.eRoot == e)) co.bDone = true;
        }

        static void Step(Coroutine co)
        {
            co.iStepFrame = Time.frameCount;
            while (!co.bDone)
            {
                IEnumerator top = co.stack.Peek();
                bool bMoved;
                try { bMoved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.bDone = true; return; }
                if (!bMoved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.bDone = true;
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator) { co.stack.Push((IEnumerator)cur); continue; }
                co.objWait = cur;
                if (cur is WaitForSeconds) co.fWaitUntil = Time.time + ((WaitForSeconds)cur).fSeconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool bEndOfFrame)
        {
            object w = co.objWait;
            if (w is WaitForEndOfFrame) return bEndOfFrame;
            if (bEndOfFrame || co.iStepFrame == Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time + 0.0001f >= co.fWaitUntil;
            if (w is Coroutine) return ((Coroutine)w).bDone;
            // Any other yielded value, null or WaitForFixedUpdate alike, resumes after the next
            // frame's Update; Unity resumes WaitForFixedUpdate after FixedUpdate instead.
            return true;
        }

        static void RunCoroutines(bool bEndOfFrame)
        {
            foreach (Coroutine co in lstCoroutine.ToArray())
            {
                if (co.bDone) continue;
                if (co.mb == null) { co.bDone = true; continue; }
                if (Ready(co, bEndOfFrame)) Step(co);
            }
            lstCoroutine.RemoveAll(c => c.bDone);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            InvokeNode node = new InvokeNode();
            node.mb = mb; node.strMethod = name; node.fTime = Time.time + time; node.fRate = rate;
            lstInvoke.Add(node);
        }

        static void RunInvokes()
        {
            foreach (InvokeNode node in lstInvoke.ToArray())
            {
                if (!lstInvoke.Contains(node) || node.fTime > Time.time + 0.0001f) continue;
                if (node.mb == null) { lstInvoke.Remove(node); continue; }
                if (node.fRate > 0f) node.fTime += node.fRate; else lstInvoke.Remove(node);
                Call(node.mb, node.strMethod, null, false);
            }
        }

        // ---- 没写出来的场景数据 ----
        // 新组件的序列化字段: 空 List/数组, 空字符串 (同 Unity 的反序列化)
        static void FillDefaults(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0)); // 多维数组 Unity 不序列化
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> lst = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false))
                        lst.Add(f);
            return lst;
        }

        // 占位物体上的组件: 场景会连上的引用字段, 连到场景里这类型的活物体 (prefab 里的: 这个 prefab 自己里面的; 一个组件的两个字段不连同一个), 没有就挂一个空的占位子物体 (场景里的物体的: 空容器, 找不到的子物体不补);
        // 场景连上的引用数组 (长度场景才知道): iWireArray 个占位子物体;
        // 第 3 层不再挂新的游戏组件 (挂上的连不到, 字段全空; 占位挂占位不会没完)
        const int iWireArray = 8;
        static void Wire(Component c)
        {
            List<Object> lstUsed = new List<Object>();
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.IsDefined(typeof(HideInInspector), false) || c.engLeftEmpty.Contains(f.Name)) continue; // Inspector 里看不到的, 场景连不上; 预设写明留空的
                Type t = f.FieldType;
                bool bStop = iWireDepth >= 3 && (t.IsArray ? t.GetElementType() : t).Assembly != typeof(Engine).Assembly;
                if (t.IsArray && IsRef(t.GetElementType()) && ((Array)f.GetValue(c)).Length == 0 && !bStop)
                {
                    Array arr = Array.CreateInstance(t.GetElementType(), iWireArray);
                    for (int i = 0; i < iWireArray; i++) arr.SetValue(WireChild(c, f.Name + i, t.GetElementType()), i);
                    f.SetValue(c, arr);
                    continue;
                }
                if (f.GetValue(c) == null && typeof(Object).IsAssignableFrom(t) && !IsRef(t) && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                { Object asset = (Object)Activator.CreateInstance(t, true); asset.name = f.Name; f.SetValue(c, asset); continue; } // 资源引用 (材质等): 空白的一份
                if (f.GetValue(c) != null || !IsRef(t)) continue;
                Object live = null;
                if (t != typeof(GameObject) && t != typeof(Transform) && t.Assembly != typeof(Engine).Assembly)
                {
                    // 指向自己或上层 (同一个 prefab 里常见; 上层的界面也常由代码交给它), prefab 的: 到它的根再找根以下的; 场景里的物体再找整个场景的 (prefab 的不连别的界面的)
                    Transform root = c.gameObject.engPrefab ? PrefabRoot(c.transform) : null;
                    for (Transform p = c.transform; p != null && live == null; p = p.parent)
                    {
                        foreach (Component each in p.gameObject.engComponents)
                            if (t.IsInstanceOfType(each)) { live = each; break; }
                        if (live != null || p != root) continue;
                        Component[] arrIn = root.GetComponentsInChildren(t, true);
                        if (arrIn.Length > 0) live = arrIn[0];
                    }
                    if (live == null && root == null) live = Object.FindObjectOfType(t);
                }
                if (lstUsed.Contains(live)) live = null;
                if (live == null && bStop) continue;
                f.SetValue(c, live != null ? live : WireChild(c, f.Name, t));
                lstUsed.Add((Object)f.GetValue(c));
            }
        }

        // 只写出几个值的预设: 整棵都算占位, 没写的引用照样连
        internal static void WirePlaceholder(GameObject go)
        {
            iWireDepth++;
            foreach (GameObject each in AllObjects(go.transform))
            {
                each.isPlaceholder = true;
                foreach (Component c in each.engComponents.ToArray())
                    if (c.GetType().Assembly != typeof(Engine).Assembly) Wire(c);
            }
            iWireDepth--;
        }

        // prefab 的一份 (资源, 或 Instantiate 出的克隆) 的根
        static Transform PrefabRoot(Transform t)
        {
            while (!t.gameObject.engPrefabRoot && t.parent != null && t.parent.gameObject.engPrefab) t = t.parent;
            return t;
        }

        static bool IsRef(Type t) { return (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && !t.IsAbstract; }

        static Object WireChild(Component c, string name, Type t)
        {
            bool bAsset = name.EndsWith("Prefab");     // 名字说是 prefab 的字段: 连的是资源, 不在场景里 (同 Resources 给的占位)
            GameObject child = new GameObject(name, !bAsset);
            child.isPlaceholder = true;
            child.engPrefab |= c.gameObject.engPrefab;
            child.engContainer = !child.engPrefab;      // 场景连上的: 空容器
            if (!bAsset) child.transform.SetParent(c.transform, false);
            return t == typeof(GameObject) ? (Object)child : child.GetComponent(t);
        }
    }
}
