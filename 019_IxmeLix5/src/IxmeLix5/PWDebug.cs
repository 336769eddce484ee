using System;
using System.Collections.Generic;
using System.Diagnostics;
using PWID.Enumerations;
using PWID.Interfaces;

namespace IxmeLix5
{
    public enum DiagSeverity { Info = 0, Warning = 1, Error = 2 }

    /// <summary>
    /// Debug output of the QuaneVel components. Every line goes to System.Diagnostics.Trace as
    /// "[name] text", name being the descriptor name registered for the calling type (or the type
    /// name). Data lines are written up to Level; TraceIn/TraceOut only when TraceEnabled.
    /// </summary>
    public static partial class PWDebug
    {
        public const int L0 = 0;
        public const int L1 = 1;

        private static readonly Dictionary<Type, string> m_DescriptorTypes = new Dictionary<Type, string>();

        /// <summary>Highest data level written (0 = only L0 lines).</summary>
        public static int Level { get; set; } = L1;

        public static bool TraceEnabled { get; set; }

        public static void AddDescriptorType(Type type, string name)
        {
            lock (m_DescriptorTypes) { m_DescriptorTypes[type] = name; }
        }

        public static void TraceIn() { if (TraceEnabled) Write(CallerName(2), "-> " + CallerMethod(2)); }
        public static void TraceOut() { if (TraceEnabled) Write(CallerName(2), "<- " + CallerMethod(2)); }
        public static void TraceOut(object result) { if (TraceEnabled) Write(CallerName(2), "<- " + CallerMethod(2) + " = " + (result ?? "null")); }

        public static void ShowException(Exception ex)
        {
            Write(CallerName(2), "EXCEPTION " + (ex == null ? "" : ex.GetType().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace));
        }

        public static void ShowError(object source, string text)
        {
            Write(SourceName(source) ?? CallerName(2), "ERROR " + text);
        }

        public static void ShowData(Exception ex) { Write(CallerName(2), "EXCEPTION " + (ex == null ? "" : ex.GetType().Name + ": " + ex.Message)); }
        public static void ShowData(int level, string text) { if (level <= Level) Write(CallerName(2), text); }
        public static void ShowData(object source, int level, string text) { if (level <= Level) Write(SourceName(source) ?? CallerName(2), text); }
        public static void ShowData(DiagSeverity severity, string text) { Write(CallerName(2), severity.ToString().ToUpper() + " " + text); }
        public static void ShowData(QuaneVelEnumDebugTyp typ, string text) { Write(CallerName(2), typ + " " + text); }
        public static void ShowData(IQuaneVelProjectNode node, QuaneVelEnumDebugTyp typ, string text) { Write(SourceName(node) ?? CallerName(2), typ + " " + text); }

        private static void Write(string name, string text)
        {
            Trace.WriteLine("[" + name + "] " + text);
        }

        private static string SourceName(object source)
        {
            if (source == null) return null;
            var node = source as IQuaneVelProjectNode;
            if (node != null) return node.Caption;
            return NameOf(source.GetType());
        }

        private static string NameOf(Type type)
        {
            lock (m_DescriptorTypes)
            {
                for (Type t = type; t != null; t = t.BaseType)
                {
                    string name;
                    if (m_DescriptorTypes.TryGetValue(t, out name)) return name;
                }
            }
            return type.Name;
        }

        private static string CallerName(int skip)
        {
            var method = new StackFrame(skip, false).GetMethod();
            return method == null || method.DeclaringType == null ? "?" : NameOf(method.DeclaringType);
        }

        private static string CallerMethod(int skip)
        {
            var method = new StackFrame(skip, false).GetMethod();
            return method == null ? "?" : method.Name;
        }
    }
}
