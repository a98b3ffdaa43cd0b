// Stand-in for the engine's prefab assets (engine not available here): reads a view file into an
// inactive prefab GameObject tree for Resources.Load.
//
// ================================ THE VIEW FORMAT ================================
// A view is a text file "<name>.view" under Resources/; Resources.Load("<dir>/<name>") gives its
// root object as a prefab: a GameObject tree that is not in the scene (no Awake, no Update) and is
// read once (later loads give the same object); Instantiate makes live copies. One line is one
// item; indentation (spaces, a tab counts 4) nests it under the nearest line above with less.
//
//   # comment        (a line starting with #, or " # " after something, to the end of the line)
//   Panel                                       an object; the first object line is the root (it
//                                               takes the file's name, as a prefab does)
//     @Animation clip=Intro                     a component of Panel, with a member value
//       clip Intro 0.5 Once                     a clip of that Animation: name, length, wrap mode
//         event 0.5 OnIntroDone                 time, method; optional argument
//         event 0.2 SetTextState "Go!"
//         curve LevelSelect.MoveRatio 0:0 0.5:1         a float member animated over time
//         curve Body Transform.localScale.x 0:1 0.25:1.2   ... on a child (path from Panel)
//     Label pos=(0,40,0)                        a child object of Panel
//       @UILabel text="Hello" color=(1,1,1,1)
//     Button inactive layer=5
//       @BoxCollider size=(100,40,1)
//       @Button_CloseScreen target=&../Label sprite=$Sprites/UI/Blank
//         Extra=[1, 2, 3]  Other=4              more members of that component, any number a line
//     OkButton from=UI/Parts/Button             a copy of another view's tree, renamed
//       Label                                   names one of its children: this changes that child
//         @UILabel text="OK"                    ... and sets members of its UILabel
//
// OBJECT LINE:  NAME [inactive|active] [KEY=VALUE ...]
//   NAME is a word or a "quoted name". `inactive` makes activeSelf false (also allowed on the root:
//   copies then start inactive). Keys: pos=(x,y,z) localPosition, rot=(x,y,z) local Euler angles,
//   scale=(x,y,z) localScale, from=PATH (the view at Resources PATH is copied in as this object:
//   its components, children and values; lines below add to it, except that an object line naming
//   one of its children and an @TYPE line naming one of its component types change those), and any
//   other member of GameObject (layer=5, tag=MainCamera).
// COMPONENT LINE:  @TYPE [MEMBER=VALUE ...]
//   Adds a component of TYPE, a class name from any loaded assembly, the game's included (global
//   namespace first, then UnityEngine, then any), or qualified (UnityEngine.AudioSource, Outer.Inner).
//   @Transform sets the object's own Transform; a component that another one's RequireComponent
//   already added is that one. Lines indented below hold more MEMBER=VALUE pairs, or (for an
//   Animation) its clips.
// MEMBERS: a field (public or private, also inherited) or a settable property, by its name (exact,
//   else ignoring case). Values are set after the whole tree exists, in the order written.
// VALUES (the member's type decides how a value is read):
//   42  -1.5  2e3        numbers (int, float, double, byte, long ...; enums also by number)
//   true false           bools
//   null                 null (or the default for a value type)
//   "text" or word       strings ("..." with \" \\ \n \t escapes; a bare word has no spaces or ()[]{},=")
//   Name  A|B            enum members (flags joined with |), case ignored
//   white  one  zero     a static member of a struct type (Color.white, Vector3.one, ...)
//   (x,y) (x,y,z) (x,y,z,w)   Vector2/3/4; Color (r,g,b[,a] 0..1); Color32 (0..255); Rect (x,y,w,h);
//                        Quaternion (x,y,z Euler degrees, or x,y,z,w); Keyframe (time,value[,in,out])
//   #RRGGBB  #RRGGBBAA   Color / Color32
//   [a, b, c]            arrays and List<T> (commas optional); for an AnimationCurve a list of keys
//                        [(0,0), (1,1)]: 2-number keys are linear, 4-number keys give tangents
//   {Name="x" Size=3}    a new instance of a plain class or struct (e.g. a [Serializable] holder)
//   &PATH                an object of this view, by path from the object the line belongs to:
//                        &. itself, &.. its parent, &Child/Sub, &../Sibling, &/ the root of the
//                        file, &/A/B from that root; &"../Name with spaces". The member's type picks
//                        the GameObject, its Transform or its first component of that type.
//   $PATH                a resource by Resources path (for a string member: the text itself):
//                        a Sprite ($Atlases/Title@High/Logo, or a sprite named in a .sprites file
//                        of the folder), AudioClip, TextAsset, a prefab view (the
//                        GameObject, or its root's component of the member's type).
// ANIMATION (lines below an @Animation line):
//   clip NAME LENGTH [WRAP]     WRAP: Default (= the Animation's wrapMode=, else Once), Once, Clamp,
//                               Loop, PingPong, ClampForever
//     event TIME METHOD [ARG]   at TIME calls METHOD on every script of the Animation's object; it
//                               gets ARG as a string, float or int, as its parameter takes (3 gives
//                               "3", 3f and 3); a method returning IEnumerator runs as a coroutine
//     curve [PATH] TYPE.MEMBER[.FIELD] T:V T:V ...
//                               sets MEMBER (and FIELD of it, e.g. localScale.x) of the TYPE
//                               component (or GameObject.active) on the object at PATH (default:
//                               the Animation's object), linear between keys, held outside them
//   `clip=NAME` on the @Animation line names the default clip. As in the engine,
//   playAutomatically is true unless set false: the default clip then plays whenever the object
//   comes into the live scene (after Instantiate, SetActive(true)), unless code plays or stops
//   something on it first. Time runs each frame by Time.deltaTime * speed; Once/Clamp stop at the
//   length (events at the length still fire; the state rewinds to 0), Loop wraps, PingPong goes
//   back and forth, ClampForever holds the end and keeps playing. Events fire once each time
//   playback passes them (at the start too); curves are applied each frame the clip plays, and by
//   Animation.Sample().
// A value may run over several lines while a ( [ or { is open. Errors are logged with file:line and
// the line (with what is nested under it) is skipped.
//
// OTHER FILES UNDER Resources/ (Resources.Load("<dir>/<name>") with no extension; names match
// exactly, else ignoring case):
//   .json      TextAsset (text, name)
//   .sprites   one sprite name a line (optionally "Name W H" in pixels): named blank Sprites;
//              LoadAll<Sprite>(path) gives all; a $PATH to a Sprite (Load with the
//              Sprite type) takes the first, or "<path>/Name" or "<dir>/Name" one by name
//   .audio     a length in seconds (empty: 1): an AudioClip of that length
// A missing path gives null; LoadAll of a folder gives what its files hold (not subfolders).
// ==================================================================================
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal class ViewFormatException : Exception
    {
        public ViewFormatException(string message) : base(message)
        {
        }
    }

    internal class ViewLoader
    {
        // ---- parsed model ----
        private class Val
        {
            public char kind;                  // 's' scalar, 't' tuple, 'l' list, 'o' object
            public string text;
            public bool quoted;
            public List<Val> items = new List<Val>();
            public List<KeyValuePair<string, Val>> fields = new List<KeyValuePair<string, Val>>();
        }

        private class Assign
        {
            public string member, file;
            public Val value;
            public int line;
            public Node fileRoot;              // for &/ paths: the root of the file the line is in
        }

        private class Comp
        {
            public Type type;
            public bool included;              // from a from= view, not yet named in this file
            public List<Assign> assigns = new List<Assign>();
            public List<AnimationClip> clips = new List<AnimationClip>();
            public Component instance;
        }

        private class Node
        {
            public string name;
            public bool active = true, included;
            public List<Assign> props = new List<Assign>();
            public List<Comp> comps = new List<Comp>();
            public List<Node> children = new List<Node>();
            public GameObject go;
        }

        private struct Tok { public char kind; public string text; }   // kind: 'w' word, 's' "string", 'p' punctuation

        private class Line
        {
            public int number;
            public int indent;
            public List<Tok> toks = new List<Tok>();
            public int pos;

            public bool End { get { return pos >= toks.Count; } }
            public Tok Peek { get { if (End) throw new ViewFormatException("unexpected end of line"); return toks[pos]; } }

            public Tok Next()
            {
                if (End) throw new ViewFormatException("unexpected end of line");
                return toks[pos++];
            }

            public string Word()
            {
                Tok t = Next();
                if (t.kind == 'p') throw new ViewFormatException("expected a name, found '" + t.text + "'");
                return t.text;
            }

            public void Expect(string p)
            {
                Tok t = Next();
                if (t.kind != 'p' || t.text != p) throw new ViewFormatException("expected '" + p + "' before '" + t.text + "'");
            }
        }

        private static readonly object Skipped = new object();
        private static readonly object Leaf = new object();

        private string file;
        private Node fileRoot;
        private readonly HashSet<string> including;

        private ViewLoader(string file, HashSet<string> including)
        {
            this.file = file;
            this.including = including;
        }

        /// <summary>Reads the view at path into an inactive prefab tree; `early` receives the root
        /// before its values are set (so the view can be referred to while it is being filled).</summary>
        public static GameObject Load(string path, string name, Action<GameObject> early)
        {
            HashSet<string> including = new HashSet<string> { Path.GetFullPath(path) };
            Node root = new ViewLoader(path, including).Parse();
            if (root == null)
            {
                Debug.LogError(path + ": a view needs a root object line");
                return null;
            }
            GameObject go = EngineHost.CreatePrefab(name);
            early(go);
            List<Node> all = new List<Node>();
            Create(root, go, all);
            foreach (Node n in all) Fill(n);
            foreach (Node n in all)
                if (!n.active) n.go.SetActive(false);
            return go;
        }

        // ================= parsing =================

        private Node Parse()
        {
            List<KeyValuePair<int, object>> stack = new List<KeyValuePair<int, object>>();
            foreach (Line line in ReadLines(file))
            {
                while (stack.Count > 0 && stack[stack.Count - 1].Key >= line.indent) stack.RemoveAt(stack.Count - 1);
                object parent = stack.Count > 0 ? stack[stack.Count - 1].Value : null;
                object item;
                try
                {
                    item = ParseLine(parent, line);
                    if (!line.End) throw new ViewFormatException("unexpected '" + line.Peek.text + "'");
                }
                catch (Exception ex)
                {
                    Debug.LogError(file + ":" + line.number + ": " + ex.Message);
                    item = Skipped;
                }
                stack.Add(new KeyValuePair<int, object>(line.indent, item));
            }
            return fileRoot;
        }

        private object ParseLine(object parent, Line line)
        {
            if (parent == Skipped) return Skipped;
            if (parent == Leaf) throw new ViewFormatException("nothing can be nested under this line");
            Tok first = line.Peek;
            if (parent == null)
            {
                if (fileRoot != null) throw new ViewFormatException("a view has one root object (indent this line under it)");
                return ObjectLine(null, line);
            }
            Node node = parent as Node;
            if (node != null)
                return first.kind == 'w' && first.text.StartsWith("@") ? ComponentLine(node, line) : ObjectLine(node, line);
            Comp comp = parent as Comp;
            if (comp != null)
            {
                if (first.kind == 'w' && first.text == "clip" && typeof(Animation).IsAssignableFrom(comp.type))
                    return ClipLine(comp, line);
                comp.assigns.AddRange(Assigns(line));
                return Leaf;
            }
            AnimationClip clip = (AnimationClip)parent;
            if (first.kind == 'w' && first.text == "event") EventLine(clip, line);
            else if (first.kind == 'w' && first.text == "curve") CurveLine(clip, line);
            else throw new ViewFormatException("expected 'event' or 'curve' under a clip");
            return Leaf;
        }

        private Node ObjectLine(Node parent, Line line)
        {
            string name = line.Word();
            bool? active = null;
            List<Assign> assigns = new List<Assign>();
            Assign from = null;
            while (!line.End)
            {
                if (line.Peek.kind == 'w' && (line.Peek.text == "inactive" || line.Peek.text == "active"))
                {
                    active = line.Next().text == "active";
                    continue;
                }
                foreach (Assign a in Assigns(line, 1))
                {
                    if (a.member == "from") from = a;
                    else assigns.Add(a);
                }
            }
            Node node = null;
            if (parent != null && from == null)
                node = parent.children.Find(c => c.included && c.name == name);
            if (node == null)
            {
                node = from != null ? Include(from) : new Node();
                node.name = name;
                if (parent != null) parent.children.Add(node);
            }
            if (active.HasValue) node.active = active.Value;
            node.included = false;
            node.props.AddRange(assigns);
            if (fileRoot == null) fileRoot = node;
            foreach (Assign a in assigns) a.fileRoot = fileRoot;
            return node;
        }

        private Node Include(Assign from)
        {
            if (from.value.kind != 's') throw new ViewFormatException("from= needs a Resources path");
            string path = from.value.text.TrimStart('$');
            string full = Resources.FindFile(path, ".view");
            if (full == null) throw new ViewFormatException("no view " + path + ".view for from=");
            if (including.Contains(full)) throw new ViewFormatException("view " + path + " includes itself");
            including.Add(full);
            Node inc = new ViewLoader(full, including).Parse();
            including.Remove(full);
            if (inc == null) throw new ViewFormatException("view " + path + " has no root object");
            MarkIncluded(inc);
            return inc;
        }

        private static void MarkIncluded(Node n)
        {
            n.included = true;
            foreach (Comp c in n.comps) c.included = true;
            foreach (Node c in n.children) MarkIncluded(c);
        }

        private Comp ComponentLine(Node node, Line line)
        {
            string typeName = line.Next().text.Substring(1);
            Type type = TypeByName(typeName);
            if (type == null || !typeof(Component).IsAssignableFrom(type))
                throw new ViewFormatException("unknown component type " + typeName);
            Comp comp = node.comps.Find(c => c.type == type && (c.included || type == typeof(Transform)));
            if (comp == null)
            {
                comp = new Comp { type = type };
                node.comps.Add(comp);
            }
            comp.included = false;
            comp.assigns.AddRange(Assigns(line));
            return comp;
        }

        private List<Assign> Assigns(Line line, int max = int.MaxValue)
        {
            List<Assign> list = new List<Assign>();
            while (!line.End && list.Count < max)
            {
                Assign a = new Assign { file = file, line = line.number, fileRoot = fileRoot };
                a.member = line.Word();
                line.Expect("=");
                a.value = Value(line);
                list.Add(a);
            }
            return list;
        }

        private AnimationClip ClipLine(Comp comp, Line line)
        {
            line.Next();
            string name = line.Word();
            float length = Float(line.Word());
            WrapMode wrap = WrapMode.Default;
            if (!line.End && !Enum.TryParse(line.Word(), true, out wrap)) throw new ViewFormatException("unknown wrap mode");
            AnimationClip clip = new AnimationClip(name, length, wrap);
            comp.clips.Add(clip);
            return clip;
        }

        private void EventLine(AnimationClip clip, Line line)
        {
            line.Next();
            AnimationEvent e = new AnimationEvent();
            e.time = Float(line.Word());
            e.functionName = line.Word();
            if (!line.End)
            {
                Tok arg = line.Next();
                e.stringParameter = arg.text;
                double d;
                if (arg.kind == 'w' && double.TryParse(arg.text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    e.floatParameter = (float)d;
                    e.intParameter = (int)Math.Round(d);
                }
            }
            clip.AddEvent(e);
        }

        private void CurveLine(AnimationClip clip, Line line)
        {
            line.Next();
            List<string> names = new List<string>();
            List<float> times = new List<float>(), values = new List<float>();
            while (!line.End)
            {
                string w = line.Word();
                int colon = w.IndexOf(':');
                if (colon < 0)
                {
                    if (times.Count > 0) throw new ViewFormatException("expected TIME:VALUE, found " + w);
                    names.Add(w);
                    continue;
                }
                times.Add(Float(w.Substring(0, colon)));
                values.Add(Float(w.Substring(colon + 1)));
            }
            if (names.Count < 1 || names.Count > 2 || times.Count == 0)
                throw new ViewFormatException("curve needs [PATH] TYPE.MEMBER and TIME:VALUE keys");
            string target = names[names.Count - 1];
            Type type = null;
            int dot = -1;
            while (type == null && (dot = target.IndexOf('.', dot + 1)) > 0)
                type = TypeByName(target.Substring(0, dot));
            if (type == null) throw new ViewFormatException("no type in curve target " + target);
            clip.AddCurve(names.Count == 2 ? names[0] : string.Empty, type, target.Substring(dot + 1),
                AnimationClip.Linear(times.ToArray(), values.ToArray()));
        }

        private Val Value(Line line)
        {
            Tok t = line.Next();
            if (t.kind == 's') return new Val { kind = 's', text = t.text, quoted = true };
            if (t.kind == 'w') return new Val { kind = 's', text = t.text };
            string close = t.text == "(" ? ")" : t.text == "[" ? "]" : t.text == "{" ? "}" : null;
            if (close == null) throw new ViewFormatException("unexpected '" + t.text + "'");
            Val v = new Val { kind = t.text == "(" ? 't' : t.text == "[" ? 'l' : 'o' };
            while (true)
            {
                Tok n = line.Peek;
                if (n.kind == 'p' && n.text == close)
                {
                    line.Next();
                    return v;
                }
                if (n.kind == 'p' && n.text == ",")
                {
                    line.Next();
                    continue;
                }
                if (v.kind == 'o')
                {
                    string member = line.Word();
                    line.Expect("=");
                    v.fields.Add(new KeyValuePair<string, Val>(member, Value(line)));
                }
                else v.items.Add(Value(line));
            }
        }

        private static float Float(string s)
        {
            float f;
            if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                throw new ViewFormatException("expected a number, found " + s);
            return f;
        }

        /// <summary>Logical lines: tokens, indentation and line number; a line continues while a
        /// bracket is open.</summary>
        private static List<Line> ReadLines(string path)
        {
            List<Line> result = new List<Line>();
            string[] raw = File.ReadAllLines(path);
            Line current = null;
            int depth = 0;
            for (int i = 0; i < raw.Length; i++)
            {
                string s = raw[i];
                int p = 0, indent = 0;
                for (; p < s.Length && (s[p] == ' ' || s[p] == '\t'); p++) indent += s[p] == '\t' ? 4 : 1;
                if (current == null && (p >= s.Length || s[p] == '#')) continue;
                if (current == null) current = new Line { number = i + 1, indent = indent };
                while (p < s.Length)
                {
                    char c = s[p];
                    if (c == ' ' || c == '\t') { p++; continue; }
                    if (c == '#' && (p + 1 >= s.Length || s[p + 1] == ' ' || s[p + 1] == '\t')) break;
                    if ("()[]{},=".IndexOf(c) >= 0)
                    {
                        if ("([{".IndexOf(c) >= 0) depth++;
                        if (")]}".IndexOf(c) >= 0) depth--;
                        current.toks.Add(new Tok { kind = 'p', text = c.ToString() });
                        p++;
                        continue;
                    }
                    string prefix = string.Empty;
                    if ((c == '&' || c == '$') && p + 1 < s.Length && s[p + 1] == '"')
                    {
                        prefix = c.ToString();
                        c = '"';
                        p++;
                    }
                    if (c == '"')
                    {
                        StringBuilder sb = new StringBuilder();
                        for (p++; p < s.Length && s[p] != '"'; p++)
                        {
                            if (s[p] == '\\' && p + 1 < s.Length)
                            {
                                char e = s[++p];
                                sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e);
                            }
                            else sb.Append(s[p]);
                        }
                        if (p >= s.Length) throw new ViewFormatException(path + ":" + (i + 1) + ": unclosed \"");
                        p++;
                        current.toks.Add(new Tok { kind = prefix.Length > 0 ? 'w' : 's', text = prefix + sb });
                        continue;
                    }
                    int start = p;
                    while (p < s.Length && !char.IsWhiteSpace(s[p]) && "()[]{},=\"".IndexOf(s[p]) < 0) p++;
                    current.toks.Add(new Tok { kind = 'w', text = s.Substring(start, p - start) });
                }
                if (depth <= 0 && current.toks.Count > 0)
                {
                    result.Add(current);
                    current = null;
                    depth = 0;
                }
                else if (depth <= 0) current = null;
            }
            if (current != null && current.toks.Count > 0) result.Add(current);
            return result;
        }

        // ================= building =================

        private static void Create(Node node, GameObject go, List<Node> all)
        {
            node.go = go;
            all.Add(node);
            HashSet<Component> claimed = new HashSet<Component>();
            foreach (Comp c in node.comps)
            {
                Component existing = null;
                foreach (Component k in go.GetComponents<Component>())
                    if (k.GetType() == c.type && !claimed.Contains(k)) { existing = k; break; }
                c.instance = existing ?? go.AddComponent(c.type);
                claimed.Add(c.instance);
            }
            foreach (Node child in node.children)
            {
                GameObject cgo = new GameObject(child.name);
                cgo.transform.SetParent(go.transform, false);
                Create(child, cgo, all);
            }
        }

        private static void Fill(Node node)
        {
            foreach (Assign a in node.props)
            {
                Transform t = node.go.transform;
                if (a.member == "pos") Set(t, "localPosition", a, node);
                else if (a.member == "rot") Set(t, "localEulerAngles", a, node);
                else if (a.member == "scale") Set(t, "localScale", a, node);
                else Set(node.go, a.member, a, node);
            }
            foreach (Comp c in node.comps)
            {
                Animation anim = c.instance as Animation;
                if (anim != null)
                    foreach (AnimationClip clip in c.clips) anim.AddClip(clip, clip.name);
                foreach (Assign a in c.assigns)
                {
                    if (anim != null && a.member == "clip" && a.value.kind == 's' && !a.value.text.StartsWith("$"))
                    {
                        AnimationState s = anim[a.value.text];
                        if (s == null) Error(a, "no clip " + a.value.text + " on this Animation");
                        else anim.clip = s.clip;
                        continue;
                    }
                    Set(c.instance, a.member, a, node);
                }
            }
        }

        private static void Error(Assign a, string message)
        {
            Debug.LogError(a.file + ":" + a.line + ": " + message);
        }

        private static void Set(object target, string member, Assign a, Node self)
        {
            try
            {
                AssetMember m = AssetMember.Find(target.GetType(), member);
                if (m == null) throw new ViewFormatException("no member " + member + " on " + target.GetType().Name);
                m.Set(target, Convert(a.value, m.Type, a, self));
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Error(a, member + ": " + inner.Message);
            }
        }

        private static object Convert(Val v, Type t, Assign a, Node self)
        {
            if (v.kind == 's' && !v.quoted)
            {
                if (v.text == "null") return t.IsValueType ? Activator.CreateInstance(t) : null;
                if (v.text.StartsWith("&")) return Reference(v.text.Substring(1), t, a, self);
                if (v.text.StartsWith("$") && v.text.Length > 1 && t != typeof(string)) return Resource(v.text.Substring(1), t, a);
            }
            Type nullable = Nullable.GetUnderlyingType(t);
            if (nullable != null) t = nullable;
            if (v.kind == 's') return Scalar(v.text, t);
            if (v.kind == 't') return Tuple(v, t, a, self);
            if (v.kind == 'l')
            {
                if (t == typeof(AnimationCurve))
                {
                    List<Keyframe> keys = new List<Keyframe>();
                    foreach (Val i in v.items) keys.Add((Keyframe)Convert(i, typeof(Keyframe), a, self));
                    return new AnimationCurve(keys.ToArray());
                }
                Type element = t.IsArray ? t.GetElementType()
                    : t.IsGenericType && t.GetGenericArguments().Length == 1 ? t.GetGenericArguments()[0] : typeof(object);
                IList list = t.IsArray || t.IsInterface || t.IsAbstract
                    ? (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element))
                    : (IList)Activator.CreateInstance(t);
                foreach (Val i in v.items) list.Add(Convert(i, element, a, self));
                if (!t.IsArray) return list;
                Array arr = Array.CreateInstance(element, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            object o = Activator.CreateInstance(t, true);
            foreach (KeyValuePair<string, Val> f in v.fields)
            {
                AssetMember m = AssetMember.Find(t, f.Key);
                if (m == null) throw new ViewFormatException("no member " + f.Key + " on " + t.Name);
                m.Set(o, Convert(f.Value, m.Type, a, self));
            }
            return o;
        }

        private static object Scalar(string s, Type t)
        {
            if (t == typeof(string) || t == typeof(object)) return s;
            if (t == typeof(bool))
            {
                if (s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase)) return true;
                if (s == "0" || string.Equals(s, "false", StringComparison.OrdinalIgnoreCase)) return false;
                throw new ViewFormatException("expected true or false, found " + s);
            }
            double d;
            bool number = double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
            if (t.IsEnum)
            {
                if (number) return Enum.ToObject(t, (long)d);
                long bits = 0;
                foreach (string part in s.Split('|'))
                    bits |= System.Convert.ToInt64(Enum.Parse(t, part.Trim(), true));
                return Enum.ToObject(t, bits);
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (!number) throw new ViewFormatException("expected a number, found " + s);
                if (t != typeof(float) && t != typeof(double) && t != typeof(decimal)) d = Math.Round(d);
                return System.Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(Type))
            {
                Type found = TypeByName(s);
                if (found == null) throw new ViewFormatException("unknown type " + s);
                return found;
            }
            if ((t == typeof(Color) || t == typeof(Color32)) && s.StartsWith("#") && (s.Length == 7 || s.Length == 9))
            {
                byte[] c = { 0, 0, 0, 255 };
                for (int i = 0; i < (s.Length - 1) / 2; i++) c[i] = byte.Parse(s.Substring(1 + 2 * i, 2), NumberStyles.HexNumber);
                Color32 c32 = new Color32(c[0], c[1], c[2], c[3]);
                return t == typeof(Color) ? (object)(Color)c32 : c32;
            }
            if (t.IsValueType)
            {
                PropertyInfo p = t.GetProperty(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                if (p != null && p.PropertyType == t) return p.GetValue(null);
                FieldInfo f = t.GetField(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                if (f != null && f.FieldType == t) return f.GetValue(null);
            }
            throw new ViewFormatException("cannot read " + s + " as " + t.Name);
        }

        private static object Tuple(Val v, Type t, Assign a, Node self)
        {
            float[] n = new float[v.items.Count];
            for (int i = 0; i < n.Length; i++)
            {
                if (v.items[i].kind != 's') throw new ViewFormatException("expected numbers in ( )");
                n[i] = Float(v.items[i].text);
            }
            float x = n.Length > 0 ? n[0] : 0f, y = n.Length > 1 ? n[1] : 0f, z = n.Length > 2 ? n[2] : 0f, w = n.Length > 3 ? n[3] : 0f;
            if (t == typeof(Vector2)) return new Vector2(x, y);
            if (t == typeof(Vector3)) return new Vector3(x, y, z);
            if (t == typeof(Vector4)) return new Vector4(x, y, z, w);
            if (t == typeof(Color)) return new Color(x, y, z, n.Length > 3 ? w : 1f);
            if (t == typeof(Color32)) return new Color32((byte)x, (byte)y, (byte)z, (byte)(n.Length > 3 ? w : 255f));
            if (t == typeof(Rect)) return new Rect(x, y, z, w);
            if (t == typeof(Quaternion)) return n.Length == 4 ? new Quaternion(x, y, z, w) : Quaternion.Euler(x, y, z);
            if (t == typeof(Keyframe)) return n.Length >= 4 ? new Keyframe(x, y, z, w) : new Keyframe(x, y, float.NaN, float.NaN);
            throw new ViewFormatException("( ) does not make a " + t.Name);
        }

        private static object Reference(string path, Type t, Assign a, Node self)
        {
            Transform at = path.StartsWith("/") ? a.fileRoot.go.transform : self.go.transform;
            foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (part == ".") continue;
                at = part == ".." ? at.parent : at.Find(part);
                if (at == null) throw new ViewFormatException("no object at &" + path);
            }
            if (t.IsAssignableFrom(typeof(GameObject))) return at.gameObject;
            if (typeof(Component).IsAssignableFrom(t))
            {
                Component c = at.GetComponent(t);
                if (c == null) throw new ViewFormatException("no " + t.Name + " on &" + path);
                return c;
            }
            throw new ViewFormatException("&" + path + " cannot be a " + t.Name);
        }

        private static object Resource(string path, Type t, Assign a)
        {
            Type want = typeof(Object).IsAssignableFrom(t) ? t : typeof(Object);
            Object o = Resources.Load(path, want);
            if (o == null) Debug.LogWarning(a.file + ":" + a.line + ": no resource " + path + " (" + want.Name + ")");
            return o;
        }

        // ================= types by name =================

        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static readonly HashSet<Assembly> indexed = new HashSet<Assembly>();
        private static readonly Dictionary<string, List<Type>> index = new Dictionary<string, List<Type>>();

        /// <summary>A type by simple or qualified name (nested types with '.' or '+'): global
        /// namespace first, then UnityEngine, then any.</summary>
        internal static Type TypeByName(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            found = Lookup(name);
            if (found == null)
            {
                LoadReferencedAssemblies();
                found = Lookup(name);
            }
            if (found != null) types[name] = found;
            return found;
        }

        private static Type Lookup(string name)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!indexed.Add(asm) || IsFramework(asm.GetName().Name)) continue;
                Type[] all;
                try { all = asm.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { all = Array.FindAll(ex.Types, x => x != null); }
                foreach (Type t in all)
                {
                    if (t.IsGenericTypeDefinition || t.FullName == null) continue;
                    foreach (string key in new[] { t.Name, t.FullName.Replace('+', '.') })
                    {
                        List<Type> l;
                        if (!index.TryGetValue(key, out l)) index[key] = l = new List<Type>();
                        if (!l.Contains(t)) l.Add(t);
                    }
                }
            }
            List<Type> candidates;
            if (!index.TryGetValue(name.Replace('+', '.'), out candidates)) return null;
            Type best = null;
            int bestRank = int.MaxValue;
            foreach (Type t in candidates)
            {
                int rank = t.FullName.Replace('+', '.') == name.Replace('+', '.') ? 0
                    : t.Namespace == null ? 1 : t.Namespace == "UnityEngine" ? 2 : 3;
                if (rank < bestRank) { best = t; bestRank = rank; }
            }
            return best;
        }

        private static void LoadReferencedAssemblies()
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (AssemblyName r in asm.GetReferencedAssemblies())
                {
                    if (IsFramework(r.Name)) continue;
                    try { Assembly.Load(r); }
                    catch (Exception) { }
                }
            }
        }

        private static bool IsFramework(string name)
        {
            return name.StartsWith("System") || name.StartsWith("Microsoft") || name.StartsWith("xunit")
                || name == "netstandard" || name == "mscorlib";
        }
    }
}
