// Stand-in for the frame application that uses the container runtime: each run does one job,
// named on the command line, and prints its result. A job is a public static method of a public
// static class in namespace ContainerExample.Commands, taking string[] and returning int.
using System;
using System.Linq;
using System.Reflection;

namespace ContainerExample
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var commands = typeof(Program).Assembly.GetTypes()
                .Where(t => t.IsPublic && t.IsAbstract && t.IsSealed && t.Namespace == "ContainerExample.Commands")
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                .Where(m => m.ReturnType == typeof(int) && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string[]))
                .ToList();
            var command = args.Length == 0 ? null : commands.FirstOrDefault(m => string.Equals(m.Name, args[0], StringComparison.OrdinalIgnoreCase));
            if (command == null)
            {
                Console.Error.WriteLine("usage: ContainerExample <command> [args...]; commands:");
                foreach (var name in commands.Select(m => m.Name).OrderBy(n => n))
                {
                    Console.Error.WriteLine("  " + name);
                }
                return 2;
            }
            try
            {
                var exitCode = (int)command.Invoke(null, new object[] { args.Skip(1).ToArray() });
                Console.WriteLine("exit code: " + exitCode);
                return exitCode;
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return 1;
            }
        }
    }
}
