// Writes one partial class of empty explicit implementations for the given interfaces (and their bases).
// args: InterOpLibs.dll outFile className namespace skipList(comma-separated member names) interface...
using System.Reflection;
using System.Text;

var asm = Assembly.LoadFrom(args[0]);
string outFile = args[1], cls = args[2], ns = args[3];
var skip = new HashSet<string>(args[4].Split(',', StringSplitOptions.RemoveEmptyEntries));
string T(Type t)
{
    if (t.IsByRef) return T(t.GetElementType());
    if (t.IsArray) return T(t.GetElementType()) + "[]";
    if (t == typeof(void)) return "void";
    if (t.IsGenericType) throw new Exception("generic " + t);
    return "global::" + t.FullName.Replace('+', '.');
}
var sb = new StringBuilder();
sb.AppendLine("// Generated from the InterOpLibs declarations: the members of the host interfaces that the stand-in");
sb.AppendLine("// leaves empty (nothing in this project calls them, or only for values the stand-in has no use for).");
sb.AppendLine("// Out values are their defaults. Regenerate when the interfaces change.");
sb.AppendLine("namespace " + ns + "\n{");
sb.AppendLine("    public partial class " + cls + "\n    {");
var done = new HashSet<string>();
foreach (var iname in args.Skip(5))
{
    var it = asm.GetType(iname, true);
    var all = new List<Type> { it }; all.AddRange(it.GetInterfaces());
    foreach (var i in all)
    {
        if (!done.Add(i.FullName)) continue;
        foreach (var p in i.GetProperties())
        {
            if (skip.Contains(i.Name + "." + p.Name) || skip.Contains(p.Name)) continue;
            sb.Append("        " + T(p.PropertyType) + " " + T(i) + "." + p.Name + " { ");
            if (p.CanRead) sb.Append("get { return default; } ");
            if (p.CanWrite) sb.Append("set { } ");
            sb.AppendLine("}");
        }
        foreach (var m in i.GetMethods())
        {
            if (m.IsSpecialName) continue;
            if (skip.Contains(i.Name + "." + m.Name) || skip.Contains(m.Name)) continue;
            var ps = m.GetParameters().Select(p => (p.ParameterType.IsByRef ? (p.IsOut && !p.IsIn ? "out " : "ref ") : "") + T(p.ParameterType) + " " + p.Name);
            sb.Append("        " + T(m.ReturnType) + " " + T(i) + "." + m.Name + "(" + string.Join(", ", ps) + ") { ");
            foreach (var p in m.GetParameters().Where(p => p.ParameterType.IsByRef && p.IsOut && !p.IsIn)) sb.Append(p.Name + " = default; ");
            if (m.ReturnType != typeof(void)) sb.Append("return default; ");
            sb.AppendLine("}");
        }
    }
}
sb.AppendLine("    }\n}");
File.WriteAllText(outFile, sb.ToString());
Console.WriteLine(outFile + ": " + sb.ToString().Split('\n').Length + " lines");
